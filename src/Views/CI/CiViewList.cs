/*
 * Loads rows of the RelatoriosSiv_SivWin_CI_View view into a read-only list of CiViewChild items
 * for a date range. Only GetPorPeriodo is public: it builds the condition, and the private
 * GetCiViewList wraps it in a FilterCriteria for DataPortal.Fetch. DataPortal_Fetch opens the
 * connection, and ExecuteFetch appends the condition after WHERE and adds one child per row. The
 * list is unlocked, with change events off, only while it loads.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.CI
{
    [Serializable]
    public class CiViewList : ReadOnlyListBase<CiViewList, CiViewChild>
    {
        #region Factory Methods
        private CiViewList() { }

        /// <summary>
        /// Factory method. Loads a <see cref="CiViewList"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CiViewList"/> collection.</returns>
        private static CiViewList GetCiViewList(string filter)
        {
            return DataPortal.Fetch<CiViewList>(new FilterCriteria(filter));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Load a <see cref="CiViewList"/> collection from the database.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
        /// Load <see cref="CiViewList"/> collection data from the database.
        /// </summary>
        /// <param name="cn">The database connection.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String cmd = "SELECT * FROM RelatoriosSiv_SivWin_CI_View";

            // An empty filter selects the whole view. Other text is appended verbatim, including
            // any ORDER BY it ends with.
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
                        this.Add(CiViewChild.GetCiViewChild(dr));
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

        public static CiViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // Keeps rows whose service type is neither LA nor SA and whose InspecaoEmissaoDataHora
            // falls in the inclusive range, with dates in the sortable "s" form. The sort text
            // enters through {2} at the end of the filter. Rows are ordered by NumeroCI ascending
            // and, for equal numbers, newest emission first.
            return GetCiViewList(String.Format(" (TipoServico <> 'LA' AND TipoServico <> 'SA') AND InspecaoEmissaoDataHora Between '{0}' and '{1}' ORDER BY {2} ",
                 dataInicial.ToString("s"), dataFinal.ToString("s"), "NumeroCI ASC, InspecaoEmissaoDataHora DESC"));
        }

    }
}
