/*
 * Holds one row of the per-vehicle services report, built from either a SIVWIN view row or an
 * SIVPP view row through the matching constructor. Each constructor copies the view fields into
 * private fields and turns numeric or coded status values into display names, then sets the
 * project string ("sivwin", "civ" or "cipp"). Read-only properties expose those fields, many
 * replacing an empty string with "-". Other properties derive document names: laudo, certificate
 * or CSV names, RNC names, and file-name forms prefixed with company, order id and project. The
 * project, the report service type and the vehicle situation together decide which document names
 * come out non-empty. Only Sequencial can be changed after construction.
 */
using System;
using SIV.Library.Servicos;
using SIV.Library;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.ServicosRealizadosPorVeiculoRenavam
{
    /// <summary>
    /// Itens do relatorio de serviços por veículo da tela de serviços por veículos do SIV_WIN e SIVPP
    /// </summary>
    [Serializable]
    public class ItensServicosRealizadosPorVeiculoRenavam
    {
        #region Propriedades públicas

        /// <summary>
        /// Retorna a data abertura do serviço
        /// </summary>
        public DateTime AberturaDataHora { get { return _aberturaDataHora; } }

        /// <summary>
        /// Retorna a data abertura do serviço, se data = vazia mostra "-"
        /// </summary>
        public string AberturaDataHoraString
        {
            get
            {
                if (_aberturaDataHora.Equals(String.Empty)) return "-";
                // Formats with the parameterless DateTime.ToString, so the text follows the
                // current culture of the thread reading the report.
                return _aberturaDataHora.ToString();
            }
        }


        /// <summary>
        /// Retorna o numero do serviço, se numero = vazia mostra "-"
        /// </summary>
        public string ServicoNumero
        {
            get
            {
                // _servicoNumero always comes from a ToString call in the constructors, so it is
                // never null here.
                if (_servicoNumero.Equals(String.Empty)) return "-";
                return _servicoNumero;
            }
        }

        /// <summary>
        /// Retorna o ordemServicoId
        /// </summary>
        public Guid OrdemServicoID { get { return _ordemServicoID; } }

        /// <summary>
        /// Retorna a placa do veiculo, se placa=vazio retorna "-"
        /// </summary>
        public string Placa
        {
            get
            {
                // Expects _placa to be non-null: the field starts as String.Empty, but both
                // constructors copy the view's Placa as is, and calling Equals on null would
                // throw.
                if (_placa.Equals(String.Empty)) return "-";
                return _placa;
            }
        }

       /// <summary>
        /// Retorna nome do tipo de CSV, caso vazio retorna "-"
        /// </summary>
        public string TipoCsvNome
        {
            get
            {
                if (_tipoCsvNome.Equals(String.Empty)) return "-";
                return _tipoCsvNome;
            }
        }

        /// <summary>
        /// Retorna o nome Tipo laudo, caso vazio retorna "-"
        /// </summary>
        public string TipoLaudoNome
        {
            get
            {
                if (_tipoLaudoNome.Equals(String.Empty)) return "-";
                return _tipoLaudoNome;
            }
        }


        /// <summary>
        /// Retorna o Status do serviço, caso vazio retorna "-"
        /// </summary>
        public string ServicoStatus
        {
            get
            {
                if (_servicoStatus.Equals(String.Empty)) return "-";
                return _servicoStatus;
            }
        }

        /// <summary>
        /// Retorna o valor liquido do serviço
        /// </summary>
        public decimal ValorServico
        {
            get { return _valorServico; }
        }

        /// <summary>
        /// Retorna o valor bruto do serviço
        /// </summary>
        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }

        /// <summary>
        /// Retorna a descrição do subgrupo, caso  vazio retorna "-"
        /// </summary>
        public string SubGrupoDescricao
        {
            get
            {
                if (_subGrupoDescricao.Equals(String.Empty)) return "-";
                return _subGrupoDescricao;
            }
        }

        /// <summary>
        /// Retorna a situação veiculo, caso vazio retorna "-"
        /// </summary>
        public string SituacaoVeiculo
        {
            get
            {
                if (_situacaoVeiculo.Equals(String.Empty)) return "-";
                // Returns the enum member name, for example "Aprovada" or "Reprovada", as set by
                // the constructor mapping.
                return _situacaoVeiculo.ToString();
            }
        }

        /// <summary>
        /// Retorna o status da inspeção, caso vazio retorna "-"
        /// </summary>
        public string StatusDaInspecao
        {
            get
            {
                if (_statusInspecao.Equals(String.Empty)) return "-";
                return _statusInspecao;
            }
        }

        /// <summary>
        /// Retorna o nunmero da inspeção, caso vazio retorna "-"
        /// </summary>
        public string InspecaoId
        {
            get
            {
                if (_inspecaoId.Equals(String.Empty)) return "-";
                return _inspecaoId;
            }
        }

        /// <summary>
        /// Retorna o tipo do servico SIVWIN, SIVPP...
        /// </summary>
        public EnumTipoRelatorioSivWinSIVPP TipoServico { get { return _tipoServico; } }

        /// <summary>
        /// Retorna o projeto SISLIT identificacao, caso vazio retorna "-"
        /// </summary>
        public string ProjetoSisLitIdentificacao
        {
            get
            {
                if (_projetoSisLitIdentificacao.Equals(String.Empty)) return "-";
                return _projetoSisLitIdentificacao;
            }
        }

        /// <summary>
        /// Retorna true se situacao igual aprovado
        /// </summary>
        public bool Aprovado { get { return _aprovado; } }

        /// <summary>
        /// Retorna o nome do subgrupo da tabela Portaria, caso vazio retonar "-"
        /// </summary>
        public string PortariaSubGrupoNomeDescricaoServico
        {
            get
            {
                if (_portariaSubGrupoNomeDescricaoServico.Equals(String.Empty)) return "-";
                return _portariaSubGrupoNomeDescricaoServico;
            }
        }

        /// <summary>
        /// Retorna Laudo_X/Y or CSV_X/Y or Certificado_X/Y, X = ServicoNumero e Y = inspecaoId
        /// </summary>
        public string DocumentoLaudo
        {
            get
            {
                string inspecaoId = _inspecaoId;
                // Only SIVPP rows have project "civ" or "cipp"; for "sivwin" rows the inspection
                // id is kept, since their CIV and CIPP numbers are empty.
                if (_projeto == "civ" || _projeto == "cipp")
                {
                    // Prefers the CIV number and falls back to the CIPP number, the same order as
                    // NumeroCIVCIPP. Example: NumeroCIV "" and NumeroCIPP "77" give inspecaoId
                    // "77".
                    if (!String.IsNullOrEmpty(NumeroCIV)) inspecaoId = NumeroCIV.ToString();
                    else inspecaoId = NumeroCIPP.ToString();
                }

                // Example with _servicoNumero "123" and inspecaoId "45": Denatran gives
                // "CSV_123/45", LaudoGeral gives "Laudo_123/45", CIPP gives "Certificado_123/45",
                // and any other type gives an empty string.
                switch (_tipoServico)
                {
                    case EnumTipoRelatorioSivWinSIVPP.Denatran:
                        return "CSV_" + _servicoNumero + "/" + inspecaoId;
                    case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                        // The SISCSV name uses the formatted SERPRO number rather than the service
                        // number and inspection id, and it is empty when no SERPRO number was
                        // supplied.
                        if (!string.IsNullOrEmpty(_csvSerpro))
                        {
                            return "SISCSV_" + _csvSerpro;
                        }
                        return string.Empty;
                    case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                        return "Laudo_" + _servicoNumero + "/" + inspecaoId;
                    case EnumTipoRelatorioSivWinSIVPP.CIV:
                        // A CIV certificate is named only for an approved vehicle; reproved or
                        // in-inspection rows get an empty string here and an RNC name from
                        // DocumentoRNC instead.
                        if (_situacaoVeiculo == SituacaoVeiculoInspecao.Aprovada)
                            return "Certificado_" + _servicoNumero + "/" + inspecaoId;
                        return String.Empty;
                    case EnumTipoRelatorioSivWinSIVPP.CIPP:
                        return "Certificado_" + _servicoNumero + "/" + inspecaoId;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Retorna RNC_X/Y, X = ServicoNumero e Y = inspecaoId
        /// </summary>
        public string DocumentoRNC
        {
            get
            {
                string doc = string.Empty;
                // For CIV rows the vehicle situation decides. For all other rows the project
                // decides: "sivwin" needs the inspection status text "Reprovada", while a "cipp"
                // project always gets an RNC name.
                if (_tipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.CIV))
                {
                    if (_situacaoVeiculo == SituacaoVeiculoInspecao.Reprovada)
                    {
                        // Uses the raw inspection id, not the CIV or CIPP number that
                        // DocumentoLaudo puts in its place. Example: "123" and "45" give
                        // "RNC_123/45".
                        doc = String.Format("RNC_{0}/{1}", _servicoNumero, _inspecaoId);
                    }
                }
                else if ((_projeto == "sivwin" && _statusInspecao.Equals("Reprovada")) || _projeto == "cipp")
                {
                    doc = String.Format("RNC_{0}/{1}", _servicoNumero, _inspecaoId);
                }

                // Empty when none of the conditions match, so callers can test for an empty string
                // to find rows without an RNC.
                return doc;
            }
        }

        /// <summary>
        /// Retorna o projeto: sivwin, civ ou cipp
        /// </summary>
        public string Projeto { get { return _projeto; } }

        /// <summary>
        /// Retorna o nome do arquivo do Laudo no formato [EMPRESAID]_[PROJETO]_Laudo_X/Y
        /// </summary>
        public string DocumentoLaudoProjeto
        {
            get
            {
                string doc = String.Empty;
                string inspecaoId = _inspecaoId;

                // For these projects the second part of the name is the order-of-service Guid, so
                // the file name does not depend on the inspection number.
                if (_projeto == "civ" || _projeto == "cipp" || _projeto == "descontaminacao")
                {
                    inspecaoId = _ordemServicoID.ToString();
                }

                // Differs from DocumentoLaudo in two ways. SISCSV uses the service number and id
                // instead of the SERPRO number. CIV and CIPP produce "Laudo_" instead of
                // "Certificado_". Approved CIV and every CIPP row therefore give "Laudo_123/<order
                // guid>".
                switch (_tipoServico)
                {
                    case EnumTipoRelatorioSivWinSIVPP.Denatran:
                        doc = "CSV_" + _servicoNumero + "/" + inspecaoId;
                        break;
                    case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                        doc = "SISCSV_" + _servicoNumero + "/" + inspecaoId;
                        break;
                    case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                        doc = "Laudo_" + _servicoNumero + "/" + inspecaoId;
                        break;
                    case EnumTipoRelatorioSivWinSIVPP.CIV:
                        if (_situacaoVeiculo == SituacaoVeiculoInspecao.Aprovada)
                            doc = "Laudo_" + _servicoNumero + "/" + inspecaoId;
                        else doc = string.Empty;
                        break;
                    case EnumTipoRelatorioSivWinSIVPP.CIPP:
                        doc = "Laudo_" + _servicoNumero + "/" + inspecaoId;
                        break;
                    default:
                        doc = string.Empty;
                        break;
                }

                // Returning early keeps a missing document from turning into a name made of only
                // the company and project prefix.
                if (string.IsNullOrEmpty(doc))
                    return string.Empty;

                // Result has the form company Guid, underscore, project, underscore, document; for
                // a CIPP row that is "<empresa>_cipp_Laudo_123/<order guid>".
                return string.Format("{0}_{1}_{2}", EmpresaId, Projeto, doc);
            }
        }

        /// <summary>
        /// Retorna o nome do arquivo do RNC no formato [EMPRESAID]_[OSID]_[PROJETO]_RNC_X/Y
        /// </summary>
        public string DocumentoRNCProjeto
        {
            get
            {
                string doc = string.Empty;
                // Uses the same conditions as DocumentoRNC, so the DocumentoRNC value embedded
                // below is never empty when this name is built.
                if (_tipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.CIV))
                {
                    if (_situacaoVeiculo == SituacaoVeiculoInspecao.Reprovada)
                    {
                        // Builds company Guid, order Guid, project and the RNC name joined by
                        // underscores, for example "<empresa>_<os>_civ_RNC_123/45".
                        doc = String.Format("{0}_{1}_{2}_{3}", EmpresaId, OrdemServicoID.ToString(), Projeto, DocumentoRNC);
                    }
                }
                else if ((_projeto == "sivwin" && _statusInspecao.Equals("Reprovada")) || _projeto == "cipp")
                {
                    doc = String.Format("{0}_{1}_{2}_{3}", EmpresaId, OrdemServicoID.ToString(), Projeto, DocumentoRNC);
                }

                return doc;
            }
        }
        
        /// <summary>
        /// Retorna o número do CIV do laudo
        /// </summary>
        public string NumeroCIV { get { return _numeroCIV; } }
        
        /// <summary>
        /// Retorna o número do CIPP do laudo
        /// </summary>
        public string NumeroCIPP { get { return _numeroCIPP; } }

        /// <summary>
        /// Retorna o número do CIV ou CIPP do laudo, preferencia para CIV
        /// </summary>
        public string NumeroCIVCIPP
        {
            get
            {
                // CIV wins whenever it is non-empty; otherwise the CIPP number is returned, which
                // may itself be empty.
                if (!String.IsNullOrEmpty(NumeroCIV))
                    return _numeroCIV;
                else return _numeroCIPP;
            }
        }

        /// <summary>
        /// Retorna o identificador da empresa
        /// </summary>
        public Guid EmpresaId { get { return _empresaId; } }

        /// <summary>
        /// Retorna se o serviço foi cancelado
        /// </summary>
        public bool Cancelado { get { return _cancelado; } }

        /// <summary>
        /// Retorna o Status do Serviço
        /// </summary>
        public string Status { get { return _status; } }

        /// <summary>
        /// Retorna o sequencial da OS no relatório
        /// </summary>
        public int Sequencial { get { return _sequencial; } set { _sequencial = value; } }

        /// <summary>
        /// Retorna o RENAVAM
        /// </summary>
        public string Renavam
        {
            get
            {
                if (_renavam.Equals(String.Empty)) return "-";
                return _renavam;
            }
        }

        /// <summary>
        /// Retorna o número SERPRO do CSV
        /// </summary>
        public string CsvSerpro
        {
            get
            {
                return _csvSerpro;
            }
        }

        /// <summary>
        /// Retorna se CSV foi assinado pelo SERPRO 
        /// </summary>
        public bool CsvAssinadoSerpro
        {
            get
            {
                return _csvAssinadoSerpro;
            }
        }

        /// <summary>
        /// Retorna o nome do arquivo CSV PDF
        /// </summary>
        public string CsvPdfArquivoNome
        {
            get
            {
                return _csvPdfArquivoNome;
            }
        }

        #endregion

        #region Membros privados
        private string _servicoNumero = String.Empty;
        private Guid _ordemServicoID = Guid.Empty;
        /// <summary>
        /// Starts at DateTime.MaxValue until a constructor copies the view's opening date.
        /// </summary>
        private DateTime _aberturaDataHora = DateTime.MaxValue;
        private string _placa = String.Empty;
        private string _tipoCsvNome = String.Empty;
        private string _tipoLaudoNome = String.Empty;
        private string _servicoStatus = String.Empty;
        private decimal _valorServico = 0;
        private decimal _valorBrutoServico = 0;
        private string _subGrupoDescricao = String.Empty;
        /// <summary>
        /// Has no initializer, so it holds the enum's default value until a constructor assigns a
        /// situation; both constructors assign one.
        /// </summary>
        private SituacaoVeiculoInspecao _situacaoVeiculo;
        private string _statusInspecao = String.Empty;
        private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;
        private string _inspecaoId = String.Empty;
        private string _projetoSisLitIdentificacao = String.Empty;
        private bool _aprovado = false;
        private string _portariaSubGrupoNomeDescricaoServico = String.Empty;
        /// <summary>
        /// Drives most document-name rules; the constructors set "sivwin", "civ" or "cipp".
        /// </summary>
        private string _projeto = String.Empty;
        private string _numeroCIV = string.Empty;
        private string _numeroCIPP = string.Empty;
        private Guid _empresaId = Guid.Empty;
        private bool _cancelado = false;
        private string _status = String.Empty;
        /// <summary>
        /// Stays 0 after construction; the report sets the position through the Sequencial setter.
        /// </summary>
        private int _sequencial;
        private string _renavam = String.Empty;
        /// <summary>
        /// Holds the SERPRO number in its formatted form, not the raw view value.
        /// </summary>
        private string _csvSerpro = String.Empty;
        private bool _csvAssinadoSerpro = false;
        private string _csvPdfArquivoNome = string.Empty;
        #endregion

        #region Construtores

        /// <summary>
        /// Consturtor do item para SIVWIN passando os paramenteros necessarios
        /// </summary>
        /// <param name="item"></param>
        public ItensServicosRealizadosPorVeiculoRenavam(SIVRelatorios.Library.Views.ServicosVeiculo.ServicosPorVeiculoSivWinViewChildInfo item)
        {
            _servicoNumero = item.ServicoNumero.ToString();
            _aberturaDataHora = item.AberturaDataHora;
            _placa = item.Placa;
            _tipoCsvNome = item.TipoCsvNome;
            _tipoLaudoNome = item.TipoLaudoNome;
            _servicoStatus = item.ServicoStatus;
            _valorServico = item.ValorServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _subGrupoDescricao = item.SubGrupoDescricao;
            // This cast value is used only to compute _aprovado below; the situation is mapped
            // again from the raw number further down.
            _situacaoVeiculo = (SituacaoVeiculoInspecao)item.SituacaoVeiculo;
            _statusInspecao = item.StatusInspecao.ToString();
            _inspecaoId = item.InspecaoId.ToString();
            _tipoServico = SIVRelatorios.Library.Listas.TipoServicoListValue.GetEnum(item.TipoServico);
            _projetoSisLitIdentificacao = item.ProjetoSisLitIdentificacao;
            // Aprovado follows the situation as cast directly from the view's number, before the
            // 1/2 remapping below.
            if (_situacaoVeiculo == SituacaoVeiculoInspecao.Aprovada)
            {
                _aprovado = true;
            }
            else
            {
                _aprovado = false;
            }

            _portariaSubGrupoNomeDescricaoServico = item.PortariaSubGrupoNomeProjeto;

            // The view gives the status as a numeric code in string form. Example: the code of
            // StatusServico.Cancelado gives "Cancelado". Any code other than Aberto, Reaberto or
            // Cancelado, unknown ones included, becomes "Fechado".
            if (item.ServicoStatus == ((int)StatusServico.Aberto).ToString())
            {
                _servicoStatus = StatusServico.Aberto.ToString();
            }
            else if (item.ServicoStatus == ((int)StatusServico.Reaberto).ToString())
            {
                _servicoStatus = StatusServico.Reaberto.ToString();
            }
            else if (item.ServicoStatus == ((int)StatusServico.Cancelado).ToString())
            {
                _servicoStatus = StatusServico.Cancelado.ToString();
            }
            else
            {
                _servicoStatus = StatusServico.Fechado.ToString();
            }

            // Replaces the earlier ToString value with the StatusInspecao member name, which
            // DocumentoRNC and DocumentoRNCProjeto compare with "Reprovada".
            _statusInspecao = ((StatusInspecao)item.StatusInspecao).ToString();

            // 2 means reproved, 1 means approved, and any other number, such as 0, is treated as
            // still in inspection.
            if (item.SituacaoVeiculo == 2)
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.Reprovada;
            }
            else if (item.SituacaoVeiculo == 1)
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.Aprovada;
            }
            else
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.EmInspecao;
            }

            // SIVWIN rows carry no CIV or CIPP number, order id or company id. These empty values
            // make DocumentoLaudo keep the inspection id, and they make the project-prefixed names
            // use empty Guids.
            _projeto = "sivwin";
            _numeroCIPP = string.Empty;
            _numeroCIV = string.Empty;
            _ordemServicoID = Guid.Empty;
            _empresaId = Guid.Empty;
            _cancelado = item.Cancelado;
            if (_cancelado)
            {
                // Marks the description shown in the report rather than adding a separate column;
                // this happens only after the description was copied above.
                _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
            _renavam = item.Renavam;

            if (!string.IsNullOrEmpty(item.CsvSerpro))
            {
                // Splits the raw SERPRO number into 9, 2 and 4 characters, so it needs at least 15
                // characters, or Substring throws ArgumentOutOfRangeException. Example:
                // "123456789012345" becomes "123456789-01/2345", and DocumentoLaudo then gives
                // "SISCSV_123456789-01/2345".
                _csvSerpro = String.Format("{0}-{1}/{2}", item.CsvSerpro.Substring(0, 9), item.CsvSerpro.Substring(9, 2), item.CsvSerpro.Substring(11, 4));
            }

            _csvAssinadoSerpro = item.CsvAssinadoSerpro;

            _csvPdfArquivoNome = item.CsvPdfArquivoNome;
        }

        /// <summary>
        /// Consturtor do item para SIVPP passando os paramenteros necessarios
        /// </summary>
        /// <param name="item"></param>
        public ItensServicosRealizadosPorVeiculoRenavam(SIVRelatorios.Library.Views.ServicosVeiculo.ServicosPorVeiculoSIVPPViewChildInfo item)
        {
            _servicoNumero = item.ServicoNumero.ToString();
            _aberturaDataHora = item.AberturaDataHora;
            _placa = item.Placa;
            _valorServico = item.ValorServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _subGrupoDescricao = item.SubGrupoDescricao;
            // This raw inspection status is kept only until it is translated into its display
            // value further down.
            _statusInspecao = item.StatusInspecao;
            _inspecaoId = item.InspecaoId.ToString();
            _projetoSisLitIdentificacao = string.Empty;
            // Unlike the SIVWIN constructor, Aprovado comes straight from the view and not from
            // the mapped vehicle situation.
            _aprovado = item.Aprovado;
            _tipoServico = SIVRelatorios.Library.Listas.TipoServicoListValue.GetEnum(item.TipoServico);
            if (item.SituacaoVeiculo.Equals("1"))
                _situacaoVeiculo = SituacaoVeiculoInspecao.Aprovada;
            else if (item.SituacaoVeiculo.Equals("2"))
                _situacaoVeiculo = SituacaoVeiculoInspecao.Reprovada;
            else
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.EmInspecao;
            }

            // SIVPP rows use the service description here, where SIVWIN rows use the portaria
            // subgroup name.
            _portariaSubGrupoNomeDescricaoServico = item.DescricaoServico;

            // Translates the view's status code through the SIVPP list helpers: code to enum, then
            // enum to display value, which becomes ServicoStatus.
            SIVPP.Library.Listas.StatusOrdemServicoEnum statusServicoEnum = SIVPP.Library.Listas.StatusOrdemServicoListValue.GetEnum(item.StatusServico);
            _servicoStatus = SIVPP.Library.Listas.StatusOrdemServicoListValue.GetValor(statusServicoEnum);

            // Same two-step translation for the inspection status, overwriting the raw value
            // copied earlier.
            SIVPP.Library.Listas.SituacaoInspecaoEnum situacaoInspecaoEnum = SIVPP.Library.Listas.SituacaoInspecaoListValue.GetEnum(item.StatusInspecao);
            _statusInspecao = SIVPP.Library.Listas.SituacaoInspecaoListValue.GetValor(situacaoInspecaoEnum);

            // The final situation comes from the view's boolean: false gives Reprovada and true
            // gives Aprovada, replacing the value assigned above.
            if (!item.SituacaoVeiculo)
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.Reprovada;
            }
            else if (item.SituacaoVeiculo)
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.Aprovada;
            }
            else
            {
                _situacaoVeiculo = SituacaoVeiculoInspecao.EmInspecao;
            }

            _numeroCIPP = item.NumeroCIPP;
            _numeroCIV = item.NumeroCIV;
            // The project follows which certificate number exists. A row with a CIV number is
            // "civ"; otherwise it is "cipp", which makes DocumentoRNC and DocumentoRNCProjeto
            // produce a name for every such row.
            if (!String.IsNullOrEmpty(_numeroCIV)) _projeto = "civ";
            else _projeto = "cipp";
            // The order id and company id are filled only for SIVPP rows, and the project-prefixed
            // document names rely on them.
            _ordemServicoID = item.OrdemServicoID;
            _empresaId = item.EmpresaId;
            _cancelado = item.Cancelado;
            if (_cancelado)
            {
                _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
            _renavam = item.Renavam;
            // Same 9-2-4 split and 15-character requirement as the SIVWIN constructor.
            // CsvAssinadoSerpro and CsvPdfArquivoNome are not set here, so they keep false and an
            // empty string.
            if (!string.IsNullOrEmpty(item.CsvSerpro))
            {
                _csvSerpro = String.Format("{0}-{1}/{2}", item.CsvSerpro.Substring(0, 9), item.CsvSerpro.Substring(9, 2), item.CsvSerpro.Substring(11, 4));
            }
        }

        #endregion
    }
}
