/*
 * Collects Hora items in a plain generic list and adds lookups by Hora number. Contains and GetBy
 * scan the list itself in insertion order and return on the first item whose Hora matches. Adding
 * a second item with an existing Hora is allowed, but lookups never reach it.
 */
using System.Data.SqlClient;
using System.Collections.Generic;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoDataHoraSivWinViewList : List<MovimentacaoDataHoraSivWinViewChild>
    {
        #region Atributos
        /// <summary>
        /// This is a separate list from the collection's own elements: items added to the
        /// collection do not appear in Itens.
        /// </summary>
        private List<MovimentacaoDataHoraSivWinViewChild> _itens = new List<MovimentacaoDataHoraSivWinViewChild>();

        #endregion

        #region Propriedades
        public List<MovimentacaoDataHoraSivWinViewChild> Itens
        {
            get { return _itens; }
        }
         #endregion

        #region Construtores

        private MovimentacaoDataHoraSivWinViewList()
        { /* Require use of factory methods */ }
        #endregion

        #region	CriarCollections
        /// <summary>
        /// The constructor is private, so this factory is the only way to obtain an instance, and
        /// the instance starts empty.
        /// </summary>
        public static MovimentacaoDataHoraSivWinViewList NewMovimentacaoDataHoraSivWinViewList()
        {
            return new MovimentacaoDataHoraSivWinViewList();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Overload of List.Contains that takes a Hora number rather than an item. It returns false
        /// on an empty list.
        /// </summary>
        public bool Contains(int hora)
        {
            foreach (MovimentacaoDataHoraSivWinViewChild var in this)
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
        public MovimentacaoDataHoraSivWinViewChild GetBy(int hora)
        {

            foreach (MovimentacaoDataHoraSivWinViewChild var in this)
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
