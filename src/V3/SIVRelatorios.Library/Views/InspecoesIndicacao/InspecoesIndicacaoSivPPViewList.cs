/*
 * Loads rows of RelatoriosSiv_SIVPP_ServicosIndicacao_View into a read-only CSLA list of
 * InspecoesIndicacaoSivPPViewChildInfo items. GetPorPeriodo builds a WHERE fragment for a date
 * range and passes it to the public factory. The factory goes through DataPortal.Fetch to
 * DataPortal_Fetch, which opens a connection, and ExecuteFetch then runs the query and adds one
 * item per returned row.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIVRelatorios.Library.Views.InspecoesIndicacao
{
    [Serializable()]
    public class InspecoesIndicacaoSivPPViewListInfo : ReadOnlyListBase<InspecoesIndicacaoSivPPViewListInfo, InspecoesIndicacaoSivPPViewChildInfo>
    {
        #region Factory Methods

        private InspecoesIndicacaoSivPPViewListInfo()
        { /* require use of factory methods */ }

        public static InspecoesIndicacaoSivPPViewListInfo GetInspecoesIndicacaoViewListInfo(string filter)
        {
            // Any filter text passes straight into the WHERE clause; an empty string loads the
            // whole view.
            return DataPortal.Fetch<InspecoesIndicacaoSivPPViewListInfo>(new FilterCriteria(filter));
        }

        #endregion
        
        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public FilterCriteria(string filter)
            {
                this.Filter = filter;
            }
        }
        
       
        /// <summary>
        /// Loads a InspecoesIndicacaoSivPPViewListInfo collection.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // turn off list management
            RaiseListChangedEvents = false;
            // disable object authorization
            IsReadOnly = false;
            // fetch list
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                // Add only works while IsReadOnly is false, so the flag is lowered around this
                // call and raised again after change events are turned back on.
                this.ExecuteFetch(cn, criteria);
            }

            // turn on list management
            RaiseListChangedEvents = true;

            // enable object authorization
            IsReadOnly = true;
        }
       
        /// <summary>
        /// Loads all InspecoesIndicacaoSivPPViewListInfo collection items.
        /// </summary>
        /// <param name="cn">The SqlConnection.</param>
        /// <param name="criteria">The criterio do filter.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = "SELECT * FROM RelatoriosSiv_SIVPP_ServicosIndicacao_View";
            // The view name has no trailing space, so the leading space in " WHERE " is what
            // separates the two.
            if (criteria.Filter != string.Empty)
            {
                commandText += " WHERE " + criteria.Filter;
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row is handed to the child factory while the reader is positioned
                        // on it.
                        this.Add(InspecoesIndicacaoSivPPViewChildInfo.GetInspecoesIndicacaoViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion

        #region Herança - Sobrescritos 


        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// Carrega os serviços.
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <returns></returns>
        public static InspecoesIndicacaoSivPPViewListInfo GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string indicacao, string tipo)
        {
            // indicacao is placed directly before DataAbertura, so it must be empty or end with a
            // connector such as AND. tipo follows the range with no space, so it must be empty or
            // start with a space and a connector. The "s" format yields yyyy-MM-ddTHH:mm:ss
            // literals.
            return GetInspecoesIndicacaoViewListInfo(
                string.Format("{0}DataAbertura Between '{1}' and '{2}'{3} ORDER BY NumeroOs, NomeRazaoSocial", indicacao, dataInicial.ToString("s"), dataFinal.ToString("s"), tipo));
        }
        #endregion
    }
}
