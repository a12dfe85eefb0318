/*
 * Loads a read-only list of projects from the stored procedure SISLIT_GetProjetosValue through the
 * CSLA data portal. Each factory method builds a FilterCriteria that DataPortal.Fetch passes to
 * DataPortal_Fetch. The optional initial value becomes a first item with an empty key. Each row
 * after it is keyed by NomeIdentificacaoRapida and shows NomeProjeto.
 */
using System;
using Csla;


namespace SIVRelatorios.Library.Laudos.LaudoSisLit
{
	[Serializable()]
	public class LaudoSisLitListValue : NameValueListBase<string, string>
	{
		#region  Factory Methods

		private LaudoSisLitListValue()
		{
		}

		public static LaudoSisLitListValue Get()
		{
			return DataPortal.Fetch<LaudoSisLitListValue>(new FilterCriteria());
		}

		public static LaudoSisLitListValue Get(string initialValue)
		{
			return DataPortal.Fetch<LaudoSisLitListValue>(new FilterCriteria(initialValue));
		}

		#endregion

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed events stay off while items are added, and IsReadOnly is lifted only
			// for the adds, so bound controls see one finished list.
			RaiseListChangedEvents = false;

			using (var cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
			{
				using (var cm = cn.CreateCommand())
				{
					cn.Open();
					cm.CommandType = System.Data.CommandType.StoredProcedure;
					cm.CommandText = "SISLIT_GetProjetosValue";
					using (var dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
					{
						IsReadOnly = false;

						if (criteria.InitialValueEnabled)
						{
							// The empty key sets this leading item apart from the project keys
							// read below.
							Add(new NameValuePair(string.Empty, criteria.InitialValue));
						}
						while (dr.Read())
						{
							Add(new NameValuePair(dr.GetString("NomeIdentificacaoRapida"), dr.GetString("NomeProjeto")));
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

			/// <summary>
			/// Leaves InitialValueEnabled false, so the fetch adds no leading item.
			/// </summary>
			public FilterCriteria()
			{
			}
		}

		#endregion
	}
}
