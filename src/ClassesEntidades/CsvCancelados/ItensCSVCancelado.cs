/*
 * Holds one row of a report of cancelled CSV entries, copied from a CsvCanceladosViewChild
 * together with a sequence number supplied by the caller. The constructor copies every field once
 * and replaces a null or empty cancellation reason or canceller name with "-". There are no
 * setters, so the row does not change after construction. The string properties format values for
 * display: the order number padded to six digits, the cancellation date as day/month/year, and the
 * CSV number joined to its check digit.
 */
#region Acesso

using System;
using SIVPP.Library.Controle;
using SIV.Library.Servicos;
using SIVRelatorios.Library.Enums;

#endregion

namespace SIVRelatorios.Library.CsvCancelados
{
    /// <summary>
    /// Representa os itens do csv cancelados, de acordo com o status de fluxo da ordem de serviço ITL.
    /// Obtido de acordo com a View CsvCanceladosViewList.cs.
    /// </summary>
    [Serializable()]
    public class ItensCSVCancelado
    {
        #region Variaveis

        private int _numeroOrdemservico;

        private string _motivoCancelamento = string.Empty;

        private DateTime _canceladoDataHora;

        private StatusInspecao _statusInspecao;

        private string _denatranCsvNumero = string.Empty;

        private string _denatranCsvDigitoVerificador = string.Empty;

        private string _canceladoNome = string.Empty;

        private SituacaoVeiculoInspecao _situacaoVeiculo;

        /// <summary>
        /// Initial value only; the constructor always replaces it with the item's TipoServico.
        /// </summary>
        private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;

        private string _tipoServicoString = string.Empty;

        /// <summary>
        /// Position of the row in the report, taken as given from the constructor argument; nothing
        /// here checks its range or uniqueness.
        /// </summary>
        private int _sequencial;

        #endregion

        #region Propriedades

        public int Sequencial
        {
            get { return _sequencial; }
        }

        public string NumeroOrdemServicoString 
        {
            get
            {
                // Zero-padded to six characters, e.g. 42 becomes "000042"; a number with more
                // digits comes back unchanged.
                return _numeroOrdemservico.ToString().PadLeft(6, '0');
            }
        }

        public string MotivoCancelamento
        {
            get
            {
                return _motivoCancelamento;
            }
        }

        public DateTime CanceladoDataHora
        {
            get
            {
                return _canceladoDataHora;
            }
        }

        public string CanceladoDataHoraString
        {
            get
            {
                // Drops the time of day; the "/" in the pattern is replaced by the current
                // culture's date separator.
                return _canceladoDataHora.ToString("dd/MM/yyyy");
            }
        }

        public StatusInspecao StatusInspecao
        {
            get
            {
                return _statusInspecao;
            }
        }

        public string DenatranCsvNumero
        {
            get
            {
                return _denatranCsvNumero;
            }
        }

        public string DenatranCsvDigitoVerificador
        {
            get
            {
                return _denatranCsvDigitoVerificador;
            }
        }

        public string NumeroCSV
        {
            get
            {
                // Example: number "123456" and digit "7" give "123456 - 7"; with both empty the
                // result is " - ".
                return _denatranCsvNumero + " - " + _denatranCsvDigitoVerificador;
            }
        }

        public string CanceladoNome
        {
            get
            {
                return _canceladoNome;
            }
        }

        public SituacaoVeiculoInspecao SituacaoVeiculo
        {
            get { return _situacaoVeiculo; }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoServico
        {
            get { return _tipoServico; }
        }

        public string TipoServicoString
        {
            get { return _tipoServicoString; }
        }
        #endregion

        #region Constutores

        public ItensCSVCancelado( Views.CsvCancelados.CsvCanceladosViewChild item,int sequencial)
        {
            _numeroOrdemservico = item.NumeroOrdemServico;
            _motivoCancelamento = item.MotivoCancelamento;
            // Only a null or empty reason becomes "-"; a reason made only of spaces is kept as is.
            if (string.IsNullOrEmpty(_motivoCancelamento))
            {
                _motivoCancelamento = "-";
            }
            _canceladoDataHora = item.CanceladoDataHora;
            _statusInspecao = item.StatusInspecao;
            _denatranCsvNumero = item.DenatranCsvNumero;
            _denatranCsvDigitoVerificador = item.DenatranCsvDigitoVerificador;
            _canceladoNome = item.CanceladoNome;
            if (string.IsNullOrEmpty(_canceladoNome))
            {
                _canceladoNome = "-";
            }
            _sequencial = sequencial;
            _situacaoVeiculo = item.SituacaoVeiculo;
            _tipoServico = item.TipoServico;
            _tipoServicoString = item.TipoServicoString;
        }
        #endregion
    }
}
