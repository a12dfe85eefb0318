/*
 * Reads cancelled CIPP certificates from the RelatoriosSiv_SIVPP_CIPPCancelados_View view.
 * CIPPCanceladoViewList.GetPorPeriodo builds WHERE text for a cancellation date range and passes
 * it in a FilterCriteria through DataPortal.Fetch to DataPortal_Fetch, which opens a connection.
 * ExecuteFetch then appends the text to the SELECT and adds one CIPPCanceladoViewChild per row.
 * Each child copies the certificate code, emission and cancellation dates, reason and state from
 * its row and exposes them read-only, with the code as its identity.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CIPP
{
    public class CIPPCanceladoViewChild : ReadOnlyBase<CIPPCanceladoViewChild>
    {
        #region Variaveis
        private String _numeroCIPP = string.Empty;
        private DateTime _dataEmissão = DateTime.MinValue;
        private DateTime _dataCancelamento = DateTime.MinValue;
        private String _motivo = string.Empty;
        private String _estado = string.Empty;
        #endregion

        #region Propriedades
        public String numeroCIPP
        {
            get { return _numeroCIPP; }
        }

        public DateTime DataEmissão
        {
            get { return _dataEmissão; }
        }

        public DateTime DataCancelamento
        {
            get { return _dataCancelamento; }
        }

        public String Motivo
        {
            get { return _motivo; }
        }

        public String Estado
        {
            get { return _estado; }
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// The list calls this once per row, while the reader is positioned on that row.
        /// </summary>
        internal static CIPPCanceladoViewChild GetCIPPViewChild(SafeDataReader dr)
        {
            return new CIPPCanceladoViewChild(dr);
        }

        private CIPPCanceladoViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // The code is read as text, so the CIPP column must be a character type. Null columns
            // come back as empty strings or DateTime.MinValue.
            _numeroCIPP = dr.GetString("CIPP");
            _dataEmissão = dr.GetDateTime("DataEmissao");
            _dataCancelamento = dr.GetDateTime("DataCancelamento");
            _motivo = dr.GetString("Motivo");
            _estado = dr.GetString("Estado");
        }
        #endregion

        #region ValoresPadrao
        /// <summary>
        /// The certificate code is the identity value the base class uses for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroCIPP;
        } 
        #endregion
    }

    [Serializable()]
    public class CIPPCanceladoViewList : ReadOnlyListBase<CIPPCanceladoViewList, CIPPCanceladoViewChild>
    {
        #region Factory Methods

        private CIPPCanceladoViewList() { }

        private static CIPPCanceladoViewList GetCIPPCanceladoViewList(String filter)
        {
            return Csla.DataPortal.Fetch<CIPPCanceladoViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Método de seleção
        /// </summary> 
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is unlocked, with notifications off, during loading. It is locked again,
            // with notifications back on, once the connection is disposed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIPPCancelados_View";

            // Only an exact empty string skips WHERE. Otherwise the filter, including its ORDER
            // BY, is appended.
            if (criteria.Filter != string.Empty)
            {
                sql += " WHERE " + criteria.Filter;
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(CIPPCanceladoViewChild.GetCIPPViewChild(dr));
                    }
                }
            }
        }

        /// <summary>
        /// Seleciona todos os Relatorios do Fiscal.
        /// </summary>
        /// <param name="dataInicial">Data inicial.</param>
        /// <param name="dataFinal">Data atual.</param>
        /// <returns>Retorna lista de certificados emitidos.</returns>
        public static CIPPCanceladoViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // The "s" format gives yyyy-MM-ddTHH:mm:ss, which SQL Server parses the same under any
            // language setting.
            String dataInicialString = dataInicial.ToString("s");
            String dataFinalString = dataFinal.ToString("s");

            // The range applies to the cancellation date, not the emission date, with both ends
            // included, and only rows whose Estado is 'C' are kept. Because CIPP is text, ordering
            // is by characters, so "10" sorts before "9".
            return GetCIPPCanceladoViewList(String.Format("DataCancelamento Between '{0}' and '{1}' and Estado = 'C' ORDER BY {2}", dataInicialString, dataFinalString, "CIPP"));
        }

        #endregion

        #region Nested Classes

        [Serializable()]
        private class FilterCriteria
        {
            public String Filter = string.Empty;
            public FilterCriteria(String filter)
            {
                Filter = filter;
            }
        }


        #endregion

    }
}
