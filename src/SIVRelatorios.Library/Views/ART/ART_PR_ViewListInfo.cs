/*
 * Loads a read-only list of rows from the RelatoriosSiv_SivWin_ART_PR_View view for a
 * certificate-emission period and service type. GetPorPeriodo picks a TipoServico condition and
 * builds the filter string. GetART_PR_ViewListInfo wraps that string in FilterCriteria and passes
 * it to DataPortal.Fetch, which runs DataPortal_Fetch to open a connection. ExecuteFetch then adds
 * one ART_PR_ViewChildInfo per returned row. The list can be written only during the fetch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Resources;

namespace SIVRelatorios.Library.Views.ART
{
    /// <summary>
    /// ART_PR_ViewListInfo (read only list).<br/>
    /// This is a generated <see cref="ART_PR_ViewListInfo"/> business object.
    /// This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="ART_PR_ViewChildInfo"/> objects.
    /// </remarks>
    [Serializable]
    public class ART_PR_ViewListInfo : ReadOnlyListBase<ART_PR_ViewListInfo, ART_PR_ViewChildInfo>
    {
        #region Parameters

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// SQL text placed after WHERE, including its ORDER BY; empty selects the whole view.
            /// </summary>
            public string Filter = String.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        #endregion Parameters

        #region Factory Methods

        private ART_PR_ViewListInfo()
        {
            /* require use of factory methods */
        }

        private static ART_PR_ViewListInfo GetART_PR_ViewListInfo(string filter)
        {
            FilterCriteria _criteria = new FilterCriteria(filter);
            return DataPortal.Fetch<ART_PR_ViewListInfo>(_criteria);
        }

        #endregion Factory Methods

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Lifting read-only is needed for Add to succeed; events stay off until the list is
            // complete, then both settings are restored.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            string con = Database.Connection;

            using (var connection = new SqlConnection(con))
            {
                connection.Open();
                ExecuteFetch(connection, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string query = "SELECT * FROM RelatoriosSiv_SivWin_ART_PR_View";

            string querySql = query;
            // Without a filter the query has no WHERE and returns every row of the view.
            if (criteria.Filter != String.Empty) querySql += " WHERE " + criteria.Filter;

            using (var command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = querySql;

                using (var dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ART_PR_ViewChildInfo.GetART_PR_ViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion Data Access

        #region Static Methods

        /// <summary>
        /// Monta o SQL necessário para a busca
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        public static ART_PR_ViewListInfo GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string tipoServico)
        {
            string tipoBusca = String.Empty;
            // "DENATRAN" maps to 'LD' and "SISCSV" maps to 'SR'. Any other value, null included,
            // falls to default and accepts both.
            switch (tipoServico)
            {
                case "DENATRAN":
                    tipoBusca = "TipoServico = 'LD'";
                    break;
                case "SISCSV":
                    tipoBusca = "TipoServico = 'SR'";
                    break;
                default:
                    tipoBusca = "TipoServico = 'LD' OR TipoServico = 'SR'";
                    break;
            }

            // The service condition is wrapped in parentheses so the default OR stays inside the
            // AND chain; without them, "... StatusServico=1 and TipoServico = 'LD' OR TipoServico
            // = 'SR'" would match every SR row regardless of date or status. Only rows with
            // StatusInspecao=1 and StatusServico=1 are kept.
            string stringQuery = String.Format("InspecaoEmissaoDataHora Between '{0}' and '{1}' and StatusInspecao=1 and StatusServico=1 and ({2}) ORDER BY NumeroOrdemServico, InspecaoEmissaoDataHora DESC", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoBusca);
            return GetART_PR_ViewListInfo(stringQuery);
        }
        #endregion Static Methods
    }



}
