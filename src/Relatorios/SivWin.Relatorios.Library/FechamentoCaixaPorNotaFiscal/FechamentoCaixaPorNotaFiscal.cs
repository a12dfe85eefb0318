/*
 * Builds a read-only cash-closing report grouped by invoice (nota fiscal). It loads service rows
 * for a date range from two view sources, SivWin and then SIVPP, and queries by issue date or by
 * due date depending on the report type. Each source's rows are collapsed into one item per
 * invoice number and appended to a shared item list, with a running sequence number. The
 * constructor then sums the values of invoices that are not cancelled, builds tax-retention totals
 * and per-contratante totals, sorts the contratante totals by quantity in descending order, and
 * computes an average value. If both sources throw, the constructor returns early: all totals stay
 * at zero, the tax list stays empty and the sorted list stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SIVRelatorios.Library.Enums;
using Csla;
using SIV.Library;
using SIV.Library.Parametros;

using System.ComponentModel;
using SIVRelatorios.Library.Queries;
using SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal;
using System.Xml.Serialization;
using PrincipalLibrary.UnidadesOrganizacionais;
using Otimiza;

namespace SIVRelatorios.Library.FechamentoCaixaPorNotaFiscal
{
    /// <summary>
    /// A CSLA read-only object whose report data is filled only by the private constructor, which
    /// is reached through GetFechamentoCaixaPorNotaFiscal.
    /// </summary>
    [Serializable()]
    public class FechamentoCaixaPorNotaFiscal : ReadOnlyBase<FechamentoCaixaPorNotaFiscal>
    {
        #region Atributos

        /// <summary>
        /// Running item number, set to 1 in the constructor and shared by both loading methods.
        /// SivWin items take the first numbers and SIVPP items continue from where SivWin stopped.
        /// </summary>
        int _sequencial;
        /// <summary>
        /// Composite format used by every currency *String property. {0:C} formats with the current
        /// culture's currency symbol and decimals.
        /// </summary>
        const string FORMATAR_MOEDA = "{0:C}";

        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _nomeItl = string.Empty;
        decimal _valorTotalNFSemCanceladas;
        decimal _valorTotalLiquidoNotaFiscal;
        decimal _valorTotalMedio;
        decimal _valorTotalISS;
        decimal _retencaoTotalIR;
        decimal _retencaoTotalPIS;
        decimal _retencaoTotalCOFINS;
        decimal _retencaoTotalCS;
        int _totalNotaFiscaisSemCancelados;
        decimal _valorTotalBrutoNotaFiscal; 
        decimal _percentualTotal;
        int _quantidadeNotasFicaisCanceladas;
        int _quantidadeTotalPorContratante;
        /// <summary>
        /// Chooses which query is used: Emissao reads by issue period, and any other value reads by
        /// due-date period.
        /// </summary>
        EnumTipoData _tipoRelatorio;

        /// <summary>
        /// One entry per invoice. The SivWin items are added first, then the SIVPP items, in query
        /// order.
        /// </summary>
        private List<ItensFechamentoCaixaPorNotaFiscal> _itensFechamento = new List<ItensFechamentoCaixaPorNotaFiscal>();
        FechamentoCaixaPorNotaFiscalSivWinViewList _fechamentoCaixaPorNotaFiscalItens;
        TotalizadorImpostoList _totalizadorImpostoList = TotalizadorImpostoList.NewTotalizadorImpostoList();
        TotalizadorPorContratanteList _totalizadorPorContratanteList = TotalizadorPorContratanteList.NewTotalizadorPorContratanteList();
        /// <summary>
        /// Sorted wrapper over _totalizadorPorContratanteList, created only at the end of a
        /// successful constructor run. It is null when both loads fail.
        /// </summary>
        SortedBindingList<TotalizadorPorContratanteChild> _totalizadorContratanteListOrdenada;

        #endregion

        #region  Propriedades

        public DateTime DataInical
        {
            get { return this._dataInicial; }
            set { this._dataInicial = value; }
        }

        public string DataInicialString
        {
            // Formats the date as two-digit day, two-digit month and four-digit year, separated by
            // slashes. The time part is dropped.
            get { return this._dataInicial.ToString("dd/MM/yyyy"); }
        }

        public DateTime DataFinal
        {
            get { return this._dataFinal; }
            set { this._dataFinal = value; }
        }

        public String DataFinalString
        {
            get { return this._dataFinal.ToString("dd/MM/yyyy"); }
        }

        public string NomeItl
        {
            get { return this._nomeItl; }
            set { this._nomeItl = value; }
        }

        public decimal ValorTotalNFSemCanceladas
        {
            get { return this._valorTotalNFSemCanceladas; }
            set { this._valorTotalNFSemCanceladas = value; }
        }
        public String ValorTotalNFSemCanceladasString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalNFSemCanceladas); }
        }

        public decimal ValorTotalLiquidoNotaFiscal
        {
            get { return this._valorTotalLiquidoNotaFiscal; }
            set { this._valorTotalLiquidoNotaFiscal = value; }
        }
        public String ValorTotalLiquidoNotaFiscalString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalLiquidoNotaFiscal); }
        }

        public decimal ValorTotalMedio
        {
            get { return this._valorTotalMedio; }
            set { this._valorTotalMedio = value; }
        }
        public String ValorTotalMedioString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalMedio); }
        }

        public decimal ValorTotalISS
        {
            get { return this._valorTotalISS; }
            set { this._valorTotalISS = value; }
        }
        public String ValorTotalISSString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalISS); }
        }

        public decimal RetencaoTotalCS
        {
            get { return this._retencaoTotalCS; }
            set { this._retencaoTotalCS = value; }
        }
        public String RetencaoTotalCSString
        {
            get { return string.Format(FORMATAR_MOEDA, this._retencaoTotalCS); }
        }

        public decimal RetencaoToalCOFINS
        {
            get { return this._retencaoTotalCOFINS; }
            set { this._retencaoTotalCOFINS = value; }
        }
        public String RetencaoTotalCOFINSString
        {
            get { return string.Format(FORMATAR_MOEDA, this._retencaoTotalCOFINS); }
        }

        public decimal RetencaoTotalPIS
        {
            get { return this._retencaoTotalPIS; }
            set { this._retencaoTotalPIS = value; }
        }
        public String RetencaoTotalPISString
        {
            get { return string.Format(FORMATAR_MOEDA, this._retencaoTotalPIS); }
        }

        public decimal RetencaoTotalIR
        {
            get { return this._retencaoTotalIR; }
            set { this._retencaoTotalIR = value; }
        }
        public String RetencaoTotalIRString
        {
            get { return string.Format(FORMATAR_MOEDA, this._retencaoTotalIR); }
        }

        /// <summary>
        /// Despite its name, this returns the number of invoices whose first row was not flagged as
        /// cancelled. It does not count services.
        /// </summary>
        public int TotalServicosSemCancelados
        {
            get { return this._totalNotaFiscaisSemCancelados; }
            set { this._totalNotaFiscaisSemCancelados = value; }
        }

        /// <summary>
        /// Read-only sum of the gross values of invoices that are not cancelled, accumulated in the
        /// constructor.
        /// </summary>
        public decimal ValorTotalBrutoNotaFiscal
        {
            get { return this._valorTotalBrutoNotaFiscal; }
                    }
        public String ValorTotalBrutoNotaFiscalString
        {
            get { return string.Format(FORMATAR_MOEDA, this._valorTotalBrutoNotaFiscal); }
        }

        public decimal PercentualTotal
        {
            get { return this._percentualTotal; }
            set { this._percentualTotal = value; }
        }
        public String PercentualTotalString
        {
            // The "P" format multiplies the value by 100, so 0.25 is shown as a culture-formatted
            // 25%.
            get { return this._percentualTotal.ToString("P"); }
        }
        public int QuantidadeNotaFiscalCanceladas
        {
            get { return this._quantidadeNotasFicaisCanceladas; }
            set { this._quantidadeNotasFicaisCanceladas = value; }
        }

        /// <summary>
        /// Sum of Quantidade across all contratante totals, computed once in
        /// CalcularPercentualTotalizadores.
        /// </summary>
        public int QuantidadeTotalPorContratante
        {
            get { return this._quantidadeTotalPorContratante; }
                    }

        public EnumTipoData TipoRelatorio
        {
            get { return this._tipoRelatorio; }
            set { this._tipoRelatorio = value; }
        }

        /// <summary>
        /// Excluded from XML serialization along with the totalizer lists. ItensFechamento has no
        /// such attribute, so it is serialized.
        /// </summary>
        [XmlIgnoreAttribute]
        public FechamentoCaixaPorNotaFiscalSivWinViewList FechamentoCaixaItens
        {
            get { return this._fechamentoCaixaPorNotaFiscalItens; }
                    }

        public List<ItensFechamentoCaixaPorNotaFiscal> ItensFechamento
        {
            get { return this._itensFechamento; }
        }

        [XmlIgnoreAttribute]
        public TotalizadorImpostoList TotalizadorImposto
        {
            get { return this._totalizadorImpostoList; }
        }

        [XmlIgnoreAttribute]
        public TotalizadorPorContratanteList TotalizadorPorContratante
        {
            get { return this._totalizadorPorContratanteList; }
        }

        public SortedBindingList<TotalizadorPorContratanteChild> TotalizadorContratanteListOrdenada
        {
            get { return this._totalizadorContratanteListOrdenada; }
                    }

        #endregion

        #region Métodos
        /// <summary>
        /// The report has no identity value, so this returns null.
        /// </summary>
        protected override object GetIdValue()
        {
            return null;
        }

        /// <summary>
        /// Checks the CSLA ApplicationContext user for the "FecCaixaGet" role. The factory below
        /// does not call this check itself.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("FecCaixaGet");
        }

        /// <summary>
        /// All querying and totalling happen synchronously inside the constructor this calls.
        /// </summary>
        public static FechamentoCaixaPorNotaFiscal GetFechamentoCaixaPorNotaFiscal(DateTime dataInicial, DateTime dataFinal, EnumTipoData tipoRelatorio)
        {
            return new FechamentoCaixaPorNotaFiscal(dataInicial, dataFinal, tipoRelatorio);
        }

        private FechamentoCaixaPorNotaFiscal(DateTime dataInicial, DateTime dataFinal, EnumTipoData tipoRelatorio)
        {
            this._tipoRelatorio = tipoRelatorio;
            this._dataInicial = dataInicial;
            this._dataFinal = dataFinal;
            this._sequencial = 1;
            // Looks up the current organizational unit from the operational parameters to fill
            // _nomeItl. This happens before either query's try block.
            UnidadeOrganizacional ItlAtual = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            this._nomeItl = ItlAtual.NomeRazaoSocial;
            FechamentoCaixaPorNotaFiscalSivWinViewList fechamentoCaixaPorNotaFiscalSivWinItens;
            // Counts the sources whose load threw. Each source has its own try, so a failure in
            // one still lets the other load. The exceptions themselves are discarded.
            int quantidadeFalhas = 0;
            try
            {
                if (this._tipoRelatorio.Equals(EnumTipoData.Emissao))
                {
                    // The end of the range is moved to the last second of the final day. For
                    // example, a final date at 00:00:00 becomes 23:59:59 of the same day, so that
                    // whole day is included.
                    fechamentoCaixaPorNotaFiscalSivWinItens = FechamentoCaixaPorNotaFiscalSivWinViewList.GetPorPeriodoEmissao(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1));
                }
                else
                {
                    fechamentoCaixaPorNotaFiscalSivWinItens = FechamentoCaixaPorNotaFiscalSivWinViewList.GetPorPeriodoVencimento(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1));
                }
                // Grouping runs inside the try. If it throws partway through, the items already
                // added to _itensFechamento stay in the list.
                ObterItensFechamentoCaixaPorNotaFiscalSivWin(fechamentoCaixaPorNotaFiscalSivWinItens);
            }
            catch (Exception)
            {
                quantidadeFalhas++;
            }

            //SIVPP
            FechamentoCaixaPorNotaFiscalSIVPPViewList fechamentoCaixaPorNotaFiscalSIVPPItens;

            try
            {
                if (this._tipoRelatorio.Equals(EnumTipoData.Emissao))
                {
                    fechamentoCaixaPorNotaFiscalSIVPPItens = FechamentoCaixaPorNotaFiscalSIVPPViewList.GetPorPeriodoEmissao(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1));
                }
                else
                {
                    fechamentoCaixaPorNotaFiscalSIVPPItens = FechamentoCaixaPorNotaFiscalSIVPPViewList.GetPorPeriodoVencimento(this._dataInicial, this._dataFinal.AddDays(1).AddSeconds(-1));
                }

                ObterItensFechamentoCaixaPorNotaFiscalSIVPP(fechamentoCaixaPorNotaFiscalSIVPPItens);
            }
            catch (Exception)
            {
                quantidadeFalhas++;
            }

            // The report is abandoned only when both sources fail. If just one fails, the report
            // is built from the other source alone.
            if (quantidadeFalhas == 2)
            {
                return;
            }

            // Only invoices not flagged as cancelled contribute. ISS is added only when it was
            // retained, while IR, PIS, COFINS and CS are always added. The net value goes into
            // both _valorTotalLiquidoNotaFiscal and _valorTotalNFSemCanceladas, so the two sums
            // match.
            foreach (var itemCaixa in this._itensFechamento)
            {
                if (!itemCaixa.NotaFiscalCancelada)
                {
                    _valorTotalLiquidoNotaFiscal += itemCaixa.ValorLiquidoNotaFiscal;
                    _valorTotalBrutoNotaFiscal += itemCaixa.ValorBrutoNotaFiscal;
                    if (itemCaixa.IssRetido)
                    {
                        _valorTotalISS += itemCaixa.ValorIss;
                    }

                    this._retencaoTotalIR += itemCaixa.ValorIR;
                    this._retencaoTotalPIS += itemCaixa.ValorPIS;
                    this._retencaoTotalCOFINS += itemCaixa.ValorCOFINS;
                    this._retencaoTotalCS += itemCaixa.ValorCS;

                    this._valorTotalNFSemCanceladas += itemCaixa.ValorLiquidoNotaFiscal;

                    // Contratante totals additionally require the item-level Cancelado flag to be
                    // false.
                    if (!itemCaixa.Cancelado)
                    {
                        CalcularTotalizadorContratante(itemCaixa.NomeRazaoSocial, itemCaixa.ValorLiquidoServico, itemCaixa.ValorLiquidoNotaFiscal);
                    }
                }
            }

            // Adds five fixed entries in this order, each with its label and accumulated
            // retention. Entries are added even when their value is zero.
            TotalizadorImpostoChild tmpChild = null;
            tmpChild = TotalizadorImpostoChild.NewTotalizadorImpostoChild("Retenção ISS", this._valorTotalISS);
            this._totalizadorImpostoList.Add(tmpChild);

            tmpChild = TotalizadorImpostoChild.NewTotalizadorImpostoChild("Retenção IR ", this._retencaoTotalIR);
            this._totalizadorImpostoList.Add(tmpChild);

            tmpChild = TotalizadorImpostoChild.NewTotalizadorImpostoChild("Retenção PIS", this._retencaoTotalPIS);
            this._totalizadorImpostoList.Add(tmpChild);

            tmpChild = TotalizadorImpostoChild.NewTotalizadorImpostoChild("Retenção COFINS", this._retencaoTotalCOFINS);
            this._totalizadorImpostoList.Add(tmpChild);

            tmpChild = TotalizadorImpostoChild.NewTotalizadorImpostoChild("Retenção CS", this._retencaoTotalCS);
            this._totalizadorImpostoList.Add(tmpChild);

            // Sorts by Quantidade in descending order. The percentages are then set on the same
            // child objects that this wrapper exposes.
            this._totalizadorContratanteListOrdenada = new SortedBindingList<TotalizadorPorContratanteChild>(this._totalizadorPorContratanteList);
            this._totalizadorContratanteListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);
            this.CalcularPercentualTotalizadores(true);
        }

        /// <summary>
        /// Collapses the view rows into one item per invoice. A new item starts only when a row's
        /// number differs from the last item created. When that happens, every row with that number
        /// anywhere in the list is collected. This expects the rows of one invoice to be adjacent.
        /// </summary>
        private void ObterItensFechamentoCaixaPorNotaFiscalSivWin(FechamentoCaixaPorNotaFiscalSivWinViewList servicosFechamentoCaixaPorNotaFiscalSivWin)
        {
            ItensFechamentoCaixaPorNotaFiscal itemNota = null;
            foreach (FechamentoCaixaPorNotaFiscalSivWinViewChild servicoItem in servicosFechamentoCaixaPorNotaFiscalSivWin)
            {
                // The item stores the invoice number as a string, so the row's number is converted
                // with ToString before comparing. The Where below compares the raw number values.
                if (itemNota == null || !itemNota.NumeroNotaFiscal.Equals(servicoItem.NumeroNotaFiscal.ToString()))
                {
                    // Where is deferred, so the rows are filtered when the inner foreach runs, and
                    // this happens once per new invoice.
                    IEnumerable<FechamentoCaixaPorNotaFiscalSivWinViewChild> servicos = servicosFechamentoCaixaPorNotaFiscalSivWin.
                                                                                Where(
                                                                                    itemNotaFiscal =>
                                                                                    itemNotaFiscal.NumeroNotaFiscal.Equals(servicoItem.NumeroNotaFiscal)
                                                                                );

                    // The invoice is counted as cancelled or not according to the first row seen
                    // for that number.
                    if (servicoItem.NotaFiscalCancelada)
                    {
                        this._quantidadeNotasFicaisCanceladas++;
                    }
                    else
                    {
                        this._totalNotaFiscaisSemCancelados++;
                    }
                    // Post-increment: the first item created gets 1, the next gets 2, and so on
                    // across both sources.
                    itemNota = new ItensFechamentoCaixaPorNotaFiscal(servicoItem, this._sequencial++);

                    foreach (FechamentoCaixaPorNotaFiscalSivWinViewChild servico in servicos)
                    {
                        // Cancelled services stay in the item's listing but contribute zero net
                        // and gross values. AlterarItemCancelado is called on the row before the
                        // row is concatenated.
                        if (servico.Cancelado)
                        {
                            servico.AlterarItemCancelado();
                            // The vehicle text is the plate and the chassis joined by a slash.
                            itemNota.Concatenar(servico.NumeroOrdemServico.ToString(), servico.Portaria, String.Format("{0}/{1}", servico.Placa, servico.Chassi), 0, 0);
                        }
                        else
                        {
                            itemNota.Concatenar(servico.NumeroOrdemServico.ToString(), servico.Portaria, String.Format("{0}/{1}", servico.Placa, servico.Chassi), servico.ValorLiquidoServico, servico.ValorBrutoServico);
                        }
                    }
                    this._itensFechamento.Add(itemNota);
                }
            }
        }

        /// <summary>
        /// Same grouping as the SivWin method, applied to the SIVPP view types. It continues the
        /// shared sequence and the shared invoice counters.
        /// </summary>
        private void ObterItensFechamentoCaixaPorNotaFiscalSIVPP(FechamentoCaixaPorNotaFiscalSIVPPViewList servicosFechamentoCaixaPorNotaFiscalSIVPP)
        {
            ItensFechamentoCaixaPorNotaFiscal itemNota = null;
            foreach (FechamentoCaixaPorNotaFiscalSIVPPViewChild servicoItem in servicosFechamentoCaixaPorNotaFiscalSIVPP)
            {
                // Compares the stored string invoice number with the converted row number, as in
                // the SivWin version.
                if (itemNota == null || !itemNota.NumeroNotaFiscal.Equals(servicoItem.NumeroNotaFiscal.ToString()))
                {
                    IEnumerable<FechamentoCaixaPorNotaFiscalSIVPPViewChild> servicos = servicosFechamentoCaixaPorNotaFiscalSIVPP.
                                                                                Where(
                                                                                    itemNotaFiscal =>
                                                                                    itemNotaFiscal.NumeroNotaFiscal.Equals(servicoItem.NumeroNotaFiscal)
                                                                                );

                    if (servicoItem.NotaFiscalCancelada)
                    {
                        this._quantidadeNotasFicaisCanceladas++;
                    }
                    else
                    {
                        this._totalNotaFiscaisSemCancelados++;
                    }
                    itemNota = new ItensFechamentoCaixaPorNotaFiscal(servicoItem, this._sequencial++);

                    // A service flagged as cancelled is added with zero values. Other services
                    // carry their net and gross values into the item.
                    foreach (FechamentoCaixaPorNotaFiscalSIVPPViewChild servico in servicos)
                    {
                        if (servico.Cancelado)
                        {
                            servico.AlterarItemCancelado();
                            itemNota.Concatenar(servico.NumeroOrdemServico.ToString(), servico.Portaria, String.Format("{0}/{1}", servico.Placa, servico.Chassi), 0, 0);
                        }
                        else
                        {
                            itemNota.Concatenar(servico.NumeroOrdemServico.ToString(), servico.Portaria, String.Format("{0}/{1}", servico.Placa, servico.Chassi), servico.ValorLiquidoServico, servico.ValorBrutoServico);
                        }
                    }
                    this._itensFechamento.Add(itemNota);
                }
            }
        }

        /// <summary>
        /// Accumulates one invoice into the total for its contratante, matched by the name string,
        /// so entries with identical names merge. The first invoice creates a child with 0 as its
        /// second argument and the given values. Each later invoice adds 1 to Quantidade and adds
        /// its values to the existing child.
        /// </summary>
        private void CalcularTotalizadorContratante(string contratante, decimal valorLiquidoServico, decimal ValorLiquidoNotaFiscal)
        {
            TotalizadorPorContratanteChild totalizador = null;
            // GetBy returns null when no child for this name exists yet, which triggers creation.
            totalizador = _totalizadorPorContratanteList.GetBy(contratante);
            if (totalizador == null)
            {
                totalizador = TotalizadorPorContratanteChild.NewTotalizadorContratanteChild(contratante, 0,
                                                                                                valorLiquidoServico, ValorLiquidoNotaFiscal);
                this._totalizadorPorContratanteList.Add(totalizador);
            }
            else
            {
                totalizador.Quantidade++;
                totalizador.ValorLiquidoServico += valorLiquidoServico;
                totalizador.ValorLiquidoNotaFiscal += ValorLiquidoNotaFiscal;
            }
            // List-level sums grow on every call. ValorTotal is the sum of service net values, and
            // it is later used as the base for each child's percentage.
            this._totalizadorPorContratanteList.ValorTotal += valorLiquidoServico;
            this._totalizadorPorContratanteList.ValorLiquidoTotalNotaFiscal += ValorLiquidoNotaFiscal;
        }

        /// <summary>
        /// The isFormaPagamento argument is not read here. This adds up Quantidade into
        /// _quantidadeTotalPorContratante using +=, so the method must run only once per report.
        /// </summary>
        private void CalcularPercentualTotalizadores(bool isFormaPagamento)
        {
            foreach (var item in this._totalizadorPorContratanteList)
            {
                _quantidadeTotalPorContratante += item.Quantidade;
                // Each child receives the list's overall service net total. SetPercentual works
                // out the child's share from it.
                item.SetPercentual(this._totalizadorPorContratanteList.ValorTotal);
            }

            // The guard avoids dividing by zero. With no invoices that are not cancelled, the
            // average stays 0.
            if (_totalNotaFiscaisSemCancelados > 0)
            {
                // Average net value per invoice that is not cancelled. For example, 1500 spread
                // over 3 invoices gives 500.
                this._valorTotalMedio = (this._valorTotalNFSemCanceladas / this._totalNotaFiscaisSemCancelados);
            }
        }
        #endregion
    }
}
