#pragma warning disable 1587

/////////////////////////////////////////////////////////////////////////////
//
//    O Código abaixo foi gerado em 16/05/2013
//    Por CSLA Generator
//    Em: 16/05/2013
//
//    Alterações no código a seguir podem ser sobrescritas
//    Caso o CSLA Generator seja executado novamente.
//
/////////////////////////////////////////////////////////////////////////////

#pragma warning restore 1587


using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using OtimizaCoreSF;
using Csla;
using Csla.Rules;
using Csla.Validation;
using CoreBusiness = OtimizaCoreSF.BusinessLibrary;

namespace SIVRelatorios.Library.Views.InspecoesRealizadasPorEscopo
{
    /// <summary>
    /// Lista de children de SivWinInspecoesRealizadasPorEscopoView (somente leitura).<br/>
    /// This is a generated <see cref="SivWinInspecoesRealizadasPorEscopoViewList"/> business object.
    /// </summary>
	/// <remarks>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 16/05/2013 
	/// Classes MOGB: SivWinInspecoesRealizadasPorEscopoViewList (Leitura) e SivWinInspecoesRealizadasPorEscopoViewChild (Somente leitura)<br />
	/// </remarks>
	[Serializable]
	public class SivWinInspecoesRealizadasPorEscopoViewList : ReadOnlyListBase<SivWinInspecoesRealizadasPorEscopoViewList, SivWinInspecoesRealizadasPorEscopoViewChild>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Set by ExecuteFetch. It holds the rows loaded or, when paging, the total across all
        /// pages, either counted or derived from a short page.
        /// </summary>
        private int _totalRowCount;

        #region Constructor

#pragma warning disable
        /// <summary>
        /// Private, so instances come only from the Get factories through the DataPortal.
        /// </summary>
        private SivWinInspecoesRealizadasPorEscopoViewList()
        { /* require use of factory method */ }
#pragma warning restore

        #endregion

#pragma warning disable

		#region TCM Business Methods



		#region Factory Methods

		/// <summary>
		/// Retorna uma lista preenchida de SivWinInspecoesRealizadasPorEscopoViewChild.
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <returns>Uma lista de SivWinInspecoesRealizadasPorEscopoViewChild</returns>
		public static SivWinInspecoesRealizadasPorEscopoViewList Get(string filter)
		{
		     // An empty sort order and rows 0..0 mean no ORDER BY and no paging.
		     return Get(filter, string.Empty);
		}

		/// <summary>
		/// Retorna uma lista preenchida de SivWinInspecoesRealizadasPorEscopoViewChild.
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <param name="sortOrder">Ordenamento em SQL</param>
		/// <returns>Uma lista de SivWinInspecoesRealizadasPorEscopoViewChild</returns>
		public static SivWinInspecoesRealizadasPorEscopoViewList Get(string filter, string sortOrder)
		{
		     return Get(filter, sortOrder, 0, 0);
		}

