/*
 * Reads the per-gate inspection report from a database view into a read-only list, with optional
 * raw WHERE and ORDER BY text and optional row-range paging. Every Get overload leads to the
 * four-argument one, which sends a FilterCriteria through the data portal to DataPortal_Fetch.
 * That method opens a connection, and ExecuteFetch builds one of three SELECT forms, adds a child
 * per row and works out TotalRowCount. Two nested commands run scalar queries against the same
 * view, one for a row count and one for a single ServicoNumero. The Try methods wrap the getters
 * and return any exception as a message instead of throwing it.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVRelatorios.Library.Views.InspecoesRealizadasPorPortaria
{
	[Serializable()]
	public class InspecoesRealizadasPorPortariaViewList : ReadOnlyListBase<InspecoesRealizadasPorPortariaViewList, InspecoesRealizadasPorPortariaViewChild>, IReportTotalRowCount
  {

		#region Factory Methods
		
		/// <summary>
		/// Backs TotalRowCount. It is set on each fetch, and when paging is used it can cover rows
		/// beyond the loaded page.
		/// </summary>
		private int _totalRowCount = 0;

		private InspecoesRealizadasPorPortariaViewList()
		{ }
		
		public static InspecoesRealizadasPorPortariaViewList Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static InspecoesRealizadasPorPortariaViewList Get(string filter, string sortOrder)
		{
			// Row bounds of 0 and 0 turn paging off, so the whole filtered view is loaded.
			return Get(filter, sortOrder, 0, 0);
		}

		public static InspecoesRealizadasPorPortariaViewList Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// Paged calls from here always request the total row count, so a full page costs one
			// extra count query.
			return DataPortal.Fetch<InspecoesRealizadasPorPortariaViewList>(
				new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}

		public static InspecoesRealizadasPorPortariaViewList GetByServicoNumero(int servicoNumero)
		{
			// Loads the rows whose ServicoNumero equals the given number, without sorting or
			// paging.
			return Get(
				FilterParser.Format("ServicoNumero = {0}",
				                    servicoNumero));
		}

		public static int GetServicoNumero(string filter)
		{
			return DataPortal.Execute<GetServicoNumeroCommand>(
				new GetServicoNumeroCommand(filter)).ServicoNumero;
		}

		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(
				new GetCountCommand(filter)).Count;
		}

		public SortedBindingList<InspecoesRealizadasPorPortariaViewChild> GetSortedList()
		{
			return new SortedBindingList<InspecoesRealizadasPorPortariaViewChild>(this);
		}
		#endregion
		
		#region Data Access

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Events are muted and the read-only lock is lifted while rows are added; both are
			// restored after the connection closes.
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (SqlConnection cn = new SqlConnection(Database.Connection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					// A failure to open is rethrown wrapped together with the connection, so
					// callers see a connection error rather than the raw exception.
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;
			if (criteria.Filter != string.Empty)
			{
				filter = " WHERE " + criteria.Filter;
			}

			string sortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				sortOrder = " ORDER BY " + criteria.SortOrder;
			}

			string cmdTxt = string.Empty;

			// Paging applies only when RowEnd is positive; a RowEnd of 0 loads every matching row.
			if (criteria.RowEnd > 0)
			{
				// Starting from the first row, a plain TOP RowEnd with the filter and sort is
				// enough: rows 1 to 20 gives TOP 20.
				if (criteria.RowStart == 1)
				{
					cmdTxt =
						string.Format("SELECT TOP {0} * FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View WITH (NOLOCK) {1}{2}",
						              criteria.RowEnd, filter, sortOrder);

				}
				else
				{
					// For later pages, rows are numbered in the requested order and only numbers
					// RowStart through RowEnd are kept, so rows 21 to 40 keep numbers 21 to 40.
					// ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) stands in when no
					// sort is given.
					cmdTxt =
						string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View WITH (NOLOCK) {1}) " +
						              "as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);

				}
			}
			else
			{
				// Without paging, the sort text, if any, applies to the whole result.
				cmdTxt =
					string.Format("SELECT * FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View WITH (NOLOCK) {0}{1}",
					              filter, sortOrder);

			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = cmdTxt;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						Add(InspecoesRealizadasPorPortariaViewChild.Get(dr));
					}
				}
			}

			// By default the total is the number of rows loaded, which is exact when there is no
			// paging or when RowStart equals RowEnd.
			_totalRowCount = Count;
			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				// A full page means more rows may follow, so the total comes from a separate count
				// with the same filter: asking for rows 21 to 40 and getting 20 rows triggers
				// GetCount.
				if (criteria.RowEnd - criteria.RowStart + 1 == Count)
				{
					if (criteria.RetrieveTotalRowCount)
					{
						_totalRowCount = GetCount(criteria.Filter);
					}
				}
				else
				{
					// A short page is the last one, so the total is the rows before the page plus
					// the rows loaded: rows 21 to 40 returning 7 gives 7 + 21 - 1 = 27.
					_totalRowCount = Count + criteria.RowStart - 1;
				}
			}
		}
		#endregion

		#region Metodos adicionados

		/// <summary>
		/// Scans the list in order and returns the first child with the given ServicoNumero. When
		/// none matches it throws ArgumentException rather than returning null.
		/// </summary>
		public InspecoesRealizadasPorPortariaViewChild FindBy(int servicoNumero)
		{
			foreach (InspecoesRealizadasPorPortariaViewChild child in this)
			{
				if (child.ServicoNumero.Equals(servicoNumero)) return child;
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}
		#endregion

		#region Command Pattern

		#region Filter Criteria

		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			/// <summary>
			/// RowStart and RowEnd are 1-based, inclusive row numbers; a RowEnd of 0 means no
			/// paging.
			/// </summary>
			public int RowStart;
			public int RowEnd;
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

		#region Retrieve Count on Paging

		[Serializable()]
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

					using (SqlCommand cm = cn.CreateCommand())
					{

						// Uses the same raw WHERE text as the list, so the count matches the
						// number of rows the list would load without paging.
						string commandText = "SELECT count(*) FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                           commandText += " WHERE " + _filter;
                        }

						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;

						// An aggregate count returns one row; the null check leaves the count at
						// zero if no value comes back.
						object count = cm.ExecuteScalar();
						if (count != null) _count = (int)count;
					}
				}
			}
		}
	    #endregion

		#region Retrieve ServicoNumero

		[Serializable()]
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

					using (SqlCommand cm = cn.CreateCommand())
					{
                        string commandText = "SELECT ServicoNumero FROM dbo.RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							commandText += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;

						// ExecuteScalar reads only the first column of the first row, so with
						// several matches the number depends on the order the server returns. With
						// no rows the result is null and ServicoNumero stays 0.
						object servicoNumero = cm.ExecuteScalar();
						if (servicoNumero != null) _servicoNumero = (int) servicoNumero;
					}
				}
			}
		}

		#endregion
		#endregion

		#region Metodos TryX

		/// <summary>
		/// Calls Get, and on any exception lets the handler fill the returned message.
		/// businessObject stays null in that case, so callers must check the message or the null
		/// before using it.
		/// </summary>
		public static Mensagem TryGet(string filter, out InspecoesRealizadasPorPortariaViewList businessObject)
		{
			var mensagem = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesRealizadasPorPortariaViewList.Get(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		public static Mensagem TryGet(string filter, string sortOrder, out InspecoesRealizadasPorPortariaViewList businessObject)
		{
			var mensagem = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesRealizadasPorPortariaViewList.Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// Wraps the paged Get in the same way; the row arguments are passed through unchanged.
		/// </summary>
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecoesRealizadasPorPortariaViewList businessObject)
		{
			var mensagem = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesRealizadasPorPortariaViewList.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		public static Mensagem TryGetByServicoNumero(int servicoNumero, out InspecoesRealizadasPorPortariaViewList businessObject)
		{
			var mensagem = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesRealizadasPorPortariaViewList.GetByServicoNumero(servicoNumero);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// count is set to 0 first, so it reads 0 whenever the count query fails.
		/// </summary>
		public static Mensagem TryGetCount(string filter, out int count)
		{
			var mensagem = new Mensagem();
			count = 0;
			try
			{
				count = InspecoesRealizadasPorPortariaViewList.GetCount(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

        /// <summary>
        /// Selects rows completed between the two instants, formatted with the sortable "s" pattern
        /// and joined by AND to tipoServico, which must therefore be a complete SQL condition.
        /// Results are sorted by ServicoNumero, then NumeroCI descending, then completion time.
        /// </summary>
        public static InspecoesRealizadasPorPortariaViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string tipoServico)
        {
            return
            Get(
                string.Format(
                       "ConcluidoDataHora between '{0}' and '{1}' and {2}",
                       dataInicial.ToString("s"),
                       dataFinal.ToString("s"), tipoServico),
                "ServicoNumero, NumeroCI DESC, ConcluidoDataHora ASC");
        }

		#endregion
	}

}
