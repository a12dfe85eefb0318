/*
 * Loads the rows of RelatoriosSiv_SIVPP_CIVCancelados_View into a read-only list of
 * CIVCanceladosViewChild objects. GetPorPeriodo builds a condition on cancellation date and
 * status, and the private factory passes it to DataPortal.Fetch in FilterCriteria.
 * DataPortal_Fetch opens a connection, and ExecuteFetch appends the condition after WHERE and adds
 * one child per row through that type's factory.
 */
using System;
using System.Data.SqlClient;
using Csla;

namespace SIVRelatorios.Library.Views.CIVCancelados
{
    [Serializable]
    public class CIVCanceladosViewList : ReadOnlyListBase<CIVCanceladosViewList, CertificadoInspecaoCancelado.CIV.CIVCanceladosViewChild>
    {
        #region Construtor

        private CIVCanceladosViewList()
        { }

        #endregion

        #region Métodos Factory

        private static CIVCanceladosViewList GetCIVCanceladosViewList(string filter)
        {
            return DataPortal.Fetch<CIVCanceladosViewList>(new FilterCriteria(filter));
        }
        #endregion

        #region Data Access

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is writable and silent only while rows are added; both flags are restored
            // once the connection is closed.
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
            var sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIVCancelados_View";
            // An empty filter reads the whole view; otherwise the text follows WHERE unchanged,
            // ORDER BY included.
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
                        Add(CertificadoInspecaoCancelado.CIV.CIVCanceladosViewChild.GetCIVCanceladosViewChild(dr));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Método para obter a lista de Itens de um determinado período.
        /// SELECT * FROM RelatoriosSiv_SIVPP_CIVCancelados_View
        /// </summary>
        /// <returns></returns>
        public static CIVCanceladosViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // Filters on the cancellation date, not the inspection date, and only on rows whose
            // Estado is 'C'. Bounds use the "s" pattern and are inclusive, and results sort by CIV
            // number.
            return GetCIVCanceladosViewList(string.Format("DataCancelamento Between '{0}' and '{1}' and Estado='C' ORDER BY {2}",
                dataInicial.ToString("s"), dataFinal.ToString("s"), "NumeroCIV"));
        }
    }
}
