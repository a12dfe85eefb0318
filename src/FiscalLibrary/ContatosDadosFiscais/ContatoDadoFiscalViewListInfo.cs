/*
 * Read-only list of ContatoDadoFiscalViewChildInfo rows from the fiscal contacts view. The only
 * public factory, GetById, turns an id into a filter string and goes through the CSLA data portal
 * to DataPortal_Fetch, which builds the SELECT, appends WHERE and ORDER BY text when present, and
 * adds one child per reader row. The list is unlocked for the adds and locked again afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace FiscalLibrary.ContatosDadosFiscais
{
    [Serializable()]
    public class ContatoDadoFiscalViewListInfo : ReadOnlyListBase<ContatoDadoFiscalViewListInfo, ContatoDadoFiscalViewChildInfo>
    {
        #region Factory Methods

        public static ContatoDadoFiscalViewListInfo GetById(Guid id)
        {
            // The Guid is formatted into the filter text by FilterParser.Format; the result is
            // pasted into the WHERE clause as text, not sent as a parameter.
            return Get(FilterParser.Format("Id = '{0}'", id));
        }

        private static ContatoDadoFiscalViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static ContatoDadoFiscalViewListInfo Get(string filter, string sortOrder)
        {
            // GetById passes an empty sort order, so no ORDER BY is appended and row order is
            // whatever the server returns.
            return DataPortal.Fetch<ContatoDadoFiscalViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        private ContatoDadoFiscalViewListInfo()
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
            // Change notifications are paused and the read-only lock lifted so Add can be called
            // for each row; both are restored at the end.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(SIVRelatorios.Library.Database.Connection))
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
                    // NOLOCK reads the view without taking shared locks, so rows from uncommitted
                    // transactions may appear.
                    cm.CommandText = "SELECT * FROM dbo.Fiscal_ContatosDadosFiscais_View WITH (NOLOCK)";
                    if (criteria.Filter != string.Empty)
                        cm.CommandText += " WHERE " + criteria.Filter;
                    if (criteria.SortOrder != string.Empty)
                        cm.CommandText += " ORDER BY " + criteria.SortOrder;

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(ContatoDadoFiscalViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
