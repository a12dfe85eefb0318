/*
 * Reads cancelled seals from the RelatoriosSiv_SivWin_Selos_ViewCancelados view into a read-only
 * list of SelosCanceladosViewChild objects, one per row. GetPorPeriodo builds WHERE text and
 * passes it in a FilterCriteria through DataPortal.Fetch to DataPortal_Fetch, which opens a
 * connection. ExecuteFetch then appends the text to the SELECT and reads every row.
 */
using System;
using Csla;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;
using SIVPP.Library.Properties;


namespace SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CI
{
    [Serializable()]
    public class SelosCanceladosViewList : ReadOnlyListBase<SelosCanceladosViewList, Views.SelosCancelados.SelosCanceladosViewChild>
    {
        #region Factory Methods

        private SelosCanceladosViewList() { }

        private static SelosCanceladosViewList GetSelosCanceladosViewList(String filter)
        {
            return Csla.DataPortal.Fetch<SelosCanceladosViewList>(new FilterCriteria(filter));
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
            String sql = "SELECT * FROM RelatoriosSiv_SivWin_Selos_ViewCancelados";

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
                        Add(Views.SelosCancelados.SelosCanceladosViewChild.GetSeloCanceladosViewChild(dr));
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
        public static SelosCanceladosViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // The "s" format gives yyyy-MM-ddTHH:mm:ss, which SQL Server parses the same under any
            // language setting.
            String dataInicialString = dataInicial.ToString("s");
            String dataFinalString = dataFinal.ToString("s");

            // The range applies to the opening date AberturaDataHora, with both ends included.
            // Services LA and SA are left out, only rows with Status 2 are kept, and rows are
            // ordered by SeloNumero.
            return GetSelosCanceladosViewList(String.Format("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND AberturaDataHora Between '{0}' and '{1}' and Status = 2 ORDER BY {2}", dataInicialString, dataFinalString, "SeloNumero"));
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
