/*
 * Reads the RelatoriosSivWinViewServicosPorVeiculo view and folds its rows into one child per
 * ServicoNumero, in the order each number first appears. The static factory sends a FilterCriteria
 * through the DataPortal to DataPortal_Fetch. DataPortal_Fetch unlocks the list and opens the
 * connection, and ExecuteFetch does the grouping.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Data;
using System.Collections.Generic;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{
  public class ServicosPorVeiculoViewListInfo : ReadOnlyListBase<ServicosPorVeiculoViewListInfo, ServicosPorVeiculoViewChildInfo>
  {
    private ServicosPorVeiculoViewListInfo() 
    { 
      //Prevent direct creation
    }

    public static ServicosPorVeiculoViewListInfo GetServicosPorVeiculoViewListInfo(string filter)
    {
      return DataPortal.Fetch<ServicosPorVeiculoViewListInfo>(new FilterCriteria(filter));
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
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;

        string sql = "SELECT * FROM RelatoriosSivWinViewServicosPorVeiculo";
        if (criteria.Filter != string.Empty)
        {
          sql += " WHERE " + criteria.Filter;
        }
        
        cm.CommandText = sql;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // Records each service number seen so far.
          List<int> listaServico = new List<int>();
          while (dr.Read())
          {
            int numeroServico = dr.GetInt32("ServicoNumero");
            int situacaoVeiculo = dr.GetByte("SituacaoVeiculo");

              if (!listaServico.Contains(numeroServico))
              {
                listaServico.Add(numeroServico);
              }

              // Only the entry equal to the current row's number passes the check below, so the
              // body runs once per row.
              foreach (int servico in listaServico)
              {
                if (numeroServico == servico)
                {
                  // int.MaxValue means no child exists yet for this number. The scan keeps the
                  // last index whose ServicoNumero matches.
                  int indice = int.MaxValue;
                  for (int i = 0; i < this.Count; i++)
                  {
                    if (this[i].ServicoNumero == numeroServico)
                    {
                      indice = i;
                    }
                  }


                  if (indice == int.MaxValue)
                  {
                    // A new child files this first row of the service into ListaRNC or ListaLaudo
                    // itself.
                    Add(ServicosPorVeiculoViewChildInfo.NewServicosPorVeiculoViewChildInfo(dr, servico));
                  }
                  else if (servico.Equals(numeroServico))
                    {
                      // Later rows go to the existing child: SituacaoVeiculo 2 goes to ListaRNC
                      // and anything else to ListaLaudo. For rows (10,2), (10,1), (11,1), child 10
                      // ends with one RNC and one Laudo, and child 11 ends with one Laudo.
                      if (situacaoVeiculo.Equals(2))
                      {
                        this[indice].ListaRNC.Add(RNC.NewRNC(dr));
                      }
                      else
                      {
                        this[indice].ListaLaudo.Add(Laudo.NewLaudo(dr));
                      }
                    }
                  }
                }
              }
            }
          }
        }
      
      #endregion
    }
  }
