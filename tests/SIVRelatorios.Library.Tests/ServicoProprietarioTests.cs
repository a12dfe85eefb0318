/*
 * Tests the services-by-owner report for the Inicio–Fim period: its numbered list, its cancelled
 * count and two totals. One total is per portaria or service description and the other is per
 * owner. Cancelled services stay in the list but are left out of both totals. SIVPP rows join only
 * after ComIntegracaoSIVPP, and the report type chooses which service types each system
 * contributes.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.ServicosProprietarios;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ServicoProprietarioTests : TesteComBanco
    {
        public ServicoProprietarioTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// The defaults describe a finished LD service (status 1), and the owner name goes to
        /// Nome_RazaoSocial.
        /// </summary>
        private static void SivWin(int numero, string data, string dono, string portaria, string tipo = "LD", int status = 1)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosProprietario_View (NumeroOrdemServico, AberturaDataHora, TipoServico, TipoCsvNome, PortariaNome, Nome_RazaoSocial, Placa, Status) " +
                "VALUES ({0}, '{1}', '{2}', 'PASSAGEIRO', '{3}', '{4}', 'ABC1234', {5})", numero, data, tipo, portaria, dono, status));
        }

        private static void SivPP(string numero, string data, string dono, string tipo, string status = "FI")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_ServicoProprietario_View (NumeroOrdemServico, AberturaDataHora, TipoServico, DescricaoServico, Nome_RazaoSocial, Placa, StatusServico) " +
                "VALUES ('{0}', '{1}', '{2}', '{2} TANQUE', '{3}', 'XYZ9876', '{4}')", numero, data, tipo, dono, status));
        }

        [Fact]
        public void TotalizaPorServicoEPorProprietarioDeixandoDeForaOsCancelados()
        {
            // Services 1–4 are expected, because 5 is type LA and 6 opens in April. Service 4 has
            // status 2 and is the one counted as cancelled.
            SivWin(1, "2024-03-01T08:00:00", "ACME", "PORTARIA 1");
            SivWin(2, "2024-03-31T23:00:00", "ACME", "PORTARIA 1");
            SivWin(3, "2024-03-10T08:00:00", "BETA", "PORTARIA 2");
            SivWin(4, "2024-03-11T08:00:00", "BETA", "PORTARIA 2", status: 2);
            SivWin(5, "2024-03-12T08:00:00", "ACME", "PORTARIA 1", tipo: "LA");
            SivWin(6, "2024-04-01T08:00:00", "ACME", "PORTARIA 1");

            ServicoProprietario relatorio = ServicoProprietario.Get(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal("ITL SERRA", relatorio.NomeItl);
            // Order numbers are zero-padded to five digits.
            Assert.Equal(new[] { "00001", "00002", "00003", "00004" }, relatorio.ListItem.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { 1, 2, 3, 4 }, relatorio.ListItem.Select(i => i.Sequencial));
            Assert.Equal(4, relatorio.QuantidadeTotal);
            Assert.Equal(1, relatorio.QtdCanceladas);
            // The cancelled line gets a suffix added to its portaria label.
            Assert.Equal("PORTARIA 2 - SERVIÇO CANCELADO", relatorio.ListItem[3].PortariaGrupoNomeDescricaoServico);
            // PORTARIA 1 counts services 1 and 2, and PORTARIA 2 counts only 3 because 4 is
            // cancelled. The owner totals follow the same rule, giving ACME 2 and BETA 1.
            Assert.Equal(new[] { "PORTARIA 1:2", "PORTARIA 2:1" }, relatorio.TotalizadorList.Select(t => t.PortariaSubGrupoNome + ":" + t.Quantidade));
            Assert.Equal(new[] { "ACME:2", "BETA:1" }, relatorio.TotalizadorProprietarioList.Select(t => t.Proprietario + ":" + t.Quantidade));
        }

        [Fact]
        public void ServicosDoSivppEntramSoComIntegracao()
        {
            SivWin(1, "2024-03-05T08:00:00", "ACME", "PORTARIA 1");
            SivPP("7", "2024-03-06T08:00:00", "ACME", "CIPP");
            SivPP("8", "2024-03-07T08:00:00", "GAMA", "CIV", "CA");

            // The same data is read before and after integration is enabled.
            ServicoProprietario semIntegracao = ServicoProprietario.Get(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);
            ComIntegracaoSIVPP();
            ServicoProprietario comIntegracao = ServicoProprietario.Get(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(1, semIntegracao.QuantidadeTotal);
            Assert.Equal(new[] { "00001", "00007", "00008" }, comIntegracao.ListItem.Select(i => i.NumeroOrdemServico));
            Assert.Equal(1, comIntegracao.QtdCanceladas);
            // The SIVPP service is grouped under its DescricaoServico. GAMA's only service has
            // status CA, so it is listed and counted as cancelled but has no owner total.
            Assert.Equal(new[] { "PORTARIA 1:1", "CIPP TANQUE:1" }, comIntegracao.TotalizadorList.Select(t => t.PortariaSubGrupoNome + ":" + t.Quantidade));
            Assert.Equal(new[] { "ACME:2" }, comIntegracao.TotalizadorProprietarioList.Select(t => t.Proprietario + ":" + t.Quantidade));
        }

        [Fact]
        public void TipoDeRelatorioEscolheOsServicosDeCadaSistema()
        {
            // Integration is on first, so each type draws from both systems. Denatran keeps SivWin
            // LD, LaudoGeral keeps SivWin LG plus the SIVPP OUTROS service, and CIPP keeps the
            // SIVPP CIPP service.
            ComIntegracaoSIVPP();
            SivWin(1, "2024-03-05T08:00:00", "ACME", "PORTARIA 1", tipo: "LD");
            SivWin(2, "2024-03-05T09:00:00", "ACME", "LAUDO GERAL", tipo: "LG");
            SivPP("7", "2024-03-06T08:00:00", "ACME", "CIPP");
            SivPP("8", "2024-03-06T09:00:00", "ACME", "OUTROS");

            ServicoProprietario denatran = ServicoProprietario.Get(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.Denatran);
            ServicoProprietario geral = ServicoProprietario.Get(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.LaudoGeral);
            ServicoProprietario cipp = ServicoProprietario.Get(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.CIPP);

            Assert.Equal(new[] { "00001" }, denatran.ListItem.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "00002", "00008" }, geral.ListItem.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "00007" }, cipp.ListItem.Select(i => i.NumeroOrdemServico));
        }
    }
}
