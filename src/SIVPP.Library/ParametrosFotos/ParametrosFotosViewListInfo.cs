/*
 * Loads rows of dbo.SIVPP_ParametrosFotos_View into a read-only list of
 * ParametrosFotosViewChildInfo. GetByEmpresaId and the public Get(string) both reach the private
 * Get, which wraps the filter and an empty sort order in FilterCriteria for DataPortal.Fetch.
 * DataPortal_Fetch then appends the filter to a fixed SELECT, adds one child per row and locks the
 * list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.ParametrosFotos
{
    [Serializable()]
    public class ParametrosFotosViewListInfo : ReadOnlyListBase<ParametrosFotosViewListInfo, ParametrosFotosViewChildInfo>
    {
        #region Factory Methods

        public static ParametrosFotosViewListInfo GetByEmpresaId(Guid empresaId)
        {
            return Get(FilterParser.Format("Principal_EmpresaId = '{0}'", empresaId));
        }

        /// <summary>
        /// Public so callers can pass a WHERE fragment directly, such as the text from
        /// ParametrosFotosPesquisa.GetFilter. An empty string loads every row of the view.
        /// </summary>
        public static ParametrosFotosViewListInfo Get(string filter)
        {
            // No sort order is ever passed on this path, so rows come back without an ORDER BY.
            return Get(filter, string.Empty);
        }

        private static ParametrosFotosViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ParametrosFotosViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private ParametrosFotosViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so the criteria can travel to the data portal. DataPortal.Fetch picks
        /// DataPortal_Fetch by this parameter type.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder)
            {
                Filter = filter;
                SortOrder = sortOrder;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are switched off and read-only is lifted for the load, because a read-only
            // list refuses Add. Both are put back once the reader is drained.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_ParametrosFotos_View WITH (NOLOCK)";
                    // An empty filter leaves out the WHERE clause and returns every row.
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(ParametrosFotosViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
