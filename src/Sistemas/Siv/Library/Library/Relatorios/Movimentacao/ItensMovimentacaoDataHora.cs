/*
 * Copies an hourly open-services count from either of two view row types into one shape for the
 * date/hour movement service. Both public constructors copy the same two values; Hora is fixed
 * once the item is built, while ServicosAbertas stays settable.
 */
using SIVRelatorios.Library.Operacao;
using SIVRelatorios.Library.Util;
using SIVRelatorios.Library.Views.Movimentacao;
using Csla;

namespace SIVRelatorios.Library.Movimentacao
{
    /// <summary>
    /// Classe que, preenche dados para o  Ws Movimentacao DATA/HORA
    /// </summary>
    public class ItensMovimentacaoDataHora
    {
        #region Atributos

        private int _servicosAbertas;
        private int _hora;

        #endregion

        #region Propriedades Públicas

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

        #region Construtores

        /// <summary>
        /// Stops callers from creating an item without a source row.
        /// </summary>
        private ItensMovimentacaoDataHora()
        { }

        public ItensMovimentacaoDataHora(MovimentacaoDataHoraSivWinViewChild item)
        {
            _servicosAbertas = item.ServicosAbertas;
            // Taken as is; the hour is not validated here.
            _hora = item.Hora;
        }
        public ItensMovimentacaoDataHora(MovimentacaoDataHoraSivPPViewChild item)
        {
            _servicosAbertas = item.ServicosAbertas;
            _hora = item.Hora;
        }

        #endregion



    }
}
