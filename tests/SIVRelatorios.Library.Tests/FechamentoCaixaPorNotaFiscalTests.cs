/*
 * Exercises the note-based cash closing report against database views. Each test inserts rows into
 * the SivWin or SIVPP view through Nota, builds the report with Fechamento for the Inicio–Fim
 * range, and checks its items and totals. The expected values show several rules. Rows sharing a
 * note number collapse into one item, and note-level amounts and retentions count once per note.
 * Cancelled notes stay listed but leave the money totals, and LA services never appear. Rows dated
 * in March 2024 are expected inside the range, and those from February or from 2024-04-01 00:00
 * outside it.
 */
using System;
using System.Globalization;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using FechamentoCaixaPorNotaFiscal = SIVRelatorios.Library.FechamentoCaixaPorNotaFiscal.FechamentoCaixaPorNotaFiscal;

    public class FechamentoCaixaPorNotaFiscalTests : TesteComBanco
    {
        /// <summary>
        /// Sets the unit name before any test inserts rows; the first test checks that it comes
        /// back as NomeItl.
        /// </summary>
        public FechamentoCaixaPorNotaFiscalTests()
        {
            ComUnidadeOrganizacional("ITL TESTE");
        }

        /// <summary>
        /// Writes one row per service of a note. The stored gross value is liquidoNota plus the IR,
        /// PIS, COFINS and CS retentions, with ISS left out, so 190 with 1.5, 1.3, 6 and 2 becomes
        /// 200.8. os is inserted unquoted, so SIVPP callers pass it already wrapped in quotes, and
        /// a null os is written as NULL.
        /// </summary>
        private static void Nota(string view, int nota, string emissao, string vencimento, decimal liquidoNota, string contratante,
            string os, string tipo, string situacao, decimal liquidoServico, string portaria, bool cancelada = false,
            bool issRetido = false, decimal iss = 0, decimal ir = 0, decimal pis = 0, decimal cofins = 0, decimal cs = 0)
        {
            // SivWin keeps the numeric Situacao unquoted and names its last column Portaria; SIVPP
            // quotes Situacao and names that column Descricao.
            bool sivWin = view == "SivWin";
            // InvariantCulture keeps decimals such as 1.5 written with a dot inside the SQL text,
            // whatever the machine culture.
            Executar(string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_{0}_FechamentoCaixaPorNotaFiscal_View (NumeroNotaFiscal, DataEmissao, DataVencimento, NotaFiscalCancelada, " +
                "ValorBrutoNotaFiscal, ValorLiquidoNotaFiscal, ISSRetido, ValorISS, RetencaoIR, RetencaoPIS, RetencaoCOFINS, RetencaoCS, NomeRazaoSocial, " +
                "NumeroOrdemServico, TipoServico, Situacao, ValorLiquidoServico, {1}) " +
                "VALUES ({2}, '{3}', '{4}', {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, '{14}', {15}, '{16}', {17}, {18}, {19})",
                view, sivWin ? "Portaria" : "Descricao", nota, emissao, vencimento, cancelada ? 1 : 0, liquidoNota + ir + pis + cofins + cs, liquidoNota,
                issRetido ? 1 : 0, iss, ir, pis, cofins, cs, contratante, os ?? "NULL", tipo, sivWin ? situacao : "'" + situacao + "'",
                liquidoServico, Texto(portaria)));
        }

        private static FechamentoCaixaPorNotaFiscal Fechamento(EnumTipoData tipoData)
        {
            return FechamentoCaixaPorNotaFiscal.GetFechamentoCaixaPorNotaFiscal(Inicio, Fim, tipoData);
        }

        /// <summary>
        /// Seven rows over six notes: 1001 has two services, 1003 is cancelled, 1004 and 1005 fall
        /// outside March by emission date, and 1006 is an LA service that must be ignored.
        /// </summary>
        private static void NotasSivWin()
        {
            Nota("SivWin", 1001, "2024-03-05T10:00:00", "2024-04-05T00:00:00", 190, "ACME", "101", "LD", "1", 120, "457/2008",
                issRetido: true, iss: 10, ir: 1.5m, pis: 1.3m, cofins: 6, cs: 2);
            Nota("SivWin", 1001, "2024-03-05T10:00:00", "2024-04-05T00:00:00", 190, "ACME", "102", "LG", "1", 80, "VISTORIA",
                issRetido: true, iss: 10, ir: 1.5m, pis: 1.3m, cofins: 6, cs: 2);
            Nota("SivWin", 1002, "2024-03-31T10:00:00", "2024-03-31T00:00:00", 50, "BETA", "103", "LD", "1", 50, "457/2008", iss: 2.5m);
            Nota("SivWin", 1003, "2024-03-20T10:00:00", "2024-03-20T00:00:00", 30, "ACME", "104", "LD", "1", 30, "457/2008", cancelada: true);
            // Emitted exactly at 2024-04-01 00:00, so it shows that the range excludes that
            // instant.
            Nota("SivWin", 1004, "2024-04-01T00:00:00", "2024-04-01T00:00:00", 999, "ACME", "105", "LD", "1", 999, "457/2008");
            // Emitted in February but due in March, so only the due-date report includes it.
            Nota("SivWin", 1005, "2024-02-15T10:00:00", "2024-03-10T00:00:00", 70, "GAMA", "106", "LD", "1", 70, "457/2008");
            Nota("SivWin", 1006, "2024-03-06T10:00:00", "2024-03-06T00:00:00", 999, "ACME", "107", "LA", "1", 999, "457/2008");
        }

        [Fact]
        public void AgrupaOsServicosPorNotaEmitidaNoPeriodoETotalizaRetencoes()
        {
            NotasSivWin();

            FechamentoCaixaPorNotaFiscal fechamento = Fechamento(EnumTipoData.Emissao);

            Assert.Equal("ITL TESTE", fechamento.NomeItl);
            // 1001 appears once although it has two rows, and 1003 is listed even though it is
            // cancelled.
            Assert.Equal(new[] { "1001", "1002", "1003" }, fechamento.ItensFechamento.Select(i => i.NumeroNotaFiscal));
            Assert.Equal("101 / 102", fechamento.ItensFechamento[0].ServicoNumeroString);
            Assert.Equal("457/2008 / VISTORIA", fechamento.ItensFechamento[0].PortariaSubGrupoProjetoTipoServico);
            // The item sums its services, 120 + 80, while the note's own liquid value of 190
            // counts once.
            Assert.Equal(200m, fechamento.ItensFechamento[0].ValorLiquidoServico);
            // 240 = 190 + 50, leaving out the cancelled 1003 (30); gross is likewise 250.8 = 200.8
            // + 50.
            Assert.Equal(240m, fechamento.ValorTotalLiquidoNotaFiscal);
            Assert.Equal(250.8m, fechamento.ValorTotalBrutoNotaFiscal);
            // There are two non-cancelled notes, so the mean of 120 is 240 / 2.
            Assert.Equal(2, fechamento.TotalServicosSemCancelados);
            Assert.Equal(1, fechamento.QuantidadeNotaFiscalCanceladas);
            Assert.Equal(120m, fechamento.ValorTotalMedio);
            // Only 1001 has retained ISS, so ISS totals 10 even though 1002 carries 2.5 without
            // retention. Each retention of 1001 is taken once, not once per service row.
            Assert.Equal(new[] { "Retenção ISS:10", "Retenção IR :1.5", "Retenção PIS:1.3", "Retenção COFINS:6", "Retenção CS:2" },
                fechamento.TotalizadorImposto.Select(t => t.NomeImposto + ":" + t.ValorTotalRetencao.ToString("0.##", CultureInfo.InvariantCulture)));
            Assert.Equal(new[] { "ACME", "BETA" }, fechamento.TotalizadorContratanteListOrdenada.Select(t => t.NomeContratante));
            Assert.Equal(new[] { 200m, 50m }, fechamento.TotalizadorContratanteListOrdenada.Select(t => t.ValorLiquidoServico));
            // Shares of the 250 of service value: ACME 200 / 250 = 0.8 and BETA 50 / 250 = 0.2,
            // summing to 1.
            Assert.Equal(new[] { 0.8m, 0.2m }, fechamento.TotalizadorContratanteListOrdenada.Select(t => t.PercentualServico));
            Assert.Equal(1m, fechamento.TotalizadorPorContratante.Sum(t => t.PercentualServico));
            Assert.Equal(2, fechamento.QuantidadeTotalPorContratante);
        }

        [Fact]
        public void PorVencimentoFiltraPelaDataDeVencimento()
        {
            NotasSivWin();

            FechamentoCaixaPorNotaFiscal fechamento = Fechamento(EnumTipoData.Vencimento);

            // By due date, 1001 (due in April) drops out and 1005 comes in; 1003 stays listed
            // though cancelled.
            Assert.Equal(new[] { "1002", "1003", "1005" }, fechamento.ItensFechamento.Select(i => i.NumeroNotaFiscal));
            // 120 = 50 from 1002 + 70 from 1005, without the cancelled 1003.
            Assert.Equal(120m, fechamento.ValorTotalLiquidoNotaFiscal);
        }

        [Fact]
        public void SomaAsNotasDoSivppComServicoCanceladoENotaSemServico()
        {
            Nota("SivWin", 1001, "2024-03-05T10:00:00", "2024-04-05T00:00:00", 190, "ACME", "101", "LD", "1", 120, "457/2008", issRetido: true, iss: 10);
            // Note 2001 has two services, CIPP and CIV, and both rows carry the same note-level
            // ISS of 20.
            Nota("SIVPP", 2001, "2024-03-07T10:00:00", "2024-04-07T00:00:00", 400, "GAMA", "'000201'", "CIPP", "FI", 300, "PORTARIA CIPP", issRetido: true, iss: 20);
            Nota("SIVPP", 2001, "2024-03-07T10:00:00", "2024-04-07T00:00:00", 400, "GAMA", "'000201'", "CIV", "FI", 100, "PORTARIA CIV", issRetido: true, iss: 20);
            // The service is cancelled (CA) but the note is not.
            Nota("SIVPP", 2002, "2024-03-08T10:00:00", "2024-04-08T00:00:00", 200, "GAMA", "'000202'", "CIV", "CA", 200, "PORTARIA CIV");
            // A note with no service and no description; the report is expected to flag it as a
            // cancelled note.
            Nota("SIVPP", 2003, "2024-03-09T10:00:00", "2024-04-09T00:00:00", 99, "DELTA", null, "CIV", "FI", 99, null);

            FechamentoCaixaPorNotaFiscal fechamento = Fechamento(EnumTipoData.Emissao);

            Assert.Equal(new[] { "1001", "2001", "2002", "2003" }, fechamento.ItensFechamento.Select(i => i.NumeroNotaFiscal));
            // Sorted before comparing because the order in which the two descriptions are joined
            // is not asserted.
            Assert.Equal(new[] { "PORTARIA CIPP", "PORTARIA CIV" }, fechamento.ItensFechamento[1].PortariaSubGrupoProjetoTipoServico.Split(" / ").OrderBy(p => p));
            Assert.Equal(400m, fechamento.ItensFechamento[1].ValorLiquidoServico);
            Assert.True(fechamento.ItensFechamento[2].Cancelado);
            // The cancelled service contributes zero to its item.
            Assert.Equal(0m, fechamento.ItensFechamento[2].ValorLiquidoServico);
            Assert.True(fechamento.ItensFechamento[3].NotaFiscalCancelada);
            // 790 = 190 + 400 + 200; note 2003 (99) is excluded, while 2002 still counts at note
            // level.
            Assert.Equal(790m, fechamento.ValorTotalLiquidoNotaFiscal);
            // ISS of 30 = 10 from 1001 + 20 from 2001, the latter counted once across its two
            // rows.
            Assert.Equal(30m, fechamento.ValorTotalISS);
            Assert.Equal(3, fechamento.TotalServicosSemCancelados);
            Assert.Equal(1, fechamento.QuantidadeNotaFiscalCanceladas);
            // GAMA shows 400 from the services of 2001, since the cancelled service of 2002 adds
            // 0; DELTA has no service and gets no entry.
            Assert.Equal(new[] { "ACME:120", "GAMA:400" },
                fechamento.TotalizadorPorContratante.Select(t => t.NomeContratante + ":" + t.ValorLiquidoServico.ToString("0.##", CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void PeriodoSemNotasDaTotaisZerados()
        {
            // Only the note emitted at 2024-04-01 00:00 exists, and it lies outside the range.
            Nota("SivWin", 1004, "2024-04-01T00:00:00", "2024-04-01T00:00:00", 999, "ACME", "105", "LD", "1", 999, "457/2008");

            FechamentoCaixaPorNotaFiscal fechamento = Fechamento(EnumTipoData.Emissao);

            Assert.Empty(fechamento.ItensFechamento);
            Assert.Equal(0m, fechamento.ValorTotalLiquidoNotaFiscal);
            // With no notes the mean stays 0 rather than coming from a division by zero.
            Assert.Equal(0m, fechamento.ValorTotalMedio);
            // Assert.All also passes on an empty list, so this only requires that any tax entries
            // present be zero.
            Assert.All(fechamento.TotalizadorImposto, t => Assert.Equal(0m, t.ValorTotalRetencao));
            Assert.Empty(fechamento.TotalizadorPorContratante);
        }
    }
}
