/*
 * Tests RelatorioTop10, which ranks neighbourhoods, cities and contacts by number of services in a
 * period. It reads one view per contact role from SivWin and, with integration on, from SIVPP. The
 * helpers build the view name from a role suffix and insert rows with formatted SQL; Inicio and
 * Fim come from TesteComBanco. The tests cover the cut at ten, summing the two systems, ignoring
 * SIVPP without integration, the role-to-view mapping and filtering by report type.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Top10;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class RelatorioTop10Tests : TesteComBanco
    {
        /// <summary>
        /// The view argument goes inside the table name: "Clientes" gives
        /// RelatoriosSiv_SivWin_Clientes_View.
        /// </summary>
        private static void SivWin(string view, string nome, string bairro, string municipio, string data, string tipo = "LD", int status = 1)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_{0}_View (AberturaDataHora, TipoServico, TipoCsvNome, TipoCsvSerproNome, Status, Nome_RazaoSocial, Bairro, Municipio) " +
                "VALUES ('{1}', '{2}', 'PASSAGEIRO', '', {3}, '{4}', '{5}', '{6}')", view, data, tipo, status, nome, bairro, municipio));
        }

        /// <summary>
        /// The SIVPP views carry a Top10 prefix: "Clientes" gives
        /// RelatoriosSiv_SIVPP_Top10Clientes_View.
        /// </summary>
        private static void SivPP(string view, string nome, string bairro, string municipio, string data, string tipo = "CIPP", string status = "FI")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_Top10{0}_View (AberturaDataHora, TipoServico, Status, Nome_RazaoSocial, Bairro, Municipio) " +
                "VALUES ('{1}', '{2}', '{3}', '{4}', '{5}', '{6}')", view, data, tipo, status, nome, bairro, municipio));
        }

        [Fact]
        public void RankingDoPeriodoEmOrdemDecrescenteCortadoEmDez()
        {
            // Neighbourhood n gets n March rows, so counts run from 1 to 12 and total 78. The vez
            // % 28 keeps the day between 01 and 28.
            for (int bairro = 1; bairro <= 12; bairro++)
                for (int vez = 0; vez < bairro; vez++)
                    SivWin("Clientes", "CLIENTE " + bairro, "BAIRRO " + bairro, "VITÓRIA", "2024-03-" + (1 + vez % 28).ToString("00") + "T10:00:00");
            // Of the three extra rows, one is dated April 1 at 00:00, one March 31 at 23:59, and
            // one has status 2. The expected city total shows exactly one of them is counted.
            SivWin("Clientes", "CLIENTE 1", "BAIRRO 1", "VITÓRIA", "2024-04-01T00:00:00");
            SivWin("Clientes", "CLIENTE 1", "BAIRRO 1", "VITÓRIA", "2024-03-31T23:59:00");
            SivWin("Clientes", "CLIENTE 2", "BAIRRO 2", "VITÓRIA", "2024-03-10T10:00:00", status: 2);

            RelatorioTop10 top = RelatorioTop10.GetRelatorioTop10(Inicio, Fim, "CONTRATANTE", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(10, top.Bairros.Count);
            // Neighbourhoods 12 down to 3, with counts 12 down to 3, fill the ten slots;
            // neighbourhoods 1 and 2 fall outside the cut.
            Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(n => "BAIRRO " + n), top.Bairros.Select(b => b.Bairro));
            Assert.Equal(Enumerable.Range(3, 10).Reverse(), top.Bairros.Select(b => b.Qtde));
            Assert.Equal(10, top.Contatos.Count);
            Assert.Equal("CLIENTE 12", top.Contatos[0].Nome_RazaoSocial);
            Assert.Single(top.Cidades);
            // The expected total is 78 from the loop plus the one counted extra row, 79, all in
            // one city.
            Assert.Equal(1 + 2 + 3 + 4 + 5 + 6 + 7 + 8 + 9 + 10 + 11 + 12 + 1, top.Cidades[0].Qtde);
        }

        [Fact]
        public void ComIntegracaoSomaAsContagensDoSivppAsDoSivWin()
        {
            ComIntegracaoSIVPP();
            SivWin("Clientes", "ACME", "CENTRO", "SERRA", "2024-03-02T08:00:00");
            SivWin("Clientes", "ACME", "CENTRO", "SERRA", "2024-03-03T08:00:00");
            SivWin("Clientes", "BETA", "PRAIA", "SERRA", "2024-03-03T08:00:00");
            SivPP("Clientes", "ACME", "CENTRO", "SERRA", "2024-03-04T08:00:00");
            SivPP("Clientes", "GAMA", "JARDIM", "CARIACICA", "2024-03-05T08:00:00");
            SivPP("Clientes", "GAMA", "JARDIM", "CARIACICA", "2024-03-06T08:00:00");
            // The cancelled row is skipped. That gives CENTRO 2+1=3, JARDIM 2, PRAIA 1; SERRA
            // 3+1=4, CARIACICA 2; and ACME 3, GAMA 2, BETA 1.
            SivPP("Clientes", "GAMA", "JARDIM", "CARIACICA", "2024-03-06T09:00:00", status: "CA");

            RelatorioTop10 top = RelatorioTop10.GetRelatorioTop10(Inicio, Fim, "CONTRATANTE", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(new[] { "CENTRO", "JARDIM", "PRAIA" }, top.Bairros.Select(b => b.Bairro));
            Assert.Equal(new[] { 3, 2, 1 }, top.Bairros.Select(b => b.Qtde));
            Assert.Equal(new[] { "SERRA", "CARIACICA" }, top.Cidades.Select(c => c.Municipio));
            Assert.Equal(new[] { 4, 2 }, top.Cidades.Select(c => c.Qtde));
            Assert.Equal(new[] { "ACME", "GAMA", "BETA" }, top.Contatos.Select(c => c.Nome_RazaoSocial));
        }

        [Fact]
        public void SemIntegracaoAsLinhasDoSivppFicamDeFora()
        {
            SivWin("Clientes", "ACME", "CENTRO", "SERRA", "2024-03-02T08:00:00");
            // Without ComIntegracaoSIVPP the SIVPP row is not read, leaving only the SivWin
            // contact.
            SivPP("Clientes", "GAMA", "JARDIM", "CARIACICA", "2024-03-05T08:00:00");

            RelatorioTop10 top = RelatorioTop10.GetRelatorioTop10(Inicio, Fim, "CONTRATANTE", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(new[] { "ACME" }, top.Contatos.Select(c => c.Nome_RazaoSocial));
        }

        [Theory]
        [InlineData("CONTRATANTE", "Clientes")]
        [InlineData("PROPRIETÁRIO", "Proprietarios")]
        [InlineData("CONDUTOR", "Condutores")]
        [InlineData("INDICAÇÃO", "Indicacoes")]
        public void CadaContatoLeSuaPropriaVisao(string contato, string view)
        {
            ComIntegracaoSIVPP();
            // Seeds one SivWin row and one SIVPP row in every role view, so only the view chosen
            // by the role argument should contribute.
            foreach (string outra in new[] { "Clientes", "Proprietarios", "Condutores", "Indicacoes" })
            {
                SivWin(outra, "SIVWIN " + outra, "CENTRO", "SERRA", "2024-03-02T08:00:00");
                SivPP(outra, "SIVPP " + outra, "CENTRO", "SERRA", "2024-03-02T08:00:00");
            }

            RelatorioTop10 top = RelatorioTop10.GetRelatorioTop10(Inicio, Fim, contato, EnumTipoRelatorioSivWinSIVPP.TODOS);

            // Both contacts have one service each, so their ranking order is not fixed. Sorting
            // descending puts the "SIVWIN" name before the "SIVPP" one either way.
            Assert.Equal(new[] { "SIVWIN " + view, "SIVPP " + view }, top.Contatos.Select(c => c.Nome_RazaoSocial).OrderByDescending(n => n));
        }

        [Fact]
        public void TipoDeRelatorioFiltraOsServicos()
        {
            ComIntegracaoSIVPP();
            SivWin("Clientes", "LAUDO GERAL", "CENTRO", "SERRA", "2024-03-02T08:00:00", tipo: "LG");
            SivWin("Clientes", "DENATRAN", "CENTRO", "SERRA", "2024-03-02T08:00:00", tipo: "LD");
            SivPP("Clientes", "OUTROS", "CENTRO", "SERRA", "2024-03-02T08:00:00", tipo: "OUTROS");
            SivPP("Clientes", "CIPP", "CENTRO", "SERRA", "2024-03-02T08:00:00", tipo: "CIPP");

            // LaudoGeral takes the SivWin LG and SIVPP OUTROS services, CIPP takes only the SIVPP
            // CIPP service, and the SivWin LD row appears in neither.
            RelatorioTop10 geral = RelatorioTop10.GetRelatorioTop10(Inicio, Fim, "CONTRATANTE", EnumTipoRelatorioSivWinSIVPP.LaudoGeral);
            RelatorioTop10 cipp = RelatorioTop10.GetRelatorioTop10(Inicio, Fim, "CONTRATANTE", EnumTipoRelatorioSivWinSIVPP.CIPP);

            Assert.Equal(new[] { "LAUDO GERAL", "OUTROS" }, geral.Contatos.Select(c => c.Nome_RazaoSocial).OrderBy(n => n));
            Assert.Equal(new[] { "CIPP" }, cipp.Contatos.Select(c => c.Nome_RazaoSocial));
        }
    }
}
