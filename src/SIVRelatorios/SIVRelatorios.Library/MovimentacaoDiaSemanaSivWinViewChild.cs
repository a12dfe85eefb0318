/*
 * Pairs a Dia text with a count of opened services as a read-only Csla item. Dia is fixed by the
 * constructors and serves as the identity. ServicosAbertas has a public setter, so its count can
 * be replaced after the item is created.
 */
using Csla;
using Csla.Server;
using Csla.Data;
using System.Data.SqlClient;


namespace SIVRelatorios.Library.Views.Movimentacao
{
    public class MovimentacaoDiaSemanaSivWinViewChild : ReadOnlyBase<MovimentacaoDiaSemanaSivWinViewChild>
    {
        #region Atributos

        private int _servicosAbertas;
        private string _dia = string.Empty;

        #endregion

        #region Propriedades
        public int ServicosAbertas
        {
            get { return _servicosAbertas; }
            set { _servicosAbertas = value; }
        }
        
        public string Dia
        {
            get { return _dia; }
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Items whose Dia strings are equal share this identity value in the Csla base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _dia;
        }
        #endregion

        #region	CriarObjeto
        public static MovimentacaoDiaSemanaSivWinViewChild NewMovimentacaoDiaSemanaSivWinViewChild(string dia, int qtde)
        {
            return new MovimentacaoDiaSemanaSivWinViewChild(dia, qtde);
        }       

        private MovimentacaoDiaSemanaSivWinViewChild(string dia, int qtde)
        {
            _dia = dia;
            _servicosAbertas = qtde;
        }

        /// <summary>
        /// Leaves the count at zero until ServicosAbertas is set. A null dia argument replaces the
        /// empty-string default.
        /// </summary>
        public MovimentacaoDiaSemanaSivWinViewChild(string dia)
        {
            _dia = dia;
        }
        #endregion
    }
}
