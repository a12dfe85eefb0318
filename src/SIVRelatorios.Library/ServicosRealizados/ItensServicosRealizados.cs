/*
 * Holds one line of the services-performed report, built from either a SIV Win view row or a SIVPP
 * view row. Each of the two constructors copies its source's fields into the same private fields,
 * so the report can list both systems in one collection. The caller supplies the sequence number.
 * All properties are read-only once the object is built.
 */
using System;
using SIVRelatorios.Library.Views.ServicosRealizados;

namespace SIVRelatorios.Library.ServicosRealizados
{
    /// <summary>
    /// Linha do relatório de serviços realizados, montada a partir de um serviço do SIV Win ou do SIVPP.
    /// </summary>
    [Serializable]
    public class ItensServicosRealizados
    {
        #region Atributos

        private int _sequencial;
        private string _numeroOrdemServico = string.Empty;
        /// <summary>
        /// Stays DateTime.MinValue only if no constructor sets it; both constructors do.
        /// </summary>
        private DateTime _aberturaDataHora = DateTime.MinValue;
        private string _placaOuChassi = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _servico = string.Empty;
        private string _statusServico = string.Empty;
        private bool _cancelado;
        private decimal _valorServico;
        private decimal _valorBrutoServico;
        private int _notaFiscalServicoNumero;
        private string _serieNotaFiscal = string.Empty;

        #endregion

        #region Propriedades

        public int Sequencial { get { return _sequencial; } }
        public string NumeroOrdemServico { get { return _numeroOrdemServico; } }
        public DateTime AberturaDataHora { get { return _aberturaDataHora; } }
        /// <summary>
        /// Built on every read. In a custom format, "/" is replaced by the current culture's date
        /// separator, so the text can differ between cultures. No time is shown.
        /// </summary>
        public string AberturaDataHoraString { get { return _aberturaDataHora.ToString("dd/MM/yyyy"); } }
        public string PlacaOuChassi { get { return _placaOuChassi; } }
        public string MarcaModelo { get { return _marcaModelo; } }
        public string Servico { get { return _servico; } }
        public string StatusServico { get { return _statusServico; } }
        public bool Cancelado { get { return _cancelado; } }
        public decimal ValorServico { get { return _valorServico; } }
        public decimal ValorBrutoServico { get { return _valorBrutoServico; } }
        public int NotaFiscalServicoNumero { get { return _notaFiscalServicoNumero; } }
        public string SerieNotaFiscal { get { return _serieNotaFiscal; } }

        #endregion

        #region Construtores

        /// <summary>
        /// For SIV Win rows. The order number is turned into text with ToString, the service text
        /// comes from PortariaSubGrupoProjeto, and the status comes from StatusServicoString.
        /// </summary>
        public ItensServicosRealizados(ServicosRealizadosSivWinViewChildInfo item, int sequencial)
        {
            _sequencial = sequencial;
            _numeroOrdemServico = item.NumeroOrdemServico.ToString();
            // Keeps only the date and sets the time to midnight, so AberturaDataHora carries no
            // time of day.
            _aberturaDataHora = item.AberturaDataHora.Date;
            _placaOuChassi = item.PlacaOuChassi;
            _marcaModelo = item.MarcaModelo;
            _servico = item.PortariaSubGrupoProjeto;
            _statusServico = item.StatusServicoString;
            _cancelado = item.Cancelado;
            _valorServico = item.ValorServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _notaFiscalServicoNumero = item.NotaFiscalServicoNumero;
            _serieNotaFiscal = item.SerieNotaFiscal;
        }

        /// <summary>
        /// For SIVPP rows. The order number is already text and is copied as is. The service and
        /// status come from Servico and StatusOrdemServicoValor.
        /// </summary>
        public ItensServicosRealizados(ServicosRealizadosSIVPPViewChildInfo item, int sequencial)
        {
            _sequencial = sequencial;
            _numeroOrdemServico = item.NumeroOrdemServico;
            _aberturaDataHora = item.AberturaDataHora.Date;
            _placaOuChassi = item.PlacaOuChassi;
            _marcaModelo = item.MarcaModelo;
            _servico = item.Servico;
            _statusServico = item.StatusOrdemServicoValor;
            _cancelado = item.Cancelado;
            _valorServico = item.ValorServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _notaFiscalServicoNumero = item.NotaFiscalServicoNumero;
            _serieNotaFiscal = item.SerieNotaFiscal;
        }

        #endregion
    }
}
