/*
 * A list of payment-form totals with lookup by form name, plus net and gross overall totals that
 * callers set. Instances are created only inside the assembly, through the internal factory.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class TotalizadorPagamentoList : List<TotalizadorPagamentoChild>
    {
        #region [1. ATRIBUTOS DE CLASSE]
        /// <summary>
        /// A separate list returned by Itens; Contains and GetBy search the list's own elements
        /// instead.
        /// </summary>
        List<TotalizadorPagamentoChild> _itens = new List<TotalizadorPagamentoChild>();
        private decimal _valorTotal;
        private decimal _valorTotalBruto;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]
        public List<TotalizadorPagamentoChild> Itens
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
        private TotalizadorPagamentoList()
        {
        }
        #endregion [3. CONSTRUTORES]

        #region [4. METODOS DE CLASSE]
        internal static TotalizadorPagamentoList NewTotalizadorPagamentoList()
        {
            return new TotalizadorPagamentoList();
        }
        #endregion [4. METODOS DE CLASSE]

        #region [5. CAMPOS PUBLICOS]

        /// <summary>
        /// Name-based overload using an ordinal, case-sensitive match on FormaPagamento, so
        /// 'Dinheiro' and 'DINHEIRO' would be different entries.
        /// </summary>
        public bool Contains(string formaPagamento)
        {
            foreach (Library.FechamentoCaixaPorFormaPagamento.TotalizadorPagamentoChild item in this)
            {
                if (item.FormaPagamento.Equals(formaPagamento))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first matching total, or null when no form name matches.
        /// </summary>
        public TotalizadorPagamentoChild GetBy(string formaPagamento)
        {
            foreach (Library.FechamentoCaixaPorFormaPagamento.TotalizadorPagamentoChild item in this)
            {
                if (item.FormaPagamento.Equals(formaPagamento))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion [5. CAMPOS PUBLICOS]
    }
}