		/// <summary>
		/// Retorna uma lista preenchida de SivWinInspecoesRealizadasPorEscopoViewChild.
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <param name="sortOrder">Ordenamento em SQL</param>
		/// <param name="rowStart">Número da linha inicial a retornar</param>
		/// <param name="rowEnd">Número da linha final a retornar</param>
		/// <returns>Uma lista de SivWinInspecoesRealizadasPorEscopoViewChild</returns>
		public static SivWinInspecoesRealizadasPorEscopoViewList Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// RetrieveTotalRowCount is always true here, so loading a full page triggers an extra
			// count query.
			return DataPortal.Fetch<SivWinInspecoesRealizadasPorEscopoViewList>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}

		/// <summary>
		/// Retorna uma lista preenchida de SivWinInspecoesRealizadasPorEscopoViewChild.
		/// </summary>
		/// <param name="servicoNumero">Descrição do parametro servicoNumero</param>
		/// <returns>Uma lista de SivWinInspecoesRealizadasPorEscopoViewChild</returns>
		public static SivWinInspecoesRealizadasPorEscopoViewList GetByServicoNumero(int servicoNumero)
		{
		     return Get(OtimizaCsla.FilterParser.Format("ServicoNumero = {0}", servicoNumero));
		}

		/// <summary>
		/// Retorna um valor para ServicoNumeroCount
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <returns>Int32 com o valor de retorno.</returns>
		public static int GetServicoNumero(string filter)
		{
		     // Yields ServicoNumero from the first row of the filtered view, or 0 when no row
		     // comes back.
		     return DataPortal.Execute<GetServicoNumeroCommand>(new GetServicoNumeroCommand(filter)).ServicoNumero;
		}

		/// <summary>
		/// Retorna um valor para GetCount
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <returns>Int32 com o valor de retorno.</returns>
		public static int GetCount(string filter)
		{
		     // Runs a separate count(*) over the same view and filter. The result is 0 when
		     // ExecuteScalar gives null.
		     return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		/// <summary>
		/// Retorna a lista ordenavel e pesquisavel para o BindingSource
		/// </summary>
		/// <returns>SortedBindingList(SivWinInspecoesRealizadasPorEscopoViewChild)</returns>
		public SortedBindingList<SivWinInspecoesRealizadasPorEscopoViewChild> GetSortedList()
		{
			// Wraps this list so a BindingSource can sort it without changing the read-only list.
			return new SortedBindingList<SivWinInspecoesRealizadasPorEscopoViewChild>(this);
		}



		#endregion
	

		#region Data Access

		/// <summary>
		/// Carrega uma coleção SivWinInspecoesRealizadasPorEscopoViewList.
		/// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change notifications are suppressed while rows are added. The read-only flag is
			// lifted because the base list refuses Add while read-only. Both are restored once
			// loading ends.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    // A failed Open is rethrown as DatabaseConnectionException carrying the
                    // connection, so it can be told apart from query errors raised later.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Carrega um SivWinInspecoesRealizadasPorEscopoViewList.
		/// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			// An empty filter or sort order adds no clause. A non-empty one is inserted verbatim
			// after WHERE or ORDER BY.
			string strFilter = string.Empty;
			if(criteria.Filter != string.Empty)
			{
	  			strFilter = " WHERE " + criteria.Filter;
			}
			
			string orderBy = string.Empty;
			if(criteria.SortOrder != string.Empty)
			{
	  			orderBy = " ORDER BY " + criteria.SortOrder;
			}
			
			string sql = string.Empty;
			// Paging applies only when RowEnd is positive. A RowEnd of 0 loads every matching row.
			if(criteria.RowEnd > 0)
			{
			  // When starting at row 1 a plain TOP is enough. For example, rows 1..50 become
			  // SELECT TOP 50.
			  if(criteria.RowStart == 1)
			  {
			    sql = string.Format("SELECT TOP {0} * FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strFilter, orderBy);
			  }
			  else
			  {
			    // Other windows number rows with ROW_NUMBER, which needs an ORDER BY inside OVER,
			    // hence the ServicoNumero fallback. For example, rowStart 21 and rowEnd 40 keep
			    // Row 21 to 40, which is 20 rows. A RowStart of 0 also lands here and acts like
			    // row 1.
			    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
			    orderBy != string.Empty ? orderBy : " ORDER BY ServicoNumero", strFilter, criteria.RowStart, criteria.RowEnd);
			  }
			}
			else
			{
			   sql = string.Format("SELECT * FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View WITH (NOLOCK) {0}{1}", strFilter, orderBy);
			}
			
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                // SafeDataReader returns default values for NULL columns before the child reads
                // them.
                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(SivWinInspecoesRealizadasPorEscopoViewChild.Get(dr));
                    }
                }
            }
            // Without paging, the total is simply the number of rows loaded.
            _totalRowCount = this.Count;
			// Single-row windows (RowStart equal to RowEnd) and unpaged calls keep Count as the
			// total.
			if( criteria.RowStart>0 && criteria.RowEnd>0 && criteria.RowStart != criteria.RowEnd )
			{
			    // A full page means more rows may follow, so the real total comes from a count
			    // query when requested. Otherwise Count stays as the total.
			    if(criteria.RowEnd-criteria.RowStart+1==this.Count )
			    {
			       if(criteria.RetrieveTotalRowCount)
			         _totalRowCount = GetCount(criteria.Filter);
			    }
			    else
			    {
			       // A short page is the last one, so the total is the rows before the window plus
			       // the rows loaded. For example, rowStart 21 and rowEnd 40 with 7 rows loaded
			       // gives 27.
			       _totalRowCount = this.Count + (criteria.RowStart-1);
			    }
			    
			}
			
		}

		#endregion
		#region Metodos para busca

		/// <summary>
		/// Busca um objeto da lista retornada.
		/// </summary>
		/// <param name="servicoNumero">Valor somando a ser comparado</param>
		/// <returns>SivWinInspecoesRealizadasPorEscopoViewChild</returns>
		public SivWinInspecoesRealizadasPorEscopoViewChild FindBy(int servicoNumero)
		{
			// Returns the first child whose ServicoNumero matches.
			foreach (SivWinInspecoesRealizadasPorEscopoViewChild item in this)
			{
				if (item.ServicoNumero.Equals(servicoNumero))
					return item;
			}
			// A missing item throws here, unlike the GetBy lookups of the other lists, which
			// return null.
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		/// <summary>
		/// Retorna as inspeções concluídas no período informado.
		/// </summary>
		/// <param name="dataInicial">Data inicial do período</param>
		/// <param name="dataFinal">Data final do período</param>
		/// <param name="tipoServico">Expressão de filtro do tipo de serviço</param>
		/// <returns>Uma lista de SivWinInspecoesRealizadasPorEscopoViewChild</returns>
		public static SivWinInspecoesRealizadasPorEscopoViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string tipoServico)
		{
			// Dates are written in the sortable "s" format (yyyy-MM-ddTHH:mm:ss), and BETWEEN
			// includes both ends. tipoServico is joined with AND, so it must be a non-empty
			// boolean expression. Rows are ordered by ServicoNumero, then by NumeroCI and
			// ConcluidoDataHora descending.
			return Get(string.Format("ConcluidoDataHora between '{0}' and '{1}' and {2}", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoServico),
				"ServicoNumero, NumeroCI DESC, ConcluidoDataHora DESC");
		}

		#endregion
		
		/// <summary>
		/// Retorna a quantidade total de registros que estariam na base de dados com o filtro passado
		/// </summary>
		public int TotalRowCount
		{
		     get
			 {
			     return _totalRowCount;
			 }
		}
		#endregion

		#endregion




		#region Error Handling

		#region TryErrors

		/// <summary>
		/// Executa <c>Get</c> capturando todos os possíveis erros da MOGB
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <param name="businessObject">Refência ao objeto da classe</param>
		/// <returns>Objeto de classe Mensagem</returns>
		public static Mensagem TryGet(string filter, out SivWinInspecoesRealizadasPorEscopoViewList businessObject)
		{
		    // The TryGet variants do not let exceptions escape. On any exception the out value
		    // stays null, and the exception and message go to ExceptionHandlerBlock.CatchGetBlock.
		    // Callers inspect the returned Mensagem.
		    var msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}
			return msg;
		}

		/// <summary>
		/// Executa <c>Get</c> capturando todos os possíveis erros da MOGB
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <param name="sortOrder">Ordenamento em SQL</param>
		/// <param name="businessObject">Refência ao objeto da classe</param>
		/// <returns>Objeto de classe Mensagem</returns>
		public static Mensagem TryGet(string filter, string sortOrder, out SivWinInspecoesRealizadasPorEscopoViewList businessObject)
		{
		    var msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}
			return msg;
		}

		/// <summary>
		/// Executa <c>Get</c> capturando todos os possíveis erros da MOGB
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <param name="sortOrder">Ordenamento em SQL</param>
		/// <param name="rowStart">Número da linha inicial a retornar</param>
		/// <param name="rowEnd">Número da linha final a retornar</param>
		/// <param name="businessObject">Refência ao objeto da classe</param>
		/// <returns>Objeto de classe Mensagem</returns>
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out SivWinInspecoesRealizadasPorEscopoViewList businessObject)
		{
		    var msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}
			return msg;
		}

		/// <summary>
		/// Executa <c>GetByServicoNumero</c> capturando todos os possíveis erros da MOGB
		/// </summary>
		/// <param name="servicoNumero">Descrição do parametro servicoNumero</param>
		/// <param name="businessObject">Refência ao objeto da classe</param>
		/// <returns>Objeto de classe Mensagem</returns>
		public static Mensagem TryGetByServicoNumero(int servicoNumero, out SivWinInspecoesRealizadasPorEscopoViewList businessObject)
		{
		    var msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = GetByServicoNumero(servicoNumero);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}
			return msg;
		}

		/// <summary>
		/// Executa <c>GetCount</c>, capturando todos os possíveis erros da MOGB
		/// </summary>
		/// <param name="filter">OtimizaCSla.Framework.Filter</param>
		/// <param name="count">Referência do campo count</param>
		/// <returns>Objeto de classe Mensagem</returns>
		public static Mensagem TryGetCount(string filter, out int count)
		{
            var msg = new Mensagem();
			// Remains 0 when the query fails.
			count = 0;
			try
			{
				count = GetCount(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}
			return msg;
		}

		#endregion

		#endregion

#pragma warning disable
#region CriteriaClasses
#pragma warning restore

#region GetServicoNumeroCommand

	/// <summary>
	/// Expressão para o campo ServicoNumero
	/// </summary>
	[Serializable]
	private class GetServicoNumeroCommand : CommandBase
	{
	    private int _servicoNumero;
		private string _filter;

	    public int ServicoNumero
	    {
	      get { return _servicoNumero; }
	    }
	
		public GetServicoNumeroCommand(string filter)
		{
		    this._filter = filter;
		}
		
		protected override void DataPortal_Execute()
		{
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                
                using (var cmd = cn.CreateCommand())
                {
					// ExecuteScalar returns only the first column of the first row. With several
					// matching rows, the ServicoNumero chosen depends on the order the view yields
					// them, since no ORDER BY is given.
					string cmdText = "SELECT ServicoNumero FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View WITH (NOLOCK)";
					if(_filter != string.Empty) cmdText += " WHERE " + this._filter;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = cmdText;
                    object resultado = cmd.ExecuteScalar();
                    // With no matching row ExecuteScalar returns null and the value stays 0.
                    if (resultado != null)
                    {
                      _servicoNumero = (int)resultado;
                    }
                }
            }
		}
	}

