/*
 * A list of TotalizadorNaoConformidadeChild entries, created only through the internal factory,
 * with a lookup by service number.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.ServicosItensNaoConformidade
{
    [Serializable]
    public class TotalizadorNaoConformidadeList:List<TotalizadorNaoConformidadeChild>
    {
        #region Atributos

        private List<TotalizadorNaoConformidadeChild> _itens = new List<TotalizadorNaoConformidadeChild>();

        #endregion

        #region Propriedades

        /// <summary>
        /// Itens is a separate list kept in a field, not the elements of this list itself. GetBy
        /// and the inherited List members work on the list's own elements.
        /// </summary>
        public List<TotalizadorNaoConformidadeChild> Itens { get { return _itens; } }

        #endregion
      
        #region Construtores

        private TotalizadorNaoConformidadeList()
        { }

        internal static TotalizadorNaoConformidadeList NewTotalizadorNaoConformidadeList()
        {
            return new TotalizadorNaoConformidadeList();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Obtém Item por Servico
        /// </summary>
        /// <param name="servicoNumero"></param>
        /// <returns></returns>
        public TotalizadorNaoConformidadeChild GetBy(string servicoNumero)
        {
            // Linear search that returns the first entry whose ServicoNumero matches exactly
            // (ordinal, case-sensitive), or null when none matches.
            foreach (var b in this)
            {
                if (b.ServicoNumero == servicoNumero)
                {
                    return b;
                }
            }
            return null;
        }
        #endregion

    }
}
