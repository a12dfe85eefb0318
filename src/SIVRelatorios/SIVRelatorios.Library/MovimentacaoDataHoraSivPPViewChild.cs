/*
 * Pairs a Hora number with a count of opened services as a read-only Csla item. Hora is set only
 * by the constructors and acts as the identity. ServicosAbertas has a public setter, so the count
 * can be changed after the item is built.
 */
using Csla;
using Csla.Server;
using Csla.Data;
using System.Data.SqlClient;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoDataHoraSivPPViewChild : ReadOnlyBase<MovimentacaoDataHoraSivPPViewChild>
    {
        #region Atributos

        private int _servicosAbertas;
        private int _hora;

        #endregion

        #region Propriedades
        public int ServicosAbertas
        {
            get { return _servicosAbertas; }
            set { _servicosAbertas = value; }
        }
        
        public int Hora
        {
            get { return _hora; }
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Items with the same Hora share this identity value in the Csla base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _hora;
        }
        #endregion

        #region	CriarObjeto

        public static MovimentacaoDataHoraSivPPViewChild NewMovimentacaoDataHoraSivPPViewChild(int hora, int qtde)
        {
            return new MovimentacaoDataHoraSivPPViewChild(hora, qtde);
        }
        /// <summary>
        /// Leaves the count at zero until ServicosAbertas is set.
        /// </summary>
        public MovimentacaoDataHoraSivPPViewChild(int hora)
        {
            _hora = hora;
        }
        private MovimentacaoDataHoraSivPPViewChild(int hora, int qtde)
        {
            _hora = hora;
            _servicosAbertas = qtde;
        }
        #endregion
    }
}
