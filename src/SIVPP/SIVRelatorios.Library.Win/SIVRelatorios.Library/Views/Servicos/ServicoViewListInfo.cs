/*
 * Loads rows of the RelatoriosSivWinViewServicos view through the CSLA data portal, either as a
 * read-only list of ServicoViewChildInfo or as a row count. Each public factory turns its argument
 * into SQL condition text, and that text is appended after WHERE to a fixed SELECT. An empty
 * condition selects every row. A fetch opens its own connection, unlocks the list, adds one child
 * per reader row, and then locks the list again.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Servicos
{
	[Serializable]
	public class ServicoViewListInfo : ReadOnlyListBase<ServicoViewListInfo, ServicoViewChildInfo>
	{
		private ServicoViewListInfo()
		{ 
		}

		[Serializable()]
		private class FilterCriteria
		{
			/// <summary>
			/// Raw SQL condition text without the WHERE keyword; string.Empty means no condition.
			/// </summary>
			public string Filter = string.Empty;

			public FilterCriteria(string filter)
			{
				this.Filter = filter;
			}
		}

		/// <summary>
		/// Runs the COUNT query on the data portal side and carries the result back to the caller
		/// in Count.
		/// </summary>
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count;
			private string _filter;

			public int Count
			{
				get { return _count; }
			}

			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			protected override void DataPortal_Execute()
			{
				using (var cn = new SqlConnection(Database.Connection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						// Open failures are rethrown wrapped together with the connection, so
						// callers see DatabaseConnectionException rather than the provider's
						// exception.
						throw new DatabaseConnectionException(cn, ex);
					}

					using (var cmd = cn.CreateCommand())
					{
						string sql = "SELECT count(*) FROM RelatoriosSivWinViewServicos";

						// Uses the same rule as ExecuteFetch, so the same filter text gives a
						// count that matches the rows of the list.
						if (_filter != string.Empty)
						{
							sql += " WHERE " + _filter;
						}

						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = sql;

						try
						{
							// COUNT(*) comes back as a boxed int, which is why the value is cast.
							// Any exception from the query is caught here and leaves Count at 0.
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

		public static ServicoViewListInfo GetServicoViewListInfo(string filter)
		{
			// DataPortal.Fetch routes the criteria object to the private
			// DataPortal_Fetch(FilterCriteria) below, which fills the new list.
			return (ServicoViewListInfo)DataPortal.Fetch<ServicoViewListInfo>(
				new FilterCriteria(filter));
		}

		public static int GetCountServicoViewListInfo(string filter)
		{
			GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return command.Count;
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change notifications are muted and the read-only lock is lifted so Add works without
			// raising an event per row. Both are restored once the rows are loaded.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (var cn = new SqlConnection(Database.Connection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}

			// Relocks the list, so consumers cannot add or remove rows after the fetch.
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string sql = "SELECT * FROM RelatoriosSivWinViewServicos";

			if (criteria.Filter != string.Empty)
			{
				sql += " WHERE " + criteria.Filter;
			}

			using (var cmd = cn.CreateCommand())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.CommandText = sql;

				using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(ServicoViewChildInfo.GetServicoViewChildInfo(dr));
					}
				}
			}
		}

        public static ServicoViewListInfo GetServicosPorId(int id)
        {
            // For example, id 7 gives the condition "Id = '7'".
            return GetServicoViewListInfo(string.Format("Id = '{0}'", id));
        }

        public static ServicoViewListInfo GetServicosPorSubGrupoId(int subGrupoId)
        {
            return GetServicoViewListInfo(string.Format(" SubGrupoId='{0}'", subGrupoId));

        }

        public static ServicoViewListInfo GetServicosPorTipoLaudoId(string tipoLaudoId)
        {
            // Single quotes are doubled and null becomes empty text; for example, "a'b" gives "
            // TipoLaudoId='a''b'".
            return GetServicoViewListInfo(string.Format(" TipoLaudoId='{0}'", (tipoLaudoId ?? string.Empty).Replace("'", "''")));
        }

        public static ServicoViewListInfo GetServicosPorServicoNumero(int servicoNumero)
        {
            // The number is inserted without quotes; for example, 42 gives "ServicoNumero = 42".
            return GetServicoViewListInfo(string.Format("ServicoNumero = {0}", servicoNumero));
        }
	}
}
