/*
 * Loads the SivWin cash-closing-by-invoice view into a read-only list of row objects. One of two
 * public static queries builds a filter on emission date or due date. The data portal then opens a
 * connection, runs SELECT * with that filter after WHERE, and adds one child per reader row. No
 * DISTINCT is applied, so repeated view rows are all kept.
 */
using System;

using Csla;
using Csla.Data;

using Otimiza.Data.SqlClient;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal
{
    [Serializable()]
    public class FechamentoCaixaPorNotaFiscalSivWinViewList : ReadOnlyListBase<FechamentoCaixaPorNotaFiscalSivWinViewList, FechamentoCaixaPorNotaFiscalSivWinViewChild>
    {
        #region Factory Methods

        private FechamentoCaixaPorNotaFiscalSivWinViewList()
        { 
            /* require use of factory method */
        }

        /// <summary>
        /// Private entry to the data portal. The filter holds everything after WHERE, including
        /// ORDER BY.
        /// </summary>
        private static FechamentoCaixaPorNotaFiscalSivWinViewList GetFechamentoCaixaPorNotaFiscalSivWinViewList(string filter)
        {
            return DataPortal.Fetch<FechamentoCaixaPorNotaFiscalSivWinViewList>(new FilterCriteria(filter));
        }
        
        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off change notifications and lifts read-only so Add works while loading. Both
            // are restored after the connection is disposed.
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                string sql = @"SELECT * FROM RelatoriosSiv_SivWin_FechamentoCaixaPorNotaFiscal_View";
                // An empty filter leaves the query with no WHERE clause and no ordering.
                if (criteria.Filter != string.Empty)
                {
                    sql = sql + @" WHERE " + criteria.Filter;
                }
                cm.CommandText = sql;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(FechamentoCaixaPorNotaFiscalSivWinViewChild.NewFechamentoCaixaPorNotaFiscalSivWinViewChild(dr));
                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Excludes service types 'LA' and 'SA', keeps invoices emitted within the inclusive range,
        /// and sorts by invoice number, then order number. Dates use the "s" pattern
        /// yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        public static FechamentoCaixaPorNotaFiscalSivWinViewList GetPorPeriodoEmissao(DateTime dataInicial, DateTime dataFinal)
        {
            return GetFechamentoCaixaPorNotaFiscalSivWinViewList(string.Format("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND DataEmissao between '{0}' and '{1}' ORDER BY NumeroNotaFiscal asc, NumeroOrdemServico", dataInicial.ToString("s"), dataFinal.ToString("s")));
        }

        /// <summary>
        /// Same exclusions and sort, but the range applies to the due date instead of the emission
        /// date.
        /// </summary>
        public static FechamentoCaixaPorNotaFiscalSivWinViewList GetPorPeriodoVencimento(DateTime dataInicial, DateTime dataFinal)
        {
            return GetFechamentoCaixaPorNotaFiscalSivWinViewList(string.Format("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND DataVencimento between '{0}' and '{1}' ORDER BY NumeroNotaFiscal asc, NumeroOrdemServico", dataInicial.ToString("s"), dataFinal.ToString("s")));
        }

        #region Nested Class

        /// <summary>
        /// Carries the filter text from the static query to DataPortal_Fetch.
        /// </summary>
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        #endregion

    }
}
