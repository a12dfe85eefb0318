/*
 * Checks the services-performed report against rows written straight into the SivWin and SIVPP
 * view tables of a fresh database. Each test inserts rows through the two helpers, then calls
 * GetServicosRealizados for a period and a report type. It then compares the item list and the
 * totals. The constructor records the ITL whose name the report shows in its header. SIVPP rows
 * only count after ComIntegracaoSIVPP has been called.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Relatorio = SIVRelatorios.Library.ServicosRealizados.ServicosRealizados;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ServicosRealizadosTests : TesteComBanco
    {
        public ServicosRealizadosTests()
        {
            // Runs after the base constructor has built the empty database; the first test expects
            // this name in NomeItl.
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// Amounts are formatted with the invariant culture so decimals reach T-SQL with a dot.
        /// Portaria, plate and series are fixed. Type "LD" and status 1 are the defaults, and rows
        /// with them count in the report totals.
        /// </summary>
        private static void SivWin(int numero, string data, decimal liquido, decimal bruto, int notaFiscal, decimal liquidoNota, string tipo = "LD", int status = 1)
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SivWin_ServicosRealizados_View (NumeroOrdemServico, ServicoAberturaDataHora, TipoServico, PortariaInmetro, StatusServico, ValorServico, ValorBrutoServico, Placa, NotaFiscalServicoNumero, SerieNotaFiscal, ValorLiquidoNotaFiscal) " +
                "VALUES ({0}, '{1}', '{2}', 'PORTARIA 1', {3}, {4}, {5}, 'ABC1234', {6}, 'A', {7})", numero, data, tipo, status, liquido, bruto, notaFiscal, liquidoNota));
        }

        /// <summary>
        /// SIVPP order numbers are text, so they are quoted. Status defaults to "FI", which the
        /// report shows as "Finalizada".
        /// </summary>
        private static void SivPP(string numero, string data, decimal liquido, decimal bruto, int notaFiscal, string serie, decimal liquidoNota, string status = "FI")
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosRealizados_View (NumeroOrdemServico, ServicoAberturaDataHora, TipoServico, Servico, StatusServico, ValorLiquido, ValorBruto, Chassi, NotaFiscalServicoNumero, SerieNotaFiscal, ValorLiquidoNotaFiscal) " +
                "VALUES ('{0}', '{1}', 'CIPP', 'CIPP TANQUE', '{2}', {3}, {4}, '9BWZZZ', {5}, '{6}', {7})", numero, data, status, liquido, bruto, notaFiscal, serie, liquidoNota));
        }

        [Fact]
        public void SomaOsValoresEContaCadaNotaFiscalUmaVez()
        {
            // Rows 1 and 2 share invoice 10 with net 150, so the invoice total is 150, not 300.
            // Row 2, at 22:00 on 31 March, must still fall inside the period ending on Fim.
            SivWin(1, "2024-03-01T08:00:00", 100m, 120m, 10, 150m);
            SivWin(2, "2024-03-31T22:00:00", 50m, 60m, 10, 150m);
            // Row 3, with status 2, is listed but counted only as cancelled: 30 net and 35 gross.
            SivWin(3, "2024-03-15T08:00:00", 30m, 35m, 11, 30m, status: 2);
            SivWin(4, "2024-03-16T08:00:00", 999m, 999m, 12, 999m, tipo: "LA");
            SivWin(5, "2024-04-01T08:00:00", 999m, 999m, 13, 999m);

            Relatorio relatorio = Relatorio.GetServicosRealizados(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal("ITL SERRA", relatorio.NomeItl);
            Assert.Equal(new[] { "1", "2", "3" }, relatorio.ItensServicosRealizadosList.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { 1, 2, 3 }, relatorio.ItensServicosRealizadosList.Select(i => i.Sequencial));
            // 150 = 100 + 50 and 180 = 120 + 60; the cancelled row adds nothing to either.
            Assert.Equal(150m, relatorio.ValorTotal);
            Assert.Equal(180m, relatorio.ValorBrutoTotal);
            Assert.Equal(150m, relatorio.ValorLiquidoNotaFiscal);
            Assert.Equal(1, relatorio.QtdCanceladas);
            Assert.Equal(30m, relatorio.ValorCanceladas);
            Assert.Equal(35m, relatorio.ValorBrutoCanceladas);
        }

        [Fact]
        public void ServicosDoSivppSomamSoComIntegracao()
        {
            SivWin(1, "2024-03-02T08:00:00", 100m, 120m, 10, 100m);
            SivPP("7", "2024-03-03T08:00:00", 40m, 50m, 20, "B", 40m);
            // Status "CA" makes order 8 the cancelled one.
            SivPP("8", "2024-03-04T08:00:00", 10m, 12m, 21, "B", 10m, "CA");

            // Read before the SivPP module is recorded, so only the SivWin row can appear.
            Relatorio semIntegracao = Relatorio.GetServicosRealizados(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);
            ComIntegracaoSIVPP();
            Relatorio comIntegracao = Relatorio.GetServicosRealizados(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Single(semIntegracao.ItensServicosRealizadosList);
            Assert.Equal(100m, semIntegracao.ValorTotal);
            Assert.Equal(new[] { "1", "7", "8" }, comIntegracao.ItensServicosRealizadosList.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "Finalizada", "Cancelada" }, comIntegracao.ItensServicosRealizadosList.Skip(1).Select(i => i.StatusServico));
            // Both totals are 140 = 100 + 40. The 10 of order 8 goes only to ValorCanceladas, and
            // its invoice 21 is not added.
            Assert.Equal(140m, comIntegracao.ValorTotal);
            Assert.Equal(140m, comIntegracao.ValorLiquidoNotaFiscal);
            Assert.Equal(1, comIntegracao.QtdCanceladas);
            Assert.Equal(10m, comIntegracao.ValorCanceladas);
        }

        [Fact]
        public void AuditoriaLeSoOsLaudosDeAuditoriaEUmPeriodoVazioNaoSomaNada()
        {
            SivWin(1, "2024-03-02T08:00:00", 100m, 120m, 10, 100m);
            SivWin(2, "2024-03-03T08:00:00", 70m, 70m, 11, 70m, tipo: "LA");

            // Auditoria keeps only the "LA" row, giving 70. The May period has no rows, so the
            // list is empty and the totals are zero.
            Relatorio auditoria = Relatorio.GetServicosRealizados(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.Auditoria);
            Relatorio vazio = Relatorio.GetServicosRealizados(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(new[] { "2" }, auditoria.ItensServicosRealizadosList.Select(i => i.NumeroOrdemServico));
            Assert.Equal(70m, auditoria.ValorTotal);
            Assert.Empty(vazio.ItensServicosRealizadosList);
            Assert.Equal(0m, vazio.ValorTotal);
            Assert.Equal(0m, vazio.ValorLiquidoNotaFiscal);
        }
    }
}
