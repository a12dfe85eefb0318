/*
 * Queries SIVPP_ControleCIPP_View for a company's CIPP numbers and returns them as a read-only
 * list of ControleCIPPViewChildInfo. The three factories differ only in the filter and sort they
 * pass to Get. They select a given number, that number only when Estado is 'A', or every 'A' row
 * of the company ordered by Numero. DataPortal_Fetch builds the SELECT from these parts and adds
 * one child per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Controle.ControleCIPP
{
    [Serializable()]
    public class ControleCIPPViewListInfo : ReadOnlyListBase<ControleCIPPViewListInfo, ControleCIPPViewChildInfo>
    {
        #region Factory Methods

        public static ControleCIPPViewListInfo GetByNumeroCIPP(Guid empresaId, string numero)
        {
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}' AND Numero = '{1}'", empresaId, numero));
        }

        public static ControleCIPPViewListInfo GetByNumeroCIPPDisponivel(Guid empresaId, string numero)
        {
            // An empty list means the number does not exist for this company or its Estado is not
            // 'A'.
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}' AND Numero = '{1}' AND Estado = 'A'", empresaId, numero));
        }

        public static ControleCIPPViewListInfo ObterProximoCippDisponivel(Guid empresaId)
        {
            // With the sort "Numero", the command ends in ORDER BY Numero, ascending by default.
            // The first item is therefore the smallest available Numero, and an empty list means
            // none is left.
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}' AND Estado = 'A'", empresaId), "Numero");
        }

        private static ControleCIPPViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static ControleCIPPViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ControleCIPPViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private ControleCIPPViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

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
            // Change events stay off and the list stays writable only while it fills. Both are
            // reset after the reader closes, so the returned list is locked.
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
                    // NOLOCK reads without shared locks, so uncommitted changes to Estado can be
                    // seen.
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_ControleCIPP_View WITH (NOLOCK)";
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(ControleCIPPViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
