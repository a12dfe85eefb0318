/*
 * Tests RelatorioInformativoGeral, a yearly summary that counts opened and failed services per
 * month and per regulation (Portaria). It reads SivWin views and, when integration is enabled,
 * SIVPP views. Helpers insert rows straight into the report views with formatted SQL, and Meses
 * builds the expected twelve-month arrays. The extractors order the report lists by month so they
 * compare as arrays. Each test seeds rows that should and should not count and checks the totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.InformativoGeral;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class RelatorioInformativoGeralTests : TesteComBanco
    {
        /// <summary>
        /// A static counter shared by SivWin, SivWinReprovada and SivPP, so every inserted service
        /// gets a distinct number. SivPPReprovada takes its order number explicitly so duplicates
        /// can be seeded.
        /// </summary>
        private static int _numero;

        /// <summary>
        /// Id and ServicoNumero both take the counter value and TipoCsvNome is fixed. The tipo and
        /// status arguments let a test seed rows the report must skip.
        /// </summary>
        private static void SivWin(string data, string portaria, string tipo = "LD", int status = 1)
        {
            _numero++;
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_Servicos_View (Id, ServicoNumero, AberturaDataHora, TipoServico, Status, TipoCsvNome, Portaria) " +
                "VALUES ({0}, {0}, '{1}', '{2}', {3}, 'PASSAGEIRO', '{4}')", _numero, data, tipo, status, portaria));
        }

        /// <summary>
        /// SituacaoVeiculo is fixed at 2; statusInspecao and statusServico vary to show which
        /// failed inspections are counted.
        /// </summary>
        private static void SivWinReprovada(string data, string portaria, int statusInspecao = 2, int statusServico = 1, string tipo = "LD")
        {
            _numero++;
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosNaoConformidade_View (NumeroOrdemServico, AberturaDataHora, TipoServico, StatusServico, StatusInspecao, SituacaoVeiculo, TipoCsvNome, PortariaDescricao) " +
                "VALUES ({0}, '{1}', '{2}', {3}, {4}, 2, 'PASSAGEIRO', '{5}')", _numero, data, tipo, statusServico, statusInspecao, portaria));
        }

        private static void SivPP(string data, string descricao, string tipo = "CIPP", string status = "FI")
        {
            _numero++;
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_Servicos_View (ServicoNumero, AberturaDataHora, Status, TipoServico, Descricao) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}')",
                _numero, data, status, tipo, descricao));
        }

        /// <summary>
        /// Repeating the same os value seeds several nonconformity rows for one service, which the
        /// integration test expects to count once.
        /// </summary>
        private static void SivPPReprovada(string os, string data, string descricao, string tipo = "CIPP", int aprovado = 0, string situacao = "FI")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosNaoConformidade_View (NumeroOrdemServico, AberturaDataHora, TipoServico, ServicoDescricao, SituacaoServico, InspecaoSituacao, Aprovado) " +
                "VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', 'FI', {5})", os, data, tipo, descricao, situacao, aprovado));
        }

        /// <summary>
        /// Months are 1-based: Meses((1, 2), (12, 1)) gives 2 at index 0, 1 at index 11 and zeros
        /// elsewhere. A month outside 1..12 throws, and a repeated month keeps the last quantity.
        /// </summary>
        private static int[] Meses(params (int mes, int qtde)[] valores)
        {
            int[] meses = new int[12];
            foreach (var (mes, qtde) in valores)
                meses[mes - 1] = qtde;
            return meses;
        }

        private static int[] Abertas(RelatorioInformativoGeral r)
        {
            return r.ListaAnual.OrderBy(m => m.Mes).Select(m => m.ServicosAbertas).ToArray();
        }

        private static int[] Reprovadas(RelatorioInformativoGeral r)
        {
            return r.ListaAnual.OrderBy(m => m.Mes).Select(m => m.ServicosReprovadas).ToArray();
        }

        /// <summary>
        /// ToDictionary throws on a repeated Portaria, so these lookups also prove each regulation
        /// appears in only one group.
        /// </summary>
        private static Dictionary<string, int[]> AbertasPorPortaria(RelatorioInformativoGeral r)
        {
            return r.ListaAbertasPortaria.ToDictionary(p => p.Portaria, p => p.OrderBy(m => m.Mes).Select(m => m.Quantidade).ToArray());
        }

        private static Dictionary<string, int[]> ReprovadasPorPortaria(RelatorioInformativoGeral r)
        {
            return r.ListaReprovadas.ToDictionary(p => p.Portaria, p => p.OrderBy(m => m.Mes).Select(m => m.Quantidade).ToArray());
        }

        [Fact]
        public void AnoDoSivWinMesAMesEPorPortaria()
        {
            // Counted openings: two in January and one in March, plus the December 31 row whose
            // lowercase "portaria 30" is expected to merge into PORTARIA 30.
            SivWin("2024-01-10T09:00:00", "PORTARIA 30");
            SivWin("2024-01-20T09:00:00", "PORTARIA 30");
            SivWin("2024-03-05T09:00:00", "PORTARIA 101");
            SivWin("2024-12-31T23:59:00", "portaria 30");
            // Excluded: status 2, type LA and the 2023 date. The SIVPP rows below are also left
            // out because this test does not enable integration.
            SivWin("2024-03-06T09:00:00", "PORTARIA 101", status: 2);
            SivWin("2024-04-01T09:00:00", "PORTARIA 30", tipo: "LA");
            SivWin("2023-12-31T23:00:00", "PORTARIA 30");
            // Failed rows counted: March with statusInspecao 2 and June with 7. The rows with
            // statusInspecao 1 and with statusServico 2 are not counted.
            SivWinReprovada("2024-03-05T09:00:00", "PORTARIA 101");
            SivWinReprovada("2024-06-08T09:00:00", "PORTARIA 30", statusInspecao: 7);
            SivWinReprovada("2024-03-07T09:00:00", "PORTARIA 101", statusInspecao: 1);
            SivWinReprovada("2024-03-08T09:00:00", "PORTARIA 101", statusServico: 2);
            SivPP("2024-01-10T09:00:00", "INMETRO 457");
            SivPPReprovada("OS1", "2024-01-10T09:00:00", "INMETRO 457");

            RelatorioInformativoGeral r = RelatorioInformativoGeral.GetRelatorioInformativoGeral("2024", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(Meses((1, 2), (3, 1), (12, 1)), Abertas(r));
            Assert.Equal(Meses((3, 1), (6, 1)), Reprovadas(r));
            // PORTARIA 30, with three openings, is listed before PORTARIA 101, with one.
            Assert.Equal(new[] { "PORTARIA 30", "PORTARIA 101" }, r.ListaAbertasPortaria.Select(p => p.Portaria));
            Assert.Equal(Meses((1, 2), (12, 1)), AbertasPorPortaria(r)["PORTARIA 30"]);
            Assert.Equal(Meses((3, 1)), AbertasPorPortaria(r)["PORTARIA 101"]);
            Assert.Equal(Meses((3, 1)), ReprovadasPorPortaria(r)["PORTARIA 101"]);
            Assert.Equal(Meses((6, 1)), ReprovadasPorPortaria(r)["PORTARIA 30"]);
        }

        [Fact]
        public void ComIntegracaoOSivppEntraNoAnoComAPrimeiraPendenciaDeCadaServico()
        {
            ComIntegracaoSIVPP();
            SivWin("2024-02-01T09:00:00", "PORTARIA 30");
            SivWinReprovada("2024-02-01T09:00:00", "PORTARIA 30");
            SivPP("2024-02-03T09:00:00", "INMETRO 457");
            // The cancelled May service is excluded, leaving February with one SivWin and one
            // SIVPP opening, 2 in total.
            SivPP("2024-05-04T09:00:00", "INMETRO 457", status: "CA");
            // OS1 has two nonconformity rows but counts once. OS2 is approved and OS3 cancelled,
            // so February ends with OS1 plus the SivWin failure.
            SivPPReprovada("OS1", "2024-02-03T09:00:00", "INMETRO 457");
            SivPPReprovada("OS1", "2024-02-03T09:00:00", "INMETRO 457");
            SivPPReprovada("OS2", "2024-05-03T09:00:00", "INMETRO 457", aprovado: 1);
            SivPPReprovada("OS3", "2024-05-03T09:00:00", "INMETRO 457", situacao: "CA");

            RelatorioInformativoGeral r = RelatorioInformativoGeral.GetRelatorioInformativoGeral("2024", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(Meses((2, 2)), Abertas(r));
            Assert.Equal(Meses((2, 2)), Reprovadas(r));
            Assert.Equal(Meses((2, 1)), AbertasPorPortaria(r)["INMETRO 457"]);
            Assert.Equal(Meses((2, 1)), ReprovadasPorPortaria(r)["INMETRO 457"]);
            Assert.Equal(Meses((2, 1)), ReprovadasPorPortaria(r)["PORTARIA 30"]);
        }

        [Fact]
        public void TipoDeRelatorioEscolheOsSistemasEOsServicos()
        {
            ComIntegracaoSIVPP();
            SivWin("2024-01-05T09:00:00", "PORTARIA 30", tipo: "LD");
            SivWin("2024-01-05T09:00:00", "GERAL", tipo: "LG");
            SivPP("2024-01-05T09:00:00", "INMETRO 457", tipo: "CIPP");
            SivPP("2024-01-05T09:00:00", "OUTROS SERVIÇOS", tipo: "OUTROS");

            // CIPP keeps only the SIVPP CIPP service. LaudoGeral keeps the SivWin LG and SIVPP
            // OUTROS services, 2 in January, and drops both LD and CIPP.
            RelatorioInformativoGeral cipp = RelatorioInformativoGeral.GetRelatorioInformativoGeral("2024", EnumTipoRelatorioSivWinSIVPP.CIPP);
            RelatorioInformativoGeral geral = RelatorioInformativoGeral.GetRelatorioInformativoGeral("2024", EnumTipoRelatorioSivWinSIVPP.LaudoGeral);

            Assert.Equal(new[] { "INMETRO 457" }, cipp.ListaAbertasPortaria.Select(p => p.Portaria));
            Assert.Equal(new[] { "GERAL", "OUTROS SERVIÇOS" }, geral.ListaAbertasPortaria.Select(p => p.Portaria));
            Assert.Equal(Meses((1, 2)), Abertas(geral));
        }

        [Fact]
        public void AnoSemServicosTemDozeMesesZerados()
        {
            SivWin("2024-01-10T09:00:00", "PORTARIA 30");

            // Data exists only for 2024, so 2025 yields twelve zero months and empty
            // per-regulation lists.
            RelatorioInformativoGeral r = RelatorioInformativoGeral.GetRelatorioInformativoGeral("2025", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(new int[12], Abertas(r));
            Assert.Equal(new int[12], Reprovadas(r));
            Assert.Empty(r.ListaAbertasPortaria);
            Assert.Empty(r.ListaReprovadas);
        }
    }
}
