/*
 * Holds one report row read from a SafeDataReader when created through NewRNC, with the same
 * columns and display rules as Laudo. Empty text is shown as "-", byte status codes become enum
 * names, and Documento builds an "RNC_" label from the service and inspection numbers. All values
 * are set in the constructor and only read afterwards.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Text;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{
    public class RNC
    {
        private int _servicoNumero;
        private int _inspecaoId;
        /// <summary>
        /// Raw byte codes; ServicoStatusString, StatusInspecaoString and SituacaoVeiculoString
        /// translate them for display.
        /// </summary>
        private byte _servicoStatus;
        private byte _statusInspecao;
        private byte _situacaoVeiculo;

        public int ServicoNumero { get { return _servicoNumero; } }

        public SmartDate AberturaDataHora { get { return _aberturaDataHora; } }

        public string AberturaDataHoraString
        {
            get
            {
                // Equals compares against the empty SmartDate, which is what a null date column
                // produces at fetch.
                if (_aberturaDataHora.Equals(new SmartDate(false)))
                    return "-";
                return _aberturaDataHora.ToString("dd/MM/yyyy HH:mm:ss");
            }
        }

        public string Placa
        {
            get
            {
                if (_placa.Equals(string.Empty))
                    return "-";
                return _placa;
            }
        }

        public string Chassi
        {
            get
            {
                if (_chassi.Equals(string.Empty))
                    return "-";
                return _chassi;
            }
        }

        public string PlacaOuChassi
        {
            get
            {
                // Returns the chassis when the plate is null or empty, and returns raw text
                // without the "-" placeholder.
                if (string.IsNullOrEmpty(_placa))
                    return _chassi;
                return _placa;
            }
        }

        public string TipoCsvNome
        {
            get
            {
                if (_tipoCsvNome.Equals(string.Empty))
                    return "-";
                return _tipoCsvNome;
            }
        }

        public string TipoLaudoNome
        {
            get
            {
                if (_tipoLaudoNome.Equals(string.Empty))
                    return "-";
                return _tipoLaudoNome;
            }
        }

        public string ProjetoSisLitIdentificacao
        {
            get
            {
                if (_projetoSisLitIdentificacao.Equals(string.Empty))
                    return "-";
                return _projetoSisLitIdentificacao;
            }
        }

        public string ValorServico
        {
            get
            {
                // The stored text is already currency-formatted, and {0:C} does not change a
                // string argument.
                if (_valorServico.Equals(string.Empty))
                    return "-";
                return string.Format("{0:C}", _valorServico);
            }
        }

        public string SubGrupoDescricao
        {
            get
            {
                if (_subGrupoDescricao.Equals(string.Empty))
                    return "-";

                return _subGrupoDescricao;
            }
        }

        public byte ServicoStatus { get { return _servicoStatus; } }

        public string ServicoStatusString
        {
            get
            {
                var statusServico = string.Empty;

                // Codes 0 to 3 each have a name, for example 2 is CANCELADO. Higher codes show
                // "-".
                switch (_servicoStatus)
                {
                    case 0:
                        statusServico = SIV.Library.Servicos.StatusServico.EMABERTO.ToString();
                        break;
                    case 2:
                        statusServico = SIV.Library.Servicos.StatusServico.CANCELADO.ToString();
                        break;
                    case 1:
                        statusServico = SIV.Library.Servicos.StatusServico.FINALIZADO.ToString();
                        break;
                    case 3:
                        statusServico = SIV.Library.Servicos.StatusServico.ABERTO.ToString();
                        break;
                }

                if (statusServico.Equals(string.Empty))
                    return "-";

                return statusServico;
            }
        }

        public byte StatusdaInspecao { get { return _statusInspecao; } }

        public string StatusInspecaoString
        {
            get
            {
                var statusInspecao = string.Empty;

                // Codes 0 to 5 map to inspection states, for example 3 is APROVADO. Anything else
                // shows "-".
                switch (_statusInspecao)
                {
                    case 0:
                        statusInspecao = SIV.Library.Servicos.StatusInspecao.PENDENTE.ToString();
                        break;
                    case 1:
                        statusInspecao = SIV.Library.Servicos.StatusInspecao.CANCELADO.ToString();
                        break;
                    case 2:
                        statusInspecao = SIV.Library.Servicos.StatusInspecao.REPROVADO.ToString();
                        break;
                    case 3:
                        statusInspecao = SIV.Library.Servicos.StatusInspecao.APROVADO.ToString();
                        break;
                    case 4:
                        statusInspecao = SIV.Library.Servicos.StatusInspecao.VISTORIADO.ToString();
                        break;
                    case 5:
                        statusInspecao = SIV.Library.Servicos.StatusInspecao.FINALIZADO.ToString();
                        break;
                }

                if (statusInspecao.Equals(string.Empty))
                    return "-";

                return statusInspecao;
            }
        }

        public byte SituacaoVeiculo { get { return _situacaoVeiculo; } }

        public string SituacaoVeiculoString
        {
            get
            {
                // Code 2 is APROVADO and 1 is CORRIGIDO. All other codes, 0 included, fall through
                // to REPROVADO.
                if (_situacaoVeiculo.Equals(2))
                    return SIV.Library.Servicos.SituacaoVeiculoInspecao.APROVADO.ToString();
                else if (_situacaoVeiculo.Equals(1))
                    return SIV.Library.Servicos.SituacaoVeiculoInspecao.CORRIGIDO.ToString();
                else
                    return SIV.Library.Servicos.SituacaoVeiculoInspecao.REPROVADO.ToString();
            }
        }

        SIVRelatorios.Library.Enums.EnumTipoRelatorioSivWinSIVPP _tipoServico = Enums.EnumTipoRelatorioSivWinSIVPP.TODOS;

        public string Documento
        {
            get
            {
                // The prefix does not depend on the service type; for example, service 123 with
                // inspection 45 always gives "RNC_123/45".
                return "RNC_" + _servicoNumero.ToString() + "/" + _inspecaoId.ToString();
            }
        }

        /// <summary>
        /// Starts as the empty date, so its EmptyIsMin flag (false) can be passed to GetSmartDate
        /// during the fetch.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);

        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _valorServico = string.Empty;
        private string _subGrupoDescricao = string.Empty;

        public static RNC NewRNC(SafeDataReader dr)
        {
            return new RNC(dr);
        }

        private RNC(SafeDataReader dr)
        {
            FecthObject(dr);
        }

        private void FecthObject(SafeDataReader dr)
        {
            // A null column becomes an empty SmartDate, which AberturaDataHoraString shows as "-".
            _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, System.DateTimeKind.Local);
            _servicoNumero = dr.GetInt32("ServicoNumero");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _tipoServico = SIVRelatorios.Library.Listas.TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
             // SafeDataReader yields 0 for null, so this always stores currency text such as the
             // culture's rendering of zero.
             _valorServico = dr.GetDecimal("ValorServico").ToString("C");
            _subGrupoDescricao = dr.GetString("SubGrupoDescricao");


            // Null byte columns read as 0 and are then interpreted by the status switches.
            _servicoStatus = dr.GetByte("ServicoStatus");
            _statusInspecao = dr.GetByte("StatusInspecao");
            _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
        }

        public void DocumentoLaudo()
        {

        }
    }
}
