/*
 * A list of ordinance totals with lookup by ordinance text, plus net and gross overall totals that
 * callers set. Instances are created only within the assembly, through the internal factory.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class TotalizadorPortariaList: List<TotalizadorPortariaChild>
    {

        #region [1. ATRIBUTOS DE CLASSE]
        /// <summary>
        /// A separate list returned by Itens; Contains and GetBy search the list's own elements,
        /// not this one.
        /// </summary>
        List<TotalizadorPortariaChild> _itens = new List<TotalizadorPortariaChild>();
        private decimal _valorTotal;
        private decimal _valorTotalBruto;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]
        public List<TotalizadorPortariaChild> Itens
        {
            get { return _itens; }
        }
        public decimal ValorTotal
        {
            get { return _valorTotal; }
            set { _valorTotal = value; }
        }

        public decimal ValorTotalBruto
        {
            get { return _valorTotalBruto; }
            set { _valorTotalBruto = value; }
        }
        #endregion [2. PROPRIEDADES DE LEITURA E ESCRITA]

        #region [3. CONSTRUTORES]
        private TotalizadorPortariaList()
        {
        }
        #endregion [3. CONSTRUTORES]

        #region [4. METODOS DE CLASSE]

        internal static TotalizadorPortariaList NewTotalizadorPortariaList()
        {
            return new TotalizadorPortariaList();
        }
        #endregion [4. METODOS DE CLASSE]

        #region [5. CAMPOS PUBLICOS]
        /// <summary>
        /// Overload matching Portaria with an ordinal, case-sensitive comparison and stopping at
        /// the first hit.
        /// </summary>
        public bool Contains(string portaria)
        {
            foreach (Library.FechamentoCaixaPorFormaPagamento.TotalizadorPortariaChild item in this)
            {
                if (item.Portaria.Equals(portaria))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first total whose Portaria matches exactly, or null when there is none.
        /// </summary>
        public TotalizadorPortariaChild GetBy(string portaria)
        {
            foreach (Library.FechamentoCaixaPorFormaPagamento.TotalizadorPortariaChild item in this)
            {
                if (item.Portaria.Equals(portaria))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion [5. CAMPOS PUBLICOS]
    }
}
