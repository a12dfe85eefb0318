/*
 * Builds the data behind a certificate report for one service order. A private constructor,
 * reached only through GetCipp, loads the issuing company's data, the order and its items, the
 * latest inspection of the item typed CIPP, that inspection's record, the equipment, the owner
 * contact and the vehicle. It formats all of these into read-only string and image properties. It
 * returns early whenever a needed record is missing, so the fields filled before that point keep
 * their values and the rest keep their defaults. GetDataSetRepresentation then exposes this object
 * and the inspection photo list as two tables of one DataSet.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using CrystalDecisions.CrystalReports.Engine;
using OtimizaCsla.Data;
using PrincipalLibrary;
using PrincipalLibrary.Contatos;
using SIV.Library.Configuracoes;
using SIV.Library.Parametros;
using SIV.Library.Relatorios;
using SIVPP.Library.CIPP;
using SIVPP.Library.CipvaGerador;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Listas;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Parametros;
using SIVPP.Library.ParametrosFotos;
using SIVPP.Library.ProcessoFotografico;
using SIVPP.Library.Servico;
using SIVPP.Library.Veiculo;
using SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes;
using SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes.Laudo;
using Otimiza;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.Empresas.EmpresasDadosInmetro;

namespace SIVRelatorios.Library.Views.ServicosVeiculo.CippGerador
{
    /// <summary>
    /// Report source object whose state is set once, in the constructor. Every public property only
    /// reads a private field, so the report sees a fixed snapshot of the values.
    /// </summary>
    [Serializable]
    public class CippLocal : DataReport, IDataReport
    {
        public string OsServicoCIPP { get { return _osServicoCIPP; } }

        public string OsServicoCIPPProcedimento { get { return _osServicoCIPPProcedimento; } }

        public string OsCIPPProcedimentos { get { return _osCIPPProcedimentos; } }

        public string OsCIPPInstrucoesTrabalho { get { return _osCIPPInstrucoesTrabalho; } }

        public string Campo01DataVencimento { get { return _campo01DataVencimento; } }

        public string Campo03RazaoSocial { get { return _campo03RazaoSocial; } }

        public string Campo04EspecieTipo { get { return _campo04EspecieTipo; } }

        public string Campo05MarcaModeloVersao { get { return _campo05MarcaModeloVersao; } }

        public string Campo06Renavam { get { return _campo06Renavam; } }

        public string Campo07Chassi { get { return _campo07Chassi; } }

        public string Campo08Placa { get { return _campo08Placa; } }

        public string Campo09AnoFabricacaoModelo { get { return _campo09AnoFabricacaoModelo; } }

        public string Campo10DocumentosInspecao { get { return _campo10DocumentosInspecao; } }

        public string Campo11DataInspecao { get { return _campo11DataInspecao; } }

        public string Campo12DataProximaInspecao { get { return _campo12DataProximaInspecao; } }

        public string Campo13NumeroRelatorioInspecao { get { return _campo13NumeroRelatorioInspecao; } }

        public string Campo14NumeroRNC { get { return _campo14NumeroRNC; } }

        public string Campo15FabricanteEquipamento { get { return _campo15FabricanteEquipamento; } }

        public string Campo16DataConstrucao { get { return _campo16DataConstrucao; } }

        public string Campo17NumeroEquipamento { get { return _campo17NumeroEquipamento; } }

        public string Campo18DataInspecao { get { return _campo18DataInspecao; } }

        public string Campo19DataProximaInspecao { get { return _campo19DataProximaInspecao; } }

        public string Campo20NumeroRelatorioInspecao { get { return _campo20NumeroRelatorioInspecao; } }

        public string Campo21NumeroRNC { get { return _campo21NumeroRNC; } }

        public string Campo22AplicadorRevestimento { get { return _campo22AplicadorRevestimento; } }

        public string Campo23DocumentosInspecao { get { return _campo23DocumentosInspecao; } }

        public string Campo24GruposProdutos { get { return _campo24GruposProdutos; } }

        public string Campo25NumeroLacre { get { return _campo25NumeroLacre; } }

        public string Campo26TipoEquipamento { get { return _campo26TipoEquipamento; } }

        public string Campo27LocalInspecao { get { return _campo27LocalInspecao; } }

        public string Campo28NumeroCippAnterior { get { return _campo28NumeroCippAnterior; } }

        public string Campo29ResponsavelTecnico { get { return _campo29ResponsavelTecnico; } }

        public string Campo30Inspetor { get { return _campo30Inspetor; } }

        public string Campo31Observacoes { get { return _campo31Observacoes; } }

        public string Campo31DescricaoObservacoes { get { return _campo31DescricaoObservacoes; } }

        public string Campo32OrgaoCarimbo { get { return _campo32OrgaoCarimbo; } }

        public string Campo33NumeroCipp { get { return _campo33NumeroCipp; } }

        public string OsCippFrotaNumero { get { return _osCippFrotaNumero; } }

        public string OsCippNumeroFilme { get { return _osCippNumeroFilme; } }

        public string OsCippPoses { get { return _osCippPoses; } }

        public string OsCippCertificadoDescontaminacaoNumero { get { return _osCippCertificadoDescontaminacaoNumero; } }

        public string OsCippCertificadoDescontaminacaoDataEmissao { get { return _osCippCertificadoDescontaminacaoDataEmissao; } }

        public string OsCippDescontaminador { get { return _osCippDescontaminador; } }

        public string OsProcedimentosServico { get { return _osProcedimentosServico; } }

        public string OsInstrucoesTrabalhoServico { get { return _osInstrucoesTrabalhoServico; } }

        public string CippInstrucoesTrabalho { get { return _cippInstrucoesTrabalho; } }

        public string CippProcedimentos { get { return _cippProcedimentos; } }

        public string OrdemServicoNumero { get { return _ordemServicoNumero; } }

        public string CippServicoDescricao { get { return _cippServicoDescricao; } }

        /// <summary>
        /// Static name of the report this data feeds. It is public and not read-only, so any code
        /// can reassign it for all instances.
        /// </summary>
        public static string NomeCertificadoCipp = "Certificado Inspecao de Produtos Perigosos (Frente)";

        public static string GuidCertificadoCipp;

        public byte[] Foto1
        {
            get { return _foto1; }
        }

        public byte[] Foto2
        {
            get { return _foto2; }
        }

        public byte[] Foto3
        {
            get { return _foto3; }
        }

        public byte[] Foto4
        {
            get { return _foto4; }
        }

        public byte[] Foto5
        {
            get { return _foto5; }
        }

        public byte[] Foto6
        {
            get { return _foto6; }
        }

        /// <summary>
        /// Excluded from XML serialization. The same photos already reach the report through the
        /// Foto1 to Foto6 byte properties.
        /// </summary>
        [XmlIgnore] public FotoManualList ListaFotosCipp
        {
            get { return _listaFotosManualCipp; }
        }

        public bool EmitiuSegundaVia
        {
            get { return _emitiuSegundaVia; }
        }

        public string NumeroCIPPAntigo
        {
            get { return _numeroCIPPAntigo; }
        }

        public string OsItemTipoServico
        {
            get { return _osItemTipoServico; }
        }

        public string OsItemNomeServico
        {
            get { return _osItemNomeServico; }
        }

        #region Atributos

        /// <summary>
        /// Every text field starts as string.Empty, so a field the constructor never reaches shows
        /// as blank rather than null.
        /// </summary>
        private string _osServicoCIPP = string.Empty;
        private string _osServicoCIPPProcedimento = string.Empty;
        private string _osCIPPProcedimentos = string.Empty;
        private string _osCIPPInstrucoesTrabalho = string.Empty;
        private string _campo01DataVencimento = string.Empty;
        private string _campo03RazaoSocial = string.Empty;
        private string _campo04EspecieTipo = string.Empty;
        private string _campo05MarcaModeloVersao = string.Empty;
        private string _campo06Renavam = string.Empty;
        private string _campo07Chassi = string.Empty;
        private string _campo08Placa = string.Empty;
        private string _campo09AnoFabricacaoModelo = string.Empty;
        private string _campo10DocumentosInspecao = string.Empty;
        private string _campo11DataInspecao = string.Empty;
        private string _campo12DataProximaInspecao = string.Empty;
        private string _campo13NumeroRelatorioInspecao = string.Empty;
        private string _campo14NumeroRNC = string.Empty;
        private string _campo15FabricanteEquipamento = string.Empty;
        private string _campo16DataConstrucao = string.Empty;
        private string _campo17NumeroEquipamento = string.Empty;
        private string _campo18DataInspecao = string.Empty;
        private string _campo19DataProximaInspecao = string.Empty;
        private string _campo20NumeroRelatorioInspecao = string.Empty;
        private string _campo21NumeroRNC = string.Empty;
        private string _campo22AplicadorRevestimento = string.Empty;
        private string _campo23DocumentosInspecao = string.Empty;
        private string _campo24GruposProdutos = string.Empty;
        private string _campo25NumeroLacre = string.Empty;
        private string _campo26TipoEquipamento = string.Empty;
        private string _campo27LocalInspecao = string.Empty;
        private string _campo28NumeroCippAnterior = string.Empty;
        private string _campo29ResponsavelTecnico = string.Empty;
        private string _campo30Inspetor = string.Empty;
        private string _campo31Observacoes = string.Empty;
        private string _campo31DescricaoObservacoes = string.Empty;
        private string _campo32OrgaoCarimbo = string.Empty;
        private string _campo33NumeroCipp = string.Empty;
        private string _osCippFrotaNumero = string.Empty;
        private string _osCippNumeroFilme = string.Empty;
        private string _osCippPoses = string.Empty;

        private string _osCippCertificadoDescontaminacaoNumero = string.Empty;
        private string _osCippCertificadoDescontaminacaoDataEmissao = string.Empty;
        private string _osCippDescontaminador = string.Empty;
        private string _osProcedimentosServico = string.Empty;
        private string _osInstrucoesTrabalhoServico = string.Empty;
        private string _cippInstrucoesTrabalho = string.Empty;
        private string _cippProcedimentos = string.Empty;
        private string _ordemServicoNumero = string.Empty;
        private string _cippServicoDescricao = string.Empty;
        private string _numeroCIPPAntigo = string.Empty;
        private string _osItemTipoServico = string.Empty;
        private string _osItemNomeServico = string.Empty;
        /// <summary>
        /// Image slots stay null unless RecuperarFotos fills them from the manual photo list.
        /// </summary>
        private byte[] _foto1;
        private byte[] _foto2;
        private byte[] _foto3;
        private byte[] _foto4;
        private byte[] _foto5;
        private byte[] _foto6;
        [XmlIgnore] private FotoManualList _listaFotosManualCipp;
        /// <summary>
        /// Photo rows that GetDataSetRepresentation puts in the FotosCipp table. They are set
        /// either from the null-inspection filter when the order is missing, or from the
        /// inspection's id when photo parameters exist. Otherwise the field stays null.
        /// </summary>
        private FotoViewListInfo _fotosInmetroList;
        private bool _emitiuSegundaVia;

        #endregion

        /// <summary>
        /// Loads and formats every field in one pass. The order of the lookups matters, because
        /// each step needs the record found by the step before it: company, order, CIPP item,
        /// latest inspection, CIPP record, equipment, owner.
        /// </summary>
        private CippLocal(Guid osId, Guid empresaId, string projeto)
        {
            EmpresaDadoInmetroComFinanceiroViewListInfo empresaDadoInmetroComFinanceiroViewListInfo =
                EmpresaDadoInmetroComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(empresaId);

            EmpresaDadoInmetroComFinanceiroViewChildInfo dadoEmpresa = null;
            // Only the first company record is used. An empty list leaves the whole object at its
            // defaults, and the photo list stays null.
            if (empresaDadoInmetroComFinanceiroViewListInfo.Count > 0)
                dadoEmpresa = empresaDadoInmetroComFinanceiroViewListInfo[0];

            if (dadoEmpresa == null) return;

            OrdemServicoViewListInfo ordemServicoList = OrdemServicoViewListInfo.GetById(osId);

            OrdemServicoViewChildInfo ordemServico = null;
            if (ordemServicoList.Count > 0)
                ordemServico = ordemServicoList[0];

            if (ordemServico == null)
            {
                // With no order, the photo list is loaded with a filter on a null inspection id
                // before the early return, so the dataset still gets a photo table.
                _fotosInmetroList = FotoViewListInfo.Get("SIVPP_InspecaoId is null");
                return;
            }

            if (ordemServico != null)
            {
                OrdemServicoItemViewListInfo ordemServicoItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(ordemServico.Id);
                OrdemServicoItemViewChildInfo ordemServicoItemCipp = null;

                if (ordemServicoItemList.Count > 0)
                {
                    foreach (OrdemServicoItemViewChildInfo ordemServicoItem in ordemServicoItemList)
                    {
                        // The project name is upper-cased, so "cipp" also matches. The first item
                        // whose TipoServico is exactly "CIPP" wins. Any other project selects no
                        // item, and nothing below the inspection lookup is filled.
                        if (projeto.ToUpper() == "CIPP" && ordemServicoItem.TipoServico == "CIPP")
                        {
                            ordemServicoItemCipp = ordemServicoItem;
                            break;
                        }
                    }
                }

                InspecoesViewListInfo inspecoesCipp = null;
                if (ordemServicoItemCipp != null)
                {
                    // The inspection list comes back through an out parameter. It may stay null
                    // when no CIPP item was found, and the null and count checks below handle that
                    // case.
                    InspecoesViewListInfo.TryObterUltimaInspecao(ordemServicoItemCipp.Id, out inspecoesCipp);
                }

                CIPPViewListInfoLocal ctrzesList = null;
                if ((inspecoesCipp != null) && (inspecoesCipp.Count > 0))
                {
                    ctrzesList = CIPPViewListInfoLocal.GetByInspecaoId(inspecoesCipp[0].Id);
                }

                // Only the first CIPP record of the latest inspection is used. Without one, every
                // field stays at its default.
                CIPPViewChildInfoLocal Cipp = null; ;

                if ((ctrzesList != null) && (ctrzesList.Count > 0))
                {
                    Cipp = ctrzesList[0];
                    _listaFotosManualCipp = FotoManualList.Get(Cipp.Id, false);
                    if (_listaFotosManualCipp.Count > 0)
                    {
                        // Copies the first photos into the Foto slots. Only counts one through six
                        // have a case in RecuperarFotos.
                        RecuperarFotos(_listaFotosManualCipp.Count);
                    }

                    ParametrosFotosViewListInfo parametroFotoList = ParametrosFotosViewListInfo.GetByEmpresaId(empresaId);
                    if (parametroFotoList.Count > 0)
                    {
                        // Writes the photo folder into a static shared by all reports. The
                        // inspection photo list is loaded only when the company has photo
                        // parameters.
                        RelatorioSIVParametros.PastaFotos = parametroFotoList[0].PastaFotos;
                        _fotosInmetroList = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", inspecoesCipp[0].Id));
                    }

                    EquipamentoViewListInfo equipamentoList = EquipamentoViewListInfo.GetByOrdemServicoId(ordemServico.Id);
                    EquipamentoViewChildInfo equipamento = null;

                    if (equipamentoList.Count > 0)
                    {
                        equipamento = equipamentoList[0];
                    }

                    // Without equipment, the constructor stops before any field is set, including
                    // the "NA" defaults below.
                    if (equipamento == null) return;

                    ContatoViewListInfo propContatoViewList = ContatoViewListInfo.GetById(Cipp.Principal_ContatosProprietarioId);
                    Contato propContato = null;
                    if (propContatoViewList.Count > 0)
                    {
                        propContato = propContatoViewList[0];
                    }

                    VeiculoViewListInfo veiculoViewList = VeiculoViewListInfo.GetByOrdemServicoId(ordemServico.Id);

                    // These fields are set before the owner check, so an order without an owner
                    // contact still shows the CIPP number, the stamp and the expiry date.
                    _campo04EspecieTipo = "NA";
                    _campo05MarcaModeloVersao = "NA";
                    _campo09AnoFabricacaoModelo = "NA";
                    _campo33NumeroCipp = Cipp.NumeroCIPP;
                    _campo32OrgaoCarimbo = dadoEmpresa.CarimboCIPP;
                    // The date is formatted as an abbreviated month and a two-digit year, then
                    // upper-cased. The month text depends on the current culture.
                    _campo01DataVencimento = Cipp.DataVencimento.ToString("MMM/yy").ToUpper();

                    if (propContato == null) return;

                    _campo03RazaoSocial = propContato.NomeRazaoSocial;
                    if (Cipp.FrotaNumero != string.Empty)
                    {
                        // The fleet number is added to the same line as the owner name, after a
                        // run of spaces and the label FROTA:.
                        _campo03RazaoSocial += string.Format("          FROTA:{0}", Cipp.FrotaNumero);
                    }

                    // When VerificaCarro0 is true, the RENAVAM and plate fields show fixed
                    // placeholder texts instead of the equipment's values.
                    if (!equipamento.VerificaCarro0)
                    {
                        _campo06Renavam = equipamento.Renavam;
                    }
                    else
                    {
                        _campo06Renavam = "AGD-REN";
                    }

                    if (!equipamento.ChassiRemarcado)
                    {
                        _campo07Chassi = equipamento.Chassi;
                    }
                    else
                    {
                        // A re-marked chassis keeps its number with the suffix REM appended, for
                        // example "9BW123" becomes "9BW123REM".
                        _campo07Chassi = string.Format("{0}{1}", equipamento.Chassi, "REM");
                    }

                    if (!equipamento.VerificaCarro0)
                    {
                        _campo08Placa = equipamento.Placa;
                    }
                    else
                    {
                        _campo08Placa = "AGD-PLACA";
                    }

                    // Fields 10 to 14 are never filled from data here. They are always "NA" once
                    // this point is reached.
                    _campo10DocumentosInspecao = "NA";
                    _campo11DataInspecao = "NA";
                    _campo12DataProximaInspecao = "NA";
                    _campo13NumeroRelatorioInspecao = "NA";
                    _campo14NumeroRNC = "NA";

                    _campo15FabricanteEquipamento = equipamento.Fabricante;
                    _campo16DataConstrucao = equipamento.DataConstrucao.ToString("MMM/yy").ToUpper();
                    _campo17NumeroEquipamento = equipamento.EquipamentoInspecao;
                    if (string.IsNullOrEmpty(equipamento.EquipamentoInspecao))
                    {
                        _campo17NumeroEquipamento = "NA";
                    }

                    _campo18DataInspecao = Cipp.DataInspecao.ToString("dd/MMM/yy").ToUpper();
                    _campo19DataProximaInspecao = Cipp.DataProximaInspecao.ToString("MMM/yy").ToUpper();


                    // The company parameter chooses the suffix of the report number. When it is
                    // set, the order number is used; when it is not set, or when no parameter row
                    // exists, the CIPP number is used.
                    ParametroViewListInfo parametroViewInfo = ParametroViewListInfo.GetByEmpresaId(empresaId);

                    if (parametroViewInfo.Count > 0)
                    {
                        if (parametroViewInfo[0].UsarNumeroOSInspecao)
                        {
                            // For example, NumeroOiapp "12" and order "345" give "0012-0000345".
                            // Leading zeros are not trimmed here, unlike in field 27, so "00012"
                            // stays "00012".
                            _campo20NumeroRelatorioInspecao = dadoEmpresa.NumeroOiapp.ToString().PadLeft(4, '0') + "-" +
                                                              ordemServico.Numero.PadLeft(7, '0');
                        }
                        else
                        {
                            _campo20NumeroRelatorioInspecao = dadoEmpresa.NumeroOiapp.ToString().PadLeft(4, '0') + "-" +
                                                              Cipp.NumeroCIPP.PadLeft(7, '0');
                        }
                    }
                    else
                    {
                        _campo20NumeroRelatorioInspecao = dadoEmpresa.NumeroOiapp.ToString().PadLeft(4, '0') + "-" +
                                                          Cipp.NumeroCIPP.PadLeft(7, '0');
                    }
                    _campo21NumeroRNC = Cipp.NumeroRNC;
                    if (!string.IsNullOrEmpty(equipamento.AplicadorRevestimento))
                    {
                        _campo22AplicadorRevestimento = equipamento.AplicadorRevestimento;
                    }
                    else
                    {
                        _campo22AplicadorRevestimento = "NA";
                    }

                    // When there are no standards, the groups field is not set and stays empty.
                    // The padding below then turns it into 82 slashes.
                    if (string.IsNullOrEmpty(Cipp.Normas))
                    {
                        _campo23DocumentosInspecao = "NA";
                    }
                    else
                    {
                        _campo23DocumentosInspecao = Cipp.Normas;
                        _campo24GruposProdutos = Cipp.Grupos;
                    }

                    // The seal number appears only when it exists and the standards text is not
                    // exactly "RTQ CAR". This check runs before the slash padding, which could
                    // otherwise change the compared text.
                    if (!string.IsNullOrEmpty(Cipp.NumeroLacre) && !(_campo23DocumentosInspecao.Equals("RTQ CAR")))
                    {
                        _campo25NumeroLacre = Cipp.NumeroLacre;
                    }
                    else
                    {
                        _campo25NumeroLacre = "NA";
                    }

                    // PadRight only fills up to the width, so "RTQ" becomes "RTQ" followed by 19
                    // slashes. Text already 22 or more characters long is left unchanged.
                    _campo23DocumentosInspecao = _campo23DocumentosInspecao.PadRight(22, '/');
                    _campo24GruposProdutos = _campo24GruposProdutos.PadRight(82, '/');
                    _campo26TipoEquipamento = equipamento.TipoEquipamento;
                    string numeroOiapp = dadoEmpresa.NumeroOiapp;
                    // Normalizes to at least four digits: "00012" becomes "12" and then "0012". A
                    // value of all zeros becomes "0000".
                    numeroOiapp = numeroOiapp.TrimStart('0').PadLeft(4, '0');
                    _campo27LocalInspecao = string.Format("{0}-{1}-{2}", numeroOiapp,
                                                          dadoEmpresa.NumeroLi.PadLeft(4, '0'),
                                                          dadoEmpresa.Municipio + "/" + dadoEmpresa.UF);

                    _campo28NumeroCippAnterior = Cipp.NumeroCIPPAnterior;
                    _campo31Observacoes = Cipp.Observacao;
                    if (!string.IsNullOrEmpty(equipamento.CodigoNiev))
                    {
                        // The NIEV code goes on its own line after the observation, in typographic
                        // quotes.
                        _campo31Observacoes = _campo31Observacoes + Environment.NewLine +
                                              string.Format("“Código Niev: {0}”", equipamento.CodigoNiev);
                    }

                    if (!string.IsNullOrEmpty(Cipp.DescontaminadorNome))
                    {
                        // This field starts empty, so its text always begins with a line break.
                        // Each label is padded with spaces to a fixed width before "N°" and the
                        // value.
                        _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                       "Descontaminador Registrado".PadRight(60, ' ') + "N° " +
                                                       Cipp.DescontaminadorNome;
                    }

                    if (!string.IsNullOrEmpty(Cipp.CertificadoDescontaminacaoNumero))
                    {
                        _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                       "Certificado de Descontaminação".PadRight(59, ' ') + "N° " +
                                                       Cipp.CertificadoDescontaminacaoNumero;
                    }

                    if (!string.IsNullOrEmpty(Cipp.NumeroCIV))
                    {
                        _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                       "Vide Certificado de Inspeção Veícular - CIV".PadRight(56, ' ') + "N.º " +
                                                       Cipp.NumeroCIV.PadRight(40, ' ') + "em anexo.";

                        // The client's CPF/CNPJ line is written only when a CIV number exists.
                        _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                       "CPF/CNPJ do Cliente: " + propContato.CpfCnpj;
                    }


                    // The "N.A." legend is always appended, whatever came before.
                    _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                   "\"N.A.\" (Não Aplicável)                               ";

                    // Only the first vehicle of the order is checked. A species containing that
                    // exact upper-case text gets the tractor note; every other case, including no
                    // vehicle, gets the accident note.
                    if (veiculoViewList.Count > 0 && veiculoViewList[0].EspecieTipoVeiculo.Contains("TRAÇÃO/CAMINHAO TRATOR"))
                    {
                        _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                       "“Quando se tratar de veículo rodoviário espécie (de tração) caminhão trator, este Certificado de Inspeção Veicular (CIV) substitui o Certificado de Inspeção para Transporte de Produtos Perigosos.”";
                    }
                    else
                    {
                        _campo31DescricaoObservacoes = _campo31DescricaoObservacoes + Environment.NewLine +
                                                       "“Quando o veículo ou equipamento for envolvido em um acidente ou apresentar vazamento do produto perigoso transportado, deve ser retido o seu CIPP, e enviado ao INMETRO”";
                    }

                    _osCippFrotaNumero = Cipp.FrotaNumero;
                    _osCippNumeroFilme = Cipp.NumeroFilme;
                    _osCippPoses = Cipp.Poses.ToString();

                    _osCippCertificadoDescontaminacaoNumero = Cipp.CertificadoDescontaminacaoNumero;
                    _osCippCertificadoDescontaminacaoDataEmissao =  Cipp.CertificadoDescontaminacaoDataEmissaoString;
                    _osCippDescontaminador = Cipp.DescontaminadorNome;

                    // ordemServicoItemCipp cannot be null here, because the CIPP record is reached
                    // only through that item's inspection.
                    _emitiuSegundaVia = ordemServicoItemCipp.EmitiuSegundaVia;

                    _ordemServicoNumero = ordemServico.Numero;

                    if (ordemServicoItemCipp.EmitiuSegundaVia)
                    {
                        CIPPSegundaViaViewListInfo cippSegundaViaViewListInfo =
                            CIPPSegundaViaViewListInfo.ObterPorOrdemServicoItem(ordemServicoItemCipp.Id);

                        if (cippSegundaViaViewListInfo.Count > 0)
                        {
                            // When several second-copy records exist, the old number is taken from
                            // the first one.
                            _numeroCIPPAntigo = cippSegundaViaViewListInfo[0].CIPPNumeroAntigo;
                        }
                    }

                    Servico servico = null;
                    // This walks every item of the order, not just the CIPP item. It builds
                    // comma-separated lists for all items and separate lists for items typed CIPP.
                    foreach (OrdemServicoItemViewChildInfo ordem in ordemServicoItemList)
                    {
                        try
                        {
                            servico = Servico.Get(ordem.SIVPP_ServicosId);
                        }
                        catch (Exception)
                        {

                            // A service that fails to load is treated as missing. Its procedures
                            // are skipped, but the item's type and name are still added below.
                            servico = null;
                        }

                        if (servico != null)
                        {
                            _osProcedimentosServico += string.Format("{0}, ", servico.Procedimentos);

                            _osInstrucoesTrabalhoServico += string.Format("{0}, ", servico.InstrucoesTrabalho);

                            if (ordem.TipoServico == "CIPP")
                            {
                                _cippProcedimentos += string.Format("{0}, ", servico.Procedimentos);
                                _cippInstrucoesTrabalho += string.Format("{0}, ", servico.InstrucoesTrabalho);
                                // With more than one CIPP item, the description of the last one
                                // wins.
                                _cippServicoDescricao = servico.Descricao;
                            }

                            if (servico.Normas.Count > 0)
                            {
                                foreach (ServicoDocumentoInspecaoChild norma in servico.Normas)
                                {
                                    DocumentoInspecaoListValueViewListInfo documentoInspecaoValueViewListInfo =
                                        DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(norma.Norma);
                                    if (documentoInspecaoValueViewListInfo.Count > 0)
                                    {
                                        if (ordem.TipoServico.Equals(TipoServicoInmetroEnum.CIPP.ToString()))
                                        {
                                            if (string.IsNullOrEmpty(_osServicoCIPP))
                                            {
                                                _osServicoCIPP = documentoInspecaoValueViewListInfo[0].Descricao;
                                            }
                                            else
                                            {
                                                // Descriptions of matching standards are joined with
                                                // line breaks. The empty check keeps a leading break
                                                // off the first one.
                                                _osServicoCIPP = _osServicoCIPP + Environment.NewLine + documentoInspecaoValueViewListInfo[0].Descricao;
                                            }

                                            // Each entry starts with a line break, giving a line
                                            // such as "Description - Procedures". Unlike
                                            // _osServicoCIPP, this field starts with a break.
                                            _osServicoCIPPProcedimento += string.Format("{0} - {1}", Environment.NewLine + documentoInspecaoValueViewListInfo[0].Descricao, servico.Procedimentos);
                                            // These two fields are overwritten for every matched
                                            // standard, so they hold the last CIPP service's
                                            // values.
                                            _osCIPPProcedimentos = servico.Procedimentos;
                                            _osCIPPInstrucoesTrabalho = servico.InstrucoesTrabalho;
                                        }
                                    }
                                }
                            }
                        }

                        _osItemTipoServico += string.Format("{0}, ", ordem.TipoServico);
                        _osItemNomeServico += string.Format("{0}, ", ordem.NomeServico);
                    }

                    if (!string.IsNullOrEmpty(_osProcedimentosServico))
                    {
                        // Removes the trailing ", " left by the loop, so "A, B, " becomes "A, B".
                        _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
                    }

                    if (!string.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                    {
                        _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
                    }

                    if (!string.IsNullOrEmpty(_cippProcedimentos))
                    {
                        _cippProcedimentos = _cippProcedimentos.Remove(_cippProcedimentos.Length - 2);
                    }

                    if (!string.IsNullOrEmpty(_cippInstrucoesTrabalho))
                    {
                        _cippInstrucoesTrabalho = _cippInstrucoesTrabalho.Remove(_cippInstrucoesTrabalho.Length - 2);
                    }

                    if (!string.IsNullOrEmpty(_osItemTipoServico))
                    {
                        _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 2);
                    }

                    if (!string.IsNullOrEmpty(_osItemNomeServico))
                    {
                        _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 2);
                    }
                }
            }
        }

        /// <summary>
        /// The only way to build an instance. It runs the whole load in the constructor.
        /// </summary>
        public static CippLocal GetCipp(Guid osId, Guid empresaId, string projeto)
        {
            return new CippLocal(osId, empresaId, projeto);
        }

        /// <summary>
        /// Copies the first p images of the manual list into the Foto slots in order. Counts
        /// outside one to six match no case, so no slot is set.
        /// </summary>
        private void RecuperarFotos(int p)
        {
            switch (p)
            {
                case 1:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    break;
                case 2:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    break;
                case 3:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    break;
                case 4:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    _foto4 = _listaFotosManualCipp[3].Imagem;
                    break;
                case 5:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    _foto4 = _listaFotosManualCipp[3].Imagem;
                    _foto5 = _listaFotosManualCipp[4].Imagem;
                    break;
                case 6:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    _foto4 = _listaFotosManualCipp[3].Imagem;
                    _foto5 = _listaFotosManualCipp[4].Imagem;
                    _foto6 = _listaFotosManualCipp[5].Imagem;
                    break;
            }
        }


        /// <summary>
        /// Builds a DataSet named CippDataSet. The "Cipp" table comes from this object and the
        /// "FotosCipp" table from the inspection photo list, so these names must match what the
        /// report expects.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            var adapter = new ObjectAdapter();
            var Cipp = new DataSet("CippDataSet");
            adapter.Fill(Cipp, "Cipp", this);
            adapter.Fill(Cipp, "FotosCipp", _fotosInmetroList);

            return Cipp;
        }

        /// <summary>
        /// Writes the dataset's schema to the given file and returns the same dataset.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet Cipp = GetDataSetRepresentation();
            Cipp.WriteXmlSchema(fileName);
            return Cipp;
        }
    }
}
