using System;
using System.Collections.Generic;
using Csla;
using System.Data.SqlClient;
using Otimiza.Csla;
using Otimiza.Core.SF;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ItensNaoConformidades
{
    /// <summary>
    /// Lista de registros da View:
    /// RelatoriosSiv_SivWin_ItensNaoConformidade_View.
    /// </summary>
    [Serializable]
    public class ItensNaoConformidadesSivWinViewList : ReadOnlyListBase<ItensNaoConformidadesSivWinViewList, ItensNaoConformidadesSivWinViewChild>
    {
        #region Lista Dom
        /// <summary>
        /// Armazena uma lista de itens de não conformidade.
        /// </summary>
        public List<ItensNaoConformidadesSivWinViewChild> Lista = new List<ItensNaoConformidadesSivWinViewChild>();
        #endregion

        #region Construtores
        /// <summary>
        /// Construtor.
        /// </summary>
        private ItensNaoConformidadesSivWinViewList() { }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Método que obtém o ItensNaoConformidadesSivWinViewList.
        /// </summary>
        public static ItensNaoConformidadesSivWinViewList GetItensNaoConformidadesViewList(String filter)
        {
            return DataPortal.Fetch<ItensNaoConformidadesSivWinViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Recupera a quantidade de registros de acordo com filtro.
        /// </summary>
        /// <param name="filter">Filtro para a busca.</param>
        /// <returns>Quantidade de registros.</returns>
        public static int GetCountItensNaoConformidadesViewList(String filter)
        {
            // The count runs through the data portal as a separate command, using the same filter
            // rules as the list.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region Métodos de Acesso a Dados
        /// <summary>
        /// Cria uma nova lista de itens.
        /// </summary>
        /// <param name="criteria">Critério para busca.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Same fill pattern as the other views: events off and the list writable only during
            // the fill.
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

        /// <summary>
        /// Preenche a lista, com dados da conexão.
        /// </summary>
        /// <param name="cn">Conexão com o banco.</param>
        /// <param name="criteria">Critério de busca.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // NOLOCK reads without taking shared locks, so rows from uncommitted transactions can
            // appear.
            String query = "SELECT * FROM RelatoriosSiv_SivWin_ItensNaoConformidade_View WITH (NOLOCK)";
            // The filter is appended as raw SQL after WHERE. GetPorPeriodo uses this to pass an
            // ORDER BY clause inside it.
            if (criteria.Filter != string.Empty)
                query += " WHERE " + criteria.Filter;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = query;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    while (dr.Read())
                        this.Add(ItensNaoConformidadesSivWinViewChild.GetItensNaoConformidadesViewChild(dr));
            }
        }
        #endregion

        #region Obter Itens por Período
        /// <summary>
        /// sqlTipoRelatorio is appended as raw SQL right after the status conditions, so it must be
        /// empty or start with AND. Dates use the sortable "s" format (yyyy-MM-ddTHH:mm:ss), which
        /// does not depend on culture. BETWEEN includes both ends, so a dataFinal at midnight
        /// leaves out the rest of that day.
        /// </summary>
        public static ItensNaoConformidadesSivWinViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string sqlTipoRelatorio)
        {
            // Códigos de Serviço
            string sqlCodigoTipoRelatorio = sqlTipoRelatorio;

            // Filtro
            string filtroDatas   = " ServicoAberturaDataHora Between '" + dataInicial.ToString("s") + "' AND '" + dataFinal.ToString("s") + "'";
            // Drops services with status 2 and keeps only inspections with status 2. Both are
            // numeric codes from the view.
            string filtroServico = " AND ServicoStatus <> 2 ";
            string filtroOS      = " AND InspecaoStatus = 2 ";
            string filtroBase    = filtroDatas + filtroServico + filtroOS + sqlCodigoTipoRelatorio;

            // Ordenação
            string orderBy = "NumeroOrdemServico ASC, ServicoTipo ASC, SituacaoVeiculo ASC, InspecaoAberturaDataHora ASC";
            
            // Recupera a View
            ItensNaoConformidadesSivWinViewList FluxoResultado = GetItensNaoConformidadesViewList(filtroBase + " ORDER BY " + orderBy);

            return FluxoResultado;
        }
        #endregion

        #region FilterCriteria
        /// <summary>
        /// Classe com o método de busca.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public String Filter = string.Empty;
            public FilterCriteria(String filter)
            {
                this.Filter = filter;
            }
        }
        #endregion

        #region GetCountCommand
        /// <summary>
        /// Retorna a quantidade de registros de acordo com base de dados e filtro.
        /// </summary>
        [Serializable]
        private class GetCountCommand : Csla.CommandBase
        {
            private int _count;
            private String _filter;

            /// <summary>
            /// Retorna a quantidade de registros.
            /// </summary>
            public int Count
            {
                get { return _count; }
            }

            /// <summary>
            /// Construtor.
            /// </summary>
            /// <param name="filter">Filtro para a busca.</param>
            public GetCountCommand(String filter)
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
                        String query = "SELECT count(*) FROM RelatoriosSiv_SivWin_ItensNaoConformidade_View";

                        // An empty filter counts the whole view.
                        if (_filter != string.Empty)
                            query += " WHERE " + _filter;

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = query;
                        try
                        {
                            // count(*) comes back from ExecuteScalar as a boxed int. Any failure
                            // sets the count to 0, so 0 can mean either no rows or an error.
                            _count = (int)cmd.ExecuteScalar();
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
