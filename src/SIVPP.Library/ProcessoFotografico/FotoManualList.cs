/*
 * Loads rows of dbo.SIVPP_FotosManual for one record into a read-only list of FotoManualChild. The
 * public Get chooses which key column to filter on. The private Get wraps the filter and sort in
 * FilterCriteria for DataPortal.Fetch. DataPortal_Fetch builds the SELECT, adds a child per row
 * and then locks the list. All rows, images included, are read in one query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.ProcessoFotografico
{
    [Serializable()]
    public class FotoManualList : ReadOnlyListBase<FotoManualList, FotoManualChild>
    {
        #region Factory Methods

        /// <summary>
        /// Fotos tiradas à mão de um CIV (civ = true) ou de um CIPP, na ordem em que foram tiradas.
        /// </summary>
        public static FotoManualList Get(Guid id, bool civ)
        {
            // The flag picks the key column: true filters on SIVPP_CIVId and false on
            // SIVPP_CIPPId, and both sort by Ordem. The same Guid with the other flag searches a
            // different column.
            if (civ)
                return Get(FilterParser.Format("SIVPP_CIVId = '{0}'", id), "Ordem");
            return Get(FilterParser.Format("SIVPP_CIPPId = '{0}'", id), "Ordem");
        }

        private static FotoManualList Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<FotoManualList>(new FilterCriteria(filter, sortOrder));
        }

        private FotoManualList()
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
            // Events are switched off and read-only is lifted because a read-only list refuses
            // Add. Both are restored after the last row.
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
                    // The photo table itself is queried rather than a view. NOLOCK lets the read
                    // skip shared locks, so it may see uncommitted rows.
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_FotosManual WITH (NOLOCK)";
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(FotoManualChild.Get(dr));
                    }
                }
            }
            // The list is locked only after every row is added. From here on Add is refused, and
            // list change events fire again.
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
