/*
 * Holds one month's (Mes) count of opened services as a read-only Csla item. The Mes value is
 * fixed at construction and serves as the identity. ServicosAbertas keeps a public setter, so the
 * count can still be changed after the item is created.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.Views.Movimentacao
{
    [Serializable]
    public class MovimentacaoAnualSivPPViewChild : ReadOnlyBase<MovimentacaoAnualSivPPViewChild>
    {
        #region Atributos

        private int _servicosAbertas;
        private int _mes;

        #endregion

        #region Propriedades
        public int ServicosAbertas
        {
            get { return _servicosAbertas; }
            set { _servicosAbertas = value; }
        }
       
        public int Mes
        {
            get { return _mes; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Items with the same Mes share this identity value in the Csla base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _mes;
        }
        #endregion

        #region	CriarObjeto

        public static MovimentacaoAnualSivPPViewChild NewMovimentacaoAnualSivPPViewChild(int mes, int qtde)
        {
            return new MovimentacaoAnualSivPPViewChild(mes, qtde);
        }

        private MovimentacaoAnualSivPPViewChild(int mes, int qtde)
        {
            _mes = mes;
            _servicosAbertas = qtde;
        }

        /// <summary>
        /// Leaves the count at zero until ServicosAbertas is set.
        /// </summary>
        public MovimentacaoAnualSivPPViewChild(int mes)
        {
            _mes = mes;
        }
        #endregion
    }
}
