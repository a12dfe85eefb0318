/*
 * Summarises the received payments of service orders over a date range and report type, and totals
 * them by payment method, portaria, indicação, issuing user and contratante. All the work runs in
 * the private constructor, which GetFechamentoCaixa calls. It reads the unit name, queries the
 * SivWin rows and, when RelatorioSIVParametros.PossuiIntegracaoSIVPP is set, the SIVPP rows, each
 * filtered by an SQL fragment chosen from the report type. Each source's rows are folded into its
 * own staging list of items and then merged into ItensFechamento, SivWin first. The totalizer pass
 * reads the SivWin items but the raw SIVPP rows, then sets percentages against each list's
 * accumulated ValorTotal and builds sorted views that GetDataSetRepresentation and the properties
 * expose.
 */
using System;
using System.Collections.Generic;
using PrincipalLibrary.DirectoryServices;
using System.Xml.Serialization;
using SIVPP.Library.DadosApoioFiscalizacao;
using System.ComponentModel;
using Csla;
using System.Data;
using System.Linq;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    [Serializable]
    public class FechamentoCaixaPorFormaPagamento : ReadOnlyBase<FechamentoCaixaPorFormaPagamento>
    {
        #region Constantes        
        /// <summary>
        /// Composite format used through string.Format on the decimal totals, so the *String
        /// properties render them as currency in the current thread culture, with the culture's
        /// symbol and its default two decimals.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";
        #endregion

        #region Membros

        private SortedBindingList<SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewChild> _sortedList;

        /// <summary>
        /// Defaults span the whole DateTime range, but the only constructor overwrites both with
        /// the factory's arguments before any query runs.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;

        /// <summary>
        /// Filled in the constructor with NomeRazaoSocial of the organisational unit whose id comes
        /// from ParametrosOperacionais.Instance.
        /// </summary>
        private string _nomeItl = string.Empty;
        /// <summary>
        /// Next sequence number handed to each new item. It starts at 1 and is shared by the SivWin
        /// and SIVPP passes, so SIVPP items continue the numbering after the SivWin ones. Items
        /// built with sequence 0 in the totalizer pass do not advance it.
        /// </summary>
        private int _sequencial = 1;

        /// <summary>
        /// Merged result exposed as ItensFechamento. The constructor appends the SivWin staging
        /// items and then the SIVPP ones, only after both sources have been folded.
        /// </summary>
        List<ItensFechamentoCaixaPorFormaPagamento> _itensFechamento = new List<ItensFechamentoCaixaPorFormaPagamento>();
        /// <summary>
        /// Staging list for items built from SIVPP rows. Rows of one service order collapse into it
        /// by order number, portaria text and payment method.
        /// </summary>
        List<ItensFechamentoCaixaPorFormaPagamento> _itensFechamentoSIVPP = new List<ItensFechamentoCaixaPorFormaPagamento>();
        /// <summary>
        /// Totalizer collections, looked up by key through GetBy and grown by the Calcular*
        /// helpers. Each keeps its own ValorTotal and ValorTotalBruto, which later become the base
        /// for its entries' percentages.
        /// </summary>
        TotalizadorPagamentoList _totalizadorPagamentoList = TotalizadorPagamentoList.NewTotalizadorPagamentoList();
        TotalizadorPortariaList _totalizadorPortariaList = TotalizadorPortariaList.NewTotalizadorPortariaList();
        TotalizadorIndicacaoList _totalizadorIndicacaoList = TotalizadorIndicacaoList.NewTotalizadorIndicacaoList();
        TotalizadorUsuarioList _totalizadorUsuarioList = TotalizadorUsuarioList.NewTotalizadorUsuarioList();
        TotalizadorContatoList _totalizadorContratanteList = TotalizadorContatoList.NewTotalizadorContatoList();
        /// <summary>
        /// Staging list for items built from SivWin rows. The SivWin totalizer pass reads this list
        /// rather than the raw rows, so it must be filled first.
        /// </summary>
        List<ItensFechamentoCaixaPorFormaPagamento> _itensFechamentoSivWin = new List<ItensFechamentoCaixaPorFormaPagamento>();

        /// <summary>
        /// Net and gross sums of the amounts folded into non-cancelled items. They are updated only
        /// inside the two Obter* methods, separately from the totalizer lists' own totals.
        /// </summary>
        private decimal _valorTotal = 0;
        private decimal _valorTotalBruto = 0;

        /// <summary>
        /// Counts of orders seen by the totalizer pass, split into kept and cancelled.
        /// CalcularTotalizadoresFormaPagamento decides when an item or row counts.
        /// </summary>
        private int _quantidadeOsFormaPagamento = 0;
        private int _quantidadeOsFormaPagamentoCanceladas = 0;
        /// <summary>
        /// Grand totals over the entries of each totalizer, added up once by
        /// CalcularPercentualTotalizadores; they stay 0 until then.
        /// </summary>
        private int _quantidadeTotalPorTipo = 0;
        private int _quantidadeTotalPorUsuario = 0;
        private int _quantidadeTotalPorContratante = 0;
        private int _quantidadeTotalPorIndicacao = 0;

        /// <summary>
        /// Sum of every portaria entry's ValorMedioServico, so it is a total of averages rather
        /// than one average over all services.
        /// </summary>
        private decimal _valorMedioTotalPorTipo;
        private decimal _percentualTotalPorTipo;
        private decimal _percentualTotalPorIndicacao;
        private decimal _percentualTotalPorUsuario;
        private decimal _percentualTotalPorContratante;

        int _quantidadeTotalPorFormaPagamento;
        decimal _percentualTotalPorFormaPagamento;
        EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;

        /// <summary>
        /// Holds the SivWin row list only. It stays null when the report type skips the SivWin
        /// query, as CIPP, CIV and Descontaminacao do.
        /// </summary>
        SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList _fechamentoCaixaItens;

        /// <summary>
        /// Sorted views built at the end of the constructor by OrdenarTotalizadores; each is null
        /// until then.
        /// </summary>
        SortedBindingList<TotalizadorPagamentoChild> _totalizadorPagamentoListOrdenada;
        SortedBindingList<TotalizadorContatoChild> _totalizadorContratanteListOrdenada;
        SortedBindingList<TotalizadorPortariaChild> _totalizadorPortariaListOrdenada;
        SortedBindingList<TotalizadorIndicacaoChild> _totalizadorIndicacaoListOrdenada;
        SortedBindingList<TotalizadorUsuarioChild> _totalizadorUsuarioListOrdenada;

        #endregion

        /// <summary>
        /// Retorna um objeto "SortedBindingList" para realizar o ordenamento da Coleção 
        /// Retorna NULL caso o ordenamento não esteja definido
        /// </summary>
        public SortedBindingList<SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewChild> SortedList
        {
            get
            {
                return _sortedList;
            }
        }
        /// <summary>
        /// Setting it only stores the field; the data was already queried with the constructor's
        /// argument and is not reloaded.
        /// </summary>
        public DateTime DataInical
        {
            get
            {
                return _dataInicial;
            }
            set
            {
                _dataInicial = value;
            }
        }

        /// <summary>
        /// Day-first text of the start date. The '/' in a custom format stands for the current
        /// culture's date separator, so the output can differ by culture.
        /// </summary>
        public string DataInicialString
        {
            get
            {
                return _dataInicial.ToString("dd/MM/yyyy");
            }
        }

        public DateTime DataFinal
        {
            get
            {
                return _dataFinal;
            }
            set
            {
                _dataFinal = value;
            }
        }

        /// <summary>
        /// Shows DataFinal as supplied, not the following day that the constructor sends to the
        /// views as the upper bound.
        /// </summary>
        public string DataFinalString
        {
            get
            {
                return _dataFinal.ToString("dd/MM/yyyy");
            }
        }

        public string NomeItl
        {
            get 
            {
                return _nomeItl;
            }
            set 
            {
                _nomeItl = value;
            }
        }

        /// <summary>
        /// Settable, but the constructor builds it by summing net receipts of non-cancelled items,
        /// and a value set later is not reconciled with the totalizer lists.
        /// </summary>
        public decimal ValorTotal
        {
            get
            {
                return _valorTotal;
            }
            set
            {
                _valorTotal = value;
            }
        }

        public string ValorTotalString
        {
            get
            {
                return string.Format(FORMATAR_MOEDA, _valorTotal);
            }
        }
       

        /// <summary>
        /// Gross counterpart of ValorTotal, accumulated alongside it from ValorBrutoRecebimento in
        /// both Obter* passes.
        /// </summary>
        public decimal ValorTotalBruto
        {
            get
            {
                return _valorTotalBruto;
            }
            set
            {
                _valorTotalBruto = value;
            }
        }

        public string ValorTotalBrutoString
        {
            get
            {
                return string.Format(FORMATAR_MOEDA, _valorTotalBruto);
            }
        }

        /// <summary>
        /// Incremented by CalcularTotalizadoresFormaPagamento. For SIVPP rows it grows once per
        /// distinct TipoServico plus portaria within an order, so it can exceed the number of
        /// orders.
        /// </summary>
        public int QuantidadeOsFormaPagamento
        {
            get
            {
                return _quantidadeOsFormaPagamento;
            }
            set
            {
                _quantidadeOsFormaPagamento = value;
            }
        }

        public int QuantidadeOsFormaPagamentoCanceladas
        {
            get
            {
                return _quantidadeOsFormaPagamentoCanceladas;
            }
            set
            {
                _quantidadeOsFormaPagamentoCanceladas = value;
            }
        }


        /// <summary>
        /// Sum of Quantidade over the portaria entries, set by CalcularPercentualTotalizadores
        /// after all entries exist.
        /// </summary>
        public int QuantidadeTotalPorTipo
        {
            get
            {
                return _quantidadeTotalPorTipo;
            }
            set
            {
                _quantidadeTotalPorTipo = value;
            }
        }

        public int QuantidadeTotalPorUsuario
        {
            get
            {
                return _quantidadeTotalPorUsuario;
            }
            set
            {
                _quantidadeTotalPorUsuario = value;
            }
        }

        public int QuantidadeTotalPorContratante
        {
            get
            {
                return _quantidadeTotalPorContratante;
            }
            set
            {
                _quantidadeTotalPorContratante = value;
            }
        }

        public decimal ValorMedioTotalPorTipo
        {
            get
            {
                return _valorMedioTotalPorTipo;
            }
        }

        public string ValorMedioTotalPorTipoString
        {
            get
            {
                return string.Format(FORMATAR_MOEDA, _valorMedioTotalPorTipo);
            }
        }

        public decimal PercentualTotalPorTipo
        {
            get
            {
                return _percentualTotalPorTipo;
            }
        }

        public decimal PercentualTotalPorUsuario
        {
            get
            {
                return _percentualTotalPorUsuario;
            }
        }

        public decimal PercentualTotalPorContratante
        {
            get
            {
                return _percentualTotalPorContratante;
            }
        }

        /// <summary>
        /// The "P" format multiplies by 100 and adds the culture's percent sign, so a stored 0.25
        /// renders as 25 with two decimals and the percent sign.
        /// </summary>
        public string PercentualTotalPorTipoString
        {
            get
            {
                return _percentualTotalPorTipo.ToString("P");
            }
        }

        public string PercentualTotalPorUsuarioString
        {
            get
            {
                return _percentualTotalPorUsuario.ToString("P");
            }
        }

        public string PercentualTotalPorContratanteString
        {
            get
            {
                return _percentualTotalPorContratante.ToString("P");
            }
        }

        /// <summary>
        /// Sum of Quantidade over payment entries. Every call site adds 1 per payment method of an
        /// order, so an order paid by two methods adds 2.
        /// </summary>
        public int QuantidadeTotalPorFormaPagamento
        {
            get
            {
                return _quantidadeTotalPorFormaPagamento;
            }
        }

        public decimal PercentualTotalPorFormaPagamento
        {
            get
            {
                return _percentualTotalPorFormaPagamento;
            }
        }

        public int QuantidadeTotalPorIndicacao
        {
            get
            {
                return _quantidadeTotalPorIndicacao;
            }
        }

        public decimal PercentualTotalPorIndicacao
        {
            get
            {
                return _percentualTotalPorIndicacao;
            }
        }

        public string PercentualTotalPorIndicacaoString
        {
            get
            {
                return _percentualTotalPorIndicacao.ToString("P");
            }
        }

        public string PercentualTotalPorFormaPagamentoString
        {
            get
            {
                return _percentualTotalPorFormaPagamento.ToString("P");
            }
        }

        /// <summary>
        /// Setting it only stores the value; the queries and filters were chosen from the
        /// constructor argument.
        /// </summary>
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
        /// Excluded from XML serialization. The same list becomes the FechamentoCaixaItems table in
        /// GetDataSetRepresentation.
        /// </summary>
        [XmlIgnore()]
        public SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList FechamentoCaixaItens
        {
            get 
            {
                return _fechamentoCaixaItens; 
            }
        }


        /// <summary>
        /// Merged list with SivWin items first, then SIVPP items, so sequence numbers ascend
        /// through it.
        /// </summary>
        public List<ItensFechamentoCaixaPorFormaPagamento> ItensFechamento
        {
            get 
            { 
                return _itensFechamento; 
            }
        }

        [XmlIgnore()]
        public TotalizadorPagamentoList TotalizadorPagamento
        {
            get 
            { 
                return _totalizadorPagamentoList; 
            }
        }

        /// <summary>
        /// Ordered by Quantidade descending; it is null until OrdenarTotalizadores runs at the end
        /// of the constructor.
        /// </summary>
        public SortedBindingList<TotalizadorPagamentoChild> TotalizadorPagamentoListOrdenada
        {
            get
            {
                return _totalizadorPagamentoListOrdenada;
            }
        }
        public SortedBindingList<TotalizadorContatoChild> TotalizadorContratanteListOrdenada
        {
            get
            {
                return _totalizadorContratanteListOrdenada;
            }
        }

        [XmlIgnore()]
        public TotalizadorPortariaList TotalizadorPortaria
        {
            get 
            { 
                return _totalizadorPortariaList; 
            }
        }
        public SortedBindingList<TotalizadorPortariaChild> TotalizadorPortariaListOrdenada
        {
            get
            {
                return _totalizadorPortariaListOrdenada;
            }
        }

        [XmlIgnore()]
        public TotalizadorIndicacaoList TotalizadorIndicacao
        {
            get 
            { 
                return _totalizadorIndicacaoList; 
            }
        }
        public SortedBindingList<TotalizadorIndicacaoChild> TotalizadorIndicacaoListOrdenada
        {
            get
            {
                return _totalizadorIndicacaoListOrdenada;
            }
        }

        [XmlIgnore()]
        public TotalizadorUsuarioList TotalizadorUsuarioList
        {
            get 
            { 
                return _totalizadorUsuarioList; 
            }

        }

        [XmlIgnore()]
        public TotalizadorContatoList TotalizadorContratante
        {
            get { return _totalizadorContratanteList; }

        }

        /// <summary>
        /// The only sorted view ordered by name (UsuarioNome ascending) instead of by Quantidade.
        /// </summary>
        public SortedBindingList<TotalizadorUsuarioChild> TotalizadorUsuarioListOrdenada
        {
            get
            {
                return _totalizadorUsuarioListOrdenada;
            }

        }
        #region Implementação do ReadOnlyBase

        /// <summary>
        /// Returns null, so the object supplies no identity value to CSLA.
        /// </summary>
        protected override object GetIdValue()
        {
            return null;
        }

        #endregion

        #region Permissões de Acesso

        /// <summary>
        /// Checks the current ApplicationContext.User for the FecCaixaGet role. GetFechamentoCaixa
        /// does not call it, so the factory itself does not enforce the role.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("FecCaixaGet");
        }

        #endregion

        /// <summary>
        /// Everything is computed inside the private constructor, so the returned object is
        /// complete. somenteComFormaPagamento selects GetSomenteComRecebimentoPorPeriodoTipo
        /// instead of GetTodasPorPeriodoTipo for both sources.
        /// </summary>
        public static FechamentoCaixaPorFormaPagamento GetFechamentoCaixa(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio, bool somenteComFormaPagamento)
        {
            return new FechamentoCaixaPorFormaPagamento(dataInicial, dataFinal, tipoRelatorio, somenteComFormaPagamento);
        }

        /// <summary>
        /// Uses ObjectAdapter to fill three tables of one DataSet: FechamentoCaixa from this
        /// object's properties, FechamentoCaixaItems from the SivWin rows and PagamentoTotalizador
        /// from the payment totalizer. The other totalizers and the SIVPP items are not added, and
        /// _fechamentoCaixaItens is null for report types that skip the SivWin query.
        /// </summary>
        public DataSet GetDataSetRepresentation() 
        {
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();
            DataSet dataset = new DataSet("FechamentoCaixaDataSet");
            adapter.Fill(dataset, "FechamentoCaixa", this);
            adapter.Fill(dataset, "FechamentoCaixaItems", _fechamentoCaixaItens);
            adapter.Fill(dataset, "PagamentoTotalizador", _totalizadorPagamentoList);
            return dataset;
        }

        /// <summary>
        /// Writes the schema of the DataSet built by GetDataSetRepresentation to fileName and
        /// returns that same DataSet with its data.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet dataSet = GetDataSetRepresentation();
            dataSet.WriteXmlSchema(fileName);
            return dataSet;
        }

        private FechamentoCaixaPorFormaPagamento(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio, bool somenteComFormaPagamento)
        {
            _tipoRelatorio = tipoRelatorio;
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;

            // Loads the organisational unit configured in ParametrosOperacionais to take its
            // NomeRazaoSocial for the header.
            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional uni = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = uni.NomeRazaoSocial;

            SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList fechamentoCaixaSivWin = null;
            SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewList fechamentoCaixaSIVPP = null;

            // Relatórios do SivWin (Laudos/CI/CVS/etc).
            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) || 
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {                
                string sqlTipoRelatorio = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);

                if (somenteComFormaPagamento)
                {
                    // The upper bound sent is one day after DataFinal, so a range ending at
                    // midnight of day 31 queries up to midnight of day 1 of the next month.
                    // AddDays(1) throws ArgumentOutOfRangeException when DataFinal falls on the
                    // last day DateTime can hold.
                    fechamentoCaixaSivWin = SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList.GetSomenteComRecebimentoPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorio);
                }
                else
                {
                    fechamentoCaixaSivWin = SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList.GetTodasPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorio);
                }
                // Exposed as FechamentoCaixaItens. The next call may zero the amounts and set '-'
                // on rows of this same list while folding them, since it assigns to the row
                // objects it iterates.
                _fechamentoCaixaItens = fechamentoCaixaSivWin;
                ObterItensPorFormaPagamentoSivWin(fechamentoCaixaSivWin);
            }

            // Relatórios do SIVPP(CIPP/CIV/Descontaminação).
            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral))
            {
                // Without SIVPP integration the SIVPP list stays null, which also makes the
                // totalizer pass skip its SIVPP part.
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string sqlTipoRelatorio = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);

                    if (somenteComFormaPagamento)
                    {
                        fechamentoCaixaSIVPP = SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewList.GetSomenteComRecebimentoPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorio);
                    }
                    else
                    {
                        fechamentoCaixaSIVPP = SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewList.GetTodasPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorio);
                    }
                    ObterItensPorFormaPagamentoSIVPP(fechamentoCaixaSIVPP);
                }
            }

            // SivWin items go first, so ItensFechamento keeps the sequence numbers in ascending
            // order.
            _itensFechamento.AddRange(_itensFechamentoSivWin.ToArray());
            _itensFechamento.AddRange(_itensFechamentoSIVPP.ToArray());

            // The raw lists are passed so the pass knows which sources were queried (null means
            // skipped) and can read the SIVPP rows directly.
            CalcularTotalizadoresFormaPagamento(fechamentoCaixaSivWin, fechamentoCaixaSIVPP);
            CalcularPercentualTotalizadores();
            OrdenarTotalizadores();
        }

        /// <summary>
        /// Folds SIVPP rows into _itensFechamentoSIVPP. An existing item matches on order number,
        /// on its PortariaSubGrupoProjetoTipoServico containing the row's PortariaInmetro, and on
        /// payment method or the '-' placeholder. A row with no match starts a new item, unless an
        /// item of the same order and payment method exists; then only the portaria is appended to
        /// it. A matching item instead takes the row's LancamentoSequencia and amounts, once per
        /// sequence.
        /// </summary>
        private void ObterItensPorFormaPagamentoSIVPP(SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewList servicosFechamentoCaixaSIVPP)
        {
            foreach (SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewChild servicoItem in servicosFechamentoCaixaSIVPP)
            {
                // Deleted payment entry on a row whose situation is not "CA". If its order already
                // has an item, the row only adds its portaria to the first such item and is
                // skipped. Otherwise it is kept as a zero-value '-' row so the order still
                // appears.
                if (!servicoItem.Situacao.Equals("CA") && servicoItem.LancamentoExcluido)
                {
                    IEnumerable<ItensFechamentoCaixaPorFormaPagamento> lista = _itensFechamentoSIVPP
                                                                                    .Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString));
                    if (lista.Count() != 0)
                    {
                        //Não lança valores para os serviços excluídos pois já é lançado para o serviço original.
                        if (lista.Where(item => item.PortariaSubGrupoProjetoTipoServico.Contains(servicoItem.PortariaInmetro)).Count() == 0)
                        {
                            lista.First().ConcatenarPortariaInmetro(servicoItem.PortariaInmetro);
                        }
                        continue;
                    }

                    servicoItem.ValorLiquidoRecebimento = 0;
                    servicoItem.ValorBrutoRecebimento = 0;
                    servicoItem.FormaPagamento = "-";
                }

                // Lazy query, so First() and Count() below re-run it. An item whose '-' is
                // replaced still matches, because its new payment method equals the row's.
                IEnumerable<ItensFechamentoCaixaPorFormaPagamento> servicosLancados = _itensFechamentoSIVPP
                                                                                            .Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) &&
                                                                                                    item.PortariaSubGrupoProjetoTipoServico.Contains(servicoItem.PortariaInmetro) &&
                                                                                                    (item.FormaPagamento.Equals(servicoItem.FormaPagamento) || item.FormaPagamento.Equals("-")));

                if (servicosLancados.Count() == 0)
                {
                    // No item of this order covers the portaria yet. A new item is created only if
                    // the order has no item with this payment method. Otherwise the portaria is
                    // appended to that item and the row's amounts are not added anywhere.
                    if (_itensFechamentoSIVPP.Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) && item.FormaPagamento.Equals(servicoItem.FormaPagamento)).Count() == 0)
                    {
                        // Takes the next shared sequence number. An item with the '-' placeholder
                        // gets NumeroParcelas 0.
                        ItensFechamentoCaixaPorFormaPagamento item = new ItensFechamentoCaixaPorFormaPagamento(servicoItem, _sequencial++);
                        if (item.FormaPagamento.Equals("-"))
                        {
                            item.NumeroParcelas = 0;
                        }
                        _itensFechamentoSIVPP.Add(item);
                        // Cancelled rows still become items, but their amounts stay out of
                        // _valorTotal and _valorTotalBruto.
                        if (!servicoItem.Cancelado)
                        {
                            _valorTotal += servicoItem.ValorLiquidoRecebimento;
                            _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                        }
                    }
                    else
                    {
                        _itensFechamentoSIVPP.Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) && item.FormaPagamento.Equals(servicoItem.FormaPagamento)).First().ConcatenarPortariaInmetro(servicoItem.PortariaInmetro);
                    }
                }
                else
                {
                    // Only a non-cancelled item takes in more amounts; a row matching a cancelled
                    // item adds nothing.
                    if (!servicosLancados.First().Cancelado)
                    {
                        // Caso a Forma de Pagamento agora seja lançada, é substituida a informação de "-" para a real.                            
                        if (servicosLancados.First().FormaPagamento.Equals("-"))
                        {
                            servicosLancados.First().FormaPagamento = servicoItem.FormaPagamento;
                        }

                        // Prevents summing one payment entry twice: if a matching item with the
                        // row's payment method already lists this LancamentoSequencia, the row
                        // adds nothing. Otherwise the sequence is recorded and the net and gross
                        // amounts go both to the item and to the running totals.
                        if (servicosLancados.Where(item => item.FormaPagamento.Equals(servicoItem.FormaPagamento) && item.PossuiLancamentoSequencia(servicoItem.LancamentoSequencia.ToString())).Count() == 0)
                        {
                            servicosLancados.First().ConcatenarLancamentoSequencia(servicoItem.LancamentoSequencia.ToString());
                            servicosLancados.First().IncrementarValorLiquidoRecebimento(servicoItem.ValorLiquidoRecebimento, servicoItem.ValorBrutoRecebimento);
                            _valorTotal += servicoItem.ValorLiquidoRecebimento;
                            _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Folds SivWin rows into _itensFechamentoSivWin. A row merges into an item of the same
        /// order number that has the same payment method or the '-' placeholder; otherwise it
        /// becomes a new item. E.g. rows of order 10 paying 50 by method A, 30 by B and 20 by A
        /// give two items, A 70 and B 30, and raise _valorTotal by 100 when none is cancelled.
        /// </summary>
        private void ObterItensPorFormaPagamentoSivWin(SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList servicosFechamentoCaixaSivWin)
        {
            foreach (SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewChild servicoItem in servicosFechamentoCaixaSivWin)
            {
                // Deleted payment entry on a row whose situation is not 2. It is dropped if its
                // order already has an item; otherwise it stays as a zero-value '-' row so the
                // order still appears.
                if (servicoItem.Situacao != 2 && servicoItem.LancamentoExcluido)
                {
                    if (_itensFechamentoSivWin.Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)).Count() != 0)
                    {
                        continue;
                    }

                    servicoItem.ValorLiquidoRecebimento = 0;
                    servicoItem.ValorBrutoRecebimento = 0;
                    servicoItem.FormaPagamento = "-";
                }

                // Matches on order number only, unlike the SIVPP pass, which also checks the
                // portaria. First() and Count() re-run this lazy query, and an item whose '-' is
                // replaced still matches because it now carries the row's method.
                IEnumerable<ItensFechamentoCaixaPorFormaPagamento> servicosLancados = _itensFechamentoSivWin
                                                                                        .Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) && 
                                                                                                    (item.FormaPagamento.Equals(servicoItem.FormaPagamento) || item.FormaPagamento.Equals("-")));

                if (servicosLancados.Count() == 0)
                {
                    // Takes the next shared sequence number. A cancelled row becomes an item but
                    // its amounts stay out of the running totals.
                    ItensFechamentoCaixaPorFormaPagamento item = new ItensFechamentoCaixaPorFormaPagamento(servicoItem, _sequencial++);
                    if (item.FormaPagamento.Equals("-"))
                    {
                        item.NumeroParcelas = 0;
                    }
                    _itensFechamentoSivWin.Add(item);
                    if (!servicoItem.Cancelado)
                    {
                        _valorTotal += servicoItem.ValorLiquidoRecebimento;
                        _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                    }
                }
                else
                {
                    // Whether a row merges is decided by the existing item's Cancelado flag, not
                    // by the row's.
                    if (!servicosLancados.First().Cancelado)
                    {
                        // Caso a Forma de Pagamento agora seja lançada, é substituida a informação de "-" para a real.                            
                        if (servicosLancados.First().FormaPagamento.Equals("-"))
                        {
                            servicosLancados.First().FormaPagamento = servicoItem.FormaPagamento;
                        }
                        servicosLancados.First().IncrementarValorLiquidoRecebimento(servicoItem.ValorLiquidoRecebimento, servicoItem.ValorBrutoRecebimento);
                        _valorTotal += servicoItem.ValorLiquidoRecebimento;
                        _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                    }
                }
            }
        }

        /// <summary>
        /// Feeds the five totalizers and the order counts. The SivWin part walks the folded items
        /// and expects items of one order to be adjacent, because it compares each item only with
        /// the last kept one. The SIVPP part walks the raw rows instead. It takes each order's
        /// amounts once, from its first non-cancelled row, and spreads them over portarias in
        /// proportion to ValorServico.
        /// </summary>
        private void CalcularTotalizadoresFormaPagamento(SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewList listaSivWin, SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewList listaSivPP)
        {
            // Last non-cancelled item in the SivWin loop. Cancelled items do not replace it, so
            // consecutive cancelled items are all compared with that same kept item.
            ItensFechamentoCaixaPorFormaPagamento ultimoItem = null;

            // Se o relatório escolhido for Certificado, não irá plotar informações do SivWin.
            if (listaSivWin != null)
            {
                foreach (ItensFechamentoCaixaPorFormaPagamento item in _itensFechamentoSivWin)
                {
                    // A cancelled item counts as a cancelled order when nothing has been kept yet,
                    // or when its order number differs from the last kept item's. It never reaches
                    // the totalizers.
                    if (item.Cancelado)
                    {
                        if (ultimoItem == null)
                        {
                            _quantidadeOsFormaPagamentoCanceladas++;
                        }
                        else if (!ultimoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico))
                        {
                            _quantidadeOsFormaPagamentoCanceladas++;
                        }
                        continue;
                    }

                    // First kept item: counts as one order and opens every totalizer with a
                    // quantity.
                    if (ultimoItem == null)
                    {
                        ultimoItem = item;
                        CalcularTotalizadorFormaPagamentos(item.FormaPagamento, item.ValorPagamento, item.ValorPagamentoBruto, 1);
                        CalcularTotalizadorTipoPortaria(item.PortariaSubGrupoProjetoTipoServico, string.Empty, item.ValorPagamento, item.ValorPagamentoBruto, true);
                        CalcularTotalizadorIndicacao(item.Indicacao, item.ValorPagamento, item.ValorPagamentoBruto, true);
                        CalcularTotalizadorUsuario(item.OrdemServicoEmitidoUsuarioNome, 1, item.ValorPagamento, item.ValorPagamentoBruto);
                        CalcularTotalizadorContratante(item.Contratante, 1, item.ValorPagamento, item.ValorPagamentoBruto);
                        _quantidadeOsFormaPagamento++;
                    }
                    else if (ultimoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && ultimoItem.PortariaSubGrupoProjetoTipoServico.Equals(item.PortariaSubGrupoProjetoTipoServico) && !ultimoItem.FormaPagamento.Equals(item.FormaPagamento))
                    {
                        CalcularTotalizadorFormaPagamentos(item.FormaPagamento, item.ValorPagamento, item.ValorPagamentoBruto, 1);
                        CalcularTotalizadorTipoPortaria(item.PortariaSubGrupoProjetoTipoServico, string.Empty, item.ValorPagamento, item.ValorPagamentoBruto, false);
                        CalcularTotalizadorIndicacao(item.Indicacao, item.ValorPagamento, item.ValorPagamentoBruto, false);
                        CalcularTotalizadorUsuario(item.OrdemServicoEmitidoUsuarioNome, 0, item.ValorPagamento, item.ValorPagamentoBruto);
                        CalcularTotalizadorContratante(item.Contratante, 0, item.ValorPagamento, item.ValorPagamentoBruto);
                        ultimoItem = item;
                    }
                    else // Caso aonde a Os mudar, tem que somar a quantidade de OS. 
                    {
                        CalcularTotalizadorFormaPagamentos(item.FormaPagamento, item.ValorPagamento, item.ValorPagamentoBruto, 1);
                        CalcularTotalizadorTipoPortaria(item.PortariaSubGrupoProjetoTipoServico, string.Empty, item.ValorPagamento, item.ValorPagamentoBruto, true);
                        CalcularTotalizadorIndicacao(item.Indicacao, item.ValorPagamento, item.ValorPagamentoBruto, true);
                        CalcularTotalizadorUsuario(item.OrdemServicoEmitidoUsuarioNome, 1, item.ValorPagamento, item.ValorPagamentoBruto);
                        CalcularTotalizadorContratante(item.Contratante, 1, item.ValorPagamento, item.ValorPagamentoBruto);
                        ultimoItem = item;
                        _quantidadeOsFormaPagamento++;
                    }
                }
            }

            if (listaSivPP != null)
            {
                // Restarts the tracking for SIVPP. Here ultimoItem is rebuilt from every row with
                // sequence 0, only so order numbers can be compared, and _sequencial is left
                // untouched.
                ultimoItem = null;
                // Per-order state: the net and gross sums taken from the first non-cancelled row's
                // portaria, the sum of average ValorServico per TipoServico plus portaria, and the
                // keys already counted for the order.
                decimal valorSoma               = 0;
                decimal valorSomaBruto          = 0;
                decimal valorMedioServicoSoma   = 0;
                List<string> portariaJaSomada   = null;

                foreach (SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewChild item in listaSivPP)
                {
                    // A new order starts when the order number changes, so rows of one order must
                    // be contiguous in listaSivPP. The per-order sums are reset before anything
                    // else.
                    if (ultimoItem == null || !ultimoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico))
                    {
                        valorMedioServicoSoma   = 0;
                        valorSoma               = 0;
                        valorSomaBruto          = 0;
                        // An order whose first row is cancelled counts as cancelled and records
                        // its key. Its later non-cancelled rows then see zero sums, so they add
                        // counts but no amounts, and the payment totalizer is not touched for that
                        // order.
                        if (item.Cancelado)
                        {
                            _quantidadeOsFormaPagamentoCanceladas++;
                            portariaJaSomada = new List<string>();
                            portariaJaSomada.Add(item.TipoServico + item.PortariaInmetro);
                            ultimoItem = new ItensFechamentoCaixaPorFormaPagamento(item, 0);
                            continue;
                        }
                        else
                        {
                            // Pega informações de Portaria / Tipo Serviço / Forma Pagamento.
                            IEnumerable<SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewChild> lista = listaSivPP
                                                                                                                                                                .Where(itemServico => itemServico.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && 
                                                                                                                                                                                        itemServico.PortariaInmetro.Equals(item.PortariaInmetro) &&
                                                                                                                                                                                        !itemServico.LancamentoExcluido);

                            // Sums only rows sharing the first row's PortariaInmetro that are not
                            // marked LancamentoExcluido. Rows of other portarias in the order are
                            // not summed; they get a share of this sum instead.
                            valorSoma = lista.Sum(x => x.ValorLiquidoRecebimento);
                            valorSomaBruto = lista.Sum(x => x.ValorBrutoRecebimento);

                            // Distinct TipoServico plus PortariaInmetro keys of the whole order,
                            // with cancelled and excluded rows included. Their averages form the
                            // denominator of the proportion.
                            IEnumerable<string> listaPortaria = listaSivPP.Where(itemServico => itemServico.NumeroOrdemServico.Equals(item.NumeroOrdemServico)).Select(itemServico => itemServico.TipoServico + itemServico.PortariaInmetro).Distinct();

                            // A zero sum skips both the per-method entries and the denominator, so
                            // valorMedioServicoSoma stays 0 and every portaria of the order gets
                            // 0. The order still counts once under '-'.
                            if (valorSoma != 0)
                            {
                                // Faz o lançamento separado por forma de pagamento.
                                foreach (string formaPagamento in lista.Select(x => x.FormaPagamento).Distinct())
                                {
                                    IEnumerable<decimal> listaPorFormaPagamento = lista.Where(itemServico => itemServico.FormaPagamento.Equals(formaPagamento)).Select(itemServico => itemServico.ValorLiquidoRecebimento);
                                    IEnumerable<decimal> listaPorFormaPagamentoBruto = lista.Where(itemServico => itemServico.FormaPagamento.Equals(formaPagamento)).Select(itemServico => itemServico.ValorBrutoRecebimento);

                                    decimal valorPorFormaPagamento = listaPorFormaPagamento.Sum();
                                    decimal valorPorFormaPagamentoBruto = listaPorFormaPagamentoBruto.Sum();
                                    // Each distinct method of the order adds quantity 1, so an
                                    // order paid by two methods counts under both.
                                    CalcularTotalizadorFormaPagamentos(formaPagamento, valorPorFormaPagamento, valorPorFormaPagamentoBruto, 1);
                                }

                                //Soma (para cada portaria) o valor do serviço para poder fazer a proporção.
                                foreach (string portariaServico in listaPortaria)
                                {
                                    IEnumerable<SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewChild> lista2 = listaSivPP.Where(itemServico => (itemServico.TipoServico + itemServico.PortariaInmetro).Equals(portariaServico) && itemServico.NumeroOrdemServico.Equals(item.NumeroOrdemServico));
                                    // An average rather than a sum, so a service repeated on
                                    // several payment rows weighs once. E.g. two P1 rows with
                                    // ValorServico 100 and one P2 row with 300 give 100 + 300 =
                                    // 400.
                                    valorMedioServicoSoma += lista2.Average(x => x.ValorServico);
                                }
                            }
                            else
                            {
                                CalcularTotalizadorFormaPagamentos("-", 0, 0, 1);
                            }

                            // Indicação, user and contratante receive the whole order sum once,
                            // with a quantity, from this first row.
                            CalcularTotalizadorIndicacao(item.Indicacao, valorSoma, valorSomaBruto, true);
                            CalcularTotalizadorUsuario(item.OrdemServicoEmitidoUsuarioNome, 1, valorSoma, valorSomaBruto);
                            CalcularTotalizadorContratante(item.Contratante, 1, valorSoma, valorSomaBruto);

                            // E.g. with valorSoma 400 and valorMedioServicoSoma 400, a row with
                            // ValorServico 100 puts 100 on its portaria, and a later P2 row with
                            // 300 gets the remaining 300. The shares add up to valorSoma when each
                            // key's rows share one ValorServico.
                            if (valorMedioServicoSoma != decimal.Zero)
                            {
                                //Faz o cálculo da proporção para direcionar a qual tipo de serviço o valor está direcionado.
                                decimal valorProporcao      = ((item.ValorServico / valorMedioServicoSoma) * valorSoma);
                                decimal valorProporcaoBruto = ((item.ValorServico / valorMedioServicoSoma) * valorSomaBruto);

                                // Passes PortariaInmetro alone with an empty tipoCsv, whereas the
                                // SivWin part passes PortariaSubGrupoProjetoTipoServico.
                                CalcularTotalizadorTipoPortaria(item.PortariaInmetro, string.Empty, valorProporcao, valorProporcaoBruto, true);
                            }
                            else
                            {
                                CalcularTotalizadorTipoPortaria(item.PortariaInmetro, string.Empty, 0, 0, true);
                            }
                            
                            // Starts the set of counted keys for this order; each distinct key
                            // then adds one to _quantidadeOsFormaPagamento.
                            portariaJaSomada = new List<string>();
                            portariaJaSomada.Add(item.TipoServico + item.PortariaInmetro);
                            _quantidadeOsFormaPagamento++;
                        }
                    }
                    else
                    {
                        // Cancelled row inside an order. It counts as cancelled only for a key not
                        // yet seen, and then marks that key, so a later non-cancelled row with the
                        // same key is not counted.
                        if (item.Cancelado)
                        {
                            if (!portariaJaSomada.Contains(item.TipoServico + item.PortariaInmetro))
                            {
                                _quantidadeOsFormaPagamentoCanceladas++;
                            }
                            portariaJaSomada.Add(item.TipoServico + item.PortariaInmetro);
                            ultimoItem = new ItensFechamentoCaixaPorFormaPagamento(item, 0);
                            continue;
                        }
                        else
                        {                        
                            // First non-cancelled row of another key in the order. It counts again
                            // in indicação, user, contratante and the order total, but with zero
                            // amount, since the money was already credited from the first row.
                            // Only the portaria totalizer gets its proportional share.
                            if (!portariaJaSomada.Contains(item.TipoServico + item.PortariaInmetro))
                            {
                                CalcularTotalizadorIndicacao(item.Indicacao, 0, 0, true);
                                CalcularTotalizadorUsuario(item.OrdemServicoEmitidoUsuarioNome, 1, 0, 0);
                                CalcularTotalizadorContratante(item.Contratante, 1, 0, 0);

                                if (valorMedioServicoSoma != decimal.Zero)
                                {
                                    //Faz o cálculo da proporção para direcionar a qual tipo de serviço o valor está direcionado.
                                    decimal valorProporcao      = ((item.ValorServico / valorMedioServicoSoma) * valorSoma);
                                    decimal valorProporcaoBruto = ((item.ValorServico / valorMedioServicoSoma) * valorSomaBruto);

                                    CalcularTotalizadorTipoPortaria(item.PortariaInmetro, string.Empty, valorProporcao, valorProporcaoBruto, true);
                                }
                                else
                                {
                                    CalcularTotalizadorTipoPortaria(item.PortariaInmetro, string.Empty, 0, 0, true);
                                }

                                _quantidadeOsFormaPagamento++;
                                portariaJaSomada.Add(item.TipoServico + item.PortariaInmetro);
                            }
                        }
                    }
                    // Remembers this row's order number for the next iteration; the branches that
                    // use continue set ultimoItem themselves first.
                    ultimoItem = new ItensFechamentoCaixaPorFormaPagamento(item, 0);    
                }
            }
        }

        /// <summary>
        /// Adds to the entry keyed by indicacao, creating it when GetBy finds none. The creation
        /// call passes 0 as quantity, and incrementarQuantidade applies only to an existing entry.
        /// The list's own ValorTotal and ValorTotalBruto grow on every call and later become the
        /// base of SetPercentual.
        /// </summary>
        private void CalcularTotalizadorIndicacao(string indicacao, decimal valorServico, decimal valorServicoBruto, bool incrementarQuantidade)
        {
            TotalizadorIndicacaoChild totalizadorIndicacao = _totalizadorIndicacaoList.GetBy(indicacao);
            if (totalizadorIndicacao == null)
            {
                totalizadorIndicacao = TotalizadorIndicacaoChild.NewTotalizadorIndicacaoChild(indicacao, 0, valorServico, valorServicoBruto);
                _totalizadorIndicacaoList.Add(totalizadorIndicacao);
            }
            else
            {
                totalizadorIndicacao.ValorCaptacao += valorServico;
                totalizadorIndicacao.ValorCaptacaoBruto += valorServicoBruto;
                if (incrementarQuantidade)
                {
                    totalizadorIndicacao.Quantidade++;
                }
            }

            _totalizadorIndicacaoList.ValorTotal += valorServico;
            _totalizadorIndicacaoList.ValorTotalBruto += valorServicoBruto;
        }

        /// <summary>
        /// Keys entries by portaria, except 203/2002 and 49/2010, which are keyed as the portaria,
        /// a space and tipoCsv. Every call in this class passes an empty tipoCsv, so those keys end
        /// in a space, e.g. "203/2002 ". A new entry is created with quantity 0, and
        /// incrementarQuantidade affects only an existing one.
        /// </summary>
        private void CalcularTotalizadorTipoPortaria(string portariaInmetro, string tipoCsv, decimal valorServico, decimal valorServicoBruto, bool incrementarQuantidade)
        {
            TotalizadorPortariaChild totalizadorPortariaFormaPagamento = null;
            if (!portariaInmetro.Equals("203/2002") && !portariaInmetro.Equals("49/2010"))
            {
                totalizadorPortariaFormaPagamento = _totalizadorPortariaList.GetBy(portariaInmetro);
            }
            else
            {
                totalizadorPortariaFormaPagamento = _totalizadorPortariaList.GetBy(string.Format("{0} {1}", portariaInmetro, tipoCsv));
            }

            if (totalizadorPortariaFormaPagamento == null)
            {
                if (portariaInmetro.Equals("203/2002") || portariaInmetro.Equals("49/2010"))
                {
                    totalizadorPortariaFormaPagamento = TotalizadorPortariaChild.NewTotalizadorPortariaChild(string.Format("{0} {1}", portariaInmetro, tipoCsv), 0, valorServico, valorServicoBruto);
                    _totalizadorPortariaList.Add(totalizadorPortariaFormaPagamento);
                }
                else
                {
                    totalizadorPortariaFormaPagamento = TotalizadorPortariaChild.NewTotalizadorPortariaChild(portariaInmetro, 0, valorServico, valorServicoBruto);
                    _totalizadorPortariaList.Add(totalizadorPortariaFormaPagamento);
                }
            }
            else
            {
                totalizadorPortariaFormaPagamento.ValorServico += valorServico;
                totalizadorPortariaFormaPagamento.ValorServicoBruto += valorServicoBruto;
                if (incrementarQuantidade)
                {
                    totalizadorPortariaFormaPagamento.Quantidade++;
                }
            }
            _totalizadorPortariaList.ValorTotal += valorServico;
            _totalizadorPortariaList.ValorTotalBruto += valorServicoBruto;
        }

        /// <summary>
        /// Unlike the portaria and indicação helpers, uses quantidade both to create and to grow
        /// the entry; every caller passes 1. Each call also adds to the list's totals, the base for
        /// percentages.
        /// </summary>
        private void CalcularTotalizadorFormaPagamentos(string formaPagamento, decimal valor, decimal valorBruto, int quantidade)
        {
            TotalizadorPagamentoChild totalizadorPagamentoForma = _totalizadorPagamentoList.GetBy(formaPagamento);
            if (totalizadorPagamentoForma == null)
            {
                totalizadorPagamentoForma = TotalizadorPagamentoChild.NewTotalizadorPagamentoChild(formaPagamento, quantidade, valor, valorBruto);
                _totalizadorPagamentoList.Add(totalizadorPagamentoForma);
            }
            else
            {             
                totalizadorPagamentoForma.ValorServico += valor;
                totalizadorPagamentoForma.ValorServicoBruto += valorBruto;
                totalizadorPagamentoForma.Quantidade += quantidade;
            }
            _totalizadorPagamentoList.ValorTotal += valor;
            _totalizadorPagamentoList.ValorTotalBruto += valorBruto;
        }

        /// <summary>
        /// Same scheme keyed by the issuer's name. Quantity 0 is passed for another payment method
        /// of the same SivWin order and 1 otherwise, so money is added without counting the order
        /// twice.
        /// </summary>
        private void CalcularTotalizadorUsuario(string ordemServicoUsuarioNome, int quantidade, decimal valor, decimal valorBruto)
        {
            TotalizadorUsuarioChild totalizador = _totalizadorUsuarioList.GetBy(ordemServicoUsuarioNome);
            if (totalizador == null)
            {
                totalizador = TotalizadorUsuarioChild.NewTotalizadorUsuarioChild(ordemServicoUsuarioNome, quantidade, valor, valorBruto);
                _totalizadorUsuarioList.Add(totalizador);
            }
            else
            {
                totalizador.ValorServico += valor;
                totalizador.ValorServicoBruto += valorBruto;
                totalizador.Quantidade += quantidade;
            }
            _totalizadorUsuarioList.ValorTotal += valor;
            _totalizadorUsuarioList.ValorTotalBruto += valorBruto;
        }

        /// <summary>
        /// Keyed by contratante, with the same quantity rules as the user totalizer.
        /// </summary>
        private void CalcularTotalizadorContratante(string ordemServicoContratante, int quantidade, decimal valor, decimal valorBruto)
        {
            TotalizadorContatoChild totalizador = _totalizadorContratanteList.GetBy(ordemServicoContratante);
            if (totalizador == null)
            {
                totalizador = TotalizadorContatoChild.NewTotalizadorContatoChild(ordemServicoContratante, quantidade, valor, valorBruto);
                _totalizadorContratanteList.Add(totalizador);
            }
            else
            {
                totalizador.ValorServico += valor;
                totalizador.ValorServicoBruto += valorBruto;
                totalizador.Quantidade += quantidade;
            }
           _totalizadorContratanteList.ValorTotal += valor;
           _totalizadorContratanteList.ValorTotalBruto += valorBruto;
        }

        /// <summary>
        /// Must run after every totalizer is filled, because each entry's percentage is taken
        /// against its list's final ValorTotal. It adds into the grand-total fields with +=, so
        /// calling it twice would double them. Portaria and indicação sum Percentual, while
        /// payment, user and contratante sum PercentualServicoDecimal.
        /// </summary>
        private void CalcularPercentualTotalizadores()
        {
            foreach (TotalizadorPortariaChild item in _totalizadorPortariaList)
            {
                item.SetPercentual(_totalizadorPortariaList.ValorTotal);
                _quantidadeTotalPorTipo         += item.Quantidade;
                // Adds up the per-portaria averages, so the field holds a sum of averages.
                _valorMedioTotalPorTipo         += item.ValorMedioServico;
                _percentualTotalPorTipo         += item.Percentual;
            }

            foreach (TotalizadorIndicacaoChild item in _totalizadorIndicacaoList)
            {
                item.SetPercentual(_totalizadorIndicacaoList.ValorTotal);
                _quantidadeTotalPorIndicacao     += item.Quantidade;
                _percentualTotalPorIndicacao     += item.Percentual;
            }

            foreach (TotalizadorPagamentoChild item in _totalizadorPagamentoList)
            {
                item.SetPercentual(_totalizadorPagamentoList.ValorTotal);
                _quantidadeTotalPorFormaPagamento       += item.Quantidade;
                _percentualTotalPorFormaPagamento       += item.PercentualServicoDecimal;
            }

            foreach (TotalizadorUsuarioChild item in _totalizadorUsuarioList)
            {
                item.SetPercentual(_totalizadorUsuarioList.ValorTotal);
                _quantidadeTotalPorUsuario += item.Quantidade;
                _percentualTotalPorUsuario += item.PercentualServicoDecimal;
            }

            foreach (TotalizadorContatoChild item in _totalizadorContratanteList)
            {
                item.SetPercentual(_totalizadorContratanteList.ValorTotal);
                _quantidadeTotalPorContratante += item.Quantidade;
                _percentualTotalPorContratante += item.PercentualServicoDecimal;
            }
        }

        /// <summary>
        /// Wraps each totalizer list in a SortedBindingList after the percentages are set. Four are
        /// ordered by Quantidade descending and the user list by UsuarioNome ascending.
        /// </summary>
        private void OrdenarTotalizadores()
        {
            _totalizadorIndicacaoListOrdenada = new SortedBindingList<TotalizadorIndicacaoChild>(_totalizadorIndicacaoList);
            _totalizadorIndicacaoListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);

            _totalizadorPortariaListOrdenada = new SortedBindingList<TotalizadorPortariaChild>(_totalizadorPortariaList);
            _totalizadorPortariaListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);

            _totalizadorContratanteListOrdenada = new SortedBindingList<TotalizadorContatoChild>(_totalizadorContratanteList);
            _totalizadorContratanteListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);

            _totalizadorPagamentoListOrdenada = new SortedBindingList<TotalizadorPagamentoChild>(_totalizadorPagamentoList);
            _totalizadorPagamentoListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);

            _totalizadorUsuarioListOrdenada = new SortedBindingList<TotalizadorUsuarioChild>(_totalizadorUsuarioList);
            _totalizadorUsuarioListOrdenada.ApplySort("UsuarioNome", ListSortDirection.Ascending);
        }

        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {            
            string sqlTipoRelatorio = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sqlTipoRelatorio += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    sqlTipoRelatorio += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    sqlTipoRelatorio += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    sqlTipoRelatorio += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Keeps LD services except TipoCsvNome ANTT and MERCOSUL, and SR services
                    // except the three listed TipoCsvSerproNome values.
                    sqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    sqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    // CVC and CPSV share TipoServico CD and differ only by CertificadoTipo.
                    sqlTipoRelatorio += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    sqlTipoRelatorio += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV' ";
                    break;
                default:
                    sqlTipoRelatorio += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }
            return sqlTipoRelatorio;
        }
        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sqlTipoRelatorio = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sqlTipoRelatorio += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sqlTipoRelatorio += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    sqlTipoRelatorio += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    sqlTipoRelatorio += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    sqlTipoRelatorio += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:                  
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:                    
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:                   
                    break;                
            }
            return sqlTipoRelatorio;
        }
    }
}
