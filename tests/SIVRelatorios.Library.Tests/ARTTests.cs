/*
 * Tests for the ART report. Each test seeds rows straight into the reporting views through
 * Executar, sometimes registers an organisational unit or switches on the SIVPP integration, then
 * calls RelatorioART.GetART with a period, a report type, a state name and a filter, and checks
 * the listed orders and totals. The state string decides which views are read: SivWin only, or
 * SivWin plus SIVPP for EspiritoSanto and Parana. That is why each state has its own insert
 * helpers. The last test skips GetART and counts the views directly with a raw filter.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.ART;
using RelatorioART = SIVRelatorios.Library.ART.ART;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.ART;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ARTTests : TesteComBanco
    {
        /// <summary>
        /// Hides the inherited period so these tests cover one whole month. The end is midnight of
        /// its last day, yet order 101, emitted that evening, is expected in the report, while
        /// order 103 at midnight of the next day is not. So the report must treat the end as the
        /// whole day.
        /// </summary>
        private new static readonly DateTime Inicio = new DateTime(2024, 5, 1);
        private new static readonly DateTime Fim = new DateTime(2024, 5, 31);

        /// <summary>
        /// Inserts one SivWin ART row. The emission date fills both the opening and the emission
        /// columns. Decimals are formatted with the invariant culture so they keep a dot separator
        /// inside the SQL text, which a comma-decimal culture would break. The defaults give status
        /// 1 and an empty CEP, which the São Paulo test relies on.
        /// </summary>
        private static void SivWin(int os, string tipo, string emissao, decimal valor, decimal valorNotaFiscal, int statusServico = 1, string cep = "")
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SivWin_ART_View (NumeroOrdemServico, TipoServico, StatusServico, StatusInspecao, AberturaDataHoraServico, InspecaoEmissaoDataHora, " +
                "NomeContratante, CEPContratante, ValorServico, ValorNotaFiscal, Valor) VALUES ({0}, '{1}', {2}, 1, '{3}', '{3}', 'CLIENTE {0}', '{4}', {5}, {6}, 0)",
                os, tipo, statusServico, emissao, cep, valor, valorNotaFiscal));
        }

        /// <summary>
        /// Inserts an Espírito Santo SivWin row with an empty CPF/CNPJ and an empty CEP. subGrupo
        /// lands in LaudoSubGrupoDescricao, the value the DER test uses to tell its two LG rows
        /// apart.
        /// </summary>
        private static void EspiritoSantoSivWin(int os, string tipo, string subGrupo, string abertura, decimal valor, int statusServico = 1)
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SivWin_ART_ES_View (NumeroOrdemServico, TipoServico, LaudoSubGrupoDescricao, StatusServico, AberturaDataHoraServico, NomeContratante, " +
                "CPFCNPJContratante, LogradouroContratante, NumeroEnderecoContratante, ComplementoContratante, BairroContratante, MunicipioContratante, UFContratante, CEPContratante, Dimensao, Unidade, ValorServico) " +
                "VALUES ({0}, '{1}', '{2}', {3}, '{4}', 'Cliente {0}', '', 'Rua das Flores', '10', '', 'Centro', 'Vitória', 'ES', '', 2, 'TONELADAS', {5})",
                os, tipo, subGrupo, statusServico, abertura, valor));
        }

        /// <summary>
        /// Inserts an Espírito Santo SIVPP row with full contratante data. The order number is
        /// text, and the status defaults to 'FI'; rows given 'CA' are expected to drop out of the
        /// report.
        /// </summary>
        private static void EspiritoSantoSivPP(string os, string tipo, string abertura, decimal valor, string status = "FI")
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SIVPP_ART_ES_View (NumeroOrdemServico, TipoServico, StatusOrdemServico, AberturaDataHoraServico, NomeContratante, CPFCNPJContratante, " +
                "LogradouroContratante, NumeroEnderecoContratante, ComplementoContratante, BairroContratante, MunicipioContratante, UFContratante, CEPContratante, Dimensao, Unidade, ValorServico) " +
                "VALUES ('{0}', '{1}', '{2}', '{3}', 'Química {0}', '12.345.678/0001-90', 'Avenida Central', '200', 'Galpão 3', 'Civit', 'Serra', 'ES', '29168-000', 30, 'M3', {4})",
                os, tipo, status, abertura, valor));
        }

        /// <summary>
        /// Inserts a Paraná SivWin row. The format places the order number after the digits 5000,
        /// so order 400 gets Denatran CSV number 5000400, with check digit 7 and an empty, unsigned
        /// Serpro CSV.
        /// </summary>
        private static void ParanaSivWin(int os, string tipo, string emissao, decimal valor)
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SivWin_ART_PR_View (NumeroOrdemServico, TipoServico, StatusServico, StatusInspecao, AberturaDataHoraServico, InspecaoEmissaoDataHora, " +
                "DenatranCsvNumero, DenatranCsvDigitoVerificador, NumeroCsvSerpro, CsvAssinadoSerpro, Placa, NomeContratante, ValorServico) " +
                "VALUES ({0}, '{1}', 1, 1, '{2}', '{2}', 5000{0}, 7, '', 0, 'ABC1234', 'Cliente {0}', {3})", os, tipo, emissao, valor));
        }

        /// <summary>
        /// Inserts a Paraná SIVPP row. numero goes to NumeroCIV for a CIV and to NumeroCIPP for a
        /// CIPP, leaving the other column empty. situacao fills SituacaoInspecao, while the order
        /// status stays 'FI'.
        /// </summary>
        private static void ParanaSivPP(string os, string tipo, string conclusao, decimal valor, string numero, string situacao = "FI")
        {
            Executar(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "INSERT INTO RelatoriosSiv_SIVPP_ART_PR_View (NumeroOrdemServico, TipoServico, StatusOrdemServico, SituacaoInspecao, AberturaDataHoraServico, InspecaoConclusaoDataHora, " +
                "NumeroCIV, NumeroCIPP, NumeroEquipamento, Placa, NomeContratante, ValorServico) VALUES ('{0}', '{1}', 'FI', '{2}', '{3}', '{3}', '{4}', '{5}', 'EQ-9', 'XYZ9876', 'Química {0}', {6})",
                os, tipo, situacao, conclusao, tipo == "CIV" ? numero : "", tipo == "CIPP" ? numero : "", valor));
        }

        [Fact]
        public void ArtDoPeriodoSemRepetirOrdemDeServicoComOsTotais()
        {
            // Registers the unit whose name the report is expected to carry in NomeItl.
            ComUnidadeOrganizacional("ITL VITÓRIA");
            SivWin(100, "LD", "2024-05-10T10:00:00", 150m, 160m);
            // The same order again on another day: the list must show order 100 once, and its
            // value must count once.
            SivWin(100, "LD", "2024-05-11T10:00:00", 150m, 160m);
            SivWin(101, "SR", "2024-05-31T18:00:00", 80m, 0m);
            // Order 102 (status 2), order 103 (first instant of the next month) and order 104
            // (type LA) are all expected to stay out of the report.
            SivWin(102, "LD", "2024-05-12T10:00:00", 90m, 0m, statusServico: 2);
            SivWin(103, "LD", "2024-06-01T00:00:00", 70m, 0m);
            SivWin(104, "LA", "2024-05-13T10:00:00", 60m, 0m);

            RelatorioART art = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "SaoPaulo", "TODOS");

            Assert.Equal("ITL VITÓRIA", art.NomeItl);
            Assert.Equal(new[] { "100", "101" }, art.ItensARTList.Select(i => i.NumeroOrdemServico));
            // 230 = 150 from order 100 counted once plus 80 from order 101. The nota fiscal total
            // is likewise 160, not 320.
            Assert.Equal(230m, art.ValorTotalServico);
            Assert.Equal(160m, art.ValorTotalNotaFiscal);
            // Expected to be 3 while the list holds two orders, so QuantidadeTotal is not derived
            // from the item count.
            Assert.Equal(3, art.QuantidadeTotal);
        }

        [Fact]
        public void SaoPauloCompletaOContratanteComOsDadosDaItl()
        {
            // Registers a unit with its own address, CEP and phone, and the next insert links it
            // through SivWin_ParametrosOperacionais. The São Paulo layout is expected to fill a
            // contratante's missing CEP, street and DDD from this unit.
            Executar("INSERT INTO Principal_UnidadesOrganizacionais (Id, NomeRazaoSocial, Logradouro, Numero, Cep, Telefone1DDD, Telefone1) " +
                     "VALUES ('6F9619FF-8B86-D011-B42D-00C04FC964FF', 'ITL', 'Rua da ITL', '5', '29000-100', '27', '33334444')");
            Executar("INSERT INTO SivWin_ParametrosOperacionais (IdUnidadeOrganizacional) VALUES ('6F9619FF-8B86-D011-B42D-00C04FC964FF')");
            SivWin(100, "LD", "2024-05-10T10:00:00", 150m, 0m);
            // Order 101 carries its own CEP, which must be kept rather than replaced by the
            // unit's.
            SivWin(101, "LD", "2024-05-10T11:00:00", 150m, 0m, cep: "29100-000");

            RelatorioART art = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "SaoPaulo", "TODOS");

            Assert.Equal(new[] { "29000-100", "29100-000" }, art.ItensARTList.Select(i => i.CEPContratanteString));
            Assert.Equal("Rua da ITL", art.ItensARTList[0].LogradouroContratante);
            Assert.Equal("27", art.ItensARTList[0].TelefoneDDD);
        }

        [Fact]
        public void TipoDeRelatorioFiltraOsServicosDaArt()
        {
            ComUnidadeOrganizacional("ITL");
            SivWin(100, "LD", "2024-05-10T10:00:00", 150m, 0m);
            SivWin(101, "LG", "2024-05-10T10:00:00", 50m, 0m);

            // LaudoGeral with the state 'Outros' should keep only the LG service, so order 100
            // (LD) and its 150 drop out of both the list and the total.
            RelatorioART art = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.LaudoGeral, "Outros", "TODOS");

            Assert.Equal(new[] { "101" }, art.ItensARTList.Select(i => i.NumeroOrdemServico));
            Assert.Equal(50m, art.ValorTotalServico);
        }

        [Fact]
        public void EspiritoSantoJuntaSivWinESivppComOLayoutDoEstado()
        {
            ComUnidadeOrganizacional("ITL");
            // The integration switch must be on for the Espírito Santo report to read the SIVPP
            // view; the next test shows that without it only SivWin rows count.
            ComIntegracaoSIVPP();
            EspiritoSantoSivWin(200, "LD", "", "2024-05-02T09:00:00", 100m);
            EspiritoSantoSivWin(201, "LG", "VISTORIA DER", "2024-05-03T09:00:00", 40m);
            EspiritoSantoSivWin(202, "LG", "OUTRO LAUDO", "2024-05-03T09:00:00", 30m);
            // Status 2 here, and SIVPP status 'CA' two lines below, keep these rows out.
            EspiritoSantoSivWin(203, "LD", "", "2024-05-04T09:00:00", 20m, statusServico: 2);
            EspiritoSantoSivPP("OS-300", "CIPP", "2024-05-05T09:00:00", 500m);
            EspiritoSantoSivPP("OS-301", "CIV", "2024-05-06T09:00:00", 250m, status: "CA");

            RelatorioART todos = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "EspiritoSanto", "TODOS");
            RelatorioART der = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "EspiritoSanto", "DER");

            // 640 = 100 (order 200) + 40 (order 201) + 500 (OS-300). The DER filter leaves only
            // order 201's 40.
            Assert.Equal(640m, todos.ValorTotalServico);
            Assert.Equal(3, todos.ItensARTList.Count);
            // SIVPP rows come after the SivWin rows, so the last item is the CIPP order.
            ItensART cipp = todos.ItensARTList.Last();
            // The state layout upper-cases the contratante name and strips the hyphen from the
            // order number. It also abbreviates the street type, joins number and complement with
            // a slash, and keeps only the CEP's digits.
            Assert.Equal("QUÍMICA OS300", cipp.NomeContratante);
            Assert.Equal("AV. CENTRAL, 200/GALPÃO 3, CIVIT, SERRA,", cipp.Endereco);
            Assert.Equal("29168000", cipp.CEPContratanteString);
            // This SivWin row was inserted with an empty CEP, yet it is expected to come back
            // filled as an eight-digit CEP.
            Assert.Equal("29000000", todos.ItensARTList[0].CEPContratanteString);
            Assert.Equal(40m, der.ValorTotalServico);
        }

        [Fact]
        public void SemIntegracaoOEspiritoSantoSoLeOSivWin()
        {
            ComUnidadeOrganizacional("ITL");
            EspiritoSantoSivWin(200, "LD", "", "2024-05-02T09:00:00", 100m);
            EspiritoSantoSivPP("OS-300", "CIPP", "2024-05-05T09:00:00", 500m);

            // No ComIntegracaoSIVPP here, so OS-300's 500 is ignored and only order 200's 100
            // remains.
            RelatorioART art = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "EspiritoSanto", "TODOS");

            Assert.Equal(100m, art.ValorTotalServico);
        }

        [Fact]
        public void ParanaNumeraPeloCsvCivOuCipp()
        {
            ComUnidadeOrganizacional("ITL");
            ComIntegracaoSIVPP();
            ParanaSivWin(400, "LD", "2024-05-20T10:00:00", 120m);
            ParanaSivWin(401, "SR", "2024-05-21T10:00:00", 110m);
            ParanaSivPP("OS-500", "CIV", "2024-05-22T10:00:00", 300m, "CIV-77");
            // A CIPP with no number (OS-501) and a CIPP whose inspection situation is 'CA'
            // (OS-502) are both expected to be left out.
            ParanaSivPP("OS-501", "CIPP", "2024-05-23T10:00:00", 200m, "");
            ParanaSivPP("OS-502", "CIPP", "2024-05-24T10:00:00", 200m, "CIPP-9", situacao: "CA");

            RelatorioART denatran = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "Parana", "DENATRAN");
            RelatorioART todos = RelatorioART.GetART(Inicio, Fim, EnumTipoRelatorioART.TODOS, "Parana", "TODOS");

            Assert.Equal(new[] { "400" }, denatran.ItensARTList.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "400", "401", "OS-500" }, todos.ItensARTList.Select(i => i.NumeroOrdemServico));
            // For a SIVPP row, this column carries the CIV or CIPP number that ParanaSivPP stored.
            Assert.Equal("CIV-77", todos.ItensARTList[2].NumeroCsvCivCipp);
            // 530 = 120 + 110 + 300.
            Assert.Equal(530m, todos.ValorTotalServico);
        }

        [Fact]
        public void ContagemDasVisoesDeArtUsaOMesmoFiltro()
        {
            // No unit or integration setup: GetCount reads the views directly with the given WHERE
            // fragment, and an empty string counts every row.
            SivWin(100, "LD", "2024-05-10T10:00:00", 150m, 0m);
            SivWin(101, "SR", "2024-05-11T10:00:00", 80m, 0m);
            EspiritoSantoSivWin(200, "LD", "", "2024-05-02T09:00:00", 100m);
            EspiritoSantoSivPP("OS-300", "CIPP", "2024-05-05T09:00:00", 500m);

            Assert.Equal(1, ARTViewListInfo.GetCount("TipoServico = 'SR'"));
            Assert.Equal(2, ARTViewListInfo.GetCount(string.Empty));
            Assert.Equal(1, ART_ES_ViewListInfo.GetCount("TipoServico = 'LD'"));
            // The ES SIVPP view is counted without the integration switch that GetART needs for
            // the same rows.
            Assert.Equal(1, ART_ES_SIVPP_ViewListInfo.GetCount("TipoServico = 'CIPP'"));
        }
    }
}
