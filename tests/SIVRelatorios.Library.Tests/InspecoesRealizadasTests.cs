/*
 * Database-backed tests for the inspections-done report. Each test inserts rows into
 * RelatoriosSiv_SivWin_InspecoesRealizadas_View and calls GetInspecoesRealizadas with a period, a
 * status and a report type. It then checks the items and the totals by return kind, status,
 * inspector and time per portaria. Several rows share a service number so that first inspections,
 * returns and inspections before the period can be told apart.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using InspecoesRealizadas = SIVRelatorios.Library.InspecoesRealizadas.InspecoesRealizadas;
    using TotalizadorTempoChild = SIVRelatorios.Library.InspecoesRealizadas.TotalizadorTempoChild;

    public class InspecoesRealizadasTests : TesteComBanco
    {
        /// <summary>
        /// abertura is the service opening, while inicio and fim are the inspection's own start and
        /// end. TipoCsvNome is always "PASSAGEIRO".
        /// </summary>
        private static void Inspecao(int servico, string abertura, string inicio, string fim, int statusInspecao, string inspetor,
            string portaria = "49/2010", string tipo = "LD", int status = 1, int situacao = 1)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_InspecoesRealizadas_View (ServicoNumero, AberturaDataHora, DataHoraInicio, DataHoraFim, StatusInspecoes, " +
                "ConfirmadoNome, PortariaInmetro, TipoCsvNome, TipoServico, Status, SituacaoVeiculo) " +
                "VALUES ({0}, '{1}', '{2}', '{3}', {4}, '{5}', '{6}', 'PASSAGEIRO', '{7}', {8}, {9})",
                servico, abertura, inicio, fim, statusInspecao, inspetor, portaria, tipo, status, situacao));
        }

        [Fact]
        public void TotalizaPorRetornoSituacaoInspetorETempo()
        {
            ComUnidadeOrganizacional("ITL VITÓRIA");
            Inspecao(1, "2024-03-04T08:00:00", "2024-03-04T09:00:00", "2024-03-04T09:30:00", 1, "ANA");
            Inspecao(2, "2024-03-05T08:00:00", "2024-03-05T09:00:00", "2024-03-05T10:00:00", 2, "BRUNO");
            Inspecao(2, "2024-03-05T08:00:00", "2024-03-05T15:00:00", "2024-03-05T15:20:00", 1, "ANA");
            // Service 3 was opened and first inspected in February; only its second inspection, on
            // 2 March, falls in the period.
            Inspecao(3, "2024-02-20T08:00:00", "2024-02-20T09:00:00", "2024-02-20T09:40:00", 2, "BRUNO");
            Inspecao(3, "2024-02-20T08:00:00", "2024-03-02T10:00:00", "2024-03-02T10:15:00", 1, "");
            Inspecao(4, "2024-03-10T08:00:00", "2024-03-10T08:00:00", "2024-03-10T08:40:00", 3, "ANA", portaria: "01/2009");
            Inspecao(5, "2024-04-01T08:00:00", "2024-04-01T09:00:00", "2024-04-01T09:30:00", 1, "ANA");
            Inspecao(6, "2024-03-11T08:00:00", "2024-03-11T09:00:00", "2024-03-11T09:30:00", 1, "ANA", tipo: "LA");

            // Five rows are counted: the February inspection, the April one and the "LA" one are
            // dropped. The return of service 3 is kept although its service opened in February, so
            // the period is judged by the inspection date.
            InspecoesRealizadas relatorio = InspecoesRealizadas.GetInspecoesRealizadas(Inicio, Fim, 0, EnumTipoRelatorio.Todos);

            Assert.Equal("ITL VITÓRIA", relatorio.NomeItl);
            Assert.Equal(5, relatorio.TotalInspecoes);
            // The return of service 3 is still "2ª", because its February inspection counts toward
            // the order.
            Assert.Equal(new[] { "1ª", "1ª", "2ª", "2ª", "1ª" }, relatorio.InspecoesRealizadasItens.Select(i => i.InspecaoOrdem));
            Assert.Equal(new[] { "Nova", "Retorno Mesmo Dia", "Retorno Outro Dia" }, relatorio.TotalizadorInspecoes.Select(t => t.StatusRetorno));
            // New inspections are services 1, 2 and 4. Service 2 returns on its opening day and
            // service 3 on another day. Counts of 3, 1 and 1 out of 5 give 60, 20 and 20 percent.
            Assert.Equal(new[] { 3, 1, 1 }, relatorio.TotalizadorInspecoes.Select(t => t.Qtde));
            Assert.Equal(new[] { "60", "20", "20" }, relatorio.TotalizadorInspecoes.Select(t => t.Percentual));
            Assert.Equal(new[] { "Aprovada:3", "Reprovada:1", "Cancelada:1" }, relatorio.TotalizadorStatus.Select(t => t.Status + ":" + t.Qtde));
            Assert.Equal(new[] { "ANA:2", "BRUNO:1" }, relatorio.TotalizadorInspetor.Select(t => t.Inspetor + ":" + t.Qtde));
            // Two of the five inspections are not linked to an inspector; one of them has an empty
            // name. ANA is credited with two, so 2 out of 3 linked is 66.67%.
            Assert.Equal(2, relatorio.TotalizadorInspetor.QtdeNaoVinculada);
            Assert.Equal(66.67m.ToString(), relatorio.TotalizadorInspetor[0].Percentual);
            TotalizadorTempoChild passageiro = relatorio.TotalizadorTempo.GetBy("49/2010 PASSAGEIRO");
            Assert.Equal(4, passageiro.Qtde);
            Assert.Equal(2, passageiro.QtdeNovas);
            // The four 49/2010 inspections last 30, 60, 20 and 15 minutes, yet the mean is 45
            // minutes. That is (30 + 60) / 2, taken over the two new inspections only.
            Assert.Equal(TimeSpan.FromMinutes(45), passageiro.TempoMedio);
            // The 01/2009 group is looked up by the portaria alone.
            Assert.Equal(1, relatorio.TotalizadorTempo.GetBy("01/2009").Qtde);
        }

        [Fact]
        public void TipoEStatusFiltramAsInspecoes()
        {
            Inspecao(1, "2024-03-04T08:00:00", "2024-03-04T09:00:00", "2024-03-04T09:30:00", 2, "ANA", tipo: "SR");
            // Status 7 on an "SR" row is counted under status filter 2 and is labelled "Reprovada
            // SISCSV".
            Inspecao(2, "2024-03-04T08:00:00", "2024-03-04T10:00:00", "2024-03-04T10:30:00", 7, "ANA", tipo: "SR");
            Inspecao(3, "2024-03-04T08:00:00", "2024-03-04T11:00:00", "2024-03-04T11:30:00", 1, "ANA", tipo: "SR");
            Inspecao(4, "2024-03-04T08:00:00", "2024-03-04T12:00:00", "2024-03-04T12:30:00", 2, "ANA", tipo: "LD");

            InspecoesRealizadas siscsv = InspecoesRealizadas.GetInspecoesRealizadas(Inicio, Fim, 2, EnumTipoRelatorio.SISCSV);
            InspecoesRealizadas denatran = InspecoesRealizadas.GetInspecoesRealizadas(Inicio, Fim, 2, EnumTipoRelatorio.Denatran);

            Assert.Equal(new[] { 1, 2 }, siscsv.InspecoesRealizadasItens.Select(i => i.ServicoNumero));
            Assert.Equal(new[] { "Reprovada", "Reprovada SISCSV" }, siscsv.TotalizadorStatus.Select(t => t.Status));
            // Denatran keeps only the "LD" row.
            Assert.Equal(new[] { 4 }, denatran.InspecoesRealizadasItens.Select(i => i.ServicoNumero));
        }

        [Fact]
        public void ServicoCanceladoSoEntraComVeiculoAprovado()
        {
            // Both services have status 2; only the one with SituacaoVeiculo 1 is kept.
            Inspecao(1, "2024-03-04T08:00:00", "2024-03-04T09:00:00", "2024-03-04T09:30:00", 1, "ANA", status: 2, situacao: 1);
            Inspecao(2, "2024-03-04T08:00:00", "2024-03-04T10:00:00", "2024-03-04T10:30:00", 2, "ANA", status: 2, situacao: 2);

            InspecoesRealizadas relatorio = InspecoesRealizadas.GetInspecoesRealizadas(Inicio, Fim, 0, EnumTipoRelatorio.Todos);

            Assert.Equal(new[] { 1 }, relatorio.InspecoesRealizadasItens.Select(i => i.ServicoNumero));
        }

        [Fact]
        public void PeriodoSemInspecoesNaoTemTotais()
        {
            ComUnidadeOrganizacional("ITL VITÓRIA");
            Inspecao(1, "2024-04-04T08:00:00", "2024-04-04T09:00:00", "2024-04-04T09:30:00", 1, "ANA");

            InspecoesRealizadas relatorio = InspecoesRealizadas.GetInspecoesRealizadas(Inicio, Fim, 0, EnumTipoRelatorio.Todos);

            Assert.Equal(0, relatorio.TotalInspecoes);
            Assert.Empty(relatorio.TotalizadorStatus);
            Assert.Empty(relatorio.TotalizadorTempo);
            // NomeItl is still filled when no inspection falls in the period.
            Assert.Equal("ITL VITÓRIA", relatorio.NomeItl);
        }
    }
}
