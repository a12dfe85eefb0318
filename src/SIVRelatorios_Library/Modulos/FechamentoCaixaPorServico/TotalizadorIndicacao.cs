/*
 * Accumulates, per Nome, a count, gross and net captured values and each entry's share of a total.
 * Child entries are created by a static factory and then updated through setters.
 * TotalizadorIndicacaoList locates an existing entry by name so a new row can add to it instead of
 * creating a second entry. SetPercentual stores a ratio once, so it must run after ValorCaptacao
 * is final.
 */
using System;
using System.Collections.Generic;
using SIVPP.Library.Principal.Cliente;
using SIV.Library.Tabelas;
using SIV.Library.Extensions;

namespace SIVRelatorios.Library.FechamentoCaixaPorServico
{

    [Serializable]
    public class TotalizadorIndicacaoChild
    {
        #region Propriedades

        private const string FORMATAR_MOEDA = "{0:C}";

        private string _nome = string.Empty;
        /// <summary>
        /// Begins at 1 and the constructor adds the passed quantity, so 2 gives 3.
        /// </summary>
        private int _quantidade = 1;

        private decimal _valorCaptacao;
        private decimal _valorCaptacaoLiquido;
        private decimal _percentualServico;

        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }
        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }
        public decimal ValorCaptacao
        {
            get { return _valorCaptacao; }
            set { _valorCaptacao = value; }
        }
        public decimal ValorCaptacaoLiquido
        {
            get { return _valorCaptacaoLiquido; }
            set { _valorCaptacaoLiquido = value; }
        }
        public string ValorCaptacaoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorCaptacao); }
        }
        public string ValorCaptacaoLiquidoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorCaptacaoLiquido); }
        }
        public string PercentualServico
        {
            // Formatted as a percentage in the current culture, so a stored 0.25 shows as 25
            // percent.
            get { return _percentualServico.ToString("P"); }
        }
        public decimal Percentual
        {
            get { return _percentualServico; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// The captured values start at zero, so += on them equals assignment. The quantity ends at
        /// 1 plus quantidade.
        /// </summary>
        private TotalizadorIndicacaoChild(string nome, int quantidade, decimal valorCaptacao, decimal valorCaptacaoLiquido)
        {
            _nome = nome;
            _quantidade += quantidade;
            _valorCaptacao += valorCaptacao;
            _valorCaptacaoLiquido += valorCaptacaoLiquido;
        }

        public void SetPercentual(decimal valorTotal)
        {
            try
            {
                // Ratio of gross captured value to the given total: 30 over 120 stores 0.25. A
                // zero divisor throws inside the try and is ignored, keeping the old value.
                _percentualServico = _valorCaptacao / valorTotal;
            }
            catch
            {
                //ignore  
            }
        }

        public static TotalizadorIndicacaoChild NewTotalizadorIndicacaoChild(string nome, int quantidade, decimal valorCaptacao, decimal valorCaptacaoLiquido)
        {
            return new TotalizadorIndicacaoChild(nome, quantidade, valorCaptacao, valorCaptacaoLiquido);
        }

        #endregion
    }

    public class TotalizadorIndicacaoList : List<TotalizadorIndicacaoChild>
    {
        #region Atributos
        /// <summary>
        /// Not read by the search methods below, which iterate the list's own elements.
        /// </summary>
        private List<TotalizadorIndicacaoChild> _itens = new List<TotalizadorIndicacaoChild>();

        private decimal _valorTotal;
        private decimal _valorTotalLiquido;

        #endregion

        #region Propriedades
        public List<TotalizadorIndicacaoChild> Itens
        {
            get { return _itens; }
        }
        /// <summary>
        /// Set by the caller; this class never computes it from the children.
        /// </summary>
        public decimal ValorTotal
        {
            get { return _valorTotal; }
            set { _valorTotal = value; }
        }
        public decimal ValorTotalLiquido
        {
            get { return _valorTotalLiquido; }
            set { _valorTotalLiquido = value; }
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Only the internal factory can create lists.
        /// </summary>
        private TotalizadorIndicacaoList()
        {


        }
        #endregion

        #region Factorys

        internal static TotalizadorIndicacaoList NewTotalizadorIndicacaoList()
        {
            return new TotalizadorIndicacaoList();
        }


        #endregion

        /// <summary>
        /// Exact, case-sensitive comparison on Nome, scanning elements in order until one matches.
        /// </summary>
        public bool Contains(string nomeIndicador)
        {
            foreach (var iChild in this)
            {
                if (iChild.Nome.Equals(nomeIndicador))
                    return true;

            }

            return false;
        }

        /// <summary>
        /// First entry whose Nome equals the argument, or null if none does.
        /// </summary>
        public TotalizadorIndicacaoChild GetBy(string nomeIndicador)
        {
            foreach (var iChild in this)
            {
                if (iChild.Nome.Equals(nomeIndicador))
                    return iChild;
            }

            return null;
        }
    }
}
