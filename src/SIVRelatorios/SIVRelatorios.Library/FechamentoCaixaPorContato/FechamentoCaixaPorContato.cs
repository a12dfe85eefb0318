#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Principal;
using Csla;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIV.Library.Enums;
using SIV.Library.Parametros;
using SIV.Library.Servicos;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento;
using SIVRelatorios.Library.Views.FechamentoCaixaPorContato;

#endregion

namespace SIVRelatorios.Library.FechamentoCaixaPorContato
{
    /// <summary>
    /// Classe que contém os registros dos relatório de servicos ligados ao contato da ordem de serviço.
    /// </summary>
    [Serializable]
    public class FechamentoCaixaPorContato : ReadOnlyBase<FechamentoCaixaPorContato>
    {
        #region Constantes.

        /// <summary>
        /// Modelo de formatação monetária.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";

        #endregion

        #region Campos
        
        /// <summary>
        /// Campo que especifica a data inicial do filtro
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;

        /// <summary>
        /// Campo que especifica a data final do filtro
        /// </summary>
        private DateTime _dataFinal = DateTime.MaxValue;

        /// <summary>
        /// Campo que especifica o nome da ITL
        /// </summary>
        private String _nomeItl = string.Empty;

        /// <summary>
        /// Campo que especifica dpara ordenar a tabela.
        /// </summary>
        private int _sequencial = 1;

        /// <summary>
        /// Lista dos valores retornados pela procedure FechamentoCaixaPorContato
        /// </summary>
        private List<ItensFechamentoCaixaPorContato> _itensFechamento = new List<ItensFechamentoCaixaPorContato>();

        /// <summary>
        /// Lista com os itens de fechamento da base do SIVPP.
        /// </summary>
        private List<ItensFechamentoCaixaPorContato> _itensFechamentoSIVPP = new List<ItensFechamentoCaixaPorContato>();

        /// <summary>
        /// TotalizadorPagamentoList
        /// </summary>
        private TotalizadorPagamentoList _totalizadorPagamentoList =
            TotalizadorPagamentoList.NewTotalizadorPagamentoList();

        /// <summary>
        /// Lista totalizadora dos tipos de serviços realizados na LCT.
        /// </summary>
        private TotalizadorPortariaList _totalizadorPortariaList =
            TotalizadorPortariaList.NewTotalizadorPortariaList();

        /// <summary>
        /// TotalizadorContatoList
        /// </summary>
        private TotalizadorContatoList _totalizadorContatoList =
            TotalizadorContatoList.NewTotalizadorContatoList();

        /// <summary>
        /// Lista com os itens de fechamento da base do SivWin.
        /// </summary>
        private List<ItensFechamentoCaixaPorContato> _itensFechamentoSivWin = new List<ItensFechamentoCaixaPorContato>();

        /// <summary>
        /// SortedBindingList(FechamentoCaixaPorContatoSivWinViewChild)
        /// </summary>
        private SortedBindingList<FechamentoCaixaPorContatoSivWinViewChild> _sortedList;

        /// <summary>
        /// Soma dos valores dos serviços.
        /// </summary>
        private decimal _valorTotal;

        /// <summary>
        /// Soma dos valores dos serviços brutos.
        /// </summary>
        private decimal _valorTotalBruto;

        /// <summary>
        /// Campo que serve para realizar a conferencia de quantidade de servicos retornados.
        /// </summary>
        private int _quantidadeServicosContato;

        /// <summary>
        /// Campo que serve para realizar a conferencia de quantidade de servicos cancelados retornados.
        /// </summary>
        private int _quantidadeServicosContatoCanceladas;

        /// <summary>
        /// Campo que serve para somatorio da quantidade por tipo de serviço.
        /// </summary>
        private int _quantidadeTotalPorTipo;

        /// <summary>
        /// Campo que serve para somatorio da quantidade por contato de serviço.
        /// </summary>
        private int _quantidadeTotalPorContato;

        /// <summary>
        /// Campo Valor medio por tipo.
        /// </summary>
        private decimal _valorMedioTotalPorTipo;

        /// <summary>
        /// Campo percentual total por tipso de serviço.
        /// </summary>
        private decimal _percentualTotalPorTipo;

        /// <summary>
        /// Campo percentual total por contato de serviço.
        /// </summary>
        private decimal _percentualTotalPorContato;

        /// <summary>
        /// Campo que serve para somatorio de quantidade.
        /// </summary>
        private int _quantidadeTotalPorFormaPagamento;

        /// <summary>
        /// Campo que serve para somatorio de quantidade em decimal.
        /// </summary>
        private decimal _percentualTotalPorFormaPagamento;

        /// <summary>
        /// Campo que especifica o tipo de relatório
        /// </summary>
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;

        /// <summary>
        /// Campo de enum para cmaparar qual o tipo de contato
        /// </summary>
        private EnumTipoContato _tipoContato;

        /// <summary>
        /// Coleção ordenada dos pagamentos
        /// </summary>
        private SortedBindingList<TotalizadorPagamentoChild> _totalizadorPagamentoListOrdenada;

        /// <summary>
        /// Coleção ordenada dos contatos
        /// </summary>
        private SortedBindingList<TotalizadorContatoChild> _totalizadorContatoListOrdenada;

        /// <summary>
        /// Coleção ordenada das portarias
        /// </summary>
        private SortedBindingList<TotalizadorPortariaChild> _totalizadorPortariaListOrdenada;

        #endregion

        #region Propriedades

        /// <summary>
        /// Propriedade que guarda a lista ordenada
        /// </summary>
        public SortedBindingList<FechamentoCaixaPorContatoSivWinViewChild> SortedList
        {
            get { return _sortedList; }
        }

