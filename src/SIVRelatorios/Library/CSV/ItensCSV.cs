/*
 * Holds one row of the CSV report, copied field by field from a CsvViewChild together with the
 * sequence number the caller assigns. Outside the constructor, every value is exposed through
 * getters only, and the only change after construction happens in PlacaOuChassi. An empty seal
 * number is stored as "-" so the report never shows a blank there.
 */
using System;
using SIVRelatorios.Library.Views.CSV;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.CSV
{
    [Serializable]
    public class ItensCSV
    {
        private int _numeroOrdemServico;
        public int NumeroOrdemServico
        {
            get { return this._numeroOrdemServico; }
        }

        private int _numeroNotaFiscal;
        public int NumeroNotaFiscal
        {
            get { return this._numeroNotaFiscal; }
        }

        private string _placa = string.Empty;
        public String Placa
        {
            get { return this._placa; }
        }

        private string _chassi = string.Empty;
        public String Chassi
        {
            get { return this._chassi; }
        }

        public String PlacaOuChassi
        {
            get
            {
                // Replaces the stored plate with the chassis when the plate is null or empty.
                // After the first read of this property, Placa also returns the chassis number.
                if (string.IsNullOrEmpty(this._placa))
                    this._placa = this._chassi;

                return this._placa;
            }
        }

        private string _tipoCsvNome = string.Empty;
        public String TipoCsvNome
        {
            get { return this._tipoCsvNome; }
        }

        private int _numeroCI;
        public int NumeroCI
        {
            get { return this._numeroCI; }
        }

        private DateTime _emitidoDataHora;
        public DateTime EmitidoDataHora
        {
            get { return this._emitidoDataHora; }
        }

        public String EmitidoDataHoraString
        {
            get { return this._emitidoDataHora.ToString("dd/MM/yyy"); }
        }

        private string _numeroSelo = string.Empty;
        public string NumeroSelo
        {
            get { return this._numeroSelo; }
        }
        private string _denatranCsvNumero = string.Empty;
        public string DenatranCsvNumero
        {
            get { return this._denatranCsvNumero; }
        }
        private string _denatranCsvDigitoVerificador = string.Empty;
        public string DenatranCsvDigitoVerificador
        {
            get { return this._denatranCsvDigitoVerificador; }
        }

        private string _csvNumeroFormatado = string.Empty;
        public string NumeroCSV
        {
            get { return this._csvNumeroFormatado; }
        }

        private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;
        public EnumTipoRelatorioSivWinSIVPP TipoServico
        {
            get { return this._tipoServico; }
        }

        private string _tipoServicoString = string.Empty;
        public String TipoServicoString
        {
            get { return this._tipoServicoString; }
        }

        private int _sequencial;
        public int Sequencial
        {
            get { return this._sequencial; }
        }

        /// <summary>
        /// sequencial is stored as given. CSV passes 1 for its first item and counts up from there.
        /// </summary>
        public ItensCSV(CsvViewChild item, int sequencial)
        {
            this._numeroOrdemServico = item.NumeroOrdemServico;
            this._numeroNotaFiscal = item.NumeroNotaFiscal;
            this._placa = item.Placa;
            this._chassi = item.Chassi;
            this._tipoCsvNome = item.TipoCsvNome;
            this._numeroCI = item.NumeroCI;
            this._emitidoDataHora = item.EmitidoDataHora;
            this._numeroSelo = item.NumeroSelo;

            if(string.IsNullOrEmpty(_numeroSelo))
                _numeroSelo = "-";

            _denatranCsvNumero = item.DenatranCsvNumero;
            _denatranCsvDigitoVerificador = item.DenatranCsvDigitoVerificador;

            this._tipoServico = item.TipoServico;
            this._tipoServicoString = item.TipoServicoString;
            this._sequencial = sequencial;

            // NumeroCSV arrives from the view already formatted. It is kept apart from the raw
            // DENATRAN number and check digit copied above.
            this._csvNumeroFormatado = item.NumeroCSV;
        }
    }
}
