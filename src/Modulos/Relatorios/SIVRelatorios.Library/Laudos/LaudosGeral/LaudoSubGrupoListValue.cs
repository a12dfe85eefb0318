/*
 * Loads a read-only list of report subgroups from the stored procedure
 * GetTabelaLaudoSubGrupoListValue via the CSLA data portal. The four factory methods differ only
 * in the FilterCriteria they build: an optional initial item keyed "0" and a TipoLaudoId filter.
 * DataPortal_Fetch always sends that id as @TipoLaudoId, with 0 when none was given. Each row
 * becomes an item keyed by Id as a string and shows Descricao.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.Laudos.LaudosGeral
{
	[Serializable()]
	public class LaudoSubGrupoListValue : NameValueListBase<string, string>
	{
		#region  Factory Methods

		private LaudoSubGrupoListValue()
		{
		}

		public static LaudoSubGrupoListValue Get()
		{
			return DataPortal.Fetch<LaudoSubGrupoListValue>(new FilterCriteria());
		}

		public static LaudoSubGrupoListValue Get(string initialValue)
		{
			return DataPortal.Fetch<LaudoSubGrupoListValue>(new FilterCriteria(initialValue));
		}

		public static LaudoSubGrupoListValue Get(string initialValue, int tipoLaudoId)
		{
			return DataPortal.Fetch<LaudoSubGrupoListValue>(new FilterCriteria(initialValue, tipoLaudoId));
		}


		public static LaudoSubGrupoListValue Get(int tipoLaudoId)
		{
			return DataPortal.Fetch<LaudoSubGrupoListValue>(new FilterCriteria(tipoLaudoId));
		}

		#endregion

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			RaiseListChangedEvents = false;

			using (var cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
			{
				using (var cm = cn.CreateCommand())
				{
					// A failure to open is rethrown as DatabaseConnectionException, carrying the
					// connection and the original exception.
					try
					{
						cn.Open();
					}
					catch (System.Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}
					cm.CommandType = System.Data.CommandType.StoredProcedure;
					cm.CommandText = "GetTabelaLaudoSubGrupoListValue";
					// Sent on every call, so Get() and Get(string) run the procedure with
					// @TipoLaudoId = 0.
					cm.Parameters.AddWithValue("@TipoLaudoId", criteria.TipoLaudoId);
					using (var dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
					{
						IsReadOnly = false;

						if (criteria.InitialValueEnabled)
						{
							Add(new NameValuePair("0", criteria.InitialValue));
						}
						while (dr.Read())
						{
							Add(new NameValuePair(dr.GetInt32("Id").ToString(), dr.GetString("Descricao")));
						}
						IsReadOnly = true;
					}
				}
			}
			RaiseListChangedEvents = true;
		}

		#region Nested type: FilterCriteria

		[Serializable]
		private class FilterCriteria
		{
			public bool InitialValueEnabled = false;
			public int TipoLaudoId = 0;
			public string InitialValue = string.Empty;

			public FilterCriteria(string initialValue)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
			}

			/// <summary>
			/// The parameter has the same name as the field, so this. is needed to assign the
			/// field; no initial item is enabled here.
			/// </summary>
			public FilterCriteria(int TipoLaudoId)
			{
				this.TipoLaudoId = TipoLaudoId;
			}

			public FilterCriteria(string initialValue, int TipoLaudoId)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
				this.TipoLaudoId = TipoLaudoId;
			}

			public FilterCriteria()
			{
			}
		}

		#endregion
	}
}
