/*
 * Database-backed xUnit tests for the scope reports. Each test inserts rows straight into the
 * report views through Executar, then calls the library's Get methods and checks grouping, status
 * filters, percentages, derived text columns and paging. The InspecaoPorEscopo tests read
 * RelatoriosSIVWinViewInspecoesPorEscopo through the grouped report. The list tests query the
 * SivWin and SIVPP per-scope views directly, with SQL filter fragments. The assertions check exact
 * counts, so any other row in these views in the period would change the results.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.InspecoesPorEscopo;
using SIVRelatorios.Library.Views.InspecoesPorEscopo;
using SIVRelatorios.Library.Views.InspecoesRealizadasPorEscopo;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class InspecoesPorEscopoTests : TesteComBanco
    {
        /// <summary>
        /// Hides the inherited Inicio and Fim, so this class uses a window from 1 March to 1 April
        /// 2024.
        /// </summary>
        private new static readonly DateTime Inicio = new DateTime(2024, 3, 1);
        private new static readonly DateTime Fim = new DateTime(2024, 4, 1);

        /// <summary>
        /// Adds one SivWin per-scope row with StatusInspecoes 1 and a fixed Serpro CSV type and
        /// number. escopoSerpro defaults to empty, so only the calls that pass it give a row a
        /// Serpro scope.
        /// </summary>
        private static void SivWin(int id, int servico, string abertura, string conclusao, string tipo, int numeroCI, string escopo, string escopoSerpro = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View (InspecaoId, ServicoNumero, StatusInspecoes, AberturaDataHora, ConcluidoDataHora, TipoServico, " +
                "NumeroCI, Escopo, EscopoSerpro, TipoCsvSerproNome, NumeroCsvSerpro) VALUES ({0}, {1}, 1, '{2}', '{3}', '{4}', {5}, '{6}', '{7}', 'CARGA', '123456789012024')",
                id, servico, abertura, conclusao, tipo, numeroCI, escopo, escopoSerpro));
        }

        /// <summary>
        /// Adds one row to the grouped report's source view. tipo defaults to "LD", and tests pass
        /// "LG" or "LA" to see which service types are kept.
        /// </summary>
        private static void Escopo(string data, int status, string portaria, string csv, string tipo = "LD")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSIVWinViewInspecoesPorEscopo (AberturaDataHora, TipoServico, StatusInspecao, PortariaDescricao, TipoCsvNome) VALUES ('{0}', '{1}', {2}, '{3}', '{4}')",
                data, tipo, status, portaria, csv));
        }

        /// <summary>
        /// Eight rows but only six are counted. The "LA" row and the row opened at midnight on 1
        /// April are dropped. The row at 23:00 on 31 March stays, so an end date of 31 March covers
        /// that whole day.
        /// </summary>
        [Fact]
        public void AgrupaPorPortariaETipoDeCsvComPercentuais()
        {
            ComUnidadeOrganizacional("ITL VITÓRIA");
            Escopo("2024-03-02T08:00:00", 1, "PORTARIA 49", "PASSAGEIRO");
            Escopo("2024-03-03T08:00:00", 1, "PORTARIA 49", "PASSAGEIRO");
            Escopo("2024-03-04T08:00:00", 2, "PORTARIA 49", "PASSAGEIRO");
            Escopo("2024-03-31T23:00:00", 3, "PORTARIA 49", "PASSAGEIRO");
            Escopo("2024-03-05T08:00:00", 4, "PORTARIA 01", "CARGA");
            Escopo("2024-03-06T08:00:00", 1, "GUINCHO", "LAUDO", tipo: "LG");
            Escopo("2024-03-06T08:00:00", 1, "PORTARIA 01", "CARGA", tipo: "LA");
            Escopo("2024-04-01T00:00:00", 1, "PORTARIA 01", "CARGA");

            // Status 0 applies no status filter here: rows with statuses 1 to 4 all reach the
            // total.
            InspecaoPorEscopo relatorio = InspecaoPorEscopo.Get(Inicio, new DateTime(2024, 3, 31), 0, EnumTipoRelatorio.Todos);

            Assert.Equal("ITL VITÓRIA", relatorio.NomeItl);
            Assert.Equal(6, relatorio.TotalInspecoes);
            Assert.Equal(new[] { "PORTARIA 49", "PORTARIA 01", "GUINCHO" }, relatorio.ItensAgrupados.Select(i => i.PortariaLaudoDescricao));
            InspecaoPorEscopoChildInfo passageiro = relatorio.ItensAgrupados[0];
            // PORTARIA 49 has statuses 1, 1, 2 and 3: two approved, one rejected and one cancelled
            // out of four, which gives 50, 25, 25 and 0 percent.
            Assert.Equal(new[] { 2, 1, 1, 0, 4 }, new[] { passageiro.Aprovadas, passageiro.Reprovadas, passageiro.Canceladas, passageiro.Vencidas, passageiro.Total });
            Assert.Equal(new[] { 50m, 25m, 25m, 0m }, new[] { passageiro.PercentualAprovadas, passageiro.PercentualReprovadas, passageiro.PercentualCanceladas, passageiro.PercentualVencidas });
            // PORTARIA 01 keeps only its status 4 row, so expired is 100%. If the "LA" row were
            // counted, this would be 50%.
            Assert.Equal(100m, relatorio.ItensAgrupados[1].PercentualVencidas);
        }

        /// <summary>
        /// Status 2 with Denatran leaves a single row: the other PORTARIA 49 row is approved, and
        /// the GUINCHO row is type "LG".
        /// </summary>
        [Fact]
        public void SituacaoETipoFiltramEPeriodoVazioNaoAgrupa()
        {
            Escopo("2024-03-02T08:00:00", 1, "PORTARIA 49", "PASSAGEIRO");
            Escopo("2024-03-04T08:00:00", 2, "PORTARIA 49", "PASSAGEIRO");
            Escopo("2024-03-06T08:00:00", 2, "GUINCHO", "LAUDO", tipo: "LG");

            InspecaoPorEscopo reprovadas = InspecaoPorEscopo.Get(Inicio, new DateTime(2024, 3, 31), 2, EnumTipoRelatorio.Denatran);
            // May has no rows, so the report has no groups at all rather than groups with zero
            // counts.
            InspecaoPorEscopo vazio = InspecaoPorEscopo.Get(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), 0, EnumTipoRelatorio.Todos);

            Assert.Equal(1, reprovadas.TotalInspecoes);
            Assert.Equal(100m, reprovadas.ItensAgrupados.Single().PercentualReprovadas);
            Assert.Equal(0, vazio.TotalInspecoes);
            Assert.Empty(vazio.ItensAgrupados);
        }

        /// <summary>
        /// Uses raw inserts because each service type fills different columns: "LD" sets a
        /// portaria, "LG" a subgroup and laudo name, and "LS" a project.
        /// </summary>
        [Fact]
        public void VisaoDeEscopoCompletaADescricaoEOTipoDeCsv()
        {
            Executar("INSERT INTO RelatoriosSIVWinViewInspecoesPorEscopo (AberturaDataHora, TipoServico, StatusInspecao, PortariaDescricao, PortariaInmetro, TipoCsvNome) VALUES ('2024-03-02T08:00:00', 'LD', 1, 'PORTARIA 49', '49/2010', 'GNV - INICIAL OU RETIRADA')");
            Executar("INSERT INTO RelatoriosSIVWinViewInspecoesPorEscopo (AberturaDataHora, TipoServico, StatusInspecao, PortariaDescricao, PortariaInmetro, TipoCsvNome) VALUES ('2024-03-03T08:00:00', 'LD', 2, 'PORTARIA 32', '32/2012', 'GNV - INICIAL OU RETIRADA')");
            Executar("INSERT INTO RelatoriosSIVWinViewInspecoesPorEscopo (AberturaDataHora, TipoServico, StatusInspecao, SubGrupoDescricao, TipoLaudoNome) VALUES ('2024-03-04T08:00:00', 'LG', 3, 'GUINCHO', 'LAUDO DE GUINCHO')");
            Executar("INSERT INTO RelatoriosSIVWinViewInspecoesPorEscopo (AberturaDataHora, TipoServico, StatusInspecao, NomeProjeto, ProjetoSisLitIdentificacao) VALUES ('2024-03-05T08:00:00', 'LS', 4, 'PROJETO', 'SISLIT 9')");

            // The filter string is raw SQL and carries its own ORDER BY, so the list comes back in
            // opening-time order.
            InspecaoPorEscopoViewListInfo lista = InspecaoPorEscopoViewListInfo.Get("AberturaDataHora BETWEEN '2024-03-01T00:00:00' AND '2024-03-31T23:59:59' ORDER BY AberturaDataHora");

            // PortariaDescricao falls back to SubGrupoDescricao for the "LG" row and to
            // NomeProjeto for the "LS" row.
            Assert.Equal(new[] { "PORTARIA 49", "PORTARIA 32", "GUINCHO", "PROJETO" }, lista.Select(i => i.PortariaDescricao));
            // The same CSV name becomes "GNV - INICIAL" under 49/2010 and "GNV - RETIRADA" under
            // 32/2012. The other two values come from TipoLaudoNome and
            // ProjetoSisLitIdentificacao.
            Assert.Equal(new[] { "GNV - INICIAL", "GNV - RETIRADA", "LAUDO DE GUINCHO", "SISLIT 9" }, lista.Select(i => i.TipoCsvLaudoProjeto));
            Assert.Equal(new[] { "Aprovada", "Reprovada", "Cancelada", "Vencida" }, lista.Select(i => i.StatusInspecaoString));
        }

        [Fact]
        public void InspecoesSivWinPorEscopoDoPeriodoEPaginadas()
        {
            SivWin(1, 10, "2024-03-04T08:00:00", "2024-03-04T09:30:00", "LD", 0, "M1");
            SivWin(2, 10, "2024-03-04T10:00:00", "2024-03-04T10:30:00", "LD", 700, "M1");
            SivWin(3, 11, "2024-03-05T08:00:00", "2024-03-05T08:45:00", "SR", 0, "", "N2");
            SivWin(4, 12, "2024-04-02T08:00:00", "2024-04-02T08:45:00", "LD", 0, "M1");

            // The SivWin period query takes its extra filter without a leading AND, unlike the
            // SIVPP query further down.
            SivWinInspecoesRealizadasPorEscopoViewList lista = SivWinInspecoesRealizadasPorEscopoViewList.GetPorPeriodo(Inicio, Fim, "TipoServico <> 'LA'");
            SivWinInspecoesRealizadasPorEscopoViewList pagina = SivWinInspecoesRealizadasPorEscopoViewList.Get("", "InspecaoId", 2, 3);

            // Row 4 is in April and is left out. Row 2 is listed before row 1 even though it
            // opened later on the same day.
            Assert.Equal(new[] { 2, 1, 3 }, lista.Select(i => i.InspecaoId));
            Assert.Equal(new[] { "M1", "M1", "N2" }, lista.Select(i => i.Escopo));
            // Row 3 has an empty Escopo, so it shows EscopoSerpro N2. Type "LD" reads as CSV
            // DENATRAN and "SR" as CSV SERPRO.
            Assert.Equal(new[] { "CSV DENATRAN", "CSV DENATRAN", "CSV SERPRO" }, lista.Select(i => i.TipoServico));
            // lista[1] is row 1, open from 08:00 to 09:30, which is 90 minutes.
            Assert.Equal(TimeSpan.FromMinutes(90), lista[1].TempoGasto);
            // The fixed number 123456789012024 is shown as nine digits, a dash, two digits, a
            // slash and the last four digits.
            Assert.Equal("123456789-01/2024", lista[2].CsvNumero);
            // With an empty filter, all four rows are counted in InspecaoId order, and the
            // arguments 2 and 3 return ids 2 and 3.
            Assert.Equal(new[] { 2, 3 }, pagina.Select(i => i.InspecaoId));
            Assert.Equal(4, pagina.TotalRowCount);
            // Only row 3 has an empty Escopo, so its service number, 11, is returned.
            Assert.Equal(11, SivWinInspecoesRealizadasPorEscopoViewList.GetServicoNumero("Escopo = ''"));
        }

        [Fact]
        public void InspecoesSivppPorEscopoDoPeriodoEDoTipo()
        {
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesRealizadasPorEscopo_View (NumeroOrdemServico, AberturaDataHora, ConclusaoDataHora, TipoServico, Aprovado, Escopo) VALUES ('OS2', '2024-03-04T08:00:00', '2024-03-04T09:00:00', 'CIV', 1, 'RTQ 5')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesRealizadasPorEscopo_View (NumeroOrdemServico, AberturaDataHora, ConclusaoDataHora, TipoServico, Aprovado, Escopo) VALUES ('OS1', '2024-03-05T08:00:00', '2024-03-05T08:20:00', 'CIV', 0, 'RTQ 7')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesRealizadasPorEscopo_View (NumeroOrdemServico, AberturaDataHora, ConclusaoDataHora, TipoServico, Aprovado, Escopo) VALUES ('OS3', '2024-03-05T08:00:00', '2024-03-05T08:20:00', 'CIPP', 1, 'RTQ 32')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesRealizadasPorEscopo_View (NumeroOrdemServico, AberturaDataHora, ConclusaoDataHora, TipoServico, Aprovado, Escopo) VALUES ('OS0', '2024-04-05T08:00:00', '2024-04-05T08:20:00', 'CIV', 1, 'RTQ 5')");

            // Here the extra filter must begin with "AND". OS3 is "CIPP" and OS0 is in April, so
            // only the two "CIV" rows remain.
            InspecoesRealizadasPorEscopoViewList lista = InspecoesRealizadasPorEscopoViewList.GetPorPeriodo(Inicio, Fim, "AND TipoServico = 'CIV'");

            // OS1 is listed first even though it opened a day after OS2.
            Assert.Equal(new[] { "OS1", "OS2" }, lista.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { false, true }, lista.Select(i => i.Aprovado));
            // OS1 ran from 08:00 to 08:20, which is 20 minutes.
            Assert.Equal(TimeSpan.FromMinutes(20), lista[0].TempoGasto);
        }
    }
}
