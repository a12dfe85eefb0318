using System;
using System.Text;
using Csla;
using Otimiza;
using SIV.Library.Inspecoes;
using Csla.Data;
using SIV.Library.Clientes;
using SIV.Library.Servicos;

namespace SIVRelatorios.Library.Views.InspecoesRealizadasPorPortaria
{
    /// <summary>
    /// Registro da View:
    /// RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View.
    /// </summary>
    [Serializable]
    public class InspecoesRealizadasPorPortariaViewChild : ReadOnlyBase<InspecoesRealizadasPorPortariaViewChild>
    {
        #region Atributos
        private int _inspecaoId = 0;
        private int _servicoNumero = 0;
        private byte _statusServico = 0;
        private byte _statusInspecoes = 0;

        /// <summary>
        /// Passing true makes an empty date compare as DateTime.MinValue. TempoGasto depends on
        /// this.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(true);
        private SmartDate _concluidoDataHora = new SmartDate(true);

        private string _placa = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _tipoCsvNomeSerpro = string.Empty;
        private byte _situacaoVeiculo = 0;
        private TipoServicoEnum _tipoServico = 0;

        private string _portariaInmetro = string.Empty;
        private string _descricao = string.Empty;

        private int _numeroCI = 0;
        private int _numeroCsvDenatran;
        /// <summary>
        /// Held as int although it is read from a byte column. The widening happens in FetchObject.
        /// </summary>
        private int _numeroCsvDigitoVerificador;
        private string _numeroCsvSerpro = string.Empty;
        #endregion

        #region Propriedades
        /// <summary>
        /// Retorna o código da inspeção.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        /// <summary>
        /// Retorna o número do serviço.
        /// </summary>
        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }

        /// <summary>
        /// Retorna o status do serviço.
        /// </summary>
        public byte StatusServico
        {
            get { return _statusServico; }
        }

        /// <summary>
        /// Retorna o status da inspeção.
        /// </summary>
        public byte StatusInspecoes
        {
            get { return _statusInspecoes; }
        }

        /// <summary>
        /// Retorna o status da inspeção.
        /// </summary>
        public string StatusInspecoesString
        {
            get
            {
                // Two-letter codes for the same status numbers labelled in full elsewhere. Unknown
                // codes give an empty string.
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
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Retorna a data de abertura.
        /// </summary>
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }

        /// <summary>
        /// Retorna a data abertura em formato string.
        /// </summary>
        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }

        /// <summary>
        /// Retorna a data de conclusão.
        /// </summary>
        public DateTime ConcluidoDataHora
        {
            get { return _concluidoDataHora.Date; }
        }

        /// <summary>
        /// Retorna a data de conclusão em formato string.
        /// </summary>
        public string ConcluidoDataHoraString
        {
            get { return _concluidoDataHora.Text; }
        }

        /// <summary>
        /// Retorna a placa do veículo.
        /// </summary>
        public string Placa
        {
            get { return _placa; }
        }

        /// <summary>
        /// Retorna o tipo do CSV.
        /// </summary>
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        /// <summary>
        /// Retorna a situação do veículo.
        /// </summary>
        public byte SituacaoVeiculo
        {
            get { return _situacaoVeiculo; }
        }

        /// <summary>
        /// Retorna o tipo de serviço.
        /// </summary>
        public TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// Retorna o tipo de serviço em formato string.
        /// </summary>
        public string TipoServicoString
        {
            get { return SIV.Library.Listas.TipoServico.TipoServicoListValue.GetValor(_tipoServico); }
        }

        /// <summary>
        /// Retorna o código do tipo de serviço.
        /// </summary>
        public string TipoServicoCodigo
        {
            get { return SIV.Library.Listas.TipoServico.TipoServicoListValue.GetCodigo(_tipoServico); }
        }

        /// <summary>
        /// Retorna a portaria inmetro.
        /// </summary>
        public string PortariaInmetro
        {
            get { return _portariaInmetro; }
        }

        /// <summary>
        /// Retorna a descrição do serviço de aferição.
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>
        /// Retorna o número da CI em formato string.
        /// </summary>
        public string NumeroCI
        {
            get { return _numeroCI.ToString(); }
        }

        /// <summary>
        /// Retorna o tempo gasto na inspeção.
        /// </summary>
        public TimeSpan TempoGasto
        {
            get
            {
                // A missing conclusion date is MinValue, so it compares earlier than the opening
                // date. The inspection is then treated as still open and measured up to now:
                // opened at 08:00 and read at 10:30 gives 02:30.
                if (_aberturaDataHora > _concluidoDataHora)
                {
                    return DateTime.Now.Subtract(_aberturaDataHora.Date);
                }
                else
                {
                    return _concluidoDataHora.Subtract(_aberturaDataHora.Date);
                }
            }
        }

        /// <summary>
        /// Retorna o CSV ideal.
        /// </summary>
        public string NumeroCsv
        {
            get
            {
                // Visual services use the masked Serpro number. Laudo services use the Denatran
                // number padded to 9 digits with a 2-digit check digit, so 12345 and 7 give
                // "000012345-07". Any other type shows "NI".
                if (_tipoServico == TipoServicoEnum.Visual)
                {
                    return MaskedString.RenderMask(MaskedString.RemoveMask(_numeroCsvSerpro), "#########-##/####");
                }
                else
                    if (_tipoServico == TipoServicoEnum.Laudo)
                    {
                        return string.Format("{0}-{1}", _numeroCsvDenatran.ToString().PadLeft(9, '0'), _numeroCsvDigitoVerificador.ToString().PadLeft(2, '0'));
                    }
                    else
                        return "NI";
            }
        }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Several inspections of the same service share this id.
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
        internal static InspecoesRealizadasPorPortariaViewChild Get(SafeDataReader dr)
        {
            return new InspecoesRealizadasPorPortariaViewChild(dr);
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private InspecoesRealizadasPorPortariaViewChild(SafeDataReader dr)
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
            FetchChildren(dr);
        }

        /// <summary>
        /// Método de preenchimento do registro.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Any read failure, including a missing column, is rethrown as DataReaderException
            // with the original exception inside.
            try
            {
                _inspecaoId = dr.GetInt32("InspecaoId");
                _servicoNumero = dr.GetInt32("ServicoNumero");
                _statusServico = dr.GetByte("StatusServico");
                _statusInspecoes = dr.GetByte("StatusInspecoes");

                // Reuses each field's EmptyIsMin setting so null dates stay at MinValue. Values
                // are tagged as local time.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", _concluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);

                _placa = dr.GetString("Placa");
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _tipoCsvNomeSerpro = dr.GetString("TipoCsvSerproNome");
                _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
                // The view stores the service type as text, which is converted to TipoServicoEnum
                // here.
                _tipoServico = SIV.Library.Listas.TipoServico.TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));

                _portariaInmetro = dr.GetString("PortariaInmetro");
                _descricao = dr.GetString("Descricao");

                _numeroCI = dr.GetInt32("NumeroCI");

                _numeroCsvDenatran = dr.GetInt32("DenatranCsvNumero");
                _numeroCsvDigitoVerificador = dr.GetByte("DenatranCsvDigitoVerificador");
                _numeroCsvSerpro = dr.GetString("NumeroCsvSerpro");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

    }
}
