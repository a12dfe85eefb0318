/*
 * Loads rows of the RelatoriosSiv_SivWin_ART_ES_View view into a read-only list with one
 * ART_ES_ViewChildInfo per row, and can also count rows of that view. GetPorPeriodoTipo builds
 * WHERE text from a date range and a caller condition. The text is carried in a FilterCriteria
 * through DataPortal.Fetch to DataPortal_Fetch, which opens a connection, and ExecuteFetch appends
 * it after the SELECT and reads every row. GetCount passes a filter through the nested
 * GetCountCommand, which runs a count over the same view. The filter is pasted into the SQL as
 * given.
 */
using System;
using Csla;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;
using SIVPP.Library.Properties;
using SIVRelatorios.Library.Resources;
using Otimiza.Csla.Library.Security;

namespace SIVRelatorios.Library.Views.ART
{
    [Serializable()]
    public class ART_ES_ViewListInfo : ReadOnlyListBase<ART_ES_ViewListInfo, ART_ES_ViewChildInfo>
    {
        #region Business Methods

        private ART_ES_ViewListInfo() { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// This method is private, so the list is only built through GetPorPeriodoTipo.
        /// </summary>
        private static ART_ES_ViewListInfo GetART_ES_ViewListInfo(String filter)
        {
            return DataPortal.Fetch<ART_ES_ViewListInfo>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Método de seleção
        /// </summary> 
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is unlocked, with notifications off, while rows are added. It is locked
            // again, with notifications back on, after the connection is disposed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String sql = "SELECT * FROM RelatoriosSiv_SivWin_ART_ES_View";

            // An exact empty string leaves out WHERE. Anything else, including a trailing ORDER
            // BY, is appended after it.
            if (criteria.Filter != string.Empty)
            {
                sql += " WHERE " + criteria.Filter;
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each child copies its columns from the row the reader is currently on.
                        Add(ART_ES_ViewChildInfo.GetART_ES_ViewChildInfo(dr));
                    }
                }
            }
        }

        public static ART_ES_ViewListInfo GetPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, String sqlTipo)
        {
            // The "s" format yields yyyy-MM-ddTHH:mm:ss, a form SQL Server parses the same under
            // any language setting.
            String dataInicialString = dataInicial.ToString("s");
            String dataFinalString = dataFinal.ToString("s");

            // {3}, the caller's condition, is placed before the status test, so it must be empty
            // or end with a connective such as AND. {2} supplies the sort. Rows with StatusServico
            // 2 are dropped; this is the numeric status that ART_ES_ViewChildInfo reads. Between
            // keeps both end points.
            return GetART_ES_ViewListInfo(String.Format("( AberturaDataHoraServico Between '{0}' AND '{1}' ) AND {3} ( StatusServico <> 2 ) ORDER BY {2} ", dataInicialString, dataFinalString, "AberturaDataHoraServico ASC", sqlTipo));
        }
        #endregion

        public static Int32 GetCount(String filter)
        {
            // The data portal returns the executed command, and its Count holds the result.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #region Nested Classes

        [Serializable()]
        private class FilterCriteria
        {
            public String Filter = string.Empty;
            public FilterCriteria(String filter)
            {
                Filter = filter;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region Variáveis
            Int32 _count = 0;
            String _filter = "";
            #endregion

            #region Propriedades
            public Int32 Count
            {
                get { return _count; }
            }
            #endregion

            #region Construtores
            public GetCountCommand(String filter)
            {
                _filter = filter;
            }
            #endregion

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.Connection))
                {
                    cn.Open();

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        String sql = "SELECT count(*) FROM RelatoriosSiv_SivWin_ART_ES_View";

                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        try
                        {
                            // The value from ExecuteScalar is parsed from its text form. Any
                            // failure in the query or the parse yields 0.
                            _count = Int32.Parse(cm.ExecuteScalar().ToString());
                        }
                        catch
                        {
                            _count = 0;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
