/*
 * Loads a read-only list of portarias from the stored procedure GetTabelaPortariasListValue via
 * the CSLA data portal. DataPortal_Fetch receives the criteria from the factory methods. It may
 * add a leading item keyed "0", then one item per row, keyed by Id as a string and showing
 * Descricao.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.Laudos.LaudosDenatran
{
	[Serializable()]
	public class LaudoPortariaListValue : NameValueListBase<string, string>
	{
		#region  Factory Methods

		private LaudoPortariaListValue()
		{
		}

		public static LaudoPortariaListValue Get()
		{
			return DataPortal.Fetch<LaudoPortariaListValue>(new FilterCriteria());
		}

		public static LaudoPortariaListValue Get(string initialValue)
		{
			return DataPortal.Fetch<LaudoPortariaListValue>(new FilterCriteria(initialValue));
		}

		#endregion

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			RaiseListChangedEvents = false;

			using (var cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
			{
				using (var cm = cn.CreateCommand())
				{
					cn.Open();
					cm.CommandType = System.Data.CommandType.StoredProcedure;
					cm.CommandText = "GetTabelaPortariasListValue";
					using (var dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
					{
						IsReadOnly = false;

						// The "0" item is added only when an initial value was passed and it is
						// not empty, so Get("") equals Get(); a null initial value throws on
						// Equals.
						if (criteria.InitialValueEnabled && !criteria.InitialValue.Equals(string.Empty))
						{
							Add(new NameValuePair("0", criteria.InitialValue));
						}
						while (dr.Read())
						{
							// Row ids become string keys, so callers compare codes such as "5",
							// not integers.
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
			public string InitialValue = string.Empty;

			public FilterCriteria(string initialValue)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
			}

			public FilterCriteria()
			{
			}
		}

		#endregion
	}
}
