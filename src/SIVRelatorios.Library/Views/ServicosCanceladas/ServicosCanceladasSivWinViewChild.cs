/*
 * Reads cancelled services from the RelatoriosSiv_SivWin_ServicosCancelados_View view into a
 * read-only CSLA list. GetPorPeriodoTipoServico builds a date-range filter and passes it through
 * DataPortal.Fetch to DataPortal_Fetch. ExecuteFetch then creates one
 * ServicosCanceladasSivWinViewChild per row. Each child stores raw values and derives a combined
 * portaria, subgroup or project label once while loading.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ServicosCanceladas
{
    [Serializable()]
    public class ServicosCanceladasSivWinViewChild : ReadOnlyBase<ServicosCanceladasSivWinViewChild>
    {
        #region Atributos

        private int _servicoNumero;
        private DateTime _dataCancelamento;
        private DateTime _dataAbertura;
        private string _motivo = String.Empty;
        private int _status;
        private string _tipoServico = String.Empty;
        private string _subGrupoDescricao = String.Empty;
        private string _projetoSisLitIdentificacao = String.Empty;
        private string _portariaInmetro = String.Empty;
        private string _portariaSubGrupoProjeto = String.Empty;
        #endregion

        #region Propriedades

        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }

        /// <summary>
        /// Dates are exposed as day/month/year text; an unset date prints as the DateTime.MinValue
        /// day.
        /// </summary>
        public string DataCancelamento
        {
            get { return _dataCancelamento.ToString("dd/MM/yyyy"); }
        }

        public string DataAbertura
        {
            get { return _dataAbertura.ToString("dd/MM/yyyy"); }
        }

        public string Motivo
        {
            get { return _motivo; }
        }

        public int Status
        {
            get { return _status; }
        }

        public Boolean Cancelado
        {
            get
            {
                // Only status byte 2 makes Cancelado true.
                if (_status == 2)
                    return true;
                else
                    return false;
            }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string SubGrupoDescricao
        {
            get { return _subGrupoDescricao; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public string PortariaInmetro
        {
            get { return _portariaInmetro; }
        }

        public string PortariaSubGrupoProjeto
        {
            get { return _portariaSubGrupoProjeto; }
        } 

        #endregion

        protected override object GetIdValue()
        {
            return _servicoNumero;
        }

        internal static ServicosCanceladasSivWinViewChild GetServicosCanceladasViewChild(SafeDataReader dr)
        {
            return new ServicosCanceladasSivWinViewChild(dr);
        }

        private ServicosCanceladasSivWinViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Nulls come back as empty strings or zero through SafeDataReader, which the String.Empty
        /// checks below rely on.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _servicoNumero = dr.GetInt32("ServicoNumero");
            _dataCancelamento = dr.GetDateTime("CanceladoDataHora");
            _dataAbertura = dr.GetDateTime("AberturaDataHora");
            _motivo = dr.GetString("CanceladoMotivo");
            _status = dr.GetByte("Status");
            _tipoServico = dr.GetString("TipoServico");
            _portariaInmetro = dr.GetString("Portaria");
            _subGrupoDescricao = dr.GetString("SubGrupoDescricao");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");

            // The label takes the first non-empty value of Portaria, then SubGrupoDescricao, then
            // NomeProjeto. For example, an empty Portaria and SubGrupoDescricao "X" give "X". If
            // all three are empty the label stays empty.
            _portariaSubGrupoProjeto = dr.GetString("Portaria");

            if (_portariaSubGrupoProjeto.Equals(String.Empty))
                _portariaSubGrupoProjeto = dr.GetString("SubGrupoDescricao");

            if (_portariaSubGrupoProjeto.Equals(String.Empty))
                _portariaSubGrupoProjeto = dr.GetString("NomeProjeto");
        }
    }

    [Serializable()]
    public class ServicosCanceladasSivWinViewList : ReadOnlyListBase<ServicosCanceladasSivWinViewList, ServicosCanceladasSivWinViewChild>
    {        
        public List<ServicosCanceladasSivWinViewChild> Lista = new List<ServicosCanceladasSivWinViewChild>();
        
        private ServicosCanceladasSivWinViewList() { }

        /// <summary>
        /// Private: callers reach it only through GetPorPeriodoTipoServico. The filter reaches
        /// DataPortal_Fetch inside FilterCriteria.
        /// </summary>
        private static ServicosCanceladasSivWinViewList GetServicoCanceladasViewList(string filter)
        {
            return DataPortal.Fetch<ServicosCanceladasSivWinViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// The data portal calls this. IsReadOnly is cleared and list events are paused while rows
        /// are added, then both are restored after the connection is disposed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// A non-empty filter is appended after WHERE as raw SQL; rows keep the reader's order.
        /// </summary>
        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = "SELECT * FROM RelatoriosSiv_SivWin_ServicosCancelados_View";

            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandText;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ServicosCanceladasSivWinViewChild.GetServicosCanceladasViewChild(dr));
                    }
                }
            }
        }

        /// <summary>
        /// tipoRelatorio is spliced in verbatim after the date range and before ORDER BY
        /// ServicoNumero. It must be empty or a condition fragment that fits there.
        /// </summary>
        public static ServicosCanceladasSivWinViewList GetPorPeriodoTipoServico(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            return GetServicoCanceladasViewList(string.Format(" AberturaDataHora Between '{0}' and '{1}' {2} ORDER BY ServicoNumero", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio));
        }


        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
    }
}
