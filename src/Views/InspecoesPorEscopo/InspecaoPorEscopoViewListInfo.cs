/*
 * Loads rows of the RelatoriosSIVWinViewInspecoesPorEscopo view into a read-only list of
 * InspecaoPorEscopoViewChildInfo items. Get wraps a raw SQL condition in a FilterCriteria for
 * DataPortal.Fetch. DataPortal_Fetch opens the connection and unlocks the list with change events
 * off. ExecuteFetch adds one child per row, and the list is locked again afterwards.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.Views.InspecoesPorEscopo
{
    [Serializable]
    public class InspecaoPorEscopoViewListInfo : ReadOnlyListBase<InspecaoPorEscopoViewListInfo, InspecaoPorEscopoViewChildInfo>
    {
        #region Factory Methods
        private InspecaoPorEscopoViewListInfo() { }

        /// <summary>
        /// Factory method. Loads a <see cref="InspecaoPorEscopoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="InspecaoPorEscopoViewListInfo"/> collection.</returns>
        public static InspecaoPorEscopoViewListInfo Get(string filter)
        {
            return DataPortal.Fetch<InspecaoPorEscopoViewListInfo>(new FilterCriteria(filter));
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Load a <see cref="InspecaoPorEscopoViewListInfo"/> collection from the database.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Load <see cref="InspecaoPorEscopoViewListInfo"/> collection data from the database.
        /// </summary>
        /// <param name="cn">The database connection.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String cmd = String.Empty;

            // A null and an empty filter both leave out the WHERE clause and select the whole
            // view; other text is appended verbatim.
            if (!String.IsNullOrEmpty(criteria.Filter))
                cmd = " WHERE " + criteria.Filter;

            // The WHERE part is built first and then prefixed with the SELECT, so the filter,
            // including any ORDER BY in it, ends the statement.
            cmd = "SELECT * FROM RelatoriosSIVWinViewInspecoesPorEscopo " + cmd;

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;

                command.CommandText = cmd;

                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes one child through the internal Get factory, which reads
                        // the current row by column name.
                        this.Add(InspecaoPorEscopoViewChildInfo.Get(dr));
                    }
                }
            }
        }
        #endregion

        [Serializable]
        private class FilterCriteria
        {
            public String Filter = String.Empty;
            public FilterCriteria(String filter)
            {
                this.Filter = filter;
            }

        }
    }
}