#endregion

#region GetCountCommand

	/// <summary>
	/// Expressão de para o campo count
	/// </summary>
	[Serializable]
	private class GetCountCommand : CommandBase
	{
	    private int _count;
		
		public int Count
		{
			get { return _count; }
		}

	    private string _filter = string.Empty;
	
		public GetCountCommand(string filter)
		{
		    _filter = filter;
		}
		
		protected override void DataPortal_Execute()
		{
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                
                using (var cmd = cn.CreateCommand())
                {
					// SQL Server returns count(*) as int, which the cast below expects.
					string cmdText = "SELECT count(*) FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View WITH (NOLOCK)";
					if(_filter != string.Empty) cmdText += " WHERE " + _filter;

                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = cmdText;
                    object resultado = cmd.ExecuteScalar();
                    if (resultado != null)
                    {
                      _count = (int)resultado;
                    }
                }
            }
		}
	}

#endregion

#region FilterCriteria

    /// <summary>
    /// Criteria para FetchSivWinInspecoesRealizadasPorEscopoView
    /// </summary>
    [Serializable]
    private class FilterCriteria
    {
        /// <summary>
        /// RowStart and RowEnd are 1-based inclusive row numbers. A RowEnd of 0 disables paging.
        /// </summary>
        public int RowStart;
        public int RowEnd;
        public string Filter = string.Empty;
        public string SortOrder = string.Empty;
        public bool RetrieveTotalRowCount;

        public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
        {
            Filter = filter;
            SortOrder = sortOrder;
            RowStart = rowStart;
            RowEnd = rowEnd;
            RetrieveTotalRowCount = retrieveTotalRowCount;
        }
    }

#endregion

#endregion
				
	}

}
