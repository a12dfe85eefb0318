using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Security.Principal;
using Csla;
using Csla.Data;
using Otimiza.Helpers;
using SIV.Library.Global;
using OtimizaCsla;
using System.Globalization;
using SIV.Library;
using SIV.Library.Servicos;
using Csla.Serialization;

namespace SIVRelatorios.Library.InspecoesPorEscopoInmetro
{
    [Serializable()]
    public class InspecaoEscopoInmetroPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        /// <summary>
        /// When false, GetFilter adds the Status restriction and, if no service type is chosen, the
        /// default SR/LD service restriction.
        /// </summary>
        private bool _isSivPP = new bool();
        private bool _todosServicos = new bool();

        private string _filter = string.Empty;
        private string _aberturaDataHoraDe = string.Empty;
        private string _aberturaDataHoraAte = string.Empty;
        private string _tipoServico = string.Empty;
        private string _genericFilter = string.Empty;


        public string Filter
        {
            get { return _filter; }
        }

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

        public bool IsSivPP
        {
            get { return _isSivPP; }
            set
            {
                if (!_isSivPP.Equals(value))
                {
                    _isSivPP = value;
                }
            }
        }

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

        public string GenericFilter
        {
            get
            {
                return _genericFilter;
            }
            set
            {
                // Null is turned into empty so the field stays non-null for the Equals comparison
                // here and for the string.Empty test in GetFilter.
                if (value == null)
                    value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Private, so instances come only from New.
        /// </summary>
        private InspecaoEscopoInmetroPesquisa()
        {
        }

        public static InspecaoEscopoInmetroPesquisa New()
        {
            return new InspecaoEscopoInmetroPesquisa();
        }

        #region Implementation of ISearchBase

        public string GetFilter()
        {
            CultureInfo enUS = new CultureInfo("en-US");

            var sb = new StringBuilder();

            // Without the IsSivPP flag, only rows whose Status is 1 or 2 are kept.
            if (!this._isSivPP)
                sb.Append(string.Format("(Status = 1 OR Status = 2) AND "));

            if (!string.IsNullOrEmpty(_aberturaDataHoraDe))
            {
                DateTime abDataHoraDe = DateTime.MinValue;
                // The boolean result is ignored; on failure TryParse leaves DateTime.MinValue,
                // which the next check treats as no lower bound. Parsing follows the current
                // culture.
                DateTime.TryParse(_aberturaDataHoraDe, out abDataHoraDe);
                if (abDataHoraDe != DateTime.MinValue)
                {
                    // The "s" format writes a sortable date and time that does not depend on
                    // regional settings.
                    sb.Append(string.Format("AberturaDataHora >= '{0}' AND ", abDataHoraDe.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_aberturaDataHoraAte))
            {
                DateTime abDataHoraAte = DateTime.MinValue;

                if (DateTime.TryParse(_aberturaDataHoraAte, out abDataHoraAte))
                {
                    // Moves the bound to the last millisecond of the parsed day so a date without
                    // a time includes that whole day. Midnight becomes 23:59:59.999, which the "s"
                    // format writes as 23:59:59.
                    abDataHoraAte = abDataHoraAte.AddDays(1).AddMilliseconds(-1);
                }

                if (abDataHoraAte != DateTime.MinValue)
                {
                    sb.Append(string.Format("AberturaDataHora <= '{0}' AND ", abDataHoraAte.ToString("s")));
                }
            }

            if (!_todosServicos) 
            {
                if (!string.IsNullOrEmpty(_tipoServico))
                {
                    // Single quotes are doubled so a quote in the value stays inside the quoted
                    // literal.
                    sb.Append(string.Format("TipoServico = '{0}' AND ", _tipoServico.Replace("'", "''")));
                }
                else
                {
                    if (!_isSivPP)
                        sb.Append(string.Format("(TipoServico = 'SR' OR  TipoServico = 'LD') AND "));
                }
            }
            else
            {
                sb.Append("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND ");
            }

            if (_genericFilter != string.Empty)
            {
                // The parsed free-text condition is wrapped in parentheses so any OR inside it
                // stays grouped apart from the preceding AND conditions.
                sb.Append("(");
                sb.Append(FilterParser.Parse(_genericFilter));
                sb.Append(")");
            }

            string filter = sb.ToString();

            // Strips the separator left by the last condition. Example: with only a lower date
            // under SivPP, "AberturaDataHora >= '...' AND " becomes "AberturaDataHora >= '...'".
            // The length guard keeps Substring in range when no condition was added and the text
            // is empty.
            if (filter.Length >= 5 && filter.Substring(filter.Length - 5, 5) == " AND ")
                filter = filter.Remove(filter.Length - 5, 5);

            if (filter.Length >= 5 && filter.Substring(filter.Length - 5, 5) == " OR )")
                filter = filter.Remove(filter.Length - 5, 4);

            // Cached so the Filter property returns the text built by the most recent GetFilter
            // call; it stays empty until the first call.
            _filter = filter;
            return _filter;
        }

        #endregion
    }
}
