/*
 * Builds a read-only report of inspection service orders and their nonconformities for a date
 * range and report type, then exposes the totals and lists as a DataSet for report rendering. The
 * private constructor does all the work: it resolves the unit name, queries one or both view
 * sources with a filter fragment chosen from the report type, and walks each row to fill shared
 * counters, per-type and per-vehicle-type totalizer lists, and per-inspector tallies. Both source
 * walks write into the same fields, so a type that runs both walks gets combined totals. Sorting
 * and the final ratio pass run only after every row has been counted, because they read the
 * finished counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Csla;
using SIV.Library;
using SIV.Library.Parametros;
using SIV.Library.Servicos;
using SIVPP.Library.Listas;
using OtimizaCsla.Data;
using SIVRelatorios.Library.Views.OrdensServicoNaoConformidade;
using SIVRelatorios.Library.Enums;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.OrdensServicoNaoConformidade
{
    [Serializable()]
    public class OrdemServicoNaoConformidade : ReadOnlyBase<OrdemServicoNaoConformidade>
    {
        #region Business Properties and Methods

        /// <summary>
        /// Defaults to the earliest possible date; the constructor always overwrites it with the
        /// requested start date.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        private String _dataInicialString = String.Empty;
        public String DataInicialString
        {
            // Formats from the date field, not from the string field above, so the text always
            // matches the current DataInicial, e.g. 5 March 2024 gives "05/03/2024".
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Defaults to the latest possible date; the constructor always overwrites it with the
        /// requested end date.
        /// </summary>
        private DateTime _dataFinal = DateTime.MaxValue;
        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        private String _dataFinalString = String.Empty;
        public String DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Counts distinct service rows: one per order number plus service or portaria key,
        /// incremented only when that pair is first seen in _itensServicos.
        /// </summary>
        private int _totalServicos = 0;
        /// <summary>
        /// Backed by _totalNaoConformidades, which is declared further down and counts each
        /// rejected order once.
        /// </summary>
        public int TotalNaoConformidades
        {
            get
            {
                return _totalNaoConformidades;
            }
            set
            {
                _totalNaoConformidades = value;
            }

        }
        public int TotalServicos
        {
            get
            {
                return _totalServicos;
            }
            set
            {
                _totalServicos = value;
            }

        }

        private string _nomeItl = string.Empty;
        public string NomeItl
        {
            get { return _nomeItl;}
            set{ _nomeItl = value; }
        }

        /// <summary>
        /// Incremented once per order first recorded as nonconforming; it is the numerator of
        /// Porcentagem and the denominator of PercentualReinspecoes.
        /// </summary>
        private int _totalNaoConformidades = 0;
        /// <summary>
        /// Running number given to each nonconforming item; it is pre-incremented, so the first
        /// rejected item gets 1.
        /// </summary>
        private int _sequencial = 0;

        /// <summary>
        /// Sum of every inspector's Percentual, accumulated in CalcularTotalizadores.
        /// </summary>
        private decimal _percentualNaoCoformidadesPorInspetor = 0.0M;
        /// <summary>
        /// Share of nonconformities over services, as a fraction (0.25 means 25%); it stays 0 when
        /// there are no services.
        /// </summary>
        private decimal _porcentagem = 0;
        public string Porcentagem
        {
            // The "P" format multiplies by 100 and uses the current culture, so 0.25 prints as
            // about "25.00 %".
            get { return _porcentagem.ToString("P"); }
        }

        public decimal PercentualTotalPorInspetor
        { 
            get { return _percentualNaoCoformidadesPorInspetor; }
        }

        public string PercentualNaoCoformidadesPorInspetorString
        {
            get { return _percentualNaoCoformidadesPorInspetor.ToString("P"); }
        }

        /// <summary>
        /// Totalizer keyed by service type alone (type plus portaria, laudo or project); exposed
        /// through TotalizadorTipoCsvLaudoProjeto.
        /// </summary>
        private TotalizadorTipoCSVLaudoProjetoList _totalizadorTipoCsvLaudoProjetoList = TotalizadorTipoCSVLaudoProjetoList.NewTotalizadorTipoCSVLaudoProjetoList();
        [System.Xml.Serialization.XmlIgnore]
        public TotalizadorTipoCSVLaudoProjetoList TotalizadorTipoVeiculo
        {
            // Returns the list keyed by vehicle type plus service type, which is the field
            // declared just below.
            get { return _totalizadorTipoCsvLaudoProjetoTipoVeiculoList; }
        }

        /// <summary>
        /// Totalizer keyed by vehicle type prefixed to the service-type key, so one service type
        /// splits into one entry per vehicle type.
        /// </summary>
        private TotalizadorTipoCSVLaudoProjetoList _totalizadorTipoCsvLaudoProjetoTipoVeiculoList = TotalizadorTipoCSVLaudoProjetoList.NewTotalizadorTipoCSVLaudoProjetoList();
        [System.Xml.Serialization.XmlIgnore]
        public TotalizadorTipoCSVLaudoProjetoList TotalizadorTipoCsvLaudoProjeto
        {
            get { return _totalizadorTipoCsvLaudoProjetoList; }
        }

        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get
            {
                return _tipoRelatorio;
            }
            set
            {
                _tipoRelatorio = value;
            }
        }

        /// <summary>
        /// Orders counted as nonconforming, each carrying its _sequencial number; the walks also
        /// use it to avoid counting the same rejected order twice.
        /// </summary>
        private List<ItensOrdemServicoNaoConformidade> _itensServicosNaoConformes = new List<ItensOrdemServicoNaoConformidade>();
        [System.Xml.Serialization.XmlIgnore]
        public List<ItensOrdemServicoNaoConformidade> ItensServico
        {
            get { return _itensServicosNaoConformes; }
            set { _itensServicosNaoConformes = value; }
        }

        /// <summary>
        /// Every distinct service row seen so far; it serves only as the duplicate check that keeps
        /// _totalServicos and each Quantidade from counting the same order twice.
        /// </summary>
        private List<ItensOrdemServicoNaoConformidade> _itensServicos = new List<ItensOrdemServicoNaoConformidade>();

        /// <summary>
        /// Uses the service total as the object's identity value, so two reports with the same
        /// total count share an id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _totalServicos;
        }

        /// <summary>
        /// Rows read from the first view source; it is set only when the report type selects that
        /// source, otherwise it stays null.
        /// </summary>
        private OrdemServicoNaoConformidadeSivWinViewList _servicosNaoConformidadesSivWinItens;
        [System.Xml.Serialization.XmlIgnore]
        public OrdemServicoNaoConformidadeSivWinViewList ServicosNaoConformidadesItens
        {
            get { return _servicosNaoConformidadesSivWinItens; }
        }

        /// <summary>
        /// Per-inspector tallies, filled through CalcularTotalizadorPorInspetor and finished in
        /// CalcularTotalizadores.
        /// </summary>
        private TotalizadorOSNaoConformidadePorInspetorList _totalizadorOSNaoConformidadePorInspetorList = TotalizadorOSNaoConformidadePorInspetorList.NewTotalizadorNaoConformidadePorInspetorList();
        [System.Xml.Serialization.XmlIgnore]
        public TotalizadorOSNaoConformidadePorInspetorList TotalizadorOsNaoConformidadePorInspetor
        {
            get
            {
                return _totalizadorOSNaoConformidadePorInspetorList;
            }
        }

        /// <summary>
        /// Rows read from the second view source; it is set only when integration is enabled and
        /// the report type selects that source.
        /// </summary>
        private OrdemServicoNaoConformidadeSIVPPViewList _servicosNaoConformidadesSIVPPItens;

        /// <summary>
        /// Counts rows whose vehicle situation and inspection status are both approved, or, in the
        /// second source, whose Aprovado flag is true.
        /// </summary>
        private int _totalAprovados = 0;
        public int TotalAprovados
        {
            get { return _totalAprovados; } 
            set
            {
                _totalAprovados = value;
            }
        }

        /// <summary>
        /// Counts rejected orders that also have an approved row for the same order, which the
        /// walks treat as a reinspection.
        /// </summary>
        private int _totalReinspecoes = 0;
        public int TotalReinspecoes
        {
            get 
            { 
                return _totalReinspecoes; 
            } 
            set
            {
                _totalReinspecoes = value; 
            }
        }

        /// <summary>
        /// Reinspections over nonconformities as a fraction; for example 2 reinspections out of 5
        /// rejections gives 0.4, shown as about "40.00 %".
        /// </summary>
        private decimal _percentualReinspecoes = 0;
        public string PercentualReinspecoes
        {
            get 
            {
                return _percentualReinspecoes.ToString("P"); 
            }          
        }

        #endregion

        #region Authorization Rules

        public static bool CanGetObject()
        {
            // Asks the current application user whether it holds the "NaoConfGet" role; the
            // factory below does not call this check itself.
            return ApplicationContext.User.IsInRole("NaoConfGet");
        }

        #endregion

        #region Factory

        /// <summary>
        /// Builds and fully computes the report in one call; there is no separate fetch step after
        /// construction.
        /// </summary>
        public static OrdemServicoNaoConformidade GetServicosNaoConformidades(DateTime dataInicial,
                                                                            DateTime dataFinal,EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return new OrdemServicoNaoConformidade(dataInicial,dataFinal, tipoRelatorio);
        }

        private OrdemServicoNaoConformidade(DateTime dataInicial,
            DateTime dataFinal,EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _tipoRelatorio = tipoRelatorio;

            // Looks up the organizational unit configured in the operational parameters and keeps
            // its corporate name for the report header.
            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional itl =
               PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);

            _nomeItl = itl.NomeRazaoSocial;

            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC)   ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV) )
            {
                string sqlTipoServico = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);
                // Passes the day after the final date as the upper bound: a final date of 31/03 is
                // sent as 01/04. The filter fragment chosen above is passed along with it.
                _servicosNaoConformidadesSivWinItens =
                 OrdemServicoNaoConformidadeSivWinViewList.GetPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1),sqlTipoServico);

                ManipularItensServicoNaoConformidadeSivWin();
            }

            // Selects the types that read the second view source; CI, CVC, CPSV, Denatran, SISCSV
            // and LaudoOnline never reach it.
            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS)||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral))
            {
                // Without integration, the second source is skipped entirely and the report holds
                // only first-source data.
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string sqlTipoServico = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);
                    _servicosNaoConformidadesSIVPPItens =
                        OrdemServicoNaoConformidadeSIVPPViewList.GetPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoServico);
                    ManipularItensServicoNaoConformidadeSIVPP();
                }
            }

            // Orders entries by PercentualDecimal from highest to lowest; swapping the two
            // arguments in CompareTo is what makes the order descending.
            _totalizadorTipoCsvLaudoProjetoList.Sort(delegate(TotalizadorTipoCSVLaudoProjetoChild itemTipoCsv, TotalizadorTipoCSVLaudoProjetoChild itemTipoCsv2)
                                                     { return itemTipoCsv2.PercentualDecimal.CompareTo(itemTipoCsv.PercentualDecimal); });

            _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.Sort(delegate(TotalizadorTipoCSVLaudoProjetoChild itemTipoCsv, TotalizadorTipoCSVLaudoProjetoChild itemTipoCsv2)
                                                     { return itemTipoCsv2.PercentualDecimal.CompareTo(itemTipoCsv.PercentualDecimal); });

            // Must run last, after both walks and the sorts, because it divides and sums the
            // counts they produced.
            CalcularTotalizadores();




        }


       
        /// <summary>
        /// Walks the first source's rows and turns each counted row into service, rejection,
        /// reinspection and approval counts. It adds to the two totalizer lists through keys built
        /// from the row's service type and also feeds the per-inspector tallies.
        /// </summary>
        private void ManipularItensServicoNaoConformidadeSivWin()
        {
            foreach (OrdemServicoNaoConformidadeSivWinViewChild servicoItem in _servicosNaoConformidadesSivWinItens)
            {
                // Rows still pending their first reinspection are left out of every count.
                if (!servicoItem.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.PendentePrimeiraReinspecao))
                {
                    // Only rows whose inspection ended approved, rejected or rejected-standalone
                    // are counted; any other status leaves the row uncounted.
                    if (servicoItem.StatusInspecao == StatusInspecao.Aprovado
                        || servicoItem.StatusInspecao == StatusInspecao.Reprovado
                        || servicoItem.StatusInspecao == StatusInspecao.ReprovadoAvulso)
                    {
                        TotalizadorTipoCSVLaudoProjetoChild itemTCsv = null;
                        TotalizadorTipoCSVLaudoProjetoChild itemTCsvTipoVeiculo = null;
                       

                        #region SIVPNP
                        if (servicoItem.TipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran))
                        {
                            // For Denatran rows the key is "name - portaria" with trailing spaces
                            // removed; with name A and portaria B the key is "A - B", and the
                            // vehicle key is "vehicle - A - B".
                            String tipoCsvNome = servicoItem.TipoCsvNome as String;
                            String tipoCsv = string.Format("{0} - {1}", tipoCsvNome, servicoItem.PortariaInmetro);
                            tipoCsv = tipoCsv.TrimEnd();
                            
                            string chaveBusca = string.Format("{0} - {1}", servicoItem.TipoVeiculo, tipoCsv);
                            chaveBusca = chaveBusca.TrimEnd();

                            // Portaria "NI" is excluded from the GNV split; for other portarias a
                            // "GNV - INICIAL OU RETIRADA" name is mapped through SepararGNV into
                            // the local name only, after the keys above are already built.
                            if (!servicoItem.PortariaInmetro.Equals("NI"))
                            {
                                if (servicoItem.TipoCsvNome.Equals("GNV - INICIAL OU RETIRADA"))
                                {
                                    tipoCsvNome = SepararGNV(servicoItem.PortariaId, servicoItem.TipoCsvNome);
                                }
                            }

                            // Get-or-create: the lookup returns null for a key not seen yet, and a
                            // fresh entry with zero quantity is then added, so each key exists
                            // exactly once in each list.
                            itemTCsv = _totalizadorTipoCsvLaudoProjetoList.GetBy(tipoCsv);
                            itemTCsvTipoVeiculo = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.GetBy(chaveBusca);

                            if (itemTCsv == null)
                            {
                                itemTCsv = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(tipoCsv, 0);
                                _totalizadorTipoCsvLaudoProjetoList.Add(itemTCsv);
                            }

                            if (itemTCsvTipoVeiculo == null)
                            {
                                itemTCsvTipoVeiculo = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(chaveBusca, 0);
                                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.Add(itemTCsvTipoVeiculo);
                            }
                        }
                         #endregion   

                        #region SISCSV
                        else if (servicoItem.TipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV))
                        {
                            String tipoCsvNome = servicoItem.TipoCsvNome as String;
                            // SISCSV keys carry a "(SISCSV)" suffix, so they never merge with
                            // Denatran entries that share the same name and portaria.
                            String tipoCsv = string.Format("{0} - {1}(SISCSV)", tipoCsvNome, servicoItem.PortariaInmetro);
                            tipoCsv = tipoCsv.TrimEnd();

                            // The check runs on an upper-cased copy, but Replace is
                            // case-sensitive, so only a key that literally contains "NORMAL" is
                            // renamed: portaria 49/2010 becomes INCLUSÃO and 30/2004 becomes
                            // MODIFICAÇÃO.
                            if (tipoCsv.ToUpper().Contains("NORMAL - 49/2010"))
                            {
                                tipoCsv = tipoCsv.Replace("NORMAL", "INCLUSÃO");
                            }
                            else if (tipoCsv.ToUpper().Contains("NORMAL - 30/2004"))
                            {
                                tipoCsv = tipoCsv.Replace("NORMAL", "MODIFICAÇÃO");
                            }

                            string chaveBusca = string.Format("{0} - {1}(SISCSV)", servicoItem.TipoVeiculo, tipoCsv);
                            chaveBusca = chaveBusca.TrimEnd();

                            if (!servicoItem.PortariaInmetro.Equals("NI"))
                            {
                                if (servicoItem.TipoCsvNome.Equals("GNV - INICIAL OU RETIRADA"))
                                {
                                    tipoCsvNome = SepararGNV(servicoItem.PortariaId, servicoItem.TipoCsvNome);
                                }
                            }

                            itemTCsv = _totalizadorTipoCsvLaudoProjetoList.GetBy(tipoCsv);
                            itemTCsvTipoVeiculo = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.GetBy(chaveBusca);

                            if (itemTCsv == null)
                            {
                                itemTCsv = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(tipoCsv, 0);
                                _totalizadorTipoCsvLaudoProjetoList.Add(itemTCsv);
                            }

                            if (itemTCsvTipoVeiculo == null)
                            {
                                itemTCsvTipoVeiculo = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(chaveBusca, 0);
                                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.Add(itemTCsvTipoVeiculo);
                            }
                        }
                        #endregion

                        #region LaudoGeral
                        else if (servicoItem.TipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral))
                        {
                            // General laudo rows are keyed by laudo type name and subgroup,
                            // without trimming.
                            String tipoCsv = string.Format("{0} - {1}", servicoItem.TipoLaudoNome, servicoItem.SubGrupo);
                            
                            string chaveBusca = string.Format("{0} - {1}", servicoItem.TipoVeiculo, tipoCsv);

                            itemTCsv = _totalizadorTipoCsvLaudoProjetoList.GetBy(tipoCsv);
                            itemTCsvTipoVeiculo = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.GetBy(chaveBusca);

                            if (itemTCsv == null)
                            {
                                itemTCsv = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(tipoCsv, 0);
                                _totalizadorTipoCsvLaudoProjetoList.Add(itemTCsv);
                            }

                            if (itemTCsvTipoVeiculo == null)
                            {
                                itemTCsvTipoVeiculo = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(chaveBusca, 0);
                                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.Add(itemTCsvTipoVeiculo);
                            }
                        }
                        #endregion

                        #region LaudoOnline
                        else if (servicoItem.TipoServico.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline))
                        {
                            // Online laudo rows are keyed by project identification and project
                            // name.
                            String tipoCsv = string.Format("{0} - {1}", servicoItem.ProjetoSisLitIdentificacao, servicoItem.NomeProjeto);

                            string chaveBusca = string.Format("{0} - {1}", servicoItem.TipoVeiculo, tipoCsv);

                            itemTCsv = _totalizadorTipoCsvLaudoProjetoList.GetBy(tipoCsv);
                            itemTCsvTipoVeiculo = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.GetBy(chaveBusca);

                            if (itemTCsv == null)
                            {
                                itemTCsv = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(tipoCsv, 0);
                                _totalizadorTipoCsvLaudoProjetoList.Add(itemTCsv);
                            }

                            if (itemTCsvTipoVeiculo == null)
                            {
                                itemTCsvTipoVeiculo = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(chaveBusca, 0);
                                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.Add(itemTCsvTipoVeiculo);
                            }
                        }
                        #endregion

                        #region Muda regra para demanda 2011/540
                        // Counts a service only the first time its order number and service key
                        // pair appears, so repeated inspection rows for one order add 1 to the
                        // totals, not one per row.
                        if (!_itensServicos.Any(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                            && item.TipoCsvTipoLaudoProjetoTipoServico.Equals(servicoItem.TipoCsvTipoLaudoProjetoTipoServico)))
                        {
                            ItensOrdemServicoNaoConformidade itE = new ItensOrdemServicoNaoConformidade(servicoItem, 0);
                            _itensServicos.Add(itE);
                            _totalServicos++;
                            itemTCsv.Quantidade++;
                            itemTCsvTipoVeiculo.Quantidade++;

                            // Credits the inspector from the first row of the same order and key
                            // whose vehicle situation is approved or rejected; if there is no such
                            // row, no inspector is credited for this service.
                            OrdemServicoNaoConformidadeSivWinViewChild itemInspecao = _servicosNaoConformidadesSivWinItens.
                            FirstOrDefault(inspecaoItem => inspecaoItem.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                                && inspecaoItem.TipoCsvTipoLaudoProjetoTipoServico.Equals(servicoItem.TipoCsvTipoLaudoProjetoTipoServico)
                                && (inspecaoItem.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.Aprovado) ||
                                   inspecaoItem.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.Reprovado)));
                            if (itemInspecao != null)
                            {
                                CalcularTotalizadorPorInspetor(itemInspecao.Inspetor, false);
                            }
                        }
                        #endregion


                        #region cálculo das ordens de serviço reprovadas
                        // A row counts as rejected when either its vehicle situation or its
                        // inspection status says rejected. The else-if below only counts approvals
                        // for rows that were not rejected.
                        if (servicoItem.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.Reprovado) || servicoItem.StatusInspecao == StatusInspecao.Reprovado)
                        {
                            // The rejection check here matches on order number alone, so an order
                            // with several rejected service types is recorded only once as
                            // nonconforming.
                            if (_itensServicosNaoConformes.Any(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)))
                            {
                                // Skips the rest of this row, including the percent refresh at the
                                // end, once the order is already listed as nonconforming.
                                continue;
                            }

                            ItensOrdemServicoNaoConformidade itOsNc = new ItensOrdemServicoNaoConformidade(servicoItem, ++_sequencial);
                            _itensServicosNaoConformes.Add(itOsNc);
                          
                            _totalNaoConformidades++;
                            itemTCsv.QuantidadeReprovadas++;
                            itemTCsvTipoVeiculo.QuantidadeReprovadas++;
                            CalcularTotalizadorPorInspetor(servicoItem.Inspetor, true);

                            // A rejected order that also has any row with approved status, in any
                            // position of the list, counts as one reinspection.
                            if (_servicosNaoConformidadesSivWinItens.Any(inspecaoItem => inspecaoItem.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                                                                                            && inspecaoItem.StatusInspecao == StatusInspecao.Aprovado))
                            {
                                itemTCsv.QuantidadeReinspecoes++;
                                itemTCsvTipoVeiculo.QuantidadeReinspecoes++;
                                _totalReinspecoes++;
                            }
                        }
                        #endregion


                        #region calcula veiculos aprovados
                        else if (servicoItem.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.Aprovado) && servicoItem.StatusInspecao == StatusInspecao.Aprovado)
                        {
                            _totalAprovados++;
                            itemTCsv.QuantidadeAprovadas++;
                            itemTCsvTipoVeiculo.QuantidadeAprovadas++;
                        }
                        #endregion
                        // Recomputes each entry's percentages after every change so they reflect
                        // the counts so far; the final values come from the last row that touched
                        // the entry.
                        itemTCsv.SetPercentual();
                        itemTCsvTipoVeiculo.SetPercentual();
                    }
                }
            }
        }
        
        /// <summary>
        /// Walks the second source's rows with the same counting scheme as the first walk, but
        /// builds keys from TipoServico and PortariaInmetro and uses the nullable Aprovado flag to
        /// decide rejection and approval.
        /// </summary>
        private void ManipularItensServicoNaoConformidadeSIVPP()
        {
            foreach (OrdemServicoNaoConformidadeSIVPPViewChild servicoItem in _servicosNaoConformidadesSIVPPItens)
            {
                // Service key is "type - portaria"; with type CIV and portaria P it is "CIV - P".
                string tipoCsv = string.Format("{0} - {1}", servicoItem.TipoServico, servicoItem.PortariaInmetro);
                string chaveBusca1 = string.Empty;
                // The vehicle key gets the vehicle prefix only when a vehicle type is present and
                // is not "-"; otherwise it equals the service key, so both lists hold the same
                // name.
                if (!string.IsNullOrEmpty(servicoItem.TipoVeiculo) && !servicoItem.TipoVeiculo.Equals("-"))
                {
                    chaveBusca1 = string.Format("{0} - {1}", servicoItem.TipoVeiculo, tipoCsv);
                }
                else
                {
                    chaveBusca1 = tipoCsv;
                }

                TotalizadorTipoCSVLaudoProjetoChild itemTCsv = null;
                TotalizadorTipoCSVLaudoProjetoChild itemTCsvTipoVeiculo = null;
                

                itemTCsv = _totalizadorTipoCsvLaudoProjetoList.GetBy(tipoCsv);
                itemTCsvTipoVeiculo = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.GetBy(chaveBusca1);

                if (itemTCsv == null)
                {
                    itemTCsv = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(tipoCsv, 0);
                    _totalizadorTipoCsvLaudoProjetoList.Add(itemTCsv);
                }

                if (itemTCsvTipoVeiculo == null)
                {
                    itemTCsvTipoVeiculo = TotalizadorTipoCSVLaudoProjetoChild.NewTotalizadorTipoCSvChild(chaveBusca1, 0);
                    _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.Add(itemTCsvTipoVeiculo);
                }


               
                // Counts a service once per order number and portaria, matching the portaria
                // against the stored item's combined key field.
                if (!_itensServicos.Any(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                            && item.PortariaSubGrupoNomeProjetoTipoServico.Equals(servicoItem.PortariaInmetro)))
                {
                    ItensOrdemServicoNaoConformidade itE = new ItensOrdemServicoNaoConformidade(servicoItem, 0);
                    _itensServicos.Add(itE);
                    _totalServicos++;
                    itemTCsv.Quantidade++;
                    itemTCsvTipoVeiculo.Quantidade++;



                    OrdemServicoNaoConformidadeSIVPPViewChild itemInspecao = _servicosNaoConformidadesSIVPPItens.FirstOrDefault(inspecaoItem => inspecaoItem.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                        && inspecaoItem.TipoServico.Equals(servicoItem.TipoServico)
                        && (servicoItem.InspecaoSituacao == SituacaoInspecaoEnum.Aprovado));
                    if (itemInspecao != null)
                    {
                        string inspetor = string.Empty;
                        // Picks the inspector field that matches the service type; any type other
                        // than Descontaminacao, CIV or CIPP is tallied under the name "-".
                        switch (itemInspecao.TipoServico)
                        {
                            case "Descontaminacao":
                                inspetor = itemInspecao.InspetorDescontaminacao;
                                break;
                            case "CIV":
                                inspetor = itemInspecao.InspetorCiv;
                                break;
                            case "CIPP":
                                inspetor = itemInspecao.InspetorCipp;
                                break;
                            default:
                                inspetor = "-";
                                break;
                        }
                        CalcularTotalizadorPorInspetor(inspetor, false);

                    }
                }

                // A null Aprovado means the row is neither rejected nor approved here, although it
                // may already have been counted as a service above.
                if (servicoItem.Aprovado.HasValue)
                {
                    // Rejected means the flag is false while the inspection situation is approved
                    // and a service type is present.
                    if (servicoItem.Aprovado.Value == false && !string.IsNullOrEmpty(servicoItem.TipoServico) && servicoItem.InspecaoSituacao == SituacaoInspecaoEnum.Aprovado)
                    {


                        // Unlike the first walk, the rejection check here matches on order number
                        // and portaria, so one order can be nonconforming once per portaria.
                        if (_itensServicosNaoConformes.Any(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)                          
                            && item.PortariaSubGrupoNomeProjetoTipoServico.Equals(servicoItem.PortariaInmetro)))
                        {
                            // Skips this row, including the percent refresh below, when the order
                            // and portaria pair is already recorded.
                            continue;
                        }
                        ItensOrdemServicoNaoConformidade itOsNc = new ItensOrdemServicoNaoConformidade(servicoItem, ++_sequencial);
                        _itensServicosNaoConformes.Add(itOsNc);
                        CalcularTotalizadorPorInspetor(itOsNc.Inspetor, true);

                        _totalNaoConformidades++;
                        itemTCsv.QuantidadeReprovadas++;
                        itemTCsvTipoVeiculo.QuantidadeReprovadas++;




                        // Counts a reinspection when the same order and service type also has a
                        // row with approved situation and an Aprovado flag of true.
                        OrdemServicoNaoConformidadeSIVPPViewChild itemInspecao = _servicosNaoConformidadesSIVPPItens.
                           FirstOrDefault(inspecaoItem => (inspecaoItem.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                                                                                            && inspecaoItem.InspecaoSituacao == SituacaoInspecaoEnum.Aprovado &&
                                                                                            inspecaoItem.Aprovado == true && inspecaoItem.TipoServico == servicoItem.TipoServico));

                        if (itemInspecao != null)
                        {
                            itemTCsv.QuantidadeReinspecoes++;
                            itemTCsvTipoVeiculo.QuantidadeReinspecoes++;
                            _totalReinspecoes++;
                        }
                    }
                }
                if (servicoItem.Aprovado.HasValue)
                {
                    // Approval needs a true flag, an approved situation and a non-empty service
                    // type.
                    if (servicoItem.Aprovado.Value == true && servicoItem.InspecaoSituacao == SituacaoInspecaoEnum.Aprovado && !string.IsNullOrEmpty(servicoItem.TipoServico))
                    {
                        _totalAprovados++;
                        itemTCsv.QuantidadeAprovadas++;
                        itemTCsvTipoVeiculo.QuantidadeAprovadas++;
                    }
                }
                itemTCsv.SetPercentual();
                itemTCsvTipoVeiculo.SetPercentual();

            }
        }

        /// <summary>
        /// Get-or-create on the inspector name, then adds 1 to the rejected count when reprovado is
        /// true, otherwise to the plain quantity. A null or "-" name is tallied like any other
        /// name.
        /// </summary>
        private void CalcularTotalizadorPorInspetor(string nomeInspetor, bool reprovado)
        {
            TotalizadorOSNaoConformidadePorInspetorChild itemTot = null;

            itemTot = _totalizadorOSNaoConformidadePorInspetorList.GetBy(nomeInspetor);

            if (itemTot == null)
            {
                itemTot = TotalizadorOSNaoConformidadePorInspetorChild.NewTotalizadorNaoConformidadePorInspetorChild(nomeInspetor, 0);
                _totalizadorOSNaoConformidadePorInspetorList.Add(itemTot);
            }

            if (reprovado)
            {
                itemTot.QuantidadeReprovadas = itemTot.QuantidadeReprovadas + 1;
            }
            else
            {
                itemTot.Quantidade = itemTot.Quantidade + 1;
            }
        }

        /// <summary>
        /// Finishes the report: it computes the two overall ratios and then adds each entry's
        /// counts into the list-level totals. The totals accumulate onto whatever the lists already
        /// hold, so a second call would double them; the constructor calls it once.
        /// </summary>
        private void CalcularTotalizadores()
        {
            // The zero guards leave the ratios at 0 instead of dividing by zero; with 20 services
            // and 5 nonconformities the ratio becomes 0.25.
            if (_totalServicos != 0)
            {
                _porcentagem = (Decimal)_totalNaoConformidades / (Decimal)_totalServicos;
            }

            if (_totalNaoConformidades != 0)
            {
                _percentualReinspecoes = (Decimal)_totalReinspecoes / (Decimal)_totalNaoConformidades;
            }

            foreach (TotalizadorOSNaoConformidadePorInspetorChild item in _totalizadorOSNaoConformidadePorInspetorList)
            {
                // The per-inspector percentage is set from its own Quantidade, and the results are
                // summed into the report-wide inspector percentage.
                item.SetPercentual(item.Quantidade);
                _percentualNaoCoformidadesPorInspetor = _percentualNaoCoformidadesPorInspetor + item.Percentual;
                _totalizadorOSNaoConformidadePorInspetorList.QuantidadeTotalAbertos = _totalizadorOSNaoConformidadePorInspetorList.QuantidadeTotalAbertos + item.Quantidade;
                _totalizadorOSNaoConformidadePorInspetorList.QuantidadeTotalReprovados = _totalizadorOSNaoConformidadePorInspetorList.QuantidadeTotalReprovados + item.QuantidadeReprovadas;
                _totalizadorOSNaoConformidadePorInspetorList.QuantidadeTotalReinspecoes = _totalizadorOSNaoConformidadePorInspetorList.QuantidadeTotalReinspecoes + item.QuantidadeReinspecoes;
            }

            // Sums the four counts of the service-type list into its list-level totals; the
            // vehicle-type list below repeats this for its own entries.
            foreach (TotalizadorTipoCSVLaudoProjetoChild item in _totalizadorTipoCsvLaudoProjetoList)
            {
                _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalAbertos = _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalAbertos + item.Quantidade;
                _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalReprovados = _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalReprovados + item.QuantidadeReprovadas;
                _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalAprovados = _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalAprovados + item.QuantidadeAprovadas;
                _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalReinspecoes = _totalizadorTipoCsvLaudoProjetoList.QuantidadeTotalReinspecoes + item.QuantidadeReinspecoes;
            }

            foreach (TotalizadorTipoCSVLaudoProjetoChild item in _totalizadorTipoCsvLaudoProjetoTipoVeiculoList)
            {
                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalAbertos = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalAbertos + item.Quantidade;
                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalReprovados = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalReprovados + item.QuantidadeReprovadas;
                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalAprovados = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalAprovados + item.QuantidadeAprovadas;
                _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalReinspecoes = _totalizadorTipoCsvLaudoProjetoTipoVeiculoList.QuantidadeTotalReinspecoes + item.QuantidadeReinspecoes;
            }

        }

        /// <summary>
        /// Maps portaria id 1 to "GNV RETIRADA" and any other id to "GNV INICIAL"; the incoming
        /// name is ignored.
        /// </summary>
        private static string SepararGNV(int portariaId, string tipoCsvNome)
        {
            if (portariaId == 1)
            {
                tipoCsvNome = "GNV RETIRADA";
            }
            else 
            {
                tipoCsvNome = "GNV INICIAL"; 
            }
            return tipoCsvNome;
        }
        
        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        { 
            string strSql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    {
                        strSql += " AND TipoServico = 'LG' ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    {
                        strSql += " AND TipoServico = 'LD'  ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    {
                        strSql += " AND TipoServico = 'SR'  ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    {
                        strSql += " AND TipoServico = 'LS'  ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    {
                        // Takes Denatran and SISCSV services but excludes ANTT and MERCOSUL on
                        // both sides, and also the periodic tipper type on the SISCSV side.
                        strSql += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                        break;
                    }
                   case EnumTipoRelatorioSivWinSIVPP.CI:
                    {
                          strSql += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                          break;
                    }
                   case EnumTipoRelatorioSivWinSIVPP.CVC:
                    {
                          // CVC and CPSV share the service code CD and differ only by certificate
                          // type.
                          strSql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                          break;
                    }

                   case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    {
                          strSql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                          break;
                    }
                default:
                    {
                         strSql +=" AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                         break;
                    } 
            }

            return strSql;
        }

        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string strSql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    {
                        strSql += " AND TipoServico = 'OUTROS' ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    {
                         // Inmetro on this source covers both CIV and CIPP.
                         strSql += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    {
                        strSql += " AND TipoServico = 'Descontaminacao' ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    {
                        strSql += " AND TipoServico = 'CIV' ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    {
                        strSql += " AND TipoServico = 'CIPP' ";
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    {
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    {
                        break;
                    }
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    {
                        break;
                    }
            }

            return strSql;
        }

        // Gera um dataset do objeto para passar pro Crystal Report
        public DataSet GetDataSetRepresentation()
        {
            // Fills five named tables from this object, the first source's rows, the two totalizer
            // lists and the nonconforming items. The second source's rows are not added as their
            // own table.
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();
            DataSet ds = new DataSet("ServicosNaoConformidadeDataSet");

            adapter.Fill(ds, "ServicosNaoConformidade", this);
            adapter.Fill(ds, "ServicosNaoConformidadesItens", this.ServicosNaoConformidadesItens);
            adapter.Fill(ds, "TotalizadorTipoCsvLaudoProjetoTipoVeiculo", this.TotalizadorTipoVeiculo);
            adapter.Fill(ds, "TotalizadorTipoCsvLaudoProjeto", this.TotalizadorTipoCsvLaudoProjeto);
            adapter.Fill(ds, "ListaServicos", this.ItensServico);

            return ds;
        }

        // Salva o dataset em um arquivo para poder usar no visual studio, e dar uma refrescada na fonte de dados do Crystal Report
        public DataSet SaveXmlSchema(string fileName)
        {
            // Deletes any existing file first, so the schema is always written fresh instead of
            // into an existing file.
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }

            // Builds the full DataSet just to derive its schema, then returns it so the caller can
            // use the data as well.
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }
        #endregion
    }
}
