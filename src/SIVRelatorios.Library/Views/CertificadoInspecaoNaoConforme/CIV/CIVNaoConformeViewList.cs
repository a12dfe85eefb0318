using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV
{

    /// <summary>
    /// CivNaoConformeView (read only list).<br/>
    /// This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="CIVNaoConformeViewChild"/> objects.
    /// </remarks>
    [Serializable]
    public class CIVNaoConformeViewList : ReadOnlyListBase<CIVNaoConformeViewList, CIVNaoConformeViewChild>
    {

        #region " Business Methods "

        #endregion

        #region " Factory Methods "

        /// <summary>
        /// Private so the list is only built through DataPortal.Fetch.
        /// </summary>
        private CIVNaoConformeViewList() { }

        /// <summary>
        /// Factory method. Loads a list of <see cref="CIVNaoConformeViewChild"/> objects.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CIVNaoConformeViewList"/> collection.</returns>
        private static CIVNaoConformeViewList GetCIVNaoConformeViewList(string filter)
        {
            // DataPortal creates the list and then calls DataPortal_Fetch with this criteria. The
            // criteria may cross to an application server, which is why FilterCriteria is
            // Serializable.
            return DataPortal.Fetch<CIVNaoConformeViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Loads the list of <see cref="CIVNaoConformeViewChild"/> objects from the database.
        /// </summary>
        /// <param name="criteria">The filter to apply.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Add is refused on a read-only list, so the lock is lifted while loading.
            // List-changed events stay off so bound controls are not notified once per row.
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

            string sql = "SELECT * FROM RelatoriosSiv_SIVPP_CIV_NaoConforme_View WITH (NOLOCK)";

            // An empty filter loads the whole view. Any other text is appended verbatim after
            // WHERE, so it may also carry an ORDER BY, as GetPorPeriodo does.
            if (criteria.Filter != string.Empty)
                sql += " WHERE " + criteria.Filter;

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                        Add(CIVNaoConformeViewChild.Get(dr));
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

        #region " Commands "

        /// <summary>
        /// Dates use the "s" pattern (yyyy-MM-ddTHH:mm:ss). Between includes both ends. Rows whose
        /// service or inspection situation is 'CA' are excluded, and only ServicoTipo 'CIV' is
        /// kept.
        /// </summary>
        public static CIVNaoConformeViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            return CIVNaoConformeViewList.GetCIVNaoConformeViewList(
                string.Format("AberturaDataHora Between '{0}' AND '{1}' AND ServicoSituacao <> 'CA' AND InspecaoSituacao <> 'CA' AND ServicoTipo = 'CIV' ORDER BY {2} ",
                dataInicial.ToString("s"), dataFinal.ToString("s"), "NumeroOrdemServico ASC, ServicoTipo ASC, Aprovado ASC, InspecaoAberturaDataHora ASC"));
        }

        /// <summary>
        /// Esse método pode definir se retorna os certificados aprovados ou reprovados.
        /// Se o método for alterado verifique tb o método acima.
        /// </summary>
        public static CIVNaoConformeViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string sqlTipoRelatorio)
        {
            // Keeps only rows with Aprovado = 0. sqlTipoRelatorio is inserted raw between that
            // condition and ORDER BY, so it must be empty or start with AND/OR.
            return CIVNaoConformeViewList.GetCIVNaoConformeViewList(
                String.Format("AberturaDataHora Between '{0}' AND '{1}' AND ServicoSituacao <> 'CA' AND InspecaoSituacao <> 'CA' AND Aprovado = 0 {2} ORDER BY {3} ",
                dataInicial.ToString("s"), dataFinal.ToString("s"), sqlTipoRelatorio, "NumeroOrdemServico ASC, ServicoTipo ASC, Aprovado ASC, InspecaoAberturaDataHora ASC"));
        }
        #endregion        
    }
}
