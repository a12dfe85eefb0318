/*
 * Loads a read-only list from the RelatoriosSiv_SIVPP_RNCCIV_View view for a date range.
 * GetPorPeriodo writes the WHERE fragment, and the private factory wraps it in FilterCriteria for
 * the Csla data portal. DataPortal_Fetch then opens a connection for ExecuteFetch, which adds one
 * child per returned row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.NaoConformidades
{
    [Serializable]
    public class NaoConformidadeCIVViewList : ReadOnlyListBase<NaoConformidadeCIVViewList, NaoConformidadeCIVViewChild>
    {
		#region Construtores
		private NaoConformidadeCIVViewList()
		{ /* Require use of factory methods */ }

		private static NaoConformidadeCIVViewList GetNaoConformidadeCIVViewList(string filter)
		{
			return DataPortal.Fetch<NaoConformidadeCIVViewList>(new FilterCriteria(filter));
		}
		#endregion

        #region FetchObject
        /// <summary>
        /// Change events are off, and the list is writable only while rows are being added.
        /// Afterwards it is read-only again.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
		{
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
			using (var cn = new SqlConnection(Database.Connection))
			{
				cn.Open();
				ExecuteFetch(cn, criteria);
			}
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // DISTINCT drops rows that are identical in every column, so fully repeated rows
            // appear only once.
            string Sql = @"SELECT DISTINCT *FROM RelatoriosSiv_SIVPP_RNCCIV_View ";

            if (criteria.Filter != string.Empty)
            {
                // The filter is appended verbatim after WHERE, so it must be a complete condition,
                // optionally followed by ORDER BY.
                Sql += "WHERE " + criteria.Filter;
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = Sql;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(NaoConformidadeCIVViewChild.GetNaoConformidadeCIVViewChild(dr));
                    }
                }
            }
        }
		#endregion

        #region FilterCriteria
        public static NaoConformidadeCIVViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // Both ends of the range are inclusive and written in the "s" pattern
            // yyyy-MM-ddTHH:mm:ss. Rows are sorted by NaoConformidade and then by TipoServico.
            return GetNaoConformidadeCIVViewList(string.Format(" DataEmissao between '{0}' and '{1}' ORDER BY NaoConformidade ASC, TipoServico", dataInicial.ToString("s"), dataFinal.ToString("s")));
        }

        /// <summary>
        /// Carries the WHERE text through the data portal, and is marked Serializable so it can
        /// cross the portal boundary.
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
    }
}
