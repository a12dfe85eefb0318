/*
 * Loads a read-only list of CIV rows from SIVPP_CIV_View, filtered by inspection or by service
 * order. Both public factories format a filter, and the private Get overloads wrap it with an
 * empty sort in FilterCriteria. The data portal then runs DataPortal_Fetch, which adds one
 * CIVViewChildInfo per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.CIV
{
    [Serializable()]
    public class CIVViewListInfo : ReadOnlyListBase<CIVViewListInfo, CIVViewChildInfo>
    {
        #region Factory Methods

        public static CIVViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            return Get(FilterParser.Format("SIVPP_InspecaoId = '{0}'", inspecaoId));
        }

        public static CIVViewListInfo GetByOrdemServicoId(Guid ordemServicoId)
        {
            return Get(FilterParser.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId));
        }

        private static CIVViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static CIVViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<CIVViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private CIVViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        /// <summary>
        /// Carries the filter and sort text through the data portal. It is serializable so it can
        /// cross to a remote portal.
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
            // Events are off and the list is writable only while it fills; both are restored
            // afterwards, so callers get a locked list.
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
                    // NOLOCK reads without shared locks, so rows from uncommitted work can appear.
                    // WHERE and ORDER BY are appended only for non-empty parts; with the filter
                    // from GetByOrdemServicoId and no sort, the text ends in WHERE plus that
                    // filter.
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_CIV_View WITH (NOLOCK)";
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(CIVViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
