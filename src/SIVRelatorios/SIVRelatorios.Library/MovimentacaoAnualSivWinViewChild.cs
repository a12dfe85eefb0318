/*
 * Pairs a Mes value with a count of opened services as a read-only Csla item. Mes is set only by
 * the constructors and acts as the identity. ServicosAbertas has a public setter, so its count can
 * be changed after construction.
 */
using System;
using Csla;
using Csla.Server;
using Csla.Data;
using System.Data.SqlClient;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    [Serializable]
    public class MovimentacaoAnualSivWinViewChild : ReadOnlyBase<MovimentacaoAnualSivWinViewChild>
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

        public static MovimentacaoAnualSivWinViewChild NewMovimentacaoAnualSivWinViewChild(int mes, int qtde)
        {
            return new MovimentacaoAnualSivWinViewChild(mes, qtde);
        }

        private MovimentacaoAnualSivWinViewChild(int mes, int qtde)
        {
            _mes = mes;
            _servicosAbertas = qtde;
        }

        /// <summary>
        /// Leaves the count at zero until ServicosAbertas is set.
        /// </summary>
        public MovimentacaoAnualSivWinViewChild(int mes)
        {
            _mes = mes;
        }
        #endregion
    }
}
