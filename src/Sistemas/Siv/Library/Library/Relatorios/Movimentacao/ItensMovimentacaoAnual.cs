/*
 * Copies a monthly open-services count from either of two view row types into one shape for the
 * annual movement service. Both public constructors copy the same two values, and only
 * ServicosAbertas can be changed afterwards.
 */
using SIVRelatorios.Library.Operacao;
using SIVRelatorios.Library.Util;
using SIVRelatorios.Library.Views.Movimentacao;
using Csla;

namespace SIVRelatorios.Library.Movimentacao
{
    /// <summary>
    /// Classe que, preenche dados para o  Ws Movimentacao Anual
    /// </summary>
    public class ItensMovimentacaoAnual
    {
        #region Atributos

        private int _servicosAbertas;
        private int _mes;

        #endregion

        #region Propriedades Públicas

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

        #region Construtores

        /// <summary>
        /// Stops callers from creating an item without a source row.
        /// </summary>
        private ItensMovimentacaoAnual()
        { }

        public ItensMovimentacaoAnual(MovimentacaoAnualSivWinViewChild item)
        {
            _servicosAbertas = item.ServicosAbertas;
            // Copied as given; the month is not range-checked here.
            _mes = item.Mes;
        }

        public ItensMovimentacaoAnual(MovimentacaoAnualSivPPViewChild item)
        {
            _servicosAbertas = item.ServicosAbertas;
            _mes = item.Mes;
        }

        #endregion



    }
}
