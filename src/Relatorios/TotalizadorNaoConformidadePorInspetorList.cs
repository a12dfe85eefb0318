    using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.NaoConformidades
{
    /// <summary>
    /// Searches run over the inherited entries only, not over Itens.
    /// </summary>
    public class TotalizadorNaoConformidadePorInspetorList : List<TotalizadorNaoConformidadePorInspetorChild>
    {
        #region Campos

        private List<TotalizadorNaoConformidadePorInspetorChild> _itens = new List<TotalizadorNaoConformidadePorInspetorChild>();

        #endregion

        #region Propriedades

        public List<TotalizadorNaoConformidadePorInspetorChild> Itens
        {
            get { return _itens; }
        }

        #endregion

        #region Métodos        

        #region Construtores

        /// <summary>
        /// Private, so instances come only from the internal factory below, inside this assembly.
        /// </summary>
        private TotalizadorNaoConformidadePorInspetorList()
        { }

        /// <summary>
        /// Cria uma nova lista em memória
        /// </summary>
        /// <returns></returns>
        internal static TotalizadorNaoConformidadePorInspetorList NewTotalizadorNaoConformidadePorInspetorList()
        {
            return new TotalizadorNaoConformidadePorInspetorList();
        }        

        #endregion

        #region Buscas

        /// <summary>
        /// Recebe o nome de um inspetor e verifica se algum objeto contido nesta lista o possui.
        /// Retornando true o item foi encontrado, se não false.
        /// </summary>
        /// <returns></returns>
        public bool Contains(string nomeInspetor)
        {
            // Names match ordinally and case-sensitively, so "X" and "x" count as different
            // inspectors. A row whose name is null throws here, so names must not be null.
            foreach (TotalizadorNaoConformidadePorInspetorChild item in this)
                if (item.NomeInspetor.Equals(nomeInspetor))
                    return true;

            return false;
        }

        /// <summary>
        /// Recebe o nome de um inspetor e busca o objeto que o contém.
        /// Retornando o objeto se este foi encontrado, se não retorna null.
        /// </summary>
        /// <returns></returns>
        public TotalizadorNaoConformidadePorInspetorChild GetBy(string nomeInspetor)
        {
            // Returns the first row with that name, or null. Callers must check before updating
            // Quantidade.
            foreach (TotalizadorNaoConformidadePorInspetorChild item in this)
                if (item.NomeInspetor.Equals(nomeInspetor))
                    return item;

            return null;
        }

        #endregion

        #endregion
    }
}
