/*
 * Groups the rows of one service under its ServicoNumero in two lists. Rows whose SituacaoVeiculo
 * is 2 become RNC entries, and all other rows become Laudo entries. The constructor files the
 * current row, and ServicosPorVeiculoViewListInfo adds later rows of the same service straight to
 * ListaRNC or ListaLaudo.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Data;
using System.Collections.Generic;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{
  public class ServicosPorVeiculoViewChildInfo 
  {
    private int _servicoNumero;
    private byte _situacaoVeiculo;
    private List<RNC> _listaRNC = new List<RNC>();
    private List<Laudo> _listaLaudo = new List<Laudo>();

    public int ServicoNumero
    {
      get 
      {
        return _servicoNumero;
      }
    }

    public List<RNC> ListaRNC
    {
      get
      {
        return _listaRNC;
      }
    }

    public List<Laudo> ListaLaudo
    {
      get
      {
        return _listaLaudo;
      }
    }

    public static ServicosPorVeiculoViewChildInfo NewServicosPorVeiculoViewChildInfo(SafeDataReader dr, int servicoNumero)
    {
      return new ServicosPorVeiculoViewChildInfo(dr, servicoNumero);
    }

    private ServicosPorVeiculoViewChildInfo(SafeDataReader dr, int servicoNumero) 
    {
      _servicoNumero = servicoNumero;
      FecthObject(dr);
    }

    private void FecthObject(SafeDataReader dr)
    {
      int numeroServico = dr.GetInt32("ServicoNumero");
      _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");

      // A row whose ServicoNumero differs from the given number is not filed, so both lists stay
      // empty.
      if (numeroServico.Equals(_servicoNumero))
      {
        if (_situacaoVeiculo.Equals((byte)2))
        {
          _listaRNC.Add(RNC.NewRNC(dr));
        }
        else
        {
          _listaLaudo.Add(Laudo.NewLaudo(dr));
        }
      }
    }
  }
}
