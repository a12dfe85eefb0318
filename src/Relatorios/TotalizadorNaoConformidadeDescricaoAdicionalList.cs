    /*
     * Collects the description-level tally items and finds them by the combined "non-conformity -
     * description" label. Instances come only from the internal factory. Lookups scan the items of
     * this list itself with a case-sensitive string comparison and stop at the first match.
     */
    using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.NaoConformidades
{
    [Serializable()]
    public class TotalizadorNaoConformidadeDescricaoAdicionalList : List<TotalizadorNaoConformidadeDescricaoAdicionalChild>
    {
        #region Campos

        /// <summary>
        /// Separate list exposed through Itens; items added to this collection itself do not appear
        /// in it.
        /// </summary>
        private List<TotalizadorNaoConformidadeDescricaoAdicionalChild> _itens = new List<TotalizadorNaoConformidadeDescricaoAdicionalChild>();

        #endregion

        #region Propriedades

        public List<TotalizadorNaoConformidadeDescricaoAdicionalChild> Itens
        {
            get { return _itens; }
        }

        #endregion

        #region Métodos        

        #region Construtores

        private TotalizadorNaoConformidadeDescricaoAdicionalList()
        { }

        /// <summary>
        /// Cria uma nova lista em memória
        /// </summary>
        /// <returns></returns>
        internal static TotalizadorNaoConformidadeDescricaoAdicionalList NewTotalizadorNaoConformidadeDescricaoAdicionalList()
        {
            return new TotalizadorNaoConformidadeDescricaoAdicionalList();
        }

        #endregion

        #region Buscas

        /// <summary>
        /// Overload that takes the label string, not an item; a null argument matches nothing and
        /// yields false.
        /// </summary>
        public bool Contains(string naoConformidadeDescricaoAdicional)
        {
            foreach (TotalizadorNaoConformidadeDescricaoAdicionalChild item in this)
                if (item.NaoConformidadeDescricaoAdicional.Equals(naoConformidadeDescricaoAdicional))
                    return true;

            return false;
        }

        /// <summary>
        /// Linear scan; null means no item has that exact label, so callers must check for null
        /// before updating Quantidade.
        /// </summary>
        public TotalizadorNaoConformidadeDescricaoAdicionalChild GetBy(string naoConformidadeDescricaoAdicional)
        {
            foreach (TotalizadorNaoConformidadeDescricaoAdicionalChild item in this)
                if (item.NaoConformidadeDescricaoAdicional.Equals(naoConformidadeDescricaoAdicional))
                    return item;

            return null;
        }

        #endregion

        #endregion
    }
}
