/*
 * Defines a per-inspector summary of service orders and a list that holds these summaries with
 * overall totals. Each summary counts rejected orders and reinspections for one inspector.
 * SetPercentual takes that inspector's total orders and turns the counts into a rejection rate and
 * a reinspection rate. The list finds summaries by exact inspector name, and its total properties
 * are filled by outside code.
 */
using System;
using System.Collections.Generic;
using Csla;
using Principal = PrincipalLibrary;
using PrincipalLibrary;

namespace SIVRelatorios.Library.OrdensServicoNaoConformidade
{
    /// <summary>
    /// Per-inspector counters. Quantidade is overwritten each time SetPercentual runs.
    /// </summary>
    [Serializable]
    public class TotalizadorOSNaoConformidadePorInspetorChild
    {
        private string _nomeInspetor = string.Empty;
        private int _quantidade = 0;
        private int _quantidadeReprovadas = 0;
        private decimal _percentual = 0;

        private int _quantidadeReinspecoes = 0;
        private decimal _percentualReinspecoes = 0;


        public string NomeInspetor
        {
            get { return _nomeInspetor; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        public int QuantidadeReprovadas
        {
            get { return _quantidadeReprovadas; }
            set { _quantidadeReprovadas = value; }
        }

        public decimal Percentual
        {
            get { return _percentual; }
        }

        public String PercentualString
        {
            get { return _percentual.ToString("P"); }
        }

        public int QuantidadeReinspecoes
        {
            get { return _quantidadeReinspecoes; }
            set { _quantidadeReinspecoes = value; }
        }


        public decimal PercentualReinspecao
        {
            get { return _percentualReinspecoes; }
        }

        public String PercentualReinspecaoString
        {
            get { return _percentualReinspecoes.ToString("P"); }
        }

        /// <summary>
        /// Unlike the other totalizers, the value given here goes into the rejected count, which
        /// starts at 0, and Quantidade stays 0 until SetPercentual.
        /// </summary>
        private TotalizadorOSNaoConformidadePorInspetorChild(string nomeInspetor, int quantidade)
        {
            _nomeInspetor = nomeInspetor;
            _quantidadeReprovadas += quantidade;
        }

        public static TotalizadorOSNaoConformidadePorInspetorChild NewTotalizadorNaoConformidadePorInspetorChild(string nomeInspetor, int quantidade)
        {
            return new TotalizadorOSNaoConformidadePorInspetorChild(nomeInspetor, quantidade);
        }

        /// <summary>
        /// Stores the argument as Quantidade, then computes rejected/total and
        /// reinspections/rejected. For example, 20 orders, 5 rejected and 2 reinspections give 0.25
        /// and 0.4. A zero divisor skips that rate, and any exception is caught and ignored, so the
        /// earlier rates remain.
        /// </summary>
        public void SetPercentual(int quantidadeTotalInspetor)
        {
            try
            {
                _quantidade = quantidadeTotalInspetor;

                if (_quantidade != 0)
                {
                    _percentual = (decimal)_quantidadeReprovadas / (decimal)_quantidade;
                }

                if (_quantidadeReprovadas != 0)
                {
                    _percentualReinspecoes = (decimal)_quantidadeReinspecoes / (decimal)_quantidadeReprovadas;
                }
                 
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// A list of inspector summaries with totals for open, rejected and reinspected orders. Those
    /// totals are set from outside and are not derived from the entries.
    /// </summary>
    public class TotalizadorOSNaoConformidadePorInspetorList : List<TotalizadorOSNaoConformidadePorInspetorChild>
    {
        private List<TotalizadorOSNaoConformidadePorInspetorChild> _itens = new List<TotalizadorOSNaoConformidadePorInspetorChild>();

        private int _quantidadeTotalAbertos = 0;
        private int _quantidadeTotalReprovados = 0;
        private int _quantidadeTotalReinspecoes = 0;

        

        public List<TotalizadorOSNaoConformidadePorInspetorChild> Itens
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
            set { _quantidadeTotalReprovados = value; }
        }

        public int QuantidadeTotalReinspecoes
        {
            get { return _quantidadeTotalReinspecoes; }
            set { _quantidadeTotalReinspecoes = value; }
        }



        private TotalizadorOSNaoConformidadePorInspetorList()
        {

        }

        internal static TotalizadorOSNaoConformidadePorInspetorList NewTotalizadorNaoConformidadePorInspetorList()
        {
            return new TotalizadorOSNaoConformidadePorInspetorList();
        }

        /// <summary>
        /// A linear scan that returns true at the first summary whose name equals nomeInspetor
        /// exactly, case included.
        /// </summary>
        public bool Contains(string nomeInspetor)
        {
            foreach (TotalizadorOSNaoConformidadePorInspetorChild naoConformidadePorInspetor in this)
            {
                if (naoConformidadePorInspetor.NomeInspetor.Equals(nomeInspetor))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first summary with exactly this inspector name, or null when none matches.
        /// Callers use null to decide when to create a new entry.
        /// </summary>
        public TotalizadorOSNaoConformidadePorInspetorChild GetBy(string nomeInspetor)
        {
            foreach (TotalizadorOSNaoConformidadePorInspetorChild naoConformidadePorInspetor in this)
            {
                if (naoConformidadePorInspetor.NomeInspetor.Equals(nomeInspetor))
                {
                    return naoConformidadePorInspetor;
                }
            }
            return null;
        }

    }
}
