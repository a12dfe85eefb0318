/*
 * Counts rows per name in an SIVPP view chosen by contact and returns them as
 * Top10ContatosSivPPChild items, highest count first. The factory packs the filter and contact
 * into FilterCriteria and calls DataPortal.Fetch. DataPortal_Fetch opens a connection, and
 * ExecuteFetch runs the grouped query and builds each child from its name and count. The list is a
 * plain generic List with no read-only lock, and the query sets no row limit.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Top10
{
	/// <summary>
	/// Top10ContatosSivPPViewListInfo (read only list).<br/>
	/// This is a generated <see cref="Top10ContatosSivPPViewListInfo"/> business object.
	/// </summary>
	public class Top10ContatosSivPPViewListInfo : System.Collections.Generic.List<Top10ContatosSivPPChild>
	{
		#region Constructor

        private Top10ContatosSivPPViewListInfo() { /* Require use of factory method */ }

		#endregion

        #region FilterCriteria

        /// <summary>
        /// Serializable so the data portal can send the criteria to a remote server.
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
        /// contatoSelecionado is joined directly after Top10 in the view name, with no separator: a
        /// value X gives RelatoriosSiv_SIVPP_Top10X_View. A non-empty filter is needed because
        /// WHERE is always prepended.
        /// </summary>
        public static Top10ContatosSivPPViewListInfo GetTop10ContatosSivPPViewListInfo(string filter, string contatoSelecionado)
		{
            return DataPortal.Fetch<Top10ContatosSivPPViewListInfo>(new FilterCriteria(filter, contatoSelecionado));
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
            // Groups by Nome_RazaoSocial and sorts by the count alias in descending order; rows
            // with equal counts have no fixed order.
            var query =
                string.Format
                        (
                         "SELECT Nome_RazaoSocial, Count(*) AS Qtde " +
                         "FROM RelatoriosSiv_SIVPP_Top10{0}_View " +
                            "{1} " +
                            "GROUP BY Nome_RazaoSocial " +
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
                        this.Add(new Top10ContatosSivPPChild(dr));
					}
				}
			}
		}
		#endregion
    }


    #region Child Object

    /// <summary>
    /// Top10ContatosSivPPChild (read only object).<br/>
    /// </summary>
    public class Top10ContatosSivPPChild : ReadOnlyBase<Top10ContatosSivPPChild>
    {
        #region Propriedades

        /// <summary>
        /// Number of view rows in this name's group. COUNT(*) yields an int, which GetInt32 reads
        /// directly.
        /// </summary>
        private int _qtde;
        public int Qtde { get { return _qtde; } }

        public string Nome_RazaoSocial { get { return _nome_RazaoSocial; } }
        #endregion

        #region Key prop

        /// <summary>
        /// GROUP BY makes each name appear once per result, so this identity is unique within one
        /// list; a null name arrives as string.Empty.
        /// </summary>
        protected override object GetIdValue() { return _nome_RazaoSocial; }

        #endregion

        #region Field Declarations

        private string _nome_RazaoSocial = string.Empty;

        #endregion

        #region  Constructors

        /// <summary>
        /// Public so the list can build it from the current row. It reads only the two columns the
        /// grouped query selects.
        /// </summary>
        public Top10ContatosSivPPChild(SafeDataReader dr)
        {
            _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
            _qtde = dr.GetInt32("Qtde");
        }

        #endregion
    }

    #endregion
}
