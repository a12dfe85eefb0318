/*
 * Checks three period reports (issued seals, cancelled seals, and cancelled services against
 * services opened) by inserting rows into the reporting views and reading them back through the
 * library's static getters. Each test seeds only the rows it asserts on. The expected counts treat
 * the base class's Inicio–Fim period as March 2024. SIVPP rows count toward the cancelled-services
 * report only after ComIntegracaoSIVPP is called, so where that call falls relative to each read
 * matters.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using Selo = SIVRelatorios.Library.Selo.Selo;
    using SeloCancelado = SIVRelatorios.Library.SeloCancelado.SeloCancelado;
    using ServicosCanceladas = SIVRelatorios.Library.ServicosCanceladas.ServicosCanceladas;

    public class SelosEServicosCanceladosTests : TesteComBanco
    {
        [Fact]
        public void SelosDasInspecoesFinalizadasDoPeriodo()
        {
            // Six seals are inserted and three are expected back. S3 has StatusInspecao 2, S4 is
            // type LA and S5 was issued in April, which leaves S0, S1 and S2. S0 is type SR and
            // keeps its name and number in the SERPRO columns.
            Executar("INSERT INTO RelatoriosSiv_SivWin_Selos_View (NumeroSelo, NumeroOrdemServico, TipoServico, TipoCsvNome, TipoCsvSerproNome, EmitidoDataHora, StatusInspecao, PortariaId, DenatranCsvNumero, DenatranCsvDigitoVerificador, NumeroCsvSerpro) VALUES " +
                "('S1', 1, 'LD', 'GNV - INICIAL OU RETIRADA', NULL, '2024-03-02T10:00:00', 1, 1, 123, 4, NULL), " +
                "('S2', 2, 'LD', 'GNV - INICIAL OU RETIRADA', NULL, '2024-03-03T10:00:00', 1, 2, 124, 5, NULL), " +
                "('S0', 3, 'SR', NULL, 'PASSAGEIRO', '2024-03-04T10:00:00', 1, 0, 0, 0, '123456789012024'), " +
                "('S3', 4, 'LD', 'CARGA', NULL, '2024-03-04T10:00:00', 2, 0, 125, 6, NULL), " +
                "('S4', 5, 'LA', 'CARGA', NULL, '2024-03-04T10:00:00', 1, 0, 126, 7, NULL), " +
                "('S5', 6, 'LD', 'CARGA', NULL, '2024-04-04T10:00:00', 1, 0, 127, 8, NULL)");

            Selo selo = Selo.GetSelo(Inicio, Fim);

            Assert.Equal(3m, selo.QuantidadeTotal);
            // S0 comes first although it was issued after S1 and S2, so the expected order follows
            // the seal number, and Sequencial runs 1 to 3 in that order.
            Assert.Equal(new[] { "S0", "S1", "S2" }, selo.ItensCsv.Select(i => i.NumeroSelo));
            Assert.Equal(new[] { 1, 2, 3 }, selo.ItensCsv.Select(i => i.Sequencial));
            // S1 and S2 store the same name but expect different labels: PortariaId 1 gives GNV
            // RETIRADA and PortariaId 2 gives GNV INICIAL.
            Assert.Equal(new[] { "PASSAGEIRO", "GNV RETIRADA", "GNV INICIAL" }, selo.ItensCsv.Select(i => i.TipoCsvNome));
            // A Denatran CSV joins number and check digit, so 123 and 4 give '123 - 4'. The SERPRO
            // number is split after its ninth digit, so 123456789012024 gives '123456789 - 12024'.
            Assert.Equal(new[] { "123456789 - 12024", "123 - 4", "124 - 5" }, selo.ItensCsv.Select(i => i.CSV));
        }

        [Fact]
        public void SelosCanceladosAbertosNoPeriodo()
        {
            // Only S7 should count. S8 is still open with no cancel date, S9 is type SA, and S6
            // was cancelled in March but opened in February, so the filter goes by opening date.
            Executar("INSERT INTO RelatoriosSiv_SivWin_Selos_ViewCancelados (SeloNumero, TipoServico, AberturaDataHora, CanceladoDataHora, CanceladoMotivo, Status) VALUES " +
                "('S7', 'LD', '2024-03-03T10:00:00', '2024-03-04T10:00:00', 'DANIFICADO', 2), ('S8', 'LD', '2024-03-03T10:00:00', NULL, '', 1), " +
                "('S9', 'SA', '2024-03-03T10:00:00', '2024-03-04T10:00:00', '', 2), ('S6', 'LD', '2024-02-20T10:00:00', '2024-03-04T10:00:00', '', 2)");

            SeloCancelado selos = SeloCancelado.GetSeloCancelado(Inicio, Fim);

            Assert.Equal(1, selos.QuantidadeTotalCancelados);
            Assert.Equal("S7", selos.Itens[0].SeloNumero);
            Assert.Equal("DANIFICADO", selos.Itens[0].CanceladoMotivo);
            Assert.Equal("04/03/2024", selos.Itens[0].DataCanceladoString);
            // A period with no rows gives a zero total rather than failing.
            Assert.Equal(0, SeloCancelado.GetSeloCancelado(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31)).QuantidadeTotalCancelados);
        }

        /// <summary>
        /// A shared seed, not a test: five SivWin rows (row 5 opened in April) and three SIVPP
        /// rows, of which 1, 4 and 7 are cancelled.
        /// </summary>
        private static void ServicosDoPeriodo()
        {
            Executar("INSERT INTO RelatoriosSiv_SivWin_ServicosCancelados_View (ServicoNumero, AberturaDataHora, CanceladoDataHora, CanceladoMotivo, Status, TipoServico, Portaria, NomeProjeto) VALUES " +
                "(1, '2024-03-02T10:00:00', '2024-03-03T10:00:00', 'DESISTÊNCIA', 2, 'LD', 'PORT 1', NULL), (2, '2024-03-02T10:00:00', NULL, NULL, 1, 'LD', 'PORT 1', NULL), " +
                "(3, '2024-03-02T10:00:00', NULL, NULL, 1, 'LG', NULL, NULL), (4, '2024-03-05T10:00:00', '2024-03-06T10:00:00', '', 2, 'LG', '', 'PROJ X'), " +
                "(5, '2024-04-05T10:00:00', '2024-04-06T10:00:00', '', 2, 'LG', '', '')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_Servicos_View (ServicoNumero, AberturaDataHora, Status, TipoServico, Descricao, CanceladoMotivo) VALUES " +
                "('7', '2024-03-05T10:00:00', 'CA', 'CIPP', 'CIPP TANQUE', 'SEM PAGAMENTO'), ('8', '2024-03-05T10:00:00', 'FI', 'CIV', 'CIV', ''), " +
                "('9', '2024-03-06T10:00:00', 'FI', 'CIPP', 'CIPP TANQUE', '')");
        }

        [Fact]
        public void CanceladasSobreAbertasDoSivWinEDoSivpp()
        {
            ServicosDoPeriodo();
            ComIntegracaoSIVPP();

            ServicosCanceladas todas = ServicosCanceladas.GetServicosCanceladas(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            // Worked totals: SivWin rows 1–4 open in March and 1 and 4 are cancelled. SIVPP rows
            // 7–9 open in March and only 7 has status CA. That gives 3 cancelled over 7 opened,
            // and a percentage of 3 × 100 / 7 kept as a decimal.
            Assert.Equal(3, todas.TotalCanceladas);
            Assert.Equal(7, todas.TotalAbertas);
            Assert.Equal(300m / 7, todas.Porcentagem);
            // Only the SIVPP number is zero-padded to six digits.
            Assert.Equal(new[] { "1", "4", "000007" }, todas.Itens.Select(i => i.ServicoNumero));
            // Row 4 has an empty Portaria, so its NomeProjeto is shown; the SIVPP row shows its
            // Descricao.
            Assert.Equal(new[] { "PORT 1", "PROJ X", "CIPP TANQUE" }, todas.Itens.Select(i => i.PortariaSubGrupoProjetoTipoServico));
            // An empty motive is shown as a dash.
            Assert.Equal(new[] { "DESISTÊNCIA", "-", "SEM PAGAMENTO" }, todas.Itens.Select(i => i.Motivo));
            Assert.Equal(new[] { 1, 2, 3 }, todas.Itens.Select(i => i.Sequencial));
        }

        [Fact]
        public void SemIntegracaoSoOSivWinETipoFiltraOsServicos()
        {
            ServicosDoPeriodo();

            ServicosCanceladas sivWin = ServicosCanceladas.GetServicosCanceladas(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);
            // These reads come before ComIntegracaoSIVPP. Denatran keeps the LD rows 1 and 2, one
            // of them cancelled, which gives 1 of 2 and 50.
            ServicosCanceladas denatran = ServicosCanceladas.GetServicosCanceladas(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.Denatran);
            // A June period has no rows, and the percentage is expected to be 0 rather than a
            // division by zero.
            ServicosCanceladas vazio = ServicosCanceladas.GetServicosCanceladas(new DateTime(2024, 6, 1), new DateTime(2024, 6, 30), EnumTipoRelatorioSivWinSIVPP.TODOS);
            ComIntegracaoSIVPP();
            // After integration, CIPP keeps SIVPP rows 7 and 9, of which only 7 is cancelled.
            ServicosCanceladas cipp = ServicosCanceladas.GetServicosCanceladas(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.CIPP);

            Assert.Equal(new[] { 2, 4, 50 }, new[] { sivWin.TotalCanceladas, sivWin.TotalAbertas, (int)sivWin.Porcentagem });
            Assert.Equal(new[] { 1, 2, 50 }, new[] { denatran.TotalCanceladas, denatran.TotalAbertas, (int)denatran.Porcentagem });
            Assert.Equal(new[] { 0, 0, 0 }, new[] { vazio.TotalCanceladas, vazio.TotalAbertas, (int)vazio.Porcentagem });
            Assert.Equal(new[] { 1, 2 }, new[] { cipp.TotalCanceladas, cipp.TotalAbertas });
            Assert.Equal("000007", cipp.Itens.Single().ServicoNumero);
        }
    }
}
