/*
 * Turns one service record, from either the SivWin view or the SIVPP view, into one row of the
 * per-vehicle services report. Each constructor copies its source's fields, converts raw codes
 * into the shared service-status and vehicle-situation values, and sets _projeto to "sivwin",
 * "civ" or "cipp". Most string getters then show "-" in place of empty text. The Documento*
 * getters build file names from the service number, the inspection, certificate or order id, the
 * service type, the vehicle situation and the project. The *Projeto variants add the company id
 * and project to the front, and DocumentoRNCProjeto embeds DocumentoRNC under the same conditions.
 */
using System;
using SIV.Library.Servicos;
using Otimiza.Utility;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.ServicosVeiculo;
using SIVRelatorios.Library.Listas;

namespace SIVRelatorios.Library.ServicosRealizadosPorVeiculo
{
    /// <summary>
    /// Read-only report row: apart from Sequencial, all state is set once by one of the two
    /// constructors.
    /// </summary>
    [Serializable]
    public class ItensServicosRealizadosPorVeiculo
    {
        public DateTime AberturaDataHora
        { get { return _aberturaDataHora; } }

        public String AberturaDataHoraString
        {
            get
            {
                if (_aberturaDataHora.Equals(String.Empty))
                    return "-";

                return _aberturaDataHora.ToString();
            }
        }

        public String ServicoNumero
        {
            get
            {
                // Empty text is shown as "-" so report cells are not blank; the getters below
                // follow the same pattern.
                if (_servicoNumero.Equals(String.Empty))
                    return "-";

                return _servicoNumero;
            }
        }

        public Guid OrdemServicoID
        { get { return _ordemServicoID; } }

        public String Placa
        {
            get
            {
                if (_placa.Equals(String.Empty))
                    return "-";

                return _placa;
            }
        }

        public String Chassi
        {
            get
            {
                if (_chassi.Equals(String.Empty))
                    return "-";

                return _chassi;
            }
        }

        public String TipoCsvNome
        {
            get
            {
                if (_tipoCsvNome.Equals(String.Empty))
                    return "-";

                return _tipoCsvNome;
            }
        }

        public String TipoLaudoNome
        {
            get
            {
                if (_tipoLaudoNome.Equals(String.Empty))
                    return "-";

                return _tipoLaudoNome;
            }
        }

        public String ServicoStatus
        {
            get
            {
                if (_servicoStatus.Equals(String.Empty))
                    return "-";

                return _servicoStatus;
            }
        }

        public Decimal ValorServico
        { get { return _valorServico; } }

        public Decimal ValorBrutoServico
        { get { return _valorBrutoServico; } }

        public String SubGrupoDescricao
        {
            get
            {
                if (_subGrupoDescricao.Equals(String.Empty))
                    return "-";

                return _subGrupoDescricao;
            }
        }

        public String SituacaoVeiculo
        {
            get
            {
                if (_situacaoVeiculo.Equals(String.Empty))
                    return "-";

                return _situacaoVeiculo.ToString();
            }
        }

        public String StatusDaInspecao
        {
            get
            {
                if (_statusInspecao.Equals(String.Empty))
                    return "-";

                return _statusInspecao;
            }
        }

        public String InspecaoId
        {
            get
            {
                if (_inspecaoId.Equals(String.Empty))
                    return "-";

                return _inspecaoId;
            }
        }

        public Enums.EnumTipoRelatorioSivWinSIVPP TipoServico
        { get { return _tipoServico; } }

        public String ProjetoSisLitIdentificacao
        {
            get
            {
                if (_projetoSisLitIdentificacao.Equals(String.Empty))
                    return "-";

                return _projetoSisLitIdentificacao;
            }
        }

        public Boolean Aprovado
        { get { return _aprovado; } }

        public String PortariaSubGrupoNomeDescricaoServico
        {
            get
            {
                if (_portariaSubGrupoNomeDescricaoServico.Equals(String.Empty))
                    return "-";

                return _portariaSubGrupoNomeDescricaoServico;
            }
        }

