using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CIPP
{
    /// <summary>
    /// CIPPPorEngenheiroView (read only list).<br/>
    /// This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="CIPPPorEngenheiroViewChild"/> objects.
    /// </remarks>
    [Serializable]
    public class CIPPPorEngenheiroViewList : ReadOnlyListBase<CIPPPorEngenheiroViewList, CIPPPorEngenheiroViewChild>
    {
        #region " Business Methods "

        #endregion

        #region " Factory Methods "

        private CIPPPorEngenheiroViewList() { }

        /// <summary>
        /// Factory method. Loads a list of <see cref="CIPPPorEngenheiroViewChild"/> objects.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CIPPPorEngenheiroViewList"/> collection.</returns>
        private static CIPPPorEngenheiroViewList GetCIPPPorEngenheiroViewList(string filter)
        {
            // DataPortal creates the list and then calls DataPortal_Fetch with this criteria,
            // which must stay serializable.
            return DataPortal.Fetch<CIPPPorEngenheiroViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Loads the list of <see cref="CIPPPorEngenheiroViewChild"/> objects from the database.
        /// </summary>
        /// <param name="criteria">The filter to apply.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Add is refused on a read-only list, so the lock is lifted while loading.
            // List-changed events stay off during the load.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            // Restores the locked, notifying state only after every row has been added.
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIPPPorEngenheiro_View";

            // An empty filter loads the whole view. Any other text is appended verbatim after
            // WHERE, including the ORDER BY built by GetPorPeriodo.
            if (criteria.Filter != string.Empty)
                sql += " WHERE " + criteria.Filter;

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                        Add(CIPPPorEngenheiroViewChild.GetCIPPPorEngenheiroViewChild(dr));
                }
            }
        }

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                this.Filter = filter;
            }
        }

        #endregion

        /// <summary>
        /// engenheiro is placed directly before the date test with no joining operator, so it must
        /// be empty or a condition ending in AND. Dates use the "s" pattern and Between includes
        /// both ends.
        /// </summary>
        public static CIPPPorEngenheiroViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string engenheiro)
        {
            // Sorts by CIPP number, and within one CIPP the latest conclusion comes first.
            return CIPPPorEngenheiroViewList.GetCIPPPorEngenheiroViewList(
                string.Format("{0} InspecaoConclusaoDataHora Between '{1}' and '{2}' ORDER BY {3} ",
                  engenheiro,
                  dataInicial.ToString("s"), dataFinal.ToString("s"),
                  "NumeroCIPP ASC, InspecaoConclusaoDataHora DESC"
                  )
              );
        }
    }
}
