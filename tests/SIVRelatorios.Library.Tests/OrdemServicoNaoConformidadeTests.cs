/*
 * Checks the report of service orders with nonconformities for the period from Inicio and Fim. It
 * covers counts of services and of rejected, approved and reinspected orders, the list of rejected
 * orders, and totals per CSV type and ordinance, per vehicle type and per inspector. SivWin rows
 * always count; the SIVPP view adds rows only after ComIntegracaoSIVPP, and the report type
 * chooses the sources. One order can have several inspection rows, and the counts treat them as a
 * single order. GetDataSetRepresentation carries the same figures into named tables.
 */
using System;
using System.Data;
using System.Linq;
using SIV.Library.Servicos;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.OrdensServicoNaoConformidade;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class OrdemServicoNaoConformidadeTests : TesteComBanco
    {
        public OrdemServicoNaoConformidadeTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// Enum arguments go into the SQL as their int values. By default a row is a closed service
        /// dated 5 March, and every row has PortariaInmetro "30/2004" and vehicle type AUTOMOVEL,
        /// which appear in the group labels.
        /// </summary>
        private static void SivWin(int os, StatusInspecao status, SituacaoVeiculoInspecao situacao, string inspetor, string csv = "PASSAGEIRO",
                                   StatusServico servico = StatusServico.Fechado, string data = "2024-03-05T10:00:00")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosNaoConformidade_View (NumeroOrdemServico, AberturaDataHora, TipoServico, StatusServico, StatusInspecao, SituacaoVeiculo, " +
                "DataLimiteRetorno, TipoCsvNome, PortariaInmetro, TipoVeiculo, NomeInspetor) " +
                "VALUES ({0}, '{1}', 'LD', {2}, {3}, {4}, '2024-04-30T00:00:00', '{5}', '30/2004', 'AUTOMOVEL', '{6}')",
                os, data, (int)servico, (int)status, (int)situacao, csv, inspetor));
        }

        /// <summary>
        /// ServicoDescricao is tipo plus " 457", one inspector name fills both inspector columns,
        /// and aprovado maps to 1, 0 or NULL.
        /// </summary>
        private static void SivPP(string os, string tipo, string situacaoInspecao, bool? aprovado, string inspetor, string situacaoServico = "FI", string data = "2024-03-05T10:00:00")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosNaoConformidade_View (NumeroOrdemServico, AberturaDataHora, TipoServico, ServicoDescricao, EspecieTipoVeiculo, SituacaoServico, " +
                "InspecaoSituacao, Aprovado, NomeInspetorCIV, NomeInspetorCIPP) " +
                "VALUES ('{0}', '{1}', '{2}', '{2} 457', 'TANQUE', '{3}', '{4}', {5}, '{6}', '{6}')",
                os, data, tipo, situacaoServico, situacaoInspecao, aprovado.HasValue ? (aprovado.Value ? "1" : "0") : "NULL", inspetor));
        }

        [Fact]
        public void TotaisDeServicosReprovacoesEReinspecoes()
        {
            // Order 1 has a rejected row followed by an approved one, which makes it a reinspected
            // order.
            SivWin(1, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "ANA");
            SivWin(1, StatusInspecao.Aprovado, SituacaoVeiculoInspecao.Aprovado, "ANA");
            SivWin(2, StatusInspecao.Aprovado, SituacaoVeiculoInspecao.Aprovado, "BRUNO");
            SivWin(3, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "BRUNO");
            SivWin(4, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "BRUNO", servico: StatusServico.Cancelado);
            SivWin(5, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.PendentePrimeiraReinspecao, "BRUNO");
            SivWin(6, StatusInspecao.Iniciado, SituacaoVeiculoInspecao.Indefinido, "BRUNO");
            SivWin(7, StatusInspecao.Aprovado, SituacaoVeiculoInspecao.Aprovado, "BRUNO", csv: "CARGA");
            SivWin(8, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "BRUNO", data: "2024-04-02T10:00:00");
            SivPP("100", "CIPP", "AP", false, "CARLOS");

            OrdemServicoNaoConformidade os = OrdemServicoNaoConformidade.GetServicosNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal("ITL SERRA", os.NomeItl);
            // Orders 1, 2, 3 and 7 count. Order 4 is cancelled, 5 is pending first reinspection, 6
            // has only started and 8 falls in April; the SIVPP row is not read without
            // ComIntegracaoSIVPP.
            Assert.Equal(4, os.TotalServicos);
            // Orders 1 and 3 had a rejection, orders 1, 2 and 7 end approved, and only order 1 was
            // reinspected.
            Assert.Equal(2, os.TotalNaoConformidades);
            Assert.Equal(3, os.TotalAprovados);
            Assert.Equal(1, os.TotalReinspecoes);
            // Porcentagem is rejected over services, 2/4, and PercentualReinspecoes is
            // reinspections over rejected, 1/2. Both are formatted with "P" in the current
            // culture, so the expectations are formatted the same way.
            Assert.Equal(0.5m.ToString("P"), os.Porcentagem);
            Assert.Equal(0.5m.ToString("P"), os.PercentualReinspecoes);
            // Only rejected orders are listed, with their numbers padded to six digits.
            Assert.Equal(new[] { "000001", "000003" }, os.ItensServico.Select(i => i.NumeroOrdemServicoString));
            Assert.Equal(new[] { 1, 2 }, os.ItensServico.Select(i => i.Sequencial));

            var csv = os.TotalizadorTipoCsvLaudoProjeto;
            // The PASSAGEIRO group holds orders 1, 2 and 3: 2 rejected, 2 approved and 1
            // reinspected, giving a percentage of 2/3. The CARGA group holds only order 7. The
            // group key joins the CSV name and the ordinance with " - ".
            Assert.Equal(new[] { "PASSAGEIRO - 30/2004", "CARGA - 30/2004" }, csv.Select(t => t.TipoCsvTipoLaudoProjetoServicoTipoVeiculo));
            Assert.Equal(new[] { 3, 1 }, csv.Select(t => t.Quantidade));
            Assert.Equal(new[] { 2, 0 }, csv.Select(t => t.QuantidadeReprovadas));
            Assert.Equal(new[] { 2, 1 }, csv.Select(t => t.QuantidadeAprovadas));
            Assert.Equal(new[] { 1, 0 }, csv.Select(t => t.QuantidadeReinspecoes));
            Assert.Equal(new[] { 2m / 3m, 0m }, csv.Select(t => t.PercentualDecimal));
            // The list totals repeat the report totals: 4 opened, 2 rejected, 3 approved and 1
            // reinspected.
            Assert.Equal(new[] { 4, 2, 3, 1 }, new[] { csv.QuantidadeTotalAbertos, csv.QuantidadeTotalReprovados, csv.QuantidadeTotalAprovados, csv.QuantidadeTotalReinspecoes });
            // The vehicle-type grouping puts the vehicle type in front of the same key.
            Assert.Equal("AUTOMOVEL - PASSAGEIRO - 30/2004", os.TotalizadorTipoVeiculo[0].TipoCsvTipoLaudoProjetoServicoTipoVeiculo);

            var inspetores = os.TotalizadorOsNaoConformidadePorInspetor;
            // The two rows of order 1 count as one order for its inspector, 1 of 1 rejected. The
            // other inspector has orders 2, 3 and 7 with 1 rejected, giving 1/3.
            Assert.Equal(new[] { "ANA:1:1", "BRUNO:3:1" }, inspetores.Select(t => t.NomeInspetor + ":" + t.Quantidade + ":" + t.QuantidadeReprovadas));
            Assert.Equal(new[] { 1m, 1m / 3m }, inspetores.Select(t => t.Percentual));
            Assert.Equal(4, inspetores.QuantidadeTotalAbertos);
            Assert.Equal(2, inspetores.QuantidadeTotalReprovados);
        }

        [Fact]
        public void ComIntegracaoSomaAsOrdensDoSivpp()
        {
            ComIntegracaoSIVPP();
            SivWin(1, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "ANA");
            SivPP("100", "CIPP", "AP", false, "CARLOS");
            SivPP("100", "CIPP", "AP", true, "CARLOS");
            SivPP("101", "CIPP", "AP", true, "CARLOS");
            SivPP("102", "CIPP", "AP", false, "CARLOS", situacaoServico: "CA");
            SivPP("103", "CIV", "AI", null, "DANIEL");
            SivPP("104", "CIV", "AP", false, "DANIEL", data: "2024-04-02T10:00:00");

            OrdemServicoNaoConformidade os = OrdemServicoNaoConformidade.GetServicosNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            // Orders 1, 100, 101 and 103 count; 102 is cancelled ("CA") and 104 falls in April.
            // Order 100 is rejected and then approved, so it is the reinspection. Order 103, with
            // situation "AI" and no Aprovado, counts as a service but as neither approved nor
            // rejected.
            Assert.Equal(4, os.TotalServicos);
            Assert.Equal(2, os.TotalNaoConformidades);
            Assert.Equal(2, os.TotalAprovados);
            Assert.Equal(1, os.TotalReinspecoes);
            // The SIVPP order "100" is padded to six digits like the SivWin numbers.
            Assert.Equal(new[] { "000001", "000100" }, os.ItensServico.Select(i => i.NumeroOrdemServicoString));
            // SIVPP groups are keyed by service type and description and come after the SivWin
            // group.
            Assert.Equal(new[] { "PASSAGEIRO - 30/2004:1:1", "CIPP - CIPP 457:2:1", "CIV - CIV 457:1:0" },
                os.TotalizadorTipoCsvLaudoProjeto.Select(t => t.TipoCsvTipoLaudoProjetoServicoTipoVeiculo + ":" + t.Quantidade + ":" + t.QuantidadeReprovadas));
            Assert.Equal(new[] { 0, 2, 0 }, os.TotalizadorTipoCsvLaudoProjeto.Select(t => t.QuantidadeAprovadas));
            Assert.Equal(new[] { 0, 1, 0 }, os.TotalizadorTipoCsvLaudoProjeto.Select(t => t.QuantidadeReinspecoes));
            Assert.Contains(os.TotalizadorTipoVeiculo, t => t.TipoCsvTipoLaudoProjetoServicoTipoVeiculo == "TANQUE - CIPP - CIPP 457");
            // Order 103 is counted in the CIV group but adds no inspector entry.
            Assert.Equal(new[] { "ANA:1:1", "CARLOS:2:1" },
                os.TotalizadorOsNaoConformidadePorInspetor.Select(t => t.NomeInspetor + ":" + t.Quantidade + ":" + t.QuantidadeReprovadas));
        }

        [Theory]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.CIPP, "CIPP - CIPP 457")]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.CIV, "CIV - CIV 457")]
        [InlineData(EnumTipoRelatorioSivWinSIVPP.Denatran, "PASSAGEIRO - 30/2004")]
        public void TipoDeRelatorioEscolheAsOrdens(EnumTipoRelatorioSivWinSIVPP tipo, string grupo)
        {
            ComIntegracaoSIVPP();
            SivWin(1, StatusInspecao.Aprovado, SituacaoVeiculoInspecao.Aprovado, "ANA");
            SivPP("100", "CIPP", "AP", true, "CARLOS");
            SivPP("101", "CIV", "AP", true, "CARLOS");

            OrdemServicoNaoConformidade os = OrdemServicoNaoConformidade.GetServicosNaoConformidades(Inicio, Fim, tipo);

            // Each report type keeps one source, giving one service each time: CIPP keeps order
            // 100, CIV order 101 and Denatran the SivWin order.
            Assert.Equal(new[] { grupo }, os.TotalizadorTipoCsvLaudoProjeto.Select(t => t.TipoCsvTipoLaudoProjetoServicoTipoVeiculo));
            Assert.Equal(1, os.TotalServicos);
        }

        [Fact]
        public void DataSetLevaOsTotaisEAsListas()
        {
            SivWin(1, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "ANA");
            SivWin(2, StatusInspecao.Aprovado, SituacaoVeiculoInspecao.Aprovado, "ANA");

            DataSet ds = OrdemServicoNaoConformidade.GetServicosNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.Denatran).GetDataSetRepresentation();

            // Assert.Equal compares the boxed cell with an int, so these columns must hold Int32
            // values for the test to pass.
            Assert.Equal(2, ds.Tables["ServicosNaoConformidade"].Rows[0]["TotalServicos"]);
            Assert.Equal(1, ds.Tables["ServicosNaoConformidade"].Rows[0]["TotalNaoConformidades"]);
            // ServicosNaoConformidadesItens has two rows for the two orders, while ListaServicos
            // below holds only the rejected order 000001.
            Assert.Equal(2, ds.Tables["ServicosNaoConformidadesItens"].Rows.Count);
            Assert.Equal(1, ds.Tables["TotalizadorTipoCsvLaudoProjeto"].Rows[0]["QuantidadeReprovadas"]);
            Assert.Equal("AUTOMOVEL - PASSAGEIRO - 30/2004", ds.Tables["TotalizadorTipoCsvLaudoProjetoTipoVeiculo"].Rows[0]["TipoCsvTipoLaudoProjetoServicoTipoVeiculo"]);
            Assert.Equal("000001", ds.Tables["ListaServicos"].Rows.Cast<DataRow>().Single()["NumeroOrdemServicoString"]);
        }

        [Fact]
        public void PeriodoSemLinhasDeixaOsTotaisZerados()
        {
            ComIntegracaoSIVPP();
            SivWin(8, StatusInspecao.Reprovado, SituacaoVeiculoInspecao.Reprovado, "BRUNO", data: "2024-04-02T10:00:00");
            SivPP("104", "CIV", "AP", false, "DANIEL", data: "2024-02-02T10:00:00");

            OrdemServicoNaoConformidade os = OrdemServicoNaoConformidade.GetServicosNaoConformidades(Inicio, Fim, EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(0, os.TotalServicos);
            // With no services, Porcentagem comes out as zero percent rather than an error.
            Assert.Equal(0m.ToString("P"), os.Porcentagem);
            Assert.Empty(os.ItensServico);
            Assert.Empty(os.TotalizadorTipoCsvLaudoProjeto);
            Assert.Empty(os.TotalizadorOsNaoConformidadePorInspetor);
        }
    }
}