        public String DocumentoLaudo
        {
            get
            {
                // Starts from the stored inspection id. For CIV and CIPP projects this is replaced
                // by the certificate number: the CIV number when it is non-empty, otherwise the
                // CIPP number.
                String inspecaoId = this._inspecaoId;
                if (_projeto == "civ" || _projeto == "cipp")
                {
                    if (!String.IsNullOrEmpty(NumeroCIV))
                    {
                        inspecaoId = NumeroCIV.ToString();
                    }
                    else
                    {
                        inspecaoId = NumeroCIPP.ToString();
                    }
                }
                // The service type picks the prefix. For example, a Denatran service "1234" with
                // inspection id "77" in a SivWin row gives "CSV_1234/77".
                switch (_tipoServico)
                {
                    case EnumTipoRelatorioSivWinSIVPP.Denatran:
                        {
                            return "CSV_" + _servicoNumero + "/" + inspecaoId;
                        }
                    case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                        {
                            // SISCSV names use only the formatted CsvSerpro value, built in the
                            // SivWin constructor, without the service number; with no CsvSerpro
                            // there is no document.
                            if (!String.IsNullOrEmpty(_csvSerpro))
                            {
                                return "SISCSV_" + _csvSerpro;
                            }
                            return String.Empty;
                        }
                    case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                        {
                            return "Laudo_" + _servicoNumero + "/" + inspecaoId;
                        }
                    case EnumTipoRelatorioSivWinSIVPP.CIV:
                        {
                            // A CIV service has a certificate only when the vehicle was approved;
                            // reproved or undefined vehicles get an empty name, and their RNC name
                            // comes from DocumentoRNC instead.
                            if (_situacaoVeiculo == SituacaoVeiculoInspecao.Aprovado)
                                return "Certificado_" + _servicoNumero + "/" + inspecaoId;

                            return String.Empty;
                        }
                    case EnumTipoRelatorioSivWinSIVPP.CIPP:
                        {
                            return "Certificado_" + _servicoNumero + "/" + inspecaoId;
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
        }

        public String DocumentoRNC
        {
            get
            {
                // Empty means the row has no RNC document.
                String strRetorno = String.Empty;

                // For CIV-type services the vehicle situation alone decides. For other types, a
                // SivWin row needs the inspection status text "Reprovada", while every
                // CIPP-project row gets an RNC name.
                if (_tipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.CIV))
                {
                    // Uses the raw inspection id, not the certificate number that DocumentoLaudo
                    // substitutes.
                    if (_situacaoVeiculo == SituacaoVeiculoInspecao.Reprovado)
                        strRetorno = String.Format("RNC_{0}/{1}", _servicoNumero, _inspecaoId);
                }
                else if ((_projeto == "sivwin" && _statusInspecao.Equals("Reprovada")) || _projeto == "cipp")
                {
                    strRetorno = String.Format("RNC_{0}/{1}", _servicoNumero, _inspecaoId);
                }
                return strRetorno;
            }
        }

        public String Projeto
        { get { return _projeto; } }

        public String DocumentoLaudoProjeto
        {
            get
            {
                String strRetorno = "";
                // Unlike DocumentoLaudo, CIV, CIPP and descontaminacao projects use the service
                // order GUID as the id here, not the certificate number.
                String inspecaoId = this._inspecaoId;

                if (_projeto == "civ" || _projeto == "cipp" || _projeto == "descontaminacao")
                {
                    inspecaoId = _ordemServicoID.ToString();
                }

                switch (_tipoServico)
                {
                    case EnumTipoRelatorioSivWinSIVPP.Denatran:
                        {
                            strRetorno = "CSV_" + _servicoNumero + "/" + inspecaoId;
                            break;
                        }
                    case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                        {
                            strRetorno = "Laudo_" + _servicoNumero + "/" + inspecaoId;
                            break;
                        }
                    // Approved CIV services get a "Laudo_" name here, where DocumentoLaudo gives
                    // "Certificado_".
                    case EnumTipoRelatorioSivWinSIVPP.CIV:
                        {
                            if (_situacaoVeiculo == SituacaoVeiculoInspecao.Aprovado)
                                strRetorno = "Laudo_" + _servicoNumero + "/" + inspecaoId;
                            else
                                strRetorno = String.Empty;

                            break;
                        }
                    case EnumTipoRelatorioSivWinSIVPP.CIPP:
                        {
                            strRetorno = "Laudo_" + _servicoNumero + "/" + inspecaoId;
                            break;
                        }
                    // SISCSV here uses the service number and id rather than the CsvSerpro value.
                    case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                        {
                            strRetorno = "SISCSV_" + _servicoNumero+"/"+inspecaoId;
                            break;
                        }
                    default:
                        {
                            strRetorno = String.Empty;
                            break;
                        }
                }

                // Returning early keeps an empty name empty instead of producing a bare
                // company/project prefix.
                if (String.IsNullOrEmpty(strRetorno))
                    return String.Empty;

                // For example, company G, project "cipp", order O, CIPP service 10 gives
                // "G_cipp_Laudo_10/O".
                return String.Format("{0}_{1}_{2}", EmpresaId, Projeto,strRetorno);
            }
        }

        public String DocumentoRNCProjeto
        {
            get
            {
                String strRetorno = String.Empty;

                // Uses the same conditions as DocumentoRNC, so the embedded RNC name is non-empty
                // whenever this branch builds a name. Example: "G_O_cipp_RNC_10/77".
                if (_tipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.CIV))
                {
                    if (_situacaoVeiculo == SituacaoVeiculoInspecao.Reprovado)
                        strRetorno = String.Format("{0}_{1}_{2}_{3}", EmpresaId, OrdemServicoID.ToString(), Projeto, DocumentoRNC);
                }
                else if ((_projeto == "sivwin" && _statusInspecao.Equals("Reprovada")) || _projeto == "cipp")
                {
                    strRetorno = String.Format("{0}_{1}_{2}_{3}", EmpresaId, OrdemServicoID.ToString(), Projeto, DocumentoRNC);
                }
                return strRetorno;
            }
        }

        public String NumeroCIV
        { get { return _numeroCIV; } }

        public String NumeroCIPP
        { get { return _numeroCIPP; } }

        public String NumeroCIVCIPP
        {
            get
            {
                // Prefers the CIV number and falls back to CIPP, matching the substitution in
                // DocumentoLaudo.
                if (!String.IsNullOrEmpty(NumeroCIV))
                {
                    return _numeroCIV;
                }
                else
                {
                    return _numeroCIPP;
                }
            }
        }

        public Guid EmpresaId
        { get { return _empresaId; } }

        public Boolean Cancelado
        { get { return _cancelado; } }

        public String Status
        { get { return _status; } }

        /// <summary>
        /// The only settable member. Neither constructor assigns it, so it stays 0 until the caller
        /// numbers the rows.
        /// </summary>
        public int Sequencial
        {
            get { return _sequencial; }
            set { _sequencial = value; }
        }

        public String Equipamento
        {
            get
            {
                // Writes "-" back into the field, so later reads return it directly. The SivWin
                // constructor never sets _equipamento, so those rows always show "-".
                if (_equipamento.Equals(String.Empty))
                    _equipamento = "-";

                return _equipamento;
            }
        }

        public String CsvSerpro
        { get { return _csvSerpro; } }

        private String _servicoNumero=String.Empty;
        private Guid _ordemServicoID=Guid.Empty;
        /// <summary>
        /// Placeholder value; both constructors overwrite it with the source's opening time.
        /// </summary>
        private DateTime _aberturaDataHora = DateTime.MaxValue;
        private String _placa = String.Empty;
        private String _chassi = String.Empty;
        private String _tipoCsvNome = String.Empty;
        private String _tipoLaudoNome = String.Empty;
        private String _servicoStatus = String.Empty;
        private Decimal _valorServico;
        private Decimal _valorBrutoServico;
        private String _subGrupoDescricao = String.Empty;
        private SituacaoVeiculoInspecao _situacaoVeiculo;
        private String _statusInspecao = String.Empty;
        /// <summary>
        /// Both constructors replace this default through TipoServicoListValue.GetEnum.
        /// </summary>
        private Enums.EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;
        private String _inspecaoId = String.Empty;
        private String _projetoSisLitIdentificacao = String.Empty;
        private Boolean _aprovado;
        private String _portariaSubGrupoNomeDescricaoServico = String.Empty;
        private String _projeto = String.Empty;
        private String _numeroCIV = String.Empty;
        private String _numeroCIPP = String.Empty;
        private Guid _empresaId = Guid.Empty;
        private Boolean _cancelado;
        private String _status = String.Empty;
        private int _sequencial;
        private String _equipamento = String.Empty;
        private String _csvSerpro = String.Empty;

        /// <summary>
        /// Builds a row from a SivWin record. Service status and vehicle situation arrive as
        /// numeric codes and are translated here. Project, certificate numbers and GUIDs are fixed,
        /// because this source has none.
        /// </summary>
        public ItensServicosRealizadosPorVeiculo(ServicosPorVeiculoSivWinViewChildInfo item)
        {
            _servicoNumero = item.ServicoNumero.ToString();
            _aberturaDataHora = item.AberturaDataHora;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _tipoCsvNome = item.TipoCsvNome;
            _tipoLaudoNome = item.TipoLaudoNome;
            _servicoStatus = item.ServicoStatus;
            _valorServico = item.ValorServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _subGrupoDescricao = item.SubGrupoDescricao;
            // _aprovado below is computed from this direct cast, before the situation is remapped
            // from its code further down.
            _situacaoVeiculo = (SituacaoVeiculoInspecao)item.SituacaoVeiculo;
            _statusInspecao = item.StatusInspecao.ToString();
            _inspecaoId = item.InspecaoId.ToString();
            _tipoServico = TipoServicoListValue.GetEnum(item.TipoServico);
            _projetoSisLitIdentificacao = item.ProjetoSisLitIdentificacao;
            if (_situacaoVeiculo == SituacaoVeiculoInspecao.Aprovado)
            {
                _aprovado = true;
            }
            else
            {
                _aprovado = false;
            }
            _portariaSubGrupoNomeDescricaoServico = item.PortariaSubGrupoNomeProjeto;

            // Code "0" maps to Aberto, "1" to Andamento, "2" to Pendente, and any other value,
            // including an unknown code, to Encerrado. This replaces the raw text copied above.
            if (item.ServicoStatus == "0")
            {
                _servicoStatus = SIV.Library.Servicos.StatusServico.Aberto.ToString();
            }
            else if (item.ServicoStatus == "1")
            {
                _servicoStatus = SIV.Library.Servicos.StatusServico.Andamento.ToString();
            }
            else if (item.ServicoStatus == "2")
            {
                _servicoStatus = SIV.Library.Servicos.StatusServico.Pendente.ToString();
            }
            else
            {
                _servicoStatus = SIV.Library.Servicos.StatusServico.Encerrado.ToString();
            }

            // Replaces the numeric text stored above with the StatusInspecao enum name, which
            // DocumentoRNC compares against "Reprovada".
            _statusInspecao = ((SIV.Library.Servicos.StatusInspecao)item.StatusInspecao).ToString();

            // Code 1 maps to Aprovado, 2 to Reprovado, and anything else to Indefinido. This is
            // the value the document getters test.
            if (item.SituacaoVeiculo == 2)
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Reprovado;
            }
            else if (item.SituacaoVeiculo == 1)
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Aprovado;
            }
            else
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Indefinido;
            }
            // Fixes the project so DocumentoRNC uses the SivWin rule, an RNC only when the
            // inspection is "Reprovada".
            _projeto = "sivwin";
            _numeroCIPP = String.Empty;
            _numeroCIV = String.Empty;
            _ordemServicoID = Guid.Empty;
            _empresaId = Guid.Empty;
            _cancelado = item.Cancelado;
            // Cancelled services stay in the report, but their description carries a visible
            // suffix.
            if (_cancelado)
            {
                _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
            if (!String.IsNullOrEmpty(item.CsvSerpro))
            {
                // Needs at least 15 characters, or Substring throws. For example,
                // "123456789012024" becomes "123456789-01/2024"; any characters after the 15th are
                // dropped.
                _csvSerpro = String.Format("{0}-{1}/{2}", item.CsvSerpro.Substring(0, 9), item.CsvSerpro.Substring(9, 2), item.CsvSerpro.Substring(11, 4));
            }
        }

