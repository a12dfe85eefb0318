using System;
using System.Text;
using Csla;
using Csla.Data;
using Otimiza;
using SIVPP.Library.Pqvi.PlanoQuinquenalVerificacaoInmetro;
using SIV.Library.Inspecoes;
using SIV.Library.ServicoHistoricos;

namespace SIVRelatorios.Library.Views.InspecoesRealizadas
{
    /// <summary>
    /// Registro da View: RelatoriosSiv_SivWin_InspecoesRealizadas_View.
    /// </summary>
    [System.Serializable]
    public class InspecoesRealizadasViewChild : BusinessBase<InspecoesRealizadasViewChild>
    {
        #region Atributos
        private int _servicoNumero = 0;
        private int _notaFiscal = 0;
        private DateTime _dataAbertura = DateTime.MinValue;
        /// <summary>
        /// Public so the list can copy the ordinal between items directly. It starts at 1, so
        /// InspecaoOrdem reads "1ª" until the list assigns another value.
        /// </summary>
        public int _inspecaoOrdem = 1;
        private DateTime _dataHoraInicio = DateTime.MinValue;
        private string _inspetor = string.Empty;
        private int _statusInspecao;
        private DateTime _dataHoraFim = DateTime.MinValue;
        /// <summary>
        /// Public and defaulting to 0, so StatusRetorno reads "Nova" until the list sets it.
        /// </summary>
        public int _statusRetorno = 0;
        private string _portariaInmetro = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoCsv = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _marcaModelo = string.Empty;
        private int _csvNumeroDenatran;
        private byte _csvDigitoVerificadorDenatran;
        private string _csvNumeroSerpro;
        private string _descricao = string.Empty;
        #endregion

        #region Propriedades
        /// <summary>
        /// Retorna número do serviço.
        /// </summary>
        public int ServicoNumero { get { return _servicoNumero; } }

        /// <summary>
        /// Retorna número do serviço em string.
        /// </summary>
        public string ServicoNumeroString { get { return _servicoNumero.ToString().PadLeft(6, '0'); } }

        /// <summary>
        /// Retorna nota fiscal em string.
        /// </summary>
        public string NotaFiscalString { get { return _notaFiscal.ToString(); } }

        /// <summary>
        /// Retorna inspeção realizada.
        /// </summary>
        public String InspecaoOrdem { get { return _inspecaoOrdem.ToString() + "ª"; } set { _inspecaoOrdem = Convert.ToInt32(value); } }

        /// <summary>
        /// Retorna data e hora de abertura do serviço.
        /// </summary>
        public DateTime DataAbertura { get { return _dataAbertura; } }
        
        /// <summary>
        /// Retorna data e hora de início de inspeção.
        /// </summary>
        public DateTime DataHoraInicio { get { return _dataHoraInicio; } }

        /// <summary>
        /// Retorna data e hora de início de inspeção.
        /// </summary>
        public string DataHoraInicioString { get { return _dataHoraInicio.ToString("dd/MM/yyyy HH:mm:ss"); } }

        /// <summary>
        /// Retorna o inspetor.
        /// </summary>
        public string Inspetor { get { return _inspetor; } }
        
        /// <summary>
        /// Retorna status da inspeção.
        /// </summary>
        public string StatusInspecao
        {
            get
            {
                // Maps the StatusInspecoes code to its label. Any code outside 0 to 7 shows "ND".
                switch (_statusInspecao)
                {
                    case 0: return "Aberta";
                    case 1: return "Aprovada";
                    case 2: return "Reprovada";
                    case 3: return "Cancelada";
                    case 4: return "Vencida";
                    case 5: return "Em Correção";
                    case 6: return "Corrigida";
                    case 7: return "Reprovada SISCSV";
                    default: return "ND";
                }
            }
        }
        
