/*
 * Ranks neighbourhoods by record count from a SIVPP view. The list's static factory wraps the
 * filter and contatoSelecionado in a FilterCriteria and asks the CSLA DataPortal to fetch. The
 * DataPortal calls the private DataPortal_Fetch, which opens a connection and passes it to
 * ExecuteFetch. ExecuteFetch runs a grouped query and adds one Top10BairrosSivPPChild per row,
 * each reading Bairro and Qtde.
 */
using System;
using System.Data.SqlClient;
using SIVRelatorios.Library.DataAccess;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Top10
{
    public class Top10BairrosSivPPChild : ReadOnlyBase<Top10BairrosSivPPChild>
    {
        #region PropertiesOrAttributes

        private String _bairro = string.Empty;
        private Int32 _qtde;

        public String Bairro
        {
            get
            {
                return _bairro;
            }
        }
        public Int32 Qtde
        {
            get
            {
                return _qtde;
            }
        }
        #endregion

        #region IdentityValue

        protected override object GetIdValue()
        {
            // Children carry no identity value.
            return null;
        }

        #endregion

        #region Contructor

        /// <summary>
        /// Public so the list can build a child straight from the reader's current row; the row
        /// must have Bairro and Qtde columns.
        /// </summary>
        public Top10BairrosSivPPChild(Csla.Data.SafeDataReader dr)
        {
            _bairro = dr.GetString("Bairro");
            _qtde = dr.GetInt32("Qtde");
        }

        #endregion
    }

    public class Top10BairrosSivPPViewListInfo : System.Collections.Generic.List<Top10BairrosSivPPChild>
    {
        #region Critetia
        #region public Filter Criteria
        /// <summary>
        /// Marked serializable because the DataPortal may send criteria to a remote server.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string ContatoSelecionado = string.Empty;

            public FilterCriteria(String filter, string contatoSelecionado)
            {
                this.Filter = filter;
                this.ContatoSelecionado = contatoSelecionado;
            }
        }
        #endregion
        #endregion

        #region Factory Methods

        private Top10BairrosSivPPViewListInfo()
        { /* require use of factory methods */ }

        public static Top10BairrosSivPPViewListInfo GetTop10BairrosViewSivPPListInfo(string filter, string contatoSelecionado)
        {
            return Csla.DataPortal.Fetch<Top10BairrosSivPPViewListInfo>(
                new FilterCriteria(filter, contatoSelecionado));
        }

        /// <summary>
        /// The DataPortal invokes this by reflection, matching the criteria type. The using block
        /// closes the connection once ExecuteFetch has read every row.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String commandText = "SELECT Bairro, Count(*) AS Qtde FROM RelatoriosSiv_SIVPP_Top10{0}_View {1} GROUP BY Bairro {2}";
            // Both strings go into the SQL text as given. contatoSelecionado becomes part of the
            // view name, so "X" selects RelatoriosSiv_SIVPP_Top10X_View. The filter always follows
            // a fixed "WHERE ", so it must be a non-empty condition. All groups are returned,
            // largest first; the query itself keeps more than ten.
            commandText = String.Format(commandText, criteria.ContatoSelecionado,"WHERE " + criteria.Filter, "ORDER BY Qtde Desc");

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(new Top10BairrosSivPPChild(dr));
                    }
                }
            }
        }
        #endregion
    }
}