        /// <summary>
        /// Builds a row from a SIVPP record. Status values come as codes that are translated
        /// through the SIVPP list classes. The project, certificate numbers, order and company ids
        /// and equipment come from the source.
        /// </summary>
        public ItensServicosRealizadosPorVeiculo(ServicosPorVeiculoSIVPPViewChildInfo item)
        {
            _servicoNumero = item.ServicoNumero.ToString();
            _aberturaDataHora = item.AberturaDataHora;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _valorServico = item.ValorServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _subGrupoDescricao = item.SubGrupoDescricao;
            _statusInspecao = item.StatusInspecao;
            _inspecaoId = item.InspecaoId.ToString();
            _projetoSisLitIdentificacao = String.Empty;
            // Taken straight from the source flag here, not derived from the vehicle situation as
            // in the SivWin constructor.
            _aprovado = item.Aprovado;
            _tipoServico = TipoServicoListValue.GetEnum(item.TipoServico);
            if (item.SituacaoVeiculo.Equals("1"))
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Aprovado;
            }
            else if (item.SituacaoVeiculo.Equals("2"))
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Reprovado;
            }
            else
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Indefinido;
            }
            _portariaSubGrupoNomeDescricaoServico = item.DescricaoServico;
            // Turns the raw status code into its enum and then into the display text held by the
            // list class.
            var itemSTatusEnum = SIVPP.Library.Listas.StatusOrdemServicoListValue.GetEnum(item.StatusServico);
            _servicoStatus = SIVPP.Library.Listas.StatusOrdemServicoListValue.GetValor(itemSTatusEnum);

            var statusInspecaoItem = SIVPP.Library.Listas.SituacaoInspecaoListValue.GetEnum(item.StatusInspecao);
            _statusInspecao = SIVPP.Library.Listas.SituacaoInspecaoListValue.GetValor(statusInspecaoItem);

            // Because it runs later, this boolean test sets the stored situation: false gives
            // Reprovado and true gives Aprovado.
            if (!item.SituacaoVeiculo)
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Reprovado;
            }
            else if (item.SituacaoVeiculo)
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Aprovado;
            }
            else
            {
                _situacaoVeiculo = SIV.Library.Servicos.SituacaoVeiculoInspecao.Indefinido;
            }
            _numeroCIPP = item.NumeroCIPP;
            _numeroCIV = item.NumeroCIV;
            // A non-empty CIV number marks the row as a CIV project; otherwise it is treated as
            // CIPP. This choice drives the id substitution and the RNC rules in the getters.
            if (!String.IsNullOrEmpty(_numeroCIV))
            {
                _projeto = "civ";
            }
            else
            {
                _projeto = "cipp";
            }
            // Only this constructor supplies the order and company GUIDs that the *Projeto names
            // embed.
            _ordemServicoID = item.OrdemServicoID;
            _empresaId = item.EmpresaId;
            _cancelado = item.Cancelado;
            if (_cancelado)
            {
                _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
            // Copied as is; the Equipamento getter turns an empty value into "-".
            _equipamento = item.Equipamento;
        }
    }
}
