#pragma warning disable 1587

/////////////////////////////////////////////////////////////////////////////
//
//    O Código abaixo foi gerado em 16/05/2013
//
//    Alterações no código a seguir podem ser sobrescritas
//    Caso o CSLA Generator seja executado novamente.
//
/////////////////////////////////////////////////////////////////////////////

#pragma warning restore

using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using OtimizaCoreSF;
using Csla;
using Csla.Rules;
using Csla.Validation;
using CoreBusiness = OtimizaCoreSF.BusinessLibrary;

namespace SIVRelatorios.Library.Views.CSV
{
    /// <summary>
    /// Lista de children de CsvView (somente leitura).<br/>
    /// This is a generated base class of <see cref="CsvViewList"/> business object.
    /// </summary>
	/// <remarks>
	/// Este objeto é um dos filhos. Você pode encontrar seu ancestral no caminho a seguir
	/// <list type="bullet">
	/// <item>
	/// <see cref="CsvViewList"/>(<see cref="CsvViewChild"/>)
	/// </item>
	/// </list>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 16/05/2013 
	/// </remarks>
	[Serializable]
	public class CsvViewList : Csla.ReadOnlyListBase<CsvViewList, CsvViewChild>
	{


		#region Business Methods

		#region Constructor
		#pragma warning disable
		/// <summary>
		/// Contrutor
		/// </summary>
		/// <returns>Um objeto de <see cref="CsvViewList"/></returns>	

		private CsvViewList()
		{ /* require use of factory method */ }
		#pragma warning restore

		#endregion


		#region Factory Methods		

		/// <summary>
		/// Retorna uma lista de CsvViewChild
		/// </summary>
		/// <param name="filter">OtimizaCsla.Framework.Filter</param>
		/// <returns>Uma lista de CsvViewChild</returns>		
		private static CsvViewList GetCsvViewList(string filter)
		{
			// Reachable only through GetPorPeriodoTipoCSV, whose filter also carries the ORDER BY
			// clause.
			return DataPortal.Fetch<CsvViewList>(new FilterCriteria(filter));
		}

		#region Data Access

		/// <summary>
		/// Carrega uma coleção CsvViewList.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Notifications are off and the read-only flag is lifted so Add is accepted during
			// loading. Both are restored after the connection is closed.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                // Unlike the paged list, a failed Open propagates unwrapped.
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Carrega um CsvViewList.
		/// </summary>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string sql = "SELECT * FROM RelatoriosSiv_SivWin_CSV_View";
            
			// The filter is appended verbatim after WHERE, so anything in it, including ORDER BY,
			// ends up in the final statement.
			if(criteria.Filter != string.Empty) sql += " WHERE " + criteria.Filter;

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(CsvViewChild.GetCsvViewChildInfo(dr));
                    }
                }
            }
		}

		#endregion

		#region Metodos para busca

		/// <summary>
		/// Executa uma busca e retorna um objeto do tipo CsvViewList
		/// </summary>
		/// <param name="dataInicial">Data inicial do período de emissão</param>
		/// <param name="dataFinal">Data final do período de emissão</param>
		/// <param name="tipoCSV">Expressão de filtro do tipo de CSV</param>
		/// <returns>CsvViewList</returns>
		public static CsvViewList GetPorPeriodoTipoCSV(DateTime dataInicial, DateTime dataFinal, string tipoCSV)
		{
			// tipoCSV follows the date range with no connector, so it must be empty or begin with
			// its own AND. An empty tipoCSV yields "... WHERE EmitidoDataHora Between '...' and
			// '...' ORDER BY DenatranCsvNumero".
			return GetCsvViewList(
				string.Format(" EmitidoDataHora Between '{0}' and '{1}' {2} ORDER BY {3} ",
				dataInicial.ToString("s"), dataFinal.ToString("s"), tipoCSV, "DenatranCsvNumero"));
		}

		#endregion	

		#endregion

		#endregion

#pragma warning disable

		#region Criteria Classes

		#region FilterCriteria

		/// <summary>
		/// Espelho do criterioa na camada de carga de dados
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
		#endregion
	
		#endregion

#pragma warning restore

	}
}
