/*
 * Loads rows of the inspections-by-portaria view into a read-only CSLA list through the data
 * portal, with optional filtering, sorting and paging. The Get overloads pack their arguments into
 * FilterCriteria, and DataPortal.Fetch routes that to DataPortal_Fetch. DataPortal_Fetch opens a
 * connection and lets ExecuteFetch build the SQL, add one child per row and work out
 * TotalRowCount. GetCount and GetProcedimentos run single-value queries on the same view as CSLA
 * commands, and ExecuteFetch calls GetCount for full pages. The TryGet methods call the matching
 * getter and return any exception as a Mensagem instead of throwing.
 */
using System;
using OtimizaCorSF = OtimizaCoreSF;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.InspecoesPorPortaria
{
    /// <summary>
    /// Lista somente leitura de InspecaoPorPortariaSivPPViewChildInfo.
    /// </summary>
    [Serializable]
    public class InspecaoPorPortariaSivPPViewListInfo : ReadOnlyListBase<InspecaoPorPortariaSivPPViewListInfo, InspecaoPorPortariaSivPPViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Properties

        /// <summary>
        /// Scans the list in order and returns the first item whose Procedimento equals the
        /// argument; when no item matches it throws ArgumentException rather than returning null.
        /// </summary>
        public InspecaoPorPortariaSivPPViewChildInfo FindBy(string procedimentos)
        {
            foreach (InspecaoPorPortariaSivPPViewChildInfo item in this)
            {
                if (item.Procedimento.Equals(procedimentos))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Set at the end of ExecuteFetch; for a paged read it holds the size of the whole filtered
        /// result, not just the rows loaded into this list.
        /// </summary>
        private int _totalRowCount;
        /// <summary>
        /// Exposed through IReportTotalRowCount so a paging caller can work out how many pages
        /// exist.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Wraps this list in a SortedBindingList, which gives a sortable view over the same items
        /// without reordering the list itself.
        /// </summary>
        public SortedBindingList<InspecaoPorPortariaSivPPViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<InspecaoPorPortariaSivPPViewChildInfo>(this);
        }

        #endregion


        #region Factory Methods

        /// <summary>
        /// Private so that instances come only from DataPortal.Fetch, reached through the Get
        /// methods.
        /// </summary>
        private InspecaoPorPortariaSivPPViewListInfo()
        {
            /* require use of factory methods */
        }

        /// <summary>
        /// An empty sort order and paging bounds of 0,0 load every matching row in whatever order
        /// the view returns.
        /// </summary>
        public static InspecaoPorPortariaSivPPViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static InspecaoPorPortariaSivPPViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// retrieveTotalRowCount is always true here, so a full page costs an extra count query in
        /// ExecuteFetch; a rowEnd of 0 or less turns paging off.
        /// </summary>
        public static InspecaoPorPortariaSivPPViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            FilterCriteria criteria = new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true);
            return DataPortal.Fetch<InspecaoPorPortariaSivPPViewListInfo>(criteria);
        }

        /// <summary>
        /// Serializable because the data portal may carry it across a process boundary to
        /// DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Raw SQL condition text placed after WHERE; an empty string means no WHERE clause.
            /// </summary>
            public string Filter = string.Empty;
            /// <summary>
            /// Raw ORDER BY expression text; empty means no ORDER BY, and the numbered-page query
            /// then falls back to ORDER BY (SELECT NULL).
            /// </summary>
            public string SortOrder = string.Empty;
            /// <summary>
            /// Row numbers are 1-based and both RowStart and RowEnd are inclusive.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Builds an equality filter on the Procedimentos column with
        /// OtimizaCsla.FilterParser.Format and returns every matching row, unsorted and unpaged.
        /// </summary>
        public static InspecaoPorPortariaSivPPViewListInfo GetByProcedimentos(string procedimentos)
        {
            string filter = OtimizaCsla.FilterParser.Format("Procedimentos = '{0}'", procedimentos);

            return Get(filter);
        }

        #region GetProcedimentos

        /// <summary>
        /// Runs a single-value query for the Procedimentos column under an optional filter; the
        /// result travels back on the command object itself.
        /// </summary>
        [Serializable()]
        private class GetProcedimentosCommand : CommandBase
        {
            public string Procedimentos
            {
                get { return _procedimentos; }
            }

            private string _procedimentos = string.Empty;
            private string _filter;

            public GetProcedimentosCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// With no filter the query spans the whole view. ExecuteScalar returns only the first
            /// column of the first row, or null when no row comes back, and in that case
            /// Procedimentos keeps its empty default.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // Open failures are rewrapped in DatabaseConnectionException together with
                        // the connection; GetCountCommand and DataPortal_Fetch follow the same
                        // pattern.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (System.Data.SqlClient.SqlCommand cmd = cn.CreateCommand())
                    {
                        // WITH (NOLOCK) reads without taking shared locks, so the value may
                        // reflect uncommitted changes.
                        string selectCommand = "SELECT Procedimentos FROM dbo.RelatoriosSiv_SIVPP_InspecoesPorPortaria_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            selectCommand += " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = selectCommand;

                        object retorno = cmd.ExecuteScalar();
                        if (retorno != null)
                        {
                            _procedimentos = (string)retorno;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DataPortal.Execute can return a different command instance from the one passed in, so
        /// the result is read from the returned object.
        /// </summary>
        public static string GetProcedimentos(string filter)
        {
            GetProcedimentosCommand command = new GetProcedimentosCommand(filter);

            command = DataPortal.Execute<GetProcedimentosCommand>(command);

            return command.Procedimentos;
        }

        #endregion

        #region GetCount

        /// <summary>
        /// Counts the rows of the view that match an optional filter; ExecuteFetch uses it to learn
        /// the full size of a paged result.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            public int Count
            {
                get { return _count; }
            }

            private int _count;
            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (System.Data.SqlClient.SqlCommand cmd = cn.CreateCommand())
                    {
                        string selectCommand = "SELECT count(*) FROM dbo.RelatoriosSiv_SIVPP_InspecoesPorPortaria_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            selectCommand += " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = selectCommand;

                        object retorno = cmd.ExecuteScalar();
                        if (retorno != null)
                        {
                            // COUNT(*) arrives as a SQL int, which matches the unboxing cast; a
                            // filter that matches nothing gives 0, not null.
                            _count = (int)retorno;
                        }
                    }
                }
            }
        }

        public static int GetCount(string filter)
        {
            GetCountCommand command = new GetCountCommand(filter);

            command = DataPortal.Execute<GetCountCommand>(command);

            return command.Count;
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off the ListChanged event for each added row and lifts read-only mode so Add
            // can run; both settings are restored after the load.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The connection stays open only while ExecuteFetch runs, and the using block
                // disposes it afterward.
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;

        }

        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string selectCommand = string.Empty;

            // Picks one of three query shapes. A RowEnd of 0 or less loads all rows. A RowStart of
            // 1 uses TOP RowEnd. Any other start, 0 included, numbers the rows with ROW_NUMBER
            // over the sort order and keeps rows RowStart through RowEnd. Example: RowStart 11 and
            // RowEnd 20 keep rows numbered 11 to 20, so at most 10 rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                    selectCommand = string.Format("SELECT TOP {0} * FROM dbo.RelatoriosSiv_SIVPP_InspecoesPorPortaria_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sortOrder);
                else
                    selectCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SIVPP_InspecoesPorPortaria_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                selectCommand = string.Format("SELECT * FROM dbo.RelatoriosSiv_SIVPP_InspecoesPorPortaria_View WITH (NOLOCK) {0}{1}",
                    filter, sortOrder);

            }

            using (System.Data.SqlClient.SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = selectCommand;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child through
                        // InspecaoPorPortariaSivPPViewChildInfo.Get, in the order the query
                        // returns the rows.
                        Add(InspecaoPorPortariaSivPPViewChildInfo.Get(dr));
                    }
                }
            }

            // The default total is the number of rows loaded, which is already correct when paging
            // was off.
            _totalRowCount = this.Count;

            // Only a real page window changes the total; a zero start or a single-row window
            // (RowStart equal to RowEnd) keeps the loaded count.
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may follow, so the count is queried; a short page
                // must be the last one. Example: RowStart 11 and RowEnd 20 returning 10 rows asks
                // GetCount, while returning 4 rows sets the total to 4 + 11 - 1 = 14 with no
                // further query.
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        // Runs as a separate data portal command with its own connection, using
                        // the same filter and no sort.
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }

        }

        #endregion

        /// <summary>
        /// Executa o método Get e retorna a propriedade Mensagem do mesmo.
        /// </summary>
        public static OtimizaCorSF.Mensagem TryGet(string filter, out InspecaoPorPortariaSivPPViewListInfo businessObject)
        {
            // Any exception from Get goes to CatchGetBlock, which fills the message through ref;
            // on failure businessObject stays null, so callers must check the returned Mensagem
            // before using it.
            OtimizaCorSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return (mensagem);
        }

        /// <summary>
        /// Executa o método Get e retorna a propriedade Mensagem do mesmo.
        /// </summary>
        public static OtimizaCorSF.Mensagem TryGet(string filter, string sortOrder, out InspecaoPorPortariaSivPPViewListInfo businessObject)
        {
            OtimizaCorSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return (mensagem);
        }

        /// <summary>
        /// Executa o método Get e retorna a propriedade Mensagem do mesmo.
        /// </summary>
        public static OtimizaCorSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd,
            out InspecaoPorPortariaSivPPViewListInfo businessObject)
        {
            OtimizaCorSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return (mensagem);
        }

        /// <summary>
        /// Executa o método GetByProcedimentos e retorna a propriedade Mensagem do mesmo.
        /// </summary>
        public static OtimizaCorSF.Mensagem TryGetByProcedimentos(string procedimentos, 
            out InspecaoPorPortariaSivPPViewListInfo businessObject)
        {
            // Failures in GetByProcedimentos, including building the filter, come back in the
            // returned Mensagem and leave businessObject null.
            OtimizaCorSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByProcedimentos(procedimentos);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return (mensagem);
        }

        /// <summary>
        /// Executa o método GetCount e retorna a propriedade Mensagem do mesmo.
        /// </summary>
        public static OtimizaCorSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCorSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // count is 0 both when the filter matches nothing and when the query fails; only the
            // returned Mensagem tells the two apart.
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return (mensagem);
        }

        #endregion
    }
}
