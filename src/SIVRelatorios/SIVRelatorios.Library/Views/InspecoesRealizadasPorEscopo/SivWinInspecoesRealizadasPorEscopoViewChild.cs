/*
 * Holds one read-only row of a per-scope inspection view and adds display forms on top of the raw
 * columns: a two-letter status code, date texts, a service-type label, a formatted registration
 * number and elapsed time. An internal factory receives a reader positioned on a row, and the
 * private constructor runs Fetch, which loads every field in FetchObject and then calls
 * FetchChildren. Any failure while reading is rethrown wrapped in DataReaderException.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;

namespace SIVRelatorios.Library.Views.InspecoesRealizadasPorEscopo
{
    /// <summary>
    /// SivWinInspecoesRealizadasPorEscopoViewChild 
    /// <para>Classe para armazenar os dados a serem utilizados pela SivWinInspecoesRealizadasPorEscopoViewList.</para>
    /// </summary>
    [Serializable()]
    public class SivWinInspecoesRealizadasPorEscopoViewChild : ReadOnlyBase<SivWinInspecoesRealizadasPorEscopoViewChild>
    {
        #region Properties
        
        private int _servicoNumero;
        /// <summary>
        /// Marks ServicoNumero as the primary key for data-bound controls; GetIdValue returns the
        /// same value as the object's identity.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }

        private byte _statusInspecoes;
        public byte StatusInspecoes
        {
            get { return _statusInspecoes; }
        }

        public string StatusInspecoesString
        {
            get
            {
                // Codes 0 to 7 each map to a fixed two-letter text; any other value gives an empty
                // string.
                switch (_statusInspecoes)
                {
                    case 0: return "AB";
                    case 1: return "AP";
                    case 2: return "RE";
                    case 3: return "CA";
                    case 4: return "VE";
                    case 5: return "EC";
                    case 6: return "CO";
                    case 7: return "RS";
                    default: return string.Empty ;
                }
            }
        }

        /// <summary>
        /// Created with empty-is-min, so a missing date compares as the earliest value and its Text
        /// is empty.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(true);
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }
        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }

        private SmartDate _concluidoDataHora = new SmartDate(true);
        public DateTime ConcluidoDataHora
        {
            get { return _concluidoDataHora.Date; }
        }
        public string ConcluidoDataHoraString
        {
            get { return _concluidoDataHora.Text; }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get { return _placa; }
        }

        private string _tipoCsvNome = string.Empty;
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        private byte _situacaoVeiculo;
        public byte SituacaoVeiculo
        {
            get { return _situacaoVeiculo; }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get 
            {
                // Only the exact code LD gives the first label; every other value, including an
                // empty one, gives the second label.
                if (_tipoServico == "LD")
                {
                    return "CSV DENATRAN";
                }

                return "CSV SERPRO";
            }
        }

        private string _escopo = string.Empty;
        public string Escopo
        {
            get { return _escopo; }
        }

        private int _numeroCI;
        public int NumeroCI
        {
            get { return _numeroCI; }
        }

        public TimeSpan TempoGasto
        {
            get
            {
                // An empty completion date counts as the earliest value, so an unfinished
                // inspection measures time up to the current local time. Otherwise the result is
                // completion minus opening.
                if (_aberturaDataHora > _concluidoDataHora)
                {
                    return DateTime.Now.Subtract(_aberturaDataHora.Date);
                }
                return _concluidoDataHora.Subtract(_aberturaDataHora.Date); ; 
            }
        }

        private int _inspecaoId;
        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        private int _csvNumeroDenatran;
        private byte _csvDigitoVerificadorDenatran;
        private string _csvNumeroSerpro;
        public string CsvNumero
        {
            get
            {
                // When neither registration number is present, the text is a dash.
                if (string.IsNullOrEmpty(_csvNumeroSerpro) && _csvNumeroDenatran == 0)
                {
                    return "-";
                }

                // When only the numeric registration is present, it is zero-padded to nine digits
                // followed by a two-digit check: 12345 and 7 give 000012345-07.
                if (string.IsNullOrEmpty(_csvNumeroSerpro))
                {
                    return string.Format("{0}-{1}",
                        _csvNumeroDenatran.ToString().PadLeft(9, '0'),
                        _csvDigitoVerificadorDenatran.ToString().PadLeft(2, '0'));
                }

                // Otherwise the text registration is used: any existing mask characters are
                // stripped and the digits are rendered again in the nine-two-four pattern.
                return Otimiza.MaskedString.RenderMask(
                    Otimiza.MaskedString.RemoveMask(_csvNumeroSerpro),
                    "#########-##/####");
            }
        }

        #endregion
        #region Factory Methods

        protected override object GetIdValue()
        {
            return this._servicoNumero;
        }

        internal static SivWinInspecoesRealizadasPorEscopoViewChild Get(SafeDataReader dr)
        {
            return new SivWinInspecoesRealizadasPorEscopoViewChild(dr);
        }

        private SivWinInspecoesRealizadasPorEscopoViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _servicoNumero = dr.GetInt32("ServicoNumero");
                _statusInspecoes = dr.GetByte("StatusInspecoes");
                // Passes on the field's initial empty-is-min setting so that NULL dates stay empty
                // and compare as the minimum; values are read as local time.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", _concluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _placa = dr.GetString("Placa");
                _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
                _tipoServico = dr.GetString("TipoServico");
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                // When the main type-name column is empty, the alternative column is used instead;
                // Escopo below uses the same fallback.
                if (string.IsNullOrEmpty(_tipoCsvNome))
                {
                    _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
                }
                _escopo = dr.GetString("Escopo");
                if (string.IsNullOrEmpty(_escopo))
                {
                    _escopo = dr.GetString("EscopoSerpro");
                }
                _numeroCI = dr.GetInt32("NumeroCI");
                _inspecaoId = dr.GetInt32("InspecaoId");
                // Both registration sources are read, and CsvNumero decides at display time which
                // one to show.
                _csvNumeroDenatran = dr.GetInt32("DenatranCsvNumero");
                _csvDigitoVerificadorDenatran = dr.GetByte("DenatranCsvDigitoVerificador");
                _csvNumeroSerpro = dr.GetString("NumeroCsvSerpro");
            }
            catch (Exception ex)
            {
                // Any failure while reading a column, such as a missing column name, surfaces as a
                // DataReaderException wrapping the original exception.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        	// Bloco para carregar os filhos de SivWinInspecoesRealizadasPorEscopoViewChild
        }

        #endregion

    }
}
