/*
 * Fills a read-only CSLA list from RelatoriosSiv_SivWin_CiPorEngenheiro_View. GetPorPeriodo builds
 * a WHERE fragment from the caller's text and a date range. GetCIPorEngenheiroViewList wraps that
 * fragment in FilterCriteria and passes it to DataPortal.Fetch. DataPortal_Fetch unlocks the list,
 * opens a connection and lets ExecuteFetch add one child per row before locking it again.
 */
using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CI
{
    /// <summary>
    /// CIPorEngenheiroView (read only list).<br/>
    /// This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="CIPorEngenheiroViewChild"/> objects.
    /// </remarks>
    [Serializable]
    public class CIPorEngenheiroViewList : ReadOnlyListBase<CIPorEngenheiroViewList, CIPorEngenheiroViewChild>
    {
        #region " Business Methods "

        #endregion

        #region " Factory Methods "

        /// <summary>
        /// Private so instances come only from DataPortal.Fetch, which creates them itself.
        /// </summary>
        private CIPorEngenheiroViewList() { }

        /// <summary>
        /// Factory method. Loads a list of <see cref="CIPorEngenheiroViewChild"/> objects.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CIPorEngenheiroViewList"/> collection.</returns>
        private static CIPorEngenheiroViewList GetCIPorEngenheiroViewList(string filter)
        {
            // DataPortal routes this call to DataPortal_Fetch because its parameter type matches
            // FilterCriteria.
            return DataPortal.Fetch<CIPorEngenheiroViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Loads the list of <see cref="CIPorEngenheiroViewChild"/> objects from the database.
        /// </summary>
        /// <param name="criteria">The filter to apply.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            // ReadOnlyListBase refuses Add while IsReadOnly is true, so the list is unlocked for
            // loading and locked again afterwards.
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

            // There is no ORDER BY here; row order comes only from the filter text.
            string sql = "SELECT * FROM RelatoriosSiv_SivWin_CiPorEngenheiro_View";

            // An empty filter selects every row. Otherwise the whole filter, including its ORDER
            // BY, follows WHERE, so it must begin with a condition.
            if (criteria.Filter != string.Empty)
                sql += " WHERE " + criteria.Filter;

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                        Add(CIPorEngenheiroViewChild.GetCIPorEngenheiroViewChild(dr));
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
        /// The engenheiro text is inserted raw between two conditions, so it must be either empty
        /// or a condition ending in AND. With an empty value the result reads "(ServicoTipo
        /// &lt;&gt; 'LA' AND ServicoTipo &lt;&gt; 'SA') AND  InspecaoEmissaoDataHora Between
        /// 'yyyy-MM-ddTHH:mm:ss' and '…' ORDER BY NumeroCI ASC, InspecaoEmissaoDataHora DESC".
        /// Between includes both ends of the range.
        /// </summary>
        public static CIPorEngenheiroViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string engenheiro)
        {
            return CIPorEngenheiroViewList.GetCIPorEngenheiroViewList(
                string.Format("(ServicoTipo <> 'LA' AND ServicoTipo <> 'SA') AND {0} InspecaoEmissaoDataHora Between '{1}' and '{2}' ORDER BY {3} ",
                  engenheiro,
                  dataInicial.ToString("s"), dataFinal.ToString("s"),
                  "NumeroCI ASC, InspecaoEmissaoDataHora DESC"
                  )
              );
        }
    }
}
