/*
 * Loads read-only lists of rows from the RelatoriosSiv_SivWin_ART_View view, and counts them,
 * using WHERE text supplied by the caller. GetPorPeriodoTipo is the public way to load a list: it
 * builds the filter and goes through the private GetARTViewListInfo. That method's CSLA
 * DataPortal.Fetch reaches DataPortal_Fetch and ExecuteFetch, which open a connection and add one
 * child per row. GetCount runs GetCountCommand through DataPortal.Execute and returns the row
 * count for a filter.
 */
using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ART
{
    [Serializable()]
    public class ARTViewListInfo : ReadOnlyListBase<ARTViewListInfo, ARTViewChildInfo>
    {
        #region "Construtores"

        /// <summary>
        /// Private, so instances come only through the CSLA data portal.
        /// </summary>
        private ARTViewListInfo()
        { /* Force use of Factory Methods */ }

        #endregion

        #region "Factory Methods"

        private static ARTViewListInfo GetARTViewListInfo(string filter)
        {
            return DataPortal.Fetch<ARTViewListInfo>(new FilterCriteria(filter));
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #endregion

        #region "Data Access"

        /// <summary>
        /// Load a ARTViewListInfo collection.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Unlocks the list and turns off change notifications while rows are added, then
            // restores both once the connection is closed.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executa o fetch
        /// </summary>
        /// <param name="cn">Conexão</param>
        /// <param name="criteria">Filtro</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = "SELECT * FROM RelatoriosSiv_SivWin_ART_View";

            // An empty filter selects every row of the view. A non-empty filter is pasted verbatim
            // after WHERE, so it can carry its own ORDER BY, as GetPorPeriodoTipo does.
            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        {
                            // Each row becomes a child built from the SafeDataReader, in the order
                            // the query returns the rows.
                            Add(ARTViewChildInfo.GetARTViewChildInfo(dr));
                        }
                    }

                    return;
                }
            }
        }

        #endregion

        #region clsFilterCriteria

        /// <summary>
        /// Implements filter criteria.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        #endregion

        #region "Contador de ART"

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region "Campos e propriedades"

            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter;

            #endregion

            public GetCountCommand(string filter)
                : base()
            {
                _filter = filter;
            }


            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.Connection))
                {
                    cn.Open();

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM RelatoriosSiv_SivWin_ART_View";

                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;

                        // ExecuteScalar returns the count boxed as an int. Any exception, such as
                        // one from a malformed filter, is reported as a count of 0 instead of
                        // being thrown.
                        try { _count = (int)cmd.ExecuteScalar(); }
                        catch { _count = 0; }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Obtém a lista de ART emitidas no período e de determinado tipo
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <param name="tipoServico"></param>
        /// <returns></returns>
        public static ARTViewListInfo GetPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string tipoServico)
        {
            // Selects rows with StatusInspecao and StatusServico equal to 1 and excludes the 'LA'
            // and 'SA' codes. dataFinal is used exactly as given, so a midnight value stops at the
            // start of that day. tipoServico is inserted raw and must be empty or begin with AND.
            // Rows are ordered by NumeroOrdemServico, then by InspecaoEmissaoDataHora, newest
            // first.
            return GetARTViewListInfo(
                string.Format(@"(TipoServico <> 'LA' AND TipoServico <> 'SA') AND InspecaoEmissaoDataHora Between '{0}' and '{1}' and StatusInspecao=1 and StatusServico=1 {2} ORDER BY {3} ",
                                    dataInicial.ToString("s"),
                                    dataFinal.ToString("s"),
                                    tipoServico,
                                    "NumeroOrdemServico, InspecaoEmissaoDataHora DESC"
                              ));
        }
    }
}
