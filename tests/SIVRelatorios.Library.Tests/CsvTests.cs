using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;
using Csv = SIVRelatorios.Library.CSV.CSV;

namespace SIVRelatorios.Library.Tests
{
    using CsvCancelados = SIVRelatorios.Library.CsvCancelados.CsvCancelados;

    public class CsvTests : TesteComBanco
    {
        [Fact]
        public void CsvEmitidosPorFluxoETipo()
        {
            // OS 3 (status 3), OS 5 (EnviadoOtimiza 0) and the April OS 6 are excluded. DENATRAN
            // numbers print as number-digit, e.g. 1001-5, and SISCSV numbers split as
            // 123456789-01/2024.
            Executar("INSERT INTO RelatoriosSiv_SivWin_CSV_View (NumeroOrdemServico, TipoServico, TipoCsvNome, TipoCsvSerproNome, EmitidoDataHora, StatusInspecao, DenatranCsvNumero, DenatranCsvDigitoVerificador, NumeroCsvSerpro, CsvAssinadoSerpro, EnviadoOtimiza) VALUES " +
                "(1, 'LD', 'PASSAGEIRO', NULL, '2024-03-02T10:00:00', 1, 1001, 5, NULL, 0, 0), (2, 'LD', 'CARGA', NULL, '2024-03-03T10:00:00', 1, 1002, 6, NULL, 0, 0), " +
                "(3, 'LD', 'PASSAGEIRO', NULL, '2024-03-04T10:00:00', 3, 1003, 7, NULL, 0, 0), (4, 'SR', NULL, 'PASSAGEIRO', '2024-03-05T10:00:00', 1, 0, 0, '123456789012024', 1, 1), " +
                "(5, 'SR', NULL, 'PASSAGEIRO', '2024-03-06T10:00:00', 1, 0, 0, '123456789022024', 1, 0), (6, 'LD', 'PASSAGEIRO', NULL, '2024-04-02T10:00:00', 1, 1004, 8, NULL, 0, 0)");

            Csv passageiro = Csv.GetCSV(Inicio, Fim, "PASSAGEIRO", "DENATRAN");
            Csv denatran = Csv.GetCSV(Inicio, Fim, "TODOS", "DENATRAN");
            Csv siscsv = Csv.GetCSV(Inicio, Fim, "TODOS", "SISCSV");
            Csv todos = Csv.GetCSV(Inicio, Fim, "TODOS", "TODOS");

            Assert.Equal(new[] { 1 }, passageiro.ItensCsv.Select(i => i.NumeroOrdemServico));
            Assert.Equal("1001-5", passageiro.ItensCsv[0].NumeroCSV);
            // The count is two DENATRAN items, OS 1 and 2, held as a decimal.
            Assert.Equal(2m, denatran.QuantidadeTotal);
            Assert.Equal(new[] { 4 }, siscsv.ItensCsv.Select(i => i.NumeroOrdemServico));
            Assert.Equal("123456789-01/2024", siscsv.ItensCsv[0].NumeroCSV);
            Assert.Equal(EnumTipoRelatorioSivWinSIVPP.SISCSV, siscsv.ItensCsv[0].TipoServico);
            // SISCSV items come first regardless of date, and Sequencial is renumbered 1..n after
            // that ordering.
            Assert.Equal(new[] { 4, 1, 2 }, todos.ItensCsv.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { 1, 2, 3 }, todos.ItensCsv.Select(i => i.Sequencial));
        }

        [Fact]
        public void CsvCanceladosTotalizadosPorSituacaoEUsuario()
        {
            // Only OS 1 to 3 count: OS 4 has status 1, OS 5 has SituacaoVeiculo 0, OS 6 has type
            // LG, and OS 7 is dated April.
            Executar("INSERT INTO RelatoriosSiv_SivWin_CSVCancelados_View (NumeroOrdemServico, MotivoCancelamento, CanceladoDataHora, StatusInspecao, DenatranCsvNumero, DenatranCsvDigitoVerificador, CanceladoNome, SituacaoVeiculo, TipoServico, TipoCsvNome, TipoCsvSerproNome) VALUES " +
                "(1, 'ERRO', '2024-03-02T10:00:00', 3, 2001, 1, 'JOÃO', 1, 'LD', 'PASSAGEIRO', NULL), (2, '', '2024-03-03T10:00:00', 3, 2002, 2, 'JOÃO', 2, 'LD', 'CARGA', NULL), " +
                "(3, '', '2024-03-04T10:00:00', 3, 0, 0, 'MARIA', 1, 'SR', NULL, 'PASSAGEIRO'), (4, '', '2024-03-04T10:00:00', 1, 2004, 4, 'MARIA', 1, 'LD', 'CARGA', NULL), " +
                "(5, '', '2024-03-04T10:00:00', 3, 2005, 5, 'MARIA', 0, 'LD', 'CARGA', NULL), (6, '', '2024-03-04T10:00:00', 3, 2006, 6, 'MARIA', 1, 'LG', 'CARGA', NULL), " +
                "(7, '', '2024-04-04T10:00:00', 3, 2007, 7, 'MARIA', 1, 'LD', 'CARGA', NULL)");

            CsvCancelados todos = CsvCancelados.GetCsvCancelados(Inicio, Fim, "TODOS", "TODOS");
            CsvCancelados passageiro = CsvCancelados.GetCsvCancelados(Inicio, Fim, "PASSAGEIRO", "DENATRAN");
            CsvCancelados siscsv = CsvCancelados.GetCsvCancelados(Inicio, Fim, "TODOS", "SISCSV");
            CsvCancelados vazio = CsvCancelados.GetCsvCancelados(new DateTime(2024, 6, 1), new DateTime(2024, 6, 30), "TODOS", "TODOS");

            Assert.Equal(3, todos.TotalCanceladas);
            // Order numbers are zero-padded to six digits and SISCSV comes first. An empty motive
            // prints "-".
            Assert.Equal(new[] { "000003", "000001", "000002" }, todos.ItensCSVCanceladoList.Select(i => i.NumeroOrdemServicoString));
            Assert.Equal(new[] { "-", "ERRO", "-" }, todos.ItensCSVCanceladoList.Select(i => i.MotivoCancelamento));
            // SituacaoVeiculo 1 totals as Aprovado (OS 1 and 3) and 2 as Reprovado (OS 2).
            Assert.Equal(new[] { "Aprovado 2", "Reprovado 1" }, todos.TotalizadorSituacaoVeiculo.Select(t => t.SituacaoVeiculo + " " + t.Quantidade));
            Assert.Equal(new[] { "MARIA 1", "JOÃO 2" }, todos.TotalizadorUsuarioList.Select(t => t.CanceladoNome + " " + t.Quantidade));
            Assert.Equal(new[] { "000001" }, passageiro.ItensCSVCanceladoList.Select(i => i.NumeroOrdemServicoString));
            Assert.Equal(new[] { "000003" }, siscsv.ItensCSVCanceladoList.Select(i => i.NumeroOrdemServicoString));
            // An empty period yields zeros and empty lists rather than failing.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { vazio.TotalCanceladas, vazio.QuantidadeTotalVeiculosAprovados, vazio.TotalizadorUsuarioList.Count });
        }
    }
}
