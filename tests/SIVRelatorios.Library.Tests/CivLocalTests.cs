using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SIVPP.Library.Reports;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class CivLocalTests : TesteSivpp
    {
        [Fact]
        public void CertificadoDoCivComVeiculoProprietarioEFotoPadrao()
        {
            CenarioOrdemServico();
            Guid itemCiv = Guid.NewGuid(), servicoCiv = Guid.NewGuid(), inspecaoCiv = Guid.NewGuid(), civ = Guid.NewGuid();
            Inserir("SIVPP_OrdensServicoItens_View", new { Id = itemCiv, SIVPP_OrdensServicoId = Os, SIVPP_ServicosId = servicoCiv, Ordem = 0, TipoServico = "CIV",
                NomeServico = "INSPEÇÃO CIV", Situacao = (byte)1, Valor = 150m });
            // PO-07 from this service is expected to lead OsProcedimentosServico, ahead of the
            // order's other procedures.
            Inserir("SIVPP_Servicos", new { Id = servicoCiv, Descricao = "INSPEÇÃO VEICULAR", TipoServico = "CIV", Procedimentos = "PO-07", InstrucoesTrabalho = "IT-09" });
            Inserir("SIVPP_DocumentosInspecao_View", new { Id = Guid.NewGuid(), Nome = "RTQ 32", TipoServico = "CIV", Descricao = "RTQ 32 - VEÍCULOS RODOVIÁRIOS" });
            Inserir("SIVPP_Inspecoes_View", new { Id = inspecaoCiv, SIVPP_OrdemServicoId = Os, SIVPP_OrdemServicoItemId = itemCiv, Situacao = "AP",
                AberturaDataHora = new DateTime(2024, 3, 11, 9, 0, 0) });
            Inserir("SIVPP_CIV_View", new { Id = civ, SIVPP_InspecaoId = inspecaoCiv, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = itemCiv,
                Principal_ContatosProprietarioId = Proprietario, NumeroCIV = "CIV-55", DataInspecao = new DateTime(2024, 3, 11), Observacao = "SEM RESSALVAS" });
            Executar(string.Format("UPDATE Principal_Contatos SET Logradouro = 'RUA SETE', Numero = '10', Complemento = 'SALA 2', Bairro = 'CENTRO', " +
                "Municipio = 'SERRA', UF = 'ES', Telefone1DDD = '27', Telefone1 = '33334444' WHERE Id = '{0}'", Proprietario));
            // ChassiRemarcado makes the chassis print with a "REM" suffix. For this vehicle the
            // fuel is expected as "NA" rather than DIESEL.
            Inserir("SIVPP_Veiculos_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoId = Os, Chassi = "9BWZZZ377VT004251", ChassiRemarcado = true,
                EspecieTipoVeiculo = "SEMI-REBOQUE", CombustivelDescricao = "DIESEL", MarcaModeloVersao = "RANDON SR", AnoFabricacao = 2015, AnoModelo = 2016 });
            // Foto1 must not come from the Ordem 1 manual photo: it is read from the file on disk,
            // while the Ordem 2 manual photo fills Foto2.
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIVId = civ, Ordem = 1, Imagem = new byte[] { 7 } });
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIVId = civ, Ordem = 2, Imagem = new byte[] { 8 } });
            string pasta = Path.Combine(Path.GetTempPath(), "fotos-" + Guid.NewGuid().ToString("N"));
            ComParametrosFotos(pasta);
            Inserir("SIVPP_Fotos_View", new { Id = Guid.NewGuid(), SIVPP_InspecaoId = inspecaoCiv, LocalizacaoCodigo = "DIA", Corrigida = false, Enviada = false,
                SubPasta = "2024", NomeArquivo = "frente.jpg", AlteracaoExibicaoRelatorioDataHora = new DateTime(2024, 3, 11, 9, 5, 0) });
            // The path joins SubPasta and NomeArquivo with no separator, so "2024" and
            // "frente.jpg" become "2024frente.jpg" inside the configured folder.
            using (Bitmap foto = new Bitmap(4, 4))
                foto.Save(pasta + "\\2024frente.jpg", ImageFormat.Jpeg);

            try
            {
                CivLocal certificado = CivLocal.GetCiv(Os, Empresa, "CIV");

                Assert.Equal("RTQ 32 - VEÍCULOS RODOVIÁRIOS", certificado.OsServicoCIV);
                Assert.Equal("PO-07", certificado.CivProcedimentos);
                Assert.Equal("PO-07, PO-01,PO-02", certificado.OsProcedimentosServico);
                Assert.Equal("CIV, CIPP", certificado.OsItemTipoServico);
                Assert.Equal("AGD-PLACA", certificado.ServicoPlacaNotaFiscalVeiculo);
                Assert.Equal("9BWZZZ377VT004251REM", certificado.CaracteristicaChassiCRLV);
                Assert.Equal("NA", certificado.CaracteristicaCombustivelCRLV);
                Assert.Equal("RUA SETE, 10 SALA 2 - CENTRO", certificado.ProprietarioEnderecoCompleto);
                Assert.Equal("(27) - 33334444", certificado.ProprietarioTelefoneCompleto);
                Assert.Equal("CARIMBO CIV", certificado.OrgaoCarimbo);
                Assert.Equal("34", certificado.OrgaoCodigoInmetro);
                Assert.Equal("SEM RESSALVAS", certificado.CivObservacao);
                // FF D8 is the JPEG start marker, showing that Foto1 was read from the saved
                // bitmap.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { certificado.Foto1[0], certificado.Foto1[1] });
                Assert.Equal(new byte[] { 8 }, certificado.Foto2);

                DataSet ds = certificado.GetDataSetRepresentation();
                Assert.Equal("TRANSPORTES ACME", ds.Tables["Laudo"].Rows[0]["ProprietarioNomeRazaosocial"]);
                Assert.Equal("frente.jpg", ds.Tables["FotosCIV"].Rows[0]["NomeArquivo"]);
            }
            finally
            {
                // This runs even when an assertion fails, so the saved image does not outlive the
                // test.
                File.Delete(pasta + "\\2024frente.jpg");
            }
        }

        [Fact]
        public void CertificadoLeOItemDoCivMesmoForaDoPrimeiroLugarDaOs()
        {
            CenarioOrdemServico();
            Guid itemCiv = Guid.NewGuid(), inspecaoCiv = Guid.NewGuid();
            // Ordem 2 places the CIV item after other items of the order; the certificate must
            // still find it.
            Inserir("SIVPP_OrdensServicoItens_View", new { Id = itemCiv, SIVPP_OrdensServicoId = Os, SIVPP_ServicosId = Guid.NewGuid(), Ordem = 2, TipoServico = "CIV",
                NomeServico = "INSPEÇÃO CIV", Situacao = (byte)1, Valor = 150m });
            Inserir("SIVPP_Inspecoes_View", new { Id = inspecaoCiv, SIVPP_OrdemServicoId = Os, SIVPP_OrdemServicoItemId = itemCiv, Situacao = "AP",
                AberturaDataHora = new DateTime(2024, 3, 11, 9, 0, 0) });
            Inserir("SIVPP_CIV_View", new { Id = Guid.NewGuid(), SIVPP_InspecaoId = inspecaoCiv, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = itemCiv,
                Principal_ContatosProprietarioId = Proprietario, NumeroCIV = "CIV-56", DataInspecao = new DateTime(2024, 3, 11), Observacao = "SEM RESSALVAS" });
            // Without ChassiRemarcado, the chassis prints unchanged.
            Inserir("SIVPP_Veiculos_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoId = Os, Chassi = "9BWZZZ377VT004251", EspecieTipoVeiculo = "CAMINHAO" });

            CivLocal certificado = CivLocal.GetCiv(Os, Empresa, "CIV");

            Assert.Equal("SEM RESSALVAS", certificado.CivObservacao);
            Assert.Equal("9BWZZZ377VT004251", certificado.CaracteristicaChassiCRLV);
        }
    }
}
