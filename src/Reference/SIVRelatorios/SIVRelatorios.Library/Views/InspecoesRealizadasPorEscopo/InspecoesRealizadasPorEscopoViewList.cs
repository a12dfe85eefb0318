/*
 * Loads the per-scope inspection report as a read-only list, with one child object per row
 * returned by a SELECT on a database view that takes optional raw WHERE text. Callers use the
 * static factory or GetPorPeriodo, both of which hand a FilterCriteria to the data portal. The
 * portal calls DataPortal_Fetch, which opens a connection and passes it to ExecuteFetch to build
 * the query and add the rows.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;

namespace SIVRelatorios.Library.Views.InspecoesRealizadasPorEscopo
{
    [Serializable()]
    public class InspecoesRealizadasPorEscopoViewList : ReadOnlyListBase<InspecoesRealizadasPorEscopoViewList, InspecoesRealizadasPorEscopoViewChild>
    {
    	#region Factory Methods

		private InspecoesRealizadasPorEscopoViewList()
		{ }
		
		public static InspecoesRealizadasPorEscopoViewList GetInspecoesRealizadasPorEscopoViewList(string filter)
		{
			return DataPortal.Fetch<InspecoesRealizadasPorEscopoViewList>(
                new FilterCriteria(filter));
		}
		#endregion
		
		#region Data Access

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change events are muted and the read-only lock is lifted so that rows can be added
			// during the load; both are restored once the connection is closed.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (SqlConnection cn = new SqlConnection(Database.Connection))
			{
				cn.Open();
				this.ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            string sql = "SELECT *" +
        			 	 "FROM RelatoriosSiv_SIVPP_InspecoesRealizadasPorEscopo_View ";

			// An empty filter queries the whole view. Any other text is appended after WHERE
			// exactly as given, including any ORDER BY it carries.
			if (criteria.Filter != string.Empty)
			{
				sql += "WHERE " + criteria.Filter; 
			}

            using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
                cm.CommandText = sql;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(InspecoesRealizadasPorEscopoViewChild.GetInspecoesRealizadasPorEscopoViewChild(dr));
					}
				}
			}
		}

        /// <summary>
        /// Builds a filter on completion time between the two instants, formatted with the sortable
        /// "s" pattern. It then inserts tipoServico as given before ORDER BY NumeroOrdemServico, so
        /// tipoServico must be empty or a fragment that continues the condition, such as one
        /// starting with AND.
        /// </summary>
        public static InspecoesRealizadasPorEscopoViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string tipoServico)
        {
            return
                GetInspecoesRealizadasPorEscopoViewList(
                    string.Format(
                        "ConclusaoDataHora between '{0}' and '{1}' {3} ORDER BY {2}",
                        dataInicial.ToString("s"),
                        dataFinal.ToString("s"),
                        "NumeroOrdemServico",
						tipoServico));
        }
        #endregion

        #region FilterCriteria

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
        #endregion
	}
}
