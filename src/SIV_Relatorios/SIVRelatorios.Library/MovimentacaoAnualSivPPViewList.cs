/*
 * Collects Mes items in a plain generic list and adds lookups by Mes number. Contains and GetBy
 * walk the list itself in insertion order and stop at the first item whose Mes matches. Duplicate
 * Mes values are not prevented, so an item added later with an existing Mes is never found.
 */
using System.Data.SqlClient;
using System.Collections.Generic;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoAnualSivPPViewList : List<MovimentacaoAnualSivPPViewChild>
    {
        #region Atributos
        /// <summary>
        /// This is a separate list from the collection's own elements: items added to the
        /// collection itself do not appear in Itens.
        /// </summary>
        private List<MovimentacaoAnualSivPPViewChild> _itens = new List<MovimentacaoAnualSivPPViewChild>();

        #endregion

        #region Propriedades
        public List<MovimentacaoAnualSivPPViewChild> Itens
        {
            get { return _itens; }
        }
        
        #endregion

        #region Construtores

        private MovimentacaoAnualSivPPViewList()
        { /* Require use of factory methods */ }
        #endregion

        #region	CriarCollections

        /// <summary>
        /// The constructor is private, so this factory is the only way to create the list, and the
        /// list starts empty.
        /// </summary>
        public static MovimentacaoAnualSivPPViewList NewMovimentacaoAnualSivPPViewList()
        {
            return new MovimentacaoAnualSivPPViewList();
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Overload of List.Contains that takes a Mes number instead of an item. It returns false
        /// on an empty list.
        /// </summary>
        public bool Contains(int mes)
        {
            foreach (MovimentacaoAnualSivPPViewChild var in this)
            {
                if (var.Mes == mes)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when no item has that Mes, so callers must check the result before using
        /// it.
        /// </summary>
        public MovimentacaoAnualSivPPViewChild GetBy(int mes)
        {

            foreach (MovimentacaoAnualSivPPViewChild var in this)
            {
                if (var.Mes == mes)
                {
                    return var;
                }
            }

            return null;
        }
        #endregion
    }
}
