/*
 * Loads rows of the Inmetro inspection-by-scope view into a read-only CSLA list, with optional
 * filter, sort and row-range paging. The Get overloads fill in defaults and pass a FilterCriteria
 * to the data portal. DataPortal_Fetch opens the connection, and ExecuteFetch builds the SELECT,
 * adds one child per row and works out TotalRowCount, calling the count command when a full page
 * leaves the total unknown. Two private commands return a row count or a single Descricao for a
 * filter. The TryGet methods wrap the getters so that failures come back as a Mensagem instead of
 * an exception.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using SIVRelatorios.Library.Util;
using OtimizaCoreSF;
using System.Data.SqlClient;
using System.Data;
using OtimizaCsla;

namespace SIVRelatorios.Library.InspecoesPorEscopoInmetro
{
		/// <summary>
		/// InspecaoPorEscopoInmetroViewListInfo (read only list).<br/>
		/// This is a generated <see cref="InspecaoPorEscopoInmetroViewListInfo"/> business object.
		/// </summary>
		/// <remarks>
		/// The items of the collection are <see cref="InspecaoPorEscopoInmetroViewChildInfo"/> objects.
		/// <para align="center">This is a Root Object</para>
		/// Aviability tag: ReadOnlyCollection
		/// </remarks>
		[Serializable()]
		public class InspecaoPorEscopoInmetroViewListInfo : ReadOnlyListBase<InspecaoPorEscopoInmetroViewListInfo, InspecaoPorEscopoInmetroViewChildInfo>, IReportTotalRowCount
		{
			#region Business Methods
			/// <summary>
			/// Total rows for the report: the loaded count, the count query's result, or a figure
			/// derived from the row range, as set at the end of ExecuteFetch.
			/// </summary>
			int _totalRowCount;
			
			private InspecaoPorEscopoInmetroViewListInfo()
			{
				/* require use of factory method */
			}

			#endregion
			#region Factory Methods
			/// <summary>
			/// Passes an empty sort and rows 0 to 0, which means no ORDER BY and no paging.
			/// </summary>
			public static InspecaoPorEscopoInmetroViewListInfo Get(string filter)
			{
				return Get(filter, string.Empty);
			}

			public static InspecaoPorEscopoInmetroViewListInfo Get(string filter, string sortOrder)
			{
				return Get(filter, sortOrder, 0, 0);
			}

			public static InspecaoPorEscopoInmetroViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
			{
				// Always asks for the true total, so a full page triggers a count query.
				return DataPortal.Fetch<InspecaoPorEscopoInmetroViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
			}

			public static InspecaoPorEscopoInmetroViewListInfo GetByDescricao(string descricao)
		    {
				// Builds an equality filter on Descricao through FilterParser.Format and loads
				// with no sort or paging; the result may hold any number of matches.
				return Get(FilterParser.Format("Descricao = '{0}'", descricao));
    		}
		 
			/// <summary>
			/// Returns empty text when no row matches the filter.
			/// </summary>
			public static string GetDescricao(string filter)
			{
				GetDescricaoCommand cmd = new GetDescricaoCommand(filter);
				cmd = DataPortal.Execute<GetDescricaoCommand>(cmd);
				return cmd.Descricao;
			}
		 
			public static int GetCount(string filter)
			{
				GetCountCommand cmd = new GetCountCommand(filter);
				cmd = DataPortal.Execute<GetCountCommand>(cmd);
				return cmd.Count;
			}

			/// <summary>
			/// Gets a sortable list of items.
			/// </summary>
			/// <returns>A SortedBindingList which contains <see cref="InspecaoPorEscopoInmetroViewChildInfo" /> objects.</returns>
			public Csla.SortedBindingList<InspecaoPorEscopoInmetroViewChildInfo> GetSortedList()
			{
				// Wraps this list in a sorted view instead of reordering the list itself.
				return new Csla.SortedBindingList<InspecaoPorEscopoInmetroViewChildInfo>(this);
			}
			#endregion

			#region Csla.Data.DataReader Methods

			[Serializable()]
			private class FilterCriteria
			{
				public string Filter = string.Empty;
				public string SortOrder = string.Empty;
				/// <summary>
				/// RowStart and RowEnd form a 1-based inclusive range; a RowEnd of 0 turns paging
				/// off.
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

			private void DataPortal_Fetch(FilterCriteria criteria)
			{
				this.RaiseListChangedEvents = false;
				// IsReadOnly is lifted so Add works during the load, then restored afterwards
				// along with list-changed events.
				IsReadOnly = false;
				using (SqlConnection cn = new SqlConnection(Database.Connection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						// Wraps a failure to open together with the connection; errors from the
						// query itself pass through unwrapped.
						throw new DatabaseConnectionException(cn, ex);
					}

					ExecuteFetch(cn, criteria);
				}
				IsReadOnly = true;
				this.RaiseListChangedEvents = true;
			}

			private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
			{
				string strFilter = string.Empty;
				// Filter and sort are inserted as given, so callers pass SQL fragments without the
				// WHERE or ORDER BY keywords.
				if(criteria.Filter != string.Empty)
				{
					strFilter = " WHERE " + criteria.Filter;
				}

				string strOrder = string.Empty;
				if (criteria.SortOrder != string.Empty)
				{
					strOrder = " ORDER BY " + criteria.SortOrder;
				}
				
				string strSql = string.Empty;
				if (criteria.RowEnd > 0)
				{
					// A range starting at row 1 needs only TOP; for example, rows 1–20 become
					// SELECT TOP 20.
					if (criteria.RowStart == 1)
					{
						strSql = string.Format("SELECT TOP {0} * FROM dbo.RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strFilter, strOrder);
					}
					else
					{
						// Other ranges number the rows with ROW_NUMBER in a subquery and keep Row
						// between the bounds, so rows 21–40 return rows numbered 21 to 40.
						// ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) is used when no
						// sort is given, which leaves the numbering order to the server. A
						// RowStart of 0 also lands here and returns the first RowEnd rows.
						strSql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", strOrder != string.Empty ? strOrder : " ORDER BY (SELECT NULL)", strFilter, criteria.RowStart, criteria.RowEnd);
					}
				}
				else
				{
					// A RowEnd of 0 or less loads every matching row.
					strSql = string.Format("SELECT * FROM dbo.RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View WITH (NOLOCK) {0}{1}", strFilter, strOrder);
				}

				using (SqlCommand cm = cn.CreateCommand())
				{
					cm.CommandType = CommandType.Text;
					cm.CommandText = strSql;
					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						while (dr.Read())
						{
							Add(InspecaoPorEscopoInmetroViewChildInfo.Get(dr));
						}
					}
				}
				// The default total is the number of rows loaded. It stays when paging is off or
				// when RowStart equals RowEnd.
				_totalRowCount = this.Count;
				if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
				{
					// A full page means more rows may follow, so the real total comes from a count
					// query: rows 21–40 returning 20 items runs GetCount.
					if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
					{
						if (criteria.RetrieveTotalRowCount)
						{
							_totalRowCount = GetCount(criteria.Filter);
						}
					}
					else
					{
						// A short page must be the last one, so the total follows from its
						// position: rows 21–40 returning 7 items gives 7 + 21 - 1 = 27.
						_totalRowCount = this.Count + criteria.RowStart - 1;
					}
				}
			}
			
			/// <summary>
			/// Linear search that returns the first item whose Descricao matches exactly,
			/// case-sensitively. It throws ArgumentException rather than returning null when no
			/// item matches.
			/// </summary>
			public InspecaoPorEscopoInmetroViewChildInfo FindBy(string descricao)
			{
				foreach (InspecaoPorEscopoInmetroViewChildInfo item in this)
				{
					if (item.Descricao.Equals(descricao))
					{
						return item;
					}
				}
				throw new ArgumentException("Elemento não encontrado na lista");
			}
			
			#endregion
		
			#region IReportTotalRowCount Members

			public int TotalRowCount
			{
				get { return _totalRowCount; }
			}

			#endregion
		
			#region Business Methods
			
			/// <summary>
			/// Each TryGet calls the matching getter and returns a Mensagem. On failure the out
			/// value stays null (or 0 for the count), and ExceptionHandlerBlock.CatchGetBlock
			/// receives the exception and the message to fill in.
			/// </summary>
			public static Mensagem TryGet(string filter, out InspecaoPorEscopoInmetroViewListInfo businessObject)
			{
				Mensagem msgRetorno = new Mensagem();
				businessObject = null;
				try
				{
					businessObject = Get(filter);
				}
				catch (Exception E)
				{
					ExceptionHandlerBlock.CatchGetBlock(E, ref msgRetorno);
				}
				return msgRetorno;
			}
			public static Mensagem TryGet(string filter, string sortOrder, out InspecaoPorEscopoInmetroViewListInfo businessObject)
			{
				Mensagem msgRetorno = new Mensagem();
				businessObject = null;
				try
				{
					businessObject = Get(filter, sortOrder);
				}
				catch (Exception E)
				{
					ExceptionHandlerBlock.CatchGetBlock(E, ref msgRetorno);
				}
				return msgRetorno;
			}
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecaoPorEscopoInmetroViewListInfo businessObject)
			{
				Mensagem msgRetorno = new Mensagem();
				businessObject = null;
				try
				{
					businessObject = Get(filter, sortOrder, rowStart, rowEnd);
				}
				catch (Exception E)
				{
					ExceptionHandlerBlock.CatchGetBlock(E, ref msgRetorno);
				}
				return msgRetorno;
			}
			public static Mensagem TryGetByDescricao(string descricao, out InspecaoPorEscopoInmetroViewListInfo businessObject)
			{
				Mensagem msgRetorno = new Mensagem();
				businessObject = null;
				try
				{
					businessObject = GetByDescricao(descricao);
				}
				catch (Exception E)
				{
					ExceptionHandlerBlock.CatchGetBlock(E, ref msgRetorno);
				}
				return msgRetorno;
			}
			public static Mensagem TryGetCount(string filter, out int count)
			{
				Mensagem msgRetorno = new Mensagem();
				count = 0;
				try
				{
					count = GetCount(filter);
				}
				catch (Exception E)
				{
					ExceptionHandlerBlock.CatchGetBlock(E, ref msgRetorno);
				}
				return msgRetorno;
			}
		
			#endregion
			
			#region CommandBase

			[Serializable()]
			private class GetCountCommand : CommandBase
			{
				private string _filter = string.Empty;
				private int _count;
				public int Count
				{
					get { return _count; }
				}

				public GetCountCommand(string filter)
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

						using (SqlCommand cm = cn.CreateCommand())
						{
							string strSql = "SELECT count(*) FROM dbo.RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View WITH (NOLOCK)";
							if (_filter != string.Empty)
							{
								strSql += " WHERE " + _filter;
							}
							cm.CommandType = CommandType.Text;
							cm.CommandText = strSql;
							object count = cm.ExecuteScalar();
							// COUNT(*) always yields a row, so the int cast applies; _count keeps
							// 0 only if no value comes back.
							if (count != null)
							{
								_count = (int)count;
							}
						}
					}
				}
			}

			[Serializable()]
			private class GetDescricaoCommand : CommandBase
			{
				private string _filter;
				private string _descricao = string.Empty;
				public string Descricao
				{
					get { return _descricao; }
				}

				public GetDescricaoCommand(string filter)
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

						using (SqlCommand cm = cn.CreateCommand())
						{
							string strSql = "SELECT Descricao FROM dbo.RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View WITH (NOLOCK)";
							if (_filter != string.Empty)
							{
								strSql += " WHERE " + _filter;
							}
							cm.CommandType = CommandType.Text;
							cm.CommandText = strSql;
							// ExecuteScalar reads only the first column of the first row. When the
							// filter matches several rows, the first Descricao returned is used;
							// with no rows, _descricao stays empty.
							object count = cm.ExecuteScalar();
							if (count != null)
							{
								_descricao = (string)count;
							}
						}
					}
				}
			}
			#endregion
		
		}
}
