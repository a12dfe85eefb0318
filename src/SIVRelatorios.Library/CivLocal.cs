/*
 * Gathers the data printed on a CIV certificate for one service order and exposes it as read-only
 * properties and as a DataSet. GetCiv runs the private constructor, which loads in order the
 * company's Inmetro record, the order, its items and their services, the latest inspection of the
 * item matching the requested project, that inspection's photos, the CIV record, the vehicle and
 * the owner contact. Each lookup that comes back empty ends the constructor early, and every field
 * not reached keeps its initial value. The constructor also writes shared static settings, the
 * report photo folder and the photo-parameter company id, before it reads from them.
 * GetDataSetRepresentation then fills the tables "Laudo" and "FotosCIV" from this instance and
 * from the photo list.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using PrincipalLibrary.Contatos;
using PrincipalLibrary.Tabelas.Estados;
using Otimiza;
using Otimiza.Resources;
using OtimizaCsla.Data;
using SIV.Library.Relatorios;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Servico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.ParametrosFotos;
using SIVPP.Library.ProcessoFotografico;
using SIVPP.Library.Veiculo;
using SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes.Laudo;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.Empresas.EmpresasDadosInmetro;
using SIVRelatorios.Library;
using SIVPP.Library.CIV;

namespace SIVPP.Library.Reports
{
    [Serializable]
    public class CivLocal : DataReport, IDataReport
    {
        #region [Propriedades]

        public static string GuidCertificadoCiv;
        /// <summary>
        /// Static, so the value is shared by every instance. It is a display name only, and nothing
        /// in the constructor reads or changes it.
        /// </summary>
        public static string NomeCertificadoCiv = "Certificado Inspecao de Produtos Perigosos (Frente)";

        private string _osServicoCIV = string.Empty;
        public string OsServicoCIV
        {
            get { return _osServicoCIV; }
        }

        private string _osServicoCIVProcedimento = string.Empty;
        public string OsServicoCIVProcedimento
        {
            get { return _osServicoCIVProcedimento; }
        }

        private string _servicoPlacaNotaFiscalVeiculo = string.Empty;
        public string ServicoPlacaNotaFiscalVeiculo
        {
            get { return _servicoPlacaNotaFiscalVeiculo; }
        }

        /// <summary>
        /// Starts at the moment the object is created. If the constructor stops before the CIV
        /// record is read, the report shows that moment instead of an inspection date.
        /// </summary>
        private DateTime _inspecaoAberturaDataHora = DateTime.Now;
        public DateTime InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora; }
        }

        private string _inspecaoAberturaDataHoraString = string.Empty;
        public string InspecaoAberturaDataHoraString
        {
            get { return _inspecaoAberturaDataHoraString; }
        }

        private string _inspecaoVencimentoDataHoraString = string.Empty;
        public string InspecaoVencimentoDataHoraString
        {
            get { return _inspecaoVencimentoDataHoraString; }
        }

        private DateTime _inspecaoVencimentoDataHora = DateTime.Now;
        public DateTime InspecaoVencimentoDataHora
        {
            get { return _inspecaoVencimentoDataHora; }
        }


        private DateTime _inspecaoEmissaoDataHora = DateTime.Now;
        public DateTime InspecaoEmissaoDataHora
        {
            get { return _inspecaoEmissaoDataHora; }
        }


        private string _inspecaoEmissaoDataHoraString = string.Empty;
        public string InspecaoEmissaoDataHoraString
        {
            get { return _inspecaoEmissaoDataHoraString; }
        }

        #region [1-IDENTIFICAÇÃO DO VEÍCULO - CRLV]
        private string _caracteristicaChassiCRLV = string.Empty;
        public string CaracteristicaChassiCRLV
        {
            get { return _caracteristicaChassiCRLV; }
        }

        private string _caracteristicaEspecieCRLV = string.Empty;
        public string CaracteristicaEspecieCRLV
        {
            get { return _caracteristicaEspecieCRLV; }
        }

        private string _caracteristicaTipoVeiculoCRLV = string.Empty;
        public string CaracteristicaTipoVeiculoCRLV
        {
            get { return _caracteristicaTipoVeiculoCRLV; }
        }

        private string _caracteristicaEspecieTipoCRLV = string.Empty;
        public string CaracteristicaEspecieTipoCRLV
        {
            get { return _caracteristicaEspecieTipoCRLV; }
        }

        private string _caracteristicaCarrocariaCRLV = string.Empty;
        public string CaracteristicaCarrocariaCRLV
        {
            get { return _caracteristicaCarrocariaCRLV; }
        }

        private string _caracteristicaMarcaModeloCRLV = string.Empty;
        public string CaracteristicaMarcaModeloCRLV
        {
            get { return _caracteristicaMarcaModeloCRLV; }
        }

        private string _caracteristicaCorCRLV = string.Empty;
        public string CaracteristicaCorCRLV
        {
            get { return _caracteristicaCorCRLV; }
        }

        private string _caracteristicaAnoFabricacaoStringCRLV = string.Empty;
        public string CaracteristicaAnoFabricacaoStringCRLV
        {
            get { return _caracteristicaAnoFabricacaoStringCRLV; }
        }

        private string _caracteristicaAnoModeloCRLVString = string.Empty;
        public string CaracteristicaAnoModeloCRLVString
        {
            get { return _caracteristicaAnoModeloCRLVString; }
        }

        private string _caracteristicaCombustivelCRLV = string.Empty;
        public string CaracteristicaCombustivelCRLV
        {
            get { return _caracteristicaCombustivelCRLV; }
        }

        private string _caracteristicaPotenciaCRLVString = string.Empty;
        public string CaracteristicaPotenciaCRLVString
        {
            get { return _caracteristicaPotenciaCRLVString; }
        }

        private string _caracteristicaCilindradasCRLVString = string.Empty;
        public string CaracteristicaCilindradasCRLVString
        {
            get { return _caracteristicaCilindradasCRLVString; }
        }

        private string _caracteristicaTaraAtualString = string.Empty;
        public string CaracteristicaTaraAtualString
        {
            get { return _caracteristicaTaraAtualString; }
        }

        private string _caracteristicaPbtAtualString = string.Empty;
        public string CaracteristicaPbtAtualString
        {
            get { return _caracteristicaPbtAtualString; }
        }

        private string _caracteristicaCmtAtual = string.Empty;
        public string CaracteristicaCmtAtual
        {
            get { return _caracteristicaCmtAtual; }
        }

        private string _caracteristicaCmtAtualString = string.Empty;
        public string CaracteristicaCmtAtualString
        {
            get { return _caracteristicaCmtAtualString; }
        }

        private string _caracteristicaCapacidadePassageirosAtualString = string.Empty;
        public string CaracteristicaCapacidadePassageirosAtualString
        {
            get { return _caracteristicaCapacidadePassageirosAtualString; }
        }

        private string _caracteristicaCapacidadeCargaAtualString = string.Empty;
        public string CaracteristicaCapacidadeCargaAtualString
        {
            get { return _caracteristicaCapacidadeCargaAtualString; }
        }
        #endregion


        #region [DADOS HOMMOLOGA]
        private string _orgaoCarimbo = string.Empty;
        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }

        private string _notaFiscalNumero = string.Empty;
        public string NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
        }

        private string _orgaoCodigoInmetro = string.Empty;
        public string OrgaoCodigoInmetro
        {
            get{ return _orgaoCodigoInmetro;}
        }
    
        #endregion


        #region [DADOS PROPRIETARIO]
        private string _proprietarioCpfCnpj = string.Empty;
        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        private string _proprietarioNomeRazaosocial = string.Empty;
        public string ProprietarioNomeRazaosocial
        {
            get { return _proprietarioNomeRazaosocial; }
        }

        private string _proprietarioCep = string.Empty;
        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }

        private string _proprietarioMunicipio = string.Empty;
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }

        private string _proprietarioEnderecoCompleto = string.Empty;
        public string ProprietarioEnderecoCompleto
        {
            get { return _proprietarioEnderecoCompleto; }
        }

        private string _proprietarioUf = string.Empty;
        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }

        private string _proprietarioTelefoneCompleto = string.Empty;
        public string ProprietarioTelefoneCompleto
        {
            get { return _proprietarioTelefoneCompleto; }
        }
        #endregion


        #region [DADOS DA O.S]
        private string _osItemTipoServico = string.Empty;
        public string OsItemTipoServico
        {
            get { return _osItemTipoServico; }
        }

        private string _osItemNomeServico = string.Empty;
        public string OsItemNomeServico
        {
            get { return _osItemNomeServico; }
        }

        private string _notaFiscalNumeroString = string.Empty;
        public string NotaFiscalNumeroString
        {
            get { return _notaFiscalNumeroString; }
        }

        #endregion

        #region [LicenciamentoItem]

        /// <summary>
        /// The six photo slots start null. RecuperarFotos fills them from the manual CIV photos,
        /// and the standard-photo scan in the constructor can then replace slot 1. Slots with no
        /// photo stay null.
        /// </summary>
        private byte[] _foto1 = null;
        public byte[] Foto1
        {
            get { return _foto1; }
        }

        private byte[] _foto2 = null;
        public byte[] Foto2
        {
            get { return _foto2; }
        }

        private byte[] _foto3 = null;
        public byte[] Foto3
        {
            get { return _foto3; }
        }

        private byte[] _foto4 = null;
        public byte[] Foto4
        {
            get { return _foto4; }
        }

        private byte[] _foto5 = null;
        public byte[] Foto5
        {
            get { return _foto5; }
        }

        private byte[] _foto6 = null;
        public byte[] Foto6
        {
            get { return _foto6; }
        }

        private string _civInspetorCarimbo = string.Empty;
        public string CivInspetorCarimbo
        {
            get { return _civInspetorCarimbo; }
        }

        private string _civResponsavelTecnicoCarimbo = string.Empty;
        public string CivResponsavelTecnicoCarimbo
        {
            get { return _civResponsavelTecnicoCarimbo; }
        }

        private string _civObservacao = string.Empty;
        public string CivObservacao
        {
            get { return _civObservacao; }
        }

        /// <summary>
        /// Stays null unless a CIV record is found for the latest inspection.
        /// </summary>
        private FotoManualList _listaFotosCiv;
        public FotoManualList ListaFotosCiv
        {
            get { return _listaFotosCiv; }
        }

        /// <summary>
        /// Not exposed as a property; GetDataSetRepresentation hands it to the adapter. When an
        /// order exists, it holds the photos of the latest inspection, filled only if photo
        /// parameters exist for the company. When the order is missing, it holds photos with no
        /// inspection. It stays null if the constructor stops earlier.
        /// </summary>
        private FotoViewListInfo _fotoList;

        private string _ordemServicoNumero = string.Empty;
        public string OrdemServicoNumero
        {
            get { return _ordemServicoNumero; }
        }

        #endregion


        private string _civProcedimentos = string.Empty;
        public string CivProcedimentos
        {
            get { return _civProcedimentos; }
        }

        private string _civInstrucoesTrabalho = string.Empty;
        public string CivInstrucoesTrabalho
        {
            get { return _civInstrucoesTrabalho; }
        }

        /// <summary>
        /// This and the next string are comma-joined lists built from every item's service, not
        /// only CIV ones. The trailing separator is trimmed after the loop.
        /// </summary>
        private string _osProcedimentosServico = string.Empty;
        public string OsProcedimentosServico
        {
            get { return _osProcedimentosServico; }
        }

        private string _osInstrucoesTrabalhoServico = string.Empty;
        public string OsInstrucoesTrabalhoServico
        {
            get { return _osInstrucoesTrabalhoServico; }
        }

        private string _civServicoDescricao = string.Empty;
        public string CivServicoDescricao
        {
            get { return _civServicoDescricao; }
        }
        #endregion


        #region [Metodos construtores]
        /// <summary>
        /// Copies the first p manual photos into slots 1 to p, in list order. The caller passes the
        /// list's Count, so indexes 0 to p-1 exist. Example: Count 3 fills _foto1 to _foto3 and
        /// leaves _foto4 to _foto6 null. A count above 6 matches no case, so no slot is set.
        /// </summary>
        private void RecuperarFotos(int p)
        {
            switch (p)
            {
                case 1:
                    {
                        _foto1 = _listaFotosCiv[0].Imagem;
                        break;
                    }
                case 2:
                    {
                        _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        break;
                    }
                case 3:
                    {
                        _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        break;
                    }
                case 4:
                    {
                        _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        _foto4 = _listaFotosCiv[3].Imagem;
                        break;
                    }
                case 5:
                    {
                        _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        _foto4 = _listaFotosCiv[3].Imagem;
                        _foto5 = _listaFotosCiv[4].Imagem;
                        break;
                    }
                case 6:
                    {
                        _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        _foto4 = _listaFotosCiv[3].Imagem;
                        _foto5 = _listaFotosCiv[4].Imagem;
                        _foto6 = _listaFotosCiv[5].Imagem;
                        break;
                    }
            }
        }
        #endregion

        #region [Metodos de selecao]
        /// <summary>
        /// The only way to build a CivLocal, since the constructor is private. projeto is compared
        /// with each order item's TipoServico, ignoring case, to choose the item whose inspection
        /// is printed.
        /// </summary>
        public static CivLocal GetCiv(Guid osId, Guid empresaId, string projeto)
        {
            return new CivLocal(osId, empresaId, projeto);
        }

        private CivLocal(Guid osId, Guid empresaId, string projeto)
        {
            // Only the first Inmetro record of the company is used. Without one the constructor
            // returns at once, so every property keeps its default and _fotoList stays null.
            EmpresaDadoInmetroComFinanceiroViewListInfo listaInmetro = EmpresaDadoInmetroComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(empresaId);
            EmpresaDadoInmetroComFinanceiroViewChildInfo inmetroInfo = null;
            if (listaInmetro.Count > 0)
                inmetroInfo = listaInmetro[0];

            if (inmetroInfo == null)
                return;

            // Only the first order with this id is used. If there is none, the else branch at the
            // end loads photos that have no inspection.
            OrdemServicoViewListInfo listaOrdemServico = OrdemServicoViewListInfo.GetById(osId);
            OrdemServicoViewChildInfo ordemServicoInfo = null;
            if (listaOrdemServico.Count > 0)
                ordemServicoInfo = listaOrdemServico[0];

            if (ordemServicoInfo != null)
            {
                OrdemServicoItemViewListInfo listaOrdemServicoItem = OrdemServicoItemViewListInfo.GetByOrdemServicoId(ordemServicoInfo.Id);
                OrdemServicoItemViewChildInfo ordemServicoItemCivInfo = null;

                if (listaOrdemServicoItem.Count > 0)
                {
                    // Picks the first item whose service type equals projeto after both are
                    // upper-cased. Later matches are ignored, and if nothing matches the
                    // constructor returns after the text lists below are built.
                    foreach (OrdemServicoItemViewChildInfo dr in listaOrdemServicoItem)
                    {
                        if (dr.TipoServico.ToUpper() == projeto.ToUpper())
                        {
                            ordemServicoItemCivInfo = dr;
                            break;
                        }
                    }
                }

                ServicoViewListInfo listaServico = null;
                if (listaOrdemServicoItem.Count > 0)
                {
                    // A second pass over all items. Each one adds its service's procedures and
                    // instructions to the order-wide lists, and to the CIV lists when its service
                    // type is exactly "CIV". Every append ends in ", ", which the trimming after
                    // the loop depends on.
                    foreach (OrdemServicoItemViewChildInfo dr in listaOrdemServicoItem)
                    {
                        listaServico = ServicoViewListInfo.GetById(dr.SIVPP_ServicosId);

                        if (listaServico.Count > 0)
                        {
                            _osProcedimentosServico += string.Format("{0}, ", listaServico[0].Procedimentos);
                            _osInstrucoesTrabalhoServico += string.Format("{0}, ", listaServico[0].InstrucoesTrabalho);

                            if (listaServico[0].TipoServico == "CIV")
                            {
                                _civProcedimentos += string.Format("{0}, ", listaServico[0].Procedimentos);
                                _civInstrucoesTrabalho += string.Format("{0}, ", listaServico[0].InstrucoesTrabalho);
                                // Overwritten on each CIV service, so the last CIV service in item
                                // order sets the description.
                                _civServicoDescricao = listaServico[0].Descricao;
                            }

                            // The CIV document list is looked up again for every item whose
                            // service was found, and only its first entry is used.
                            DocumentoInspecaoListValueViewListInfo documento = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByTipoServico("CIV");
                            if (documento.Count > 0)
                            {
                                if (dr.TipoServico.Equals(Listas.TipoServicoInmetroEnum.CIV.ToString()))
                                {
                                    _osServicoCIV = documento[0].Descricao;
                                    // Built from _civProcedimentos as it stands at this point in
                                    // the loop. That value still carries its trailing ", " and
                                    // holds only the CIV services seen so far, because trimming
                                    // happens after the loop. Example: document "D" and procedure
                                    // "P1" give "D - P1, ".
                                    _osServicoCIVProcedimento = string.Format("{0} - {1}", _osServicoCIV, _civProcedimentos);
                                }
                            }
                        }

                        // Type and name are appended for every item, even when its service lookup
                        // returned nothing. The item lists can therefore have more entries than
                        // the procedure lists.
                        _osItemTipoServico += string.Format("{0}, ", dr.TipoServico);
                        _osItemNomeServico += string.Format("{0}, ", dr.NomeServico);
                    }

                    // Removes the final two characters, the ", " left by the last append. Example:
                    // "A, B, " becomes "A, B". The check matters because Remove(-2) on an empty
                    // string would throw, and any non-empty value here ends with the separator.
                    if (!string.IsNullOrEmpty(_osProcedimentosServico))
                        _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);

                    if (!string.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                        _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);

                    if (!string.IsNullOrEmpty(_civProcedimentos))
                        _civProcedimentos = _civProcedimentos.Remove(_civProcedimentos.Length - 2);

                    if (!string.IsNullOrEmpty(_civInstrucoesTrabalho))
                        _civInstrucoesTrabalho = _civInstrucoesTrabalho.Remove(_civInstrucoesTrabalho.Length - 2);

                    if (!string.IsNullOrEmpty(_osItemTipoServico))
                        _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 2);

                    if (!string.IsNullOrEmpty(_osItemNomeServico))
                        _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 2);
                }

                InspecoesViewListInfo listaInspecao = null;
                // Stops unless a matching item was found, the latest inspection lookup succeeded
                // and it returned at least one row. The short-circuit order keeps listaInspecao
                // from being read when the lookup did not succeed. The text lists built above are
                // kept either way.
                if (ordemServicoItemCivInfo == null || !InspecoesViewListInfo.TryObterUltimaInspecao(ordemServicoItemCivInfo.Id, out listaInspecao).Sucesso || listaInspecao.Count == 0)
                    return;

                ParametrosFotosViewListInfo listaParametrosFotos = ParametrosFotosViewListInfo.GetByEmpresaId(empresaId);
                if (listaParametrosFotos.Count > 0)
                {
                    // Sets a static folder that other report code can read process-wide. The photo
                    // query is limited to this inspection's id and sorted newest first by
                    // AlteracaoExibicaoRelatorioDataHora, which decides which photo the
                    // standard-photo scan below finds first.
                    RelatorioSIVParametros.PastaFotos = listaParametrosFotos[0].PastaFotos;
                    _fotoList = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", listaInspecao[0].Id), "AlteracaoExibicaoRelatorioDataHora desc");
                }


                // Only the first CIV record of the inspection is used. Without one, the photos,
                // dates, vehicle and owner fields all keep their defaults.
                CIVViewListInfo civList = CIVViewListInfo.GetByInspecaoId(listaInspecao[0].Id);
                CIVViewChildInfo civInfo = null;

                if (civList.Count > 0)
                {
                    civInfo = civList[0];

                    _listaFotosCiv = FotoManualList.Get(civInfo.Id, true);

                    if (_listaFotosCiv.Count > 0)
                        RecuperarFotos(_listaFotosCiv.Count);


                    // Looks for the first inspection photo whose location code equals the
                    // company's configured standard CIV photo code, and lets it replace the manual
                    // photo in slot 1. EmpresaId is set before Instance is read on each pass so
                    // the code comes from this company's parameters. Because of the newest-first
                    // sort, the most recently changed matching photo wins.
                    if (_fotoList != null)
                    foreach (FotoViewChildInfo item in _fotoList)
                    {
                        ParametrosFotos.ParametrosFotoLocal.EmpresaId = empresaId;
                        if (item.LocalizacaoCodigo == ParametrosFotos.ParametrosFotoLocal.Instance.FotoPadraoCIV)
                        {
                            _foto1 = item.Imagem;
                            break;
                        }
                    }


                    // Takes the first vehicle of the order without checking the count. The code
                    // expects every order reaching this point to have a vehicle.
                    VeiculoViewChildInfo veiculoChildInfo = VeiculoViewListInfo.GetByOrdemServicoId(ordemServicoInfo.Id)[0];

                    ContatoViewListInfo listaProprietario = ContatoViewListInfo.GetById(civInfo.Principal_ContatosProprietarioId);
                    Contato contatoProprietario = null;
                    if (listaProprietario.Count > 0)
                        contatoProprietario = listaProprietario[0];

                    // Returning here leaves the photos set but the plate, dates, vehicle, Inmetro
                    // and owner fields at their defaults.
                    if (contatoProprietario == null)
                        return;

                    // If the plate is empty once its mask and surrounding spaces are removed, the
                    // placeholder "AGD-PLACA" is printed. Otherwise the plate is kept exactly as
                    // stored, mask included.
                    _servicoPlacaNotaFiscalVeiculo = Otimiza.MaskedString.RemoveMask(ordemServicoInfo.Placa).Trim() == string.Empty ? "AGD-PLACA" : ordemServicoInfo.Placa;
                    _inspecaoAberturaDataHora = civInfo.DataInspecao;
                    _inspecaoAberturaDataHoraString = civInfo.DataInspecao.ToShortDateString();
                    _inspecaoVencimentoDataHoraString = civInfo.DataVencimentoString;
                    _inspecaoVencimentoDataHora = civInfo.DataVencimento;
                    _inspecaoEmissaoDataHora = civInfo.DataEmissao;
                    _inspecaoEmissaoDataHoraString = civInfo.DataEmissaoString;

                    #region [1_IDENTIFICACAO DOVEICULO]

                    // A remarked chassis gets "REM" appended. Example: chassis "9ABC123" prints as
                    // "9ABC123REM".
                    if (veiculoChildInfo.ChassiRemarcado == false)
                        _caracteristicaChassiCRLV = veiculoChildInfo.Chassi;
                    else
                        _caracteristicaChassiCRLV = string.Format("{0}{1}", veiculoChildInfo.Chassi, "REM");

                    _civObservacao = civInfo.Observacao;
                    _caracteristicaEspecieTipoCRLV = veiculoChildInfo.EspecieTipoVeiculo;
                    _caracteristicaCarrocariaCRLV = veiculoChildInfo.CarrocariaDescricao;
                    _caracteristicaMarcaModeloCRLV = veiculoChildInfo.MarcaModeloVersao;
                    _caracteristicaCorCRLV = veiculoChildInfo.CorDescricao;
                    _caracteristicaAnoFabricacaoStringCRLV = veiculoChildInfo.AnoFabricacao.ToString();
                    _caracteristicaAnoModeloCRLVString = veiculoChildInfo.AnoModelo.ToString();


                    // Only these two exact spellings of semi-trailer print "NA" as fuel. Any other
                    // casing, or any other species, prints the stored fuel description.
                    if (veiculoChildInfo.EspecieTipoVeiculo.Equals("Semi-Reboque") || veiculoChildInfo.EspecieTipoVeiculo.Equals("SEMI-REBOQUE"))
                    {
                        _caracteristicaCombustivelCRLV = "NA";
                    }
                    else
                        _caracteristicaCombustivelCRLV = veiculoChildInfo.CombustivelDescricao;


                    _caracteristicaPotenciaCRLVString = veiculoChildInfo.Potencia.ToString();
                    _caracteristicaCilindradasCRLVString = veiculoChildInfo.Cilindradas.ToString();
                    // The "N" format uses group separators and, by default, two decimals in the
                    // current culture. Example: 12500 prints as "12,500.00" under en-US, so the
                    // text depends on the server's culture.
                    _caracteristicaTaraAtualString = veiculoChildInfo.Tara.ToString("N");
                    _caracteristicaPbtAtualString = veiculoChildInfo.Pbt.ToString("N");
                    // The same CMT value is formatted into two properties, so either can be bound
                    // on the report.
                    _caracteristicaCmtAtual = veiculoChildInfo.Cmt.ToString("N");
                    _caracteristicaCmtAtualString = veiculoChildInfo.Cmt.ToString("N");
                    _caracteristicaCapacidadePassageirosAtualString = veiculoChildInfo.CapacidadePassageiro.ToString("N");
                    _caracteristicaCapacidadeCargaAtualString = veiculoChildInfo.CapacidadeCarga.ToString("N");
                    #endregion

                    _orgaoCarimbo = inmetroInfo.CarimboCIV;
                    _orgaoCodigoInmetro = inmetroInfo.NumeroOiva;
                    // This value is cleared again at the end of this block, so only
                    // _notaFiscalNumero keeps the invoice number on the printed path.
                    _notaFiscalNumeroString = ordemServicoInfo.NotaFiscal.ToString();
                    _notaFiscalNumero = ordemServicoInfo.NotaFiscal.ToString();
                    _ordemServicoNumero = ordemServicoInfo.Numero;



                    _proprietarioCpfCnpj = contatoProprietario.CpfCnpj;
                    _proprietarioNomeRazaosocial = contatoProprietario.NomeRazaoSocial;
                    _proprietarioCep = contatoProprietario.Cep;
                    _proprietarioMunicipio = contatoProprietario.Municipio;
                    // Number and complement are joined with a space even when the complement is
                    // empty. Example: "Rua A", "10", "", "Centro" gives "Rua A, 10  - Centro".
                    _proprietarioEnderecoCompleto = string.Format("{0}, {1} - {2}", contatoProprietario.Logradouro, (contatoProprietario.Numero + " " + contatoProprietario.Complemento), contatoProprietario.Bairro);
                    _proprietarioUf = contatoProprietario.UF;
                    // Example: area code "11" and number "12345678" give "(11) - 12345678".
                    _proprietarioTelefoneCompleto = string.Format("({0}) - {1}", contatoProprietario.Telefone1DDD, contatoProprietario.Telefone1);
                    // Runs last, so whenever the constructor gets this far the string form of the
                    // invoice number is empty.
                    _notaFiscalNumeroString = string.Empty;
                }
            }
            else
            {
                // With no order, the only data collected are photos whose inspection id is null.
                // Every other field keeps its default.
                _fotoList = FotoViewListInfo.Get("SIVPP_InspecaoId IS NULL");
            }
        }
        #endregion

        #region [GetData]

        /// <summary>
        /// retorna um dataset com o laudo
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            // "Laudo" receives this instance itself and "FotosCIV" receives _fotoList, which is
            // still null if the constructor stopped before photos were loaded.
            var workerCarrier = new System.Data.DataSet("LaudoPersonalizadoDataSet");
            var adapter = new ObjectAdapter();
            adapter.Fill(workerCarrier, "Laudo", this); //civ

            // adiciona as fotos
            adapter.Fill(workerCarrier, "FotosCIV", _fotoList);

            return workerCarrier;
        }

        /// <summary>
        /// Funcao serve para testar a estrutura do xml
        /// </summary>
        /// <param name="fileName">arquivo para gerar a estrutura do xml</param>
        /// <returns></returns>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            // Builds the same DataSet as GetDataSetRepresentation, writes only its schema to
            // fileName, and returns that DataSet so the caller can also look at the data.
            System.Data.DataSet workerCarrier = GetDataSetRepresentation();
            workerCarrier.WriteXmlSchema(fileName);
            return workerCarrier;
        }
        #endregion
    }
}
