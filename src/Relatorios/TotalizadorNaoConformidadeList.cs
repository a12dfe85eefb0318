    using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.NaoConformidades
{
    /// <summary>
    /// Contains and GetBy scan the inherited entries. Itens is a separate list they never look at.
    /// </summary>
    [Serializable()]
    public class TotalizadorNaoConformidadeList : List<TotalizadorNaoConformidadeChild>
    {
        #region Campos

        private List<TotalizadorNaoConformidadeChild> _itens = new List<TotalizadorNaoConformidadeChild>();

        #endregion

        #region Propriedades

        public List<TotalizadorNaoConformidadeChild> Itens
        {
            get { return _itens; }
        }

        #endregion

        #region Métodos        

        #region Construtores

        /// <summary>
        /// Private, so lists are only created through the internal factory, inside this assembly.
        /// </summary>
        private TotalizadorNaoConformidadeList()
        { }

        /// <summary>
        /// Cria uma nova lista em memória
        /// </summary>
        /// <returns></returns>
        internal static TotalizadorNaoConformidadeList NewTotalizadorNaoConformidadeList()
        {
            return new TotalizadorNaoConformidadeList();
        }        

        #endregion

        #region Buscas

        /// <summary>
        /// Recebe uma não conformidade e verifica se algum objeto contido nesta lista a possui.
        /// Retornando true o item foi encontrado, se não false.
        /// </summary>
        /// <returns></returns>
        public bool Contains(string naoConformidade)
        {
            // Linear scan with ordinal, case-sensitive comparison. A null argument gives false.
            foreach (TotalizadorNaoConformidadeChild item in this)
                if (item.NaoConformidade.Equals(naoConformidade))
                    return true;

            return false;
        }

        /// <summary>
        /// Recebe uma não conformidade e busca o objeto que a contém.
        /// Retornando o objeto se este foi encontrado, se não retorna null.
        /// </summary>
        /// <returns></returns>
        public TotalizadorNaoConformidadeChild GetBy(string naoConformidade)
        {
            // First match wins when two rows share a non-conformity. Null means not found, so
            // callers must check before use.
            foreach (TotalizadorNaoConformidadeChild item in this)
                if (item.NaoConformidade.Equals(naoConformidade))
                    return item;

            return null;
        }

        #endregion

        #endregion

    }
}
