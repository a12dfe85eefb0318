/*
 * Loads rows of the RelatoriosSiv_SivWin_CSVCancelados_View view into a read-only list of
 * CsvCanceladosViewChild items. A public factory wraps a raw SQL condition in a FilterCriteria and
 * passes it to DataPortal.Fetch. DataPortal_Fetch then opens the connection and unlocks the list,
 * ExecuteFetch adds one child per row, and the list is locked again. GetPorPeriodoTipoCSV builds
 * that condition for a cancellation period.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.CsvCancelados
{
    [Serializable]
    public class CsvCanceladosViewList : ReadOnlyListBase<CsvCanceladosViewList, CsvCanceladosViewChild>
    {
        #region Factory Methods
        private CsvCanceladosViewList() { }

        /// <summary>
        /// Factory method. Loads a <see cref="CsvCanceladosViewList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CsvCanceladosViewList"/> collection.</returns>
        public static CsvCanceladosViewList GetCsvCanceladosViewListInfo(string filter)
        {
            return DataPortal.Fetch<CsvCanceladosViewList>(new FilterCriteria(filter));
        }

        #endregion

        #region Data Access
        /// <summary>
        /// Load a <see cref="CsvCanceladosViewList"/> collection from the database.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are off and the list is unlocked while rows are added, so Add is
            // accepted and bound controls get no per-row notices. Both flags are restored only
            // after the fetch returns without throwing.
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

        /// <summary>
        /// Load <see cref="CsvCanceladosViewList"/> collection data from the database.
        /// </summary>
        /// <param name="cn">The database connection.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String cmd = "SELECT * FROM RelatoriosSiv_SivWin_CSVCancelados_View";

            // An empty filter selects the whole view. Any other text is appended verbatim, so it
            // may end with an ORDER BY.
            if (criteria.Filter != String.Empty)
                cmd += " WHERE " + criteria.Filter;

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = cmd;

                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(CsvCanceladosViewChild.GetCsvCanceladosViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion

        [Serializable]
        private class FilterCriteria
        {
            public String Filter = String.Empty;
            public FilterCriteria(String filter)
            {
                this.Filter = filter;
            }
        }

        public static CsvCanceladosViewList GetPorPeriodoTipoCSV(DateTime dataInicial, DateTime dataFinal, String tipoCSV)
        {
            // Dates use the sortable "s" form (yyyy-MM-ddTHH:mm:ss), and Between includes both
            // ends. tipoCSV is inserted raw between the date range and the service test, so it
            // must be empty or a fragment that starts with AND. The ORDER BY works only because
            // ExecuteFetch puts the filter last in the statement.
            return GetCsvCanceladosViewListInfo(String.Format(
                "CanceladoDataHora Between '{0}' and '{1}' {2} AND (TipoServico = 'LD' OR TipoServico = 'SR') "+
                "  AND StatusInspecao = 3 AND SituacaoVeiculo != 0 ORDER BY DenatranCsvNumero",
                 dataInicial.ToString("s"), dataFinal.ToString("s"), tipoCSV));
        }

    }
}
