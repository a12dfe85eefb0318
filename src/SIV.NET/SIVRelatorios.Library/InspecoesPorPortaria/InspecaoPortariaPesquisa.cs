/*
 * Holds the search criteria for the inspections-by-portaria report and turns them into SQL
 * condition text without the WHERE keyword. The string setters raise PropertyHasChanged only when
 * the value really changes. The two bool flags only change which default clauses GetFilter adds.
 * GetFilter rebuilds the text each time and stores it in the field read by Filter, so call it
 * after the criteria are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;

namespace SIVRelatorios.Library.InspecoesPorPortaria
{
    [Serializable]
    public class InspecaoPortariaPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Atributos

        /// <summary>
        /// Holds the last GetFilter result; empty until GetFilter runs.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }
        }
        /// <summary>
        /// Kept as entered text and parsed only in GetFilter; text that doesn't parse adds no lower
        /// bound.
        /// </summary>
        private string _aberturaDataHoraDe = string.Empty;
        public string AberturaDataHoraDe
        {
            get { return _aberturaDataHoraDe; }
            set
            {
                if (!_aberturaDataHoraDe.Equals(value))
                {
                    _aberturaDataHoraDe = value;
                    PropertyHasChanged("AberturaDataHoraDe");
                }
            }
        }
        private string _aberturaDataHoraAte = string.Empty;
        public string AberturaDataHoraAte
        {
            get { return _aberturaDataHoraAte; }
            set
            {
                if (!_aberturaDataHoraAte.Equals(value))
                {
                    _aberturaDataHoraAte = value;
                    PropertyHasChanged("AberturaDataHoraAte");
                }
            }
        }
        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return _tipoServico; }
            set
            {
                if (!_tipoServico.Equals(value))
                {
                    _tipoServico = value;
                    PropertyHasChanged("TipoServico");
                }
            }
        }

        private bool _isSivPP = false;
        public bool IsSivPP
        {
            get { return _isSivPP;}
            set 
            {
                if (!_isSivPP.Equals(value))
                {
                    _isSivPP = value;
                }
            }
        }

        /// <summary>
        /// When true, any TipoServico value is ignored and GetFilter excludes the types LA and SA
        /// instead.
        /// </summary>
        private bool _todosServicos = false;
        public bool TodosServicos
        {
            get { return _todosServicos; }
            set 
            {
                if (!_todosServicos.Equals(value))
                {
                    _todosServicos = value;
                }
            }
        }

        private string _genericFilter = string.Empty;
        public string GenericFilter
        {
            get{return _genericFilter;}
            set{
                // null is stored as empty, so the Equals check and GetFilter's empty test never
                // see null.
                if (value == null) value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion
        #region Construtores

        private InspecaoPortariaPesquisa()
        {

            /* require use of factory methods */
        }

        #endregion
        #region Fábricas
        /// <summary>
        /// Retorna um novo objeto de pesquisa de Inspeções por Portaria, inicializado para busca.
        /// </summary>
        public static InspecaoPortariaPesquisa New()
        {
            return new InspecaoPortariaPesquisa();
        }
        #endregion
        #region Util

        public string GetFilter()
        {
            // Each clause is appended with a trailing ' AND ', and the last one is trimmed at the
            // end. With default flags and nothing set, the result is (Status = 1 OR Status = 2)
            // AND (TipoServico = 'SR' OR  TipoServico = 'LD'). With IsSivPP true and nothing else
            // set, it is empty.
            StringBuilder sb = new StringBuilder();
            // Filtro Padrão OS Pendentes
            if (_isSivPP == false)
            {
                sb.Append(string.Format("(Status = 1 OR Status = 2) AND "));
            }

            if (!string.IsNullOrEmpty(_aberturaDataHoraDe))
            {
                DateTime dataInicial = DateTime.MinValue;
                // TryParse uses the current culture and leaves MinValue on failure, so an
                // unparseable date is skipped rather than thrown. Format 's' writes
                // yyyy-MM-ddTHH:mm:ss.
                DateTime.TryParse(_aberturaDataHoraDe, out dataInicial);
                if (dataInicial != DateTime.MinValue)
                {
                    sb.Append(string.Format("AberturaDataHora >= '{0}' AND ", dataInicial.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_aberturaDataHoraAte))
            {
                DateTime dataFinal = DateTime.MinValue;
                // The bound moves to one millisecond before the next day, so a date-only entry
                // covers that whole day. Format 's' drops the milliseconds, giving 23:59:59. An
                // entry with the time 10:00 becomes 09:59:59 of the next day.
                if (DateTime.TryParse(_aberturaDataHoraAte, out dataFinal)) dataFinal = dataFinal.AddDays(1).AddMilliseconds(-1);
                if (dataFinal != DateTime.MinValue)
                {
                    sb.Append(string.Format("AberturaDataHora <= '{0}' AND ", dataFinal.ToString("s")));
                }
            }

            if (_todosServicos == false)
            {
                if (!string.IsNullOrEmpty(_tipoServico))
                {
                    // Single quotes are doubled so the value stays inside the SQL string literal.
                    sb.Append(string.Format("TipoServico = '{0}' AND ", _tipoServico.Replace("'", "''")));
                }
                else
                {
                    if (_isSivPP == false)
                    {
                        sb.Append(string.Format("(TipoServico = 'SR' OR  TipoServico = 'LD') AND "));
                    }
                }
            }
            else { sb.Append("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND "); }

            // Wrapped in parentheses so OR terms from FilterParser.Parse don't mix with the ANDs
            // before them.
            if (_genericFilter != string.Empty)
            {
                sb.Append("(");
                sb.Append(OtimizaCsla.FilterParser.Parse(_genericFilter));
                sb.Append(")");
            }

            string retorno = sb.ToString();
            // Trims the trailing ' AND ' left by the last clause. When the generic filter was
            // added, the text ends in ')' and nothing is trimmed.
            if (retorno.Length >= 5 && retorno.Substring(retorno.Length - 5, 5) == " AND ")
            {
                retorno = retorno.Remove(retorno.Length - 5, 5);
            }

            // Removing four characters starting five from the end drops ' OR ' and keeps ')': '(A
            // OR )' becomes '(A)'.
            if (retorno.Length >= 5 && retorno.Substring(retorno.Length - 5, 5) == " OR )")
            {
                retorno = retorno.Remove(retorno.Length - 5, 4);
            }

            _filter = retorno;
            return _filter;
        }
        #endregion
    }
}
