/* 
/////////////////////////////////////////////////////////////////////////////////
// UMBRELLA RELATÓRIOS - ARQUITETURA BASEADA NO FRAMEWORK CSLA.NET VERSÃO 4.0. //
/////////////////////////////////////////////////////////////////////////////////
// SIVPP                                                                       //
/////////////////////////////////////////////////////////////////////////////////
*/

using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using System.Xml.Serialization;
using Csla.Data;
using Otimiza;
using Library;
using System.Collections.Generic;
using Otimiza.Csla.Security;
using Otimiza.DataClient;
using System.Data.Common;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal
{
	/// <summary>
	/// Item 3.4 do Menu de Relatórios do SIVPP- Abriga os itens 
    /// do FechamentoCaixaPorNotaFiscalSIVPPViewList.
	/// Leiaute = SIVPP/Financeiro/FechamentoCaixaPorNotaFiscal/FechamentoCaixaPorNotaFiscal.xml
	/// DataGridView = SIVPP/Financeiro/FechamentoCaixaPorNotaFiscal/FechamentoCaixaPorNotaFiscalRDLC.rdlc
	/// </summary>
    [Serializable]
    public class FechamentoCaixaPorNotaFiscalSIVPPViewList : ReadOnlyListBase<FechamentoCaixaPorNotaFiscalSIVPPViewList, FechamentoCaixaPorNotaFiscalSIVPPViewChild>
    {
        #region Factory methods
        
        /// <summary>
        /// Privado, CSLA model
        /// </summary>
        private FechamentoCaixaPorNotaFiscalSIVPPViewList()
		{ 
            /* require use of factory methods */
        }

        /// <summary>
        /// Envia filtro em Criteria e retorna o List do DataPortal.Fetch
        /// Via 'DataPortal_Fetch'
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private static FechamentoCaixaPorNotaFiscalSIVPPViewList GetFechamentoCaixaPorNotaFiscalSIVPPViewList(string filter)
        {
            // The filter goes through DataPortal.Fetch inside FilterCriteria, and CSLA then calls
            // DataPortal_Fetch with that criteria.
            return DataPortal.Fetch<FechamentoCaixaPorNotaFiscalSIVPPViewList>(new FilterCriteria(filter));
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
			// Events are off and the list is writable only while rows are loaded. Both flags are
			// restored after the connection closes.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
			{
				cn.Open();
                this.ExecuteFetch(cn,criteria);
			}
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
  
        /// <summary>
        /// Monta a consulta com o filtro, executa query e preenche list.
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="criteria"></param>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			using (var cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;

                // This query has no DISTINCT, unlike the other report views, so duplicate rows
                // from the view are kept. The view name has no trailing space, which is why the
                // WHERE prefix below carries its own leading space.
                var cmdText = "SELECT * FROM RelatoriosSiv_SIVPP_FechamentoCaixaPorNotaFiscal_View";    
                
                // An empty filter returns the whole view without a WHERE clause.
                if (criteria.Filter != string.Empty)
                {
                    cmdText += " WHERE " + criteria.Filter;
                }

                cmd.CommandText = cmdText;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read()) Add(FechamentoCaixaPorNotaFiscalSIVPPViewChild.NewFechamentoCaixaPorNotaFiscalSIVPPViewChild(dr));
				}
			}
		}

		#endregion Fetch

		#region  Fetch Externo

        /// <summary>
        /// Retorna o List baseado na Data de Emissão e ServiceType atual.
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <returns></returns>
        public static FechamentoCaixaPorNotaFiscalSIVPPViewList GetPorPeriodoEmissao(DateTime dataInicial, DateTime dataFinal)
        {
            // This filters on the emission date, from start to end inclusive, with dates in the
            // "s" pattern. It orders by note number and then by service order, so the rows of one
            // note stay together.
            return GetFechamentoCaixaPorNotaFiscalSIVPPViewList(
                string.Format("DataEmissao between '{0}' and '{1}' ORDER BY NumeroNotaFiscal asc, NumeroOrdemServico", 
                              dataInicial.ToString("s"), 
                              dataFinal.ToString("s")));
        }

        /// <summary>
        /// Retorna o List baseado na Data de Vencimento e ServiceType atual.
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <returns></returns>
        public static FechamentoCaixaPorNotaFiscalSIVPPViewList GetPorPeriodoVencimento(DateTime dataInicial, DateTime dataFinal)
        {
            // This is the same shape as GetPorPeriodoEmissao, but the range is applied to
            // DataVencimento instead of DataEmissao.
            return GetFechamentoCaixaPorNotaFiscalSIVPPViewList(
                string.Format("DataVencimento between '{0}' and '{1}' ORDER BY NumeroNotaFiscal asc, NumeroOrdemServico",
                              dataInicial.ToString("s"), 
                              dataFinal.ToString("s")));
        }

		#endregion  Fetch Externo

        #region Criteria

        /// <summary>
        /// Model de Crieria
        /// </summary>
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
