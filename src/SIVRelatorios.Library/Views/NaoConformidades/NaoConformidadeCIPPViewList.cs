/*
 * Loads the CIPP nonconformity report rows for a date range into a read-only CSLA list.
 * GetPorPeriodo builds a WHERE fragment, and the private factory wraps it in FilterCriteria and
 * hands it to DataPortal.Fetch, which calls DataPortal_Fetch. That method opens a connection, and
 * ExecuteFetch appends the fragment to a SELECT on the view and adds one
 * NaoConformidadeCIPPViewChild per row returned.
 */
namespace SIVRelatorios.Library.Views.NaoConformidades
{
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    [Serializable]
    public class NaoConformidadeCIPPViewList : ReadOnlyListBase<NaoConformidadeCIPPViewList, NaoConformidadeCIPPViewChild>
    {
        #region Factory Methods

        /// <summary>
        /// Private constructor to force use of factory methods.
        /// </summary>
        private NaoConformidadeCIPPViewList()
        { }

        #region GetNaoConformidadeCIPPViewList

        /// <summary>
        /// Returns all Items objects with the specified filter returned.
        /// </summary>
        private static NaoConformidadeCIPPViewList GetNaoConformidadeCIPPViewList(string filter)
        {
            return DataPortal.Fetch<NaoConformidadeCIPPViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Criteria used as Business Object.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        /// <summary>
		/// Called by the server-side DataPortal to create a list of all Item objects.
		/// </summary>
		/// <param name="criteria">Filter Criteria.</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are muted and the read-only flag is lifted so that Add works during the bulk
            // load; both are restored once the connection block ends.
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

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string sqlCommand = "SELECT * FROM RelatoriosSiv_SIVPP_RNCCIPP_View ";
            // An empty filter yields a plain SELECT of the whole view; otherwise the text is
            // appended verbatim after WHERE, so it may also carry an ORDER BY.
            if (!criteria.Filter.Equals(string.Empty))
            {
                sqlCommand += "WHERE " + criteria.Filter;
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sqlCommand;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(NaoConformidadeCIPPViewChild.GetNaoConformidadeCIPPViewChild(dr));
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Find Methods

        public static NaoConformidadeCIPPViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // The "s" format writes each bound in the sortable yyyy-MM-ddTHH:mm:ss pattern, and
            // BETWEEN includes both ends. The ORDER BY rides inside the filter because
            // ExecuteFetch places the whole string after WHERE.
            string comparacaoData = string.Format("  DataEmissao between '{0}' and '{1}' ORDER BY NaoConformidade ASC, TipoServico", dataInicial.ToString("s"), dataFinal.ToString("s"));

            return GetNaoConformidadeCIPPViewList(comparacaoData);
        }

        #endregion
    }
}
