/*
 * Accumulates, per attendant name, a count, gross and net service values and each attendant's
 * share of a total. TotalizadorAtendenteChild objects come from a static factory and are then
 * updated through their setters. TotalizadorAtendenteList finds an existing entry by name so
 * further amounts can be added to it. The percentage is stored rather than computed on read, so
 * SetPercentual has to run after ValorServico holds its final value.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.FechamentoCaixaPorServico
{

    public class TotalizadorAtendenteChild

    {
        #region Propriedades

        private const string FORMATAR_MOEDA = "{0:C}";

        private string _atendente = string.Empty;
        /// <summary>
        /// Starts at 1 and the constructor adds the passed quantity to it, so a quantity of 0
        /// yields 1 and a quantity of 1 yields 2.
        /// </summary>
        private int _quantidade = 1;

        private decimal _valorServico;
        private decimal _valorServicoLiquido;
        private decimal _percentualServico;

        public string Atendente
        {
            get { return _atendente; }
            set { _atendente = value; }
        }
        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }
        public decimal ValorServico
        {
            get { return _valorServico; }
            set { _valorServico = value; }
        }
        public string ValorServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorServico); }
        }
        public decimal ValorServicoLiquido
        {
            get { return _valorServicoLiquido; }
            set { _valorServicoLiquido = value; }
        }
        public string ValorServicoLiquidoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorServicoLiquido); }
        }
        public string PercentualServico
        {
            // The P format multiplies by 100 in the current culture's layout, so a stored 0.25 is
            // shown as 25 percent.
            get { return _percentualServico.ToString("P"); }
        }
        public decimal Percentual
        {
            get { return _percentualServico; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// The money fields start at zero, so += here acts as plain assignment; only the quantity
        /// keeps its initial 1 on top of the argument.
        /// </summary>
        private TotalizadorAtendenteChild(string atendente, int quantidade, decimal valorServico, decimal valorServicoLiquido)
        {
            _atendente = atendente;
            _quantidade += quantidade;
            _valorServico += valorServico;
            _valorServicoLiquido += valorServicoLiquido;
        }

        public void SetPercentual(decimal valorTotal)
        {
            try
            {
                // Share of the gross value: 50 over a total of 200 stores 0.25. A zero total makes
                // decimal division throw DivideByZeroException, which is swallowed, leaving the
                // previous percentage, or zero if it was never set.
                _percentualServico = _valorServico / valorTotal;
            }
            catch
            {
                //ignore  
            }
        }

        public static TotalizadorAtendenteChild NewTotalizadorAtendenteChild(string atendente, int quantidade, decimal valorServico, decimal valorServicoLiquido)
        {
            return new TotalizadorAtendenteChild(atendente, quantidade, valorServico, valorServicoLiquido);
        }
        #endregion
    }

    [Serializable]
    public class TotalizadorAtendenteList : List<TotalizadorAtendenteChild>
    {

        #region Atributos
        /// <summary>
        /// Separate from the list's own elements. Contains and GetBy search the list itself, not
        /// this collection.
        /// </summary>
        private List<TotalizadorAtendenteChild> _itens = new List<TotalizadorAtendenteChild>();

        private decimal _valorTotal;
        private decimal _valorTotalLiquido;

        #endregion

        #region Propriedades
        public List<TotalizadorAtendenteChild> Itens
        {
            get { return _itens; }
        }
        /// <summary>
        /// Stored for the caller; no member here sums the children into it.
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
        /// Private, so instances come only from the internal factory, that is, from within this
        /// assembly.
        /// </summary>
        private TotalizadorAtendenteList()
        {


        }
        #endregion 

        #region Factorys

        internal static TotalizadorAtendenteList NewTotalizadorAtendenteList()
        {
            return new TotalizadorAtendenteList();
        }


        #endregion

        /// <summary>
        /// Linear, case-sensitive match on the attendant name. It sits beside List.Contains as an
        /// overload taking a string key.
        /// </summary>
        public bool Contains(string atendente)
        {
            foreach (var iChild in this)
            {
                if (iChild.Atendente.Equals(atendente))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first entry with exactly this name, or null when none matches, so the result
        /// must be checked before use.
        /// </summary>
        public TotalizadorAtendenteChild GetBy(string atendente)
        {
            foreach (var iChild in this)
            {
                if (iChild.Atendente.Equals(atendente))
                    return iChild;
            }

            return null;
        }
    }
}
