/*
 * Collects Dia items in a plain generic list and adds lookups by Dia text. Contains and GetBy scan
 * the list itself in insertion order and stop at the first item whose Dia equals the argument.
 * Adding a second item with the same Dia is allowed, but lookups never reach it.
 */
using System.Data.SqlClient;
using System.Collections.Generic;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoDiaSemanaSivWinViewList : List<MovimentacaoDiaSemanaSivWinViewChild>
    {
        #region Atributos
        /// <summary>
        /// This is a separate list from the collection's own elements: items added to the
        /// collection do not appear in Itens.
        /// </summary>
        private List<MovimentacaoDiaSemanaSivWinViewChild> _itens = new List<MovimentacaoDiaSemanaSivWinViewChild>();

        #endregion

        #region Propriedades
        public List<MovimentacaoDiaSemanaSivWinViewChild> Itens
        {
            get { return _itens; }
        }
        #endregion

        #region Construtores

        private MovimentacaoDiaSemanaSivWinViewList()
        { /* Require use of factory methods */ }
        #endregion

        #region	CriarCollections
        /// <summary>
        /// The constructor is private, so this factory is the only way to obtain an instance, and
        /// the instance starts empty.
        /// </summary>
        public static MovimentacaoDiaSemanaSivWinViewList NewMovimentacaoDiaSemanaSivWinViewList()
        {
            return new MovimentacaoDiaSemanaSivWinViewList();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// String == is an ordinal, case-sensitive comparison, so texts that differ only in letter
        /// case do not match. The method returns false on an empty list.
        /// </summary>
        public bool Contains(string dia)
        {
            foreach (MovimentacaoDiaSemanaSivWinViewChild var in this)
            {
                if (var.Dia == dia)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when no item matches, using the same case-sensitive comparison as Contains.
        /// </summary>
        public MovimentacaoDiaSemanaSivWinViewChild GetBy(string dia)
        {

            foreach (MovimentacaoDiaSemanaSivWinViewChild var in this)
            {
                if (var.Dia == dia)
                {
                    return var;
                }
            }

            return null;
        }
        #endregion
    }
}
