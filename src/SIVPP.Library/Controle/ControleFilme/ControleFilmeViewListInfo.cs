/*
 * Queries SIVPP_ControleFilme_View and returns the matching ids as a read-only list of
 * ControleFilmeViewChildInfo. A factory builds the filter text, and the private Get overloads wrap
 * it with an empty sort in FilterCriteria. The data portal then runs DataPortal_Fetch to add one
 * child per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Controle.ControleFilme
{
    [Serializable()]
    public class ControleFilmeViewListInfo : ReadOnlyListBase<ControleFilmeViewListInfo, ControleFilmeViewChildInfo>
    {
        #region Factory Methods

        public static ControleFilmeViewListInfo GetByNumeroFilme(Guid empresaId, string numero, int poses)
        {
            // Matches a company's filme by Numero and Poses. The {2} slot has no quotes around it,
            // unlike the other two, so Poses is compared as a number.
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}' AND Numero = '{1}' AND Poses = {2}", empresaId, numero, poses));
        }

        public static ControleFilmeViewListInfo GetByNumeroFilmeDisponivel(string numero)
        {
            // Filters only by Numero and Estado 'A', with no company condition, so rows of any
            // company can match.
            return Get(FilterParser.Format("Numero = '{0}' AND Estado = 'A'", numero));
        }

        private static ControleFilmeViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static ControleFilmeViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ControleFilmeViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private ControleFilmeViewListInfo()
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
            // Events are off and the list is writable only while it fills, then both are restored,
            // so the returned list is locked.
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
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_ControleFilme_View WITH (NOLOCK)";
                    // An empty filter leaves the query without WHERE. A non-empty sort would add
                    // ORDER BY, though both factories here pass none.
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(ControleFilmeViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
