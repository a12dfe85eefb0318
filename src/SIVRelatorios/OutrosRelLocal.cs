/*
 * Builds a read-only snapshot of one service order so that reports can render it. The private
 * constructor is reached only through GetOrdemServico. It runs a fixed sequence of lookups for the
 * company, parameters, order, items, contacts, vehicle, equipment, CIPP, CIV and inspection, and
 * copies their values into fields, most of which are exposed as get-only properties. Every lookup
 * is guarded by a count, null or empty-Guid check, so a record that is not found leaves its fields
 * at their initial values (string.Empty, DateTime.MinValue, zero, false or null). The order has to
 * be loaded first, because each later section reads its ids from it, and the CIPP nonconformity
 * fallback also reuses the company, condutor and equipment read earlier. GetDataSetRepresentation
 * then turns the object and three of its lists into a four-table DataSet, and SaveXmlSchema writes
 * that DataSet's schema to a file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using PrincipalLibrary.Contatos;
using FiscalLibrary.ContatosDadosFiscais;
using SIVPP.Library.DadoRNC.DadoRncCipp;
using SIVPP.Library.DadoRNC.DadoRncCiv;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Indicacao;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.CIPP;
using SIVPP.Library.CIV;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.Empresas.EmpresasDadosInmetro;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Listas;
using SIVPP.Library.NotaFiscal;
using SIVPP.Library.Parametros;
using SIVPP.Library.ProcessoFotografico;
using SIVPP.Library.Servico;
using SIVPP.Library.Usuario;
using SIVPP.Library.Veiculo;
using Otimiza;
using OtimizaCsla.Data;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Serves as the report data source for one service order through IDataReport. Because it is
    /// marked Serializable, runtime serialization carries all its instance fields, including the
    /// photo byte arrays, the logo bytes and the nested lists, so it can be a large payload.
    /// </summary>
    [Serializable()]
    public class OutrosRelLocal : IDataReport
    {
        #region [Campos]

        /// <summary>
        /// Static and writable, so one value is shared by every instance and every thread. The
        /// constructor never touches it, so it holds null until some other code assigns it.
        /// </summary>
        public static string GuidCertificadoRncCiv;
        /// <summary>
        /// Display name paired with GuidCertificadoRncCiv. It is public and not readonly, so any
        /// caller can replace the text for every instance at once.
        /// </summary>
        public static string NomeCertificadoRncCiv = "RNC de Inspecao Veicular";

        /// <summary>
        /// Static like GuidCertificadoRncCiv: one value for the whole process, null until other
        /// code sets it, and never read or written by the constructor.
        /// </summary>
        public static string GuidCertificadoRncCipp;
        /// <summary>
        /// Display name paired with GuidCertificadoRncCipp. Any assignment changes it for every
        /// instance, because it is static and not readonly.
        /// </summary>
        public static string NomeCertificadoRncCipp = "RNC de Inspecao de Produtos Perigosos";

        /// <summary>
        /// Order-level values copied straight from the first OrdemServicoViewChildInfo row for the
        /// requested id. When that lookup returns no row, all of them keep the initial values
        /// written here.
        /// </summary>
        private string _osFiscal_NfseNumero = string.Empty;
        private string _osNumero = string.Empty;
        private string _osPlaca = string.Empty;
        private string _osChassi = string.Empty;
        private string _osContratanteReferencia = string.Empty;
        /// <summary>
        /// Copied from os.Prisma. It stays 0 when no order row is found.
        /// </summary>
        private int _osPrisma;
        /// <summary>
        /// DateTime.MinValue means no order was loaded. The paired *String field receives the text
        /// the order view already provides; no format is applied in this class.
        /// </summary>
        private DateTime _osDataAbertura = DateTime.MinValue;
        private string _osDataAberturaString = string.Empty;
        private DateTime _osDataRetorno = DateTime.MinValue;
        private string _osDataRetornoString = string.Empty;
        private DateTime _osDataVencimento = DateTime.MinValue;
        private string _osDataVencimentoString = string.Empty;
        private string _osObservacao = string.Empty;
        /// <summary>
        /// Holds the result of calling ToString on os.RecebimentoValor, so its text follows
        /// whatever formatting that value's type and the current culture produce.
        /// </summary>
        private string _osRecebimentoValor = string.Empty;
        private string _osSituacao = string.Empty;
        /// <summary>
        /// Cancellation flag, reason and author, copied as they are from the order row.
        /// </summary>
        private bool _osCancelado;
        private string _osCanceladoMotivo = string.Empty;
        private string _osCanceladoPor = string.Empty;
        /// <summary>
        /// Copied from os.EmitirNotaFiscal. It is independent of
        /// _osParametrosEmitirNotaFiscalLaudos, which comes from the company parameters.
        /// </summary>
        private bool _osEmitirNotaFiscal;
        /// <summary>
        /// Receives os.NumeroSequencialOs, the order's sequential number, not a value from the
        /// inspection lookup further down.
        /// </summary>
        private int _osInspecao;

        private string _osNumeroCipp = string.Empty;
        private string _osNumeroFilme = string.Empty;
        private string _osNumeroCiv = string.Empty;
        private int _osPose;

        #region Campos OsItem

        /// <summary>
        /// All items of the order, of every service type. The constructor drives its per-item loop
        /// from this list, and GetDataSetRepresentation emits it unchanged as the OrdemServicoItem
        /// table.
        /// </summary>
        private OrdemServicoItemViewListInfo _osItemList;
        /// <summary>
        /// Number of items in _osItemList after it is reloaded for an order that was found. It
        /// stays 0 when no order row exists.
        /// </summary>
        private int _totalRegistros;
        /// <summary>
        /// Taken from _osItemList.Totalizador.ValorTotal rather than summed here. The liquid and
        /// discount totals below come from the same Totalizador.
        /// </summary>
        private decimal _valorTotal;
        /// <summary>
        /// Caches the text produced by ValorTotalExtenso. That getter rebuilds it from _valorTotal
        /// on every read, so the stored value is only the last result.
        /// </summary>
        private string _valorTotalExtenso;
        private decimal _valorTotalLiquido;
        private string _valorTotalLiquidoExtenso;
        private decimal _valorTotalDesconto;
        private string _valorTotalDescontoExtenso;
        /// <summary>
        /// The three Situacao flags start true, so an order with no item of a type reports that
        /// type as attended. Each matching item then overwrites its flag, which leaves the state of
        /// the last item of that type in list order.
        /// </summary>
        private bool _osItemCIPPSituacao = true;
        private bool _osItemCIVSituacao = true;
        private bool _osItemOutrosSituacao = true;
        /// <summary>
        /// The Possui flags are set true the first time an item of that type is seen and are never
        /// reset. They only say whether at least one such item exists.
        /// </summary>
        private bool _osPossuiCIV;
        private bool _osPossuiCIPP;
        private bool _osPossuiOutros;
        /// <summary>
        /// Holds the inverse of the item's Inspecao flag. With several CIPP items, the last one
        /// processed decides the value.
        /// </summary>
        private bool _osItemCIPPReinspecao;
        /// <summary>
        /// ValidadeDias, ValidadeMes, Valor and ValorLiquido of the last CIPP item, each converted
        /// with ToString. They stay empty when the order has no CIPP item.
        /// </summary>
        private string _osItemCIPPValidadeDias = string.Empty;
        private string _osItemCIPPValidadeMes = string.Empty;
        private string _osItemCIPPValor = string.Empty;
        private string _osItemCIPPValorLiquido = string.Empty;
        /// <summary>
        /// CIV counterpart of the CIPP reinspection flag: true when the last CIV item's Inspecao
        /// flag is false.
        /// </summary>
        private bool _osItemCIVReinspecao;
        /// <summary>
        /// Validity and price texts of the last CIV item, produced by ToString. They stay empty
        /// when no CIV item exists.
        /// </summary>
        private string _osItemCIVValidadeDias = string.Empty;
        private string _osItemCIVValidadeMes = string.Empty;
        private string _osItemCIVValor = string.Empty;
        private string _osItemCIVValorLiquido = string.Empty;
        /// <summary>
        /// Set for items that are neither "CIPP" nor "CIV", using the same inverse of Inspecao. No
        /// validity or price text is kept for these items.
        /// </summary>
        private bool _osItemOutrosReinspecao;
        /// <summary>
        /// Comma-separated TipoServico values of every item in list order, duplicates included. For
        /// CIPP, CIV, CIPP the final text is "CIPP, CIV, CIPP".
        /// </summary>
        private string _osItemTipoServico = string.Empty;
        /// <summary>
        /// Comma-separated NomeServico values of every item, built and trimmed the same way as
        /// _osItemTipoServico.
        /// </summary>
        private string _osItemNomeServico = string.Empty;

        /// <summary>
        /// Inspection-document descriptions for CIPP items, one per line, taken from every norm of
        /// every CIPP service whose name matches a document.
        /// </summary>
        private string _osServicoCIPP = string.Empty;
        /// <summary>
        /// Raw Procedimentos text of the service behind the last CIPP norm that matched a document.
        /// Each later match replaces it.
        /// </summary>
        private string _osCIPPProcedimentos = string.Empty;
        /// <summary>
        /// Raw InstrucoesTrabalho text of the service behind the last matched CIPP norm. Each later
        /// match overwrites it.
        /// </summary>
        private string _osCIPPInstrucoesTrabalho = string.Empty;
        /// <summary>
        /// Grows by one line per matched CIPP norm in the form newline + description + " - " +
        /// procedures. Because of that, even its first entry starts with a line break.
        /// </summary>
        private string _osServicoCIPPProcedimento = string.Empty;
        /// <summary>
        /// Only the description of the last matched norm for a non-CIPP item is kept here. Unlike
        /// the CIPP text, earlier values are replaced, not accumulated.
        /// </summary>
        private string _osServicoCIV = string.Empty;
        /// <summary>
        /// Procedures and work instructions of the service behind the last matched non-CIPP norm.
        /// </summary>
        private string _osCIVProcedimentos = string.Empty;
        private string _osCIVInstrucoesTrabalho = string.Empty;
        /// <summary>
        /// Set to "description - procedures" for the last matched non-CIPP norm and overwritten by
        /// each later match.
        /// </summary>
        private string _osServicoCIVProcedimento = string.Empty;
        /// <summary>
        /// NomeServico of every item whose service could not be loaded, one per line. An item lands
        /// here only when Servico.Get threw, whatever its TipoServico.
        /// </summary>
        private string _osServicoOutros = string.Empty;

        /// <summary>
        /// Name and CPF of the user recorded on the order, from a separate user lookup. Both stay
        /// empty when that user is not found.
        /// </summary>
        private string _osAtendente = string.Empty;
        private string _osCPFAtendente = string.Empty;
        /// <summary>
        /// The usuario argument passed to GetOrdemServico, stored without any lookup or validation.
        /// </summary>
        private string _osUsuarioLogado = string.Empty;
        /// <summary>
        /// Deduplicated procedure names merged across all loaded services and joined with ", ". The
        /// trailing separator is removed once the item loop ends.
        /// </summary>
        private string _osProcedimentosServico = string.Empty;
        /// <summary>
        /// Deduplicated work-instruction names merged in the same way as the procedures, with the
        /// same final trim.
        /// </summary>
        private string _osInstrucoesTrabalhoServico = string.Empty;

        #endregion

        #region Campos Contato Proprietario

        /// <summary>
        /// Owner contact fields. They are filled only when an order was found, its owner id is not
        /// Guid.Empty and the contact lookup returns a row.
        /// </summary>
        private string _osProprietarioCpfCnpj = string.Empty;
        private string _osProprietarioCpfCnpjFormatado = string.Empty;
        private string _osProprietarioNomeRazaoSocial = string.Empty;
        private string _osProprietarioNomeFantasia = string.Empty;
        private string _osProprietarioNomeReferencia = string.Empty;
        private string _osProprietarioSituacao = string.Empty;
        private string _osProprietarioDocumentoTipo = string.Empty;
        private string _osProprietarioDocumentoNumero = string.Empty;
        private string _osProprietarioInscricaoEstadual = string.Empty;
        private string _osProprietarioInscricaoMunicipal = string.Empty;
        private string _osProprietarioCEP = string.Empty;
        private string _osProprietarioCEPFormatado = string.Empty;
        private string _osProprietarioLogradouro = string.Empty;
        private string _osProprietarioNumero = string.Empty;
        private string _osProprietarioComplemento = string.Empty;
        private string _osProprietarioBairro = string.Empty;
        private string _osProprietarioMunicipio = string.Empty;
        private int _osProprietarioMunicipioCodigo;
        private string _osProprietarioUF = string.Empty;
        private string _osProprietarioContatoNome = string.Empty;
        private string _osProprietarioCargoContato = string.Empty;
        private string _osProprietarioTelefone1 = string.Empty;
        private string _osProprietarioTelefone1DDD = string.Empty;
        private Guid _osProprietarioTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// The owner *Completo phone fields join DDD and number with no separator, so DDD "11" and
        /// number "5550000" give "115550000".
        /// </summary>
        private string _osProprietarioTelefone1Completo = string.Empty;
        private string _osProprietarioTelefone2 = string.Empty;
        private string _osProprietarioTelefone2DDD = string.Empty;
        private Guid _osProprietarioTelefone2Tipo = Guid.Empty;
        private string _osProprietarioTelefone2Completo = string.Empty;
        private string _osProprietarioTelefone3 = string.Empty;
        private string _osProprietarioTelefone3DDD = string.Empty;
        private Guid _osProprietarioTelefone3Tipo = Guid.Empty;
        private string _osProprietarioTelefone3Completo = string.Empty;
        private string _osProprietarioRadio = string.Empty;
        private string _osProprietarioEmail = string.Empty;
        private string _osProprietarioSite = string.Empty;
        private bool _osProprietarioAtivo;
        /// <summary>
        /// "Sim" when the owner's Ativo flag is true, "Não" otherwise. It stays empty when no owner
        /// was loaded.
        /// </summary>
        private string _osProprietarioAtivoString = string.Empty;
        private bool _osProprietarioMatrizFilial;
        private string _osProprietarioObservacoes = string.Empty;
        private bool _osProprietarioLeasing;
        /// <summary>
        /// Copied from the contact view's CpfCnpjNomeRazaoSocial.
        /// </summary>
        private string _osProprietarioCpfCnpjRazaoSocial = string.Empty;

        #endregion

        #region Campos Contato Contratante

        /// <summary>
        /// Contracting-party contact fields. Besides the main address and phones, this group also
        /// holds a separate billing (Cobranca) address, contact and phone set, plus the
        /// tax-retention flags.
        /// </summary>
        private string _osContratanteCpfCnpj = string.Empty;
        private string _osContratanteCpfCnpjFormatado = string.Empty;
        private string _osContratanteNomeRazaoSocial = string.Empty;
        private string _osContratanteNomeFantasia = string.Empty;
        private string _osContratanteNomeReferencia = string.Empty;
        private string _osContratanteSituacao = string.Empty;
        private string _osContratanteDocumentoTipo = string.Empty;
        private string _osContratanteDocumentoNumero = string.Empty;
        private string _osContratanteInscricaoEstadual = string.Empty;
        private string _osContratanteInscricaoMunicipal = string.Empty;
        private string _osContratanteCEP = string.Empty;
        private string _osContratanteCEPFormatado = string.Empty;
        private string _osContratanteLogradouro = string.Empty;
        private string _osContratanteNumero = string.Empty;
        private string _osContratanteComplemento = string.Empty;
        private string _osContratanteBairro = string.Empty;
        private string _osContratanteMunicipio = string.Empty;
        private int _osContratanteMunicipioCodigo;
        private string _osContratanteUF = string.Empty;
        private string _osContratanteContatoNome = string.Empty;
        private string _osContratanteCargoContato = string.Empty;
        private string _osContratanteTelefone1 = string.Empty;
        private string _osContratanteTelefone1DDD = string.Empty;
        private Guid _osContratanteTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// The contracting party's main phone *Completo fields concatenate DDD and number with
        /// nothing in between, as the owner's do.
        /// </summary>
        private string _osContratanteTelefone1Completo = string.Empty;
        private string _osContratanteTelefone2 = string.Empty;
        private string _osContratanteTelefone2DDD = string.Empty;
        private Guid _osContratanteTelefone2Tipo = Guid.Empty;
        private string _osContratanteTelefone2Completo = string.Empty;
        private string _osContratanteTelefone3 = string.Empty;
        private string _osContratanteTelefone3DDD = string.Empty;
        private Guid _osContratanteTelefone3Tipo = Guid.Empty;
        private string _osContratanteTelefone3Completo = string.Empty;
        private string _osContratanteRadio = string.Empty;
        private string _osContratanteEmail = string.Empty;
        private string _osContratanteSite = string.Empty;
        /// <summary>
        /// Billing address fields, copied from the contact's *Cobranca properties whenever a
        /// contracting party is loaded.
        /// </summary>
        private string _osContratanteCEPCobranca = string.Empty;
        private string _osContratanteCEPCobrancaFormatado = string.Empty;
        private string _osContratanteLogradouroCobranca = string.Empty;
        private string _osContratanteNumeroCobranca = string.Empty;
        private string _osContratanteComplementoCobranca = string.Empty;
        private string _osContratanteBairroCobranca = string.Empty;
        private string _osContratanteMunicipioCobranca = string.Empty;
        private string _osContratanteUFCobranca = string.Empty;
        private string _osContratanteContatoCobranca = string.Empty;
        private string _osContratanteCargoContatoCobranca = string.Empty;
        private string _osContratanteRadioCobranca = string.Empty;
        private string _osContratanteEmailCobranca = string.Empty;
        /// <summary>
        /// Retention flags copied as they are from the contact. They stay false when no contracting
        /// party is found.
        /// </summary>
        private bool _osContratanteRetemIR;
        private bool _osContratanteRetemPCC;
        private bool _osContratanteRetemISS;
        private bool _osContratanteAtivo;
        /// <summary>
        /// "Sim" or "Não" from the contracting party's Ativo flag.
        /// </summary>
        private string _osContratanteAtivoString = string.Empty;
        private bool _osContratanteMatrizFilial;
        private string _osContratanteObservacoes = string.Empty;
        private bool _osContratanteLeasing;
        /// <summary>
        /// Billing phone parts copied from the contact's Telefone*Cobranca and Telefone*CobrancaDDD
        /// properties.
        /// </summary>
        private string _osContratanteTelefone1Cobranca = string.Empty;
        private string _osContratanteTelefone1DDDCobranca = string.Empty;
        private Guid _osContratanteTelefone1TipoCobranca = Guid.Empty;
        /// <summary>
        /// The billing *Completo fields are built here as Telefone*CobrancaDDD + Telefone*Cobranca,
        /// with no separator.
        /// </summary>
        private string _osContratanteTelefoneCobranca1Completo = string.Empty;
        private string _osContratanteTelefone2Cobranca = string.Empty;
        private string _osContratanteTelefone2DDDCobranca = string.Empty;
        private Guid _osContratanteTelefone2TipoCobranca = Guid.Empty;
        private string _osContratanteTelefoneCobranca2Completo = string.Empty;
        private string _osContratanteTelefone3Cobranca = string.Empty;
        private string _osContratanteTelefone3DDDCobranca = string.Empty;
        private Guid _osContratanteTelefone3TipoCobranca = Guid.Empty;
        private string _osContratanteTelefoneCobranca3Completo = string.Empty;
        /// <summary>
        /// Copied from the contracting party's CpfCnpjNomeRazaoSocial.
        /// </summary>
        private string _osContratanteCpfCnpjRazaoSocial = string.Empty;

        #endregion

        #region Campos Contato Condutor

        /// <summary>
        /// Driver contact fields, loaded from the order's condutor id when it is not Guid.Empty.
        /// The same contact row is kept in a local variable and reused by the CIPP nonconformity
        /// fallback.
        /// </summary>
        private string _osCondutorCpfCnpj = string.Empty;
        private string _osCondutorCpfCnpjFormatado = string.Empty;
        private string _osCondutorNomeRazaoSocial = string.Empty;
        private string _osCondutorNomeFantasia = string.Empty;
        private string _osCondutorNomeReferencia = string.Empty;
        private string _osCondutorSituacao = string.Empty;
        private string _osCondutorDocumentoTipo = string.Empty;
        private string _osCondutorDocumentoNumero = string.Empty;
        private string _osCondutorInscricaoEstadual = string.Empty;
        private string _osCondutorInscricaoMunicipal = string.Empty;
        private string _osCondutorCEP = string.Empty;
        private string _osCondutorCEPFormatado = string.Empty;
        private string _osCondutorLogradouro = string.Empty;
        private string _osCondutorNumero = string.Empty;
        private string _osCondutorComplemento = string.Empty;
        private string _osCondutorBairro = string.Empty;
        private string _osCondutorMunicipio = string.Empty;
        private int _osCondutorMunicipioCodigo;
        private string _osCondutorUF = string.Empty;
        private string _osCondutorContatoNome = string.Empty;
        private string _osCondutorCargoContato = string.Empty;
        private string _osCondutorTelefone1 = string.Empty;
        private string _osCondutorTelefone1DDD = string.Empty;
        private Guid _osCondutorTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// The driver *Completo phones join DDD and number directly, like the other contacts.
        /// </summary>
        private string _osCondutorTelefone1Completo = string.Empty;
        private string _osCondutorTelefone2 = string.Empty;
        private string _osCondutorTelefone2DDD = string.Empty;
        private Guid _osCondutorTelefone2Tipo = Guid.Empty;
        private string _osCondutorTelefone2Completo = string.Empty;
        private string _osCondutorTelefone3 = string.Empty;
        private string _osCondutorTelefone3DDD = string.Empty;
        private Guid _osCondutorTelefone3Tipo = Guid.Empty;
        private string _osCondutorTelefone3Completo = string.Empty;
        private string _osCondutorRadio = string.Empty;
        private string _osCondutorEmail = string.Empty;
        private string _osCondutorSite = string.Empty;
        private bool _osCondutorAtivo;
        /// <summary>
        /// "Sim" or "Não" from the driver's Ativo flag.
        /// </summary>
        private string _osCondutorAtivoString = string.Empty;
        private bool _osCondutorMatrizFilial;
        private string _osCondutorObservacoes = string.Empty;
        private bool _osCondutorLeasing;
        private string _osCondutorCpfCnpjRazaoSocial = string.Empty;

        #endregion

        #region Campos Indicacao

        /// <summary>
        /// Referral data for the order. It is filled only when the order's SIVPP_IndicacoesId is
        /// not Guid.Empty and the referral lookup returns a row.
        /// </summary>
        private string _osIndicacaoTiposIndicacao = string.Empty;
        private string _osIndicacaoCPFCNPJ = string.Empty;
        private string _osIndicacaoCPFCNPJFormatado = string.Empty;
        private string _osIndicacaoNome_RazaoSocial = string.Empty;
        private string _osIndicacaoCep = string.Empty;
        private string _osIndicacaoCepString = string.Empty;
        private string _osIndicacaoLogradouro = string.Empty;
        private string _osIndicacaoNumero = string.Empty;
        private string _osIndicacaoComplemento = string.Empty;
        private string _osIndicacaoBairro = string.Empty;
        private string _osIndicacaoMunicipio = string.Empty;
        private string _osIndicacaoUF = string.Empty;
        private int _osIndicacaoTelefoneTipo1;
        private string _osIndicacaoTelefone1DDD = string.Empty;
        private string _osIndicacaoTelefone1 = string.Empty;
        /// <summary>
        /// Unlike the contact groups, the referral *Completo phones are copied from the view's
        /// TipoTelefone*Completo properties instead of being joined here.
        /// </summary>
        private string _osIndicacaoTelefone1Completo = string.Empty;
        private int _osIndicacaoTelefoneTipo2;
        private string _osIndicacaoTelefone2DDD = string.Empty;
        private string _osIndicacaoTelefone2 = string.Empty;
        private string _osIndicacaoTelefone2Completo = string.Empty;
        private int _osIndicacaoTelefoneTipo3;
        private string _osIndicacaoTelefone3DDD = string.Empty;
        private string _osIndicacaoTelefone3 = string.Empty;
        private string _osIndicacaoTelefone3Completo = string.Empty;
        private string _osIndicacaoEmail = string.Empty;
        private string _osIndicacaoObservacao = string.Empty;
        /// <summary>
        /// Commission percentage and value, copied as decimals from the referral.
        /// </summary>
        private decimal _osIndicacaoComissaoPorc;
        private decimal _osIndicacaoComissaoValor;
        private bool _osIndicacaoPagamentoFatura;
        /// <summary>
        /// PagamentoFaturaString and SituacaoString come already formatted from the referral view.
        /// </summary>
        private string _osIndicacaoPagamentoFaturaString = string.Empty;
        private string _osIndicacaoSituacao = string.Empty;

        #endregion

        #region Campos Equipamento

        /// <summary>
        /// Fields from the first equipment row found for the order. Several of them are replaced by
        /// "NA" when the source is empty or marked as not applicable.
        /// </summary>
        private string _osEquipamentoNumeroEquipamento = string.Empty;
        private string _osEquipamentoFabricante = string.Empty;
        private DateTime _osEquipamentoDataConstrucao = DateTime.MinValue;
        /// <summary>
        /// Filled by formatting DataConstrucao with "MMM/yy", which gives a culture-dependent
        /// abbreviated month name followed by a two-digit year.
        /// </summary>
        private string _osEquipamentoDataConstrucaoString = string.Empty;
        /// <summary>
        /// QtdInspecao copied as an int.
        /// </summary>
        private int _osEquipamentoQtdInspecao;
        /// <summary>
        /// "NA" when the equipment flags EspessuraMinimaNaoAplicavel. Otherwise it holds the
        /// equipment's EspessuraMinimaString.
        /// </summary>
        private string _osEquipamentoEspessuraMinima = string.Empty;
        private bool _osEquipamentoLocalizarMedidasEspessura;
        /// <summary>
        /// Fixed sentence saying where the thickness locations are. It is set only when
        /// LocalizarMedidasEspessura is true and stays empty otherwise.
        /// </summary>
        private string _osEquipamentoLocalizarMedidasEspessuraString = string.Empty;

        private string _osEquipamentoMes = string.Empty;
        /// <summary>
        /// Calotas, Costados and QuebraOndas each become their ToString text plus " mm", so a value
        /// of 5 becomes "5 mm".
        /// </summary>
        private string _osEquipamentoCalotas = string.Empty;
        private string _osEquipamentoCostados = string.Empty;
        private string _osEquipamentoQuebraOndas = string.Empty;

        /// <summary>
        /// Order number, plate and chassis as stored on the equipment record, independent of the
        /// vehicle fields.
        /// </summary>
        private string _osEquipamentoOsNumero = string.Empty;
        private string _osEquipamentoPlaca = string.Empty;
        private string _osEquipamentoChassi = string.Empty;
        private string _osEquipamentoCodigoNiev = string.Empty;
        private int _osEquipamentoChassiTipoRemarcacao;
        /// <summary>
        /// ChassiRemarcado is copied here as a flag. Only the vehicle chassis gets the "REM"
        /// suffix.
        /// </summary>
        private bool _osEquipamentoChassiRemarcado;
        private bool _osEquipamentoVerificaCarro0;
        private string _osEquipamentoCronotacografo = string.Empty;
        private string _osEquipamentoTipoEquipamento = string.Empty;
        private string _osEquipamentoAno = string.Empty;
        private string _osEquipamentoAplicadorRevestimento = string.Empty;
        private string _osEquipamentoRevestimento = string.Empty;
        private string _osEquipamentoRenavam = string.Empty;
        /// <summary>
        /// The equipment's EquipamentoInspecao text, or "NA" when that text is null or empty.
        /// </summary>
        private string _osEquipamentoInspecoes = string.Empty;

        #endregion

        #region Campos Veiculo

        /// <summary>
        /// Fields from the first vehicle row for the order. Most are copied as they are, with a few
        /// derived texts.
        /// </summary>
        private string _osVeiculoEspecieTipoCarrocariaVeiculo = string.Empty;
        private string _osVeiculoTipoVeiculo = string.Empty;
        private string _osVeiculoCarrocaria = string.Empty;
        private string _osVeiculoRenavam = string.Empty;
        private string _osVeiculoMarcaModeloVersao = string.Empty;
        /// <summary>
        /// Potencia and Cilindradas start as "0", so a report shows "0" instead of a blank when no
        /// vehicle is loaded.
        /// </summary>
        private string _osVeiculoPotencia = "0";
        private string _osVeiculoCilindradas = "0";
        private string _osVeiculoCor = string.Empty;
        private string _osVeiculoCombustivel = string.Empty;
        private string _osVeiculoCpfCnpj = string.Empty;
        /// <summary>
        /// The vehicle plate, or "AGD-PLACA" when the plate is empty once its mask is removed.
        /// </summary>
        private string _osVeiculoPlaca = string.Empty;
        private string _osVeiculoNotaFiscalVeiculoNumero = string.Empty;
        /// <summary>
        /// The vehicle chassis, with "REM" appended when ChassiRemarcado is set, so "ABC123"
        /// becomes "ABC123REM".
        /// </summary>
        private string _osVeiculoChassi = string.Empty;
        private string _osVeiculoMunicipio = string.Empty;
        private string _osVeiculoTipoEspecie = string.Empty;
        private string _osVeiculoUF = string.Empty;
        private int _osVeiculoAnoFabricacao;
        private int _osVeiculoAnoModelo;
        /// <summary>
        /// Formatted as AnoFabricacao/AnoModelo, fabrication year first. Years 2019 and 2020 give
        /// "2019/2020".
        /// </summary>
        private string _osVeiculoAnoModeloEFabricacao = string.Empty;
        /// <summary>
        /// Capacity, tare, PBT and CMT, copied as doubles.
        /// </summary>
        private double _osVeiculoCapacidadePassageiro;
        private double _osVeiculoCapacidadeCarga;
        private double _osVeiculoTara;
        private double _osVeiculoPbt;
        private double _osVeiculoCmt;
        private int _osVeiculoChassiTipoRemarcacao;
        private string _osVeiculoTipoMontagem = string.Empty;
        private int _osVeiculoNumeroEixos;
        private string _osVeiculoNumeroEixosAuxiliar = String.Empty;
        private string _osVeiculoCronotacografo = string.Empty;
        /// <summary>
        /// Both _osVeiculoProprietario and _osVeiculoNomeIdentificacaoRapida receive the vehicle's
        /// NomeRazaoSocial.
        /// </summary>
        private string _osVeiculoProprietario = string.Empty;
        private string _osVeiculoProprietarioReferencia = string.Empty;
        private string _osVeiculoNomeIdentificacaoRapida = string.Empty;
        private string _osVeiculoRazaoSocial = string.Empty;
        /// <summary>
        /// Copied from os.Numero, not from the vehicle row.
        /// </summary>
        private string _osVeiculoOsNumero = string.Empty;

        #endregion

        #region Campos Empresa

        /// <summary>
        /// Company fields from the first row of the company-with-financial lookup for empresaId.
        /// They stay at their defaults when that lookup is empty.
        /// </summary>
        private string _osEmpresaBairro = string.Empty;
        private string _osEmpresaCEP = string.Empty;
        private string _osEmpresaCEPFormatado = string.Empty;
        private string _osEmpresaComplemento = string.Empty;
        private string _osEmpresaContatoCargo = string.Empty;
        private string _osEmpresaContatoNome = string.Empty;
        private string _osEmpresaCnpj = string.Empty;
        private string _osEmpresaCnpjFormatado = string.Empty;
        private DateTime _osEmpresaDataCadastro = DateTime.MinValue;
        private string _osEmpresaEmail = string.Empty;
        private string _osEmpresaGrupo = string.Empty;
        private string _osEmpresaInscricaoEstadual = string.Empty;
        private string _osEmpresaInscricaoMunicipal = string.Empty;
        private string _osEmpresaLogradouro = string.Empty;
        private string _osEmpresaMunicipio = string.Empty;
        private int _osEmpresaMunicipioCodigo;
        private string _osEmpresaNomeIdentificacaoRapida = string.Empty;
        private string _osEmpresaNomeFantasia = string.Empty;
        private string _osEmpresaNumero = string.Empty;
        private string _osEmpresaObservacoes = string.Empty;
        private string _osEmpresaRazaoSocial = string.Empty;
        private bool _osEmpresaAtivo;
        private int _osEmpresaTelefone1Tipo;
        private string _osEmpresaTelefone1DDD = string.Empty;
        private string _osEmpresaTelefone1 = string.Empty;
        /// <summary>
        /// The company *Completo phones come from the view's TipoTelefone*Completo properties.
        /// </summary>
        private string _osEmpresaTelefone1Completo = string.Empty;
        private int _osEmpresaTelefone2Tipo;
        private string _osEmpresaTelefone2DDD = string.Empty;
        private string _osEmpresaTelefone2 = string.Empty;
        private string _osEmpresaTelefone2Completo = string.Empty;
        private int _osEmpresaTelefone3Tipo;
        private string _osEmpresaTelefone3DDD = string.Empty;
        private string _osEmpresaTelefone3 = string.Empty;
        private string _osEmpresaTelefone3Completo = string.Empty;
        private string _osEmpresaSite = string.Empty;
        private string _osEmpresaUF = string.Empty;
        private bool _osEmpresaExcluido;
        private bool _osEmpresaOiapp;
        private bool _osEmpresaOiva;
        /// <summary>
        /// Li, Oiapp and Oiva flags and their numbers are copied from the company row. NumeroLi is
        /// also padded and reused when the RNC CIPP location text is built.
        /// </summary>
        private bool _osEmpresaLi;
        private string _osEmpresaNumeroOiapp = string.Empty;
        private string _osEmpresaNumeroOiva = string.Empty;
        private string _osEmpresaNumeroLi = string.Empty;
        /// <summary>
        /// Receives the company's CarimboCIV.
        /// </summary>
        private string _osEmpresaCarimbo = string.Empty;
        /// <summary>
        /// Text of the company's Telefone*Tipo values, produced by ToString.
        /// </summary>
        private string _osEmpresaTipoTelefone1 = string.Empty;
        private string _osEmpresaTipoTelefone2 = string.Empty;
        private string _osEmpresaTipoTelefone3 = string.Empty;

        /// <summary>
        /// Prefix, suffix and digit count of the company's order numbering. The digit count is
        /// stored as its ToString text.
        /// </summary>
        private string _osEmpresaPrefixoOs = string.Empty;
        private string _osEmpresaSufixoOs = string.Empty;
        private string _osEmpresaNumeroDigitoOs = string.Empty;

        #endregion

        #region Campos CIPP

        /// <summary>
        /// Fields from the first CIPP row for the order, read through CIPPViewListInfoLocal. The
        /// CIPP row also drives the RNC CIPP section.
        /// </summary>
        private string _osCippNumeroCIPP = string.Empty;
        private string _osCippNumeroCIPPAnterior = string.Empty;
        /// <summary>
        /// "NA" when no equipment was loaded or the equipment number is empty. Otherwise it holds
        /// the CIPP's own EquipamentoNumero, not the equipment's.
        /// </summary>
        private string _osCippEquipamentoNumero = string.Empty;
        private DateTime _osCippDataInspecao = DateTime.MinValue;
        private string _osCippDataInspecaoString = string.Empty;
        private DateTime _osCippDataProximaInspecao = DateTime.MinValue;
        private string _osCippDataProximaInspecaoString = string.Empty;
        private string _osCippNumeroRNC = string.Empty;
        private string _osCippNumeroLacre = string.Empty;
        private string _osCippFrotaNumero = string.Empty;
        private string _osCippNumeroFilme = string.Empty;
        /// <summary>
        /// Poses copied as an int from the CIPP.
        /// </summary>
        private int _osCippPoses;
        private string _osCippCertificadoDescontaminacaoNumero = string.Empty;
        private DateTime _osCippCertificadoDescontaminacaoDataEmissao = DateTime.MinValue;
        private string _osCippCertificadoDescontaminacaoDataEmissaoString = string.Empty;
        private string _osCippNumeroCIV = string.Empty;
        private string _osCippObservacao = string.Empty;
        private DateTime _osCippDataVencimento = DateTime.MinValue;
        private string _osCippDataVencimentoString = string.Empty;
        private string _osCippDescontaminadorNome = string.Empty;
        /// <summary>
        /// Norm names separated by '/'. When the nonconformity rows need default entries, this text
        /// is split to give one row per norm.
        /// </summary>
        private string _osCippNormas = string.Empty;
        private string _osCippGrupos = string.Empty;
        private string _osCippProprietario = string.Empty;
        private string _osCippInspetorNome = string.Empty;
        private string _osCippResponsavelTecnicoNome = string.Empty;
        private string _osCippInspetorCarimbo = string.Empty;
        private string _osCippResponsavelTecnicoCarimbo = string.Empty;
        private string _osCippInspetorEmail = string.Empty;
        private string _osCippMotivoTrocaValidade = string.Empty;
        private string _osCippResponsavelInspecaoEmail = string.Empty;
        private string _osCippInspetorCPF = string.Empty;
        private string _osCippInspetorCPFFormatado = string.Empty;
        private string _osCippInspetorCrea = string.Empty;
        private string _osCippResponsavelTecnicoCPF = string.Empty;
        private string _osCippResponsavelTecnicoCPFFormatado = string.Empty;
        private string _osCippResponsavelTecnicoCrea = string.Empty;

        /// <summary>
        /// Six photo slots. RecuperarFotosCipp fills the first N slots in list order, and any slot
        /// without a photo stays null.
        /// </summary>
        private byte[] _osCippFoto1 = null;
        private byte[] _osCippFoto2 = null;
        private byte[] _osCippFoto3 = null;
        private byte[] _osCippFoto4 = null;
        private byte[] _osCippFoto5 = null;
        private byte[] _osCippFoto6 = null;
        /// <summary>
        /// Full photo list for the CIPP, loaded by cipp.Id. The slot fields above are copied from
        /// it.
        /// </summary>
        private FotoManualList _listaFotosCipp;
        /// <summary>
        /// EmitiuSegundaVia of the last CIPP item whose service had a norm that matched an
        /// inspection document. It stays false otherwise.
        /// </summary>
        private bool _emitiuSegundaViaCIPP = false;
        #endregion

        #region Campos CIV

        /// <summary>
        /// Fields from the first CIV row for the order. Its SIVPP_OrdensServicoItensId selects the
        /// CIV nonconformity list.
        /// </summary>
        private string _osCivNumeroCIV = string.Empty;
        private string _osCivFrotaNumero = string.Empty;        
        private DateTime _osCivDataVencimento = DateTime.MinValue;
        private string _osCivDataVencimentoString = string.Empty;
        private DateTime _osCivDataInspecao = DateTime.MinValue;
        private string _osCivDataInspecaoString = string.Empty;
        private DateTime _osCivDataEmissao = DateTime.MinValue;
        private string _osCivDataEmissaoString = string.Empty;
        private string _osCivDocumentoReferenciaNome = string.Empty;
        /// <summary>
        /// Inspector and technical-manager names, taken from the CIV's InspetorNome and
        /// ResponsavelTecnicoNome.
        /// </summary>
        private string _osCivSIVPP_ResponsaveisInspecaoInsNome = string.Empty;
        private string _osCivSIVPP_ResponsaveisInspecaoRTNome = string.Empty;
        private string _osCivObservacao = string.Empty;

        /// <summary>
        /// CIV photo slots, filled by RecuperarFotosCiv from _listaFotosCiv. Missing slots stay
        /// null.
        /// </summary>
        private byte[] _osCivFoto1 = null;
        private byte[] _osCivFoto2 = null;
        private byte[] _osCivFoto3 = null;
        private byte[] _osCivFoto4 = null;
        private byte[] _osCivFoto5 = null;
        private byte[] _osCivFoto6 = null;
        /// <summary>
        /// Full CIV photo list, loaded by civ.Id.
        /// </summary>
        private FotoManualList _listaFotosCiv;
        /// <summary>
        /// EmitiuSegundaVia of the last non-CIPP item whose service norm matched a document.
        /// </summary>
        private bool _emitiuSegundaViaCIV = false;

        #endregion
        #region Campos Nota Fiscal

        /// <summary>
        /// Invoice fields from the first row for the order's SIVPP_NotasFiscaisId. They are loaded
        /// only inside the branch where the order exists.
        /// </summary>
        private int _osNotaFiscalNumero;
        private decimal _osNotaFiscalValorServicos;
        private bool _osNotaFiscalISSRetido;
        private decimal _osNotaFiscalValorISS;
        private decimal _osNotaFiscalRetencaoIR;
        private decimal _osNotaFiscalRetencaoPIS;
        private decimal _osNotaFiscalRetencaoCOFINS;
        private decimal _osNotaFiscalRetencaoCS;
        /// <summary>
        /// RetencaoConforme459 flag copied from the invoice.
        /// </summary>
        private bool _osNotaFiscalRetencaoConforme459;
        private decimal _osNotaFiscalValorTotal;
        private bool _osNotaFiscalImprimirDadosBancario;
        private bool _osNotaFiscalNotaFiscalImpressa;
        private bool _osNotaFiscalNotaFiscalCancelada;
        private string _osNotaFiscalModelosNotasFiscaisDescricao = string.Empty;
        /// <summary>
        /// Filled by RecuperarNomeContratante from the invoice's contracting-party id. It is empty
        /// when that contact is not found.
        /// </summary>
        private string _osNotaFiscalContratanteNome = string.Empty;
        private string _osNotaFiscalSerie = string.Empty;
        private DateTime _osNotaFiscalDataEmissao = DateTime.MinValue;
        private string _osNotaFiscalDataEmissaoString = string.Empty;
        private DateTime _osNotaFiscalDataVencimento = DateTime.MinValue;
        private string _osNotaFiscalDataVencimentoString = string.Empty;
        private string _osNotaFiscalCondicoesPagamento = string.Empty;
        private string _osNotaFiscalMotivoCancelamento = string.Empty;
        private string _osNotaFiscalCpfCnpj = string.Empty;
        private string _osNotaFiscalNomeRazaoSocial = string.Empty;
        private string _osNotaFiscalNumeroOs = string.Empty;
        private string _osNotaFiscalNumeroOsRelacionadas = string.Empty;

        #endregion
        #region Campos OSDadosRncCipp

        /// <summary>
        /// RNC CIPP fields. They come either from a stored RNC record for the CIPP item or, when no
        /// record exists and the item is attended, from the CIPP, equipment, driver and company
        /// data already loaded.
        /// </summary>
        private string _osDadosRncCippResponsaveisInspecaoInpNome = string.Empty;
        private string _osDadosRncCippResponsaveisInspecaoRTNome = string.Empty;
        /// <summary>
        /// Copied from the stored RNC record. In the fallback it is set from cipp.DataInspecao,
        /// with its text formatted as dd/MM/yyyy.
        /// </summary>
        private DateTime _osDadosRncCippDataEmissao = DateTime.MinValue;
        private string _osDadosRncCippDataEmissaoString = string.Empty;
        private string _osDadosRncCippNumero = string.Empty;
        private string _osDadosRncCippCippNumero = string.Empty;
        private string _osDadosRncCippVeiculoPlaca = string.Empty;
        /// <summary>
        /// Copied from the RNC record. In the fallback it comes from the equipment's
        /// VerificaCarro0.
        /// </summary>
        private bool _osDadosRncCippVeiculoPlacaAguardando;
        /// <summary>
        /// Composed text: the stored or derived thickness description, optionally followed by the
        /// fixed sentence on thickness locations.
        /// </summary>
        private string _osDadosRncCippEspessuraMinimaLocalizacao = string.Empty;
        private bool _osDadosRncCippLocalMedidasNoRelatorio;
        private string _osDadosRncCippLocalMedidasNoRelatorioString = string.Empty;
        private string _osDadosRncCippInspecaoRepresentanteNome = string.Empty;
        /// <summary>
        /// In the fallback this is built as padded NumeroLi-Municipio-UF-emission date, joined with
        /// hyphens.
        /// </summary>
        private string _osDadosRncCippInspecaoLocalidadeData = string.Empty;
        private string _osDadosRncCippReinspecaoRepresentanteNome = string.Empty;
        private string _osDadosRncCippReinspecaoLocalidadeData = string.Empty;
        private string _osDadosRncCippObservacao = string.Empty;
        private string _osDadosRncCippInspetorNome = string.Empty;
        private string _osDadosRncCippInspetorCrea = string.Empty;
        private string _osDadosRncCippInspetorCarimbo = string.Empty;
        private string _osDadosRncCippInspetorEmail = string.Empty;
        private string _osDadosRncCippInspetorCpf = string.Empty;
        private string _osDadosRncCippInspetorCpfFormatado = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoNome = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCpf = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCpfFormatado = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCrea = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoEmail = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCarimbo = string.Empty;
        /// <summary>
        /// Set only by the fallback path, to the company's NomeRazaoSocial.
        /// </summary>
        private string _osDadosRncCippLocalInspecaoNome = string.Empty;

        /// <summary>
        /// Rows for the OrdemServicoNaoConformidadeCIPP table. It starts empty and gains one row
        /// per stored nonconformity, or one "NADA CONSTA" row per norm.
        /// </summary>
        private List<ItemDadosRncCipp> _osDadosRncCippListItens;

        #endregion        
        #region Campos OsDadosRncCiv

        /// <summary>
        /// CIV nonconformity list, emitted as its own table. It starts from a lookup on Guid.Empty
        /// and is replaced only when a CIV exists.
        /// </summary>
        private DadoRncCivViewListInfo _osDadosRncCivNaoConformidades;
        
        /// <summary>
        /// Scalar copies of the first CIV nonconformity, for report fields that show a single
        /// entry.
        /// </summary>
        private string _osDadosRncCivNumeroCiv = string.Empty;
        private DateTime _osDadosRncCivDataEmissao = DateTime.MinValue;
        private string _osDadosRncCivDataEmissaoString = string.Empty;
        private string _osDadosRncCivDescricao = string.Empty;
        private string _osDadosRncCivDescricaoAdicional = string.Empty;
        private string _osDadosRncCivDisposicao = string.Empty;
        private string _osDadosRncCivItem = string.Empty;
        private string _osDadosRncCivItemDisposicao = string.Empty;

        #endregion

        #region Campos Parametros

        /// <summary>
        /// Company parameters, taken from the first row for empresaId. They keep their defaults
        /// when no row exists.
        /// </summary>
        private bool _osParametrosEmitirNotaFiscalLaudos;
        private bool _osParametrosEmitirDeclaracaoRecebimento;
        /// <summary>
        /// Raw logo bytes from the parameter row. They are null when no parameter row is found.
        /// </summary>
        private byte[] _osParametrosLogomarca;
        private bool _osParametrosImprimirDuasViasRecibo;
        private string _osParametrosContratoOrdemServico = string.Empty;
        private string _osParametrosRevisaoDocumentoContrato = string.Empty;
        /// <summary>
        /// Set from the static SIVPPParametros.CaminhoRelatorio, and only when a parameter row
        /// exists.
        /// </summary>
        private string _osParametrosPastaRelatorios = string.Empty;

        #endregion

        #region Campos Inspetor

        private string _osInspetorNome = string.Empty;
        private string _osInspetorCPF = string.Empty;
        private string _osInspetorCPFFormatado = String.Empty;
        private string _osInspetorRG = string.Empty;
        private string _osInspetorCrea = string.Empty;
        private DateTime _osInspetorDataExpedicaoCrea = DateTime.MinValue;
        private string _osInspetorDataExpedicaoCreaString = string.Empty;
        private string _osInspetorFuncao = string.Empty;
        private string _osInspetorCEP = string.Empty;
        private string _osInspetorCEPFormatado = string.Empty;
        private string _osInspetorLogradouro = string.Empty;
        private string _osInspetorNumero = string.Empty;
        private string _osInspetorComplemento = string.Empty;
        private string _osInspetorBairro = string.Empty;
        private string _osInspetorMunicipio = string.Empty;
        private string _osInspetorUF = string.Empty;
        private int _osInspetorTelefoneTipo1;
        private string _osInspetorTelefone1DDD = string.Empty;
        private string _osInspetorTelefone1 = string.Empty;
        private string _osInspetorTelefone1Completo = string.Empty;
        private int _osInspetorTelefoneTipo2;
        private string _osInspetorTelefone2DDD = string.Empty;
        private string _osInspetorTelefone2 = string.Empty;
        private string _osInspetorTelefone2Completo = string.Empty;
        private string _osInspetorEmail = string.Empty;
        private string _osInspetorCarimbo = string.Empty;
        private string _osInspetorSexo = string.Empty;
        private bool _osInspetorSituacao;
        private string _osInspetorSituacaoString = string.Empty;
        private string _osInspetorTipoTelefone1 = string.Empty;
        private string _osInspetorTipoTelefone2 = string.Empty;
        private string _osInspetorHabilitadoCipp = string.Empty;
        private string _osInspetorHabilitadoCiv = string.Empty;

        #endregion

        #region Campos ResponsavelTecnico

        private string _osResponsavelTecnicoNome = string.Empty;
        private string _osResponsavelTecnicoCPF = string.Empty;        
        private string _osResponsavelTecnicoCPFFormatado = string.Empty;
        private string _osResponsavelTecnicoRG = string.Empty;
        private string _osResponsavelTecnicoCrea = string.Empty;        
        private DateTime _osResponsavelTecnicoDataExpedicaoCrea = DateTime.MinValue;        
        private string _osResponsavelTecnicoDataExpedicaoCreaString = string.Empty;
        private string _osResponsavelTecnicoFuncao = string.Empty;        
        private string _osResponsavelTecnicoCEP = string.Empty;        
        private string _osResponsavelTecnicoCEPFormatado = string.Empty;
        private string _osResponsavelTecnicoLogradouro = string.Empty;
        private string _osResponsavelTecnicoNumero = string.Empty;        
        private string _osResponsavelTecnicoComplemento = string.Empty;        
        private string _osResponsavelTecnicoBairro = string.Empty;        
        private string _osResponsavelTecnicoMunicipio = string.Empty;        
        private string _osResponsavelTecnicoUF = string.Empty;        
        private int _osResponsavelTecnicoTelefoneTipo1;        
        private string _osResponsavelTecnicoTelefone1DDD = string.Empty;        
        private string _osResponsavelTecnicoTelefone1 = string.Empty;        
        private string _osResponsavelTecnicoTelefone1Completo = string.Empty;        
        private int _osResponsavelTecnicoTelefoneTipo2;        
        private string _osResponsavelTecnicoTelefone2DDD = string.Empty;        
        private string _osResponsavelTecnicoTelefone2 = string.Empty;        
        private string _osResponsavelTecnicoTelefone2Completo = string.Empty;
        private string _osResponsavelTecnicoEmail = string.Empty;        
        private string _osResponsavelTecnicoCarimbo = string.Empty;        
        private string _osResponsavelTecnicoSexo = string.Empty;        
        private bool _osResponsavelTecnicoSituacao;        
        private string _osResponsavelTecnicoSituacaoString = string.Empty;        
        private string _osResponsavelTecnicoTipoTelefone1 = string.Empty;        
        private string _osResponsavelTecnicoTipoTelefone2 = string.Empty;        
        private string _osResponsavelTecnicoHabilitadoCipp = string.Empty;        
        private string _osResponsavelTecnicoHabilitadoCiv = string.Empty;

        #endregion

        #region Campos Inspecao

        /// <summary>
        /// Text of the inspection values, each produced by ToString on the first row returned by
        /// the inspection lookup.
        /// </summary>
        private string _osInspecaoAberturaDataHora = string.Empty;
        private string _osInspecaoConclusaoDataHora = string.Empty;
        private string _osInspecaoAprovado = string.Empty;
        private string _osInspecaoSituacao = string.Empty;
        private string _osInspecaoCriadoVersaoPonta = string.Empty;
        private string _osInspecaoDocumentoEmitidoWS = string.Empty;
        private string _osInspecaoDocumentoEmitidoDataHora = string.Empty;
        private string _osInspecaoLaudoNumero = string.Empty;
        private string _osInspecaoLaudoDigitoVerificador = string.Empty;
        private string _osInspecaoMotivoCancelamento = string.Empty;
        private string _osInspecaoPendenteCancelamentoWS = string.Empty;

        #endregion

        #endregion

        #region [Construtores]

        /// <summary>
        /// Fills every field in a fixed sequence: initial lists, company, parameters, user, order
        /// and items, invoice, contacts, referral, vehicle, equipment, CIPP and its RNC, CIV and
        /// its RNC, then inspection. Only the Servico.Servico.Get call is wrapped in try/catch, so
        /// an exception from any other lookup leaves the constructor and no instance is returned.
        /// </summary>
        private OutrosRelLocal(Guid osId, Guid empresaId, string usuario)
        {
            // These first three assignments give the item list, the RNC CIPP list and the RNC CIV
            // list a value before any guarded section runs, so GetDataSetRepresentation has
            // objects to fill even when the order id matches nothing.
            _osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId);
            _osDadosRncCippListItens = new List<ItemDadosRncCipp>();
            // Starting value from a lookup on Guid.Empty. It is replaced only when a CIV row is
            // found further down.
            _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetById(Guid.Empty);

            //Carregar Empresa            
            EmpresaDadoInmetroComFinanceiroViewListInfo empresaList = EmpresaDadoInmetroComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(empresaId);
            // Kept as a local because the RNC CIPP fallback later reads its NomeRazaoSocial,
            // NumeroLi, Municipio and UF.
            EmpresaDadoInmetroComFinanceiroViewChildInfo empresa = null;

            // Only the first row is used. Any further rows for the same company are ignored.
            if (empresaList.Count > 0)
            {
                empresa = empresaList[0];

                _osEmpresaBairro = empresa.Bairro;
                _osEmpresaCarimbo = empresa.CarimboCIV;
                _osEmpresaCEP = empresa.CEP;
                _osEmpresaCEPFormatado = empresa.CEP;
                _osEmpresaCnpj = empresa.CpfCnpj;
                _osEmpresaCnpjFormatado = empresa.CpfCnpj;
                _osEmpresaComplemento = empresa.Complemento;
                _osEmpresaContatoCargo = empresa.ContatoCargo;
                _osEmpresaContatoNome = empresa.ContatoNome;
                _osEmpresaDataCadastro = empresa.DataCadastro;
                _osEmpresaEmail = empresa.Email;
                _osEmpresaGrupo = empresa.GrupoGerencialNome;
                _osEmpresaInscricaoEstadual = empresa.InscricaoEstadual;
                _osEmpresaInscricaoMunicipal = empresa.InscricaoMunicipal;
                _osEmpresaLi = empresa.Li;
                _osEmpresaLogradouro = empresa.Logradouro;
                _osEmpresaMunicipio = empresa.Municipio;
                _osEmpresaMunicipioCodigo = empresa.MunicipioCodigoIBGE;
                _osEmpresaNomeFantasia = empresa.NomeFantasia;
                _osEmpresaNomeIdentificacaoRapida = empresa.NomeIdentificacaoRapida;
                _osEmpresaNumero = empresa.Numero;
                _osEmpresaNumeroLi = empresa.NumeroLi;
                _osEmpresaNumeroOiapp = empresa.NumeroOiapp;
                _osEmpresaNumeroOiva = empresa.NumeroOiva;
                _osEmpresaObservacoes = empresa.Observacoes;
                _osEmpresaOiapp = empresa.Oiapp;
                _osEmpresaOiva = empresa.Oiva;
                _osEmpresaRazaoSocial = empresa.NomeRazaoSocial;
                _osEmpresaSite = empresa.Site;
                _osEmpresaAtivo = empresa.Ativo;
                _osEmpresaTelefone1 = empresa.Telefone1;
                _osEmpresaTelefone1Completo = empresa.TipoTelefone1Completo;
                _osEmpresaTelefone1DDD = empresa.Telefone1DDD;
                _osEmpresaTelefone2 = empresa.Telefone2;
                _osEmpresaTelefone2Completo = empresa.TipoTelefone2Completo;
                _osEmpresaTelefone2DDD = empresa.Telefone2DDD;
                _osEmpresaTelefone3 = empresa.Telefone3;
                _osEmpresaTelefone3Completo = empresa.TipoTelefone3Completo;
                _osEmpresaTelefone3DDD = empresa.Telefone3DDD;
                _osEmpresaTipoTelefone1 = empresa.Telefone1Tipo.ToString();
                _osEmpresaTipoTelefone2 = empresa.Telefone2Tipo.ToString();
                _osEmpresaTipoTelefone3 = empresa.Telefone3Tipo.ToString();
                _osEmpresaUF = empresa.UF;
                _osEmpresaSufixoOs = empresa.SufixoOs;
                _osEmpresaPrefixoOs = empresa.PrefixoOs;
                _osEmpresaNumeroDigitoOs = empresa.NumeroDigitosOs.ToString();
            }

            //Carregar Parametros            
            ParametroViewListInfo parametroList = ParametroViewListInfo.GetByEmpresaId(empresaId);
            // Only the first parameter row for the company is read.
            ParametroViewChildInfo parametro = null;

            if (parametroList.Count > 0)
            {
                parametro = parametroList[0];
            }            

            // Parameter fields, including the report folder path, are set only when a parameter
            // row exists.
            if (parametro != null)
            {
                _osParametrosContratoOrdemServico = parametro.ContratoOrdemServico;
                _osParametrosEmitirDeclaracaoRecebimento = parametro.EmitirDeclaracaoRecebimento;
                _osParametrosEmitirNotaFiscalLaudos = parametro.EmitirNotaFiscalLaudos;
                _osParametrosImprimirDuasViasRecibo = parametro.ImprimirDuasViasRecibo;
                _osParametrosLogomarca = parametro.Logomarca;
                // The folder comes from the static SIVPPParametros.CaminhoRelatorio, not from the
                // parameter row, but it is still assigned only inside this guard.
                _osParametrosPastaRelatorios = SIVPPParametros.CaminhoRelatorio;
                _osParametrosRevisaoDocumentoContrato = parametro.RevisaoDocumentoContrato;
            }        
    
            // Stored before the order lookup, so it is set even when the order is not found.
            _osUsuarioLogado = usuario;

            //Carregar OS
            OrdemServicoViewListInfo osList = OrdemServicoViewListInfo.GetById(osId);
            // Remains null when the order id matches nothing. Every later section that needs the
            // order checks os != null first.
            OrdemServicoViewChildInfo os = null;

            if (osList.Count > 0)
            {
                // First order row. The items, invoice and user are all loaded inside this block.
                os = osList[0];

                //Carregar Usuario
                UsuarioViewListInfo usuarioList = UsuarioViewListInfo.GetById(os.SIVPP_UsuariosId);

                // The attendant's name and CPF come from the first user row for the order's
                // SIVPP_UsuariosId.
                if (usuarioList.Count > 0)
                {
                    _osAtendente = usuarioList[0].Nome;
                    _osCPFAtendente = usuarioList[0].Cpf;
                }
                
                //Carregar Dados Os
                _osCancelado = os.Cancelado;
                _osCanceladoMotivo = os.CanceladoMotivo;
                _osCanceladoPor = os.CanceladoPor;
                _osChassi = os.Chassi;
                _osContratanteReferencia = os.ContratanteReferencia;
                _osFiscal_NfseNumero = os.Fiscal_NfseNumero;
                _osNumero = os.Numero;
                _osPlaca = os.Placa;
                _osPrisma = os.Prisma;
                _osDataAbertura = os.DataAbertura;
                _osDataAberturaString = os.DataAberturaString;
                _osDataRetorno = os.DataRetorno;
                _osDataRetornoString = os.DataRetornoString;
                _osDataVencimento = os.DataVencimento;
                _osDataVencimentoString = os.DataVencimentoString;
                _osObservacao = os.Observacao;
                // The received amount is kept only as ToString text.
                _osRecebimentoValor = os.RecebimentoValor.ToString();
                _osSituacao = os.SituacaoValor;
                _osEmitirNotaFiscal = os.EmitirNotaFiscal;
                // The sequential order number goes into _osInspecao.
                _osInspecao = os.NumeroSequencialOs;                

                // The item list is loaded again for the same id. The loop below, the counts and
                // the totals all read this instance.
                _osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId);               
                
                // Reassigned on every iteration, either by the Get call or by the catch, so one
                // item's service never carries over to the next.
                Servico.Servico servico = null;
                // Reused for each norm lookup inside the loop. Only its first row is read.
                DocumentoInspecaoListValueViewListInfo documentoInspecaoViewListInfo = null;

                // Each item adds to the type and name lists, updates the per-type flags and
                // values, and then either merges its service's procedures, instructions and norm
                // descriptions or, when the service did not load, adds its name to
                // _osServicoOutros.
                foreach (OrdemServicoItemViewChildInfo itemRel in _osItemList)
                {
                    // Any exception from Servico.Get is swallowed and servico becomes null. The
                    // item then goes to the else branch that collects names into _osServicoOutros.
                    try
                    {
                        servico = Servico.Servico.Get(itemRel.SIVPP_ServicosId);
                    }
                    catch
                    {
                        servico = null;
                    }

                    // Every item appends its value followed by ", ", duplicates included. The
                    // trailing separator is removed after the loop.
                    _osItemTipoServico += string.Format("{0}, ", itemRel.TipoServico);
                    _osItemNomeServico += string.Format("{0}, ", itemRel.NomeServico);

                    // Exact, case-sensitive comparison with "CIPP". The next branch compares with
                    // "CIV", and any other TipoServico counts as Outros.
                    if (itemRel.TipoServico == "CIPP")
                    {
                        _osPossuiCIPP = true;
                        // Only StatusOrdemServicoItemEnum.Atendido counts as attended. Any other
                        // status clears the flag for this type.
                        if(itemRel.Situacao == StatusOrdemServicoItemEnum.Atendido)
                        {
                            _osItemCIPPSituacao = true;
                        }
                        else
                        {
                            _osItemCIPPSituacao = false;
                        }
                        // Reinspection is the inverse of the item's Inspecao flag.
                        if (itemRel.Inspecao)
                        {
                            _osItemCIPPReinspecao = false;
                        }
                        else
                        {
                            _osItemCIPPReinspecao = true;
                        }
                        // Each CIPP item overwrites these texts, so the last CIPP item in the list
                        // wins.
                        _osItemCIPPValidadeDias = itemRel.ValidadeDias.ToString();
                        _osItemCIPPValidadeMes = itemRel.ValidadeMes.ToString();
                        _osItemCIPPValor = itemRel.Valor.ToString();
                        _osItemCIPPValorLiquido = itemRel.ValorLiquido.ToString();
                    }
                    else if (itemRel.TipoServico == "CIV")
                    {
                        // The CIV branch mirrors the CIPP one: it marks presence, sets the
                        // attended and reinspection flags, and keeps the last CIV item's validity
                        // and prices.
                        _osPossuiCIV = true;
                        if (itemRel.Situacao == StatusOrdemServicoItemEnum.Atendido)
                        {
                            _osItemCIVSituacao = true;
                        }
                        else
                        {
                            _osItemCIVSituacao = false;
                        }
                        if (itemRel.Inspecao)
                        {
                            _osItemCIVReinspecao = false;
                        }
                        else
                        {
                            _osItemCIVReinspecao = true;
                        }
                        _osItemCIVValidadeDias = itemRel.ValidadeDias.ToString();
                        _osItemCIVValidadeMes = itemRel.ValidadeMes.ToString();
                        _osItemCIVValor = itemRel.Valor.ToString();
                        _osItemCIVValorLiquido = itemRel.ValorLiquido.ToString();
                    }
                    else
                    {
                        // Other service types only update the presence, attended and reinspection
                        // flags. No validity or price is stored for them.
                        _osPossuiOutros = true;
                        if (itemRel.Situacao == StatusOrdemServicoItemEnum.Atendido)
                        {
                            _osItemOutrosSituacao = true;
                        }
                        else
                        {
                            _osItemOutrosSituacao = false;
                        }
                        if (itemRel.Inspecao)
                        {
                            _osItemOutrosReinspecao = false;
                        }
                        else
                        {
                            _osItemOutrosReinspecao = true;
                        }
                    }

                    // Procedures, instructions and norm descriptions come only from services that
                    // loaded.
                    if (servico != null)
                    {
                        // The comma-separated procedure names are merged without repeats. With
                        // "P1,P2" and then "P2,P3", the first service appends "P1, P2, " and the
                        // second adds only "P3, ". The trim after the loop then gives "P1, P2,
                        // P3".
                        foreach (string s in servico.Procedimentos.Split(','))
                        {
                            if (s != ",")
                            {
                                // The accumulated text is trimmed before the check so that its
                                // last entry, which ends in ", ", still matches as "name,". The
                                // piece itself is trimmed too, so a leading space in the source
                                // does not defeat the match.
                                if (!_osProcedimentosServico.Trim().Contains(s.Trim() + ","))
                                {
                                    _osProcedimentosServico += string.Format("{0}, ", s);
                                }
                            }
                        }

                        // Work instructions use the same merge-without-repeat rule as the
                        // procedures.
                        foreach (string s in servico.InstrucoesTrabalho.Split(','))
                        {
                            if (s != ",")
                            {
                                if (!_osInstrucoesTrabalhoServico.Trim().Contains(s.Trim() + ","))
                                {
                                    _osInstrucoesTrabalhoServico += string.Format("{0}, ", s);
                                }
                            }
                        }

                        // Norm descriptions are added only for services that list at least one
                        // norm.
                        if (servico.Normas.Count > 0)
                        {
                            foreach (ServicoDocumentoInspecaoChild actionRel in servico.Normas)
                            {
                                // The norm is looked up by its name. A norm with no matching
                                // document adds nothing, and only the first match's Descricao is
                                // used.
                                documentoInspecaoViewListInfo = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(actionRel.Norma);

                                if (documentoInspecaoViewListInfo.Count > 0)
                                {
                                    // Compares with the enum member name from
                                    // TipoServicoInmetroEnum.CIPP.ToString(). Every other type,
                                    // including Outros items with norms, goes to the CIV branch
                                    // below.
                                    if (itemRel.TipoServico.Equals(TipoServicoInmetroEnum.CIPP.ToString()))
                                    {
                                        // The first description is stored without a leading
                                        // newline. Each later one is added on a new line.
                                        if (string.IsNullOrEmpty(_osServicoCIPP))
                                        {
                                            _osServicoCIPP = documentoInspecaoViewListInfo[0].Descricao;
                                        }
                                        else
                                        {
                                            _osServicoCIPP += Environment.NewLine + documentoInspecaoViewListInfo[0].Descricao;
                                        }

                                        // With description "D" and procedures "P1,P2", this
                                        // appends a line break followed by "D - P1,P2" for every
                                        // matched norm.
                                        _osServicoCIPPProcedimento += string.Format("{0} - {1}", Environment.NewLine + documentoInspecaoViewListInfo[0].Descricao, servico.Procedimentos);

                                        // The raw procedure and instruction texts, and the
                                        // second-copy flag, are overwritten for each matched norm,
                                        // so the last match wins.
                                        _osCIPPProcedimentos = servico.Procedimentos;
                                        _osCIPPInstrucoesTrabalho = servico.InstrucoesTrabalho;                                        
                                        _emitiuSegundaViaCIPP = itemRel.EmitiuSegundaVia;
                                    }
                                    else
                                    {
                                        // Overwritten for every matched norm, so only the last
                                        // description and its "description - procedures" text
                                        // survive.
                                        _osServicoCIV = documentoInspecaoViewListInfo[0].Descricao;
                                        _osServicoCIVProcedimento = string.Format("{0} - {1}", _osServicoCIV, servico.Procedimentos);

                                        _osCIVProcedimentos = servico.Procedimentos;
                                        _osCIVInstrucoesTrabalho = servico.InstrucoesTrabalho;
                                        _emitiuSegundaViaCIV = itemRel.EmitiuSegundaVia;
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Names of items without a loaded service, one per line.
                        if(string.IsNullOrEmpty(_osServicoOutros))
                        {
                            _osServicoOutros = itemRel.NomeServico;
                        }
                        else
                        {
                            _osServicoOutros += Environment.NewLine + itemRel.NomeServico;
                        }
                    }
                }

                // Every append ended in ", ", so cutting two characters removes exactly the last
                // separator: "P1, P2, " becomes "P1, P2". The check for empty text keeps Remove
                // from being called on an empty string.
                if (!string.IsNullOrEmpty(_osProcedimentosServico))
                {
                    _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
                }

                // Same trailing-separator cut for the merged work instructions.
                if (!string.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                {
                    _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
                }
                                
                // Count and money totals come from the item list and its Totalizador, not from
                // values collected in the loop.
                _totalRegistros = _osItemList.Count;
                _valorTotal = _osItemList.Totalizador.ValorTotal;
                _valorTotalLiquido = _osItemList.Totalizador.ValorLiquido;
                _valorTotalDesconto = _osItemList.Totalizador.ValorDesconto;

                // Trim first removes the final space, then Remove drops the comma: "CIPP, CIV, "
                // becomes "CIPP, CIV," and then "CIPP, CIV".
                if (!string.IsNullOrEmpty(_osItemTipoServico))
                {
                    _osItemTipoServico = _osItemTipoServico.Trim();
                    _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 1);
                }

                // The name list gets the same trim-then-cut-one-character cleanup as the type
                // list.
                if (!string.IsNullOrEmpty(_osItemNomeServico))
                {
                    _osItemNomeServico = _osItemNomeServico.Trim();
                    _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 1);
                }                           

                //Carregar Nota Fiscal
                NotaFiscalViewListInfo notaFiscalList = NotaFiscalViewListInfo.GetById(os.SIVPP_NotasFiscaisId);

                // Both null and empty results are guarded, so an order with no invoice leaves
                // every invoice field at its default.
                if (notaFiscalList != null && notaFiscalList.Count > 0)
                {
                    NotaFiscalViewChildInfo notaFiscal = notaFiscalList[0];

                    _osNotaFiscalCondicoesPagamento = notaFiscal.CondicoesPagamento;
                    // The contracting-party name needs its own contact lookup by the invoice's
                    // contracting-party id.
                    _osNotaFiscalContratanteNome = RecuperarNomeContratante(notaFiscal.Principal_ContatosContratanteId);
                    _osNotaFiscalCpfCnpj = notaFiscal.CpfCnpj;
                    _osNotaFiscalDataEmissao = notaFiscal.DataEmissao;
                    _osNotaFiscalDataEmissaoString = notaFiscal.DataEmissaoString;
                    _osNotaFiscalDataVencimento = notaFiscal.DataVencimento;
                    _osNotaFiscalDataVencimentoString = notaFiscal.DataVencimentoString;
                    _osNotaFiscalImprimirDadosBancario = notaFiscal.ImprimirDadosBancario;
                    _osNotaFiscalISSRetido = notaFiscal.ISSRetido;
                    _osNotaFiscalMotivoCancelamento = notaFiscal.MotivoCancelamento;
                    _osNotaFiscalNomeRazaoSocial = notaFiscal.NomeRazaoSocial;
                    _osNotaFiscalNotaFiscalCancelada = notaFiscal.NotaFiscalCancelada;
                    _osNotaFiscalNotaFiscalImpressa = notaFiscal.NotaFiscalImpressa;
                    _osNotaFiscalNumero = notaFiscal.Numero;
                    _osNotaFiscalNumeroOs = notaFiscal.NumeroOs;
                    _osNotaFiscalNumeroOsRelacionadas = notaFiscal.NumeroOsRelacionadas;
                    _osNotaFiscalRetencaoCOFINS = notaFiscal.RetencaoCOFINS;
                    _osNotaFiscalRetencaoConforme459 = notaFiscal.RetencaoConforme459;
                    _osNotaFiscalRetencaoCS = notaFiscal.RetencaoCS;
                    _osNotaFiscalRetencaoIR = notaFiscal.RetencaoIR;
                    _osNotaFiscalRetencaoPIS = notaFiscal.RetencaoPIS;
                    _osNotaFiscalSerie = notaFiscal.Serie;
                    _osNotaFiscalValorISS = notaFiscal.ValorISS;
                    _osNotaFiscalValorServicos = notaFiscal.ValorServicos;
                    _osNotaFiscalValorTotal = notaFiscal.ValorTotal;                    
                }
            }

            //Carregar Contato Proprietario

            ContatoDadoFiscalViewChildInfo proprietario = null;

            // The owner is skipped when no order was loaded or the order has no owner id.
            if (os != null && os.Principal_ContatosProprietarioId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo proprietarioList = ContatoDadoFiscalViewListInfo.GetById(os.Principal_ContatosProprietarioId);

                if (proprietarioList.Count > 0)
                {
                    proprietario = proprietarioList[0];
                    
                    _osProprietarioAtivo = proprietario.Ativo;
                    // The Ativo flag is turned into "Sim" or "Não" for display.
                    _osProprietarioAtivoString = proprietario.Ativo ? "Sim" : "Não";
                    _osProprietarioBairro = proprietario.Bairro;
                    _osProprietarioCargoContato = proprietario.CargoContato;
                    _osProprietarioCEP = proprietario.CEP;
                    _osProprietarioCEPFormatado = proprietario.CEP;
                    _osProprietarioComplemento = proprietario.Complemento;
                    _osProprietarioContatoNome = proprietario.ContatoNome;
                    _osProprietarioCpfCnpj = proprietario.CPF_CNPJ;
                    _osProprietarioCpfCnpjFormatado = proprietario.CPF_CNPJ;
                    _osProprietarioDocumentoNumero = proprietario.DocumentoNumero;
                    _osProprietarioDocumentoTipo = proprietario.DocumentoTipo;
                    _osProprietarioEmail = proprietario.Email;
                    _osProprietarioInscricaoEstadual = proprietario.InscricaoEstadual;
                    _osProprietarioInscricaoMunicipal = proprietario.InscricaoMunicipal;
                    _osProprietarioLeasing = proprietario.Leasing;
                    _osProprietarioLogradouro = proprietario.Logradouro;
                    _osProprietarioMatrizFilial = proprietario.MatrizFilial;
                    _osProprietarioMunicipio =  proprietario.Municipio;            
                    _osProprietarioMunicipioCodigo = proprietario.MunicipioCodigoIBGE;
                    _osProprietarioNomeFantasia = proprietario.NomeFantasia;
                    _osProprietarioNomeRazaoSocial = proprietario.Nome_RazaoSocial;
                    _osProprietarioNomeReferencia = proprietario.NomeReferencia;
                    _osProprietarioNumero = proprietario.Numero;
                    _osProprietarioObservacoes = proprietario.Observacoes;
                    _osProprietarioRadio = proprietario.Radio;
                    _osProprietarioSite = proprietario.Site;
                    _osProprietarioSituacao = proprietario.Situacao;
                    _osProprietarioTelefone1 = proprietario.Telefone1;
                    // The DDD and the number are concatenated with no separator.
                    _osProprietarioTelefone1Completo = proprietario.Telefone1DDD + proprietario.Telefone1;
                    _osProprietarioTelefone1DDD = proprietario.Telefone1DDD;
                    _osProprietarioTelefone2 = proprietario.Telefone2;
                    _osProprietarioTelefone2Completo = proprietario.Telefone2DDD + proprietario.Telefone2;
                    _osProprietarioTelefone2DDD = proprietario.Telefone2DDD;
                    _osProprietarioTelefone3 = proprietario.Telefone3;
                    _osProprietarioTelefone3Completo = proprietario.Telefone3DDD + proprietario.Telefone3;
                    _osProprietarioTelefone3DDD = proprietario.Telefone3DDD;            
                    _osProprietarioUF = proprietario.UF;
                    _osProprietarioCpfCnpjRazaoSocial = proprietario.CpfCnpjNomeRazaoSocial;                    
                }
            }

            //Carregar Contato Contratante

            ContatoDadoFiscalViewChildInfo contratante = null;

            // The contracting party is loaded from the order's Principal_ContatosContratanteId
            // under the same guards as the owner.
            if (os != null && os.Principal_ContatosContratanteId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo contratanteList = ContatoDadoFiscalViewListInfo.GetById(os.Principal_ContatosContratanteId);

                if (contratanteList.Count > 0)
                {
                    contratante = contratanteList[0];
                    
                    _osContratanteAtivo = contratante.Ativo;
                    // "Sim" or "Não" from the contracting party's Ativo flag.
                    _osContratanteAtivoString = contratante.Ativo ? "Sim" : "Não";
                    _osContratanteBairro = contratante.Bairro;
                    _osContratanteBairroCobranca = contratante.BairroCobranca;
                    _osContratanteCargoContato = contratante.CargoContato;
                    _osContratanteCargoContatoCobranca = contratante.CargoContatoCobranca;
                    _osContratanteCEP = contratante.CEP;
                    _osContratanteCEPFormatado = contratante.CEP;
                    _osContratanteCEPCobranca = contratante.CEPCobranca;
                    _osContratanteCEPCobrancaFormatado = contratante.CEPCobranca;
                    _osContratanteComplemento = contratante.Complemento;
                    _osContratanteComplementoCobranca = contratante.ComplementoCobranca;
                    _osContratanteContatoCobranca = contratante.ContatoCobranca;
                    _osContratanteContatoNome = contratante.ContatoNome;
                    _osContratanteCpfCnpj = contratante.CPF_CNPJ;
                    _osContratanteCpfCnpjFormatado = contratante.CPF_CNPJ;
                    _osContratanteCpfCnpjRazaoSocial = contratante.CpfCnpjNomeRazaoSocial;
                    _osContratanteDocumentoNumero = contratante.DocumentoNumero;
                    _osContratanteDocumentoTipo = contratante.DocumentoTipo;
                    _osContratanteEmail = contratante.Email;
                    _osContratanteEmailCobranca = contratante.EmailCobranca;
                    _osContratanteInscricaoEstadual = contratante.InscricaoEstadual;
                    _osContratanteInscricaoMunicipal = contratante.InscricaoMunicipal;
                    _osContratanteLeasing = contratante.Leasing;
                    _osContratanteLogradouro = contratante.Logradouro;
                    _osContratanteLogradouroCobranca = contratante.LogradouroCobranca;
                    _osContratanteMatrizFilial = contratante.MatrizFilial;
                    _osContratanteMunicipio = contratante.Municipio;
                    _osContratanteMunicipioCobranca = contratante.MunicipioCobranca;
                    _osContratanteMunicipioCodigo = contratante.MunicipioCodigoIBGE;
                    _osContratanteNomeFantasia = contratante.NomeFantasia;
                    _osContratanteNomeRazaoSocial = contratante.Nome_RazaoSocial;
                    _osContratanteNomeReferencia = contratante.NomeReferencia;
                    _osContratanteNumero = contratante.Numero;
                    _osContratanteNumeroCobranca = contratante.NumeroCobranca;
                    _osContratanteObservacoes = contratante.Observacoes;
                    _osContratanteRadio = contratante.Radio;
                    _osContratanteRadioCobranca = contratante.RadioCobranca;
                    _osContratanteRetemIR = contratante.RetemIR;
                    _osContratanteRetemISS = contratante.RetemISS;
                    _osContratanteRetemPCC = contratante.RetemPCC;
                    _osContratanteSite = contratante.Site;
                    _osContratanteSituacao = contratante.Situacao;
                    _osContratanteTelefone1 = contratante.Telefone1;
                    _osContratanteTelefone1Cobranca = contratante.Telefone1Cobranca;
                    _osContratanteTelefone1Completo = contratante.Telefone1DDD + contratante.Telefone1;
                    _osContratanteTelefone1DDD = contratante.Telefone1DDD;
                    _osContratanteTelefone1DDDCobranca = contratante.Telefone1CobrancaDDD;
                    _osContratanteTelefone2 = contratante.Telefone2;
                    _osContratanteTelefone2Cobranca = contratante.Telefone2Cobranca;
                    _osContratanteTelefone2Completo = contratante.Telefone2DDD + contratante.Telefone2;
                    _osContratanteTelefone2DDD = contratante.Telefone2DDD;
                    _osContratanteTelefone2DDDCobranca = contratante.Telefone2CobrancaDDD;
                    _osContratanteTelefone3 = contratante.Telefone3;
                    _osContratanteTelefone3Cobranca = contratante.Telefone3Cobranca;
                    _osContratanteTelefone3Completo = contratante.Telefone3DDD + contratante.Telefone3;
                    _osContratanteTelefone3DDD = contratante.Telefone3DDD;
                    _osContratanteTelefone3DDDCobranca = contratante.Telefone3CobrancaDDD;
                    // The billing phones are joined the same way as the main phones: DDD
                    // immediately followed by the number.
                    _osContratanteTelefoneCobranca1Completo = contratante.Telefone1CobrancaDDD + contratante.Telefone1Cobranca;
                    _osContratanteTelefoneCobranca2Completo = contratante.Telefone2CobrancaDDD + contratante.Telefone2Cobranca;
                    _osContratanteTelefoneCobranca3Completo = contratante.Telefone3CobrancaDDD + contratante.Telefone3Cobranca;
                    _osContratanteUF = contratante.UF;
                    _osContratanteUFCobranca = contratante.UFCobranca;                    
                }
            }

            //Carregar Contato Condutor

            ContatoDadoFiscalViewChildInfo condutor = null;

            // The driver row is kept in the condutor local. The RNC CIPP fallback reads its
            // Nome_RazaoSocial as the inspection representative.
            if (os != null && os.Principal_ContatosCondutorId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo condutorList = ContatoDadoFiscalViewListInfo.GetById(os.Principal_ContatosCondutorId);

                if (condutorList.Count > 0)
                {
                    condutor = condutorList[0];
                    
                    _osCondutorAtivo = condutor.Ativo;
                    _osCondutorAtivoString = condutor.Ativo ? "Sim" : "Não";
                    _osCondutorBairro = condutor.Bairro;
                    _osCondutorCargoContato = condutor.CargoContato;
                    _osCondutorCEP = condutor.CEP;
                    _osCondutorCEPFormatado = condutor.CEP;
                    _osCondutorComplemento = condutor.Complemento;
                    _osCondutorContatoNome = condutor.ContatoNome;
                    _osCondutorCpfCnpj = condutor.CPF_CNPJ;
                    _osCondutorCpfCnpjFormatado = condutor.CPF_CNPJ;
                    _osCondutorCpfCnpjRazaoSocial = condutor.CpfCnpjNomeRazaoSocial;
                    _osCondutorDocumentoNumero = condutor.DocumentoNumero;
                    _osCondutorDocumentoTipo = condutor.DocumentoTipo;
                    _osCondutorEmail = condutor.Email;
                    _osCondutorInscricaoEstadual = condutor.InscricaoEstadual;
                    _osCondutorInscricaoMunicipal = condutor.InscricaoMunicipal;
                    _osCondutorLeasing = condutor.Leasing;
                    _osCondutorLogradouro = condutor.Logradouro;
                    _osCondutorMatrizFilial = condutor.MatrizFilial;
                    _osCondutorMunicipio = condutor.Municipio;
                    _osCondutorMunicipioCodigo = condutor.MunicipioCodigoIBGE;
                    _osCondutorNomeFantasia = condutor.NomeFantasia;
                    _osCondutorNomeRazaoSocial = condutor.Nome_RazaoSocial;
                    _osCondutorNomeReferencia = condutor.NomeReferencia;
                    _osCondutorNumero = condutor.Numero;
                    _osCondutorObservacoes = condutor.Observacoes;
                    _osCondutorRadio = condutor.Radio;
                    _osCondutorSite = condutor.Site;
                    _osCondutorSituacao = condutor.Situacao;
                    _osCondutorTelefone1 = condutor.Telefone1;
                    _osCondutorTelefone1Completo = condutor.Telefone1DDD + condutor.Telefone1;
                    _osCondutorTelefone1DDD = condutor.Telefone1DDD;
                    _osCondutorTelefone2 = condutor.Telefone2;
                    _osCondutorTelefone2Completo = condutor.Telefone2DDD + condutor.Telefone2;
                    _osCondutorTelefone2DDD = condutor.Telefone2DDD;
                    _osCondutorTelefone3 = condutor.Telefone3;
                    _osCondutorTelefone3Completo = condutor.Telefone3DDD + condutor.Telefone3;
                    _osCondutorTelefone3DDD = condutor.Telefone3DDD;                   
                    _osCondutorUF = condutor.UF;                    
                }
            }

            //Carregar Indicacao

            if (os != null && os.SIVPP_IndicacoesId != Guid.Empty)
            {
                // Only the first referral row is used. The referral phone and status texts come
                // already formatted from the view.
                IndicacaoViewListInfo indicacaoList = IndicacaoViewListInfo.GetById(os.SIVPP_IndicacoesId);

                IndicacaoViewChildInfo indicacao = null;

                if (indicacaoList.Count > 0)
                {
                    indicacao = indicacaoList[0];

                    
                    _osIndicacaoBairro = indicacao.Bairro;
                    _osIndicacaoCep = indicacao.Cep;
                    _osIndicacaoCepString = indicacao.CepString;
                    _osIndicacaoComissaoPorc = indicacao.ComissaoPorc;
                    _osIndicacaoComissaoValor = indicacao.ComissaoValor;
                    _osIndicacaoComplemento = indicacao.Complemento;
                    _osIndicacaoCPFCNPJ = indicacao.CPF_CNPJ;
                    _osIndicacaoCPFCNPJFormatado = indicacao.CPF_CNPJFormatado;
                    _osIndicacaoEmail = indicacao.Email;
                    _osIndicacaoLogradouro = indicacao.Logradouro;
                    _osIndicacaoMunicipio = indicacao.Municipio;
                    _osIndicacaoNome_RazaoSocial = indicacao.Nome_RazaoSocial;
                    _osIndicacaoNumero = indicacao.Numero;
                    _osIndicacaoObservacao = indicacao.Observacao;
                    _osIndicacaoPagamentoFatura = indicacao.PagamentoFatura;
                    _osIndicacaoPagamentoFaturaString = indicacao.PagamentoFaturaString;
                    _osIndicacaoSituacao = indicacao.SituacaoString;
                    _osIndicacaoTelefone1 = indicacao.Telefone1;
                    // The referral's complete phone comes from the view's TipoTelefone1Completo
                    // rather than from joining DDD and number here.
                    _osIndicacaoTelefone1Completo = indicacao.TipoTelefone1Completo;
                    _osIndicacaoTelefone1DDD = indicacao.Telefone1DDD;
                    _osIndicacaoTelefone2 = indicacao.Telefone2;
                    _osIndicacaoTelefone2Completo = indicacao.TipoTelefone2Completo;
                    _osIndicacaoTelefone2DDD = indicacao.Telefone2DDD;
                    _osIndicacaoTelefone3 = indicacao.Telefone3;
                    _osIndicacaoTelefone3DDD = indicacao.Telefone3DDD;
                    _osIndicacaoTelefone3Completo = indicacao.TipoTelefone3Completo;
                    _osIndicacaoTiposIndicacao = indicacao.TipoIndicacao;
                    _osIndicacaoUF = indicacao.UF;            
                }
            }

            //Carregar Veiculo

            if (os != null && os.Id != Guid.Empty)
            {
                // The vehicle is looked up by order id, and only the first row is used.
                VeiculoViewListInfo veiculoList = VeiculoViewListInfo.GetByOrdemServicoId(os.Id);

                VeiculoViewChildInfo veiculo = null;

                if (veiculoList.Count > 0)
                {
                    veiculo = veiculoList[0];             

                    _osVeiculoAnoFabricacao = veiculo.AnoFabricacao;
                    _osVeiculoAnoModelo = veiculo.AnoModelo;
                    // The fabrication year is written before the model year, separated by "/".
                    _osVeiculoAnoModeloEFabricacao = string.Format("{0}/{1}", veiculo.AnoFabricacao, veiculo.AnoModelo);
                    _osVeiculoCapacidadeCarga = veiculo.CapacidadeCarga;
                    _osVeiculoCapacidadePassageiro = veiculo.CapacidadePassageiro;
                    _osVeiculoCarrocaria = veiculo.CarrocariaDescricao;
                    // A remarked chassis gets the literal suffix "REM" with no separator.
                    if (!veiculo.ChassiRemarcado)
                    {
                        _osVeiculoChassi = veiculo.Chassi;
                    }
                    else
                    {
                        _osVeiculoChassi = string.Format("{0}{1}", veiculo.Chassi, "REM");
                    }
                    _osVeiculoChassiTipoRemarcacao = veiculo.ChassiTipoRemarcacao;
                    _osVeiculoCilindradas = veiculo.Cilindradas;
                    _osVeiculoCmt = veiculo.Cmt;
                    _osVeiculoCombustivel = veiculo.CombustivelDescricao;
                    _osVeiculoCor = veiculo.CorDescricao;
                    _osVeiculoCpfCnpj = veiculo.CpfCnpj;
                    _osVeiculoCronotacografo = veiculo.Cronotacografo;
                    _osVeiculoEspecieTipoCarrocariaVeiculo = veiculo.EspecieTipoCarricaria;
                    _osVeiculoTipoEspecie = veiculo.EspecieTipoVeiculo;
                    _osVeiculoMarcaModeloVersao = veiculo.MarcaModeloVersao;
                    _osVeiculoMunicipio = veiculo.Municipio;
                    // Both the quick-identification name and the vehicle owner name receive
                    // NomeRazaoSocial.
                    _osVeiculoNomeIdentificacaoRapida = veiculo.NomeRazaoSocial;
                    _osVeiculoNotaFiscalVeiculoNumero = veiculo.NotaFiscalVeiculoNumero;
                    _osVeiculoNumeroEixos = veiculo.NumeroEixos;
                    _osVeiculoNumeroEixosAuxiliar = veiculo.NumeroEixosAuxiliar;
                    // The vehicle section repeats the order number taken from the order itself.
                    _osVeiculoOsNumero = os.Numero;
                    _osVeiculoPbt = veiculo.Pbt;

                    // The mask is stripped before the emptiness test, so a plate made only of mask
                    // characters also becomes "AGD-PLACA". When the plate is present, its masked
                    // form is kept.
                    if (!String.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(veiculo.Placa)))
                    {
                        _osVeiculoPlaca = veiculo.Placa;
                    }
                    else
                    {
                        _osVeiculoPlaca = "AGD-PLACA";
                    }

                    _osVeiculoPotencia = veiculo.Potencia;
                    _osVeiculoProprietario = veiculo.NomeRazaoSocial;
                    _osVeiculoRenavam = veiculo.Renavam;
                    _osVeiculoTara = veiculo.Tara;
                    _osVeiculoTipoMontagem = veiculo.TipoMontagem;
                    _osVeiculoUF = veiculo.UF;                    
                }
            }

            //Carregar Equipamento

            EquipamentoViewChildInfo equipamento = null;

            if (os != null && os.Id != Guid.Empty)
            {
                // The equipment row is kept in the equipamento local because the CIPP section and
                // its RNC fallback read its NumeroEquipamento, thicknesses, plate and flags.
                EquipamentoViewListInfo equipamentoList = EquipamentoViewListInfo.GetByOrdemServicoId(os.Id);

                if (equipamentoList.Count > 0)
                {
                    equipamento = equipamentoList[0];
                    
                    _osEquipamentoAno = equipamento.Ano.ToString();
                    _osEquipamentoAplicadorRevestimento = equipamento.AplicadorRevestimento;
                    // The thickness values are stored as display text with a " mm" unit.
                    _osEquipamentoCalotas = equipamento.Calotas.ToString() + " mm";
                    _osEquipamentoChassi = equipamento.Chassi;
                    _osEquipamentoChassiRemarcado = equipamento.ChassiRemarcado;
                    _osEquipamentoChassiTipoRemarcacao = equipamento.ChassiTipoRemarcacao;
                    _osEquipamentoCodigoNiev = equipamento.CodigoNiev;
                    _osEquipamentoCostados = equipamento.Costados.ToString() + " mm";
                    _osEquipamentoCronotacografo = equipamento.Cronotacografo;
                    _osEquipamentoDataConstrucao = equipamento.DataConstrucao;
                    // The "MMM/yy" pattern gives a culture-dependent abbreviated month, a slash
                    // and a two-digit year.
                    _osEquipamentoDataConstrucaoString = equipamento.DataConstrucao.ToString("MMM/yy");

                    // An empty inspection text is shown as "NA".
                    if (string.IsNullOrEmpty(equipamento.EquipamentoInspecao))
                    {
                        _osEquipamentoInspecoes = "NA";
                    }
                    else
                    {
                        _osEquipamentoInspecoes = equipamento.EquipamentoInspecao;
                    }

                    // The not-applicable flag wins over any stored minimum thickness.
                    if (equipamento.EspessuraMinimaNaoAplicavel)
                    {
                        _osEquipamentoEspessuraMinima = "NA";
                    }
                    else
                    {
                        _osEquipamentoEspessuraMinima = equipamento.EspessuraMinimaString;
                    }
                    
                    _osEquipamentoFabricante = equipamento.Fabricante;
                    _osEquipamentoLocalizarMedidasEspessura = equipamento.LocalizarMedidasEspessura;

                    // The explanatory sentence is set only when the flag is true, so the string
                    // stays empty otherwise.
                    if (equipamento.LocalizarMedidasEspessura)
                    {
                        _osEquipamentoLocalizarMedidasEspessuraString = "As localizações das espessuras estão na grade do relatório de inspeção";
                    }

                    _osEquipamentoMes = equipamento.Mes;
                    _osEquipamentoNumeroEquipamento = equipamento.NumeroEquipamento;

                    // Only the report field becomes "NA". equipamento.NumeroEquipamento itself
                    // stays empty, and later checks in the CIPP sections test that raw value.
                    if (string.IsNullOrEmpty(equipamento.NumeroEquipamento))
                    {
                        _osEquipamentoNumeroEquipamento = "NA";
                    }
 
                    _osEquipamentoOsNumero = equipamento.NumeroOs;
                    _osEquipamentoPlaca = equipamento.Placa;
                    _osEquipamentoQtdInspecao = equipamento.QtdInspecao;
                    _osEquipamentoQuebraOndas = equipamento.QuebraOndas.ToString() + " mm";
                    _osEquipamentoRenavam = equipamento.Renavam;
                    _osEquipamentoTipoEquipamento = equipamento.TipoEquipamento;
                    _osEquipamentoVerificaCarro0 = equipamento.VerificaCarro0;
                }
            }

            // Stays null when no order or no CIPP row exists, and that skips the RNC CIPP section
            // entirely.
            CIPPViewChildInfoLocal cipp = null;

            if (os != null && os.Id != Guid.Empty)
            {
                // Only the first CIPP row for the order is used.
                CIPPViewListInfoLocal cippList = CIPPViewListInfoLocal.GetByOrdemServicoId(os.Id);

                if (cippList.Count > 0)
                {
                    cipp = cippList[0];
                    _osCippCertificadoDescontaminacaoDataEmissao = cipp.CertificadoDescontaminacaoDataEmissao;
                    _osCippCertificadoDescontaminacaoDataEmissaoString = cipp.CertificadoDescontaminacaoDataEmissaoString;
                    _osCippCertificadoDescontaminacaoNumero = cipp.CertificadoDescontaminacaoNumero;
                    _osCippDataInspecao = cipp.DataInspecao;
                    _osCippDataInspecaoString = cipp.DataInspecaoString;
                    _osCippDataProximaInspecao = cipp.DataProximaInspecao;
                    _osCippDataProximaInspecaoString = cipp.DataProximaInspecaoString;
                    _osCippDataVencimento = cipp.DataVencimento;
                    _osCippDataVencimentoString = cipp.DataVencimentoString;
                    _osCippDescontaminadorNome = cipp.DescontaminadorNome;                    

                    // The CIPP equipment number is shown only when a loaded equipment has a
                    // non-empty number. Otherwise it is "NA".
                    if (equipamento == null || string.IsNullOrEmpty(equipamento.NumeroEquipamento))
                    {
                        _osCippEquipamentoNumero = "NA";
                    }
                    else
                        _osCippEquipamentoNumero = cipp.EquipamentoNumero;
                    _osCippFrotaNumero = cipp.FrotaNumero;
                    _osCippGrupos = cipp.Grupos;
                    _osCippInspetorNome = cipp.InspetorNome;
                    _osCippInspetorCPF = cipp.InspetorCPF;
                    _osCippInspetorCPFFormatado = cipp.InspetorCPFFormatado;
                    _osCippInspetorCrea = cipp.InspetorCrea;
                    _osCippInspetorCarimbo = cipp.InspetorCarimbo;
                    _osCippInspetorEmail = cipp.InspetorEmail;
                    _osCippMotivoTrocaValidade = cipp.MotivoTrocaValidade;
                    _osCippNormas = cipp.Normas;
                    _osCippNumeroCIPP = cipp.NumeroCIPP;
                    _osCippNumeroCIPPAnterior = cipp.NumeroCIPPAnterior;
                    _osCippNumeroCIV = cipp.NumeroCIV;
                    _osCippNumeroFilme = cipp.NumeroFilme;
                    _osCippNumeroLacre = cipp.NumeroLacre;
                    _osCippNumeroRNC = cipp.NumeroRNC;
                    _osCippObservacao = cipp.Observacao;
                    _osCippPoses = cipp.Poses;
                    _osCippProprietario = cipp.Proprietario;
                    _osCippResponsavelInspecaoEmail = cipp.ResponsavelInspecaoEmail;
                    _osCippResponsavelTecnicoCPF = cipp.ResponsavelTecnicoCPF;
                    _osCippResponsavelTecnicoNome = cipp.ResponsavelTecnicoNome;
                    _osCippResponsavelTecnicoCPFFormatado = cipp.ResponsavelTecnicoCPFFormatado;
                    _osCippResponsavelTecnicoCrea = cipp.ResponsavelTecnicoCrea;
                    _osCippResponsavelTecnicoCarimbo = cipp.ResponsavelTecnicoCarimbo;

                    // Photos are loaded by the CIPP's id. Their count decides how many slots
                    // RecuperarFotosCipp fills.
                    _listaFotosCipp = FotoManualList.Get(cipp.Id, false);
                    RecuperarFotosCipp(_listaFotosCipp.Count);
                }
            }

            // The RNC CIPP data depends on the CIPP row. Without one, the RNC fields and the
            // nonconformity list stay empty.
            if (cipp != null)
            {
                DadoRncCippViewChildInfo osDadosRncCipp = null;

                // The RNC record is searched by the CIPP's order item id.
                DadosRncCippPesquisa criteriaDadosRncCipp = DadosRncCippPesquisa.New();
                criteriaDadosRncCipp.SIVPP_OrdensServicoItensId = cipp.SIVPP_OrdensServicoItensId;

                DadoRncCippViewListInfo osDadosRncCippList = DadoRncCippViewListInfo.Get(criteriaDadosRncCipp);

                if (osDadosRncCippList.Count > 0)
                {
                    // The full DadoRncCipp is loaded by the first row's id. Only its
                    // DadosNaoConforme collection is read below.
                    DadoRncCipp osDadosRncCippFull = DadoRncCipp.Get(osDadosRncCippList[0].Id);

                    osDadosRncCipp = osDadosRncCippList[0];

                    _osDadosRncCippCippNumero = osDadosRncCipp.CippNumero;
                    _osDadosRncCippDataEmissao = osDadosRncCipp.DataEmissao;
                    _osDadosRncCippDataEmissaoString = osDadosRncCipp.DataEmissaoString;
                    _osDadosRncCippEspessuraMinimaLocalizacao = osDadosRncCipp.EspessuraMinimaLocalizacao;
                    _osDadosRncCippInspecaoLocalidadeData = osDadosRncCipp.InspecaoLocalidadeData;
                    _osDadosRncCippInspecaoRepresentanteNome = osDadosRncCipp.InspecaoRepresentanteNome;
                    _osDadosRncCippInspetorCarimbo = osDadosRncCipp.InspetorCarimbo;
                    _osDadosRncCippInspetorCpf = osDadosRncCipp.InspetorCpf;
                    _osDadosRncCippInspetorCpfFormatado = osDadosRncCipp.InspetorCpfFormatado;
                    _osDadosRncCippInspetorCrea = osDadosRncCipp.InspetorCrea;
                    _osDadosRncCippInspetorEmail = osDadosRncCipp.InspetorEmail;
                    _osDadosRncCippInspetorNome = osDadosRncCipp.InspetorNome;
                    _osDadosRncCippLocalMedidasNoRelatorio = osDadosRncCipp.LocalMedidasNoRelatorio;

                    // When the record says the measurements are in the report, the fixed sentence
                    // is appended: after "/ " when there is already a localization text, or alone
                    // when there is none.
                    if(osDadosRncCipp.LocalMedidasNoRelatorio)
                    {
                        if (!String.IsNullOrEmpty(_osDadosRncCippEspessuraMinimaLocalizacao))
                        {                            
                            _osDadosRncCippEspessuraMinimaLocalizacao += "/ As localizações das espessuras estão na grade do relatório de inspeção";
                        }
                        else
                        {
                            _osDadosRncCippEspessuraMinimaLocalizacao += "As localizações das espessuras estão na grade do relatório de inspeção";
                        }
                    }

                    _osDadosRncCippNumero = osDadosRncCipp.Numero;
                    _osDadosRncCippObservacao = osDadosRncCipp.Observacao;

                    // Stored nonconformities each become one row. Without any, the CIPP norms are
                    // split on '/', so "N1/N2" gives two "NADA CONSTA" rows with DocumentoInspecao
                    // "N1" and "N2".
                    if (osDadosRncCippFull.DadosNaoConforme.Count > 0)
                    {
                        foreach (DadoRncCippNaoConformidadeChild item in osDadosRncCippFull.DadosNaoConforme)
                        {
                            _osDadosRncCippListItens.Add(
                                PreencherListaItemNaoConformidade(item, string.Empty)
                            );
                        }
                    }
                    else
                    {
                        foreach (string item in cipp.Normas.Split('/'))
                        {
                            _osDadosRncCippListItens.Add(
                                PreencherListaItemNaoConformidade(null, item)
                            );
                        }
                    }

                    _osDadosRncCippReinspecaoLocalidadeData = osDadosRncCipp.ReinspecaoLocalidadeData;
                    _osDadosRncCippReinspecaoRepresentanteNome = osDadosRncCipp.ReinspecaoRepresentanteNome;
                    // The inspection-responsible names reuse the record's InspetorNome and
                    // ResponsavelTecnicoNome.
                    _osDadosRncCippResponsaveisInspecaoInpNome = osDadosRncCipp.InspetorNome;
                    _osDadosRncCippResponsaveisInspecaoRTNome = osDadosRncCipp.ResponsavelTecnicoNome;
                    _osDadosRncCippResponsavelTecnicoCarimbo = osDadosRncCipp.ResponsavelTecnicoCarimbo;
                    _osDadosRncCippResponsavelTecnicoCpf = osDadosRncCipp.ResponsavelTecnicoCpf;
                    _osDadosRncCippResponsavelTecnicoCpfFormatado = osDadosRncCipp.ResponsavelTecnicoCpfFormatado;
                    _osDadosRncCippResponsavelTecnicoCrea = osDadosRncCipp.ResponsavelTecnicoCrea;
                    _osDadosRncCippResponsavelTecnicoEmail = osDadosRncCipp.ResponsavelTecnicoEmail;
                    _osDadosRncCippResponsavelTecnicoNome = osDadosRncCipp.ResponsavelTecnicoNome;
                    _osDadosRncCippVeiculoPlaca = osDadosRncCipp.VeiculoPlaca;
                    _osDadosRncCippVeiculoPlacaAguardando = osDadosRncCipp.VeiculoPlacaAguardando;
                    _osDadosRncCippResponsavelTecnicoCarimbo = osDadosRncCipp.ResponsavelTecnicoCarimbo;
                    _osDadosRncCippInspetorCarimbo = osDadosRncCipp.InspetorCarimbo;
                }
                else
                {
                    // Fallback when no RNC record exists. os is not null here, because cipp can
                    // only be set inside the os != null guard.
                    OrdemServicoItemViewListInfo osItem = OrdemServicoItemViewListInfo.GetByOrdemServicoId(os.Id, TipoServicoInmetroEnum.CIPP);
                    OrdemServicoItemViewChildInfo itemView = null;

                    if (osItem.Count > 0)
                    {
                        itemView = osItem[0];
                    }

                    if (itemView != null)
                    {
                        // Defaults are built only for an attended CIPP item. For any other status
                        // the RNC fields stay empty.
                        if (itemView.Situacao.Equals(StatusOrdemServicoItemEnum.Atendido))
                        {
                            ContatoViewListInfo condutorContatoList = ContatoViewListInfo.GetById(os.Principal_ContatosCondutorId);
                            
                            _osDadosRncCippDataEmissao = cipp.DataInspecao;
                            // The emission date text is formatted here as dd/MM/yyyy from the
                            // inspection date.
                            _osDadosRncCippDataEmissaoString = cipp.DataInspecao.ToString("dd/MM/yyyy");
                            _osDadosRncCippNumero = cipp.NumeroRNC;
                            _osDadosRncCippCippNumero = cipp.NumeroCIPP;
                            _osDadosRncCippInspetorCpf = cipp.InspetorCarimbo;
                            _osDadosRncCippInspetorCpfFormatado = cipp.InspetorCPFFormatado;
                            _osDadosRncCippInspetorCrea = cipp.InspetorCrea;
                            _osDadosRncCippInspetorEmail = cipp.InspetorEmail;
                            _osDadosRncCippInspetorNome = cipp.InspetorNome;

                            // These defaults are derived only when an equipment row exists and its
                            // number is empty.
                            if (equipamento != null && string.IsNullOrEmpty(equipamento.NumeroEquipamento))
                            {
                                _osDadosRncCippLocalMedidasNoRelatorio = equipamento.LocalizarMedidasEspessura;
                                _osDadosRncCippVeiculoPlaca = equipamento.Placa;
                                // An empty equipment plate is shown as "AGD-PLACA".
                                if (string.IsNullOrEmpty(equipamento.Placa))
                                {
                                    _osDadosRncCippVeiculoPlaca = "AGD-PLACA";
                                }
                                _osDadosRncCippVeiculoPlacaAguardando = equipamento.VerificaCarro0;

                                // Norms containing "RTQ CAR" start the text as "N.A (Não
                                // Aplicável)". The thickness parts below are appended after it
                                // unless the equipment marks minimum thickness as not applicable.
                                if (cipp.Normas.Contains("RTQ CAR"))
                                {
                                    _osDadosRncCippEspessuraMinimaLocalizacao = "N.A (Não Aplicável)";
                                }
                                
                                //Espessura minima N/A(Nao Aplicavel)
                                if (equipamento.EspessuraMinimaNaoAplicavel)
                                {
                                    // The not-applicable flag replaces the whole text, including
                                    // any "RTQ CAR" value set just above.
                                    _osDadosRncCippEspessuraMinimaLocalizacao = "N.A (Não Aplicável)";
                                }
                                else
                                {
                                    //Pegar Espessuras
                                    if (equipamento.Calotas > 0)
                                    {
                                        // Only positive thicknesses are listed. Calotas 5 and
                                        // Costados 6 give "Calotas: 5 mm, Costados: 6 mm", and
                                        // Calotas alone leaves a trailing ", ".
                                        _osDadosRncCippEspessuraMinimaLocalizacao = _osDadosRncCippEspessuraMinimaLocalizacao + "Calotas: " + equipamento.Calotas.ToString() + " mm, ";                                        
                                    }
                                    if (equipamento.Costados > 0)
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao = _osDadosRncCippEspessuraMinimaLocalizacao + "Costados: " + equipamento.Costados.ToString() + " mm";      
                                    }
                                    // The location sentence is appended after "/ " when there is
                                    // already text, or on its own when there is none.
                                    if (equipamento.LocalizarMedidasEspessura && !string.IsNullOrEmpty(_osDadosRncCippEspessuraMinimaLocalizacao))
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao += "/ As localizações das espessuras estão na grade do relatório de inspeção";
                                    }
                                    else if (equipamento.LocalizarMedidasEspessura)
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao += "As localizações das espessuras estão na grade do relatório de inspeção";
                                    }
                                }
                            }

                            // Stamps are copied from the CIPP whether or not the equipment block
                            // above ran.
                            _osDadosRncCippResponsavelTecnicoCarimbo = cipp.ResponsavelTecnicoCarimbo;
                            _osDadosRncCippInspetorCarimbo = cipp.InspetorCarimbo;

                            // The driver's name is used as the inspection representative only when
                            // a driver contact was loaded.
                            if (condutor != null)
                            {
                                _osDadosRncCippInspecaoRepresentanteNome = condutor.Nome_RazaoSocial;                                
                            }

                            // The company values come from the empresa local loaded at the start
                            // of the constructor.
                            _osDadosRncCippLocalInspecaoNome = empresa.NomeRazaoSocial;
                            // NumeroLi is left-padded with zeros to four characters and joined
                            // with the company's municipality, UF and the emission date text. "12"
                            // becomes "0012-<Municipio>-<UF>-<date>", and numbers of four or more
                            // characters are kept as they are.
                            _osDadosRncCippInspecaoLocalidadeData = empresa.NumeroLi.PadLeft(4, '0') + "-" + 
                                                                    empresa.Municipio + "-" + 
                                                                    empresa.UF + "-" + _osDadosRncCippDataEmissaoString;

                            // Each '/'-separated norm of the CIPP becomes one "NADA CONSTA" row.
                            foreach (string item in cipp.Normas.Split('/'))
                            {
                                _osDadosRncCippListItens.Add(
                                    PreencherListaItemNaoConformidade(null, item)
                                );
                            }
                        }
                    }                    
                }
            }

            // Stays null when no order or no CIV row exists. Then the CIV nonconformity list keeps
            // its initial value.
            CIVViewChildInfo civ = null;

            if (os != null && os.Id != Guid.Empty)
            {
                CIVViewListInfo civList = CIVViewListInfo.GetByOrdemServicoId(os.Id);

                if (civList.Count > 0)
                {
                    civ = civList[0];

                    _osCivDataEmissao = civ.DataEmissao;
                    _osCivDataEmissaoString = civ.DataEmissaoString;
                    _osCivDataInspecao = civ.DataInspecao;
                    _osCivDataInspecaoString = civ.DataInspecaoString;
                    _osCivDataVencimento = civ.DataVencimento;
                    _osCivDataVencimentoString = civ.DataVencimentoString;
                    _osCivDocumentoReferenciaNome = civ.DocumentoReferenciaNome;
                    _osCivFrotaNumero = civ.FrotaNumero;
                    _osCivNumeroCIV = civ.NumeroCIV;
                    _osCivObservacao = civ.Observacao;
                    _osCivSIVPP_ResponsaveisInspecaoInsNome = civ.InspetorNome;
                    _osCivSIVPP_ResponsaveisInspecaoRTNome = civ.ResponsavelTecnicoNome;

                    // CIV photos are loaded by the CIV's id. Their count decides how many CIV
                    // slots are filled.
                    _listaFotosCiv = FotoManualList.Get(civ.Id, true);
                    RecuperarFotosCiv(_listaFotosCiv.Count);
                }
            }

            if (civ != null)
            {
                // Replaces the initial list with the nonconformities of the CIV's order item.
                _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetByOSItem(civ.SIVPP_OrdensServicoItensId);
            }

            // Only the first nonconformity is copied into single-value fields. The whole list
            // still goes to its own DataSet table.
            if (_osDadosRncCivNaoConformidades != null && _osDadosRncCivNaoConformidades.Count > 0)
            {
                DadoRncCivViewChildInfo item = null;

                item = _osDadosRncCivNaoConformidades[0];

                _osDadosRncCivNumeroCiv = item.CivNumero;
                _osDadosRncCivDataEmissao = item.DataEmissao;
                _osDadosRncCivDataEmissaoString = item.DataEmissaoString;
                _osDadosRncCivDescricao = item.Descricao;
                _osDadosRncCivDescricaoAdicional = item.DescricaoAdicional;
                _osDadosRncCivDisposicao = item.Disposicao;
                _osDadosRncCivItem = item.Item;
                _osDadosRncCivItemDisposicao = item.ItemDisposicao;
            }

            //Carregar Inspecao

            if (os != null && os.HasData)
            {
                InspecoesViewListInfo inspecaoList = null;
                // The result comes back through the out parameter, and only its first row is read
                // below.
                InspecoesViewListInfo.TryObterUltimaInspecaoByOsId(os.Id, out inspecaoList);
                
                if (inspecaoList.Count > 0)
                {
                    // Every inspection value is kept as its ToString text, whatever its original
                    // type.
                    _osInspecaoAberturaDataHora = inspecaoList[0].AberturaDataHora.ToString();
                    _osInspecaoConclusaoDataHora = inspecaoList[0].ConclusaoDataHora.ToString();
                    _osInspecaoAprovado = inspecaoList[0].Aprovado.ToString();
                    _osInspecaoSituacao = inspecaoList[0].Situacao.ToString();
                    _osInspecaoDocumentoEmitidoWS = inspecaoList[0].DocumentoEmitidoWS.ToString();
                    _osInspecaoDocumentoEmitidoDataHora = inspecaoList[0].DocumentoEmitidoDataHora.ToString();
                    _osInspecaoLaudoNumero = inspecaoList[0].LaudoNumero.ToString();
                    _osInspecaoLaudoDigitoVerificador = inspecaoList[0].LaudoDigitoVerificador.ToString();
                    _osInspecaoMotivoCancelamento = inspecaoList[0].MotivoCancelamento.ToString();
                    _osInspecaoPendenteCancelamentoWS = inspecaoList[0].PendenteCancelamentoWS.ToString();
                }
            }
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Builds one row of the CIPP nonconformity table. Given a stored nonconformity, it copies
        /// its texts and the item's own DocumentoInspecao. Given null, it fills every text with
        /// "NADA CONSTA" except DocumentoInspecao, which receives the documentoInspecao argument.
        /// </summary>
        private ItemDadosRncCipp PreencherListaItemNaoConformidade(DadoRncCippNaoConformidadeChild item, string documentoInspecao)
        {
            ItemDadosRncCipp newItemRnc = new ItemDadosRncCipp();

            if (item != null)
            {
                // Disposicao is copied only when the nonconformity has an additional description.
                // Otherwise it is shown as "NADA CONSTA".
                if (!String.IsNullOrEmpty(item.DescricaoAdicional))
                {
                    newItemRnc.Disposicao = item.Disposicao;
                }
                else
                {
                    newItemRnc.Disposicao = "NADA CONSTA";
                }
                newItemRnc.CampoAdicional = item.DescricaoAdicional;
                newItemRnc.Descricao = item.Descricao;
                newItemRnc.DescricaoCampoAdicional = item.DescricaoDescricaoAdicional;
                newItemRnc.Item = item.Item;
                newItemRnc.DocumentoInspecao = item.DocumentoInspecao;
            }
            else
            {
                newItemRnc.CampoAdicional = "NADA CONSTA";
                newItemRnc.Item = "NADA CONSTA";
                newItemRnc.Disposicao = "NADA CONSTA";
                newItemRnc.Descricao = "NADA CONSTA";
                newItemRnc.DescricaoCampoAdicional = "NADA CONSTA";
                newItemRnc.DocumentoInspecao = documentoInspecao;
            }

            return newItemRnc;
        }
        /// <summary>
        /// p is the CIV photo count. Case N copies the first N images into slots 1..N in list
        /// order. A count of zero or above six matches no case and leaves every slot null. Callers
        /// pass _listaFotosCiv.Count, so each index read exists.
        /// </summary>
        private void RecuperarFotosCiv(int p)
        {
            switch (p)
            {
                case 1:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    break;
                case 2:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    break;
                case 3:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    break;
                case 4:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    break;
                case 5:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    _osCivFoto5 = _listaFotosCiv[4].Imagem;
                    break;
                case 6:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    _osCivFoto5 = _listaFotosCiv[4].Imagem;
                    _osCivFoto6 = _listaFotosCiv[5].Imagem;
                    break;
            }
        }
        /// <summary>
        /// Same slot filling for CIPP photos from _listaFotosCipp: case N fills slots 1..N, and
        /// counts outside 1 to 6 leave all six slots null.
        /// </summary>
        private void RecuperarFotosCipp(int p)
        {
            switch (p)
            {
                case 1:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    break;
                case 2:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    break;
                case 3:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    break;
                case 4:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    break;
                case 5:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    _osCippFoto5 = _listaFotosCipp[4].Imagem;
                    break;
                case 6:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    _osCippFoto5 = _listaFotosCipp[4].Imagem;
                    _osCippFoto6 = _listaFotosCipp[5].Imagem;
                    break;
            }
        }
        /// <summary>
        /// The only way to create an instance. All loading happens in the private constructor, so
        /// the returned object is fully populated and never reloads afterwards.
        /// </summary>
        public static OutrosRelLocal GetOrdemServico(Guid osId, Guid empresaId, string usuario)
        {            
            return new OutrosRelLocal(osId, empresaId, usuario);
        }
        /// <summary>
        /// Returns the first contact's NomeRazaoSocial for the id, or string.Empty when the lookup
        /// has no rows.
        /// </summary>
        private string RecuperarNomeContratante(Guid contratanteId)
        {
            ContatoViewListInfo contatoList = ContatoViewListInfo.GetById(contratanteId);

            if (contatoList.Count > 0)
            {
                return contatoList[0].NomeRazaoSocial;
            }

            return string.Empty;
        }        
        /// <summary>
        /// Builds a DataSet named "OutrosRel" with four tables: OrdemServicoRel from this object,
        /// OrdemServicoItem from the item list, and one table each for the CIPP and CIV
        /// nonconformity lists. Each Fill reads the current state, so calling it more than once on
        /// the same instance gives the same content.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter oa = new OtimizaCsla.Data.ObjectAdapter();

            DataSet ds = new DataSet("OutrosRel");

            // The report's main table is filled from this instance itself.
            oa.Fill(ds, "OrdemServicoRel", this);
            oa.Fill(ds, "OrdemServicoItem", _osItemList);
            // The CIPP rows built by PreencherListaItemNaoConformidade become their own table. It
            // has no rows when no RNC data was derived.
            oa.Fill(ds, "OrdemServicoNaoConformidadeCIPP", _osDadosRncCippListItens);
            // The CIV nonconformity list, either the initial Guid.Empty lookup result or the CIV's
            // own list, becomes the last table.
            oa.Fill(ds, "OrdemServicoNaoConformidadeCIV", _osDadosRncCivNaoConformidades);

            return ds;
        }
        /// <summary>
        /// Builds the same DataSet the report receives, writes its schema to fileName and returns
        /// the DataSet. The schema therefore always matches GetDataSetRepresentation.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();

            ds.WriteXmlSchema(fileName);

            return ds;
        }
        #endregion

        #region Propriedades
        public string OsFiscal_NfseNumero { get { return _osFiscal_NfseNumero; } }
        public string OsNumero { get { return _osNumero; } }
        public string OsPlaca { get { return _osPlaca; } }
        public string OsChassi { get { return _osChassi; } }
        public string OsContratanteReferencia { get { return _osContratanteReferencia; } }
        public int OsPrisma { get { return _osPrisma; } }
        public DateTime OsDataAbertura { get { return _osDataAbertura; } }
        public string OsDataAberturaString { get { return _osDataAberturaString; } }
        public DateTime OsDataRetorno { get { return _osDataRetorno; } }
        public string OsDataRetornoString { get { return _osDataRetornoString; } }
        public DateTime OsDataVencimento { get { return _osDataVencimento; } }
        public string OsDataVencimentoString { get { return _osDataVencimentoString; } }
        public string OsObservacao { get { return _osObservacao; } }
        /// <summary>
        /// Text from ToString of the order's received amount. It is empty when no order was loaded.
        /// </summary>
        public string OsRecebimentoValor { get { return _osRecebimentoValor; } }
        public string OsSituacao { get { return _osSituacao; } }
        public bool OsCancelado { get { return _osCancelado; } }
        public string OsCanceladoMotivo { get { return _osCanceladoMotivo; } }
        public string OsCanceladoPor { get { return _osCanceladoPor; } }
        public bool OsEmitirNotaFiscal { get { return _osEmitirNotaFiscal; } }
        /// <summary>
        /// Exposes the order's NumeroSequencialOs.
        /// </summary>
        public int OsInspecao { get { return _osInspecao; } }
        public string OsNumeroCipp { get { return _osNumeroCipp; } }
        public string OsNumeroFilme { get { return _osNumeroFilme; } }
        public string OsNumeroCiv { get { return _osNumeroCiv; } }
        public int OsPose { get { return _osPose; } }
        #region Propriedades OsItem
        /// <summary>
        /// The same list the constructor iterated and that becomes the OrdemServicoItem table.
        /// </summary>
        public OrdemServicoItemViewListInfo OsItemList { get { return _osItemList; } }
        /// <summary>
        /// Item count, which stays 0 when no order row is found.
        /// </summary>
        public int TotalRegistros { get { return _totalRegistros; } }
        public decimal ValorTotal { get { return _valorTotal; } }
        /// <summary>
        /// Recomputed on every read. A new NumeroPorExtenso is built from _valorTotal, and its
        /// ToString text is stored in the backing field and returned.
        /// </summary>
        public string ValorTotalExtenso
        {
            get
            {
                // The result depends only on _valorTotal, which is fixed after construction, so
                // repeated reads give the same text.
                NumeroPorExtenso extenso = new NumeroPorExtenso(_valorTotal);
                _valorTotalExtenso = extenso.ToString();
                return _valorTotalExtenso;
            }
        }
        public decimal ValorTotalLiquido { get { return _valorTotalLiquido; } }
        /// <summary>
        /// Same recompute-on-read pattern as ValorTotalExtenso, using _valorTotalLiquido.
        /// </summary>
        public string ValorTotalLiquidoExtenso
        {
            get
            {
                NumeroPorExtenso extensoLiquido = new NumeroPorExtenso(_valorTotalLiquido);
                _valorTotalLiquidoExtenso = extensoLiquido.ToString();
                return _valorTotalLiquidoExtenso;
            }
        }
        public decimal ValorTotalDesconto { get { return _valorTotalDesconto; } }
        /// <summary>
        /// Same recompute-on-read pattern, using _valorTotalDesconto.
        /// </summary>
        public string ValorTotalDescontoExtenso
        {
            get
            {
                NumeroPorExtenso extensoDesconto = new NumeroPorExtenso(_valorTotalDesconto);
                _valorTotalDescontoExtenso = extensoDesconto.ToString();
                return _valorTotalDescontoExtenso;
            }
        }
        /// <summary>
        /// One of the few settable properties. A caller can override the flag derived from the last
        /// CIPP item's status after construction.
        /// </summary>
        public bool OsItemCIPPSituacao { get { return _osItemCIPPSituacao; } set { _osItemCIPPSituacao = value; } }
        public bool OsItemCIVSituacao { get { return _osItemCIVSituacao; } set { _osItemCIVSituacao = value; } }
        public bool OsItemOutrosSituacao { get { return _osItemOutrosSituacao; } set { _osItemOutrosSituacao = value; } }
        /// <summary>
        /// Settable presence flags. The constructor sets them true once an item of the matching
        /// type is seen.
        /// </summary>
        public bool OsPossuiCIV { get { return _osPossuiCIV; } set { _osPossuiCIV = value; } }
        public bool OsPossuiCIPP { get { return _osPossuiCIPP; } set { _osPossuiCIPP = value; } }
        public bool OsPossuiOutros { get { return _osPossuiOutros; } set { _osPossuiOutros = value; } }
        /// <summary>
        /// Settable reinspection flag, derived as the inverse of the last CIPP item's Inspecao.
        /// </summary>
        public bool OsItemCIPPReinspecao { get { return _osItemCIPPReinspecao; } set { _osItemCIPPReinspecao = value; } }
        public string OsItemCIPPValidadeDias { get { return _osItemCIPPValidadeDias; } }
        public string OsItemCIPPValidadeMes { get { return _osItemCIPPValidadeMes; } }
        public string OsItemCIPPValor { get { return _osItemCIPPValor; } }
        public string OsItemCIPPValorLiquido { get { return _osItemCIPPValorLiquido; } }
        public bool OsItemCIVReinspecao { get { return _osItemCIVReinspecao; } set { _osItemCIVReinspecao = value; } }
        public string OsItemCIVValidadeDias { get { return _osItemCIVValidadeDias; } }
        public string OsItemCIVValidadeMes { get { return _osItemCIVValidadeMes; } }
        public string OsItemCIVValor { get { return _osItemCIVValor; } }
        public string OsItemCIVValorLiquido { get { return _osItemCIVValorLiquido; } }
        /// <summary>
        /// Settable reinspection flag for the last item that is neither CIPP nor CIV.
        /// </summary>
        public bool OsItemOutrosReinspecao { get { return _osItemOutrosReinspecao; } set { _osItemOutrosReinspecao = value; } }
        /// <summary>
        /// Comma-separated list of item types with the trailing separator removed.
        /// </summary>
        public string OsItemTipoServico { get { return _osItemTipoServico; } }
        public string OsItemNomeServico { get { return _osItemNomeServico; } }
        /// <summary>
        /// CIPP norm descriptions, one per line.
        /// </summary>
        public string OsServicoCIPP { get { return _osServicoCIPP; } }
        public string OsCIPPProcedimentos { get { return _osCIPPProcedimentos; } }
        public string OsCIPPInstrucoesTrabalho { get { return _osCIPPInstrucoesTrabalho; } }        
        /// <summary>
        /// Lines of "description - procedures", each starting with a line break.
        /// </summary>
        public string OsServicoCIPPProcedimento { get { return _osServicoCIPPProcedimento; } }        
        /// <summary>
        /// Description of the last matched non-CIPP norm only.
        /// </summary>
        public string OsServicoCIV { get { return _osServicoCIV; } }
        public string OsCIVProcedimentos { get { return _osCIVProcedimentos; } }
        public string OsCIVInstrucoesTrabalho { get { return _osCIVInstrucoesTrabalho; } }
        public string OsServicoCIVProcedimento { get { return _osServicoCIVProcedimento; } }        
        /// <summary>
        /// Names of items whose service failed to load, one per line.
        /// </summary>
        public string OsServicoOutros { get { return _osServicoOutros; } }
        public string OsAtendente { get { return _osAtendente; } }
        public string OsCPFAtendente { get { return _osCPFAtendente; } }
        public string OsUsuarioLogado { get { return _osUsuarioLogado; } }
        /// <summary>
        /// Merged, deduplicated procedure names without the trailing ", ".
        /// </summary>
        public string OsProcedimentosServico { get { return _osProcedimentosServico; } }
        /// <summary>
        /// Merged, deduplicated work instructions without the trailing ", ".
        /// </summary>
        public string OsInstrucoesTrabalhoServico { get { return _osInstrucoesTrabalhoServico; } }
        #endregion
        #region Propriedades Contato Proprietario
        public string OsProprietarioCpfCnpj { get { return _osProprietarioCpfCnpj; } }
        public string OsProprietarioCpfCnpjFormatado { get { return _osProprietarioCpfCnpjFormatado; } }
        public string OsProprietarioNomeRazaoSocial { get { return _osProprietarioNomeRazaoSocial; } }
        public string OsProprietarioNomeFantasia { get { return _osProprietarioNomeFantasia; } }
        public string OsProprietarioNomeReferencia { get { return _osProprietarioNomeReferencia; } }
        public string OsProprietarioSituacao { get { return _osProprietarioSituacao; } }
        public string OsProprietarioDocumentoTipo { get { return _osProprietarioDocumentoTipo; } }
        public string OsProprietarioDocumentoNumero { get { return _osProprietarioDocumentoNumero; } }
        public string OsProprietarioInscricaoEstadual { get { return _osProprietarioInscricaoEstadual; } }
        public string OsProprietarioInscricaoMunicipal { get { return _osProprietarioInscricaoMunicipal; } }
        public string OsProprietarioCEP { get { return _osProprietarioCEP; } }
        public string OsProprietarioCEPFormatado { get { return _osProprietarioCEPFormatado; } }
        public string OsProprietarioLogradouro { get { return _osProprietarioLogradouro; } }
        public string OsProprietarioNumero { get { return _osProprietarioNumero; } }
        public string OsProprietarioComplemento { get { return _osProprietarioComplemento; } }
        public string OsProprietarioBairro { get { return _osProprietarioBairro; } }
        public string OsProprietarioMunicipio { get { return _osProprietarioMunicipio; } }
        public int OsProprietarioMunicipioCodigo { get { return _osProprietarioMunicipioCodigo; } }
        public string OsProprietarioUF { get { return _osProprietarioUF; } }
        public string OsProprietarioContatoNome { get { return _osProprietarioContatoNome; } }
        public string OsProprietarioCargoContato { get { return _osProprietarioCargoContato; } }
        public string OsProprietarioTelefone1 { get { return _osProprietarioTelefone1; } }
        public string OsProprietarioTelefone1DDD { get { return _osProprietarioTelefone1DDD; } }
        public Guid OsProprietarioTelefone1Tipo { get { return _osProprietarioTelefone1Tipo; } }
        /// <summary>
        /// DDD and number of the owner's first phone joined with no separator.
        /// </summary>
        public string OsProprietarioTelefone1Completo { get { return _osProprietarioTelefone1Completo; } }
        public string OsProprietarioTelefone2 { get { return _osProprietarioTelefone2; } }
        public string OsProprietarioTelefone2DDD { get { return _osProprietarioTelefone2DDD; } }
        public Guid OsProprietarioTelefone2Tipo { get { return _osProprietarioTelefone2Tipo; } }
        public string OsProprietarioTelefone2Completo { get { return _osProprietarioTelefone2Completo; } }
        public string OsProprietarioTelefone3 { get { return _osProprietarioTelefone3; } }
        public string OsProprietarioTelefone3DDD { get { return _osProprietarioTelefone3DDD; } }
        public Guid OsProprietarioTelefone3Tipo { get { return _osProprietarioTelefone3Tipo; } }
        public string OsProprietarioTelefone3Completo { get { return _osProprietarioTelefone3Completo; } }
        public string OsProprietarioRadio { get { return _osProprietarioRadio; } }
        public string OsProprietarioEmail { get { return _osProprietarioEmail; } }
        public string OsProprietarioSite { get { return _osProprietarioSite; } }
        public bool OsProprietarioAtivo { get { return _osProprietarioAtivo; } }
        /// <summary>
        /// "Sim", "Não", or empty when no owner was loaded.
        /// </summary>
        public string OsProprietarioAtivoString { get { return _osProprietarioAtivoString; } }
        public bool OsProprietarioMatrizFilial { get { return _osProprietarioMatrizFilial; } }
        public string OsProprietarioObservacoes { get { return _osProprietarioObservacoes; } }
        public bool OsProprietarioLeasing { get { return _osProprietarioLeasing; } }
        /// <summary>
        /// The owner's combined CPF/CNPJ and name text, as provided by the contact view.
        /// </summary>
        public string OsProprietarioCpfCnpjRazaoSocial { get { return _osProprietarioCpfCnpjRazaoSocial; } }
        #endregion
        #region Propriedades Contato Contratante
        public string OsContratanteCpfCnpj { get { return _osContratanteCpfCnpj; } }
        public string OsContratanteCpfCnpjFormatado { get { return _osContratanteCpfCnpjFormatado; } }
        public string OsContratanteNomeRazaoSocial { get { return _osContratanteNomeRazaoSocial; } }
        public string OsContratanteNomeFantasia { get { return _osContratanteNomeFantasia; } }
        public string OsContratanteNomeReferencia { get { return _osContratanteNomeReferencia; } }
        public string OsContratanteSituacao { get { return _osContratanteSituacao; } }
        public string OsContratanteDocumentoTipo { get { return _osContratanteDocumentoTipo; } }
        public string OsContratanteDocumentoNumero { get { return _osContratanteDocumentoNumero; } }
        public string OsContratanteInscricaoEstadual { get { return _osContratanteInscricaoEstadual; } }
        public string OsContratanteInscricaoMunicipal { get { return _osContratanteInscricaoMunicipal; } }
        public string OsContratanteCEP { get { return _osContratanteCEP; } }
        public string OsContratanteCEPFormatado { get { return _osContratanteCEPFormatado; } }
        public string OsContratanteLogradouro { get { return _osContratanteLogradouro; } }
        public string OsContratanteNumero { get { return _osContratanteNumero; } }
        public string OsContratanteComplemento { get { return _osContratanteComplemento; } }
        public string OsContratanteBairro { get { return _osContratanteBairro; } }
        public string OsContratanteMunicipio { get { return _osContratanteMunicipio; } }
        public int OsContratanteMunicipioCodigo { get { return _osContratanteMunicipioCodigo; } }
        public string OsContratanteUF { get { return _osContratanteUF; } }
        public string OsContratanteContatoNome { get { return _osContratanteContatoNome; } }
        public string OsContratanteCargoContato { get { return _osContratanteCargoContato; } }
        public string OsContratanteTelefone1 { get { return _osContratanteTelefone1; } }
        public string OsContratanteTelefone1DDD { get { return _osContratanteTelefone1DDD; } }
        public Guid OsContratanteTelefone1Tipo { get { return _osContratanteTelefone1Tipo; } }
        public string OsContratanteTelefone1Completo { get { return _osContratanteTelefone1Completo; } }
        public string OsContratanteTelefone2 { get { return _osContratanteTelefone2; } }
        public string OsContratanteTelefone2DDD { get { return _osContratanteTelefone2DDD; } }
        public Guid OsContratanteTelefone2Tipo { get { return _osContratanteTelefone2Tipo; } }
        public string OsContratanteTelefone2Completo { get { return _osContratanteTelefone2Completo; } }
        public string OsContratanteTelefone3 { get { return _osContratanteTelefone3; } }
        public string OsContratanteTelefone3DDD { get { return _osContratanteTelefone3DDD; } }
        public Guid OsContratanteTelefone3Tipo { get { return _osContratanteTelefone3Tipo; } }
        public string OsContratanteTelefone3Completo { get { return _osContratanteTelefone3Completo; } }
        public string OsContratanteRadio { get { return _osContratanteRadio; } }
        public string OsContratanteEmail { get { return _osContratanteEmail; } }
        public string OsContratanteSite { get { return _osContratanteSite; } }

        public string OsContratanteCEPCobranca { get { return _osContratanteCEPCobranca; } }
        public string OsContratanteCEPCobrancaFormatado { get { return _osContratanteCEPCobrancaFormatado; } }
        public string OsContratanteLogradouroCobranca { get { return _osContratanteLogradouroCobranca; } }
        public string OsContratanteNumeroCobranca { get { return _osContratanteNumeroCobranca; } }
        public string OsContratanteComplementoCobranca { get { return _osContratanteComplementoCobranca; } }
        public string OsContratanteBairroCobranca { get { return _osContratanteBairroCobranca; } }
        public string OsContratanteMunicipioCobranca { get { return _osContratanteMunicipioCobranca; } }
        public string OsContratanteUFCobranca { get { return _osContratanteUFCobranca; } }
        public string OsContratanteContatoCobranca { get { return _osContratanteContatoCobranca; } }
        public string OsContratanteCargoContatoCobranca { get { return _osContratanteCargoContatoCobranca; } }
        public string OsContratanteRadioCobranca { get { return _osContratanteRadioCobranca; } }
        public string OsContratanteEmailCobranca { get { return _osContratanteEmailCobranca; } }

        public bool OsContratanteRetemIR { get { return _osContratanteRetemIR; } }
        public bool OsContratanteRetemPCC { get { return _osContratanteRetemPCC; } }
        public bool OsContratanteRetemISS { get { return _osContratanteRetemISS; } }
        public bool OsContratanteAtivo { get { return _osContratanteAtivo; } }
        public string OsContratanteAtivoString { get { return _osContratanteAtivoString; } }
        public bool OsContratanteMatrizFilial { get { return _osContratanteMatrizFilial; } }
        public string OsContratanteObservacoes { get { return _osContratanteObservacoes; } }


        public string OsContratanteTelefone1Cobranca { get { return _osContratanteTelefone1Cobranca; } }
        public string OsContratanteTelefone1DDDCobranca { get { return _osContratanteTelefone1DDDCobranca; } }
        public Guid OsContratanteTelefone1TipoCobranca { get { return _osContratanteTelefone1TipoCobranca; } }
        /// <summary>
        /// Billing DDD and number of the contracting party joined with no separator.
        /// </summary>
        public string OsContratanteTelefoneCobranca1Completo { get { return _osContratanteTelefoneCobranca1Completo; } }
        public string OsContratanteTelefone2Cobranca { get { return _osContratanteTelefone2Cobranca; } }
        public string OsContratanteTelefone2DDDCobranca { get { return _osContratanteTelefone2DDDCobranca; } }
        public Guid OsContratanteTelefone2TipoCobranca { get { return _osContratanteTelefone2TipoCobranca; } }
        public string OsContratanteTelefoneCobranca2Completo { get { return _osContratanteTelefoneCobranca2Completo; } }
        public string OsContratanteTelefone3Cobranca { get { return _osContratanteTelefone3Cobranca; } }
        public string OsContratanteTelefone3DDDCobranca { get { return _osContratanteTelefone3DDDCobranca; } }
        public Guid OsContratanteTelefone3TipoCobranca { get { return _osContratanteTelefone3TipoCobranca; } }
        public string OsContratanteTelefoneCobranca3Completo { get { return _osContratanteTelefoneCobranca3Completo; } }
        public bool OsContratanteLeasing { get { return _osContratanteLeasing; } }
        /// <summary>
        /// The contracting party's combined CPF/CNPJ and name text from the contact view.
        /// </summary>
        public string OsContratanteCpfCnpjRazaoSocial { get { return _osContratanteCpfCnpjRazaoSocial; } }
        #endregion
        #region Propriedades Contato Condutor
        public string OsCondutorCpfCnpj { get { return _osCondutorCpfCnpj; } }
        public string OsCondutorCpfCnpjFormatado { get { return _osCondutorCpfCnpjFormatado; } }
        public string OsCondutorNomeRazaoSocial { get { return _osCondutorNomeRazaoSocial; } }
        public string OsCondutorNomeFantasia { get { return _osCondutorNomeFantasia; } }
        public string OsCondutorNomeReferencia { get { return _osCondutorNomeReferencia; } }
        public string OsCondutorSituacao { get { return _osCondutorSituacao; } }
        public string OsCondutorDocumentoTipo { get { return _osCondutorDocumentoTipo; } }
        public string OsCondutorDocumentoNumero { get { return _osCondutorDocumentoNumero; } }
        public string OsCondutorInscricaoEstadual { get { return _osCondutorInscricaoEstadual; } }
        public string OsCondutorInscricaoMunicipal { get { return _osCondutorInscricaoMunicipal; } }
        public string OsCondutorCEP { get { return _osCondutorCEP; } }
        public string OsCondutorCEPFormatado { get { return _osCondutorCEPFormatado; } }
        public string OsCondutorLogradouro { get { return _osCondutorLogradouro; } }
        public string OsCondutorNumero { get { return _osCondutorNumero; } }
        public string OsCondutorComplemento { get { return _osCondutorComplemento; } }
        public string OsCondutorBairro { get { return _osCondutorBairro; } }
        public string OsCondutorMunicipio { get { return _osCondutorMunicipio; } }
        public int OsCondutorMunicipioCodigo { get { return _osCondutorMunicipioCodigo; } }
        public string OsCondutorUF { get { return _osCondutorUF; } }
        public string OsCondutorContatoNome { get { return _osCondutorContatoNome; } }
        public string OsCondutorCargoContato { get { return _osCondutorCargoContato; } }
        public string OsCondutorTelefone1 { get { return _osCondutorTelefone1; } }
        public string OsCondutorTelefone1DDD { get { return _osCondutorTelefone1DDD; } }
        public Guid OsCondutorTelefone1Tipo { get { return _osCondutorTelefone1Tipo; } }
        public string OsCondutorTelefone1Completo { get { return _osCondutorTelefone1Completo; } }
        public string OsCondutorTelefone2 { get { return _osCondutorTelefone2; } }
        public string OsCondutorTelefone2DDD { get { return _osCondutorTelefone2DDD; } }
        public Guid OsCondutorTelefone2Tipo { get { return _osCondutorTelefone2Tipo; } }
        public string OsCondutorTelefone2Completo { get { return _osCondutorTelefone2Completo; } }
        public string OsCondutorTelefone3 { get { return _osCondutorTelefone3; } }
        public string OsCondutorTelefone3DDD { get { return _osCondutorTelefone3DDD; } }
        public Guid OsCondutorTelefone3Tipo { get { return _osCondutorTelefone3Tipo; } }
        public string OsCondutorTelefone3Completo { get { return _osCondutorTelefone3Completo; } }
        public string OsCondutorRadio { get { return _osCondutorRadio; } }
        public string OsCondutorEmail { get { return _osCondutorEmail; } }
        public string OsCondutorSite { get { return _osCondutorSite; } }
        public bool OsCondutorAtivo { get { return _osCondutorAtivo; } }
        /// <summary>
        /// "Sim", "Não", or empty when no driver was loaded.
        /// </summary>
        public string OsCondutorAtivoString { get { return _osCondutorAtivoString; } }
        public bool OsCondutorMatrizFilial { get { return _osCondutorMatrizFilial; } }
        public string OsCondutorObservacoes { get { return _osCondutorObservacoes; } }
        public bool OsCondutorLeasing { get { return _osCondutorLeasing; } }
        public string OsCondutorCpfCnpjRazaoSocial { get { return _osCondutorCpfCnpjRazaoSocial; } }

        #endregion
        #region Propriedades Indicacao
        public string OsIndicacaoTiposIndicacao { get { return _osIndicacaoTiposIndicacao; } }
        public string OsIndicacaoCPFCNPJ { get { return _osIndicacaoCPFCNPJ; } }
        public string OsIndicacaoCPFCNPJFormatado { get { return _osIndicacaoCPFCNPJFormatado; } }
        public string OsIndicacaoNome_RazaoSocial { get { return _osIndicacaoNome_RazaoSocial; } }
        public string OsIndicacaoCep { get { return _osIndicacaoCep; } }
        public string OsIndicacaoCepString { get { return _osIndicacaoCepString; } }
        public string OsIndicacaoLogradouro { get { return _osIndicacaoLogradouro; } }
        public string OsIndicacaoNumero { get { return _osIndicacaoNumero; } }
        public string OsIndicacaoComplemento { get { return _osIndicacaoComplemento; } }
        public string OsIndicacaoBairro { get { return _osIndicacaoBairro; } }
        public string OsIndicacaoMunicipio { get { return _osIndicacaoMunicipio; } }
        public string OsIndicacaoUF { get { return _osIndicacaoUF; } }
        public int OsIndicacaoTelefoneTipo1 { get { return _osIndicacaoTelefoneTipo1; } }
        public string OsIndicacaoTelefone1DDD { get { return _osIndicacaoTelefone1DDD; } }
        public string OsIndicacaoTelefone1 { get { return _osIndicacaoTelefone1; } }
        /// <summary>
        /// Complete referral phone as supplied by the referral view.
        /// </summary>
        public string OsIndicacaoTelefone1Completo { get { return _osIndicacaoTelefone1Completo; } }
        public int OsIndicacaoTelefoneTipo2 { get { return _osIndicacaoTelefoneTipo2; } }
        public string OsIndicacaoTelefone2DDD { get { return _osIndicacaoTelefone2DDD; } }
        public string OsIndicacaoTelefone2 { get { return _osIndicacaoTelefone2; } }
        public string OsIndicacaoTelefone2Completo { get { return _osIndicacaoTelefone2Completo; } }
        public int OsIndicacaoTelefoneTipo3 { get { return _osIndicacaoTelefoneTipo3; } }
        public string OsIndicacaoTelefone3DDD { get { return _osIndicacaoTelefone3DDD; } }
        public string OsIndicacaoTelefone3 { get { return _osIndicacaoTelefone3; } }
        public string OsIndicacaoTelefone3Completo { get { return _osIndicacaoTelefone3Completo; } }
        public string OsIndicacaoEmail { get { return _osIndicacaoEmail; } }
        public string OsIndicacaoObservacao { get { return _osIndicacaoObservacao; } }
        public decimal OsIndicacaoComissaoPorc { get { return _osIndicacaoComissaoPorc; } }
        public decimal OsIndicacaoComissaoValor { get { return _osIndicacaoComissaoValor; } }
        public bool OsIndicacaoPagamentoFatura { get { return _osIndicacaoPagamentoFatura; } }
        public string OsIndicacaoPagamentoFaturaString { get { return _osIndicacaoPagamentoFaturaString; } }
        public string OsIndicacaoSituacao { get { return _osIndicacaoSituacao; } }
        #endregion
        #region Propriedades Equipamento
        /// <summary>
        /// The equipment number, or "NA" when the equipment has none.
        /// </summary>
        public string OsEquipamentoNumeroEquipamento { get { return _osEquipamentoNumeroEquipamento; } }
        public string OsEquipamentoFabricante { get { return _osEquipamentoFabricante; } }
        public DateTime OsEquipamentoDataConstrucao  { get { return _osEquipamentoDataConstrucao; } }
        /// <summary>
        /// Construction date formatted with the culture-dependent "MMM/yy" pattern.
        /// </summary>
        public string OsEquipamentoDataConstrucaoString { get { return _osEquipamentoDataConstrucaoString; } }
        public int OsEquipamentoQtdInspecao { get { return _osEquipamentoQtdInspecao; } }
        /// <summary>
        /// "NA" when the minimum thickness is marked not applicable. Otherwise it is the
        /// equipment's EspessuraMinimaString.
        /// </summary>
        public string OsEquipamentoEspessuraMinima { get { return _osEquipamentoEspessuraMinima; } }
        public bool OsEquipamentoLocalizarMedidasEspessura { get { return _osEquipamentoLocalizarMedidasEspessura; } }
        /// <summary>
        /// The location sentence, or empty when the flag is false.
        /// </summary>
        public string OsEquipamentoLocalizarMedidasEspessuraString { get { return _osEquipamentoLocalizarMedidasEspessuraString; } }

        public string OsEquipamentoMes { get { return _osEquipamentoMes; } }
        /// <summary>
        /// Thickness text with a " mm" unit appended.
        /// </summary>
        public string OsEquipamentoCalotas { get { return _osEquipamentoCalotas; } }
        public string OsEquipamentoCostados { get { return _osEquipamentoCostados; } }
        public string OsEquipamentoQuebraOndas { get { return _osEquipamentoQuebraOndas; } }

        public string OsEquipamentoOsNumero { get { return _osEquipamentoOsNumero; } }
        public string OsEquipamentoPlaca { get { return _osEquipamentoPlaca; } }
        public string OsEquipamentoChassi { get { return _osEquipamentoChassi; } }
        public string OsEquipamentoCodigoNiev { get { return _osEquipamentoCodigoNiev; } }
        public int OsEquipamentoChassiTipoRemarcacao { get { return _osEquipamentoChassiTipoRemarcacao; } }
        public bool OsEquipamentoChassiRemarcado { get { return _osEquipamentoChassiRemarcado; } }
        public bool OsEquipamentoVerificaCarro0 { get { return _osEquipamentoVerificaCarro0; } }
        public string OsEquipamentoCronotacografo { get { return _osEquipamentoCronotacografo; } }
        public string OsEquipamentoTipoEquipamento { get { return _osEquipamentoTipoEquipamento; } }
        public string OsEquipamentoAno { get { return _osEquipamentoAno; } }
        public string OsEquipamentoAplicadorRevestimento { get { return _osEquipamentoAplicadorRevestimento; } }
        public string OsEquipamentoRevestimento { get { return _osEquipamentoRevestimento; } }
        public string OsEquipamentoRenavam { get { return _osEquipamentoRenavam; } }
        /// <summary>
        /// The equipment's inspection text, or "NA" when it is empty.
        /// </summary>
        public string OsEquipamentoInspecoes { get { return _osEquipamentoInspecoes; } }
        #endregion
        #region Propriedades Veiculo
        public string OsVeiculoEspecieTipoCarrocariaVeiculo { get { return _osVeiculoEspecieTipoCarrocariaVeiculo; } }
        public string OsVeiculoTipoVeiculo { get { return _osVeiculoTipoVeiculo; } }
        public string OsVeiculoCarrocaria { get { return _osVeiculoCarrocaria; } }
        public string OsVeiculoRenavam { get { return _osVeiculoRenavam; } }
        public string OsVeiculoMarcaModeloVersao { get { return _osVeiculoMarcaModeloVersao; } }
        /// <summary>
        /// Stays "0" when no vehicle row is found, because of the field's initial value.
        /// </summary>
        public string OsVeiculoPotencia { get { return _osVeiculoPotencia; } }
        public string OsVeiculoCilindradas { get { return _osVeiculoCilindradas; } }
        public string OsVeiculoCor { get { return _osVeiculoCor; } }
        public string OsVeiculoCombustivel { get { return _osVeiculoCombustivel; } }
        public string OsVeiculoCpfCnpj { get { return _osVeiculoCpfCnpj; } }
        /// <summary>
        /// The vehicle plate, or "AGD-PLACA" when the unmasked plate is empty.
        /// </summary>
        public string OsVeiculoPlaca { get { return _osVeiculoPlaca; } }
        public string OsVeiculoNotaFiscalVeiculoNumero { get { return _osVeiculoNotaFiscalVeiculoNumero; } }
        /// <summary>
        /// Chassis with "REM" appended when it is marked as remarked.
        /// </summary>
        public string OsVeiculoChassi { get { return _osVeiculoChassi; } }
        public string OsVeiculoMunicipio { get { return _osVeiculoMunicipio; } }
        public string OsVeiculoTipoEspecie { get { return _osVeiculoTipoEspecie; } }
        public string OsVeiculoUF { get { return _osVeiculoUF; } }
        public int OsVeiculoAnoFabricacao { get { return _osVeiculoAnoFabricacao; } }
        public int OsVeiculoAnoModelo { get { return _osVeiculoAnoModelo; } }
        /// <summary>
        /// Fabrication and model years as "fabrication/model".
        /// </summary>
        public string OsVeiculoAnoModeloEFabricacao { get { return _osVeiculoAnoModeloEFabricacao; } }
        public double OsVeiculoCapacidadePassageiro { get { return _osVeiculoCapacidadePassageiro; } }
        public double OsVeiculoCapacidadeCarga { get { return _osVeiculoCapacidadeCarga; } }
        public double OsVeiculoTara { get { return _osVeiculoTara; } }
        public double OsVeiculoPbt { get { return _osVeiculoPbt; } }
        public double OsVeiculoCmt { get { return _osVeiculoCmt; } }
        public int OsVeiculoChassiTipoRemarcacao { get { return _osVeiculoChassiTipoRemarcacao; } }
        public string OsVeiculoTipoMontagem { get { return _osVeiculoTipoMontagem; } }
        public int OsVeiculoNumeroEixos { get { return _osVeiculoNumeroEixos; } }
        public string OsVeiculoNumeroEixosAuxiliar { get { return _osVeiculoNumeroEixosAuxiliar; } }
        public string OsVeiculoCronotacografo { get { return _osVeiculoCronotacografo; } }
        public string OsVeiculoProprietario { get { return _osVeiculoProprietario; } }
        public string OsVeiculoProprietarioReferencia { get { return _osVeiculoProprietarioReferencia; } }
        /// <summary>
        /// Carries the vehicle's NomeRazaoSocial, the same value as OsVeiculoProprietario.
        /// </summary>
        public string OsVeiculoNomeIdentificacaoRapida { get { return _osVeiculoNomeIdentificacaoRapida; } }
        public string OsVeiculoRazaoSocial { get { return _osVeiculoRazaoSocial; } }
        /// <summary>
        /// The order number copied into the vehicle section.
        /// </summary>
        public string OsVeiculoOsNumero { get { return _osVeiculoOsNumero; } }
        #endregion
        #region Propriedades Empresa
        public string OsEmpresaBairro { get { return _osEmpresaBairro; } }
        public string OsEmpresaCEP { get { return _osEmpresaCEP; } }
        public string OsEmpresaCEPFormatado { get { return _osEmpresaCEPFormatado; } }
        public string OsEmpresaComplemento { get { return _osEmpresaComplemento; } }
        public string OsEmpresaContatoCargo { get { return _osEmpresaContatoCargo; } }
        public string OsEmpresaContatoNome { get { return _osEmpresaContatoNome; } }
        public string OsEmpresaCnpj { get { return _osEmpresaCnpj; } }
        public string OsEmpresaCnpjFormatado { get { return _osEmpresaCnpjFormatado; } }
        public DateTime OsEmpresaDataCadastro { get { return _osEmpresaDataCadastro; } }
        public string OsEmpresaEmail { get { return _osEmpresaEmail; } }
        public string OsEmpresaGrupo { get { return _osEmpresaGrupo; } }
        public string OsEmpresaInscricaoEstadual { get { return _osEmpresaInscricaoEstadual; } }
        public string OsEmpresaInscricaoMunicipal { get { return _osEmpresaInscricaoMunicipal; } }
        public string OsEmpresaLogradouro { get { return _osEmpresaLogradouro; } }
        public string OsEmpresaMunicipio { get { return _osEmpresaMunicipio; } }
        public int OsEmpresaMunicipioCodigo { get { return _osEmpresaMunicipioCodigo; } }
        public string OsEmpresaNomeIdentificacaoRapida { get { return _osEmpresaNomeIdentificacaoRapida; } }
        public string OsEmpresaNomeFantasia { get { return _osEmpresaNomeFantasia; } }
        public string OsEmpresaNumero { get { return _osEmpresaNumero; } }
        public string OsEmpresaObservacoes { get { return _osEmpresaObservacoes; } }
        public string OsEmpresaRazaoSocial { get { return _osEmpresaRazaoSocial; } }
        public bool OsEmpresaAtivo { get { return _osEmpresaAtivo; } }
        public int OsEmpresaTelefone1Tipo { get { return _osEmpresaTelefone1Tipo; } }
        public string OsEmpresaTelefone1DDD { get { return _osEmpresaTelefone1DDD; } }
        public string OsEmpresaTelefone1 { get { return _osEmpresaTelefone1; } }
        /// <summary>
        /// Complete company phone text as supplied by the company view.
        /// </summary>
        public string OsEmpresaTelefone1Completo { get { return _osEmpresaTelefone1Completo; } }
        public int OsEmpresaTelefone2Tipo { get { return _osEmpresaTelefone2Tipo; } }
        public string OsEmpresaTelefone2DDD { get { return _osEmpresaTelefone2DDD; } }
        public string OsEmpresaTelefone2 { get { return _osEmpresaTelefone2; } }
        public string OsEmpresaTelefone2Completo { get { return _osEmpresaTelefone2Completo; } }
        public int OsEmpresaTelefone3Tipo { get { return _osEmpresaTelefone3Tipo; } }
        public string OsEmpresaTelefone3DDD { get { return _osEmpresaTelefone3DDD; } }
        public string OsEmpresaTelefone3 { get { return _osEmpresaTelefone3; } }
        public string OsEmpresaTelefone3Completo { get { return _osEmpresaTelefone3Completo; } }
        public string OsEmpresaSite { get { return _osEmpresaSite; } }
        public string OsEmpresaUF { get { return _osEmpresaUF; } }
        public bool OsEmpresaExcluido { get { return _osEmpresaExcluido; } }
        public bool OsEmpresaOiapp { get { return _osEmpresaOiapp; } }
        public bool OsEmpresaOiva { get { return _osEmpresaOiva; } }
        public bool OsEmpresaLi { get { return _osEmpresaLi; } }
        public string OsEmpresaNumeroOiapp { get { return _osEmpresaNumeroOiapp; } }
        public string OsEmpresaNumeroOiva { get { return _osEmpresaNumeroOiva; } }
        public string OsEmpresaNumeroLi { get { return _osEmpresaNumeroLi; } }
        /// <summary>
        /// The company's CarimboCIV.
        /// </summary>
        public string OsEmpresaCarimbo { get { return _osEmpresaCarimbo; } }
        /// <summary>
        /// ToString text of the company's first phone type.
        /// </summary>
        public string OsEmpresaTipoTelefone1 { get { return _osEmpresaTipoTelefone1; } }
        public string OsEmpresaTipoTelefone2 { get { return _osEmpresaTipoTelefone2; } }
        public string OsEmpresaTipoTelefone3 { get { return _osEmpresaTipoTelefone3; } }

        public string OsEmpresaPrefixoOs { get { return _osEmpresaPrefixoOs; } }
        public string OsEmpresaSufixoOs { get { return _osEmpresaSufixoOs; } }
        /// <summary>
        /// The company's NumeroDigitosOs as text.
        /// </summary>
        public string OsEmpresaNumeroDigitoOs { get { return _osEmpresaNumeroDigitoOs; } }
        #endregion
        #region Propriedades Cipp
        public string OsCippNumeroCIPP { get { return _osCippNumeroCIPP; } }
        public string OsCippNumeroCIPPAnterior { get { return _osCippNumeroCIPPAnterior; } }
        /// <summary>
        /// The CIPP's equipment number, or "NA" when no equipment was loaded or its number is
        /// empty.
        /// </summary>
        public string OsCippEquipamentoNumero { get { return _osCippEquipamentoNumero; } }
        public DateTime OsCippDataInspecao { get { return _osCippDataInspecao; } }
        public string OsCippDataInspecaoString { get { return _osCippDataInspecaoString; } }
        public DateTime OsCippDataProximaInspecao { get { return _osCippDataProximaInspecao; } }
        public string OsCippDataProximaInspecaoString { get { return _osCippDataProximaInspecaoString; } }
        public string OsCippNumeroRNC { get { return _osCippNumeroRNC; } }
        public string OsCippNumeroLacre { get { return _osCippNumeroLacre; } }
        public string OsCippFrotaNumero { get { return _osCippFrotaNumero; } }
        public string OsCippNumeroFilme { get { return _osCippNumeroFilme; } }
        public int OsCippPoses { get { return _osCippPoses; } }
        public string OsCippCertificadoDescontaminacaoNumero { get { return _osCippCertificadoDescontaminacaoNumero; } }
        public DateTime OsCippCertificadoDescontaminacaoDataEmissao { get { return _osCippCertificadoDescontaminacaoDataEmissao; } }
        public string OsCippCertificadoDescontaminacaoDataEmissaoString { get { return _osCippCertificadoDescontaminacaoDataEmissaoString; } }
        public string OsCippNumeroCIV { get { return _osCippNumeroCIV; } }
        public string OsCippObservacao { get { return _osCippObservacao; } }
        public DateTime OsCippDataVencimento { get { return _osCippDataVencimento; } }
        public string OsCippDataVencimentoString { get { return _osCippDataVencimentoString; } }
        public string OsCippDescontaminadorNome { get { return _osCippDescontaminadorNome; } }
        public string OsCippNormas { get { return _osCippNormas; } }
        public string OsCippGrupos { get { return _osCippGrupos; } }
        public string OsCippProprietario { get { return _osCippProprietario; } }
        public string OsCippInspetorNome { get { return _osCippInspetorNome; } }
        public string OsCippResponsavelTecnicoNome { get { return _osCippResponsavelTecnicoNome; } }
        public string OsCippInspetorCarimbo { get { return _osCippInspetorCarimbo; } }
        public string OsCippResponsavelTecnicoCarimbo { get { return _osCippResponsavelTecnicoCarimbo; } }
        public string OsCippInspetorEmail { get { return _osCippInspetorEmail; } }
        public string OsCippMotivoTrocaValidade { get { return _osCippMotivoTrocaValidade; } }
        public string OsCippResponsavelInspecaoEmail { get { return _osCippResponsavelInspecaoEmail; } }
        public string OsCippInspetorCPF { get { return _osCippInspetorCPF; } }
        public string OsCippInspetorCPFFormatado { get { return _osCippInspetorCPFFormatado; } }
        public string OsCippInspetorCrea { get { return _osCippInspetorCrea; } }
        public string OsCippResponsavelTecnicoCPF { get { return _osCippResponsavelTecnicoCPF; } }
        public string OsCippResponsavelTecnicoCPFFormatado { get { return _osCippResponsavelTecnicoCPFFormatado; } }
        public string OsCippResponsavelTecnicoCrea { get { return _osCippResponsavelTecnicoCrea; } }

        /// <summary>
        /// Photo bytes for slot 1. It is null when the CIPP has no photos or more than six.
        /// </summary>
        public byte[] OsCippFoto1 { get { return _osCippFoto1; } }
        public byte[] OsCippFoto2 { get { return _osCippFoto2; } }
        public byte[] OsCippFoto3 { get { return _osCippFoto3; } }
        public byte[] OsCippFoto4 { get { return _osCippFoto4; } }
        public byte[] OsCippFoto5 { get { return _osCippFoto5; } }
        public byte[] OsCippFoto6 { get { return _osCippFoto6; } }
        /// <summary>
        /// XmlIgnore leaves the full photo list out of XmlSerializer output. The slot properties
        /// still carry the bytes.
        /// </summary>
        [XmlIgnore]
        public FotoManualList ListaFotosCipp { get { return _listaFotosCipp; } }
        /// <summary>
        /// Second-copy flag from the last CIPP item whose norm matched a document.
        /// </summary>
        public bool EmitiuSegundaViaCIPP { get { return _emitiuSegundaViaCIPP; } }

        #endregion
        #region Propriedades Civ
        public string OsCivNumeroCIV { get { return _osCivNumeroCIV; } }
        public string OsCivFrotaNumero { get { return _osCivFrotaNumero; } }
        public DateTime OsCivDataVencimento { get { return _osCivDataVencimento; } }
        public string OsCivDataVencimentoString { get { return _osCivDataVencimentoString; } }
        public DateTime OsCivDataInspecao { get { return _osCivDataInspecao; } }
        public string OsCivDataInspecaoString { get { return _osCivDataInspecaoString; } }
        public DateTime OsCivDataEmissao { get { return _osCivDataEmissao; } }
        public string OsCivDataEmissaoString { get { return _osCivDataEmissaoString; } }
        public string OsCivDocumentoReferenciaNome { get { return _osCivDocumentoReferenciaNome; } }
        public string OsCivSIVPP_ResponsaveisInspecaoInsNome { get { return _osCivSIVPP_ResponsaveisInspecaoInsNome; } }
        public string OsCivSIVPP_ResponsaveisInspecaoRTNome { get { return _osCivSIVPP_ResponsaveisInspecaoRTNome; } }
        public string OsCivObservacao { get { return _osCivObservacao; } }

        /// <summary>
        /// Photo bytes for CIV slot 1. They stay null under the same count rules as the CIPP slots.
        /// </summary>
        public byte[] OsCivFoto1 { get { return _osCivFoto1; } }
        public byte[] OsCivFoto2 { get { return _osCivFoto2; } }
        public byte[] OsCivFoto3 { get { return _osCivFoto3; } }
        public byte[] OsCivFoto4 { get { return _osCivFoto4; } }
        public byte[] OsCivFoto5 { get { return _osCivFoto5; } }
        /// <summary>
        /// Exposes the sixth CIV slot under the name OsCivFotoCiv6.
        /// </summary>
        public byte[] OsCivFotoCiv6 { get { return _osCivFoto6; } }
        /// <summary>
        /// XmlIgnore keeps the CIV photo list out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public FotoManualList ListaFotosCiv { get { return _listaFotosCiv; } }
        /// <summary>
        /// Second-copy flag from the last non-CIPP item whose norm matched a document.
        /// </summary>
        public bool EmitiuSegundaViaCIV { get { return _emitiuSegundaViaCIV; } }
        #endregion
        #region Propriedades Dados Rnc Civ
        /// <summary>
        /// Values of the first CIV nonconformity. They are empty when the list has no entries.
        /// </summary>
        public string OsDadosRncCivNumeroCiv { get { return _osDadosRncCivNumeroCiv; } }
        public DateTime OsDadosRncCivDataEmissao { get { return _osDadosRncCivDataEmissao; } }
        public string OsDadosRncCivDataEmissaoString { get { return _osDadosRncCivDataEmissaoString; } }
        public string OsDadosRncCivDescricao { get { return _osDadosRncCivDescricao; } }
        public string OsDadosRncCivDescricaoAdicional { get { return _osDadosRncCivDescricaoAdicional; } }
        public string OsDadosRncCivDisposicao  { get { return _osDadosRncCivDisposicao; } }
        public string OsDadosRncCivItem { get { return _osDadosRncCivItem; } }
        public string OsDadosRncCivItemDisposicao { get { return _osDadosRncCivItemDisposicao; } }
        #endregion
        #region Propriedades Nota Fiscal
        public string OsNotaFiscalModelosNotasFiscaisDescricao { get { return _osNotaFiscalModelosNotasFiscaisDescricao; } }
        /// <summary>
        /// Name resolved by RecuperarNomeContratante, or empty when not found.
        /// </summary>
        public string OsNotaFiscalContratanteNome { get { return _osNotaFiscalContratanteNome; } }
        public string OsNotaFiscalSerie { get { return _osNotaFiscalSerie; } }
        public int OsNotaFiscalNumero { get { return _osNotaFiscalNumero; } }
        public DateTime OsNotaFiscalDataEmissao { get { return _osNotaFiscalDataEmissao; } }
        public string OsNotaFiscalDataEmissaoString { get { return _osNotaFiscalDataEmissaoString; } }
        public DateTime OsNotaFiscalDataVencimento { get { return _osNotaFiscalDataVencimento; } }
        public string OsNotaFiscalDataVencimentoString { get { return _osNotaFiscalDataVencimentoString; } }
        public string OsNotaFiscalCondicoesPagamento { get { return _osNotaFiscalCondicoesPagamento; } }
        public decimal OsNotaFiscalValorServicos { get { return _osNotaFiscalValorServicos; } }
        public bool OsNotaFiscalISSRetido { get { return _osNotaFiscalISSRetido; } }
        public decimal OsNotaFiscalValorISS { get { return _osNotaFiscalValorISS; } }
        public decimal OsNotaFiscalRetencaoIR { get { return _osNotaFiscalRetencaoIR; } }
        public decimal OsNotaFiscalRetencaoPIS { get { return _osNotaFiscalRetencaoPIS; } }
        public decimal OsNotaFiscalRetencaoCOFINS { get { return _osNotaFiscalRetencaoCOFINS; } }
        public decimal OsNotaFiscalRetencaoCS { get { return _osNotaFiscalRetencaoCS; } }
        public bool OsNotaFiscalRetencaoConforme459 { get { return _osNotaFiscalRetencaoConforme459; } }
        public decimal OsNotaFiscalValorTotal { get { return _osNotaFiscalValorTotal;} }
        public bool OsNotaFiscalImprimirDadosBancario { get { return _osNotaFiscalImprimirDadosBancario; } }
        public bool OsNotaFiscalNotaFiscalImpressa { get { return _osNotaFiscalNotaFiscalImpressa; } }
        public bool OsNotaFiscalNotaFiscalCancelada { get { return _osNotaFiscalNotaFiscalCancelada; } }
        public string OsNotaFiscalMotivoCancelamento { get { return _osNotaFiscalMotivoCancelamento; } }
        public string OsNotaFiscalCpfCnpj { get { return _osNotaFiscalCpfCnpj; } }
        public string OsNotaFiscalNomeRazaoSocial { get { return _osNotaFiscalNomeRazaoSocial; } }
        public string OsNotaFiscalNumeroOs { get { return _osNotaFiscalNumeroOs; } }
        public string OsNotaFiscalNumeroOsRelacionadas { get { return _osNotaFiscalNumeroOsRelacionadas; } }
        #endregion
        #region Propriedades Dados Rnc Cipp
        /// <summary>
        /// The RNC record's inspector name. It is empty when no stored RNC record exists.
        /// </summary>
        public string OsDadosRncCippResponsaveisInspecaoInpNome { get { return _osDadosRncCippResponsaveisInspecaoInpNome; } }
        public string OsDadosRncCippResponsaveisInspecaoRTNome { get { return _osDadosRncCippResponsaveisInspecaoRTNome; } }
        public DateTime OsDadosRncCippDataEmissao { get { return _osDadosRncCippDataEmissao; } }
        public string OsDadosRncCippDataEmissaoString { get { return _osDadosRncCippDataEmissaoString; } }
        public string OsDadosRncCippNumero { get { return _osDadosRncCippNumero; } }
        public string OsDadosRncCippCippNumero { get { return _osDadosRncCippCippNumero; } }
        /// <summary>
        /// The RNC plate, which in the fallback path becomes "AGD-PLACA" when the equipment has no
        /// plate.
        /// </summary>
        public string OsDadosRncCippVeiculoPlaca { get { return _osDadosRncCippVeiculoPlaca; } }
        public bool OsDadosRncCippVeiculoPlacaAguardando { get { return _osDadosRncCippVeiculoPlacaAguardando; } }
        /// <summary>
        /// The composed thickness text, possibly with the location sentence appended.
        /// </summary>
        public string OsDadosRncCippEspessuraMinimaLocalizacao { get { return _osDadosRncCippEspessuraMinimaLocalizacao; } }
        public bool OsDadosRncCippLocalMedidasNoRelatorio { get { return _osDadosRncCippLocalMedidasNoRelatorio; } }
        public string OsDadosRncCippLocalMedidasNoRelatorioString { get { return _osDadosRncCippLocalMedidasNoRelatorioString; } }
        public string OsDadosRncCippInspecaoRepresentanteNome { get { return _osDadosRncCippInspecaoRepresentanteNome; } }
        /// <summary>
        /// The stored text, or in the fallback path the padded NumeroLi, municipality, UF and
        /// emission date joined with hyphens.
        /// </summary>
        public string OsDadosRncCippInspecaoLocalidadeData { get { return _osDadosRncCippInspecaoLocalidadeData; } }
        public string OsDadosRncCippReinspecaoRepresentanteNome { get { return _osDadosRncCippReinspecaoRepresentanteNome; } }
        public string OsDadosRncCippReinspecaoLocalidadeData { get { return _osDadosRncCippReinspecaoLocalidadeData; } }
        public string OsDadosRncCippObservacao { get { return _osDadosRncCippObservacao; } }
        public string OsDadosRncCippInspetorNome { get { return _osDadosRncCippInspetorNome; } }
        public string OsDadosRncCippInspetorCrea { get { return _osDadosRncCippInspetorCrea; } }
        public string OsDadosRncCippInspetorCarimbo { get { return _osDadosRncCippInspetorCarimbo; } }
        public string OsDadosRncCippInspetorEmail { get { return _osDadosRncCippInspetorEmail; } }
        public string OsDadosRncCippInspetorCpf { get { return _osDadosRncCippInspetorCpf; } }
        public string OsDadosRncCippInspetorCpfFormatado { get { return _osDadosRncCippInspetorCpfFormatado; } }
        public string OsDadosRncCippResponsavelTecnicoNome { get { return _osDadosRncCippResponsavelTecnicoNome; } }
        public string OsDadosRncCippResponsavelTecnicoCpf { get { return _osDadosRncCippResponsavelTecnicoCpf; } }
        public string OsDadosRncCippResponsavelTecnicoCpfFormatado { get { return _osDadosRncCippResponsavelTecnicoCpfFormatado; } }
        public string OsDadosRncCippResponsavelTecnicoCrea { get { return _osDadosRncCippResponsavelTecnicoCrea; } }
        public string OsDadosRncCippResponsavelTecnicoEmail { get { return _osDadosRncCippResponsavelTecnicoEmail; } }
        public string OsDadosRncCippResponsavelTecnicoCarimbo { get { return _osDadosRncCippResponsavelTecnicoCarimbo; } }
        /// <summary>
        /// The company name. It is set only on the fallback path.
        /// </summary>
        public string OsDadosRncCippLocalInspecaoNome { get { return _osDadosRncCippLocalInspecaoNome; } }

        /// <summary>
        /// XmlIgnore keeps the row list out of XmlSerializer output. GetDataSetRepresentation emits
        /// the same list as its own table.
        /// </summary>
        [XmlIgnore]
        public List<ItemDadosRncCipp> OsDadosRncCippListItens { get { return _osDadosRncCippListItens; } }
        #endregion
        #region Propriedades Dados Rnc CIV
        /// <summary>
        /// XmlIgnore keeps the CIV list out of XmlSerializer output. It is emitted as the
        /// OrdemServicoNaoConformidadeCIV table.
        /// </summary>
        [XmlIgnore]
        public DadoRncCivViewListInfo OsDadosRncCivNaoConformidades { get { return _osDadosRncCivNaoConformidades; } }
        #endregion

        #region Propriedades Parametros

        public string OsParametrosContratoOrdemServico { get { return _osParametrosContratoOrdemServico; } }
        public bool OsParametrosEmitirNotaFiscalLaudos { get { return _osParametrosEmitirNotaFiscalLaudos; } }
        public bool OsParametrosEmitirDeclaracaoRecebimento { get { return _osParametrosEmitirDeclaracaoRecebimento; } }
        /// <summary>
        /// Raw logo bytes from the first parameter row, or null.
        /// </summary>
        public byte[] OsParametrosLogomarca { get { return _osParametrosLogomarca; } }
        public bool OsParametrosImprimirDuasViasRecibo { get { return _osParametrosImprimirDuasViasRecibo; } }
        public string OsParametrosRevisaoDocumentoContrato { get { return _osParametrosRevisaoDocumentoContrato; } }
        /// <summary>
        /// The static report path, copied only when a parameter row exists.
        /// </summary>
        public string OsParametrosPastaRelatorios { get { return _osParametrosPastaRelatorios; } }        
        #endregion

        #region Propriedades Inspetor

        public string OsInspetorNome { get { return _osInspetorNome; } }
        public string OsInspetorCPF { get { return _osInspetorCPF; } }
        public string OsInspetorCPFFormatado { get { return _osInspetorCPFFormatado; } }
        public string OsInspetorRG { get { return _osInspetorRG; } }
        public string OsInspetorCrea { get { return _osInspetorCrea; } }
        public DateTime OsInspetorDataExpedicaoCrea { get { return _osInspetorDataExpedicaoCrea; } }
        public string OsInspetorDataExpedicaoCreaString { get { return _osInspetorDataExpedicaoCreaString; } }
        public string OsInspetorFuncao { get { return _osInspetorFuncao; } }
        public string OsInspetorCEP { get { return _osInspetorCEP; } }
        public string OsInspetorCEPFormatado { get { return _osInspetorCEPFormatado; } }
        public string OsInspetorLogradouro { get { return _osInspetorLogradouro; } }
        public string OsInspetorNumero { get { return _osInspetorNumero; } }
        public string OsInspetorComplemento { get { return _osInspetorComplemento; } }
        public string OsInspetorBairro { get { return _osInspetorBairro; } }
        public string OsInspetorMunicipio { get { return _osInspetorMunicipio; } }
        public string OsInspetorUF { get { return _osInspetorUF; } }
        public int OsInspetorTelefoneTipo1 { get { return _osInspetorTelefoneTipo1; } }
        public string OsInspetorTelefone1DDD { get { return _osInspetorTelefone1DDD; } }
        public string OsInspetorTelefone1 { get { return _osInspetorTelefone1; } }
        public string OsInspetorTelefone1Completo { get { return _osInspetorTelefone1Completo; } }
        public int OsInspetorTelefoneTipo2 { get { return _osInspetorTelefoneTipo2; } }
        public string OsInspetorTelefone2DDD { get { return _osInspetorTelefone2DDD; } }
        public string OsInspetorTelefone2 { get { return _osInspetorTelefone2; } }
        public string OsInspetorTelefone2Completo { get { return _osInspetorTelefone2Completo; } }
        public string OsInspetorEmail { get { return _osInspetorEmail; } }
        public string OsInspetorCarimbo { get { return _osInspetorCarimbo; } }
        public string OsInspetorSexo { get { return _osInspetorSexo; } }
        public bool OsInspetorSituacao { get { return _osInspetorSituacao; } }
        public string OsInspetorSituacaoString { get { return _osInspetorSituacaoString; } }
        public string OsInspetorTipoTelefone1 { get { return _osInspetorTipoTelefone1; } }
        public string OsInspetorTipoTelefone2 { get { return _osInspetorTipoTelefone2; } }
        public string OsInspetorHabilitadoCipp { get { return _osInspetorHabilitadoCipp; } }
        public string OsInspetorHabilitadoCiv { get { return _osInspetorHabilitadoCiv; } }
        #endregion

        #region Propriedades ResponsavelTecnico
        public string OsResponsavelTecnicoNome { get { return _osResponsavelTecnicoNome; } }
        public string OsResponsavelTecnicoCPF { get { return _osResponsavelTecnicoCPF; } }
        public string OsResponsavelTecnicoCPFFormatado { get { return _osResponsavelTecnicoCPFFormatado; } }
        public string OsResponsavelTecnicoRG { get { return _osResponsavelTecnicoRG; } }
        public string OsResponsavelTecnicoCrea { get { return _osResponsavelTecnicoCrea; } }
        public DateTime OsResponsavelTecnicoDataExpedicaoCrea { get { return _osResponsavelTecnicoDataExpedicaoCrea; } }
        public string OsResponsavelTecnicoDataExpedicaoCreaString { get { return _osResponsavelTecnicoDataExpedicaoCreaString; } }
        public string OsResponsavelTecnicoFuncao { get { return _osResponsavelTecnicoFuncao; } }
        public string OsResponsavelTecnicoCEP { get { return _osResponsavelTecnicoCEP; } }
        public string OsResponsavelTecnicoCEPFormatado { get { return _osResponsavelTecnicoCEPFormatado; } }
        public string OsResponsavelTecnicoLogradouro { get { return _osResponsavelTecnicoLogradouro; } }
        public string OsResponsavelTecnicoNumero { get { return _osResponsavelTecnicoNumero; } }
        public string OsResponsavelTecnicoComplemento { get { return _osResponsavelTecnicoComplemento; } }
        public string OsResponsavelTecnicoBairro { get { return _osResponsavelTecnicoBairro; } }
        public string OsResponsavelTecnicoMunicipio { get { return _osResponsavelTecnicoMunicipio; } }
        public string OsResponsavelTecnicoUF { get { return _osResponsavelTecnicoUF; } }
        public int OsResponsavelTecnicoTelefoneTipo1 { get { return _osResponsavelTecnicoTelefoneTipo1; } }
        public string OsResponsavelTecnicoTelefone1DDD { get { return _osResponsavelTecnicoTelefone1DDD; } }
        public string OsResponsavelTecnicoTelefone1 { get { return _osResponsavelTecnicoTelefone1; } }
        public string OsResponsavelTecnicoTelefone1Completo { get { return _osResponsavelTecnicoTelefone1Completo; } }
        public int OsResponsavelTecnicoTelefoneTipo2 { get { return _osResponsavelTecnicoTelefoneTipo2; } }
        public string OsResponsavelTecnicoTelefone2DDD { get { return _osResponsavelTecnicoTelefone2DDD; } }
        public string OsResponsavelTecnicoTelefone2 { get { return _osResponsavelTecnicoTelefone2; } }
        public string OsResponsavelTecnicoTelefone2Completo { get { return _osResponsavelTecnicoTelefone2Completo; } }
        public string OsResponsavelTecnicoEmail { get { return _osResponsavelTecnicoEmail; } }
        public string OsResponsavelTecnicoCarimbo { get { return _osResponsavelTecnicoCarimbo; } }
        public string OsResponsavelTecnicoSexo { get { return _osResponsavelTecnicoSexo; } }
        public bool OsResponsavelTecnicoSituacao { get { return _osResponsavelTecnicoSituacao; } }
        public string OsResponsavelTecnicoSituacaoString { get { return _osResponsavelTecnicoSituacaoString; } }
        public string OsResponsavelTecnicoTipoTelefone1 { get { return _osResponsavelTecnicoTipoTelefone1; } }
        public string OsResponsavelTecnicoTipoTelefone2 { get { return _osResponsavelTecnicoTipoTelefone2; } }
        public string OsResponsavelTecnicoHabilitadoCipp { get { return _osResponsavelTecnicoHabilitadoCipp; } }
        public string OsResponsavelTecnicoHabilitadoCiv { get { return _osResponsavelTecnicoHabilitadoCiv; } }

        #endregion

        #region Propriedades Inspecao

        /// <summary>
        /// Inspection values as ToString text of the first row from the inspection lookup.
        /// </summary>
        public string OsInspecaoAberturaDataHora { get { return _osInspecaoAberturaDataHora; } }
        public string OsInspecaoConclusaoDataHora { get { return _osInspecaoConclusaoDataHora; } }
        public string OsInspecaoAprovado { get { return _osInspecaoAprovado; } }
        public string OsInspecaoSituacao { get { return _osInspecaoSituacao; } }
        public string OsInspecaoCriadoVersaoPonta { get { return _osInspecaoCriadoVersaoPonta; } }
        public string OsInspecaoDocumentoEmitidoWS { get { return _osInspecaoDocumentoEmitidoWS; } }
        public string OsInspecaoDocumentoEmitidoDataHora { get { return _osInspecaoDocumentoEmitidoDataHora; } }
        public string OsInspecaoLaudoNumero { get { return _osInspecaoLaudoNumero; } }
        public string OsInspecaoLaudoDigitoVerificador { get { return _osInspecaoLaudoDigitoVerificador; } }
        public string OsInspecaoMotivoCancelamento { get { return _osInspecaoMotivoCancelamento; } }
        public string OsInspecaoPendenteCancelamentoWS { get { return _osInspecaoPendenteCancelamentoWS; } }

        #endregion

        #endregion

        #region Classes

        /// <summary>
        /// One row of the OrdemServicoNaoConformidadeCIPP table. PreencherListaItemNaoConformidade
        /// fills it either from a stored nonconformity or with "NADA CONSTA" defaults for one norm.
        /// </summary>
        [Serializable()]
        public class ItemDadosRncCipp
        {
            /// <summary>
            /// Every text starts as string.Empty, so a property that is never set still has a
            /// non-null value.
            /// </summary>
            private string _descricao = string.Empty;
            private string _campoAdicional = string.Empty;
            private string _descricaoCampoAdicional = string.Empty;
            private string _item = string.Empty;
            private string _documentoInspecao = string.Empty;
            private string _disposicao = string.Empty;

            /// <summary>
            /// Plain settable properties with no validation. Any value assigned, including null, is
            /// kept as it is.
            /// </summary>
            public string Descricao { get { return _descricao; } set { _descricao = value; } }
            public string CampoAdicional { get { return _campoAdicional; } set { _campoAdicional = value; } }
            public string DescricaoCampoAdicional { get { return _descricaoCampoAdicional; } set { _descricaoCampoAdicional = value; } }
            public string Item { get { return _item; } set { _item = value; } }
            public string DocumentoInspecao { get { return _documentoInspecao; } set { _documentoInspecao = value; } }
            public string Disposicao { get { return _disposicao; } set { _disposicao = value; } }
        }

        #endregion
    }
}
