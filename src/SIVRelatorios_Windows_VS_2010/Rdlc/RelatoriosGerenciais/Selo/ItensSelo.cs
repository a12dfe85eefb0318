/*
 * Holds one row of the seal report, copied from a SeloViewChild in the constructor and read-only
 * afterwards. Most properties return the copied values unchanged. A few combine or format them for
 * display: plate-or-chassis fallback, CSV number with its check digit, and species joined with
 * vehicle type. The constructor also renames the combined GNV CSV type according to the portaria
 * id, and stores the row's position in the list.
 */
using System;
using SIVRelatorios.Library.Views.Selos;

namespace SIVRelatorios.Library.Selo
{
    [Serializable]
    public class ItensSelo
    {
        #region Atributos

        private string _numeroSelo = string.Empty;
        private int _numeroOrdemServico = 0;
        private int _numeroNotaFiscal = 0;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private int _numeroCI = 0;
        private DateTime _emitidoDataHora;
        private int _denatranCsvNumero = 0;
        private int _denatranCsvDigitoVerificador = 0;
        private string _marcaModelo = string.Empty;
        private string _tipoVeiculo = string.Empty;
        private string _especieVeiculo = string.Empty;
        private string _portaria = string.Empty;
        private int _portariaId = 0;
        private int _sequencial = 0;

        #endregion

        #region Propriedades

        public int Sequencial { get { return _sequencial; } }

        public string NumeroSelo { get { return _numeroSelo; } }

        public int NumeroOrdemServico { get { return _numeroOrdemServico; } }

        public int NumeroNotaFiscal { get { return _numeroNotaFiscal; } }

        /// <summary>
        /// Falls back to the chassis only when the plate is null or empty. A filled plate is always
        /// returned, even when a chassis is also set.
        /// </summary>
        public string PlacaOuChassi { 
            get {
                return string.IsNullOrEmpty(_placa) ? _chassi : _placa;
            }  
        }

        public string TipoCsvNome { get { return _tipoCsvNome; } }

        public int NumeroCI { get { return _numeroCI; } }

        public DateTime EmitidoDataHora { get { return _emitidoDataHora; } }
        /// <summary>
        /// The custom format puts the day first. "/" is the culture's date separator, so the
        /// separator shown follows the current culture.
        /// </summary>
        public string EmitidoDataHoraString { get { return _emitidoDataHora.ToString("dd/MM/yyyy"); } }

        public int DenatranCsvNumero { get { return _denatranCsvNumero; } }

        public int DenatranCsvDigitoVerificador { get { return _denatranCsvDigitoVerificador; } }

        /// <summary>
        /// Joins the number and the check digit with " - ", e.g. 1234 and 7 give "1234 - 7".
        /// </summary>
        public string CSV { get { return _denatranCsvNumero + " - " + _denatranCsvDigitoVerificador; } }

        public string MarcaModelo { get { return _marcaModelo; } }

        public string TipoVeiculo { get { return _tipoVeiculo; } }

        public string EspecieVeiculo { get { return _especieVeiculo; } }
        
        /// <summary>
        /// Species comes first, then type, e.g. species "A" and type "B" give "A - B".
        /// </summary>
        public string EspecieTipoVeiculo { get { return _especieVeiculo + " - " + _tipoVeiculo; } }

        public string Portaria { get { return _portaria; } }

        public int PortariaId { get { return _portariaId; } }
        #endregion

        #region Comportamentos
        /// <summary>
        /// Construtor do Child -> Item da Lista.
        /// </summary>
        /// <param name="item">Retornado do Banco de Dados.</param>
        /// <param name="sequencial">Sequencial(incremental) da Qtd. de itens na lista.</param>
        public ItensSelo(SeloViewChild item, int sequencial)
         {
            // Each field is filled once here. The class has no setters, so these values stay fixed
            // for the life of the row.
            _numeroSelo = item.NumeroSelo;
            _numeroOrdemServico = item.NumeroOrdemServico;
            _numeroNotaFiscal = item.NumeroNotaFiscal;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _numeroCI = item.NumeroCI;
            _emitidoDataHora = item.EmitidoDataHora;
            _denatranCsvNumero = item.DenatranCsvNumero;
            _denatranCsvDigitoVerificador = item.DenatranCsvDigitoVerificador;
            _especieVeiculo = item.EspecieVeiculo;
            _tipoVeiculo = item.TipoVeiculo;
            _marcaModelo = item.MarcaModelo;
            _portaria = item.Portaria;
            _portariaId = item.PortariaId;
            _tipoCsvNome = item.TipoCsvNome;

             //Alteração para relatorios caso entre Gnv retirada e inicial.
            if (item.TipoCsvNome.Equals("GNV - INICIAL OU RETIRADA"))
            {
                // Reached only when TipoCsvNome is exactly "GNV - INICIAL OU RETIRADA"
                // (case-sensitive). PortariaId 1 becomes "GNV RETIRADA", and every other id,
                // including 0, becomes "GNV INICIAL". Any other TipoCsvNome keeps the value copied
                // above. item.TipoCsvNome must not be null, because Equals is called on it.
                if (_portariaId == 1)
                {
                    _tipoCsvNome = "GNV RETIRADA";
                }
                else
                {
                    _tipoCsvNome = "GNV INICIAL";
                }
            }
            
             // The caller supplies the position. Selo numbers rows from 1 in the order the view
             // list returns them.
             _sequencial = sequencial;
         }
         #endregion   
    }
}
