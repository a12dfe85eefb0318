using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    using InspecoesIndicacao = SIVRelatorios.Library.InspecoesIndicacao.InspecoesIndicacao;
    using IndicacaoListValueAux = SIVRelatorios.Library.InspecoesIndicacao.IndicacaoListValueAux;

    public class InspecoesIndicacaoTests : TesteComBanco
    {
        /// <summary>
        /// Indication ids are new Guids on each run, so the tests refer to them only through these
        /// fields. The names inserted with them can differ from the id, as BETA and DELTA do under
        /// Gama.
        /// </summary>
        private static readonly Guid Acme = Guid.NewGuid();
        private static readonly Guid Gama = Guid.NewGuid();

        /// <summary>
        /// Status is numeric in SivWin, and 2 is used below as a cancelled service.
        /// </summary>
        private static void SivWin(int servico, Guid indicacao, string nome, string data, decimal valor, decimal bruto, string tipo = "LD", int status = 1)
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SivWin_ServicosIndicacao_View (ServicoNumero, IndicacaoId, NomeRazaoSocial, AberturaDataHora, ValorServico, ValorServicoBruto, TipoServico, Status) " +
                "VALUES ({0}, '{1}', '{2}', '{3}', {4}, {5}, '{6}', {7})", servico, indicacao, nome, data, valor, bruto, tipo, status));
        }

        /// <summary>
        /// SIVPP stores the order number as text and the status as a code, with CA as the cancelled
        /// case below.
        /// </summary>
        private static void SivPP(string os, Guid indicacao, string nome, string data, decimal valor, decimal bruto, string tipo = "CIV", string status = "FI")
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosIndicacao_View (NumeroOs, IndicacaoId, NomeRazaoSocial, DataAbertura, ValorLiquidoServico, ValorBrutoServico, TipoServico, StatusServico) " +
                "VALUES ('{0}', '{1}', '{2}', '{3}', {4}, {5}, '{6}', '{7}')", os, indicacao, nome, data, valor, bruto, tipo, status));
        }

        [Fact]
        public void TotalizaPorIndicacaoSomandoSivWinESivpp()
        {
            ComUnidadeOrganizacional("ITL VITÓRIA");
            ComIntegracaoSIVPP();
            SivWin(100, Acme, "ACME", "2024-03-02T08:00:00", 100, 120);
            SivWin(101, Acme, "ACME", "2024-03-03T08:00:00", 50, 60, tipo: "LG");
            SivWin(102, Gama, "BETA", "2024-03-04T08:00:00", 80, 90, status: 2);
            SivWin(103, Gama, "GAMA", "2024-03-05T08:00:00", 200, 220);
            // The April service falls outside the range, and the LA one below is excluded by type.
            SivWin(104, Gama, "GAMA", "2024-04-02T08:00:00", 999, 999);
            SivWin(105, Gama, "GAMA", "2024-03-05T08:00:00", 999, 999, tipo: "LA");
            SivPP("PP1", Acme, "ACME", "2024-03-06T08:00:00", 30, 35);
            SivPP("PP2", Gama, "DELTA", "2024-03-07T08:00:00", 40, 45, tipo: "CIPP", status: "CA");

            InspecoesIndicacao relatorio = InspecoesIndicacao.GetInspecoesIndicacao(Inicio, Fim, "TODOS", "TODOS", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal("ITL VITÓRIA", relatorio.NomeItl);
            // 104 and 105 are gone while the cancelled 102 and PP2 stay; TrimStart removes the
            // padding of the number strings.
            Assert.Equal(new[] { "100", "101", "102", "103", "PP1", "PP2" }, relatorio.InspecoesIndicacaoItens.Select(i => i.ServicoNumeroString.TrimStart('0')));
            Assert.Equal(Enumerable.Range(1, 6), relatorio.InspecoesIndicacaoItens.Select(i => i.Sequencial));
            Assert.Equal(6, relatorio.NumeroTotalAbertas);
            // 500 = 100 + 50 + 80 + 200 + 30 + 40, and gross 570 = 120 + 60 + 90 + 220 + 35 + 45,
            // cancelled services included.
            Assert.Equal(500m, relatorio.ValorTotal);
            Assert.Equal(570m, relatorio.ValorBrutoTotal);
            // The cancelled services are 102 and PP2: 80 + 40 = 120. That makes open liquid 500 -
            // 120 = 380 and open gross 570 - 90 - 45 = 435.
            Assert.Equal(2, relatorio.QtdCanceladas);
            Assert.Equal(120m, relatorio.ValorTotalCanceladas);
            Assert.Equal(380m, relatorio.ValorTotalAbertos);
            Assert.Equal(435m, relatorio.ValorBrutoTotalAbertos);
            // Totals exclude cancelled services and come ordered by value. GAMA has 200 from 103
            // alone, and ACME has 180 from 100 + 50 + 30 over three services.
            Assert.Equal(new[] { "GAMA", "ACME" }, relatorio.TotalizadorIndicacao.Select(t => t.Nome));
            Assert.Equal(new[] { 1, 3 }, relatorio.TotalizadorIndicacao.Select(t => t.Qtde));
            Assert.Equal(new[] { 200m, 180m }, relatorio.TotalizadorIndicacao.Select(t => t.ValorCaptacao));
            // Shares of the 380 open total are 200 / 380 = 52.63 and 180 / 380 = 47.37, rounded
            // because the raw values are repeating decimals.
            Assert.Equal(new[] { 52.63m, 47.37m }, relatorio.TotalizadorIndicacao.Select(t => Math.Round(t.PercentualDecimal, 2)));
            Assert.Equal(100m, Math.Round(relatorio.PercentualTotalPorIndicacao, 2));
        }

        [Fact]
        public void SemIntegracaoAsLinhasDoSivppFicamDeFora()
        {
            SivWin(100, Acme, "ACME", "2024-03-02T08:00:00", 100, 120);
            SivPP("PP1", Acme, "ACME", "2024-03-06T08:00:00", 30, 35);

            InspecoesIndicacao todos = InspecoesIndicacao.GetInspecoesIndicacao(Inicio, Fim, "TODOS", "TODOS", EnumTipoRelatorioSivWinSIVPP.TODOS);
            // CIV is a SIVPP type, so without integration nothing is left.
            InspecoesIndicacao civ = InspecoesIndicacao.GetInspecoesIndicacao(Inicio, Fim, "TODOS", "TODOS", EnumTipoRelatorioSivWinSIVPP.CIV);

            Assert.Equal(100m, todos.ValorTotal);
            Assert.Equal(0, civ.NumeroTotalAbertas);
        }

        [Fact]
        public void IndicacaoETipoFiltramOsServicos()
        {
            ComIntegracaoSIVPP();
            SivWin(100, Acme, "ACME", "2024-03-02T08:00:00", 100, 120);
            SivWin(101, Gama, "GAMA", "2024-03-02T08:00:00", 200, 220);
            SivPP("PP1", Acme, "ACME", "2024-03-06T08:00:00", 30, 35);
            SivPP("PP2", Acme, "ACME", "2024-03-06T08:00:00", 40, 45, tipo: "CIPP");

            InspecoesIndicacao acme = InspecoesIndicacao.GetInspecoesIndicacao(Inicio, Fim, Acme.ToString(), "ACME", EnumTipoRelatorioSivWinSIVPP.TODOS);
            InspecoesIndicacao civ = InspecoesIndicacao.GetInspecoesIndicacao(Inicio, Fim, "TODOS", "TODOS", EnumTipoRelatorioSivWinSIVPP.CIV);

            // Acme's id keeps 100 + 30 + 40 = 170 and drops Gama's 200.
            Assert.Equal(170m, acme.ValorTotal);
            // CIV keeps only PP1, because PP2 is CIPP and the SivWin rows are of other types.
            Assert.Equal(new[] { 30m }, civ.InspecoesIndicacaoItens.Select(i => i.ValorServico));
        }

        [Fact]
        public void PeriodoSemServicosNaoTemTotais()
        {
            ComIntegracaoSIVPP();
            SivWin(100, Acme, "ACME", "2024-04-02T08:00:00", 100, 120);

            InspecoesIndicacao relatorio = InspecoesIndicacao.GetInspecoesIndicacao(Inicio, Fim, "TODOS", "TODOS", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(0, relatorio.NumeroTotalAbertas);
            Assert.Equal(0m, relatorio.ValorTotal);
            Assert.Empty(relatorio.TotalizadorIndicacao);
        }

        [Fact]
        public void ListaDeIndicacoesComecaPorTodosESemRepetir()
        {
            Executar("INSERT INTO RelatoriosSivWinViewInspecoesIndicacao (Id, NomeRazaoSocial, AberturaDataHora, TipoServico) VALUES (7, 'GAMA', '2024-03-02T08:00:00', 'LD')");
            // The same id 7 a second time, expected only once in the list.
            Executar("INSERT INTO RelatoriosSivWinViewInspecoesIndicacao (Id, NomeRazaoSocial, AberturaDataHora, TipoServico) VALUES (7, 'GAMA', '2024-03-03T08:00:00', 'LD')");
            // 18:00 on 31 March still falls inside the range.
            Executar("INSERT INTO RelatoriosSivWinViewInspecoesIndicacao (Id, NomeRazaoSocial, AberturaDataHora, TipoServico) VALUES (3, 'ACME', '2024-03-31T18:00:00', 'SR')");
            // An LA service, which is excluded.
            Executar("INSERT INTO RelatoriosSivWinViewInspecoesIndicacao (Id, NomeRazaoSocial, AberturaDataHora, TipoServico) VALUES (5, 'BETA', '2024-03-04T08:00:00', 'LA')");
            // An April date, which is excluded.
            Executar("INSERT INTO RelatoriosSivWinViewInspecoesIndicacao (Id, NomeRazaoSocial, AberturaDataHora, TipoServico) VALUES (9, 'DELTA', '2024-04-01T08:00:00', 'LD')");

            IndicacaoListValueAux lista = IndicacaoListValueAux.GetIndicacaoListValue(Inicio, Fim);

            Assert.Equal(new[] { "0:TODOS", "3:ACME", "7:GAMA" }, lista.Select(i => i.Key + ":" + i.Value));
        }
    }
}
