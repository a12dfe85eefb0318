/* 
/////////////////////////////////////////////////////////////////////////////////
// UMBRELLA RELATÓRIOS - ARQUITETURA BASEADA NO FRAMEWORK CSLA.NET VERSÃO 4.0. //
/////////////////////////////////////////////////////////////////////////////////
*/

using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Xml.Serialization;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorContato {
	/// <summary>
	/// Item 2 do Menu de Relatórios do SivWin
    /// FechamentoCaixaPorProprietario_View da Base do 
    /// Site de Relatórios.
	/// Leiaute = SivWin/Financeiro/FechamentoCaixaPorProprietario/FechamentoCaixaPorProprietario.xml
	/// DataGridView = SivWin/Financeiro/FechamentoCaixaPorProprietario/FechamentoCaixaPorProprietarioRDLC.rdlc
	/// </summary>
	[Serializable]
    public class FechamentoCaixaPorContatoSivWinViewList : ReadOnlyListBase<FechamentoCaixaPorContatoSivWinViewList, FechamentoCaixaPorContatoSivWinViewChild>
    {

		#region Factory methods
        
        private FechamentoCaixaPorContatoSivWinViewList()
		{ 
            /* require use of factory methods */
            
        }

        /// <summary>
        /// The one-argument overload passes EnumTipoContato.NA. ExecuteFetch sends NA, like any
        /// value it does not match, to the Contratante view.
        /// </summary>
        private static FechamentoCaixaPorContatoSivWinViewList GetFechamentoCaixaPorContatoSivWinViewList(string filter)
        {
            return DataPortal.Fetch<FechamentoCaixaPorContatoSivWinViewList>(new FilterCriteria(filter, EnumTipoContato.NA));
        }

        private static FechamentoCaixaPorContatoSivWinViewList GetFechamentoCaixaPorContatoSivWinViewList(string filter, EnumTipoContato tipoContato)
        {
            return DataPortal.Fetch<FechamentoCaixaPorContatoSivWinViewList>(new FilterCriteria(filter, tipoContato));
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
			// List-changed events are turned off and the list is opened for writing only while
			// rows are added. Both are restored after the connection is disposed, so bound
			// controls see one finished list.
			this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                // The connection is opened here and disposed when the using block ends.
                // ExecuteFetch only borrows it and must not close it.
                this.ExecuteFetch(cn,criteria);
            }
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
  
        /// <summary>
        /// Monta a consulta conforme o tipo de contato e o filtro
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="criteria"></param>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            var sql = string.Empty;
            // Only Condutor, Proprietario and Indicacao have their own view. NA and every other
            // value fall through to the Contratante view.
            if (criteria.TipoContato.Equals(EnumTipoContato.Condutor))
            {
                // The trailing space after the view name is required, because "WHERE " is appended
                // directly to this string.
                sql = "SELECT DISTINCT * FROM RelatoriosSiv_SivWin_FechamentoCaixaPorCondutor_View ";                
            }
            else if (criteria.TipoContato.Equals(EnumTipoContato.Proprietario))
            {
                sql = "SELECT DISTINCT * FROM RelatoriosSiv_SivWin_FechamentoCaixaPorProprietario_View ";                
            }
            else if (criteria.TipoContato.Equals(EnumTipoContato.Indicacao))
            {
                sql = "SELECT DISTINCT * FROM RelatoriosSiv_SivWin_FechamentoCaixaPorIndicacao_View ";                
            }
            else
            {
                sql = "SELECT DISTINCT * FROM RelatoriosSiv_SivWin_FechamentoCaixaPorContratante_View ";  
            }
            

            // An empty filter adds no WHERE clause, so every row of the chosen view is returned.
            if (criteria.Filter != string.Empty)
            {
                // The filter text is inserted as written, so it may carry an ORDER BY after the
                // conditions, as GetTodasPorPeriodoTipo does.
                sql += "WHERE " + criteria.Filter;
            }

			using (var cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read()) Add(FechamentoCaixaPorContatoSivWinViewChild.GetFechamentoCaixaPorContatoSivWinViewChild(dr));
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
        /// <param name="sqlTipoServico"></param>
        /// <param name="tipoContato"></param>
        /// <returns></returns>
        public static FechamentoCaixaPorContatoSivWinViewList GetTodasPorPeriodoTipo(DateTime dataInicial, 
            DateTime dataFinal, string sqlTipoServico, 
            EnumTipoContato tipoContato)
        {
            // The dates use the "s" sortable pattern yyyy-MM-ddTHH:mm:ss. BETWEEN includes both
            // ends, so a dataFinal at 00:00:00 leaves out the rest of that day. sqlTipoServico
            // lands between the range and ORDER BY, so it must be empty or begin with a connector
            // such as AND.
            return GetFechamentoCaixaPorContatoSivWinViewList(
                string.Format(" AberturaDataHora between '{0}' and '{1}' {2} ORDER BY {3}",
                    dataInicial.ToString("s"),
                    dataFinal.ToString("s"),
                    sqlTipoServico, "NumeroOrdemServico ASC, TipoServico, FormaPagamento"), tipoContato);            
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

            /// <summary>
            /// Atributo TipoContato
            /// </summary>
            public EnumTipoContato TipoContato = EnumTipoContato.NA;

            #endregion

            #region Construtores

            /// <summary>
            /// Construtor
            /// </summary>
            public FilterCriteria(string filter, EnumTipoContato tipoContato)
            {
                ///////////////////////////////////////////////
                // Passa os parametros para os campos do Critério //
                ///////////////////////////////////////////////
                this.Filter = filter;
                this.TipoContato = tipoContato;
            }

            #endregion //Construtores
        }

        #endregion //Criteria

        #endregion //Database access Methods
    }
}
