/*
 * Loads the SivWin service orders of the nonconformity report into a read-only CSLA list. The find
 * methods compose a WHERE fragment containing the date range, the caller's service type condition,
 * fixed status exclusions and an ORDER BY. The private factory passes it via DataPortal.Fetch to
 * DataPortal_Fetch, which opens the connection, and ExecuteFetch queries the view and adds one
 * child per row.
 */
namespace SIVRelatorios.Library.Views.OrdensServicoNaoConformidade
{
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    [Serializable]
    public class OrdemServicoNaoConformidadeSivWinViewList : ReadOnlyListBase<OrdemServicoNaoConformidadeSivWinViewList, OrdemServicoNaoConformidadeSivWinViewChild>
    {
        #region Factory Methods

        /// <summary>
        /// Private constructor to force use of factory methods.
        /// </summary>
        private OrdemServicoNaoConformidadeSivWinViewList()
        { }

        #region GetServicoNaoConformidadeSivWinViewList

        /// <summary>
        /// Returns all Items objects with the specified filter returned.
        /// </summary>
        private static OrdemServicoNaoConformidadeSivWinViewList GetServicoNaoConformidadeSivWinViewList(string filter)
        {
            return DataPortal.Fetch<OrdemServicoNaoConformidadeSivWinViewList>(new FilterCriteria(filter));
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
            // Events are muted and IsReadOnly is lifted so that rows can be added in bulk; both
            // are set back once the connection block finishes.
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
            string sqlComand = "SELECT * FROM RelatoriosSiv_SivWin_ServicosNaoConformidade_View";

            // The fragment goes verbatim after WHERE, so it can carry an ORDER BY; an empty one
            // selects the whole view.
            if (criteria.Filter != string.Empty)
            {
                sqlComand += " WHERE " + criteria.Filter;
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sqlComand;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child, added in the order the query returns
                        // them.
                        this.Add(OrdemServicoNaoConformidadeSivWinViewChild.GetServicoNaoConformidadeSivWinViewChild(dr));
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Find Methods

        public static OrdemServicoNaoConformidadeSivWinViewList GetPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string sqlTipoServico)
        {
            // sqlTipoServico sits between the date range and the StatusServico test, so it must be
            // empty or begin with AND. Orders with StatusServico 2 are excluded, and results sort
            // by order number, then service type.
            string comparacaoData = string.Format("AberturaDataHora between '{0}' and '{1}' {2} AND StatusServico <> 2 ORDER BY {3}", dataInicial.ToString("s"), dataFinal.ToString("s"), sqlTipoServico, "NumeroOrdemServico ASC, TipoServico");

            return GetServicoNaoConformidadeSivWinViewList(comparacaoData);
        }

        public static OrdemServicoNaoConformidadeSivWinViewList GetNaoConformesPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string sqlTipoServico)
        {
            // Builds on GetPorPeriodoTipo's conditions by also excluding service types 'LA' and
            // 'SA' and keeping only StatusInspecao 2 or 7. The parentheses keep the OR from
            // escaping the surrounding ANDs.
            string comparacaoData = string.Format("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND AberturaDataHora between '{0}' and '{1}' {2} AND StatusServico <> 2 AND (StatusInspecao = 2 OR StatusInspecao = 7)ORDER BY {3}", dataInicial.ToString("s"), dataFinal.ToString("s"), sqlTipoServico, "NumeroOrdemServico ASC, TipoServico");

            return GetServicoNaoConformidadeSivWinViewList(comparacaoData);
        }

        #endregion
    }
}