        /// <summary>
        /// Retorna o tempo gasto na inspeção.
        /// </summary>
        TimeSpan _tempoGasto 
        { 
            get 
            {
                // SafeDataReader returns DateTime.MinValue for a null end time, so an inspection
                // without an end has no duration.
                if (_dataHoraFim != DateTime.MinValue)
                {
                    // Only approved or rejected inspections report a duration. Every other status
                    // yields TimeSpan.Zero, which TempoGastoString shows as "-".
                    if (_statusInspecao == (int)InspecaoStatusListValue.Aprovada || _statusInspecao == (int)InspecaoStatusListValue.Reprovada)
                    {
                        return _dataHoraFim - _dataHoraInicio;
                    }
                }
                return TimeSpan.Zero;
            } 
        }

        public TimeSpan TempoGasto { get { return _tempoGasto; } }
        
        /// <summary>
        /// Retorna tempo gasto na inspeção em formato string.
        /// </summary>
        public string TempoGastoString 
        {
            // Keeps the first eight characters of the TimeSpan text. For example, 01:02:03.5000000
            // becomes "01:02:03".
            get { return _tempoGasto != TimeSpan.Zero ? _tempoGasto.ToString().Substring(0, 8) : "-"; }
        }

        /// <summary>
        /// Retorna portaria nmetro.
        /// </summary>
        public string PortariaInmetro { get { return _portariaInmetro; } }

        /// <summary>
        /// Retorna placa.
        /// </summary>
        public string Placa { get { return _placa; } }

        /// <summary>
        /// Retorna chassi.
        /// </summary>
        public string Chassi { get { return _chassi; } }

        /// <summary>
        /// Retorna a placa, se possivel, ou o chassi.
        /// </summary>
        public string PlacaOuChassi { get { return string.IsNullOrEmpty(_placa) ? _chassi : _placa; } }

        /// <summary>
        /// Retorna o tipo de csv, tratando laudo e laudo sislit.
        /// </summary>
        public string TipoCsv
        {
            get
            {
                // The default is written back into the field, so later reads return it directly.
                // An empty type becomes "LAUDO" when there is no SisLit project and "LAUDO SISLIT"
                // when there is one.
                if (String.IsNullOrEmpty(_tipoCsv) && String.IsNullOrEmpty(_projetoSisLitIdentificacao))
                {
                    _tipoCsv = "LAUDO";
                }

                if (string.IsNullOrEmpty(_tipoCsv) && !string.IsNullOrEmpty(_projetoSisLitIdentificacao))
                {
                    _tipoCsv = "LAUDO SISLIT";
                }
                // The combined GNV type is split by portaria on every read and never stored.
                // Portarias 203/2002 and 49/2010 count as initial; any other value counts as
                // removal.
                if (_tipoCsv == "GNV - INICIAL OU RETIRADA")
                {
                    if (_portariaInmetro == "203/2002" || _portariaInmetro == "49/2010")
                    {
                        return "GNV - INICIAL";
                    }
                    else
                    {
                        return "GNV - RETIRADA";
                    }
                }
                return _tipoCsv;
            }

        }
        
        /// <summary>
        /// Retorna o projetosislit identificação.
        /// </summary>
        public String ProjetoSisLitIdentificacao { get { return _projetoSisLitIdentificacao; } }
        
        /// <summary>
        /// Retorna status de retorno da inspeção.
        /// </summary>
        public string StatusRetorno 
        { 
            get 
            {
                switch (_statusRetorno)
                {
                    case 0 : return "Nova";
                    case 1 : return "Retorno Mesmo Dia";
                    case 2 : return "Retorno Outro Dia";
                    default : return "ND";
                }
            }
            // Only the three labels the getter produces are accepted. Any other string leaves
            // _statusRetorno unchanged.
            set
            {
                if (value == "Nova")
                {
                    _statusRetorno = 0;
                    return;
                }
                if (value == "Retorno Mesmo Dia")
                {
                    _statusRetorno = 1;
                    return;
                }
                if (value == "Retorno Outro Dia")
                {
                    _statusRetorno = 2;
                    return;
                }
            }
        }
        
        /// <summary>
        /// Retorna marca e modelo de veículos.
        /// </summary>
        public string MarcaModelo { get { if (_marcaModelo.Equals(String.Empty)) { _marcaModelo = "-"; return _marcaModelo; } return _marcaModelo; } }


