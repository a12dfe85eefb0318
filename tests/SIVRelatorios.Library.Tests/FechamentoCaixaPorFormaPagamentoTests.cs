/*
 * Checks the cash-closing report, which totals service orders by payment form, portaria,
 * indicação, user and contractor. Each test writes rows straight into the two source views through
 * SivWin or SivPP. It then builds the report with Fechamento over the Inicio–Fim period and checks
 * the totals, the item list or the DataSet. SIVPP rows only count after ComIntegracaoSIVPP is
 * called, and the unit name set in the constructor is what the report returns as NomeItl.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using FechamentoCaixaPorFormaPagamento = SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamento;

    /// <summary>
    /// Executar, Texto, Numero, Inicio, Fim, ComIntegracaoSIVPP and ComUnidadeOrganizacional all
    /// come from TesteComBanco.
    /// </summary>
    public class FechamentoCaixaPorFormaPagamentoTests : TesteComBanco
    {
        public FechamentoCaixaPorFormaPagamentoTests()
        {
            // The first test and the DataSet test expect NomeItl and the header row to carry
            // exactly this name.
            ComUnidadeOrganizacional("ITL TESTE");
        }

        /// <summary>
        /// Inserts one SivWin payment row. Calls sharing the same os model one order paid in
        /// several forms, and the report lists each such row as its own item. The defaults give an
        /// active (situacao 1) LD order with portaria 457/2008 and no indicação.
        /// </summary>
        private static void SivWin(int os, string data, string formaPagamento, decimal servico, decimal? bruto, decimal? liquido,
            string tipo = "LD", int situacao = 1, string indicacao = null, string usuario = "ANA", string contratante = "ACME",
            string portaria = "457/2008", string subGrupo = null, bool excluido = false)
        {
            // Placeholder {6} is used twice, so ValorRecebimento always equals the liquid value.
            // Texto and Numero results go in without quotes, so they supply the whole SQL literal,
            // which is how the nullable arguments reach the view.
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_FechamentoCaixaPorFormaPagamento_View (NumeroOrdemServico, TipoServico, Situacao, AberturaDataHora, " +
                "LancamentoExcluido, FormaPagamento, ValorRecebimento, ValorServico, ValorBrutoRecebimento, ValorLiquidoRecebimento, Indicacao, " +
                "OrdemServicoEmitidoUsuarioNome, Contratante, PortariaInmetro, SubGrupo, TipoCsvNome) " +
                "VALUES ({0}, '{1}', {2}, '{3}', {4}, {5}, {6}, {7}, {8}, {6}, {9}, {10}, {11}, {12}, {13}, 'PASSAGEIRO')",
                os, tipo, situacao, data, excluido ? 1 : 0, Texto(formaPagamento), Numero(liquido), Numero(servico), Numero(bruto),
                Texto(indicacao), Texto(usuario), Texto(contratante), Texto(portaria), Texto(subGrupo)));
        }

        /// <summary>
        /// Inserts one SIVPP line. Rows sharing os form one order, so repeating os with another
        /// tipo or forma models an order split across portarias or paid in several forms. Usuario,
        /// contratante, formaPagamento and descricao are quoted inline, unlike indicacao, which
        /// goes through Texto.
        /// </summary>
        private static void SivPP(string os, string tipo, string data, string formaPagamento, decimal servico, decimal bruto, decimal liquido,
            string descricao, string situacao = "FI", string indicacao = "DESPACHANTE X", string usuario = "CAIO", string contratante = "GAMA", int sequencia = 1)
        {
            // LancamentoExcluido is fixed at 0 and sequencia fills {12}, so a test that needs
            // distinct launch sequences passes them explicitly.
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_FechamentoCaixaPorFormaPagamento_View (NumeroOrdemServico, TipoServico, Situacao, AberturaDataHora, " +
                "LancamentoSequencia, LancamentoExcluido, FormaPagamento, ValorServico, ValorBrutoRecebimento, ValorLiquidoRecebimento, Indicacao, " +
                "OrdemServicoEmitidoUsuarioNome, Contratante, Descricao) " +
                "VALUES ('{0}', '{1}', '{2}', '{3}', {12}, 0, '{4}', {5}, {6}, {7}, {8}, '{9}', '{10}', '{11}')",
                os, tipo, situacao, data, formaPagamento, Numero(servico), Numero(bruto), Numero(liquido), Texto(indicacao), usuario, contratante, descricao, sequencia));
        }

        private static FechamentoCaixaPorFormaPagamento Fechamento(EnumTipoRelatorioSivWinSIVPP tipo = EnumTipoRelatorioSivWinSIVPP.TODOS, bool somenteComFormaPagamento = false)
        {
            return FechamentoCaixaPorFormaPagamento.GetFechamentoCaixa(Inicio, Fim, tipo, somenteComFormaPagamento);
        }

        [Fact]
        public void TotalizaOsServicosDoPeriodoPorFormaPagamentoPortariaIndicacaoUsuarioEContratante()
        {
            // Order 102 is paid in two rows, 103 has a subgroup but no portaria, and 104 is
            // cancelled. 105 falls before the period and 106 has type LA; none of the expected
            // totals include their 999.
            SivWin(101, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, indicacao: "DESPACHANTE X");
            SivWin(102, "2024-03-06T09:00:00", "A VISTA", 100, 40, 40, usuario: "BETO");
            SivWin(102, "2024-03-06T09:00:00", "CARTAO", 100, 60, 57, usuario: "BETO");
            SivWin(103, "2024-03-31T18:00:00", "PIX", 80, 80, 78, tipo: "LG", indicacao: "DESPACHANTE X", contratante: "BETA", portaria: null, subGrupo: "VISTORIA");
            SivWin(104, "2024-03-10T09:00:00", "DINHEIRO", 50, 50, 50, situacao: 2);
            SivWin(105, "2024-02-29T23:00:00", "DINHEIRO", 999, 999, 999);
            SivWin(106, "2024-03-10T09:00:00", "DINHEIRO", 999, 999, 999, tipo: "LA");

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            Assert.Equal("ITL TESTE", fechamento.NomeItl);
            // 275 is the sum of liquid values of the active rows in range: 100 + 40 + 57 + 78. The
            // bruto total of 280 is 100 + 40 + 60 + 80.
            Assert.Equal(275m, fechamento.ValorTotal);
            Assert.Equal(280m, fechamento.ValorTotalBruto);
            // Counts distinct active orders (101, 102, 103), not rows; 104 is counted separately
            // as cancelled.
            Assert.Equal(3, fechamento.QuantidadeOsFormaPagamento);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            // Order numbers come back zero-padded to six digits. The cancelled 104 is still
            // listed, and 102 appears once per payment row.
            Assert.Equal(new[] { "000101", "000102", "000102", "000103", "000104" }, fechamento.ItensFechamento.Select(i => i.NumeroOrdemServico));

            Assert.Equal("DINHEIRO", fechamento.TotalizadorPagamentoListOrdenada.First().FormaPagamento);
            // A VISTA is totalized under DINHEIRO: 100 from 101 plus 40 from 102 gives
            // DINHEIRO:2:140, and no A VISTA entry exists.
            Assert.Equal(new[] { "CARTAO:1:57", "DINHEIRO:2:140", "PIX:1:78" },
                fechamento.TotalizadorPagamento.Select(t => t.FormaPagamento + ":" + t.Quantidade + ":" + t.ValorServico.ToString("0.##", CultureInfo.InvariantCulture)).OrderBy(s => s));
            // The percentage is a fraction of ValorTotal (about 0.51 here), not a value scaled to
            // 100.
            Assert.Equal(140m / 275m, fechamento.TotalizadorPagamento.GetBy("DINHEIRO").PercentualServicoDecimal);
            // Sum of the per-form quantities, 1 + 2 + 1, so order 102 counts once for each form it
            // was paid with.
            Assert.Equal(4, fechamento.QuantidadeTotalPorFormaPagamento);

            // 103 has no portaria, so it is grouped under its subgroup VISTORIA; 457/2008 gets 100
            // + 40 + 57 = 197.
            Assert.Equal(new[] { "457/2008", "VISTORIA" }, fechamento.TotalizadorPortariaListOrdenada.Select(t => t.Portaria));
            Assert.Equal(new[] { 197m, 78m }, fechamento.TotalizadorPortariaListOrdenada.Select(t => t.ValorServico));
            // Three orders, 2 under 457/2008 plus 1 under VISTORIA, unlike the per-form count of
            // 4.
            Assert.Equal(3, fechamento.QuantidadeTotalPorTipo);

            // Orders without indicação are grouped as SEM INDICAÇÃO, which gets 102's 40 + 57 =
            // 97. DESPACHANTE X gets 101 and 103: 100 + 78 = 178.
            Assert.Equal(new[] { "DESPACHANTE X", "SEM INDICAÇÃO" }, fechamento.TotalizadorIndicacaoListOrdenada.Select(t => t.Nome));
            Assert.Equal(new[] { 178m, 97m }, fechamento.TotalizadorIndicacaoListOrdenada.Select(t => t.ValorCaptacao));
            Assert.Equal(3, fechamento.QuantidadeTotalPorIndicacao);

            Assert.Equal(new[] { "ANA", "BETO" }, fechamento.TotalizadorUsuarioListOrdenada.Select(t => t.UsuarioNome));
            // Users are counted per order: BETO has two rows for 102 but a quantity of 1, while
            // ANA holds 101 and 103.
            Assert.Equal(new[] { 2, 1 }, fechamento.TotalizadorUsuarioListOrdenada.Select(t => t.Quantidade));
            Assert.Equal(new[] { "ACME", "BETA" }, fechamento.TotalizadorContratanteListOrdenada.Select(t => t.ContatoNomeRazaoSocial));
            Assert.Equal(new[] { 197m, 78m }, fechamento.TotalizadorContratanteListOrdenada.Select(t => t.ValorServico));
        }

        [Fact]
        public void ComIntegracaoSomaOsServicosDoSivppRepartindoOValorPorPortaria()
        {
            ComIntegracaoSIVPP();
            SivWin(101, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, indicacao: "DESPACHANTE X");
            // Order 201 has two lines sharing one 400/390 payment, with service values 300 and
            // 100. 202 is cancelled with situacao CA, and 203 pays A VISTA without indicação.
            SivPP("000201", "CIPP", "2024-03-07T10:00:00", "BOLETO", 300, 400, 390, "PORTARIA CIPP");
            SivPP("000201", "CIV", "2024-03-07T10:00:00", "BOLETO", 100, 400, 390, "PORTARIA CIV");
            SivPP("000202", "CIV", "2024-03-08T10:00:00", "DINHEIRO", 200, 200, 200, "PORTARIA CIV", situacao: "CA");
            SivPP("000203", "OUTROS", "2024-03-09T10:00:00", "A VISTA", 50, 50, 50, "OUTROS", indicacao: null);

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            // The 390 of order 201 is counted once, not once per line: 100 + 390 + 50 = 540. Bruto
            // is 100 + 400 + 50 = 550.
            Assert.Equal(540m, fechamento.ValorTotal);
            Assert.Equal(550m, fechamento.ValorTotalBruto);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            Assert.Equal(new[] { "000101", "000201", "000202", "000203" }, fechamento.ItensFechamento.Select(i => i.NumeroOrdemServico));
            // Unlike SivWin payment rows, the two SIVPP lines of 201 merge into one item whose
            // descriptions are joined with " / ".
            Assert.Equal("PORTARIA CIPP / PORTARIA CIV", fechamento.ItensFechamento[1].PortariaSubGrupoProjetoTipoServico);
            Assert.Equal(new[] { "DINHEIRO", "BOLETO" }, fechamento.TotalizadorPagamentoListOrdenada.Select(t => t.FormaPagamento));
            // DINHEIRO again absorbs A VISTA (100 + 50) and still comes before the larger BOLETO,
            // so this list is not ordered by value.
            Assert.Equal(new[] { 150m, 390m }, fechamento.TotalizadorPagamentoListOrdenada.Select(t => t.ValorServico));
            // The liquid 390 is split in proportion to service values: 390 × 300/400 = 292.5 and
            // 390 × 100/400 = 97.5.
            Assert.Equal(292.5m, fechamento.TotalizadorPortaria.GetBy("PORTARIA CIPP").ValorServico);
            Assert.Equal(97.5m, fechamento.TotalizadorPortaria.GetBy("PORTARIA CIV").ValorServico);
            // The portaria total still matches ValorTotal: 100 + 292.5 + 97.5 + 50 = 540.
            Assert.Equal(540m, fechamento.TotalizadorPortaria.ValorTotal);
            // GAMA, the SivPP default contractor, sums 390 + 50; the cancelled 202 adds nothing.
            Assert.Equal(440m, fechamento.TotalizadorContratante.GetBy("GAMA").ValorServico);
        }

        [Fact]
        public void PortariaPagaEmDuasFormasNaMesmaOsRecebeOValorInteiro()
        {
            ComIntegracaoSIVPP();
            // Same order, same portaria and service value, paid 60 by BOLETO and 40 by PIX.
            SivPP("000201", "CIV", "2024-03-07T10:00:00", "BOLETO", 100, 60, 60, "PORTARIA CIV");
            SivPP("000201", "CIV", "2024-03-07T10:00:00", "PIX", 100, 40, 40, "PORTARIA CIV");

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            // The portaria receives the order's whole 60 + 40, not a separate share per payment
            // row.
            Assert.Equal(100m, fechamento.TotalizadorPortaria.GetBy("PORTARIA CIV").ValorServico);
        }

        [Fact]
        public void LancamentoCujoNumeroApareceDentroDeOutroTambemSoma()
        {
            ComIntegracaoSIVPP();
            // The text of sequence 1 is contained in sequence 12, and both launches are still
            // expected to count.
            SivPP("000201", "CIV", "2024-03-07T10:00:00", "DINHEIRO", 100, 60, 60, "PORTARIA CIV", sequencia: 12);
            SivPP("000201", "CIV", "2024-03-07T10:00:00", "DINHEIRO", 100, 40, 40, "PORTARIA CIV", sequencia: 1);

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            // Both sequences are listed in the order inserted, and the item value is 60 + 40 =
            // 100.
            Assert.Equal("12 / 1", fechamento.ItensFechamento.Single().LancamentoSequencia);
            Assert.Equal(100m, fechamento.ItensFechamento.Single().ValorPagamento);
            Assert.Equal(100m, fechamento.ValorTotal);
        }

        [Fact]
        public void SemIntegracaoAsLinhasDoSivppFicamDeFora()
        {
            // Without ComIntegracaoSIVPP, only this SivWin order reaches the report.
            SivWin(101, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100);
            SivPP("000203", "OUTROS", "2024-03-09T10:00:00", "DINHEIRO", 50, 50, 50, "OUTROS");

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            Assert.Equal(100m, fechamento.ValorTotal);
            Assert.Equal(new[] { "000101" }, fechamento.ItensFechamento.Select(i => i.NumeroOrdemServico));
        }

        [Fact]
        public void TipoDeRelatorioFiltraOsServicosDeCadaBase()
        {
            ComIntegracaoSIVPP();
            SivWin(101, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, tipo: "LD");
            SivWin(102, "2024-03-05T09:00:00", "DINHEIRO", 20, 20, 20, tipo: "LG");
            SivPP("000201", "CIPP", "2024-03-07T10:00:00", "BOLETO", 300, 400, 390, "PORTARIA CIPP");
            SivPP("000201", "CIV", "2024-03-07T10:00:00", "BOLETO", 100, 400, 390, "PORTARIA CIV");
            SivPP("000203", "OUTROS", "2024-03-09T10:00:00", "DINHEIRO", 50, 50, 50, "OUTROS");

            // The three report types are built from the same seeded data.
            FechamentoCaixaPorFormaPagamento geral = Fechamento(EnumTipoRelatorioSivWinSIVPP.LaudoGeral);
            FechamentoCaixaPorFormaPagamento cipp = Fechamento(EnumTipoRelatorioSivWinSIVPP.CIPP);
            FechamentoCaixaPorFormaPagamento denatran = Fechamento(EnumTipoRelatorioSivWinSIVPP.Denatran);

            // LaudoGeral keeps the SivWin LG order and the SIVPP OUTROS order: 20 + 50 = 70.
            Assert.Equal(new[] { "000102", "000203" }, geral.ItensFechamento.Select(i => i.NumeroOrdemServico));
            Assert.Equal(70m, geral.ValorTotal);
            Assert.Equal(new[] { "000201" }, cipp.ItensFechamento.Select(i => i.NumeroOrdemServico));
            Assert.Equal(390m, cipp.TotalizadorPortaria.GetBy("PORTARIA CIPP").ValorServico);
            // Denatran keeps only the LD order.
            Assert.Equal(new[] { "000101" }, denatran.ItensFechamento.Select(i => i.NumeroOrdemServico));
        }

        [Fact]
        public void ServicoSemRecebimentoSoEntraQuandoPedidoEApareceSemFormaPagamento()
        {
            SivWin(101, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100);
            // Order 107 has a service value but no payment form, bruto or liquid value.
            SivWin(107, "2024-03-05T09:00:00", null, 60, null, null);

            FechamentoCaixaPorFormaPagamento todas = Fechamento();
            FechamentoCaixaPorFormaPagamento somenteComRecebimento = Fechamento(somenteComFormaPagamento: true);

            ItensFechamentoCaixaPorFormaPagamento semPagamento = todas.ItensFechamento.Single(i => i.NumeroOrdemServico == "000107");
            // An order without payment shows "-", has zero installments and is totalized under
            // "-".
            Assert.Equal("-", semPagamento.FormaPagamento);
            Assert.Equal(0, semPagamento.NumeroParcelas);
            Assert.Equal(1, todas.TotalizadorPagamento.GetBy("-").Quantidade);
            // With somenteComFormaPagamento true, the order without payment is left out.
            Assert.Equal(new[] { "000101" }, somenteComRecebimento.ItensFechamento.Select(i => i.NumeroOrdemServico));
        }

        [Fact]
        public void LancamentoExcluidoNaoSomaEServicoCanceladoSoContaComoCancelado()
        {
            // Order 108 has a deleted CARTAO launch and a valid DINHEIRO launch; 109 is cancelled.
            SivWin(108, "2024-03-05T09:00:00", "CARTAO", 70, 70, 70, excluido: true);
            SivWin(108, "2024-03-05T09:00:00", "DINHEIRO", 70, 70, 70);
            SivWin(109, "2024-03-06T09:00:00", "CARTAO", 90, 90, 90, situacao: 2);

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            ItensFechamentoCaixaPorFormaPagamento relancado = fechamento.ItensFechamento.Single(i => i.NumeroOrdemServico == "000108");
            // The deleted launch is ignored, so the item keeps only DINHEIRO with 70.
            Assert.Equal("DINHEIRO", relancado.FormaPagamento);
            Assert.Equal(70m, relancado.ValorPagamento);
            Assert.Equal(70m, fechamento.ValorTotal);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamento);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            // The cancelled 109's CARTAO is absent, so cancelled orders stay out of the form
            // totals, although 109 is still listed with Cancelado set.
            Assert.Equal(new[] { "DINHEIRO" }, fechamento.TotalizadorPagamento.Select(t => t.FormaPagamento));
            Assert.True(fechamento.ItensFechamento.Single(i => i.NumeroOrdemServico == "000109").Cancelado);
        }

        [Fact]
        public void PeriodoSemServicosDaTotaisZerados()
        {
            ComIntegracaoSIVPP();
            // The only row lies before the period, so the report has nothing to total.
            SivWin(105, "2024-02-29T23:00:00", "DINHEIRO", 999, 999, 999);

            FechamentoCaixaPorFormaPagamento fechamento = Fechamento();

            Assert.Empty(fechamento.ItensFechamento);
            Assert.Equal(0m, fechamento.ValorTotal);
            Assert.Equal(0, fechamento.QuantidadeOsFormaPagamento);
            Assert.Empty(fechamento.TotalizadorPagamento);
            Assert.Empty(fechamento.TotalizadorPortaria);
            // With a zero total, the percentage total comes out as 0.
            Assert.Equal(0m, fechamento.PercentualTotalPorFormaPagamento);
        }

        [Fact]
        public void DataSetTrazCabecalhoItensDaVisaoETotaisPorFormaPagamento()
        {
            SivWin(101, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100);
            SivWin(102, "2024-03-06T09:00:00", "A VISTA", 100, 40, 40);
            SivWin(102, "2024-03-06T09:00:00", "CARTAO", 100, 60, 57);

            DataSet dataSet = Fechamento().GetDataSetRepresentation();

            Assert.Equal("ITL TESTE", dataSet.Tables["FechamentoCaixa"].Rows[0]["NomeItl"]);
            // The header's ValorTotal is 100 + 40 + 57 = 197, the same sum as ValorTotal on the
            // report object.
            Assert.Equal(197m, dataSet.Tables["FechamentoCaixa"].Rows[0]["ValorTotal"]);
            // One item row per payment row, so order 102 contributes two of the three.
            Assert.Equal(3, dataSet.Tables["FechamentoCaixaItems"].Rows.Count);
            Assert.Equal("DINHEIRO", dataSet.Tables["FechamentoCaixaItems"].Rows[0]["FormaPagamento"]);
            // Form totals come as DINHEIRO (100 + 40) then CARTAO, with A VISTA again folded into
            // DINHEIRO.
            Assert.Equal(new[] { "DINHEIRO:140", "CARTAO:57" },
                dataSet.Tables["PagamentoTotalizador"].Rows.Cast<DataRow>().Select(r => r["FormaPagamento"] + ":" + ((decimal)r["ValorServico"]).ToString("0.##", CultureInfo.InvariantCulture)));
        }
    }
}
