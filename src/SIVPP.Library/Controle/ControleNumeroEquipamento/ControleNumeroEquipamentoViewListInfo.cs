/*
 * Loads a read-only list of rows from the dbo.SIVPP_ControleNumeroEquipamento_View view and turns
 * each row into a ControleNumeroEquipamentoViewChildInfo. GetByNumero builds a filter text and
 * passes it through the two private Get overloads, which end in DataPortal.Fetch with a
 * FilterCriteria. CSLA's data portal then calls DataPortal_Fetch with that criteria.
 * DataPortal_Fetch appends the filter and sort order to the SELECT as SQL text, reads every row,
 * and locks the list again when it is done.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
    [Serializable()]
    public class ControleNumeroEquipamentoViewListInfo : ReadOnlyListBase<ControleNumeroEquipamentoViewListInfo, ControleNumeroEquipamentoViewChildInfo>
    {
        #region Factory Methods

        /// <summary>
        /// FilterParser.Format places the number inside single quotes in a "Numero = '...'"
        /// condition. No sort order is passed, so rows come back in whatever order the view query
        /// yields.
        /// </summary>
        public static ControleNumeroEquipamentoViewListInfo GetByNumero(string numero)
        {
            return Get(FilterParser.Format("Numero = '{0}'", numero));
        }

        private static ControleNumeroEquipamentoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static ControleNumeroEquipamentoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ControleNumeroEquipamentoViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private ControleNumeroEquipamentoViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        /// <summary>
        /// Carries the WHERE and ORDER BY text to DataPortal_Fetch and is serializable so it can
        /// cross the data portal. An empty string in either field means that clause is left out of
        /// the query.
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
            // Change events are held off and the read-only flag is lifted only while filling, so
            // Add can be called. Both are restored after the loop.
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
                    // Any failure to open the connection is rethrown as
                    // DatabaseConnectionException, which receives both the connection and the
                    // original error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT * FROM dbo.SIVPP_ControleNumeroEquipamento_View WITH (NOLOCK)";
                    // Example: filter "Numero = 'X'" with an empty sort order gives "SELECT * FROM
                    // dbo.SIVPP_ControleNumeroEquipamento_View WITH (NOLOCK) WHERE Numero = 'X'".
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    // Each row becomes one child through
                    // ControleNumeroEquipamentoViewChildInfo.Get, added in reader order. An empty
                    // result leaves the list empty.
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(ControleNumeroEquipamentoViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
