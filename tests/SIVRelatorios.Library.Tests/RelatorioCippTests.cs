/*
 * Tests CippLocal.GetCipp, which builds the CIPP certificate for an order from its certificate,
 * inspection, second-copy, document, vehicle and photo rows. It exposes one property per printed
 * field plus a DataSet for the report. CenarioCertificado seeds those rows on top of the inherited
 * order scenario. The second test flips a parameter and the norms to show the alternative
 * numbering and seal rules.
 */
using System;
using System.Data;
using SIVRelatorios.Library.Views.ServicosVeiculo.CippGerador;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class RelatorioCippTests : TesteSivpp
    {
        private void CenarioCertificado()
        {
            CenarioOrdemServico();
            // Setting EmitiuSegundaVia on the CIPP item brings in the second-copy row:
            // NumeroCIPPAntigo becomes 0001100 and the observations gain the substitution
            // sentence.
            Executar(string.Format("UPDATE SIVPP_OrdensServicoItens_View SET EmitiuSegundaVia = 1 WHERE Id = '{0}'", ItemCipp));
            Inserir("SIVPP_CIPPSegundaVia_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoItensId = ItemCipp, CIPPNumeroAntigo = "0001100", DataEmissao = new DateTime(2024, 3, 12) });
            Inserir("SIVPP_Inspecoes_View", new { Id = Inspecao, SIVPP_OrdemServicoId = Os, SIVPP_OrdemServicoItemId = ItemCipp, NumeroCIPP = 1234, Situacao = "AP",
                AberturaDataHora = new DateTime(2024, 3, 10, 8, 0, 0) });
            Guid cipp = Guid.NewGuid();
            Inserir("SIVPP_CIPP", new { Id = cipp, Principal_EmpresasLlId = Empresa, SIVPP_InspecaoId = Inspecao, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = ItemCipp,
                Principal_ContatosProprietarioId = Proprietario, NumeroCIPP = "1234", NumeroCIPPAnterior = "0000999", NumeroRNC = "0012-000123", FrotaNumero = "F-9",
                Normas = "NBR 7503/RTQ 5", Grupos = "2/3", NumeroLacre = "L1", NumeroCIV = "CIV-55", DescontaminadorNome = "LIMPA TANQUES",
                DataInspecao = new DateTime(2024, 3, 10), DataVencimento = new DateTime(2025, 3, 10) });
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIPPId = cipp, Ordem = 1, Imagem = new byte[] { 5 } });
            Inserir("SIVPP_DocumentosInspecao_View", new { Id = Guid.NewGuid(), Nome = "NBR 7503", Descricao = "FICHA DE EMERGÊNCIA" });
            Inserir("SIVPP_DocumentosInspecao_View", new { Id = Guid.NewGuid(), Nome = "RTQ 5", Descricao = "INSPEÇÃO DE TANQUES" });
            Inserir("SIVPP_Veiculos_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoId = Os, EspecieTipoVeiculo = "TRAÇÃO/CAMINHAO TRATOR" });
            Inserir("SIVPP_Fotos_View", new { Id = Guid.NewGuid(), SIVPP_InspecaoId = Inspecao, LocalizacaoCodigo = "TRA", Corrigida = false, Enviada = false, NomeArquivo = "tanque.jpg" });
            // Sets the photo parameters with a folder path. The expected FotosCipp row still takes
            // its NomeArquivo from the Fotos_View row inserted above.
            ComParametrosFotos("/sem/fotos");
        }

        [Fact]
        public void CertificadoDoCippComEquipamentoNormasEObservacoes()
        {
            CenarioCertificado();

            CippLocal certificado = CippLocal.GetCipp(Os, Empresa, "CIPP");

            // The owner name and fleet number share one field, separated by padding spaces and the
            // FROTA: label.
            Assert.Equal("TRANSPORTES ACME          FROTA:F-9", certificado.Campo03RazaoSocial);
            Assert.Equal("MTQ1234", certificado.Campo08Placa);
            Assert.Equal("EQ-77", certificado.Campo17NumeroEquipamento);
            // The 0012 prefix followed by CIPP number 1234 left-padded with zeros to seven digits.
            // The second test instead gets 0000123 from the order number.
            Assert.Equal("0012-0001234", certificado.Campo20NumeroRelatorioInspecao);
            Assert.Equal("0012-000123", certificado.Campo21NumeroRNC);
            // No coating applicator is seeded, so the field reads NA.
            Assert.Equal("NA", certificado.Campo22AplicadorRevestimento);
            // Normas "NBR 7503/RTQ 5" is 14 characters and is right-padded with eight '/' to 22.
            // The product groups on the next line are padded the same way to 82.
            Assert.Equal("NBR 7503/RTQ 5////////", certificado.Campo23DocumentosInspecao);
            Assert.Equal("2/3".PadRight(82, '/'), certificado.Campo24GruposProdutos);
            Assert.Equal("L1", certificado.Campo25NumeroLacre);
            Assert.Equal("0012-0007-VITÓRIA/ES", certificado.Campo27LocalInspecao);
            Assert.Equal("CARIMBO CIPP", certificado.Campo32OrgaoCarimbo);
            Assert.Equal("1234", certificado.Campo33NumeroCipp);
            Assert.Equal("0001100", certificado.NumeroCIPPAntigo);
            Assert.Equal("FICHA DE EMERGÊNCIA" + Environment.NewLine + "INSPEÇÃO DE TANQUES", certificado.OsServicoCIPP);
            // Unlike the order report, the procedures here keep a bare comma with no following
            // space.
            Assert.Equal("PO-01,PO-02", certificado.CippProcedimentos);
            // The observations text is assembled from several parts, so only fragments are
            // checked: the owner's unmasked document and the second-copy sentence.
            Assert.Contains("CPF/CNPJ do Cliente: 11222333000181", certificado.Campo31DescricaoObservacoes);
            Assert.Contains("substitui o Certificado de Inspeção para Transporte de Produtos Perigosos", certificado.Campo31DescricaoObservacoes);
            Assert.Equal(new byte[] { 5 }, certificado.Foto1);

            DataSet ds = certificado.GetDataSetRepresentation();
            Assert.Equal("1234", ds.Tables["Cipp"].Rows[0]["Campo33NumeroCipp"]);
            Assert.Equal("tanque.jpg", ds.Tables["FotosCipp"].Rows[0]["NomeArquivo"]);
        }

        [Fact]
        public void NumeroDoRelatorioPelaOsQuandoOParametroPede()
        {
            CenarioCertificado();
            // UsarNumeroOSInspecao makes the inspection report number come from the order number
            // instead of the CIPP number.
            Executar("UPDATE SIVPP_Parametros_View SET UsarNumeroOSInspecao = 1");
            // With Normas set to RTQ CAR, the seal number is expected as NA even though the row
            // stores L1.
            Executar("UPDATE SIVPP_CIPP SET Normas = 'RTQ CAR'");

            CippLocal certificado = CippLocal.GetCipp(Os, Empresa, "CIPP");

            Assert.Equal("0012-0000123", certificado.Campo20NumeroRelatorioInspecao);
            Assert.Equal("NA", certificado.Campo25NumeroLacre);
        }
    }
}
