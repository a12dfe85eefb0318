/*
 * Holds one cancelled-seal row copied from a SelosCanceladosViewChild. It exposes the seal number,
 * opening and cancellation dates, reason and status as read-only values, plus day-first strings of
 * both dates.
 */
using System;
using SIVRelatorios.Library.Views.SelosCancelados;

namespace SIVRelatorios.Library.SeloCancelado
{
    [Serializable]
    public class ItensSeloCancelado
    {
        #region Atributos

        private string _seloNumero = string.Empty;
        private DateTime _dataAbertura = DateTime.MinValue;
        private DateTime _dataCancelado = DateTime.MinValue;
        private string _canceladoMotivo = string.Empty;
        private string _status = string.Empty;
        
        #endregion

        #region Propriedades

        public string SeloNumero { get { return _seloNumero; } }
        public DateTime DataAbertura { get { return _dataAbertura; } }
        public DateTime DataCancelado { get { return _dataCancelado; } }
        public string CanceladoMotivo { get { return _canceladoMotivo; } }
        public string Status { get { return _status; } }
        
        /// <summary>
        /// Formats with the day first. A date left at DateTime.MinValue would show as 01/01/0001,
        /// with the culture's separator.
        /// </summary>
        public string DataAberturaString { get { return _dataAbertura.ToString("dd/MM/yyyy"); } }
        public string DataCanceladoString { get { return _dataCancelado.ToString("dd/MM/yyyy"); } }
        #endregion

        #region Comportamentos
        /// <summary>
        /// Construtor do Child -> Item da Lista.
        /// </summary>
        /// <param name="item">Retornado do Banco de Dados.</param>
        /// <param name="sequencial">Sequencial(incremental) da Qtd. de itens na lista.</param>
        public ItensSeloCancelado(SelosCanceladosViewChild item, int sequencial)
         {
            // Copies the five values exactly as received. Nothing is formatted or replaced here,
            // so a null string from the row stays null, and there is no setter to change it later.
            _seloNumero = item.SeloNumero;
            _dataAbertura = item.DataAbertura;
            _dataCancelado = item.DataCancelado;
            _canceladoMotivo = item.CanceladoMotivo;
            _status = item.Status;
         }
         #endregion   
    }
}
