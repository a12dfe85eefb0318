/*
 * Loads the rows of the RelatoriosSiv_SivWin_ServicosPorVeiculo_View view into a read-only CSLA
 * list, one child per row. GetPorPeriodoTipo builds the WHERE text and passes it through the
 * DataPortal to DataPortal_Fetch. DataPortal_Fetch unlocks the list and opens the connection, and
 * ExecuteFetch runs the query and adds the rows.
 */
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Data;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{
  public class ServicosPorVeiculoSivWinViewListInfo : ReadOnlyListBase<ServicosPorVeiculoSivWinViewListInfo, ServicosPorVeiculoSivWinViewChildInfo>
  {
    private ServicosPorVeiculoSivWinViewListInfo() 
    { 
      //Prevent direct creation
    }
    
    static ServicosPorVeiculoSivWinViewListInfo GetServicosPorVeiculoSivWinViewListInfo(string filter)
    {
      return DataPortal.Fetch<ServicosPorVeiculoSivWinViewListInfo>(new FilterCriteria(filter));
    }

    #region Data Access Portal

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
      // Add only works while the list is unlocked, and change events are switched off during
      // loading. Both settings are restored once the rows are in.
      this.RaiseListChangedEvents = false;
      IsReadOnly = false;

      using (SqlConnection cn = new SqlConnection(Database.Connection))
      {
        cn.Open();
        ExecuteFetch(cn, criteria);
      }

      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string sql = "SELECT * FROM RelatoriosSiv_SivWin_ServicosPorVeiculo_View";
      // Any non-empty filter text is appended after WHERE exactly as given, so it can also carry
      // an ORDER BY tail.
      if (criteria.Filter != string.Empty)
      {
        sql += " WHERE " + criteria.Filter;
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sql;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(ServicosPorVeiculoSivWinViewChildInfo.NewServicosPorVeiculoViewChildInfo(dr));
          }
        }
      }
    }


    #endregion
    public static ServicosPorVeiculoSivWinViewListInfo GetPorPeriodoTipo(string filtro)
    {
      // "1=1" keeps the WHERE valid when no filter is given. An empty filtro yields "WHERE 1=1
      // ORDER BY ServicoNumero" instead of "WHERE  ORDER BY ServicoNumero".
      return GetServicosPorVeiculoSivWinViewListInfo(string.Format("{0}  ORDER BY ServicoNumero", string.IsNullOrEmpty(filtro) ? "1=1" : filtro));
    }
  }
}
