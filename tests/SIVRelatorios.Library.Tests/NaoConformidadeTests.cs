/*
 * Checks the nonconformity report over the period from the base class's Inicio and Fim. It covers
 * the numbered items, the totals per nonconformity, per nonconformity with description and per
 * inspector, and the percentages taken over the item count. SivWin rows count in every test; the
 * CIV and CIPP views count only in tests that call ComIntegracaoSIVPP, and the report type picks
 * which sources are read.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.NaoConformidades;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class NaoConformidadeTests : TesteComBanco
    {
        /// <summary>
        /// Seeds the unit name that is read back as NomeITL.
        /// </summary>
        public NaoConformidadeTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        private static void SivWin(int os, string data, string tipo, string naoConformidade, string descricao, string inspetor)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_NaoConformidade_View (NumeroOrdemServico, DataEmissao, TipoServico, TipoCsvNome, Item, NaoConformidade, DescricaoAdicional, NomeInspetor) " +
                "VALUES ({0}, '{1}', '{2}', 'PASSAGEIRO', '1.1', '{3}', '{4}', '{5}')", os, data, tipo, naoConformidade, descricao, inspetor));
        }

        /// <summary>
        /// The view name is built from tipo, so "CIV" and "CIPP" write to separate views; tipo also
        /// fills TipoServico.
        /// </summary>
        private static void SivPP(string tipo, string os, string data, string naoConformidade, string descricao, string inspetor)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_RNC{0}_View (NumeroOrdemServico, DataEmissao, TipoServico, Escopo, Item, NaoConformidade, DescricaoAdicional, NomeInspetor) " +
                "VALUES ('{1}', '{2}', '{0}', 'PORTARIA 457', '2.1', '{3}', '{4}', '{5}')", tipo, os, data, naoConformidade, descricao, inspetor));
        }

        [Fact]
        public void TotaisPorNaoConformidadeDescricaoEInspetorDoPeriodo()
        {
            SivWin(1, "2024-03-05T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivWin(2, "2024-03-06T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivWin(2, "2024-03-06T10:00:00", "LD", "PNEU", "CARECA", "BRUNO");
            SivWin(3, "2024-03-31T18:00:00", "LG", "FAROL", "AUSENTE", "BRUNO");
            SivWin(4, "2024-04-02T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivWin(5, "2024-02-29T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivWin(6, "2024-03-10T10:00:00", "LA", "FAROL", "QUEBRADO", "ANA");
            SivPP("CIV", "000100", "2024-03-10T10:00:00", "FAROL", "QUEBRADO", "CARLOS");

            // Only March rows count: 31 March at 18:00 is in, while 29 February and 2 April are
            // out, so the totals rely on Inicio and Fim bounding March 2024. The "LA" row is left
            // out, and the CIV row is not read because this test does not call ComIntegracaoSIVPP.
            // Four items remain: three FAROL and one PNEU.
            NaoConformidade nc = NaoConformidade.GetNaoConformidade(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal("ITL SERRA", nc.NomeITL);
            Assert.Equal(4, nc.QuantidadeTotal);
            // Sequencial numbers the items from 1. The PNEU item, inserted third, ends last, so
            // items are not kept in insertion order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, nc.ItensNaoConformidade.Select(i => i.Sequencial));
            Assert.Equal(new[] { "FAROL", "FAROL", "FAROL", "PNEU" }, nc.ItensNaoConformidade.Select(i => i.NaoConformidade));
            Assert.Equal(new[] { "FAROL", "PNEU" }, nc.TotalizadorNaoConformidadeList.Select(t => t.NaoConformidade));
            Assert.Equal(new[] { 3, 1 }, nc.TotalizadorNaoConformidadeList.Select(t => t.Quantidade));
            // Percentual is Quantidade over the four items: 3/4 = 0.75 and 1/4 = 0.25.
            Assert.Equal(new[] { 0.75m, 0.25m }, nc.TotalizadorNaoConformidadeList.Select(t => t.Percentual));
            // The description totals are sorted here because their order is not asserted; each key
            // joins the nonconformity and description with " - ".
            Assert.Equal(new[] { "FAROL - AUSENTE:1", "FAROL - QUEBRADO:2", "PNEU - CARECA:1" },
                nc.TotalizadorNaoConformidadeDescricaoAdicionalList.Select(t => t.NaoConformidadeDescricaoAdicional + ":" + t.Quantidade).OrderBy(s => s));
            // Each inspector has 2 of the 4 items, giving 0.5; the invariant culture keeps the
            // decimal point the same on every machine.
            Assert.Equal(new[] { "ANA:2:0.5", "BRUNO:2:0.5" },
                nc.TotalizadorNaoConformidadePorInspetorList.Select(t => t.NomeInspetor + ":" + t.Quantidade + ":" + t.Percentual.ToString(System.Globalization.CultureInfo.InvariantCulture)).OrderBy(s => s));
        }

        [Fact]
        public void ComIntegracaoJuntaCivCippESivWin()
        {
            ComIntegracaoSIVPP();
            SivWin(1, "2024-03-05T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivPP("CIV", "000100", "2024-03-10T10:00:00", "VALVULA", "VAZANDO", "CARLOS");
            SivPP("CIPP", "000101", "2024-03-11T10:00:00", "VALVULA", "VAZANDO", "CARLOS");
            SivPP("CIPP", "000102", "2024-03-12T10:00:00", "PLACA", "AUSENTE", "DANIEL");
            SivPP("CIPP", "000103", "2024-04-05T10:00:00", "PLACA", "AUSENTE", "DANIEL");

            NaoConformidade nc = NaoConformidade.GetNaoConformidade(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            // The expected order puts the CIV row first, then the CIPP rows, then the SivWin row.
            // The CIPP row of 5 April is outside the period.
            Assert.Equal(new[] { "000100", "000102", "000101", "1" }, nc.ItensNaoConformidade.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "CIV", "CIPP", "CIPP", "LD" }, nc.ItensNaoConformidade.Select(i => i.TipoServico));
            // Totals run by count, with VALVULA's 2 first, so its share is 2/4 = 0.5.
            Assert.Equal(new[] { "VALVULA:2", "PLACA:1", "FAROL:1" }, nc.TotalizadorNaoConformidadeList.Select(t => t.NaoConformidade + ":" + t.Quantidade));
            Assert.Equal(0.5m, nc.TotalizadorNaoConformidadeList[0].Percentual);
            Assert.Equal(new[] { "CARLOS:2", "DANIEL:1", "ANA:1" }, nc.TotalizadorNaoConformidadePorInspetorList.Select(t => t.NomeInspetor + ":" + t.Quantidade));
        }

        [Theory]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.CIV, "CIV")]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.CIPP, "CIPP")]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.Denatran, "LD")]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.LaudoGeral, "LG")]
        public void TipoDeRelatorioEscolheAsVisoes(EnumTipoRelatorioSivWinSIVPP tipo, string tipoServico)
        {
            ComIntegracaoSIVPP();
            SivWin(1, "2024-03-05T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivWin(2, "2024-03-05T10:00:00", "LG", "FAROL", "QUEBRADO", "ANA");
            SivPP("CIV", "000100", "2024-03-10T10:00:00", "VALVULA", "VAZANDO", "CARLOS");
            SivPP("CIPP", "000101", "2024-03-11T10:00:00", "VALVULA", "VAZANDO", "CARLOS");

            NaoConformidade nc = NaoConformidade.GetNaoConformidade(Inicio, Fim, tipo);

            // Each report type reads one source: CIV and CIPP read their own views, Denatran the
            // "LD" row and LaudoGeral the "LG" row.
            Assert.Equal(new[] { tipoServico }, nc.ItensNaoConformidade.Select(i => i.TipoServico));
        }

        [Fact]
        public void PeriodoSemLinhasDeixaOsTotaisVazios()
        {
            ComIntegracaoSIVPP();
            SivWin(1, "2024-04-05T10:00:00", "LD", "FAROL", "QUEBRADO", "ANA");
            SivPP("CIPP", "000101", "2024-02-11T10:00:00", "VALVULA", "VAZANDO", "CARLOS");

            NaoConformidade nc = NaoConformidade.GetNaoConformidade(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            // With no row in the period, the total is zero and every list is empty.
            Assert.Equal(0, nc.QuantidadeTotal);
            Assert.Empty(nc.ItensNaoConformidade);
            Assert.Empty(nc.TotalizadorNaoConformidadeList);
            Assert.Empty(nc.TotalizadorNaoConformidadePorInspetorList);
        }
    }
}
