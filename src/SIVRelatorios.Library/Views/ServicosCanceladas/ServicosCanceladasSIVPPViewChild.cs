/*
 * Reads service rows from the RelatoriosSiv_SIVPP_Servicos_View view into a read-only CSLA list.
 * GetPorPeriodoTipoServico or GetServicoCanceladasViewList passes the filter text to
 * DataPortal.Fetch. DataPortal_Fetch then opens a connection, and ExecuteFetch adds one
 * ServicosCanceladasSIVPPViewChild per row. Each child keeps its values as raw text and a date,
 * and formats them only when a property is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ServicosCanceladas
{
    [Serializable()]
    public class ServicosCanceladasSIVPPViewChild : ReadOnlyBase<ServicosCanceladasSIVPPViewChild>
    {
        #region Atributos

        private string _servicoNumero = String.Empty;
        private DateTime _dataAbertura;
        private string _motivo = String.Empty;
        private string _status = String.Empty;
        private string _tipoServico = string.Empty;
        private string _servico = string.Empty;
        #endregion


        #region Propriedades

        public string ServicoNumeroString
        {
            get
            {
                // Left-pads with zeros to six characters, e.g. "123" becomes "000123"; longer
                // values are returned whole.
                return _servicoNumero.ToString().PadLeft(6, '0');
            }
        }

        public string DataAbertura
        {
            // Formats as day/month/year with no time part.
            get { return _dataAbertura.ToString("dd/MM/yyyy"); }
        }

        public string Motivo
        {
            get { return _motivo; }
        }

        public string Status
        {
            get { return _status; }
        }

        public Boolean Cancelado
        {
            get
            {
                // Only the exact, case-sensitive status "CA" counts as cancelled; every other
                // value, including "", gives false.
                if (_status.Equals("CA"))
                    return true;
                else
                    return false;
            }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }
        public string Servico
        {
            get { return _servico; }
        }

        #endregion

        protected override object GetIdValue()
        {
            return _servicoNumero;
        }

        internal static ServicosCanceladasSIVPPViewChild GetServicosCanceladasViewChild(SafeDataReader dr)
        {
            return new ServicosCanceladasSIVPPViewChild(dr);
        }

        private ServicosCanceladasSIVPPViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Every column is read as text except AberturaDataHora. A null column yields an empty
        /// string through SafeDataReader.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _motivo = dr.GetString("CanceladoMotivo");
            _status = dr.GetString("Status");

            _servicoNumero = dr.GetString("ServicoNumero");

            _dataAbertura = dr.GetDateTime("AberturaDataHora");

            _tipoServico = dr.GetString("TipoServico");

            _servico = dr.GetString("Descricao");
        }
    }

    [Serializable()]
    public class ServicosCanceladasSIVPPViewList : ReadOnlyListBase<ServicosCanceladasSIVPPViewList, ServicosCanceladasSIVPPViewChild>
    {
        public List<ServicosCanceladasSIVPPViewChild> Lista = new List<ServicosCanceladasSIVPPViewChild>();

        private ServicosCanceladasSIVPPViewList() { }

        /// <summary>
        /// Public entry point: the filter is raw SQL appended after WHERE, and an empty string
        /// returns the whole view.
        /// </summary>
        public static ServicosCanceladasSIVPPViewList GetServicoCanceladasViewList(string filter)
        {
            return DataPortal.Fetch<ServicosCanceladasSIVPPViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// The data portal calls this. The list is unlocked and events are silenced so Add can run,
        /// then both are restored after the connection closes.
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

        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = "SELECT * FROM RelatoriosSiv_SIVPP_Servicos_View";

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
                        this.Add(ServicosCanceladasSIVPPViewChild.GetServicosCanceladasViewChild(dr));
                    }
                }
            }
        }

        public static ServicosCanceladasSIVPPViewList GetPorPeriodoTipoServico(DateTime dataInicial, DateTime dataFinal, string tipoServico)
        {
            // tipoServico is inserted as-is between the date range and ORDER BY. It must be empty
            // or text that continues the WHERE condition. Dates use the sortable "s" pattern, and
            // BETWEEN includes both ends.
            return GetServicoCanceladasViewList(string.Format("AberturaDataHora Between '{0}' and '{1}' {2} ORDER BY ServicoNumero", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoServico));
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
