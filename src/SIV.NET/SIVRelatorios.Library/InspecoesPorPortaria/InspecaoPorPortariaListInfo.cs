/*
 * Loads rows of the inspections-by-portaria reporting view into a read-only CSLA list, and offers
 * a single-Portaria lookup and a row count over the same view. Callers can pass filter text, ORDER
 * BY text and a 1-based row window. Every Get overload ends in one DataPortal.Fetch with a
 * FilterCriteria, which runs DataPortal_Fetch and then ExecuteFetch. The GetPortaria and GetCount
 * commands each open their own connection through DataPortal.Execute. Filter and sort strings are
 * placed into the SQL as given, so callers write them in SQL syntax without the WHERE or ORDER BY
 * keywords.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVRelatorios.Library.InspecoesPorPortaria
{
    /// <summary>
    /// Read-only list of view rows. It implements IReportTotalRowCount so paging callers can read
    /// the full result size through TotalRowCount even when only one page was loaded.
    /// </summary>
    [Serializable]
    public class InspecaoPorPortariaViewListInfo : ReadOnlyListBase<InspecaoPorPortariaViewListInfo, InspecaoPorPortariaViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Set at the end of ExecuteFetch. It equals the number of loaded items unless a paged
        /// fetch gives more information.
        /// </summary>
        private int _totalRowCount = 0;

        #region Criteria

        /// <summary>
        /// Carries the fetch arguments through the data portal, so it must stay serializable.
        /// RowStart and RowEnd are 1-based inclusive positions, and RowEnd 0 means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            /// <summary>
            /// Every factory sets this to true. When false, a full page does not trigger the extra
            /// count query.
            /// </summary>
            public bool RetrieveTotalRowCount;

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

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from DataPortal.Fetch through the Get factories.
        /// </summary>
        private InspecaoPorPortariaViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Unsorted, unpaged fetch; an empty filter loads every row of the view.
        /// </summary>
        public static InspecaoPorPortariaViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static InspecaoPorPortariaViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// rowStart and rowEnd pick an inclusive 1-based window after sorting. rowEnd 0, which the
        /// shorter overloads pass, loads all matching rows and ignores rowStart.
        /// </summary>
        public static InspecaoPorPortariaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<InspecaoPorPortariaViewListInfo>(
                new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Builds the filter text Portaria = '...' through FilterParser.Format, then loads all
        /// matching rows unsorted.
        /// </summary>
        public static InspecaoPorPortariaViewListInfo GetByPortaria(string portaria)
        {
            return Get(FilterParser.Format("Portaria = '{0}'", portaria));
        }

        #endregion

        #region GetPortaria

        /// <summary>
        /// Returns the Portaria of the first row the filter matches, or an empty string when no row
        /// matches. Without ORDER BY, which row is first among several matches is not fixed.
        /// </summary>
        public static string GetPortaria(string filter)
        {
            return DataPortal.Execute<GetPortariaCommand>(new GetPortariaCommand(filter)).Portaria;
        }

        [Serializable()]
        private class GetPortariaCommand : CommandBase
        {
            /// <summary>
            /// Stays empty when the query returns no row, because ExecuteScalar then yields null.
            /// </summary>
            private string _portaria = string.Empty;

            public string Portaria
            {
                get { return _portaria; }
            }

            private string _filter;
            public GetPortariaCommand(string filter)
            {
                _filter = filter;
            }
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.Connection))
                {
                    // Any failure to open is rethrown as DatabaseConnectionException; the using
                    // block disposes the connection on every path.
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
                        string sql = "SELECT Portaria FROM dbo.RelatoriosSiv_SivWin_InspecoesPorPortaria_View WITH (NOLOCK)";
                        // An empty filter leaves out the WHERE clause, so the first row of the
                        // whole view is read.
                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        {
                            // ExecuteScalar reads only the first column of the first row.
                            Object result = cm.ExecuteScalar();
                            if (result != null)
                                _portaria = (string)result;
                        }
                    }
                }
            }
        }
        #endregion

        #region GetCount

        /// <summary>
        /// Counts the rows matching the filter. ExecuteFetch also calls it to get the full size
        /// behind a full page.
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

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
                using (SqlConnection cn = new SqlConnection(Database.Connection))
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
                        string sql = "SELECT count(*) FROM dbo.RelatoriosSiv_SivWin_InspecoesPorPortaria_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        {
                            Object result = cm.ExecuteScalar();
                            // count(*) comes back as a SQL int, so the direct cast fits; with no
                            // matching rows count(*) is 0, not null.
                            if (result != null)
                                _count = (int)result;
                        }
                    }
                }
            }
        }

        #endregion

        #region Sorted List

        /// <summary>
        /// Wraps this list in a SortedBindingList view, so it can be sorted in memory without
        /// reloading.
        /// </summary>
        public Csla.SortedBindingList<InspecaoPorPortariaViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<InspecaoPorPortariaViewChildInfo>(this);
        }

        #endregion

        #region Data Access
        /// <summary>
        /// The list is read-only between loads, so IsReadOnly is lifted while rows are added.
        /// List-change events are muted so bound controls aren't notified once per row. Both
        /// settings are restored after the connection closes.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds one of three SELECTs from the criteria, adds a child object per row, then works
        /// out TotalRowCount.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string sqlFilter = String.Empty;
            if (criteria.Filter != string.Empty)
            {
                sqlFilter = " WHERE " + criteria.Filter;
            }
            string sqlOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sqlOrder = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            // A window starting at row 1 needs only TOP. Any other start numbers the rows with
            // ROW_NUMBER over the requested order and keeps rows RowStart to RowEnd. Example:
            // RowStart 11 and RowEnd 20 give rows 11 to 20. RowStart 0 also takes the ROW_NUMBER
            // branch and gives rows 1 to RowEnd.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.RelatoriosSiv_SivWin_InspecoesPorPortaria_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, sqlFilter, sqlOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort
                    // was given, leaving the numbering order to the server. TOP RowEnd never cuts
                    // the window, which holds at most RowEnd - RowStart + 1 rows.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SivWin_InspecoesPorPortaria_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sqlOrder != string.Empty ? sqlOrder : " ORDER BY (SELECT NULL)", sqlFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // No paging: all matching rows in the requested order.
                sql = string.Format("SELECT * FROM dbo.RelatoriosSiv_SivWin_InspecoesPorPortaria_View WITH (NOLOCK) {0}{1}",
                    sqlFilter, sqlOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // InspecaoPorPortariaViewChildInfo.Get maps each row from the
                        // SafeDataReader.
                        this.Add(InspecaoPorPortariaViewChildInfo.Get(dr));
                    }
                }
            }

            // The default total is the number of rows loaded. It changes only for a window where
            // RowStart > 0, RowEnd > 0 and RowStart differs from RowEnd.
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 &&
                criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may follow, so the real total is queried with the
                // same filter when RetrieveTotalRowCount is set. A short page must be the last
                // one, so the total is the rows before the window plus the rows loaded. Example:
                // RowStart 11, RowEnd 20 and 4 rows give 4 + 11 - 1 = 14.
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }

        #endregion

        /// <summary>
        /// Linear search that returns the first loaded item whose Portaria equals the argument. It
        /// throws ArgumentException when nothing matches, so callers that may miss must catch it.
        /// </summary>
        public InspecaoPorPortariaViewChildInfo FindBy(string portaria)
        {
            foreach (InspecaoPorPortariaViewChildInfo item in this)
            {
                if (item.Portaria.Equals(portaria))
                    return item;
            }
            throw new System.ArgumentException("Elemento não encontrado na lista");
        }

        #region RowCount

        /// <summary>
        /// Reported through IReportTotalRowCount; ExecuteFetch sets its value.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region Try
        /// <summary>
        /// Recupera uma lista com os filtros passados por parâmetro. Trata o exception em um objeto Mensagem.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out InspecaoPorPortariaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // businessObject stays null whenever Get throws. The caller then reads the returned
            // Mensagem, which CatchGetBlock fills from the exception.
            businessObject = null;
            try
            {
                businessObject = InspecaoPorPortariaViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Recupera uma lista com os filtros passados por parâmetro. Trata o exception em um objeto Mensagem.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out InspecaoPorPortariaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = InspecaoPorPortariaViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Recupera uma lista com os filtros passados por parâmetro. Trata o exception em um objeto Mensagem.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecaoPorPortariaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // Same pattern with sort and paging arguments; a failed fetch leaves businessObject
            // null.
            businessObject = null;
            try
            {
                businessObject = InspecaoPorPortariaViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Recupera uma lista com os filtros passados por parâmetro. Trata o exception em um objeto Mensagem.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetByPortaria(string portaria, out InspecaoPorPortariaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                // Same pattern over GetByPortaria.
                businessObject = InspecaoPorPortariaViewListInfo.GetByPortaria(portaria);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Recupera a quantidade de registros com os filtros passados por parâmetro. Trata o exception em um objeto Mensagem.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // count stays 0 when GetCount throws, so a 0 alone doesn't separate an empty result
            // from a failure; check the Mensagem.
            count = 0;
            try
            {
                count = InspecaoPorPortariaViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion
    }
}
