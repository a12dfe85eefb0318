/*
 * Builds a read-only cash-closing report by service for one period and report type, and does all
 * of the work inside the private constructor reached through GetFechamentoCaixaPorServico. The
 * report type decides which sources are queried: SivWin rows, SIVPP rows (only when
 * RelatorioSIVParametros.PossuiIntegracaoSIVPP is set), or both. Each unique row becomes an
 * ItensFechamentoCaixaPorServico, and rows that are not cancelled add to the gross and net totals.
 * The two item lists are then merged, non-cancelled items are grouped into portaria, indicacao and
 * atendente totalizers, items are counted as cancelled or not, and percentages and descending
 * sorted views are built. Results are exposed through properties and can be exported as a DataSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using System.Xml.Serialization;
using Csla.Security;
using Csla.Validation;
using SIVRelatorios.Library.Views.FechamentoCaixaPorServico;
using System.Data;
using SIVRelatorios.Library.Enums;
using OtimizaCsla.Data;
using SIVRelatorios.Library.Views;
using SIV.Library.ApplicationContext;

namespace SIVRelatorios.Library.FechamentoCaixaPorServico
{
    /// <summary>
    /// Serializable as CSLA business objects require for the data portal and cloning; all state
    /// lives in the fields below and is filled once by the constructor.
    /// </summary>
    [Serializable]
    public class FechamentoCaixaPorServico : ReadOnlyBase<FechamentoCaixaPorServico>
    {
        /// <summary>
        /// Composite currency format; the symbol, decimal separator and grouping come from the
        /// current culture at formatting time.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";
        #region Variaveis

        private SortedBindingList<FechamentoCaixaPorServicoSivWinViewChild> _sortedList;
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _nomeItl = string.Empty;
        private decimal _valorTotalBruto;
        private decimal _valorTotalLiquido;
        private decimal _percentualTotalPorUsuario;
        private decimal _percentualTotalPorIndicacao;
        private int _quantidadeTotalPorIndicacao;
        private int _quantidadeTotalPorUsuario;

        private int _quantidadeOsFormaPagamento;
        private int _quantidadeOsFormaPagamentoCanceladas;
        private int _quantidadeTotalPorTipo;
        private decimal _percentualTotalPorTipo;
        /// <summary>
        /// Sequence number handed to each new item, starting at 1 and shared by both loaders;
        /// SivWin items are numbered first, so with 3 SivWin items the first SIVPP item gets 4.
        /// </summary>
        private int _sequencial = 1;
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        /// <summary>
        /// Raw SivWin rows as loaded; stays null when the report type skips the SivWin query (CIPP,
        /// CIV, Descontaminacao), and this, not the merged list, is what GetDataSetRepresentation
        /// exports as items.
        /// </summary>
        private FechamentoCaixaPorServicoSivWinViewList _fechamentoCaixaPorServicoItens;

        /// <summary>
        /// Holds only SivWin items while loading; the constructor then appends the SIVPP items, so
        /// after construction it is the merged list behind ItensFechamentoCaixaPorServico and the
        /// totalizers.
        /// </summary>
        private List<ItensFechamentoCaixaPorServico> _itensFechamentoCaixaPorServicoSivWin = new List<ItensFechamentoCaixaPorServico>();
        /// <summary>
        /// SIVPP items are kept apart until the merge, so duplicate checks in
        /// ObterItensPorServicoSIVPP compare SIVPP rows only with each other.
        /// </summary>
        private List<ItensFechamentoCaixaPorServico> _itensFechamentoCaixaPorServicoSIVPP = new List<ItensFechamentoCaixaPorServico>();
        /// <summary>
        /// Each totalizer list accumulates per-group values plus its own ValorTotal and
        /// ValorTotalLiquido; the matching ...Ordenada field is a sorted view built over it by
        /// OrdenarTotalizadores.
        /// </summary>
        private TotalizadorPortariaList _totalizadorPortariaList = TotalizadorPortariaList.NewTotalizadorPortariaList();
        private SortedBindingList<TotalizadorPortariaChild> _totalizadorPortariaListOrdenada;
        private TotalizadorIndicacaoList _totalizadorIndicacaoList = TotalizadorIndicacaoList.NewTotalizadorIndicacaoList();
        private SortedBindingList<TotalizadorIndicacaoChild> _totalizadorIndicacaoListOrdenada;
        private TotalizadorAtendenteList _totalizadorAtendenteList = TotalizadorAtendenteList.NewTotalizadorAtendenteList();
        private SortedBindingList<TotalizadorAtendenteChild> _totalizadorAtendenteListOrdenada;

        #endregion

        #region Propriedades

        public SortedBindingList<FechamentoCaixaPorServicoSivWinViewChild> SortedList
        {
            get { return _sortedList; }
        }

        /// <summary>
        /// The setters of the date properties only change the stored value; items and totals were
        /// loaded by the constructor and are not reloaded.
        /// </summary>
        public DateTime DataInical
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        /// <summary>
        /// Day and month padded to two digits and a four-digit year; the '/' is replaced by the
        /// current culture's date separator.
        /// </summary>
        public string DataInicialString
        {
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        public string NomeItl
        {
            get { return _nomeItl; }
            set { _nomeItl = value; }
        }

        /// <summary>
        /// Sum of ValorBrutoServico over non-cancelled items from both sources, accumulated while
        /// loading; the setter overrides only this value, not the totalizer sums.
        /// </summary>
        public decimal ValorTotalBruto
        {
            get { return _valorTotalBruto; }
            set { _valorTotalBruto = value; }
        }

        public string ValorTotalBrutoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorTotalBruto); }
        }

        public decimal ValorTotalLiquido
        {
            get { return _valorTotalLiquido; }
            set { _valorTotalLiquido = value; }
        }

        public string ValorTotalLiquidoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorTotalLiquido); }
        }

        /// <summary>
        /// Incremented per non-cancelled item of the merged list, while cancelled items go to
        /// QuantidadeOsFormaPagamentoCanceladas, so the two add up to the merged item count.
        /// </summary>
        public int QuantidadeOsFormaPagamento
        {
            get { return _quantidadeOsFormaPagamento; }
            set { _quantidadeOsFormaPagamento = value; }
        }

        public int QuantidadeOsFormaPagamentoCanceladas
        {
            get { return _quantidadeOsFormaPagamentoCanceladas; }
            set { _quantidadeOsFormaPagamentoCanceladas = value; }
        }

        /// <summary>
        /// Sum of Quantidade over the atendente totalizers, set by CalcularPercentualTotalizadores.
        /// </summary>
        public int QuantidadeTotalPorUsuario
        {
            get { return _quantidadeTotalPorUsuario; }
        }

        public int QuantidadeTotalPorIndicacao
        {
            get { return _quantidadeTotalPorIndicacao; }
        }

        public decimal PercentualTotalPorUsuario
        {
            get { return _percentualTotalPorUsuario; }
        }
        public string PercentualTotalPorUsuarioString
        {
            // The "P" format multiplies by 100 and appends the culture's percent sign, so 0.25
            // shows as 25 percent with two decimals.
            get { return  _percentualTotalPorUsuario.ToString("P"); }
        }

        public decimal PercentualTotalPorIndicacao
        {
            get { return _percentualTotalPorIndicacao; }
        }
        public string PercentualTotalPorIndicacaoString
        {
            get { return _percentualTotalPorIndicacao.ToString("P"); }
        }

        public int QuantidadeTotalPorTipo
        {
            get { return _quantidadeTotalPorTipo;  }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }
        /// <summary>
        /// XmlIgnore keeps this collection out of XmlSerializer output; the plain item list and the
        /// sorted views carry no such attribute.
        /// </summary>
        [XmlIgnore]
        public FechamentoCaixaPorServicoSivWinViewList FechamentoCaixaItens
        {
            get { return _fechamentoCaixaPorServicoItens; }
        }

        public List<ItensFechamentoCaixaPorServico> ItensFechamentoCaixaPorServico
        {
            get { return _itensFechamentoCaixaPorServicoSivWin; }
        }

        [XmlIgnore]
        public TotalizadorPortariaList TotalizadorPortaria
        {
            get { return _totalizadorPortariaList; }
        }
        public SortedBindingList<TotalizadorPortariaChild> TotalizadorPortariaListOrdenada
        {
            get { return _totalizadorPortariaListOrdenada; }
        }

        [XmlIgnore]
        public TotalizadorIndicacaoList TotalizadorIndicacao
        {
            get { return _totalizadorIndicacaoList; }
        }
        public SortedBindingList<TotalizadorIndicacaoChild> TotalizadorIndicacaoListOrdenada
        {
            get { return _totalizadorIndicacaoListOrdenada; }
        }

        [XmlIgnore]
        public TotalizadorAtendenteList TotalizadorAtendente
        {
            get { return _totalizadorAtendenteList; }
        }

        public SortedBindingList<TotalizadorAtendenteChild> TotalizadorAtendenteListOrdenada
        {
            get { return _totalizadorAtendenteListOrdenada; }
        }

        public decimal PercentualTotalPorTipo
        {
            get { return _percentualTotalPorTipo; }
        }

        public string PercentualTotalPorTipoString
        {
            get { return _percentualTotalPorTipo.ToString("P"); }
        }
        #endregion

        /// <summary>
        /// Returns null as the identity, so the object carries no key value.
        /// </summary>
        protected override object GetIdValue()
        {
            return null;
        }

        /// <summary>
        /// Role check on the current CSLA principal; GetFechamentoCaixaPorServico does not call it
        /// itself.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FecCaixaGet");
        }

        /// <summary>
        /// Loading and totalling all happen in the constructor, so the returned object is complete
        /// and every call queries the sources again.
        /// </summary>
        public static FechamentoCaixaPorServico GetFechamentoCaixaPorServico(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return new FechamentoCaixaPorServico(dataInicial, dataFinal, tipoRelatorio);
        }

        /// <summary>
        /// Fills two tables: FechamentoCaixa from this object's properties and FechamentoCaixaItems
        /// from the raw SivWin rows, so SIVPP items do not appear in the items table.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter adapter = new ObjectAdapter();
            DataSet ds = new DataSet("FechamentoCaixaDataSet");
            adapter.Fill(ds, "FechamentoCaixa", this);
            adapter.Fill(ds, "FechamentoCaixaItems", _fechamentoCaixaPorServicoItens);
            return ds;
        }

        /// <summary>
        /// Writes only the schema of that DataSet to fileName and hands the filled DataSet back for
        /// further use.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ret = this.GetDataSetRepresentation();
            ret.WriteXmlSchema(fileName);
            return ret;
        }
        #region Construtor
        private FechamentoCaixaPorServico(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _tipoRelatorio = tipoRelatorio;
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            // The report heading name is the NomeRazaoSocial of the organizational unit configured
            // in ParametrosOperacionais.
            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional unidadeOrganizacional =
                PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = unidadeOrganizacional.NomeRazaoSocial;

            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {

                string sql = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);

                // The upper bound passed is the day after DataFinal, e.g. a DataFinal at midnight
                // of the 10th passes midnight of the 11th, so rows stamped during the 10th can
                // fall inside the period.
                FechamentoCaixaPorServicoSivWinViewList servicosFechamentoCaixaPorServicoSvIWin =
                    FechamentoCaixaPorServicoSivWinViewList.GetPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sql);
                _fechamentoCaixaPorServicoItens = servicosFechamentoCaixaPorServicoSvIWin;
                // Runs before the SIVPP load so SivWin items take the first sequence numbers.
                ObterItensPorServicoSivWin(servicosFechamentoCaixaPorServicoSvIWin);


            }

            // CIPP, CIV and Descontaminacao read only SIVPP, and only when the integration
            // parameter is on; with it off those reports end up with no items and zero totals.
            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS)
                || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral))
            {
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string sql2 = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);

                    FechamentoCaixaPorServicoSIVPPViewList servicosFechamentoCaixaPorServicoSVIPP =
                        FechamentoCaixaPorServicoSIVPPViewList.GetPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sql2);
                    ObterItensPorServicoSIVPP(servicosFechamentoCaixaPorServicoSVIPP);
                }
            }
            // Merge point: from here the SivWin list holds both sources, SIVPP items after SivWin
            // ones, and the totalizers and counts below read only this merged list, so they must
            // follow this line.
            _itensFechamentoCaixaPorServicoSivWin.AddRange(_itensFechamentoCaixaPorServicoSIVPP.ToArray());
            // Totalizers take only non-cancelled items, while the counting loop below covers every
            // item.
            CalcularTotalizadoresServico();

            foreach (var item in _itensFechamentoCaixaPorServicoSivWin)
            {
                if (!item.Cancelado)
                    ++_quantidadeOsFormaPagamento;
                else
                    ++_quantidadeOsFormaPagamentoCanceladas;
            }
            // Percentages need each list's final ValorTotal, so this must follow
            // CalcularTotalizadoresServico; the report-level sums use += from zero, so running it
            // again would add them twice.
            CalcularPercentualTotalizadores(true);
            // Sorting comes last so the views reflect final quantities and percentages.
            OrdenarTotalizadores(true);
        }
        #endregion

        #region Métodos

        /// <summary>
        /// A row is ignored when an SIVPP item already has the same order number and the same
        /// TipoServico plus portaria text, compared as one concatenated string. A new item gets the
        /// next sequence number, and only non-cancelled rows add to the gross and net totals.
        /// Example: two rows for one order with TipoServico CIV and the same portaria give one
        /// item, and only the first row's values are summed.
        /// </summary>
        private void ObterItensPorServicoSIVPP(FechamentoCaixaPorServicoSIVPPViewList servicosFechamentoCaixaPorServicoSVIPP)
        {
            foreach (var servicoItem in servicosFechamentoCaixaPorServicoSVIPP)
            {
                if (_itensFechamentoCaixaPorServicoSIVPP.Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                    && (item.TipoServico + item.PortariaSubGrupoProjetoTipoServico).Equals(servicoItem.TipoServico + servicoItem.PortariaInmetro)).Count() == 0)
                {

                    ItensFechamentoCaixaPorServico itensFechamentoCaixaPorServico =
                        new ItensFechamentoCaixaPorServico(servicoItem, _sequencial++);

                    _itensFechamentoCaixaPorServicoSIVPP.Add(itensFechamentoCaixaPorServico);
                    if (!servicoItem.Cancelado)
                    {
                        _valorTotalBruto += servicoItem.ValorBrutoServico;
                        _valorTotalLiquido += servicoItem.ValorLiquidoServico;
                    }
                }
            }
        }

        /// <summary>
        /// Feeds each non-cancelled merged item to the three totalizers with the same gross and net
        /// values, always asking for the quantity to be raised.
        /// </summary>
        private void CalcularTotalizadoresServico()
        {
            foreach (ItensFechamentoCaixaPorServico itensFechamentoCaixaPorServico in _itensFechamentoCaixaPorServicoSivWin)
            {
                if (!itensFechamentoCaixaPorServico.Cancelado)
                {
                    CalcularTotalizadorTipoPortaria(itensFechamentoCaixaPorServico.PortariaSubGrupoProjetoTipoServico, itensFechamentoCaixaPorServico.TipoCsvNome,
                        itensFechamentoCaixaPorServico.ValorBrutoServico, itensFechamentoCaixaPorServico.ValorLiquidoServico, true);

                    CalcularTotalizadorIndicacao(itensFechamentoCaixaPorServico.Indicacao, itensFechamentoCaixaPorServico.ValorBrutoServico, itensFechamentoCaixaPorServico.ValorLiquidoServico, true);

                    CalcularTotalizadorAtendente(itensFechamentoCaixaPorServico.OrdemServicoEmitidoUsuarioNome,
                     itensFechamentoCaixaPorServico.ValorBrutoServico, itensFechamentoCaixaPorServico.ValorLiquidoServico, true);
                }
            }
        }

        /// <summary>
        /// Items whose indicacao is exactly "-" are left out, so the indicacao totals can be lower
        /// than the gross total. Otherwise GetBy finds the group by name; a missing group (null) is
        /// created with quantity 0 and this item's values, while an existing one gets the values
        /// added and, when asked, its quantity raised by one. The list totals grow by the item's
        /// values in both cases.
        /// </summary>
        private void CalcularTotalizadorIndicacao(string indicacao, decimal valorServico, decimal valorServicoLiquido, bool incrementarQuantidade)
        {
            if (indicacao.Equals("-"))
                return;
            TotalizadorIndicacaoChild totalizadorIndicacao = _totalizadorIndicacaoList.GetBy(indicacao);
            if (totalizadorIndicacao == null)
            {
                totalizadorIndicacao = TotalizadorIndicacaoChild.NewTotalizadorIndicacaoChild(indicacao, 0, valorServico, valorServicoLiquido);
                _totalizadorIndicacaoList.Add(totalizadorIndicacao);
            }
            else
            {
                totalizadorIndicacao.ValorCaptacao += valorServico;
                totalizadorIndicacao.ValorCaptacaoLiquido += valorServicoLiquido;
                if (incrementarQuantidade)
                    ++totalizadorIndicacao.Quantidade;
            }
            _totalizadorIndicacaoList.ValorTotal += valorServico;
            _totalizadorIndicacaoList.ValorTotalLiquido += valorServicoLiquido;
        }

        /// <summary>
        /// Portarias other than "203/2002" and "49/2010" form one group each. Those two are split
        /// by tipoCsv, keyed as the portaria, a space and the tipoCsv, e.g. "49/2010" with tipoCsv
        /// "X" becomes "49/2010 X". The same key is used for lookup and creation, so later items of
        /// that pair land in the same group.
        /// </summary>
        private void CalcularTotalizadorTipoPortaria(string portariaInmetro, string tipoCsv, decimal valorServico, decimal valorServicoLiquido, bool incrementarQuantidade)
        {
            TotalizadorPortariaChild totalizadorPortaria = null;
            if (!portariaInmetro.Equals("203/2002") && !portariaInmetro.Equals("49/2010"))
            {
                totalizadorPortaria = _totalizadorPortariaList.GetBy(portariaInmetro);
            }
            else
            {
                totalizadorPortaria = _totalizadorPortariaList.GetBy(string.Format("{0} {1}", portariaInmetro, tipoCsv));
            }
            // A new group starts with quantity 0 and this item's values; later items add their
            // values and, when asked, one to the quantity.
            if (totalizadorPortaria == null)
            {
                if (portariaInmetro.Equals("203/2002") || portariaInmetro.Equals("49/2010"))
                {
                    totalizadorPortaria = TotalizadorPortariaChild.NewTotalizadorPortariaChild(string.Format("{0} {1}", portariaInmetro, tipoCsv), 0, valorServico, valorServicoLiquido);
                    _totalizadorPortariaList.Add(totalizadorPortaria);
                }
                else
                {
                    totalizadorPortaria = TotalizadorPortariaChild.NewTotalizadorPortariaChild(portariaInmetro, 0, valorServico, valorServicoLiquido);
                    _totalizadorPortariaList.Add(totalizadorPortaria);
                }
            }
            else
            {
                totalizadorPortaria.ValorServico += valorServico;
                totalizadorPortaria.ValorServicoLiquido += valorServicoLiquido;
                if (incrementarQuantidade)
                    ++totalizadorPortaria.Quantidade;
            }
            // List-wide totals grow on every call and are the base that
            // CalcularPercentualTotalizadores hands to SetPercentual.
            _totalizadorPortariaList.ValorTotal += valorServico;
            _totalizadorPortariaList.ValorTotalLiquido += valorServicoLiquido;
        }

        /// <summary>
        /// Groups by the name of the user who issued the order, with the same create-or-add rules
        /// as the other totalizers and no excluded value.
        /// </summary>
        private void CalcularTotalizadorAtendente(string atendente, decimal valor, decimal valorLiquido, bool incrementarQuantidade)
        {
            TotalizadorAtendenteChild totalizadoratendente = _totalizadorAtendenteList.GetBy(atendente);
            if (totalizadoratendente == null)
            {
                totalizadoratendente = TotalizadorAtendenteChild.NewTotalizadorAtendenteChild(atendente, 0, valor, valorLiquido);
                _totalizadorAtendenteList.Add(totalizadoratendente);
            }
            else
            {
                totalizadoratendente.ValorServico += valor;
                totalizadoratendente.ValorServicoLiquido += valorLiquido;
                if (incrementarQuantidade)
                    ++totalizadoratendente.Quantidade;
            }
            _totalizadorAtendenteList.ValorTotal += valor;
            _totalizadorAtendenteList.ValorTotalLiquido += valorLiquido;
        }

        /// <summary>
        /// For each list, every child receives the list's ValorTotal through SetPercentual, then
        /// the child's quantity and percentage are added to the report-level totals shown by the
        /// QuantidadeTotal... and PercentualTotal... properties.
        /// </summary>
        private void CalcularPercentualTotalizadores(bool isFormaPagamento)
        {
            foreach (TotalizadorPortariaChild totalizadorPortaria in _totalizadorPortariaList)
            {
                totalizadorPortaria.SetPercentual(_totalizadorPortariaList.ValorTotal);
                _quantidadeTotalPorTipo += totalizadorPortaria.Quantidade;
                _percentualTotalPorTipo += totalizadorPortaria.Percentual;
            }
            foreach (TotalizadorIndicacaoChild totalizadorIndicacao in _totalizadorIndicacaoList)
            {
                totalizadorIndicacao.SetPercentual(_totalizadorIndicacaoList.ValorTotal);
                _quantidadeTotalPorIndicacao += totalizadorIndicacao.Quantidade;
                _percentualTotalPorIndicacao += totalizadorIndicacao.Percentual;
            }
            foreach (TotalizadorAtendenteChild totalizadorAtendente in _totalizadorAtendenteList)
            {
                totalizadorAtendente.SetPercentual(_totalizadorAtendenteList.ValorTotal);
                _quantidadeTotalPorUsuario += totalizadorAtendente.Quantidade;
                _percentualTotalPorUsuario += totalizadorAtendente.Percentual;
            }
        }

        /// <summary>
        /// Wraps each totalizer list in a CSLA SortedBindingList sorted by Quantidade, largest
        /// first; the underlying lists keep their insertion order.
        /// </summary>
        private void OrdenarTotalizadores(bool isFormaPagamento)
        {
            _totalizadorIndicacaoListOrdenada = new SortedBindingList<TotalizadorIndicacaoChild>(_totalizadorIndicacaoList);
            _totalizadorIndicacaoListOrdenada.ApplySort("Quantidade", System.ComponentModel.ListSortDirection.Descending);
            _totalizadorPortariaListOrdenada = new SortedBindingList<TotalizadorPortariaChild>(_totalizadorPortariaList);
            _totalizadorPortariaListOrdenada.ApplySort("Quantidade", System.ComponentModel.ListSortDirection.Descending);
            _totalizadorAtendenteListOrdenada = new SortedBindingList<TotalizadorAtendenteChild>(_totalizadorAtendenteList);
            _totalizadorAtendenteListOrdenada.ApplySort("Quantidade", System.ComponentModel.ListSortDirection.Descending);
        }

        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string strSql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    strSql += " AND TipoServico = 'LG'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    strSql += " AND TipoServico = 'LD'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    strSql += " AND TipoServico = 'SR'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    strSql += " AND TipoServico = 'LS'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    strSql += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    strSql += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    strSql += "AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    strSql += "AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'";
                    break;
                default:
                    strSql += "AND (TipoServico <> 'LA' AND TipoServico <> 'SA')";
                    break;
            }
            return strSql;
        }

        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string strSql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    strSql += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    strSql += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    strSql += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    strSql += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    strSql += " AND TipoServico = 'CIPP' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CI:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }
            return strSql;
        }

        /// <summary>
        /// Same loading rule as the SIVPP version, except the duplicate key is order number plus
        /// TipoServico only; since the SIVPP list is still separate at this point, SivWin rows are
        /// checked only against other SivWin rows.
        /// </summary>
        private void ObterItensPorServicoSivWin(FechamentoCaixaPorServicoSivWinViewList servicosFechamentoCaixaPorServicoSivWin)
        {
            foreach (var servicoItem in servicosFechamentoCaixaPorServicoSivWin)
            {
                if (_itensFechamentoCaixaPorServicoSivWin.Where(item => item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString)
                    && item.TipoServico.Equals(servicoItem.TipoServico)).Count() == 0)
                {

                    ItensFechamentoCaixaPorServico itensFechamentoCaixaPorServico =
                        new ItensFechamentoCaixaPorServico(servicoItem, _sequencial++);

                    _itensFechamentoCaixaPorServicoSivWin.Add(itensFechamentoCaixaPorServico);

                    if (!servicoItem.Cancelado)
                    {
                        _valorTotalBruto += servicoItem.ValorBrutoServico;
                        _valorTotalLiquido += servicoItem.ValorLiquidoServico;
                    }
                }
            }
        }
        #endregion

    }
}
