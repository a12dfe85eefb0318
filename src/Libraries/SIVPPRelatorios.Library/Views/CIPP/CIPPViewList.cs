/*
 * Loads the rows of RelatoriosSiv_SIVPP_CIPP_View that match a SQL condition. GetPorPeriodo builds
 * the condition text with its ORDER BY, and the private factory wraps it in FilterCriteria for
 * DataPortal.Fetch. DataPortal_Fetch opens the connection, and ExecuteFetch appends the text after
 * WHERE and adds one CIPPViewChild per returned row.
 */
using System;
using System.Data.SqlClient;
using Csla;

namespace SIVRelatorios.Library.Views.CIPP
{
    [Serializable()]
    public class CIPPViewList : ReadOnlyListBase<CIPPViewList, CIPPViewChild>
    {
        #region Construtor

        private CIPPViewList()
        { }

        #endregion

        #region Métodos Factory

        private static CIPPViewList GetCIPPViewList(string filter)
        {
            return DataPortal.Fetch<CIPPViewList>(new FilterCriteria(filter));
        }
        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        /// <summary>
        /// Unlocks the read-only list and silences change notifications while rows are added, then
        /// restores both once the connection has been disposed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            var sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIPP_View";
            // An empty filter selects the whole view. Any other filter text follows WHERE
            // verbatim, so it may carry its own ORDER BY.
            if (criteria.Filter != string.Empty)
            {
                sql += " WHERE " + criteria.Filter;
            }


            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                using (var dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(CIPPViewChild.GetCIPPViewChild(dr));
                    }
                }
            }
        }
        #endregion

        #region Relatório por período

        /// <summary>
        /// Método para obter a lista de Itens de um determinado período.
        /// SELECT * FROM RelatoriosSiv_SIVPP_CIPP_View
        /// </summary>
        /// <returns></returns>
        public static CIPPViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // The "s" format writes both bounds as yyyy-MM-ddTHH:mm:ss whatever the culture, and
            // BETWEEN includes both ends. Rows sort by CIPP number, with the newest inspection
            // first within a number.
            return GetCIPPViewList(string.Format("InspecaoConclusaoDataHora Between '{0}' and '{1}' ORDER BY {2} ",
                dataInicial.ToString("s"), dataFinal.ToString("s"), "NumeroCIPP ASC, InspecaoConclusaoDataHora DESC"));
        }
        #endregion # Relatório por período
    }
}
