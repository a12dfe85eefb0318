/*
 * Loads a contact's service-order report rows from two SQL Server views, one per source system,
 * into a read-only CSLA collection of ServicosPorContatoViewChildInfo. Callers use the static Get
 * overloads or the TryGetPor methods, which build a SQL WHERE fragment and go through
 * DataPortal.Fetch to DataPortal_Fetch. That method opens one connection and, depending on the
 * criteria flags, queries the SivWin view first and then the SIVPP view. Rows are appended in that
 * order and share a running sequence number. Nested command objects run separate count and
 * single-number queries on their own connections.
 */
using System;
using System.Data.SqlClient;
using Csla;
using OtimizaCoreSF;
using OtimizaCsla;
using SIVPP_Mensagens;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ServicosPorContato
{
    /// <summary>
    /// ServicosPorContatoViewListInfo (read only list).<br/>
    /// This is a generated <see cref="ServicosPorContatoViewListInfo"/> business object.
    /// This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="ServicosPorContatoViewChildInfo"/> objects.
    /// </remarks>
    [Serializable]
    public class ServicosPorContatoViewListInfo : ReadOnlyListBase<ServicosPorContatoViewListInfo, ServicosPorContatoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from DataPortal.Fetch through the Get overloads.
        /// </summary>
        private ServicosPorContatoViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Total number of matching rows. With paging it comes from count queries; without paging
        /// it equals the number of rows loaded.
        /// </summary>
        private int _totalRowCount;
        /// <summary>
        /// Next row number to hand to a child. It starts at 1 and keeps rising across both source
        /// queries, so SIVPP rows are numbered after SivWin rows.
        /// </summary>
        private int _sequencial = 1;

        public static ServicosPorContatoViewListInfo Get(string filter, bool consultarSivWin, bool consultarSIVPP)
        {
            return Get(filter, string.Empty, consultarSivWin, consultarSIVPP);
        }

        public static ServicosPorContatoViewListInfo Get(string filter, string sortOrder, bool consultarSivWin, bool consultarSIVPP)
        {
            return Get(filter, sortOrder, 0, 0, consultarSivWin, consultarSIVPP);
        }

        /// <summary>
        /// RowEnd 0 means no paging, so every matching row is loaded. The sort text goes through
        /// FilterParser.Parse, and RetrieveTotalRowCount is always true from here.
        /// </summary>
        public static ServicosPorContatoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd, bool consultarSivWin, bool consultarSIVPP)
        {
            return DataPortal.Fetch<ServicosPorContatoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true, consultarSivWin, consultarSIVPP));
        }
        /// <summary>
        /// Returns ServicoNumero from the first matching row of the SivWin view, or 0 when nothing
        /// matches.
        /// </summary>
        public static int GetServicoNumero(string filter)
        {
            return DataPortal.Execute(new GetServicoNumeroCommand(filter)).ServicoNumero;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Retrieves the number of rows in the database that match the filter criteria.
        /// </summary>
        public static int GetCount(string filter)
        {
            // Counts rows in the SivWin view only, since GetCountCommand defaults to that view.
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a sortable view without querying the database again.
        /// </summary>
        public SortedBindingList<ServicosPorContatoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ServicosPorContatoViewChildInfo>(this);
        }

        /// <summary>
        /// Loads a ServicosPorContatoViewListInfo collection.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events are suspended and the read-only lock is lifted so Add works
            // during the load. Both are restored after the connection is disposed.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    // A failed open is wrapped in DatabaseConnectionException together with the
                    // connection.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // SivWin is queried before SIVPP, and the order matters. SIVPP adds its count to
                // the total the SivWin step set, and row numbering continues from where SivWin
                // stopped.
                if (criteria.ConsultarSivWin)
                {
                    ExecuteFetchSivWin(cn, criteria);
                }
                if (criteria.ConsultarSIVPP)
                {
                    ExecuteFetchSIVPP(cn, criteria);
                }
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetchSIVPP(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // Filter and sort arrive as raw SQL text. They get a WHERE or ORDER BY prefix only
            // when non-empty.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // When RowStart is 1, a plain TOP RowEnd is enough. Otherwise ROW_NUMBER numbers
                // the filtered rows and the outer WHERE keeps rows RowStart to RowEnd; for
                // example, RowStart 21 and RowEnd 40 return rows 21 to 40. ROW_NUMBER needs an
                // ORDER BY, so ORDER BY (SELECT NULL) is used when no sort is given.
                commandText = criteria.RowStart == 1
                                  ? string.Format(
                                      "SELECT TOP {0} * FROM dbo.RelatoriosSiv_SIVPP_ServicosPorContato_View WITH (NOLOCK) {1}{2}",
                                      criteria.RowEnd, filter, sortOrder)
                                  : string.Format(
                                      "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SIVPP_ServicosPorContato_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                      sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                commandText = string.Format(
                    "SELECT * FROM dbo.RelatoriosSiv_SIVPP_ServicosPorContato_View WITH (NOLOCK) {0}{1}", filter,
                    sortOrder);
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Passing false selects the SIVPP column mapping in the child.
                        Add(ServicosPorContatoViewChildInfo.Get(dr, false, _sequencial++));
                    }
                }
            }

            // With paging, the SIVPP view's count is added to whatever the SivWin step set, or to
            // 0 if SivWin was not queried. Without paging, the total is set to Count, which
            // already includes any SivWin rows loaded earlier.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount += DataPortal.Execute(new GetCountCommand(criteria.Filter, "dbo.RelatoriosSiv_SIVPP_ServicosPorContato_View")).Count;
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }


        private void ExecuteFetchSivWin(SqlConnection cn, FilterCriteria criteria)
        {
            // Always excludes service types LA and SA, joined with AND to any caller filter. With
            // an empty caller filter only the parenthesised exclusion remains, so sivWinFilter is
            // never empty and the WHERE is always added.
            string sivWinFilter = string.Format("{0} {1} (TipoServico <> 'LA' AND TipoServico <> 'SA')", criteria.Filter, string.IsNullOrEmpty(criteria.Filter) ? string.Empty : "AND" );
            string filter = string.Empty;
            if (sivWinFilter != string.Empty)
            {
                filter = " WHERE " + sivWinFilter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // Uses the same paging scheme as the SIVPP query, against the SivWin view. Each
                // source is paged on its own, so with both flags set a page can hold rows from
                // each.
                commandText = criteria.RowStart == 1
                                  ? string.Format(
                                      "SELECT TOP {0} * FROM dbo.RelatoriosSiv_SivWin_ServicosPorContato_View WITH (NOLOCK) {1}{2}",
                                      criteria.RowEnd, filter, sortOrder)
                                  : string.Format(
                                      "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SivWin_ServicosPorContato_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                      sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                commandText = string.Format(
                    "SELECT * FROM dbo.RelatoriosSiv_SivWin_ServicosPorContato_View WITH (NOLOCK) {0}{1}", filter,
                    sortOrder);
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ServicosPorContatoViewChildInfo.Get(dr, true, _sequencial++));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // Counts with the LA/SA exclusion applied. It assigns rather than adds,
                    // because SivWin runs first.
                    _totalRowCount = GetCount(sivWinFilter);
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Scans the list in order and returns the first row with that number. It throws
        /// ArgumentException, not null, when none matches.
        /// </summary>
        public ServicosPorContatoViewChildInfo FindBy(int servicoNumero)
        {
            foreach (var item in this)
            {
                if (item.ServicoNumero.Equals(servicoNumero))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Filters on ProprietarioCpfCnpj, doubling single quotes and treating null as empty.
        /// AberturaDataHora must fall between midnight of the start date and midnight after the end
        /// date, in sortable format, so the whole last day is included and input times of day are
        /// ignored. Errors become the returned Mensagem through ExceptionHandlerBlock, and
        /// businessObject then stays null.
        /// </summary>
        public static Mensagem TryGetPorProprietario(string cpfCnpj, DateTime dataInicio, DateTime dataFim, bool consultarSivWin, bool consultarSIVPP, out ServicosPorContatoViewListInfo businessObject)
        {
            var mensagemRetorno = new Mensagem();
            businessObject = null;

            string filter = string.Format(" ProprietarioCpfCnpj = '{0}' AND AberturaDataHora BETWEEN '{1}' AND '{2}' ", (cpfCnpj ?? string.Empty).Replace("'", "''"), dataInicio.Date.ToString("s"), dataFim.Date.AddDays(1).ToString("s"));

            try
            {
                businessObject = Get(filter, consultarSivWin, consultarSIVPP);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemRetorno);
            }

            return mensagemRetorno;
        }

        /// <summary>
        /// Same as TryGetPorProprietario, but filters on ContratanteCpfCnpj.
        /// </summary>
        public static Mensagem TryGetPorContratante(string cpfCnpj, DateTime dataInicio, DateTime dataFim, bool consultarSivWin, bool consultarSIVPP, out ServicosPorContatoViewListInfo businessObject)
        {
            var mensagemRetorno = new Mensagem();
            businessObject = null;

            string filter = string.Format(" ContratanteCpfCnpj = '{0}' AND AberturaDataHora BETWEEN '{1}' AND '{2}' ", (cpfCnpj ?? string.Empty).Replace("'", "''"), dataInicio.Date.ToString("s"), dataFim.Date.AddDays(1).ToString("s"));

            try
            {
                businessObject = Get(filter, consultarSivWin, consultarSIVPP);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemRetorno);
            }

            return mensagemRetorno;
        }

        /// <summary>
        /// Same as TryGetPorProprietario, but filters on CondutorCpfCnpj.
        /// </summary>
        public static Mensagem TryGetPorCondutor(string cpfCnpj, DateTime dataInicio, DateTime dataFim, bool consultarSivWin, bool consultarSIVPP, out ServicosPorContatoViewListInfo businessObject)
        {
            var mensagemRetorno = new Mensagem();
            businessObject = null;

            string filter = string.Format(" CondutorCpfCnpj = '{0}' AND AberturaDataHora BETWEEN '{1}' AND '{2}' ", (cpfCnpj ?? string.Empty).Replace("'", "''"), dataInicio.Date.ToString("s"), dataFim.Date.AddDays(1).ToString("s"));

            try
            {
                businessObject = Get(filter, consultarSivWin, consultarSIVPP);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemRetorno);
            }

            return mensagemRetorno;
        }

        #endregion

        #region Nested Class


        /// <summary>
        /// Serializable so it can pass through the DataPortal to DataPortal_Fetch.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public bool ConsultarSivWin;
            public bool ConsultarSIVPP;


            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount, bool consultarSivWin, bool consultarSIVPP)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
                ConsultarSIVPP = consultarSIVPP;
                ConsultarSivWin = consultarSivWin;
            }
        }
        /// <summary>
        /// CommandBase class to execute the GetCount command on the Siv database.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter = string.Empty;
            /// <summary>
            /// Defaults to the SivWin view. The two-argument constructor lets the SIVPP fetch count
            /// its own view instead.
            /// </summary>
            private string _view = "dbo.RelatoriosSiv_SivWin_ServicosPorContato_View";

            public int Count
            {
                get { return _count; }
            }


            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            public GetCountCommand(string filter, string view)
            {
                _filter = filter;
                _view = view;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.Connection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM " + _view + " WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = sqlCommand;

                        // count(*) comes back as an int. A null result leaves the count at 0.
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        [Serializable]
        private class GetServicoNumeroCommand : CommandBase
        {
            private int _servicoNumero;
            private string _filter;
            public int ServicoNumero
            {
                get { return _servicoNumero; }
            }

            public GetServicoNumeroCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.Connection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT ServicoNumero FROM dbo.RelatoriosSiv_SivWin_ServicosPorContato_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = sqlCommand;

                        // ExecuteScalar reads only the first row's ServicoNumero. With no matching
                        // rows it returns null and the number stays 0.
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            _servicoNumero = (int)result;
                        }
                    }
                }
            }
        }
        
        #endregion
    }

}
