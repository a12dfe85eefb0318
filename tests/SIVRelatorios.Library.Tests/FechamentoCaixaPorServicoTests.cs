/*
 * Checks the service-based cash closing report, which reads the SivWin and SIVPP service views for
 * the Inicio–Fim range and a service-type filter. Each test seeds rows with SivWin or SivPP, calls
 * Fechamento, and compares the totals with the per-portaria, per-indication and per-attendant
 * totalizers. The expectations show that rows of one order differing only by plate collapse into
 * one item. Cancelled orders are listed and counted apart but left out of the money, and LA
 * services are dropped. SIVPP rows only enter once ComIntegracaoSIVPP has been called.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using FechamentoCaixaPorServico = SIVRelatorios.Library.FechamentoCaixaPorServico.FechamentoCaixaPorServico;

    public class FechamentoCaixaPorServicoTests : TesteComBanco
    {
        public FechamentoCaixaPorServicoTests()
        {
            ComUnidadeOrganizacional("ITL TESTE");
        }

        /// <summary>
        /// Inserts a SivWin service with the order number and Situacao unquoted. Indication,
        /// portaria and subgroup go through Texto, and the tests pass null for an absent indication
        /// or portaria.
        /// </summary>
        private static void SivWin(int os, string data, decimal bruto, decimal liquido, string tipo = "LD", int situacao = 1,
            string indicacao = null, string usuario = "ANA", string portaria = "457/2008", string subGrupo = null, string placa = "AAA1111")
        {
            Executar(string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SivWin_FechamentoCaixaPorServico_View (NumeroOrdemServico, TipoServico, Situacao, AberturaDataHora, " +
                "ValorBrutoServico, ValorLiquidoServico, Indicacao, OrdemServicoEmitidoUsuarioNome, PortariaInmetro, SubGrupo, Placa) " +
                "VALUES ({0}, '{1}', {2}, '{3}', {4}, {5}, {6}, '{7}', {8}, {9}, '{10}')",
                os, tipo, situacao, data, bruto, liquido, Texto(indicacao), usuario, Texto(portaria), Texto(subGrupo), placa));
        }

        /// <summary>
        /// Inserts a SIVPP service with the fixed indication DESPACHANTE X and attendant CAIO;
        /// situacao defaults to FI, and CA marks a cancelled order in the tests below.
        /// </summary>
        private static void SivPP(string os, string tipo, string data, decimal bruto, decimal liquido, string descricao,
            string situacao = "FI", string placa = "CCC3333")
        {
            Executar(string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SIVPP_FechamentoCaixaPorServico_View (NumeroOrdemServico, TipoServico, Situacao, AberturaDataHora, " +
                "ValorBrutoServico, ValorLiquidoServico, Indicacao, OrdemServicoEmitidoUsuarioNome, Descricao, Placa) " +
                "VALUES ('{0}', '{1}', '{2}', '{3}', {4}, {5}, 'DESPACHANTE X', 'CAIO', '{6}', '{7}')",
                os, tipo, situacao, data, bruto, liquido, descricao, placa));
        }

        private static FechamentoCaixaPorServico Fechamento(EnumTipoRelatorioSivWinSIVPP tipo = EnumTipoRelatorioSivWinSIVPP.TODOS)
        {
            return FechamentoCaixaPorServico.GetFechamentoCaixaPorServico(Inicio, Fim, tipo);
        }

        [Fact]
        public void TotalizaOsServicosDoPeriodoPorPortariaIndicacaoEAtendente()
        {
            SivWin(101, "2024-03-05T09:00:00", 100, 95, indicacao: "DESPACHANTE X");
            SivWin(102, "2024-03-06T09:00:00", 100, 100, usuario: "BETO");
            // The same order 102 with a second plate; the report must count it once.
            SivWin(102, "2024-03-06T09:00:00", 100, 100, usuario: "BETO", placa: "BBB2222");
            // Has no portaria, so the subgroup VISTORIA is expected to stand in as its portaria.
            SivWin(103, "2024-03-31T18:00:00", 80, 80, tipo: "LG", indicacao: "DESPACHANTE X", portaria: null, subGrupo: "VISTORIA");
            // Situacao 2 is the cancelled case in the assertions below.
            SivWin(104, "2024-03-10T09:00:00", 50, 50, situacao: 2);
            // 23:00 on 29 February, before the range.
            SivWin(105, "2024-02-29T23:00:00", 999, 999);
            // LA services are excluded.
            SivWin(106, "2024-03-10T09:00:00", 999, 999, tipo: "LA");

            FechamentoCaixaPorServico fechamento = Fechamento();

            Assert.Equal("ITL TESTE", fechamento.NomeItl);
            // Gross 280 = 100 (101) + 100 (102 once) + 80 (103), with the cancelled 104 excluded;
            // liquid 275 = 95 + 100 + 80.
            Assert.Equal(280m, fechamento.ValorTotalBruto);
            Assert.Equal(275m, fechamento.ValorTotalLiquido);
            Assert.Equal(3, fechamento.QuantidadeOsFormaPagamento);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            // Order numbers come back zero-padded to six digits, and the cancelled 104 is still
            // listed.
            Assert.Equal(new[] { "000101", "000102", "000103", "000104" }, fechamento.ItensFechamentoCaixaPorServico.Select(i => i.NumeroOrdemServico));

            Assert.Equal(new[] { "457/2008", "VISTORIA" }, fechamento.TotalizadorPortariaListOrdenada.Select(t => t.Portaria));
            Assert.Equal(new[] { 200m, 80m }, fechamento.TotalizadorPortariaListOrdenada.Select(t => t.ValorServico));
            // The liquid figure is 195 = 95 + 100, against 200 gross; the share is that gross over
            // the total gross, 200 / 280.
            Assert.Equal(195m, fechamento.TotalizadorPortaria.GetBy("457/2008").ValorServicoLiquido);
            Assert.Equal(200m / 280m, fechamento.TotalizadorPortaria.GetBy("457/2008").Percentual);
            Assert.Equal(3, fechamento.QuantidadeTotalPorTipo);

            Assert.Equal(new[] { "DESPACHANTE X", "Sem Indicação" }, fechamento.TotalizadorIndicacaoListOrdenada.Select(t => t.Nome));
            // Indication totals use gross values: 100 from 101 plus 80 from 103. The unindicated
            // 102 falls under Sem Indicação.
            Assert.Equal(new[] { 180m, 100m }, fechamento.TotalizadorIndicacaoListOrdenada.Select(t => t.ValorCaptacao));
            Assert.Equal(new[] { "ANA", "BETO" }, fechamento.TotalizadorAtendenteListOrdenada.Select(t => t.Atendente));
            // ANA has 101 and 103, and BETO's duplicated 102 counts once.
            Assert.Equal(new[] { 2, 1 }, fechamento.TotalizadorAtendenteListOrdenada.Select(t => t.Quantidade));
            Assert.Equal(3, fechamento.QuantidadeTotalPorUsuario);
        }

        [Fact]
        public void ComIntegracaoSomaCadaServicoDoSivppUmaVezPorPortaria()
        {
            ComIntegracaoSIVPP();
            SivWin(101, "2024-03-05T09:00:00", 100, 95);
            SivPP("000201", "CIPP", "2024-03-07T10:00:00", 300, 290, "PORTARIA CIPP");
            // A duplicate of the CIPP row with another plate, expected to count once.
            SivPP("000201", "CIPP", "2024-03-07T10:00:00", 300, 290, "PORTARIA CIPP", placa: "DDD4444");
            // The same order 000201 under a second service type, CIV, listed as its own item.
            SivPP("000201", "CIV", "2024-03-07T10:00:00", 100, 100, "PORTARIA CIV");
            SivPP("000202", "CIV", "2024-03-08T10:00:00", 200, 200, "PORTARIA CIV", situacao: "CA");

            FechamentoCaixaPorServico fechamento = Fechamento();

            // Gross 500 = 100 + 300 + 100 and liquid 485 = 95 + 290 + 100; the cancelled 000202
            // adds nothing.
            Assert.Equal(500m, fechamento.ValorTotalBruto);
            Assert.Equal(485m, fechamento.ValorTotalLiquido);
            Assert.Equal(3, fechamento.QuantidadeOsFormaPagamento);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            Assert.Equal(new[] { "000101", "000201", "000201", "000202" }, fechamento.ItensFechamentoCaixaPorServico.Select(i => i.NumeroOrdemServico));
            // 300, not 600, because the plate duplicate is counted once.
            Assert.Equal(300m, fechamento.TotalizadorPortaria.GetBy("PORTARIA CIPP").ValorServico);
            Assert.Equal(2, fechamento.TotalizadorAtendente.GetBy("CAIO").Quantidade);
            // CAIO has the CIPP and CIV services of 000201, 300 + 100; the cancelled 000202 stays
            // outside his totals.
            Assert.Equal(400m, fechamento.TotalizadorAtendente.GetBy("CAIO").ValorServico);
        }

        [Fact]
        public void SemIntegracaoOuForaDoTipoAsLinhasFicamDeFora()
        {
            SivWin(101, "2024-03-05T09:00:00", 100, 95, tipo: "LD");
            SivWin(102, "2024-03-05T09:00:00", 20, 20, tipo: "LG");
            SivPP("000201", "CIPP", "2024-03-07T10:00:00", 300, 290, "PORTARIA CIPP");
            SivPP("000203", "OUTROS", "2024-03-07T10:00:00", 50, 50, "OUTROS");

            // Built before ComIntegracaoSIVPP, so it shows the report without SIVPP rows; the two
            // calls after it run with integration on.
            FechamentoCaixaPorServico semIntegracao = Fechamento();
            ComIntegracaoSIVPP();
            FechamentoCaixaPorServico geral = Fechamento(EnumTipoRelatorioSivWinSIVPP.LaudoGeral);
            FechamentoCaixaPorServico cipp = Fechamento(EnumTipoRelatorioSivWinSIVPP.CIPP);

            Assert.Equal(new[] { "000101", "000102" }, semIntegracao.ItensFechamentoCaixaPorServico.Select(i => i.NumeroOrdemServico));
            // LaudoGeral keeps the SivWin LG order and the SIVPP OUTROS order, so gross is 20 + 50
            // = 70; the LD and CIPP orders drop out.
            Assert.Equal(new[] { "000102", "000203" }, geral.ItensFechamentoCaixaPorServico.Select(i => i.NumeroOrdemServico));
            Assert.Equal(70m, geral.ValorTotalBruto);
            // CIPP keeps only the SIVPP order of that type.
            Assert.Equal(new[] { "000201" }, cipp.ItensFechamentoCaixaPorServico.Select(i => i.NumeroOrdemServico));
        }

        [Fact]
        public void PeriodoSemServicosDaTotaisZerados()
        {
            ComIntegracaoSIVPP();
            // The only row is from 29 February, outside the range.
            SivWin(105, "2024-02-29T23:00:00", 999, 999);

            FechamentoCaixaPorServico fechamento = Fechamento();

            Assert.Empty(fechamento.ItensFechamentoCaixaPorServico);
            Assert.Equal(0m, fechamento.ValorTotalBruto);
            Assert.Empty(fechamento.TotalizadorPortaria);
            Assert.Empty(fechamento.TotalizadorAtendente);
            Assert.Equal(0, fechamento.QuantidadeOsFormaPagamento);
        }

        [Fact]
        public void DataSetTrazCabecalhoEServicosDaVisao()
        {
            SivWin(101, "2024-03-05T09:00:00", 100, 95);
            SivWin(102, "2024-03-06T09:00:00", 40, 40, tipo: "LG");

            // Converts the report into a DataSet with a header table, FechamentoCaixa, and an item
            // table, FechamentoCaixaItems.
            DataSet dataSet = Fechamento().GetDataSetRepresentation();

            // The header total is 140 = 100 + 40.
            Assert.Equal(140m, dataSet.Tables["FechamentoCaixa"].Rows[0]["ValorTotalBruto"]);
            Assert.Equal("ITL TESTE", dataSet.Tables["FechamentoCaixa"].Rows[0]["NomeItl"]);
            Assert.Equal(new[] { "000101", "000102" },
                dataSet.Tables["FechamentoCaixaItems"].Rows.Cast<DataRow>().Select(r => (string)r["NumeroOrdemServicoString"]));
        }
    }
}
