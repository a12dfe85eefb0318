/*
 * Loads the rows of RelatoriosSiv_SIVPP_Servicos_View that match a caller-supplied SQL condition
 * into a read-only list of ServicoSivPPViewChildInfo. The public factory wraps the condition in a
 * FilterCriteria and hands it to the CSLA data portal. The portal calls DataPortal_Fetch, which
 * opens the connection and has ExecuteFetch run the query and add one child per row.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Servicos
{
    [Serializable()]
    public class ServicoSivPPViewListInfo : ReadOnlyListBase<ServicoSivPPViewListInfo, ServicoSivPPViewChildInfo>
    {
        #region Construtor

        /// <summary>
        /// The private constructor leaves GetServicoSivPPViewListInfo as the way to obtain a list.
        /// </summary>
        private ServicoSivPPViewListInfo() { /* Require use of factory method */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Recupera a lista de Serviços a partir do banco de dados.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static ServicoSivPPViewListInfo GetServicoSivPPViewListInfo(string filter)
        {
            // The data portal routes this call to DataPortal_Fetch because that method's parameter
            // type matches FilterCriteria.
            return DataPortal.Fetch<ServicoSivPPViewListInfo>(new FilterCriteria(filter));
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Add is blocked on a read-only list, so the flag is lifted and change events are
            // muted while rows load; both are restored after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are wrapped together with the connection, so callers receive a
                    // DatabaseConnectionException instead of the original exception.
                    throw new DatabaseConnectionException(cn, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }


            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = "SELECT * FROM RelatoriosSiv_SIVPP_Servicos_View";
            // The filter is appended verbatim after WHERE. An empty filter returns the whole view,
            // while "ServicoNumero = '1'" gives "SELECT * FROM RelatoriosSiv_SIVPP_Servicos_View
            // WHERE ServicoNumero = '1'".
            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // The query has no ORDER BY, so items keep whatever order the view
                        // returns.
                        this.Add(ServicoSivPPViewChildInfo.GetServicoSivPPViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion

        #region Classe auxiliar

        /// <summary>
        /// Pega o critério da consulta SQL passada
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Raw SQL condition carried from the factory to DataPortal_Fetch; the class is
            /// Serializable so it can cross the data portal.
            /// </summary>
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
        #endregion
    }
}
