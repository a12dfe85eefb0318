/*
 * Collects Hora items in a plain generic list and adds lookups by Hora number. Contains and GetBy
 * scan the list itself in insertion order and stop at the first item whose Hora matches.
 * Duplicates are not prevented, so a second item with the same Hora is never returned.
 */
using System.Data.SqlClient;
using System.Collections.Generic;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoDataHoraSivPPViewList : List<MovimentacaoDataHoraSivPPViewChild>
    {
        #region Atributos
        /// <summary>
        /// This is a separate list from the collection's own elements: items added to the
        /// collection do not appear in Itens.
        /// </summary>
        private List<MovimentacaoDataHoraSivPPViewChild> _itens = new List<MovimentacaoDataHoraSivPPViewChild>();

        #endregion

        #region Propriedades
        public List<MovimentacaoDataHoraSivPPViewChild> Itens
        {
            get { return _itens; }
        }
         #endregion

        #region Construtores

        private MovimentacaoDataHoraSivPPViewList()
        { /* Require use of factory methods */ }
        #endregion

        #region	CriarCollections
        /// <summary>
        /// The constructor is private, so this factory is the only way to create the list, and the
        /// list starts empty.
        /// </summary>
        public static MovimentacaoDataHoraSivPPViewList NewMovimentacaoDataHoraSivPPViewList()
        {
            return new MovimentacaoDataHoraSivPPViewList();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Overload of List.Contains that takes a Hora number rather than an item. It returns false
        /// on an empty list.
        /// </summary>
        public bool Contains(int hora)
        {
            foreach (MovimentacaoDataHoraSivPPViewChild var in this)
            {
                if (var.Hora == hora)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when no item has that Hora, so callers must check the result before using
        /// it.
        /// </summary>
        public MovimentacaoDataHoraSivPPViewChild GetBy(int hora)
        {

            foreach (MovimentacaoDataHoraSivPPViewChild var in this)
            {
                if (var.Hora == hora)
                {
                    return var;
                }
            }

            return null;
        }
        #endregion
    }
}
