/*
 * Database-backed tests for the per-portaria inspections report. Each test inserts rows into
 * RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View and calls
 * GetInspecoesRealizadasPorPortaria with the inherited Inicio and Fim and a report type. It then
 * checks the item list, the per-portaria totals and the report-wide totals. The cases cover how
 * cancelled inspections, type "SR", service status and empty periods change counts and average
 * times.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using InspecoesRealizadasPorPortaria = SIVRelatorios.Library.InspecoesRealizadasPorPortaria.InspecoesRealizadasPorPortaria;
    using ItensInspecoesRealizadasPorPortaria = SIVRelatorios.Library.InspecoesRealizadasPorPortaria.ItensInspecoesRealizadasPorPortaria;
    using TotalizadorPorPortariaChild = SIVRelatorios.Library.InspecoesRealizadasPorPortaria.TotalizadorPorPortariaChild;

    public class InspecoesRealizadasPorPortariaTests : TesteComBanco
    {
        /// <summary>
        /// Both CSV name columns get the same csv value, and every row gets Denatran CSV number
        /// 1234 with check digit 5. tipo defaults to "LD" and statusServico to 1.
        /// </summary>
        private static void Inspecao(int id, int servico, string abertura, string conclusao, int statusInspecao, string portaria, string csv,
            int numeroCI = 0, string tipo = "LD", int statusServico = 1)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View (InspecaoId, ServicoNumero, AberturaDataHora, ConcluidoDataHora, " +
                "StatusInspecoes, PortariaInmetro, TipoCsvNome, TipoCsvSerproNome, NumeroCI, TipoServico, StatusServico, DenatranCsvNumero, DenatranCsvDigitoVerificador) " +
                "VALUES ({0}, {1}, '{2}', '{3}', {4}, '{5}', '{6}', '{6}', {7}, '{8}', {9}, 1234, 5)",
                id, servico, abertura, conclusao, statusInspecao, portaria, csv, numeroCI, tipo, statusServico));
        }

        /// <summary>
        /// Service 10 has two inspections, rejected and then approved, and they are counted
        /// separately in the 49/2010 group.
        /// </summary>
        [Fact]
        public void TotalizaCadaServicoUmaVezPorPortaria()
        {
            ComUnidadeOrganizacional("ITL VITÓRIA");
            Inspecao(1, 10, "2024-03-04T08:00:00", "2024-03-04T09:00:00", 2, "49/2010", "PASSAGEIRO");
            Inspecao(2, 10, "2024-03-04T10:00:00", "2024-03-04T10:30:00", 1, "49/2010", "PASSAGEIRO", 555);
            Inspecao(3, 11, "2024-03-06T08:00:00", "2024-03-06T08:30:00", 1, "49/2010", "PASSAGEIRO", 556);
            Inspecao(4, 12, "2024-03-07T08:00:00", "2024-03-07T10:00:00", 2, "01/2009", "CARGA");
            Inspecao(5, 13, "2024-03-08T08:00:00", "2024-03-08T09:00:00", 3, "01/2009", "CARGA");
            Inspecao(6, 14, "2024-03-08T08:00:00", "2024-03-08T09:00:00", 1, "01/2009", "ANTT");
            Inspecao(7, 15, "2024-03-08T08:00:00", "2024-03-08T09:00:00", 1, "01/2009", "CARGA", tipo: "SR");
            Inspecao(8, 16, "2024-04-01T08:00:00", "2024-04-02T09:00:00", 1, "01/2009", "CARGA");

            // Denatran keeps rows 1 to 5. Row 6 ("ANTT"), row 7 ("SR") and row 8 (April) are left
            // out.
            InspecoesRealizadasPorPortaria relatorio = InspecoesRealizadasPorPortaria.GetInspecoesRealizadasPorPortaria(Inicio, Fim, EnumTipoRelatorio.Denatran);

            Assert.Equal("ITL VITÓRIA", relatorio.NomeITL);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, relatorio.ItensInspecoesRealizadasPorPortariaListOrdenada.Select(i => i.InspecaoId));
            Assert.Equal(new[] { "49/2010 PASSAGEIRO", "01/2009 CARGA" }, relatorio.TotalizadorPorPortariaList.Select(t => t.Portaria));
            TotalizadorPorPortariaChild passageiro = relatorio.TotalizadorPorPortariaList[0];
            Assert.Equal(2, passageiro.QuantidadeInspecoesAprovadasPorPortaria);
            Assert.Equal(1, passageiro.QuantidadeInspecoesReprovadasPorPortaria);
            // The 49/2010 inspections take 60, 30 and 30 minutes, so the mean is 40 minutes, two
            // thirds of an hour. One rejection in three gives 1/3.
            Assert.Equal(TimeSpan.FromHours(2.0 / 3), passageiro.TempoMedioPorPortaria);
            Assert.Equal(1m / 3m, passageiro.PercentualReprovacaoPorPortaria);
            // 01/2009 CARGA counts only row 4, because row 5 has status 3 (cancelled).
            Assert.Equal(1, relatorio.TotalizadorPorPortariaList[1].QuantidadeTotalInspecoesPorPortaria);
            Assert.Equal(2, relatorio.QuantidadeTotalInspecoesAprovadas);
            Assert.Equal(2, relatorio.QuantidadeTotalInspecoesReprovadas);
            // Report totals leave out the cancelled row: approved are rows 2 and 3, rejected are
            // rows 1 and 4.
            Assert.Equal(4, relatorio.QuantidadeTotalInspecoes);
            // (60 + 30 + 30 + 120) / 4 = 60 minutes.
            Assert.Equal("01:00:00", relatorio.MediaTotalTempo);
            ItensInspecoesRealizadasPorPortaria cancelada = relatorio.ItensInspecoesRealizadasPorPortaria.Single(i => i.InspecaoId == 5);
            // The cancelled row is labelled in its portaria text and shows "-" in place of a CI
            // number.
            Assert.Equal("01/2009 - SERVIÇO CANCELADO", cancelada.PortariaInmetro);
            Assert.Equal("-", cancelada.NumeroCI);
            ItensInspecoesRealizadasPorPortaria aprovada = relatorio.ItensInspecoesRealizadasPorPortaria.Single(i => i.InspecaoId == 2);
            // NumeroCsv pads 1234 to nine digits and the check digit 5 to two digits.
            Assert.Equal(new object[] { 1, "555", "CSV Denatran", "000001234-05" }, new object[] { aprovada.NumeroInspecao, aprovada.NumeroCI, aprovada.TipoServico, aprovada.NumeroCsv });
        }

        /// <summary>
        /// Rows 3 and 4 have service status 2 and are left out of both reports. SISCSV keeps only
        /// the "SR" row.
        /// </summary>
        [Fact]
        public void TodosTrazDenatranESerproDeServicosNaoCancelados()
        {
            Inspecao(1, 10, "2024-03-04T08:00:00", "2024-03-04T09:00:00", 1, "49/2010", "PASSAGEIRO");
            Inspecao(2, 11, "2024-03-04T08:00:00", "2024-03-04T09:00:00", 1, "49/2010", "PASSAGEIRO", tipo: "SR");
            Inspecao(3, 12, "2024-03-04T08:00:00", "2024-03-04T09:00:00", 1, "49/2010", "PASSAGEIRO", statusServico: 2);
            Inspecao(4, 13, "2024-03-04T08:00:00", "2024-03-04T09:00:00", 1, "49/2010", "PASSAGEIRO", tipo: "SR", statusServico: 2);

            InspecoesRealizadasPorPortaria todos = InspecoesRealizadasPorPortaria.GetInspecoesRealizadasPorPortaria(Inicio, Fim, EnumTipoRelatorio.Todos);
            InspecoesRealizadasPorPortaria siscsv = InspecoesRealizadasPorPortaria.GetInspecoesRealizadasPorPortaria(Inicio, Fim, EnumTipoRelatorio.SISCSV);

            Assert.Equal(new[] { 1, 2 }, todos.ItensInspecoesRealizadasPorPortaria.Select(i => i.InspecaoId));
            Assert.Equal(new[] { "CSV Denatran", "CSV Serpro" }, todos.ItensInspecoesRealizadasPorPortaria.Select(i => i.TipoServico));
            Assert.Equal(new[] { 2 }, siscsv.ItensInspecoesRealizadasPorPortaria.Select(i => i.InspecaoId));
        }

        [Fact]
        public void PeriodoSemInspecoesNaoTemTotais()
        {
            // The only row is in April, outside the period.
            Inspecao(1, 10, "2024-04-04T08:00:00", "2024-04-04T09:00:00", 1, "49/2010", "PASSAGEIRO");

            InspecoesRealizadasPorPortaria relatorio = InspecoesRealizadasPorPortaria.GetInspecoesRealizadasPorPortaria(Inicio, Fim, EnumTipoRelatorio.Denatran);

            Assert.Empty(relatorio.ItensInspecoesRealizadasPorPortaria);
            Assert.Empty(relatorio.TotalizadorPorPortariaList);
            Assert.Equal(0, relatorio.QuantidadeTotalInspecoes);
            // An empty report still formats its mean time as 00:00:00 rather than failing on a
            // division by zero rows.
            Assert.Equal("00:00:00", relatorio.MediaTotalTempo);
        }

        /// <summary>
        /// The 01/2009 group has only a cancelled row. The totals must stay at one inspection and
        /// one hour, so that group adds nothing and the 49/2010 figures are not added a second
        /// time.
        /// </summary>
        [Fact]
        public void PortariaSoComInspecoesCanceladasNaoSomaDeNovoAPortariaAnterior()
        {
            Inspecao(1, 10, "2024-03-04T08:00:00", "2024-03-04T09:00:00", 1, "49/2010", "PASSAGEIRO");
            Inspecao(2, 11, "2024-03-05T08:00:00", "2024-03-05T09:00:00", 3, "01/2009", "CARGA");

            InspecoesRealizadasPorPortaria relatorio = InspecoesRealizadasPorPortaria.GetInspecoesRealizadasPorPortaria(Inicio, Fim, EnumTipoRelatorio.Denatran);

            Assert.Equal(1, relatorio.QuantidadeTotalInspecoesAprovadas);
            Assert.Equal(1, relatorio.QuantidadeTotalInspecoes);
            Assert.Equal("01:00:00", relatorio.MediaTotalTempo);
        }
    }
}
