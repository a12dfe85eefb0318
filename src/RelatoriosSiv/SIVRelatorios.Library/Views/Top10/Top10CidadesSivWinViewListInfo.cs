/*
 * Counts rows per municipality in a SivWin view chosen by contact and returns the groups with the
 * highest count first. The factory packs the filter and contact into FilterCriteria and calls
 * DataPortal.Fetch. DataPortal_Fetch opens a connection, and ExecuteFetch runs the grouped query
 * and adds one Top10CidadesSivWinChild per row. The list derives from a plain generic List, so it
 * has no read-only lock, and the query itself sets no row limit.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Top10
{
	/// <summary>
	/// Top10CidadesSivWinViewListInfo (read only list).<br/>
	/// This is a generated <see cref="Top10CidadesSivWinViewListInfo"/> business object.
	/// </summary>
	public class Top10CidadesSivWinViewListInfo : System.Collections.Generic.List<Top10CidadesSivWinChild>
	{
		#region Constructor

        private Top10CidadesSivWinViewListInfo() { /* Require use of factory method */ }

		#endregion

        #region FilterCriteria

        /// <summary>
        /// Serializable so the data portal can carry the criteria to a remote server.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string ContatoSelecionado = string.Empty;

            public FilterCriteria(string filter, string contatoSelecionado)
            {
                Filter = filter;
                ContatoSelecionado = contatoSelecionado;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// contatoSelecionado becomes part of the view name: a value X gives
        /// RelatoriosSiv_SivWin_X_View. The filter must hold a condition because WHERE is always
        /// prepended.
        /// </summary>
        public static Top10CidadesSivWinViewListInfo GetTop10CidadesSivWinViewListInfo(string filter, string contatoSelecionado)
		{
            return DataPortal.Fetch<Top10CidadesSivWinViewListInfo>(new FilterCriteria(filter, contatoSelecionado));
        }

		#endregion

		#region Data Access

		// called by server-side DataPortal
        private void DataPortal_Fetch(FilterCriteria criteria)
		{
            using (var cn = new SqlConnection(Database.Connection))
			{
				cn.Open();
                ExecuteFetch(cn, criteria);
			}
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // With filter F the text reads SELECT Municipio, Count(*) AS Qtde FROM the view WHERE
            // F GROUP BY Municipio ORDER BY Qtde Desc; rows with equal Qtde have no fixed order.
            var query =
                string.Format
                        (
                         "SELECT Municipio, Count(*) AS Qtde " +
                         "FROM RelatoriosSiv_SivWin_{0}_View " +
                            "{1} " +
                            "GROUP BY Municipio " +
                            "{2}",
                         criteria.ContatoSelecionado,
                         "WHERE " + criteria.Filter,
                         "ORDER BY Qtde Desc"
                        );

            using (SqlCommand command = cn.CreateCommand())
			{
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                using (var dr = new SafeDataReader(command.ExecuteReader()))
				{
					while (dr.Read())
					{
                        this.Add(new Top10CidadesSivWinChild(dr));
					}
				}
			}
		}
		#endregion
    }
}
