/*
 * Defines a summary of service orders for each combined key of CSV type, report type, project,
 * service and vehicle type, along with a list that holds these summaries. Outside code sets each
 * entry's total, rejected, approved and reinspection counts. SetPercentual then derives the
 * rejection and reinspection rates from those counts. The list looks entries up by exact key and
 * also carries overall totals that outside code sets.
 */
using System;
using System.Collections.Generic;
using Otimiza.Csla;
using Principal = PrincipalLibrary;
using PrincipalLibrary;
using SIV.Library;
using Otimiza.Core;

namespace SIVRelatorios.Library.OrdensServicoNaoConformidade
{
    /// <summary>
    /// A CSLA read-only object whose counters all have public setters. Its identity is the combined
    /// key string.
    /// </summary>
    [Serializable]
    public class TotalizadorTipoCSVLaudoProjetoChild : Csla.ReadOnlyBase<TotalizadorTipoCSVLaudoProjetoChild>
    {
        private string _tipoCsvTipoLaudoProjetoServicoTipoVeiculo = string.Empty;
        private int _quantidadeReprovadas = 0;
        private int _quantidade = 0;
        private decimal _percentual = 0;

        private int _quantidadeAprovadas = 0;
        private int _quantidadeReinspecoes = 0;
        private decimal _percetualReinspecoes = 0;

        public int QuantidadeReprovadas
        {
            get { return _quantidadeReprovadas; }
            set { _quantidadeReprovadas = value; }
        }

        public String TipoCsvTipoLaudoProjetoServicoTipoVeiculo
        {
            get { return _tipoCsvTipoLaudoProjetoServicoTipoVeiculo; }
            set { _tipoCsvTipoLaudoProjetoServicoTipoVeiculo = value; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        /// <summary>
        /// The rejection rate as text in the culture's percent format. PercentualDecimal gives the
        /// same value as a fraction.
        /// </summary>
        public String Percentual
        {
            get { return _percentual.ToString("P"); }
        }

        public decimal PercentualDecimal
        {
            get { return _percentual; }
        }

        /// <summary>
        /// Quantidade de veiculos com laudos finalizados durante o periodo, e aprovados.
        /// </summary>
        public int QuantidadeAprovadas
        {
            get { return _quantidadeAprovadas; }
            set { _quantidadeAprovadas = value; }
        }

        /// <summary>
        /// Quantidade de reinspeções realizadas.
        /// </summary>
        public int QuantidadeReinspecoes
        {
            get { return _quantidadeReinspecoes; }
            set { _quantidadeReinspecoes = value; }
        }

        public String PercetualReinspecoes
        {
            get { return _percetualReinspecoes.ToString("P"); }
        }

        public decimal PercetualReinspecoesDecimal
        {
            get { return _percetualReinspecoes; }
        }


        /// <summary>
        /// Stores the key and the starting rejected count. Quantidade and the reinspection count
        /// stay 0 until they are set.
        /// </summary>
        private TotalizadorTipoCSVLaudoProjetoChild(string tipoCsvTipoLaudoProjetoServicoTipoVeiculo, int qtdeReprovadas)
        {
            _tipoCsvTipoLaudoProjetoServicoTipoVeiculo = tipoCsvTipoLaudoProjetoServicoTipoVeiculo;
            _quantidadeReprovadas += qtdeReprovadas;
            _quantidadeAprovadas = _quantidadeAprovadas;
        }

        public static TotalizadorTipoCSVLaudoProjetoChild NewTotalizadorTipoCSvChild(string tipoCsvTipoLaudoProjetoServicoTipoVeiculo, int qtdeReprovadas)
        {
            return new TotalizadorTipoCSVLaudoProjetoChild(tipoCsvTipoLaudoProjetoServicoTipoVeiculo, qtdeReprovadas);
        }

        /// <summary>
        /// Uses counts already set on the object, so Quantidade, QuantidadeReprovadas and
        /// QuantidadeReinspecoes must be assigned before calling it. For example, 40 orders, 10
        /// rejected and 4 reinspections give 0.25 and 0.4. A zero divisor skips that rate, and any
        /// exception is caught and ignored.
        /// </summary>
        public void SetPercentual()
        {
            try
            {
                if (_quantidade != 0)
                {
                    _percentual = (decimal)_quantidadeReprovadas / (decimal)_quantidade;
                }

                if (_quantidadeReprovadas != 0)
                {
                    _percetualReinspecoes = (decimal)_quantidadeReinspecoes / (decimal)_quantidadeReprovadas;
                }
                
            }
            catch
            {

            }
        }

        /// <summary>
        /// The combined key is the CSLA identity, so two entries with equal keys count as the same
        /// object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _tipoCsvTipoLaudoProjetoServicoTipoVeiculo;
        }
    }

    /// <summary>
    /// Entries keyed by the combined text, plus overall totals for open, rejected, approved and
    /// reinspected orders that outside code sets.
    /// </summary>
    [Serializable]
    public class TotalizadorTipoCSVLaudoProjetoList : List<TotalizadorTipoCSVLaudoProjetoChild>
    {
        private List<TotalizadorTipoCSVLaudoProjetoChild> _itens = new List<TotalizadorTipoCSVLaudoProjetoChild>();

        private int _quantidadeTotalAbertos = 0;
        private int _quantidadeTotalReprovados = 0;
        private int _quantidadeTotalAprovados = 0;
        private int _quantidadeTotalReinspecoes = 0;

        public List<TotalizadorTipoCSVLaudoProjetoChild> Itens
        {
            get { return _itens; }
        }

        public int QuantidadeTotalAbertos
        {
            get { return _quantidadeTotalAbertos; }
            set { _quantidadeTotalAbertos = value; }
        }

        public int QuantidadeTotalReprovados
        {
            get { return _quantidadeTotalReprovados; }
            set { _quantidadeTotalReprovados = value;  }
        }

        public int QuantidadeTotalAprovados
        {
            get { return _quantidadeTotalAprovados; }
            set  { _quantidadeTotalAprovados = value; }
        }

        public int QuantidadeTotalReinspecoes
        {
            get { return _quantidadeTotalReinspecoes; }
            set { _quantidadeTotalReinspecoes = value; }
        }

        private TotalizadorTipoCSVLaudoProjetoList()
        {

        }

        internal static TotalizadorTipoCSVLaudoProjetoList NewTotalizadorTipoCSVLaudoProjetoList()
        {
            return new TotalizadorTipoCSVLaudoProjetoList();
        }

        /// <summary>
        /// A linear scan with ordinal string equality that returns the first entry with this key,
        /// or null when none matches.
        /// </summary>
        public TotalizadorTipoCSVLaudoProjetoChild GetBy(string tipoCsvTipoLaudoProjetoServicoTipoVeiculo)
        {
            foreach (TotalizadorTipoCSVLaudoProjetoChild naoConformidadeDescricaoAdicional in this)
            {
                if (naoConformidadeDescricaoAdicional.TipoCsvTipoLaudoProjetoServicoTipoVeiculo == tipoCsvTipoLaudoProjetoServicoTipoVeiculo)
                {
                    return naoConformidadeDescricaoAdicional;
                }
            }
            return null;
        }

    }
}