        /// <summary>
        /// Retorna número da inspeção liberado pelo denatran.
        /// </summary>
        public string CsvNumero
        {
            get
            {
                // With neither a Serpro number nor a Denatran number, the result is "-".
                if (string.IsNullOrEmpty(_csvNumeroSerpro) && _csvNumeroDenatran == 0)
                {
                    return "-";
                }

                if (string.IsNullOrEmpty(_csvNumeroSerpro))
                {
                    // Pads the Denatran number to 9 digits and the check digit to 2. For example,
                    // 12345 and 7 give "000012345-07".
                    return string.Format("{0}-{1}", _csvNumeroDenatran.ToString().PadLeft(9, '0'), _csvDigitoVerificadorDenatran.ToString().PadLeft(2, '0'));
                }
                else
                {
                    // The Serpro number is stripped of any existing mask before the mask is
                    // applied, so stored values with or without punctuation render the same way.
                    return MaskedString.RenderMask(MaskedString.RemoveMask(_csvNumeroSerpro), "#########-##/####");
                }
            }
        }
        
        /// <summary>
        /// Retorna a descrição do tipo de servição de aferição.
        /// </summary>
        public string Descricao { get { return _descricao; } }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// The identity is the service number, so several inspections of one service share the same
        /// id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoNumero;
        }

        /// <summary>
        /// Recupera o registro com base no DataReader.
        /// </summary>
        /// <param name="dr">DataReader</param>
        /// <returns>Registro.</returns>
        internal static InspecoesRealizadasViewChild GetInspecoesRealizadasViewChild(SafeDataReader dr)
        {
            return new InspecoesRealizadasViewChild(dr);
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private InspecoesRealizadasViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Métodos Internos
        /// <summary>
        /// Método que preenche o registro de acordo com dr.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Método de preenchimento do registro.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Dados do Serviço
            _servicoNumero             = dr.GetInt32("ServicoNumero");
            _dataAbertura              = dr.GetDateTime("AberturaDataHora");

            // Dados da Inspeção
            _dataHoraInicio            = dr.GetDateTime("DataHoraInicio");
            _dataHoraFim               = dr.GetDateTime("DataHoraFim");

            // Portaria
            _portariaInmetro           = dr.GetString("PortariaInmetro");
            // Fallback chain: PortariaInmetro, then SubGrupoDescricao, then
            // ProjetoSisLitIdentificacao. SafeDataReader returns an empty string for nulls, so the
            // Equals(string.Empty) test also catches null columns. The result feeds the GNV split
            // in TipoCsv.
            if (_portariaInmetro.Equals(string.Empty))
                _portariaInmetro       = dr.GetString("SubGrupoDescricao");
            if (_portariaInmetro.Equals(string.Empty))
                _portariaInmetro       = dr.GetString("ProjetoSisLitIdentificacao");
            
            //Placa
            _placa                     = dr.GetString("Placa");
            _chassi                    = dr.GetString("Chassi");

            //Quem realizou o serviço
            _inspetor                  = dr.GetString("ConfirmadoNome");

            //TipoCsv
            _tipoCsv                   = dr.GetString("TipoCsvNome");
            // When the Denatran CSV type name is absent, the Serpro name is used instead.
            if (string.IsNullOrEmpty(_tipoCsv))
            {
                _tipoCsv               = dr.GetString("TipoCsvSerproNome");
            }

            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            _marcaModelo                = dr.GetString("MarcaModelo");
            // Same fallback as for the CSV type: the Serpro brand and model are used when the main
            // column is empty.
            if (string.IsNullOrEmpty(_marcaModelo)) _marcaModelo = dr.GetString("MarcaModeloSerpro");

            //Dados da Fatura
            _notaFiscal = dr.GetInt32("Numero");
            // The column holds a byte; it is widened to int for the StatusInspecao switch and the
            // status comparisons.
            _statusInspecao = Convert.ToInt32(dr.GetByte("StatusInspecoes"));

            //Denatran
            _csvNumeroDenatran = dr.GetInt32("DenatranCsvNumero");
            _csvDigitoVerificadorDenatran = dr.GetByte("DenatranCsvDigitoVerificador");
            _csvNumeroSerpro = dr.GetString("NumeroCsvSerpro");
        }
        #endregion
    }
}
