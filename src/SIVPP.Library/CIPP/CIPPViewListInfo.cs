/*
 * Loads rows of the SIVPP_CIPP_View database view into a read-only, bindable list of
 * CIPPViewChildInfoLocal items. Every public factory turns its input, either an ISearchBase object
 * or a single key, into a SQL filter string and calls the private Get(filter, sortOrder, rowStart,
 * rowEnd), which sends a FilterCriteria through Csla.DataPortal.Fetch. DataPortal_Fetch opens a
 * connection, and ExecuteFetch builds the SELECT, pages it if asked, and adds one child per row.
 * TotalRowCount comes from a separate count query when a page is requested, and from the loaded
 * rows otherwise.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.CIPP
{
    [Serializable()]
    public class CIPPViewListInfoLocal : Csla.ReadOnlyListBase<CIPPViewListInfoLocal, CIPPViewChildInfoLocal>, Csla.Core.IReportTotalRowCount
    {
        #region " Factory Methods "
        /// <summary>
        /// With an empty sort order and rows 0 to 0, the query has no ORDER BY and returns every
        /// row that matches the search object's filter.
        /// </summary>
        public static CIPPViewListInfoLocal Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static CIPPViewListInfoLocal Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based, inclusive row numbers. A rowEnd of 0 loads every
        /// matching row, whatever rowStart is.
        /// </summary>
        public static CIPPViewListInfoLocal Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in a SortedBindingList view, so a user interface can sort the items
        /// without changing the order of the list itself.
        /// </summary>
        public SortedBindingList<CIPPViewChildInfoLocal> GetSortedList()
        {
            return new SortedBindingList<CIPPViewChildInfoLocal>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id of one row that matches the filter, or Guid.Empty if no row matches.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region " Construtores "

        /// <summary>
        /// The CSLA data portal creates the list through this private parameterless constructor, so
        /// callers must use the static factories.
        /// </summary>
        private CIPPViewListInfoLocal()
        {
            /* require use of factory methods */
        }
        private static CIPPViewListInfoLocal Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            GetCountCommand command = new GetCountCommand(filter);
            // The count is read from the object that DataPortal.Execute returns, not from the one
            // passed in.
            command = Csla.DataPortal.Execute<GetCountCommand>(command);
            return command.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand command = new GetIdCommand(filter);
            command = Csla.DataPortal.Execute<GetIdCommand>(command);
            return command.Id;
        }
        private static CIPPViewListInfoLocal Get(string filter, string sortOrder)
        {
            // A range of 0 to 0 means no paging, so all matching rows are loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        private static CIPPViewListInfoLocal Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // This is the only place a FilterCriteria is built, and it always passes true for
            // RetrieveTotalRowCount. A paged fetch therefore always runs the extra count query.
            // The sort order goes through FilterParser.Parse before it becomes ORDER BY text.
            return Csla.DataPortal.Fetch<CIPPViewListInfoLocal>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // CSLA calls this on the data side of DataPortal.Fetch. List-changed events are turned
            // off so that adding rows does not raise one notification per row. IsReadOnly must be
            // false for Add to work, and both settings are restored after the load.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open the connection is rethrown as DatabaseConnectionException,
                    // carrying both the connection and the original error. The using block still
                    // disposes the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string wherePart = string.Empty;
            // An empty filter adds no WHERE clause, so every row of the view is selected.
            if (criteria.Filter != string.Empty)
            {
                wherePart = " WHERE " + criteria.Filter;
            }

            string orderPart = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderPart = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            if (criteria.RowEnd > 0)
            {
                // For a first page no row numbering is needed. For example, RowStart 1 and RowEnd
                // 20 give "SELECT TOP 20 * ... WHERE ... ORDER BY ...".
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CIPP_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, wherePart, orderPart);
                }
                else
                {
                    // For later pages, ROW_NUMBER numbers the rows in sort order and the outer
                    // query keeps RowStart to RowEnd. For example, 21 and 40 keep rows 21 through
                    // 40. ROW_NUMBER needs an ORDER BY, so Id is used when no sort is given. A
                    // RowStart of 0 also ends up here and keeps rows 1 through RowEnd.
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_CIPP_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                                orderPart != string.Empty ? orderPart : " ORDER BY Id", wherePart, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // A RowEnd of 0 or below selects every matching row, with the sort applied if one
                // was given.
                commandText = string.Format("SELECT * FROM dbo.SIVPP_CIPP_View WITH (NOLOCK) {0}{1}", wherePart, orderPart);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each Read moves to the next row before the child copies it, and a
                        // failure inside a child stops the whole load.
                        this.Add(CIPPViewChildInfoLocal.Get(dr));
                    }
                }
            }

            // When paged, Count only holds the page size, so the total comes from a count query
            // with the same filter. When not paged, the loaded rows are the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Scans the loaded items in order and returns the first one whose Id matches. If none
        /// matches it throws ArgumentException.
        /// </summary>
        public CIPPViewChildInfoLocal FindBy(Guid id)
        {
            foreach (CIPPViewChildInfoLocal item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region " Paginação "

        /// <summary>
        /// Stays 0 until a fetch sets it, and it is exposed through IReportTotalRowCount.
        /// </summary>
        private int _totalRowCount = 0;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Carries the fetch parameters through the data portal, which is why it is serializable.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion

        #region " Commands "
        /// <summary>
        /// Runs its query in DataPortal_Execute when passed to DataPortal.Execute, and the caller
        /// reads Count afterwards.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_CIPP_View WITH (NOLOCK)";
                        // Uses the same WHERE rule as ExecuteFetch, so the count covers the same
                        // rows as an unpaged fetch with that filter.
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;

                        object value = cmd.ExecuteScalar();
                        if (value != null)
                        {
                            // count(*) without GROUP BY returns exactly one row, and SQL Server
                            // returns it as int, so the cast matches. Count stays 0 only if no
                            // value comes back.
                            _count = (int)value;
                        }
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter = string.Empty;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        // Selects without ORDER BY, so when several rows match, which Id is
                        // returned depends on the order the server produces them in.
                        string commandText = "SELECT Id FROM dbo.SIVPP_CIPP_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;

                        object value = cmd.ExecuteScalar();
                        if (value != null)
                        {
                            // ExecuteScalar takes the first column of the first row. When no row
                            // matches it returns null, and Id stays Guid.Empty.
                            _id = (Guid)value;
                        }
                    }
                }
            }
        }
        #endregion

        #region " Get Specializations" 
        public static CIPPViewListInfoLocal GetById(Guid id)
        {
            // The filter uses id.ToString(), the hyphenated 36-character form, and the result is
            // unsorted.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static CIPPViewListInfoLocal GetByCippNumero(string numeroCipp)
        {
            // Matches the text anywhere inside NumeroCIPP, either as typed or in its normalized
            // form, sorted by DataInspecao. For example, "00123" searches for '%00123%' or
            // '%123%'.
            return Get(FilterParser.Format("NumeroCIPP like '%{0}%' Or NumeroCIPP like '%{1}%'", numeroCipp, ToNumeroCipp(numeroCipp)), "DataInspecao");
        }

        private static string ToNumeroCipp(string numeroCipp)
        {
            int numero;
            // Removes leading zeros from purely numeric input, so "007" becomes "7". Input that
            // does not parse as an Int32, such as "12/A" or a value too large, comes back
            // unchanged.
            return int.TryParse(numeroCipp, out numero) ? numero.ToString() : numeroCipp;
        }

        public static CIPPViewListInfoLocal GetByOrdemServicoId(Guid ordemServicoId)
        {
            // Like the other single-key lookups below, this filters on one Guid column with no
            // sort and no paging.
            return Get(FilterParser.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId));
        }

        public static CIPPViewListInfoLocal GetByEquipamentoId(Guid equipamentoId)
        {
            return Get(FilterParser.Format("SIVPP_EquipamentosId = '{0}'", equipamentoId));
        }
        public static CIPPViewListInfoLocal GetByOrdemServicoItemId(Guid ordemServicoItemId)
        {
            return Get(FilterParser.Format("SIVPP_OrdensServicoItensId = '{0}'", ordemServicoItemId));
        }
        public static CIPPViewListInfoLocal GetByInspecaoId(Guid inspecaoId)
        {
            return Get(FilterParser.Format("SIVPP_InspecaoId = '{0}'", inspecaoId));
        }
        #endregion
    }
}
