/*
 * A list of referrer totals with lookup by name, plus net and gross overall totals that callers
 * set. Only code in the same assembly can create one, through the internal factory.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    public class TotalizadorIndicacaoList : List<Library.FechamentoCaixaPorFormaPagamento.TotalizadorIndicacaoChild>
    {
        #region [1. ATRIBUTOS DE CLASSE]
        /// <summary>
        /// A separate list exposed as Itens. It does not hold the list's own elements, which are
        /// what Contains and GetBy search.
        /// </summary>
        List<Library.FechamentoCaixaPorFormaPagamento.TotalizadorIndicacaoChild> _itens = new List<TotalizadorIndicacaoChild>();
        private decimal _valorTotal;
        private decimal _valorTotalBruto;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]
        public List<Library.FechamentoCaixaPorFormaPagamento.TotalizadorIndicacaoChild> Itens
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
        private TotalizadorIndicacaoList()
        {
        }
        #endregion [3. CONSTRUTORES]

        #region [4. METODOS DE CLASSE]

        internal static TotalizadorIndicacaoList NewTotalizadorIndicacaoList()
        {
            return new TotalizadorIndicacaoList();
        }
        #endregion [4. METODOS DE CLASSE]

        #region [5. CAMPOS PUBLICOS]
        /// <summary>
        /// Overload taking a name rather than an item. Returns true for the first element whose
        /// Nome equals it under an ordinal, case-sensitive comparison, after a linear scan.
        /// </summary>
        public bool Contains(string nomeIndicador)
        {
            foreach (Library.FechamentoCaixaPorFormaPagamento.TotalizadorIndicacaoChild item in this)
            {
                if (item.Nome.Equals(nomeIndicador))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search returning the first element with that exact Nome, or null when none
        /// matches; callers check for null or call Contains first.
        /// </summary>
        public TotalizadorIndicacaoChild GetBy(string nomeIndicador)
        {
            foreach (Library.FechamentoCaixaPorFormaPagamento.TotalizadorIndicacaoChild item in this)
            {
                if (item.Nome.Equals(nomeIndicador))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion [5. CAMPOS PUBLICOS]
    }
}
