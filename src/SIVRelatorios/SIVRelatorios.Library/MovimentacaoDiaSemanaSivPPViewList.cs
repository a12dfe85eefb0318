/*
 * Collects Dia items in a plain generic list and adds lookups by Dia text. Contains and GetBy scan
 * the list itself in insertion order and stop at the first item whose Dia equals the argument.
 * Duplicates are not prevented, so later items with the same Dia are never returned.
 */
using System.Data.SqlClient;
using System.Collections.Generic;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoDiaSemanaSivPPViewList : List<MovimentacaoDiaSemanaSivPPViewChild>
    {
        #region Atributos
        /// <summary>
        /// This is a separate list from the collection's own elements: items added to the
        /// collection do not appear in Itens.
        /// </summary>
        private List<MovimentacaoDiaSemanaSivPPViewChild> _itens = new List<MovimentacaoDiaSemanaSivPPViewChild>();

        #endregion

        #region Propriedades
        public List<MovimentacaoDiaSemanaSivPPViewChild> Itens
        {
            get { return _itens; }
        }
         #endregion

        #region Construtores

        private MovimentacaoDiaSemanaSivPPViewList()
        { /* Require use of factory methods */ }
        #endregion

        #region	CriarCollections
        /// <summary>
        /// The constructor is private, so this factory is the only way to obtain an instance, and
        /// the instance starts empty.
        /// </summary>
        public static MovimentacaoDiaSemanaSivPPViewList NewMovimentacaoDiaSemanaSivPPViewList()
        {
            return new MovimentacaoDiaSemanaSivPPViewList();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// String == compares ordinally and is case-sensitive, so a Dia that differs only in letter
        /// case does not match. The method returns false on an empty list.
        /// </summary>
        public bool Contains(string dia)
        {
            foreach (MovimentacaoDiaSemanaSivPPViewChild var in this)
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
        public MovimentacaoDiaSemanaSivPPViewChild GetBy(string dia)
        {

            foreach (MovimentacaoDiaSemanaSivPPViewChild var in this)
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