        /// <summary>
        /// Propriedade que especifica a data inicial
        /// </summary>
        public DateTime DataInical
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        /// <summary>
        /// Propriedade que faz o get em forma de string da data inicial.
        /// </summary>
        public string DataInicialString
        {
            // In a custom format "/" stands for the current culture's date separator, so the text
            // follows the culture.
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Propriedade que especifica a a data final inicial
        /// </summary>
        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        /// <summary>
        /// Propriedade que faz o get em forma de string da data final.
        /// </summary>
        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Propriedade que especifica o nome da ITL
        /// </summary>
        public String NomeItl
        {
            get { return _nomeItl; }
            set { _nomeItl = value; }
        }

        /// <summary>
        /// Propriedade que retorn a coleção de fechamento de caixa.
        /// </summary>
        public List<ItensFechamentoCaixaPorContato> ItensFechamento
        {
            get { return _itensFechamento; }
        }

        /// <summary>
        /// Propriedade que retorna o valor dos pagamentos.
        /// </summary>
        public decimal ValorTotal
        {
            get { return _valorTotal; }
            set { _valorTotal = value; }
        }

        /// <summary>
        /// Propriedade que retorna o valor dos pagamentos brutos.
        /// </summary>
        public decimal ValorTotalBruto
        {
            get { return _valorTotalBruto; }
            set { _valorTotalBruto = value; }
        }

        public string ValorTotalString
        {
            // "{0:C}" uses the current culture's currency symbol and decimals.
            get { return String.Format(FORMATAR_MOEDA, _valorTotal); }
        }

        public string ValorTotalBrutoString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorTotalBruto); }
        }

        /// <summary>
        /// Propriedade que retorna a quantidade de serviços na forma de pagamento.
        /// </summary>
        public int QuantidadeOsFormaPagamento
        {
            // Exposes the service count built in CalcularTotalizadoresContato: one per OS and
            // service key, cancelled ones excluded.
            get { return _quantidadeServicosContato; }
            set { _quantidadeServicosContato = value; }
        }

        /// <summary>
        /// Propriedade que retorna o número de OS do tipo cancelada na forma de pagamento.
        /// </summary>
        public int QuantidadeOsFormaPagamentoCanceladas
        {
            // Exposes the cancelled count built in CalcularTotalizadoresContato, one per cancelled
            // OS or key.
            get { return _quantidadeServicosContatoCanceladas; }
            set { _quantidadeServicosContatoCanceladas = value; }
        }

        public SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento.TotalizadorPagamentoList TotalizadorPagamento
        {
            get { return _totalizadorPagamentoList; }
        }

        /// <summary>
        /// Propriedade que retorna a lista totalizadora por portaria.
        /// </summary>
        public TotalizadorPortariaList TotalizadorPortaria
        {
            get { return _totalizadorPortariaList; }
        }

        /// <summary>
        /// Propriedade que retorna a lista totalizadora por contato.
        /// </summary>
        public TotalizadorContatoList TotalizadorContato
        {
            get { return _totalizadorContatoList; }
        }

        /// <summary>
        /// Propriedade que retorna totalizador ordenado de forma decrescente por serviço decimal.
        /// </summary>
        public SortedBindingList<TotalizadorPagamentoChild> TotalizadorPagamentoListOrdenada
        {
            get { return _totalizadorPagamentoListOrdenada; }
        }

        /// <summary>
        /// Propriedade que retorna totalizador ordenado de forma decrescente por serviço decimal.
        /// </summary>
        public SortedBindingList<TotalizadorContatoChild> TotalizadorContatoListOrdenada
        {
            get { return _totalizadorContatoListOrdenada; }
        }

        /// <summary>
        /// Propriedade que retorna totalizador ordenado de forma decrescente por serviço decimal.
        /// </summary>
        public SortedBindingList<TotalizadorPortariaChild> TotalizadorPortariaListOrdenada
        {
            get { return _totalizadorPortariaListOrdenada; }
        }

        /// <summary>
        /// Propriedade que retorn auqntidade total por tipo de serviço.
        /// </summary>
        public int QuantidadeTotalPorTipo
        {
            get { return _quantidadeTotalPorTipo; }
            set { _quantidadeTotalPorTipo = value; }
        }

        /// <summary>
        /// Propriedade que retorn auqntidade total por contato de serviço.
        /// </summary>
        public int QuantidadeTotalPorContato
        {
            get { return _quantidadeTotalPorContato; }
            set { _quantidadeTotalPorContato = value; }
        }

        /// <summary>
        /// Propriedade que retorna o valor médio total por tipo de serviço.
        /// </summary>
        public decimal ValorMedioTotalPorTipo
        {
            // Sum of each portaria entry's ValorMedioServico, filled in
            // CalcularPercentualTotalizadores.
            get { return _valorMedioTotalPorTipo; }
        }

        /// <summary>
        /// Propriedade que retorna o valor médio total por tipo de serviço em decimal.
        /// </summary>
        public string ValorMedioTotalPorTipoString
        {
            get { return String.Format(FORMATAR_MOEDA, _valorMedioTotalPorTipo); }
        }

        /// <summary>
        /// Propriedade que retorna percentual total por tipos de serviços.
        /// </summary>
        public decimal PercentualTotalPorTipo
        {
            get { return _percentualTotalPorTipo; }
        }

        /// <summary>
        /// Propriedade que retorna percentual total por contato de serviços.
        /// </summary>
        public decimal PercentualTotalPorContato
        {
            get { return _percentualTotalPorContato; }
        }

        /// <summary>
        /// Propriedade que retorna percentual total por tipos de serviços.
        /// </summary>
        public string PercentualTotalPorTipoString
        {
            // The "P" format multiplies by 100, so a sum of 1 shows as 100 % and 0.25 as 25 %.
            get { return _percentualTotalPorTipo.ToString("P"); }
        }

        /// <summary>
        /// Propriedade que retorna percentual total por contato de serviços.
        /// </summary>
        public string PercentualTotalPorContatoString
        {
            get { return _percentualTotalPorContato.ToString("P"); }
        }

        /// <summary>
        /// Propriedade que retorna quantidade total por Forma de Pagamento.
        /// </summary>
        public int QuantidadeTotalPorFormaPagamento
        {
            get { return _quantidadeTotalPorFormaPagamento; }
        }

        /// <summary>
        /// Propriedade que retorna percentaul total por forma de pagamento em decimal.
        /// </summary>
        public decimal PercentualTotalPorFormaPagamento
        {
            get { return _percentualTotalPorFormaPagamento; }
        }

        /// <summary>
        /// Propriedade que retorna percentaul total por forma de pagamento em string.
        /// </summary>
        public string PercentualTotalPorFormaPagamentoString
        {
            get { return _percentualTotalPorFormaPagamento.ToString("P"); }
        }

        /// <summary>
        /// Propriedade que retorna o tipo de relatorio
        /// </summary>
        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }

        /// <summary>
        /// Propriedade que retorna o tipo do contato
        /// </summary>
        public EnumTipoContato TipoContato
        {
            get { return _tipoContato; }
            set { _tipoContato = value; }
        }

        /// <summary>
        /// Propriedade que retorna o tipo de contato em forma de string
        /// </summary>
        public string TipoContatoString
        {
            get
            {
                if (_tipoContato.Equals(EnumTipoContato.Condutor))
                {
                    return "Condutor";
                }
                else if (_tipoContato.Equals(EnumTipoContato.Contratante))
                {
                    return "Contratante";
                }
                else if (_tipoContato.Equals(EnumTipoContato.Proprietario))
                {
                    return "Proprietário";
                }
                else if (_tipoContato.Equals(EnumTipoContato.Indicacao))
                {
                    return "Indicação";
                }
                // Any other contact type is shown as "NA".
                return "NA";
            }
        }

        #endregion

        #region ReadOnlyBase

        /// <summary>
        /// The primary key property.
        /// </summary>
        /// <returns>Retorna null sempre, pois não necessita de ID.</returns>
        protected override object GetIdValue()
        {
            // The report has no identity, so null is returned.
            return null;
        }

        #endregion

        #region Autorização

        /// <summary>
        ///   Checa se o usuário corrente possui acesso para obter um 
        ///   objeto do tipo FechamentoCaixaPorContato.
        /// </summary>
        /// <returns> True ou False. </returns>
        public static bool CanGetObject()
        {
            // Only users in role "FecCaixaGet" may fetch this report.
            return ApplicationContext.User.IsInRole("FecCaixaGet");
        }

        #endregion

        #region Factory

        /// <summary>
        /// Obtém o fechamento de caixa por contato.
        /// </summary>
        /// <param name="dataInicial">Data inicial do relatório.</param>
        /// <param name="dataFinal">Data final do do relatório.</param>
        /// <param name="tipoRelatorio">Tipo de relatório.</param>
        /// <param name="tipoContato">Contato da OS.</param>
        /// <returns>Objeto de fechamento de caixa por contato.</returns>
        public static FechamentoCaixaPorContato GetFechamentoCaixa(DateTime dataInicial, DateTime dataFinal,
            EnumTipoRelatorioSivWinSIVPP tipoRelatorio, EnumTipoContato tipoContato)
        {
            return new FechamentoCaixaPorContato(dataInicial, dataFinal, tipoRelatorio, tipoContato);
        }

        #endregion

        #region Construtor.

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="dataInicial">Data inicial do relatório.</param>
        /// <param name="dataFinal">Data final do do relatório.</param>
        /// <param name="tipoRelatorio">Tipo de relatório.</param>
        /// <param name="tipoContato">Contato da OS.</param>
        private FechamentoCaixaPorContato(DateTime dataInicial, DateTime dataFinal,
            EnumTipoRelatorioSivWinSIVPP tipoRelatorio, EnumTipoContato tipoContato)
        {
            // All loading and totalling happens here, so the object is complete once
            // GetFechamentoCaixa returns.
            _tipoRelatorio = tipoRelatorio;
            _tipoContato = tipoContato;
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;

            // The ITL name comes from the organizational unit set in the operational parameters,
            // not from the report rows.
            var itlLogadaSivWin = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itlLogadaSivWin.NomeRazaoSocial;

            FechamentoCaixaPorContatoSivWinViewList servicosFechamentoCaixaSivWin = null;
            FechamentoCaixaPorContatoSIVPPViewList servicosContatoSIVPP = null;

            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                tipoRelatorio.Equals( EnumTipoRelatorioSivWinSIVPP.LaudoOnline) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {
                var sqlSivWin = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);

                // One day is added to DataFinal, so the bound passed is midnight after the final
                // date. For example, DataFinal at 00:00 of day 10 is sent as 00:00 of day 11,
                // which takes in all of day 10 when the bound is exclusive. A dataFinal on the
                // last representable day makes AddDays throw.
                servicosFechamentoCaixaSivWin = FechamentoCaixaPorContatoSivWinViewList.GetTodasPorPeriodoTipo(
                    _dataInicial, _dataFinal.AddDays(1), sqlSivWin, tipoContato);
                ObterItensPorContatoSivWin(servicosFechamentoCaixaSivWin);
            }

            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral))
            {
                // Without SIVPP integration the SIVPP list stays null and
                // CalcularTotalizadoresContato skips its block. A report type found only in this
                // list then yields empty totals.
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    var sqlSIVPP = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);

                    servicosContatoSIVPP = FechamentoCaixaPorContatoSIVPPViewList.GetTodasPorPeriodoTipo(
                        _dataInicial, _dataFinal.AddDays(1), sqlSIVPP, tipoContato);

                    ObterItensPorContatoSIVPP(servicosContatoSIVPP);
                }
            }

            // SivWin items come first, then SIVPP. Both draw on the shared _sequencial, so SIVPP
            // sequence numbers continue after the SivWin ones.
            _itensFechamento.AddRange(_itensFechamentoSivWin.ToArray());
            _itensFechamento.AddRange(_itensFechamentoSIVPP.ToArray());

            // Order matters: the percentages read each totalizer's ValorTotal, so they run only
            // after every sum is done, and sorting comes last.
            CalcularTotalizadoresContato(servicosFechamentoCaixaSivWin, servicosContatoSIVPP);
            CalcularPercentualTotalizadores();
            OrdenarTotalizadores();
        }

        #endregion

        #region Métodos privados

        private void ObterItensPorContatoSivWin(FechamentoCaixaPorContatoSivWinViewList servicosFechamentoCaixaSivWin)
        {
            foreach (var servicoItem in servicosFechamentoCaixaSivWin)
            {
                // SivWin rows with Situacao other than 2 and an excluded lançamento give at most a
                // placeholder. If the OS already has an item the row is dropped; otherwise its
                // values are zeroed and its form set to "-", so it adds nothing to the totals.
                if (servicoItem.Situacao != 2 && servicoItem.LancamentoExcluido)
                {
                    // Filtro para não retornar itens de faturamento  de um serv,iço cancelado já contabilizado.
                    if (
                        _itensFechamentoSivWin.Where(item => item.NumeroOrdemServicoString.Equals(
                                servicoItem.NumeroOrdemServicoString))
                            .Count() != 0)
                    {
                        // An OS that already holds an item keeps it; this row must not create a
                        // second, empty item for it.
                        continue;
                    }

                    // Caso o serviço tenha sido cancelado e não tenha sido contabilizado zera os valores da forma de pagamento.
                    servicoItem.ValorLiquidoRecebimento = 0;
                    servicoItem.ValorBrutoRecebimento = 0;
                    servicoItem.FormaPagamento = "-";
                }

                // Agrupa o retorno de registros da procedure pelo número de OS.
                var servicoItemRetorno = _itensFechamentoSivWin.Where(item =>
                        item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) &&
                        (item.FormaPagamento.Equals(servicoItem.FormaPagamento) ||
                        item.FormaPagamento.Equals("-")));

                // Validação para não adicionar registros que já foram adicionado pelo número de OS.
                if (servicoItemRetorno.Count() == 0)
                {
                    // An item matches when it has the same OS and either the same payment form or
                    // the "-" placeholder, so a placeholder absorbs the first paying row of its
                    // OS. A new OS number or a new form creates a separate item, so an OS paid two
                    // ways yields one item per form.
                    var novoServico = new ItensFechamentoCaixaPorContato(servicoItem, _sequencial++);
                    if (novoServico.FormaPagamento.Equals("-"))
                    {
                        // Placeholder items with no payment form carry 0 parcels.
                        novoServico.NumeroParcelas = 0;
                    }
                    _itensFechamentoSivWin.Add(novoServico);

                    // Contabiliza os serviços lançados (a receber) e cancelado
                    if (!servicoItem.Cancelado)
                    {
                        // A cancelled item is still listed, but only non-cancelled ones reach
                        // ValorTotal and ValorTotalBruto.
                        _valorTotal += servicoItem.ValorLiquidoRecebimento;
                        _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                    }
                }
                else
                {
                    // Caso  tenha mais de uma forma de pagamento na OS, concatena os valores de cada forma de pagamento.
                    if (!servicoItemRetorno.First().Cancelado)
                    {
                        // A merge into a cancelled item changes neither the item nor the totals.
                        // Example: placeholder "-" followed by a "Dinheiro" row of 50 turns the
                        // item into "Dinheiro", passes 50 to IncrementarValorLiquidoRecebimento
                        // and adds 50 to ValorTotal.
                        if (servicoItemRetorno.First().FormaPagamento.Equals("-"))
                        {
                            servicoItemRetorno.First().FormaPagamento = servicoItem.FormaPagamento;
                        }

                        servicoItemRetorno.First().IncrementarValorLiquidoRecebimento(
                            servicoItem.ValorLiquidoRecebimento, servicoItem.ValorBrutoRecebimento);

                        _valorTotal += servicoItem.ValorLiquidoRecebimento;
                        _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                    }
                }
            }
        }

        private void ObterItensPorContatoSIVPP(FechamentoCaixaPorContatoSIVPPViewList servicosContatoSIVPP)
        {
            foreach (var servicoItem in servicosContatoSIVPP)
            {
                // On this side the cancelled situation is the text "CA", not the number 2 used for
                // SivWin rows.
                if (!servicoItem.Situacao.Equals("CA") && servicoItem.LancamentoExcluido)
                {
                    var servicoItemRetornoSemCap = _itensFechamentoSIVPP.Where(item =>
                            item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString));
                    if (servicoItemRetornoSemCap.Count() != 0)
                    {
                        // The presence test is a substring test on the item's portaria text. A new
                        // portaria is appended to the first item of the OS; in both cases the row
                        // adds no values.
                        if (servicoItemRetornoSemCap.Where(item => item.PortariaSubGrupoProjetoTipoServico.Contains(servicoItem.PortariaInmetro)).Count() != 0)
                        {
                            continue;
                        }
                        else
                        {
                            servicoItemRetornoSemCap.First().ConcatenarPortariaInmetro(servicoItem.PortariaInmetro);
                            continue;
                        }
                    }
                    else
                    {
                        // Only an excluded row whose OS has no item yet reaches here; it becomes a
                        // zero-valued "-" item further down.
                        servicoItem.ValorLiquidoRecebimento = 0;
                        servicoItem.ValorBrutoRecebimento = 0;
                        servicoItem.FormaPagamento = "-";
                    }
                }

                // TipoServico is also part of the match here, so one OS can hold items of several
                // service types.
                var servicoItemRetorno = _itensFechamentoSIVPP.Where(item =>
                        item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) &&
                        item.TipoServico.Equals(servicoItem.TipoServico) &&
                        (item.FormaPagamento.Equals(servicoItem.FormaPagamento) || item.FormaPagamento.Equals("-")));

                if (servicoItemRetorno.Count() == 0)
                {
                    // This fallback ignores TipoServico. A row whose OS already has an item with
                    // the same payment form only appends its portaria to that item, with no new
                    // item and no values added.
                    var registroSemFormaPagamento = _itensFechamentoSIVPP.Where(item =>
                        item.NumeroOrdemServicoString.Equals(servicoItem.NumeroOrdemServicoString) &&
                        item.FormaPagamento.Equals(servicoItem.FormaPagamento));

                    if (registroSemFormaPagamento.Count() == 0)
                    {
                        var novoServicoSemFormaPagamento = new ItensFechamentoCaixaPorContato(servicoItem, _sequencial++);
                        if (novoServicoSemFormaPagamento.FormaPagamento.Equals("-"))
                        {
                            novoServicoSemFormaPagamento.NumeroParcelas = 0;
                        }
                        // For more than one parcel, the row values are replaced by the per-parcel
                        // amounts read for the OS number, and those are what ValorTotal receives
                        // below.
                        if (servicoItem.NumeroParcelas > 1)
                        {
                            novoServicoSemFormaPagamento.NumeroParcelas = servicoItem.NumeroParcelas;
                            decimal valorParcelas;
                            decimal valorParcelasBruto;
                            FechamentoCaixaPorContatoSIVPPViewList.GetValorByParcelas(
                                novoServicoSemFormaPagamento.NumeroOrdemServicoString, out valorParcelas, out valorParcelasBruto);
                            novoServicoSemFormaPagamento.ValorPagamento = valorParcelas;
                            novoServicoSemFormaPagamento.ValorPagamentoBruto = valorParcelasBruto;
                        }
                        _itensFechamentoSIVPP.Add(novoServicoSemFormaPagamento);
                        if (!servicoItem.Cancelado)
                        {
                            _valorTotal += novoServicoSemFormaPagamento.ValorPagamento;
                            _valorTotalBruto += novoServicoSemFormaPagamento.ValorPagamentoBruto;
                        }
                    }
                    else
                    {
                        registroSemFormaPagamento.First().ConcatenarPortariaInmetro(servicoItem.PortariaInmetro);
                    }
                }
                else
                {
                    // Caso  tenha mais de uma forma de pagamento na OS, concatena os valores de cada forma de pagamento.
                    if (!servicoItemRetorno.First().Cancelado)
                    {
                        // As on the SivWin side, a placeholder takes the form of the first paying
                        // row, and merges into a cancelled item are ignored.
                        if (servicoItemRetorno.First().FormaPagamento.Equals("-"))
                        {
                            servicoItemRetorno.First().FormaPagamento = servicoItem.FormaPagamento;
                        }

                        servicoItemRetorno.First().IncrementarValorLiquidoRecebimento(
                            servicoItem.ValorLiquidoRecebimento, servicoItem.ValorBrutoRecebimento);

                        _valorTotal += servicoItem.ValorLiquidoRecebimento;
                        _valorTotalBruto += servicoItem.ValorBrutoRecebimento;
                    }
                }
            }
        }

        /// <summary>
        /// Método responsável por filtra pelo total do contato e tipo pelo serviço no sivpp.
        /// </summary>
        /// <param name="listaSivWin">Lista de serviços cadastrada no SivWin.</param>
        /// <param name="listaSivPP">Lista de serviços cadastrado no SivPP</param>
        private void CalcularTotalizadoresContato(FechamentoCaixaPorContatoSivWinViewList listaSivWin, FechamentoCaixaPorContatoSIVPPViewList listaSivPP)
        {
            ItensFechamentoCaixaPorContato servicoAnterior = null;

            if (listaSivWin != null)
            {
                // Walks the merged SivWin items; listaSivWin only decides whether this block runs.
                // Each item is compared with the previous one, so items of one OS are expected to
                // be adjacent in insertion order.
                foreach (var servico in _itensFechamentoSivWin)
                {
                    // A cancelled item is counted unless the last non-cancelled item has the same
                    // OS number. Cancelled items never replace servicoAnterior and add nothing to
                    // the totalizers.
                    if (servico.Cancelado)
                    {
                        if (servicoAnterior == null)
                        {
                            _quantidadeServicosContatoCanceladas++;
                        }
                        else if (!servicoAnterior.NumeroOrdemServico.Equals(servico.NumeroOrdemServico))
                        {
                            _quantidadeServicosContatoCanceladas++;
                        }
                        continue;
                    }

                    if (servicoAnterior == null)
                    {
                        servicoAnterior = servico;
                        CalcularTotalizadorFormaPagamentos(servico.FormaPagamento, servico.ValorPagamento, servico.ValorPagamentoBruto, 1);
                        CalcularTotalizadorTipoPortaria(servico.PortariaSubGrupoProjetoTipoServico, string.Empty, servico.ValorPagamento, servico.ValorPagamentoBruto, true);
                        CalcularTotalizadorContato(servico.ContatoNomeRazaoSocial, 1, servico.ValorPagamento, servico.ValorPagamentoBruto);
                        _quantidadeServicosContato++;
                        continue;
                    }

                    // Same OS and portaria with a different payment form: the extra form is
                    // counted in the payment totalizer, but the portaria quantity, the contact
                    // quantity and the service count stay as they are, so one service paid two
                    // ways counts once.
                    if (servicoAnterior.NumeroOrdemServico.Equals(servico.NumeroOrdemServico) &&
                        servicoAnterior.PortariaSubGrupoProjetoTipoServico.Equals(servico.PortariaSubGrupoProjetoTipoServico) &&
                        !servicoAnterior.FormaPagamento.Equals(servico.FormaPagamento))
                    {
                        CalcularTotalizadorFormaPagamentos(servico.FormaPagamento, servico.ValorPagamento, servico.ValorPagamentoBruto, 1);
                        CalcularTotalizadorTipoPortaria(servico.PortariaSubGrupoProjetoTipoServico, string.Empty, servico.ValorPagamento, servico.ValorPagamentoBruto, false);
                        CalcularTotalizadorContato(servico.ContatoNomeRazaoSocial, 0, servico.ValorPagamento, servico.ValorPagamentoBruto);
                        servicoAnterior = servico;
                        continue;
                    }

                    CalcularTotalizadorFormaPagamentos(servico.FormaPagamento, servico.ValorPagamento, servico.ValorPagamentoBruto, 1);
                    CalcularTotalizadorTipoPortaria(servico.PortariaSubGrupoProjetoTipoServico, string.Empty, servico.ValorPagamento, servico.ValorPagamentoBruto, true);
                    CalcularTotalizadorContato(servico.ContatoNomeRazaoSocial, 1, servico.ValorPagamento, servico.ValorPagamentoBruto);
                    servicoAnterior = servico;
                    _quantidadeServicosContato++;
                }
            }
            if (listaSivPP != null)
            {
                decimal valorTotalServiço = 0, brutoTotalServico = 0, valoServicoNaoBruto = 0;
                List<String> portariaSubGrupoProjetoTipoServico = null;
                servicoAnterior = null;

                // Unlike the SivWin block, this walks the raw SIVPP rows rather than the merged
                // items, and all per-OS sums are taken on the first row of each OS. Rows of one OS
                // are expected to be adjacent; an OS number that reappears after another one is
                // treated as a new OS and counted again.
                foreach (FechamentoCaixaPorContatoSIVPPViewChild servico in listaSivPP)
                {
                    // The sums are reset here so values from the previous OS never carry into this
                    // one.
                    if (servicoAnterior == null || !servicoAnterior.NumeroOrdemServico.Equals(servico.NumeroOrdemServico))
                    {
                        valoServicoNaoBruto = brutoTotalServico = valorTotalServiço = 0;

                        // A cancelled first row still opens the OS: its key is recorded and the
                        // sums stay 0, so later non-cancelled rows of the same OS add their keys
                        // with zero value.
                        if (servico.Cancelado)
                        {
                            _quantidadeServicosContatoCanceladas++;
                            portariaSubGrupoProjetoTipoServico = new List<string>();
                            portariaSubGrupoProjetoTipoServico.Add(servico.TipoServico + servico.PortariaInmetro);
                            servicoAnterior = new ItensFechamentoCaixaPorContato(servico,0);
                            continue;
                        }
                        // Paid amounts for the OS are summed only over rows with the same
                        // TipoServico as this first row and whose lançamento was not excluded.
                        // Later rows of the OS with another TipoServico add nothing to these sums.
                        var subServico = listaSivPP.Where(itemServico => itemServico.NumeroOrdemServico.Equals(servico.NumeroOrdemServico) &&
                                itemServico.TipoServico.Equals(servico.TipoServico) && !itemServico.LancamentoExcluido);
                        valorTotalServiço = subServico.Sum(x => x.ValorLiquidoRecebimento);
                        brutoTotalServico = subServico.Sum(x => x.ValorBrutoRecebimento);


                        var portariaSubGrupoProjetoTipoServicos = listaSivPP.Where(itemServico => itemServico.NumeroOrdemServico.Equals(servico.NumeroOrdemServico))
                            .Select(itemServico => itemServico.TipoServico + itemServico.PortariaInmetro);

                        // The distinct keys of the OS drive both the "-" quantity and the value
                        // base below.
                        portariaSubGrupoProjetoTipoServicos = portariaSubGrupoProjetoTipoServicos.Distinct();

                        int quantidadePortariaSubGrupoProjetoTipoServicos = portariaSubGrupoProjetoTipoServicos.Count();
                        if (valorTotalServiço != 0)
                        {
                            // One payment entry per distinct form among this TipoServico's rows,
                            // each with quantity 1 and the sum of that form's rows.
                            foreach (var formaPagamento in subServico.Select(x => x.FormaPagamento).Distinct())
                            {
                                var valorCalculado = subServico.Where(itemServico => itemServico.FormaPagamento.Equals(formaPagamento)).Select(itemServico => itemServico.ValorLiquidoRecebimento);

                                var valorBrutoCalculado = subServico.Where(itemServico => itemServico.FormaPagamento.Equals(formaPagamento)).Select(itemServico => itemServico.ValorBrutoRecebimento);

                                decimal percentualLiquidoCalculado = valorCalculado.Sum();
                                decimal percentualBrutoCalculado = valorBrutoCalculado.Sum();

                                CalcularTotalizadorFormaPagamentos(formaPagamento, percentualLiquidoCalculado, percentualBrutoCalculado, 1);
                            }

                            foreach (var portariaServico in portariaSubGrupoProjetoTipoServicos)
                            {
                                // The base is the sum, over each distinct TipoServico plus
                                // portaria key of the OS, of the average ValorServico of that
                                // key's rows, so a key repeated on several payment rows counts
                                // once. It stays 0 when nothing was paid, which turns off the
                                // proportional split below.
                                valoServicoNaoBruto += listaSivPP.Where(itemServico => (itemServico.TipoServico + itemServico.PortariaInmetro).Equals(portariaServico) && itemServico.NumeroOrdemServico.Equals(servico.NumeroOrdemServico)).Average(x => x.ValorServico);
                            }
                        }
                        else
                        {
                            // With nothing paid, the "-" payment entry gets one unit per distinct
                            // TipoServico plus portaria key of the OS and no value.
                            CalcularTotalizadorFormaPagamentos("-", 0, 0, quantidadePortariaSubGrupoProjetoTipoServicos);
                        }
                        // The contact receives the OS paid amount once, on the first row; later
                        // rows of the OS add quantity with zero value.
                        CalcularTotalizadorContato(servico.ContatoNomeRazaoSocial, 1, valorTotalServiço, brutoTotalServico);

                        if (valoServicoNaoBruto != 0)
                        {
                            // Splits the OS payment across portarias in proportion to
                            // ValorServico. Example: keys with average ValorServico 60 and 40 give
                            // a base of 100. With 90 paid, this row gets 60 / 100 * 90 = 54 and
                            // the other key later gets 40 / 100 * 90 = 36.
                            var percentualLiquidoCalculado = ((servico.ValorServico / valoServicoNaoBruto) * (valorTotalServiço));
                            var percentualBrutoCalculado = ((servico.ValorServico / valoServicoNaoBruto) * (brutoTotalServico));

                            CalcularTotalizadorTipoPortaria(servico.PortariaInmetro, string.Empty, percentualLiquidoCalculado, percentualBrutoCalculado, true);
                        }
                        else
                        {
                            CalcularTotalizadorTipoPortaria(servico.PortariaInmetro, string.Empty, 0, 0, true);
                        }
                        // The key list restarts per OS and records which keys were already
                        // counted.
                        portariaSubGrupoProjetoTipoServico = new List<string>();
                        portariaSubGrupoProjetoTipoServico.Add(servico.TipoServico + servico.PortariaInmetro);
                        // Counts one service for the first key of the OS.
                        _quantidadeServicosContato++;
                    }
                    else
                    {
                        // Cancelled rows inside an OS add to the cancelled count once per new
                        // TipoServico plus portaria key and mark that key as seen.
                        if (servico.Cancelado)
                        {
                            if (!portariaSubGrupoProjetoTipoServico.Contains(servico.TipoServico + servico.PortariaInmetro))
                            {
                                _quantidadeServicosContatoCanceladas++;
                            }
                            portariaSubGrupoProjetoTipoServico.Add(servico.TipoServico + servico.PortariaInmetro);
                            servicoAnterior = new ItensFechamentoCaixaPorContato(servico,0);
                            continue;
                        }

                        // Each key is counted once per OS, however many payment rows repeat it.
                        if (!portariaSubGrupoProjetoTipoServico.Contains(servico.TipoServico + servico.PortariaInmetro))
                        {
                            CalcularTotalizadorContato(servico.ContatoNomeRazaoSocial, 1, 0, 0);
                            if (valoServicoNaoBruto != 0)
                            {
                                decimal percentualCalculado = ((servico.ValorServico / valoServicoNaoBruto) * (valorTotalServiço));
                                decimal percentualCalculadoBruto = ((servico.ValorServico / valoServicoNaoBruto) * (brutoTotalServico));

                                CalcularTotalizadorTipoPortaria(servico.PortariaInmetro, string.Empty, percentualCalculado, percentualCalculadoBruto, true);
                            }
                            else
                            {
                                CalcularTotalizadorTipoPortaria(servico.PortariaInmetro, string.Empty, 0, 0, true);
                            }

                            _quantidadeServicosContato++;
                            portariaSubGrupoProjetoTipoServico.Add(servico.TipoServico + servico.PortariaInmetro);
                        }
                    }
                    // Here servicoAnterior only carries the OS number of the previous row;
                    // sequence 0 leaves _sequencial untouched.
                    servicoAnterior = new ItensFechamentoCaixaPorContato(servico,0);
                }
            }
        }

        /// <summary>
        /// Método responsável por atualizar o registro no totalizar por tipo de serviço.
        /// </summary>
        /// <param name="portariaInmetro">Número de portaria inmetro para agrupar o item.</param>
        /// <param name="tipoCsv">Tipo do CSV para ser concatenados nos itens: ANTT e MERCOSUL</param>
        /// <param name="valorServico">Valor do serviçoa ser incrementado ao tipo.</param>
        /// <param name="valorServicoBruto">Valor bruto do serviçoa ser incrementado ao tipo.</param>
        /// <param name="incrementarQuantidade">Boleano para validar se incremeta ou não a quantidade de serviços realizados.</param>
        private void CalcularTotalizadorTipoPortaria(string portariaInmetro, string tipoCsv, decimal valorServico, decimal valorServicoBruto, bool incrementarQuantidade)
        {
            TotalizadorPortariaChild filtroPortariaInmetro = null;

            // Only portarias "203/2002" and "49/2010" are keyed with tipoCsv appended after a
            // space, so these can split into one row per CSV type. Every other portaria is keyed
            // by its text alone.
            if (!portariaInmetro.Equals("203/2002")
                && !portariaInmetro.Equals("49/2010"))
            {
                filtroPortariaInmetro = _totalizadorPortariaList.GetBy(portariaInmetro);
            }
            else
            {
                filtroPortariaInmetro = _totalizadorPortariaList.GetBy(String.Format("{0} {1}", portariaInmetro, tipoCsv));
            }

            if (filtroPortariaInmetro == null)
            {
                if (portariaInmetro.Equals("203/2002")
                    || portariaInmetro.Equals("49/2010"))
                {
                    filtroPortariaInmetro = TotalizadorPortariaChild.NewTotalizadorPortariaChild(String.Format("{0} {1}", portariaInmetro, tipoCsv), 0, valorServico, valorServicoBruto);
                    _totalizadorPortariaList.Add(filtroPortariaInmetro);
                }
                else
                {
                    filtroPortariaInmetro = TotalizadorPortariaChild.NewTotalizadorPortariaChild(portariaInmetro, 0, valorServico, valorServicoBruto);
                    _totalizadorPortariaList.Add(filtroPortariaInmetro);
                }
            }
            else
            {
                filtroPortariaInmetro.ValorServico += valorServico;
                filtroPortariaInmetro.ValorServicoBruto += valorServicoBruto;

                // With incrementarQuantidade false the value is added without counting another
                // service.
                if (incrementarQuantidade)
                {
                    filtroPortariaInmetro.Quantidade++;
                }
            }

            //Incrementando o valor total geral.
            _totalizadorPortariaList.ValorTotal += valorServico;
            // The grand totals grow on every call, for new and existing entries alike, so they
            // equal the sum of the entries' values.
            _totalizadorPortariaList.ValorTotalBruto += valorServicoBruto;
        }

        /// <summary>
        /// Método responsável por atualizar o registro no totalizar por forma de pagamento.
        /// </summary>
        /// <param name="formaPagamento">Descrição da forma de pagamento para agrupar o item.</param>
        /// <param name="valor">Valor do serviçoa ser incrementado ao tipo.</param>
        /// <param name="valorBruto">Valor bruto do serviçoa ser incrementado ao tipo.</param>
        /// <param name="quantidade">Incrementa quantidade quando mesmo serviço tem mais de uma forma de pagamento.</param>
        private void CalcularTotalizadorFormaPagamentos(string formaPagamento, decimal valor, decimal valorBruto, int quantidade)
        {
            // Entries are keyed by the payment form text; "-" collects services with nothing paid.
            TotalizadorPagamentoChild filtroFormaPagamento = _totalizadorPagamentoList.GetBy(formaPagamento);

            if (filtroFormaPagamento == null)
            {
                filtroFormaPagamento = TotalizadorPagamentoChild.NewTotalizadorPagamentoChild(formaPagamento, quantidade, valor,valorBruto);
                _totalizadorPagamentoList.Add(filtroFormaPagamento);
            }
            else
            {
                filtroFormaPagamento.ValorServico += valor;
                filtroFormaPagamento.ValorServicoBruto += valorBruto;
                // The quantity may exceed 1 for the "-" entry, one unit per service key.
                filtroFormaPagamento.Quantidade += quantidade;
            }

            _totalizadorPagamentoList.ValorTotal += valor;
            _totalizadorPagamentoList.ValorTotalBruto += valorBruto;
        }

        /// <summary>
        /// Entries are keyed by contact name, so SivWin and SIVPP rows with the same name share one
        /// entry. A quantidade of 0 adds value without counting another service.
        /// </summary>
        private void CalcularTotalizadorContato(string ordemServicoContratante, int quantidade, decimal valor, decimal valorBruto)
        {
            TotalizadorContatoChild filtroFormaPagamento = _totalizadorContatoList.GetBy(ordemServicoContratante);

            if (filtroFormaPagamento == null)
            {
                filtroFormaPagamento = TotalizadorContatoChild.NewTotalizadorContatoChild(ordemServicoContratante, quantidade, valor, valorBruto);
                _totalizadorContatoList.Add(filtroFormaPagamento);
            }
            else
            {
                filtroFormaPagamento.ValorServico += valor;
                filtroFormaPagamento.ValorServicoBruto += valorBruto;
                filtroFormaPagamento.Quantidade += quantidade;
            }
            _totalizadorContatoList.ValorTotal += valor;
            _totalizadorContatoList.ValorTotalBruto += valorBruto;
        }

        /// <summary>
        /// Método responsável por calcular o percentual dos totalizadores por Tipo e Forma de Pagamento.
        /// </summary>
        private void CalcularPercentualTotalizadores()
        {
            // Each entry's percentage is taken against its list's ValorTotal. The report-level
            // totals are sums over entries built only here, so a second call would double them.
            foreach (TotalizadorPortariaChild totalizadorTipo in _totalizadorPortariaList)
            {
                totalizadorTipo.SetPercentual(_totalizadorPortariaList.ValorTotal);
                _quantidadeTotalPorTipo += totalizadorTipo.Quantidade;
                _valorMedioTotalPorTipo += totalizadorTipo.ValorMedioServico;
                _percentualTotalPorTipo += totalizadorTipo.Percentual;
            }

            foreach (TotalizadorPagamentoChild totalizadorFormaPagamento in _totalizadorPagamentoList)
            {
                totalizadorFormaPagamento.SetPercentual(_totalizadorPagamentoList.ValorTotal);
                _quantidadeTotalPorFormaPagamento += totalizadorFormaPagamento.Quantidade;
                _percentualTotalPorFormaPagamento += totalizadorFormaPagamento.PercentualServicoDecimal;
            }

            foreach (TotalizadorContatoChild totalizadorContato in _totalizadorContatoList)
            {
                totalizadorContato.SetPercentual(_totalizadorContatoList.ValorTotal);
                _quantidadeTotalPorContato += totalizadorContato.Quantidade;
                _percentualTotalPorContato += totalizadorContato.PercentualServicoDecimal;
            }
        }

        /// <summary>
        /// Método responsável por ordenar os totalizadores.
        /// </summary>
        private void OrdenarTotalizadores()
        {
            // Each sorted view orders its totalizer by Quantidade, largest first.
            _totalizadorPortariaListOrdenada = new SortedBindingList<TotalizadorPortariaChild>(_totalizadorPortariaList);
            _totalizadorPortariaListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);

            _totalizadorContatoListOrdenada = new SortedBindingList<TotalizadorContatoChild>(_totalizadorContatoList);
            _totalizadorContatoListOrdenada.ApplySort("Quantidade", ListSortDirection.Descending);

            _totalizadorPagamentoListOrdenada = new SortedBindingList<TotalizadorPagamentoChild>(_totalizadorPagamentoList);
            _totalizadorPagamentoListOrdenada.ApplySort("Quantidade",ListSortDirection.Descending);
        }

        /// <summary>
        /// Returns a filter fragment for the SivWin query. Each fragment begins with AND, so it is
        /// appended after an existing condition.
        /// </summary>
        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sql += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    sql += " AND TipoServico = 'LD'  ";    
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    sql += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    sql += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro and CI use the same filter.
                    sql += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";    
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    sql += " AND ((TipoServico = 'LD' AND TipoCsvNome <> 'ANTT' AND TipoCsvNome <> 'MERCOSUL') OR (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    sql += "AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    sql += "AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'";
                    break;
                default:
                    sql += "AND (TipoServico <> 'LA' AND TipoServico <> 'SA')";
                    break;
            }
            return sql;
        }

        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sql += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sql += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";    
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    sql += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    sql += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    sql += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }
            return sql;
        }

        #endregion
    }
}
