/*
 * Fetches rows of the RelatoriosSiv_SIVPP_ServicosVeiculos_View view into a read-only list of
 * ServicosPorVeiculoSIVPPViewChildInfo. GetPorPeriodoTipo is the only public entry point: it
 * appends an ordering to the caller's condition, and the private factory wraps the result in
 * criteria for the data portal. ExecuteFetch then places that text after WHERE in a SELECT *.
 */
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{
    public class ServicosPorVeiculoSIVPPViewListInfo : ReadOnlyListBase<ServicosPorVeiculoSIVPPViewListInfo, ServicosPorVeiculoSIVPPViewChildInfo>
	{
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                this.Filter = filter;
            }
        }

        #region Factory Methods

        private ServicosPorVeiculoSIVPPViewListInfo()
		{ 
		}

		private static ServicosPorVeiculoSIVPPViewListInfo GetServicosPorVeiculoSIVPPViewListInfo(string filter)
		{
            return (ServicosPorVeiculoSIVPPViewListInfo)DataPortal.Fetch<ServicosPorVeiculoSIVPPViewListInfo>(
				new FilterCriteria(filter));
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
        {
			// Lifts the read-only lock so Add works and mutes change events during the load. Both
			// are restored at the end.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
			{
				// The open is not wrapped, so a connection failure reaches the caller as the
				// original exception.
				cn.Open();
				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string sql = "SELECT * FROM RelatoriosSiv_SIVPP_ServicosVeiculos_View";
            
            if (criteria.Filter != string.Empty)
            {
                sql += " WHERE " + criteria.Filter;
            }

            using (SqlCommand cmd = cn.CreateCommand())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.CommandText = sql;

				using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
                        this.Add(ServicosPorVeiculoSIVPPViewChildInfo.NewServicosPorVeiculoSIVPPViewChildInfo(dr));
				}
			}
		}
        #endregion

        public static ServicosPorVeiculoSIVPPViewListInfo GetPorPeriodoTipo(string filtroSql)
        { 
            // filtroSql must be a bare condition without WHERE; for example, "Placa = 'X'" becomes
            // "... WHERE Placa = 'X' ORDER BY NumeroOrdemServico".
            return GetServicosPorVeiculoSIVPPViewListInfo(filtroSql + " ORDER BY NumeroOrdemServico");
        }
        
	}
}
