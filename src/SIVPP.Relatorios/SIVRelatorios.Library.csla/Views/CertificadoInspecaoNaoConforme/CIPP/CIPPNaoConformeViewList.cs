/*
 * Reads rows of the RelatoriosSiv_SIVPP_CIPP_NaoConforme_View view into a read-only list of
 * CIPPNaoConformeViewChild objects, one per row. Both GetPorPeriodo overloads build WHERE text for
 * an opening date range that excludes services and inspections with status 'CA'. They send it in a
 * FilterCriteria through DataPortal.Fetch to DataPortal_Fetch, which opens a connection, and
 * ExecuteFetch appends the text to the SELECT and reads each row. The two-argument overload keeps
 * only ServicoTipo 'CIPP', with any approval value. The three-argument overload keeps only
 * Aprovado = 0 and lets the caller add a condition.
 */
using System;
using Csla;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;
using SIVPP.Library.Properties;
using SIVRelatorios.Library.Resources;
using Otimiza.Csla.Library.Security;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIPP
{
    [Serializable()]
    public class CIPPNaoConformeViewList : ReadOnlyListBase<CIPPNaoConformeViewList, CIPPNaoConformeViewChild>
    {
        #region Business Methods

        private CIPPNaoConformeViewList() { }

        #endregion

        #region Factory Methods

        private static CIPPNaoConformeViewList GetCIPPNaoConformeViewList(string filter)
        {
            return DataPortal.Fetch<CIPPNaoConformeViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Método de seleção
        /// </summary> 
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is unlocked, with notifications off, while rows are added. Both settings
            // are restored after the connection is disposed.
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
            // NOLOCK reads without taking shared locks, so rows from uncommitted transactions can
            // appear in the result.
            String sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIPP_NaoConforme_View WITH (NOLOCK)";

            // Only an exact empty string skips WHERE. Otherwise the filter, including its ORDER
            // BY, follows it.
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
                        Add(CIPPNaoConformeViewChild.Get(dr));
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
        public static CIPPNaoConformeViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // The "s" format gives yyyy-MM-ddTHH:mm:ss, which SQL Server parses the same under any
            // language setting.
            String dataInicialString = dataInicial.ToString("s");
            String dataFinalString = dataFinal.ToString("s");

            // Between includes both ends of the range. Rows are sorted by order number, then
            // service type, approval and inspection opening time.
            return GetCIPPNaoConformeViewList(String.Format("AberturaDataHora Between '{0}' AND '{1}' AND ServicoSituacao <> 'CA' AND InspecaoSituacao <> 'CA' AND ServicoTipo = 'CIPP' ORDER BY {2} ", dataInicialString, dataFinalString, "NumeroOrdemServico ASC, ServicoTipo ASC, Aprovado ASC, InspecaoAberturaDataHora ASC"));
        }

        /// <summary>
        /// Seleciona todos os Relatorios do Fiscal.
        /// </summary>
        /// <param name="dataInicial">Data inicial.</param>
        /// <param name="dataFinal">Data atual.</param>
        /// <returns>Retorna lista de certificados emitidos.</returns>
        public static CIPPNaoConformeViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, String sqlTipoRelatorio)
        {
            String dataInicialString = dataInicial.ToString("s");
            String dataFinalString = dataFinal.ToString("s");

            // {2} follows "Aprovado = 0" directly, so the caller's text must be empty or start
            // with a connective such as AND. Unlike the other overload, this one adds no
            // ServicoTipo restriction of its own.
            return GetCIPPNaoConformeViewList(String.Format("AberturaDataHora Between '{0}' AND '{1}' AND ServicoSituacao <> 'CA' AND InspecaoSituacao <> 'CA' AND Aprovado = 0 {2} ORDER BY {3} ", dataInicialString, dataFinalString, sqlTipoRelatorio, "NumeroOrdemServico ASC, ServicoTipo ASC, Aprovado ASC, InspecaoAberturaDataHora ASC"));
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
