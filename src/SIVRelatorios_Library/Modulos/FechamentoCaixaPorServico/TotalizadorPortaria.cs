/*
 * Accumulates, per portaria text, a count, gross and net service values, an average value and a
 * share of a total. Entries are made by a static factory and updated through setters.
 * TotalizadorPortariaList looks up an entry by its exact portaria text so amounts can be added to
 * it. The average is recomputed on each read from the current value and count, while the
 * percentage is stored by SetPercentual and must be refreshed after values change.
 */
using System;
using System.Collections.Generic;


namespace SIVRelatorios.Library.FechamentoCaixaPorServico
{

    [Serializable]
    public class TotalizadorPortariaChild

    {
        #region Propriedades

        private const string FORMATAR_MOEDA = "{0:C}";

        private string _portaria = string.Empty;
        /// <summary>
        /// Initial 1 plus the constructor's quantity argument, so a quantity of 2 gives 3.
        /// </summary>
        private int _quantidade = 1;

        private decimal _valorServico;
        private decimal _valorServicoLiquido;
        private decimal _percentualServico;

        public string Portaria
        {
            get { return _portaria; }
            set { _portaria = value; }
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
        public decimal ValorMedioServico
        {
            // Gross value per unit: 300 over 3 gives 100. A zero count returns zero instead of
            // dividing.
            get { return (_quantidade != 0) ? _valorServico / (decimal)_quantidade : decimal.Zero; }
        }
        public string ValorMedioServicoString
        {
            // With a zero count this returns the plain text "0", not a currency string.
            get { return (_quantidade != 0) ? string.Format(FORMATAR_MOEDA, ValorMedioServico) : "0"; }
        }
        public string PercentualServico
        {
            // Percentage format in the current culture; 0.25 reads as 25 percent.
            get { return _percentualServico.ToString("P"); }
        }
        public decimal Percentual
        {
            get { return _percentualServico; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Money fields begin at zero, so += simply sets them. The quantity becomes 1 plus
        /// quantidade.
        /// </summary>
        private TotalizadorPortariaChild(string portaria, int quantidade, decimal valorServico, decimal valorServicoLiquido)
        {
            _portaria = portaria;
            _quantidade += quantidade;
            _valorServico += valorServico;
            _valorServicoLiquido += valorServicoLiquido;
        }

        public void SetPercentual(decimal valorTotal)
        {
            try
            {
                // Gross value over the given total: 75 over 300 stores 0.25. A zero total throws,
                // and the catch keeps the prior value, so the percentage reads zero if it was
                // never set.
                _percentualServico = _valorServico / valorTotal;
            }
            catch
            {
                //ignore  
            }
        }

        public static TotalizadorPortariaChild NewTotalizadorPortariaChild(string portaria, int quantidade, decimal valorServico, decimal valorServicoLiquido)
        {
            return new TotalizadorPortariaChild(portaria, quantidade, valorServico, valorServicoLiquido);
        }
        #endregion
    }

    [Serializable]
    public class TotalizadorPortariaList : List<TotalizadorPortariaChild>
    {

        #region Atributos
        /// <summary>
        /// Independent of the list's own elements, which are what Contains and GetBy scan.
        /// </summary>
        private List<TotalizadorPortariaChild> _itens = new List<TotalizadorPortariaChild>();

        private decimal _valorTotal;
        private decimal _valorTotalLiquido;

        #endregion

        #region Propriedades
        public List<TotalizadorPortariaChild> Itens
        {
            get { return _itens; }
        }
        /// <summary>
        /// Set by the caller; no member here totals the children.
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
        /// Private; lists are obtained through NewTotalizadorPortariaList from within the assembly.
        /// </summary>
        private TotalizadorPortariaList()
        {


        }
        #endregion 

        #region Factorys

        internal static TotalizadorPortariaList NewTotalizadorPortariaList()
        {
            return new TotalizadorPortariaList();
        }


        #endregion

        /// <summary>
        /// Case-sensitive exact match on the portaria text, checked element by element.
        /// </summary>
        public bool Contains(string portaria)
        {
            foreach (var iChild in this)
            {
                if (iChild.Portaria.Equals(portaria))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first entry whose portaria equals the argument, or null when there is none.
        /// </summary>
        public TotalizadorPortariaChild GetBy(string portaria)
        {
            foreach (var iChild in this)
            {
                if (iChild.Portaria.Equals(portaria))
                    return iChild;
            }

            return null;
        }
    }
}
