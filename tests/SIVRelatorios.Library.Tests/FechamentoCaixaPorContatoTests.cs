using System;
using System.Globalization;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.FechamentoCaixaPorContato;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using FechamentoCaixaPorContato = SIVRelatorios.Library.FechamentoCaixaPorContato.FechamentoCaixaPorContato;

    public class FechamentoCaixaPorContatoTests : TesteComBanco
    {
        public FechamentoCaixaPorContatoTests()
        {
            ComUnidadeOrganizacional("ITL TESTE");
        }

        /// <summary>
        /// The view argument names the contact type, so each call fills one contact's view;
        /// LancamentoExcluido is always 0 here.
        /// </summary>
        private static void SivWin(string view, int os, string data, string formaPagamento, decimal servico, decimal bruto, decimal liquido,
            string contato, string tipo = "LD", int situacao = 1, string portaria = "457/2008", string subGrupo = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_FechamentoCaixaPor{0}_View (NumeroOrdemServico, TipoServico, Situacao, AberturaDataHora, FormaPagamento, " +
                "ValorServico, ValorBrutoRecebimento, ValorLiquidoRecebimento, LancamentoExcluido, ContatoNome, PortariaInmetro, SubGrupo) " +
                "VALUES ({1}, '{2}', {3}, '{4}', '{5}', {6}, {7}, {8}, 0, '{9}', '{10}', '{11}')",
                view, os, tipo, situacao, data, formaPagamento, Numero(servico), Numero(bruto), Numero(liquido), contato, portaria, subGrupo));
        }

        /// <summary>
        /// This mirrors SivWin for the SIVPP views, with the order number as text and a Referencia
        /// for instalments.
        /// </summary>
        private static void SivPP(string view, string os, string tipo, string data, string formaPagamento, decimal servico, decimal bruto, decimal liquido,
            string contato, string descricao, string situacao = "FI", string referencia = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_FechamentoCaixaPor{0}_View (NumeroOrdemServico, TipoServico, Situacao, AberturaDataHora, FormaPagamento, " +
                "Referencia, ValorServico, ValorBrutoRecebimento, ValorLiquidoRecebimento, LancamentoExcluido, ContatoNome, Descricao) " +
                "VALUES ('{1}', '{2}', '{3}', '{4}', '{5}', '{6}', {7}, {8}, {9}, 0, '{10}', '{11}')",
                view, os, tipo, situacao, data, formaPagamento, referencia, Numero(servico), Numero(bruto), Numero(liquido), contato, descricao));
        }

        private static FechamentoCaixaPorContato Fechamento(EnumTipoContato contato, EnumTipoRelatorioSivWinSIVPP tipo = EnumTipoRelatorioSivWinSIVPP.TODOS)
        {
            return FechamentoCaixaPorContato.GetFechamentoCaixa(Inicio, Fim, tipo, contato);
        }

        [Fact]
        public void TotalizaOsServicosDoPeriodoPorContato()
        {
            // OS 304 (situation 2) is listed but counted only as cancelled. OS 305 lies past the
            // period, and the Condutor row belongs to another view.
            SivWin("Proprietario", 301, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, "JOAO");
            SivWin("Proprietario", 302, "2024-03-06T09:00:00", "CARTAO", 50, 50, 48, "JOAO");
            SivWin("Proprietario", 303, "2024-03-31T18:00:00", "PIX", 70, 72, 70, "MARIA", tipo: "LG", portaria: "", subGrupo: "VISTORIA");
            SivWin("Proprietario", 304, "2024-03-08T09:00:00", "DINHEIRO", 30, 30, 30, "MARIA", situacao: 2);
            SivWin("Proprietario", 305, "2024-04-01T00:00:01", "DINHEIRO", 999, 999, 999, "JOAO");
            SivWin("Condutor", 301, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, "PEDRO");

            FechamentoCaixaPorContato fechamento = Fechamento(EnumTipoContato.Proprietario);

            Assert.Equal("ITL TESTE", fechamento.NomeItl);
            Assert.Equal("Proprietário", fechamento.TipoContatoString);
            // The totals use net values, 100 + 48 + 70 = 218; the gross total on the next line is
            // 100 + 50 + 72 = 222.
            Assert.Equal(218m, fechamento.ValorTotal);
            Assert.Equal(222m, fechamento.ValorTotalBruto);
            Assert.Equal(3, fechamento.QuantidadeOsFormaPagamento);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            Assert.Equal(new[] { "000301", "000302", "000303", "000304" }, fechamento.ItensFechamento.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "JOAO", "MARIA" }, fechamento.TotalizadorContatoListOrdenada.Select(t => t.ContatoNomeRazaoSocial));
            Assert.Equal(new[] { 2, 1 }, fechamento.TotalizadorContatoListOrdenada.Select(t => t.Quantidade));
            // Per-contact values are net as well: JOAO 100 + 48 = 148, MARIA 70.
            Assert.Equal(new[] { 148m, 70m }, fechamento.TotalizadorContatoListOrdenada.Select(t => t.ValorServico));
            Assert.Equal(148m / 218m, fechamento.TotalizadorContato.GetBy("JOAO").PercentualServicoDecimal);
            // OS 303 has no portaria, so its subgroup "VISTORIA" takes that place.
            Assert.Equal(new[] { "457/2008", "VISTORIA" }, fechamento.TotalizadorPortariaListOrdenada.Select(t => t.Portaria));
            Assert.Equal(new[] { 148m, 70m }, fechamento.TotalizadorPortariaListOrdenada.Select(t => t.ValorServico));
            Assert.Equal(3, fechamento.QuantidadeTotalPorFormaPagamento);
            Assert.Equal(3, fechamento.QuantidadeTotalPorContato);
        }

        [Theory]
        [InlineData(EnumTipoContato.Contratante, "Contratante")]
        [InlineData(EnumTipoContato.Proprietario, "Proprietario")]
        [InlineData(EnumTipoContato.Condutor, "Condutor")]
        [InlineData(EnumTipoContato.Indicacao, "Indicacao")]
        public void CadaContatoLeSuaPropriaVisao(EnumTipoContato contato, string view)
        {
            ComIntegracaoSIVPP();
            // Every contact view gets a row from each system, so a row read from the wrong view
            // would show up under another name.
            foreach (string outra in new[] { "Contratante", "Proprietario", "Condutor", "Indicacao" })
            {
                SivWin(outra, 301, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, "SIVWIN " + outra);
                SivPP(outra, "000201", "CIPP", "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, "SIVPP " + outra, "PORTARIA CIPP");
            }

            FechamentoCaixaPorContato fechamento = Fechamento(contato);

            // SivWin entries come before SIVPP ones in the totalizer.
            Assert.Equal(new[] { "SIVWIN " + view, "SIVPP " + view }, fechamento.TotalizadorContato.Select(t => t.ContatoNomeRazaoSocial));
        }

        [Fact]
        public void ComIntegracaoSomaOsServicosDoSivppRepartindoOValorPorPortaria()
        {
            ComIntegracaoSIVPP();
            SivWin("Contratante", 301, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, "ACME");
            // Both SIVPP rows of OS 000201 repeat the whole payment (400 gross, 390 net), so it
            // must count once: 100 + 390 = 490.
            SivPP("Contratante", "000201", "CIPP", "2024-03-07T10:00:00", "BOLETO", 300, 400, 390, "ACME", "PORTARIA CIPP");
            SivPP("Contratante", "000201", "CIV", "2024-03-07T10:00:00", "BOLETO", 100, 400, 390, "ACME", "PORTARIA CIV");
            SivPP("Contratante", "000202", "CIV", "2024-03-08T10:00:00", "DINHEIRO", 200, 200, 200, "GAMA", "PORTARIA CIV", situacao: "CA");

            FechamentoCaixaPorContato fechamento = Fechamento(EnumTipoContato.Contratante);

            Assert.Equal(490m, fechamento.ValorTotal);
            Assert.Equal(1, fechamento.QuantidadeOsFormaPagamentoCanceladas);
            // OS 000201 appears as a single item, with its portarias joined by " / ".
            Assert.Equal(new[] { "000301", "000201", "000202" }, fechamento.ItensFechamento.Select(i => i.NumeroOrdemServico));
            Assert.Equal("PORTARIA CIPP / PORTARIA CIV", fechamento.ItensFechamento[1].PortariaSubGrupoProjetoTipoServico);
            Assert.Equal(490m, fechamento.TotalizadorContato.GetBy("ACME").ValorServico);
            // GAMA has only a cancelled order, so it gets no entry.
            Assert.Null(fechamento.TotalizadorContato.GetBy("GAMA"));
            // The net 390 is split by service value: 390 × 300 / 400 = 292.5 and 390 × 100 / 400 =
            // 97.5.
            Assert.Equal(292.5m, fechamento.TotalizadorPortaria.GetBy("PORTARIA CIPP").ValorServico);
            Assert.Equal(97.5m, fechamento.TotalizadorPortaria.GetBy("PORTARIA CIV").ValorServico);
            // The list is sorted because the totalizer's order is not part of this check.
            Assert.Equal(new[] { "BOLETO", "DINHEIRO" }, fechamento.TotalizadorPagamento.Select(t => t.FormaPagamento).OrderBy(f => f));
        }

        [Fact]
        public void SemIntegracaoOuForaDoTipoAsLinhasDoSivppFicamDeFora()
        {
            SivWin("Contratante", 301, "2024-03-05T09:00:00", "DINHEIRO", 100, 100, 100, "ACME");
            SivWin("Contratante", 302, "2024-03-05T09:00:00", "DINHEIRO", 40, 40, 40, "ACME", tipo: "LG");
            SivPP("Contratante", "000201", "CIPP", "2024-03-07T10:00:00", "BOLETO", 300, 400, 390, "GAMA", "PORTARIA CIPP");

            // This is taken before ComIntegracaoSIVPP, so the SIVPP row must be absent.
            FechamentoCaixaPorContato semIntegracao = Fechamento(EnumTipoContato.Contratante);
            ComIntegracaoSIVPP();
            // Filtering by CIPP keeps only the SIVPP order; LaudoGeral keeps only the LG SivWin
            // order.
            FechamentoCaixaPorContato cipp = Fechamento(EnumTipoContato.Contratante, EnumTipoRelatorioSivWinSIVPP.CIPP);
            FechamentoCaixaPorContato laudoGeral = Fechamento(EnumTipoContato.Contratante, EnumTipoRelatorioSivWinSIVPP.LaudoGeral);

            Assert.Equal(new[] { "000301", "000302" }, semIntegracao.ItensFechamento.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "000201" }, cipp.ItensFechamento.Select(i => i.NumeroOrdemServico));
            Assert.Equal(390m, cipp.ValorTotal);
            Assert.Equal(new[] { "000302" }, laudoGeral.ItensFechamento.Select(i => i.NumeroOrdemServico));
        }

        [Fact]
        public void ValorPorParcelasSomaCadaParcelaUmaVez()
        {
            // Each instalment is stored once per portaria, so OS 000401 has six rows for three
            // instalments.
            foreach (string portaria in new[] { "PORTARIA A", "PORTARIA B" })
                for (int parcela = 1; parcela <= 3; parcela++)
                    SivPP("Contratante", "000401", "CIPP", "2024-03-07T10:00:00", "BOLETO", 300, 100, 95, "ACME", portaria, referencia: "Parcela " + parcela + "/3");
            SivPP("Contratante", "000402", "CIPP", "2024-03-07T10:00:00", "BOLETO", 300, 700, 700, "ACME", "PORTARIA A", referencia: "Parcela 1/1");

            decimal liquido, bruto;
            FechamentoCaixaPorContatoSIVPPViewList.GetValorByParcelas("000401", out liquido, out bruto);

            // Each instalment counts once: 3 × 95 = 285 net and 3 × 100 = 300 gross. OS 000402 is
            // not included.
            Assert.Equal(285m, liquido);
            Assert.Equal(300m, bruto);
        }

        [Fact]
        public void PeriodoSemServicosDaTotaisZerados()
        {
            ComIntegracaoSIVPP();
            // The only row is dated past the period.
            SivWin("Contratante", 305, "2024-04-01T00:00:01", "DINHEIRO", 999, 999, 999, "JOAO");

            FechamentoCaixaPorContato fechamento = Fechamento(EnumTipoContato.Contratante);

            // Empty totals stay at zero instead of failing.
            Assert.Empty(fechamento.ItensFechamento);
            Assert.Equal(0m, fechamento.ValorTotal);
            Assert.Empty(fechamento.TotalizadorContato);
            Assert.Equal(0, fechamento.QuantidadeTotalPorContato);
        }
    }
}
