/*
 * Database-backed tests for the non-conformity items report, which can merge SivWin rows with
 * SIVPP "CIPP" and "CIV" rows. Each test inserts rows and calls GetItensNaoConformidades with the
 * inherited Inicio and Fim, a report type and a laudo or service name. It then checks the items,
 * their sequence numbers and the totals per non-conformity. SIVPP rows are counted only in the
 * tests that call ComIntegracaoSIVPP.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;
using Relatorio = SIVRelatorios.Library.ItensNaoConformidades.ItensNaoConformidades;

namespace SIVRelatorios.Library.Tests
{
    public class ItensNaoConformidadesTests : TesteComBanco
    {
        /// <summary>
        /// Runs before every test, so each report names the unit "ITL SERRA".
        /// </summary>
        public ItensNaoConformidadesTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// The os value is also used as the inspection id, and both opening dates get the same
        /// data. SituacaoVeiculo, element and group are fixed. The defaults are service status 1
        /// and inspection status 2, which is the case the report keeps.
        /// </summary>
        private static void SivWin(int os, string data, string tipo, string csv, string laudo, string codigo, string naoConformidade, int servicoStatus = 1, int inspecaoStatus = 2)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ItensNaoConformidade_View (NumeroOrdemServico, ServicoAberturaDataHora, ServicoTipo, ServicoStatus, InspecaoId, InspecaoAberturaDataHora, InspecaoStatus, SituacaoVeiculo, " +
                "TipoCsvNome, TipoLaudoNome, NaoConformidadeCodigo, NaoConformidadeDescricao, ElementoDescricao, GrupoDescricao) " +
                "VALUES ({0}, '{1}', '{2}', {3}, {0}, '{1}', {4}, 2, '{5}', '{6}', '{7}', '{8}', 'ILUMINACAO', 'SINALIZACAO')",
                os, data, tipo, servicoStatus, inspecaoStatus, csv, laudo, codigo, naoConformidade));
        }

        /// <summary>
        /// The view name is built from tipo, so "CIPP" and "CIV" rows go to separate views.
        /// ServicoDescricao becomes tipo plus " 457", and each call gets a new Guid as its
        /// InspecaoId.
        /// </summary>
        private static void SivPP(string tipo, string os, string data, string item, string descricao, bool aprovado = false, string servicoSituacao = "FI", string inspecaoSituacao = "FI")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_{0}_NaoConforme_View (NumeroOrdemServico, AberturaDataHora, ServicoTipo, ServicoDescricao, Aprovado, Item, Descricao, ServicoSituacao, InspecaoSituacao, InspecaoId, InspecaoAberturaDataHora) " +
                "VALUES ('{1}', '{2}', '{0}', '{0} 457', {3}, '{4}', '{5}', '{6}', '{7}', '{8}', '{2}')",
                tipo, os, data, aprovado ? 1 : 0, item, descricao, servicoSituacao, inspecaoSituacao, Guid.NewGuid()));
        }

        [Fact]
        public void ItensReprovadosDoPeriodoComTotalPorNaoConformidade()
        {
            SivWin(10, "2024-03-05T09:00:00", "LD", "PASSAGEIRO", "", "1.1", "FAROL");
            SivWin(10, "2024-03-05T09:00:00", "LD", "PASSAGEIRO", "", "2.1", "PNEU");
            SivWin(7, "2024-03-06T09:00:00", "LD", "CARGA", "", "1.1", "FAROL");
            SivWin(8, "2024-03-31T20:00:00", "LG", "", "GERAL", "1.1", "FAROL");
            // Services 9 and 11 differ only in service status 2 and inspection status 1, and both
            // are left out. Service 12 (April) and the CIPP row are also left out, the latter
            // because SIVPP integration is off.
            SivWin(9, "2024-03-07T09:00:00", "LD", "CARGA", "", "1.1", "FAROL", servicoStatus: 2);
            SivWin(11, "2024-03-07T09:00:00", "LD", "CARGA", "", "1.1", "FAROL", inspecaoStatus: 1);
            SivWin(12, "2024-04-02T09:00:00", "LD", "CARGA", "", "1.1", "FAROL");
            SivPP("CIPP", "000200", "2024-03-05T09:00:00", "3.1", "VALVULA");

            Relatorio r = Relatorio.GetItensNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS, "TODOS");

            Assert.Equal("ITL SERRA", r.NomeItl);
            Assert.Equal(4, r.TotalNaoConformidades);
            Assert.Equal(new[] { "10", "10", "7", "8" }, r.Itens.Select(i => i.ServicoNumero));
            // Service 10 gives one item per non-conformity, and Sequencial numbers the items 1 to
            // 4 in list order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, r.Itens.Select(i => i.Sequencial));
            Assert.Equal(new[] { "PNEU:1", "FAROL:3" }, r.TotalizadorPorNaoConformidadeList.Select(t => t.NaoConformidade + ":" + t.Quantidade));
            // PNEU appears once and FAROL three times out of four, giving 0.25 and 0.75, with the
            // smaller count listed first.
            Assert.Equal(new[] { 0.25m, 0.75m }, r.TotalizadorPorNaoConformidadeList.Select(t => t.Percentual));
            Assert.Equal("1.1", r.TotalizadorPorNaoConformidadeList[1].CodigoNaoConformidade);
            Assert.Equal("SINALIZACAO", r.TotalizadorPorNaoConformidadeList[1].DecricaoGrupo);
        }

        [Theory]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.Denatran, "PASSAGEIRO", new[] { "10", "10" })]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.Denatran, "TODOS", new[] { "10", "10", "7" })]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.LaudoGeral, "GERAL", new[] { "8" })]
        public void TipoENomeDoLaudoFiltramOsServicos(EnumTipoRelatorioSivWinSIVPP tipo, string nomeLaudo, string[] servicos)
        {
            SivWin(10, "2024-03-05T09:00:00", "LD", "PASSAGEIRO", "", "1.1", "FAROL");
            SivWin(10, "2024-03-05T09:00:00", "LD", "PASSAGEIRO", "", "2.1", "PNEU");
            SivWin(7, "2024-03-06T09:00:00", "LD", "CARGA", "", "1.1", "FAROL");
            SivWin(8, "2024-03-07T09:00:00", "LG", "", "GERAL", "1.1", "FAROL");
            SivWin(6, "2024-03-07T09:00:00", "LG", "", "REBOQUE", "1.1", "FAROL");

            Relatorio r = Relatorio.GetItensNaoConformidades(Inicio, Fim, tipo, nomeLaudo);

            Assert.Equal(servicos, r.Itens.Select(i => i.ServicoNumero));
        }

        [Fact]
        public void ComIntegracaoJuntaCippECivNaoCancelados()
        {
            ComIntegracaoSIVPP();
            SivWin(10, "2024-03-05T09:00:00", "LD", "PASSAGEIRO", "", "1.1", "FAROL");
            SivPP("CIPP", "000200", "2024-03-05T09:00:00", "3.1", "VALVULA");
            // CIV 000201 has an empty item but is still kept.
            SivPP("CIV", "000201", "2024-03-06T09:00:00", "", "VALVULA");
            SivPP("CIV", "000202", "2024-03-06T09:00:00", "3.1", "VALVULA", servicoSituacao: "CA");
            SivPP("CIPP", "000203", "2024-03-06T09:00:00", "3.1", "VALVULA", inspecaoSituacao: "CA");
            // Rows with a cancelled service, a cancelled inspection ("CA") or an approved flag are
            // left out.
            SivPP("CIPP", "000204", "2024-03-06T09:00:00", "3.1", "VALVULA", aprovado: true);

            Relatorio todos = Relatorio.GetItensNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS, "TODOS");
            // For CIPP, the name is matched against the "CIPP 457" description that the helper
            // builds.
            Relatorio cipp = Relatorio.GetItensNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.CIPP, "CIPP 457");

            // The expected order is 000200, 000201, 10, which is not opening-date order.
            Assert.Equal(new[] { "000200", "000201", "10" }, todos.Itens.Select(i => i.ServicoNumero));
            Assert.Equal(new[] { "CIPP", "CIV", "LD" }, todos.Itens.Select(i => i.TipoServico));
            Assert.Equal(new[] { "FAROL:1", "VALVULA:2" }, todos.TotalizadorPorNaoConformidadeList.Select(t => t.NaoConformidade + ":" + t.Quantidade));
            // VALVULA's code is 3.1 even though one of its two rows has an empty item.
            Assert.Equal("3.1", todos.TotalizadorPorNaoConformidadeList[1].CodigoNaoConformidade);
            Assert.Equal(new[] { "000200" }, cipp.Itens.Select(i => i.ServicoNumero));
        }

        [Fact]
        public void PeriodoSemLinhasDeixaOsTotaisVazios()
        {
            ComIntegracaoSIVPP();
            SivWin(12, "2024-04-02T09:00:00", "LD", "CARGA", "", "1.1", "FAROL");
            // The SivWin row is in April and the CIV row in February, so both are outside the
            // period.
            SivPP("CIV", "000201", "2024-02-06T09:00:00", "", "VALVULA");

            Relatorio r = Relatorio.GetItensNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS, "TODOS");

            Assert.Equal(0, r.TotalNaoConformidades);
            Assert.Empty(r.Itens);
            Assert.Empty(r.TotalizadorPorNaoConformidadeList);
        }
    }
}
