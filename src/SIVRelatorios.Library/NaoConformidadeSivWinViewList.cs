/*
 * Loads a read-only list of non-conformity rows from the RelatoriosSiv_SivWin_NaoConformidade_View
 * database view for a date range. Get builds a SQL WHERE fragment. The private factory wraps that
 * fragment in FilterCriteria and passes it to the Csla data portal, which calls DataPortal_Fetch.
 * DataPortal_Fetch opens a connection, and ExecuteFetch turns each result row into a child object
 * through the child's internal factory.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Data;

namespace SIVRelatorios.Library.Views.NaoConformidades
{
    [Serializable]
    public class NaoConformidadeSivWinViewList : ReadOnlyListBase<NaoConformidadeSivWinViewList, NaoConformidadeSivWinViewChild>
    {
        #region Construtores

        private NaoConformidadeSivWinViewList()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Private, so Get is the only way callers obtain a populated list.
        /// </summary>
        private static NaoConformidadeSivWinViewList GetNaoConformidadeSivWinViewList(string filter)
        {
            return DataPortal.Fetch<NaoConformidadeSivWinViewList>(new FilterCriteria(filter));
        }

        #endregion

        #region FetchObject

        /// <summary>
        /// List-change events are turned off and the read-only flag is lifted so that Add can run
        /// during the load. Both are restored once the connection has been closed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
            string Sql = @"SELECT * FROM RelatoriosSiv_SivWin_NaoConformidade_View ";

            // The filter text is appended verbatim after WHERE, so it must be a complete
            // condition, optionally followed by ORDER BY.
            if (criteria.Filter != string.Empty)
            {
                Sql += "WHERE " + criteria.Filter;
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = Sql;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(NaoConformidadeSivWinViewChild.GetNaoConformidadeSivWinViewChild(dr));
                    }
                }
            }
        }

        #endregion

        #region FilterCriteria

        public static NaoConformidadeSivWinViewList Get(DateTime dataInicial, DateTime dataFinal, string sqlTipoServico)
        {
            // The "s" format writes each date as yyyy-MM-ddTHH:mm:ss, and BETWEEN includes both
            // ends. sqlTipoServico is inserted between the date range and ORDER BY, so it must be
            // empty or a further condition that joins the range, such as one that begins with AND.
            return GetNaoConformidadeSivWinViewList(string.Format(" DataEmissao BETWEEN '{0}' and '{1}' {2} ORDER BY NaoConformidade ASC ", dataInicial.ToString("s"), dataFinal.ToString("s"), sqlTipoServico));
        }

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
        #endregion
    }
}
