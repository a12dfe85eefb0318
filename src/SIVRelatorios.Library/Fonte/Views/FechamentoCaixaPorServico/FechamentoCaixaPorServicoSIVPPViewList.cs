/* 
/////////////////////////////////////////////////////////////////////////////////
// UMBRELLA RELATÓRIOS - ARQUITETURA BASEADA NO FRAMEWORK CSLA.NET VERSÃO 4.0. //
/////////////////////////////////////////////////////////////////////////////////
*/
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla.Data;
using Csla;
using Otimiza;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorServico
{
    /// <summary>
    /// Item 4.1 do Menu de Relatórios - Abriga os itens do FechamentoCaixaPorServico_View
    /// da Base do Site de Relatórios.
    /// Leiaute = SIVPP/Financeiro/FechamentoCaixaPorServico/FechamentoCaixaPorServico.xml
    /// DataGridView = SIVPP/Financeiro/FechamentoCaixaPorServico/FechamentoCaixaPorServicoRDLC.rdlc
    /// </summary>
    [Serializable]
    public class FechamentoCaixaPorServicoSIVPPViewList : ReadOnlyListBase<FechamentoCaixaPorServicoSIVPPViewList, FechamentoCaixaPorServicoSIVPPViewChild>
    {
        #region Factory methods

        /// <summary>
        /// Construtor 
        /// Privado, model do CSLA.
        /// </summary>
        private FechamentoCaixaPorServicoSIVPPViewList()
        {
            /* require use of factory methods */
            
        }

        /// <summary>
        /// Envia filtro na declaração.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private static FechamentoCaixaPorServicoSIVPPViewList GetFechamentoCaixaPorServicoSIVPPViewList(string filter)
        {
            // The filter is wrapped in FilterCriteria, and CSLA routes it to DataPortal_Fetch.
            return DataPortal.Fetch<FechamentoCaixaPorServicoSIVPPViewList>(new FilterCriteria(filter));
        }

        #endregion //Factory methods

        #region Database access Methods

		#region Fetch

        /// <summary>
        /// Abre a conexão com o banco de dados
        /// e executa a consulta com o filtro do critério.
        /// </summary>
        /// <param name="criteria"></param>
        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Notifications are off and the list is writable only during loading. They are
			// restored once the connection is disposed.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
  
        /// <summary>
        /// Monta a consulta com o filtro.
        /// Lê o retorno e envia linha a linha para o list 'this'.
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="criteria"></param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            // DISTINCT removes exact duplicate rows from the view. The trailing space is needed
            // because "WHERE " is appended directly.
            var sql = "SELECT DISTINCT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorServico_View ";                

            // An empty filter returns every row of the view.
            if (criteria.Filter != string.Empty)
            {
                sql += "WHERE " + criteria.Filter;
            }
            
			using (var cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read()) Add(FechamentoCaixaPorServicoSIVPPViewChild.GetFechamentoCaixaPorServicoSIVPPViewChild(dr));
				}
			}
		}

		#endregion Fetch

		#region  Fetch Externo

        /// <summary>
        /// Retorna o List baseado na data e ServiceType atual
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <param name="tipoRelatorio"></param>
        /// <returns></returns>
        public static FechamentoCaixaPorServicoSIVPPViewList GetPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            // tipoRelatorio is placed between the date range and ORDER BY, so it must be empty or
            // start with a connector such as AND. Both ends of the range are inclusive.
            return GetFechamentoCaixaPorServicoSIVPPViewList(
                string.Format("AberturaDataHora between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico ASC, TipoServico", 
                              dataInicial.ToString("s"), 
                              dataFinal.ToString("s"),
                              tipoRelatorio));
        }

		#endregion  Fetch Externo

        #region Criteria

        /// <summary>
        /// Model de Crieria
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            #region Atributos do Filtro

            /// <summary>
            /// Atributo Filter
            /// </summary>
            public string Filter = string.Empty;

            #endregion

            #region Construtores

            /// <summary>
            /// Construtor
            /// </summary>
            public FilterCriteria(string filter)
            {
                ///////////////////////////////////////////////
                // Passa os parametros para os campos do Critério //
                ///////////////////////////////////////////////
                this.Filter = filter;
            }

            #endregion //Construtores
        }

        #endregion //Criteria

        #endregion //Database access Methods
    }
}
