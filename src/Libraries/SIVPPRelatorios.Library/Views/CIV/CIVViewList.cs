/*
 * Loads the rows of RelatoriosSiv_SIVPP_CIV_View that match a SQL condition. GetPorPeriodo builds
 * the condition plus ORDER BY, and the private factory hands it to DataPortal.Fetch inside
 * FilterCriteria. DataPortal_Fetch opens a connection, and ExecuteFetch appends the text after
 * WHERE and adds one CIVViewChild per row read.
 */
using Csla;
using Otimiza;
using System;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.Views.CIV
{
    [Serializable()]
    public class CIVViewList : ReadOnlyListBase<CIVViewList, CIVViewChild>
    {
        #region Construtor

        private CIVViewList()
        { }

        #endregion

        #region Métodos Factory

        private static CIVViewList GetCiViewList(string filter)
        {
            return DataPortal.Fetch<CIVViewList>(new FilterCriteria(filter));
        }
        #endregion


        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        /// <summary>
        /// The list is made writable and its change events are muted only while it is filled; both
        /// are switched back after the connection closes.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            var sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIV_View";
            // With an empty filter the whole view is read. Otherwise the text is appended after
            // WHERE unchanged, so a trailing ORDER BY in it takes effect.
            if (criteria.Filter != string.Empty)
            {
                sql += " WHERE " + criteria.Filter;
            }


            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                using (var dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(CIVViewChild.GetCIVViewChild(dr));
                    }
                }
            }
        }
        #endregion

        #region Relatório por período

        /// <summary>
        /// Método para obter a lista de Itens de um determinado período.
        /// SELECT * FROM RelatoriosSiv_SIVPP_CIV_View
        /// </summary>
        /// <returns></returns>
        public static CIVViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // Both bounds use the culture-independent "s" pattern yyyy-MM-ddTHH:mm:ss, and BETWEEN
            // is inclusive. Results sort by CIV number, with the latest inspection first among
            // equal numbers.
            return GetCiViewList(string.Format("InspecaoConclusaoDataHora Between '{0}' and '{1}' ORDER BY {2} ",
                dataInicial.ToString("s"), dataFinal.ToString("s"), "NumeroCIV ASC, InspecaoConclusaoDataHora DESC"));
        }
        #endregion # Relatório por período
    }
}
