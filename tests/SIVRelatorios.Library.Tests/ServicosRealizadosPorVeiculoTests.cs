/*
 * Tests the per-vehicle service history in two forms: by plate with optional filters, and by plate
 * plus RENAVAM. It also tests the view loaders for inspection documents and photos. SivWin
 * services appear once per service even when several inspection rows exist, numbered in service
 * order and carrying their laudo and RNC document names. SIVPP inspections join only after
 * ComIntegracaoSIVPP, and only finished ones are listed. The photo test writes a real image under
 * a temporary RelatorioSIVParametros.PastaFotos and expects it back as JPEG.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.ServicosRealizadosPorVeiculo;
using PorVeiculo = SIVRelatorios.Library.ServicosRealizadosPorVeiculo.ServicosRealizadosPorVeiculo;
using PorRenavam = SIVRelatorios.Library.ServicosRealizadosPorVeiculoRenavam.ServicosRealizadosPorVeiculoRenavam;
using SIVRelatorios.Library.Views.ServicosVeiculo;
using SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes.Laudo;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ServicosRealizadosPorVeiculoTests : TesteComBanco
    {
        /// <summary>
        /// Every SIVPP row uses this value as its OrdemServicoID, EmpresaId and InspecaoId, so the
        /// expected RNC document name can be built from it.
        /// </summary>
        private static readonly Guid OrdemServico = new Guid("6f1c2a4e-0b1d-4c1e-9a55-3a2b1c0d9e8f");

        public ServicosRealizadosPorVeiculoTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// The service number doubles as the day of the opening date ('2024-03-0n') and as the
        /// chassis suffix, so it must be a single digit from 1 to 9 for the date to be valid.
        /// </summary>
        private static void SivWin(int numero, string placa, string tipo, int status, int inspecao, int situacao, string renavam = "", string renavamSerpro = "", string csvSerpro = "", int statusInspecao = 1)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosPorVeiculo_View (ServicoNumero, AberturaDataHora, Placa, Chassi, Renavam, RenavamSerpro, TipoServico, TipoCsvNome, ServicoStatus, ValorServico, ValorBrutoServico, InspecaoId, StatusInspecao, SituacaoVeiculo, NumeroCsvSerpro) " +
                "VALUES ({0}, '2024-03-0{0}T08:00:00', '{1}', '9BW{0}', '{6}', '{7}', '{2}', 'PASSAGEIRO', {3}, 100, 120, {4}, {9}, {5}, '{8}')", numero, placa, tipo, status, inspecao, situacao, renavam, renavamSerpro, csvSerpro, statusInspecao));
        }

        /// <summary>
        /// The number sets the day as '2024-03-1n', so a single digit places it between March 10
        /// and 19; it also builds NumeroCIPP.
        /// </summary>
        private static void SivPP(int numero, string placa, string tipo, string statusServico, string statusInspecao, string equipamento = "TANQUE 1", string renavam = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosVeiculos_View (NumeroOrdemServico, OrdemServicoID, EmpresaId, AberturaDataHora, Placa, Renavam, Equipamento, TipoServico, Descricao, StatusServico, ValorServico, ValorBrutoServico, InspecaoId, StatusInspecao, Aprovado, NumeroCIPP) " +
                "VALUES ({0}, '{1}', '{1}', '2024-03-1{0}T08:00:00', '{2}', '{7}', '{6}', '{3}', '{3} TANQUE', '{4}', 80, 90, '{1}', '{5}', 1, '55{0}')", numero, OrdemServico, placa, tipo, statusServico, statusInspecao, equipamento, renavam));
        }

        [Fact]
        public void HistoricoDoVeiculoUmaLinhaPorServicoEmOrdem()
        {
            // Service 1 has two inspection rows, 5 and 6, yet only one line is expected for it;
            // service 4 belongs to another plate.
            SivWin(2, "ABC1234", "LD", 1, 7, 1, statusInspecao: 2);
            SivWin(1, "ABC1234", "LG", 1, 5, 2);
            SivWin(1, "ABC1234", "LG", 1, 6, 1);
            SivWin(3, "ABC1234", "LD", 2, 8, 0);
            SivWin(4, "OUT0001", "LD", 1, 9, 1);

            PorVeiculo todos = PorVeiculo.GetServicosRealizadosPorVeiculo("ABC1234", "", "", "", EnumTipoRelatorioSivWinSIVPP.TODOS);
            // The third argument, '2', narrows the history to service 2.
            PorVeiculo um = PorVeiculo.GetServicosRealizadosPorVeiculo("ABC1234", "", "2", "", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal("ITL SERRA", todos.NomeItl);
            Assert.Equal(new[] { "000001", "000002", "000003" }, todos.ListaItensServicosRealizadosPorVeiculo.Select(i => i.ServicoNumero));
            Assert.Equal(new[] { 1, 2, 3 }, todos.ListaItensServicosRealizadosPorVeiculo.Select(i => i.Sequencial));
            // Finalizados counts all three lines, including the cancelled service 3, while
            // NaoCancelados and Canceladas split them 2 and 1.
            Assert.Equal(3, todos.QtdServicosFinalizados);
            Assert.Equal(2, todos.QtdServicosNaoCancelados);
            Assert.Equal(1, todos.QtdCanceladas);
            // Laudo names join the padded service number and the inspection id, so service 2 with
            // inspection 7 gives CSV_000002/7.
            Assert.Equal("CSV_000002/7", todos.ListaItensServicosRealizadosPorVeiculo[1].DocumentoLaudo);
            // Only service 2, inserted with statusInspecao 2, is expected to carry an RNC
            // document.
            Assert.Equal(new[] { "", "RNC_000002/7", "" }, todos.ListaItensServicosRealizadosPorVeiculo.Select(i => i.DocumentoRNC));
            Assert.True(todos.ListaItensServicosRealizadosPorVeiculo[2].Cancelado);
            Assert.Equal(new[] { "000002" }, um.ListaItensServicosRealizadosPorVeiculo.Select(i => i.ServicoNumero));
        }

        [Fact]
        public void ComIntegracaoEntramAsInspecoesFinalizadasDoSivpp()
        {
            // SIVPP service 5 is still open (AB/AI) and is left out. Services 4 and 6 are finished
            // and appear only once integration is on.
            SivWin(1, "ABC1234", "LD", 1, 5, 1);
            SivPP(4, "ABC1234", "CIPP", "FI", "FI");
            SivPP(5, "ABC1234", "CIPP", "AB", "AI");
            SivPP(6, "ABC1234", "CIPP", "FI", "FI", equipamento: "TANQUE 2");

            PorVeiculo semIntegracao = PorVeiculo.GetServicosRealizadosPorVeiculo("ABC1234", "", "", "", EnumTipoRelatorioSivWinSIVPP.TODOS);
            ComIntegracaoSIVPP();
            PorVeiculo comIntegracao = PorVeiculo.GetServicosRealizadosPorVeiculo("ABC1234", "", "", "", EnumTipoRelatorioSivWinSIVPP.TODOS);
            // The fourth argument is matched against the SIVPP Equipamento column.
            PorVeiculo equipamento = PorVeiculo.GetServicosRealizadosPorVeiculo("ABC1234", "", "", "TANQUE 2", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Single(semIntegracao.ListaItensServicosRealizadosPorVeiculo);
            Assert.Equal(new[] { "000001", "000004", "000006" }, comIntegracao.ListaItensServicosRealizadosPorVeiculo.Select(i => i.ServicoNumero));
            // Four are expected although only three lines are listed, so this count does not come
            // from the listed lines alone.
            Assert.Equal(4, comIntegracao.QtdServicosNaoCancelados);
            ItensServicosRealizadosPorVeiculo cipp = comIntegracao.ListaItensServicosRealizadosPorVeiculo[1];
            // A SIVPP line reports project 'cipp' and maps FI to Finalizada. Its RNC name is built
            // from the padded number and the shared Guid.
            Assert.Equal("cipp", cipp.Projeto);
            Assert.Equal("Finalizada", cipp.ServicoStatus);
            Assert.Equal("RNC_000004/" + OrdemServico, cipp.DocumentoRNC);
            Assert.Equal(new[] { "000006" }, equipamento.ListaItensServicosRealizadosPorVeiculo.Select(i => i.ServicoNumero));
        }

        [Fact]
        public void PorRenavamAceitaORenavamDoSerproEFormataOCsv()
        {
            // Service 1 matches only through RenavamSerpro and 2 through Renavam; 3 has a
            // different RENAVAM and is excluded, and SIVPP service 4 needs integration.
            SivWin(1, "ABC1234", "SR", 1, 5, 1, renavamSerpro: "00123456789", csvSerpro: "123456789012024");
            SivWin(2, "ABC1234", "LD", 2, 6, 1, renavam: "00123456789");
            SivWin(3, "ABC1234", "LD", 1, 7, 1, renavam: "99999999999");
            SivPP(4, "ABC1234", "CIPP", "FI", "FI", renavam: "00123456789");

            PorRenavam semIntegracao = PorRenavam.GetServicosRealizadosPorVeiculoRenavam("ABC1234", "00123456789", EnumTipoRelatorioSivWinSIVPP.TODOS);
            ComIntegracaoSIVPP();
            PorRenavam comIntegracao = PorRenavam.GetServicosRealizadosPorVeiculoRenavam("ABC1234", "00123456789", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Assert.Equal(new[] { "000001", "000002" }, semIntegracao.ListaItensServicosRealizadosPorVeiculoRenavam.Select(i => i.ServicoNumero));
            Assert.Equal(1, semIntegracao.QtdCanceladas);
            // The SERPRO CSV number 123456789012024 is split into its first nine digits, the next
            // two, and the last four.
            Assert.Equal("SISCSV_123456789-01/2024", semIntegracao.ListaItensServicosRealizadosPorVeiculoRenavam[0].DocumentoLaudo);
            Assert.True(semIntegracao.ListaItensServicosRealizadosPorVeiculoRenavam[1].Cancelado);
            Assert.Equal(new[] { "000001", "000002", "000004" }, comIntegracao.ListaItensServicosRealizadosPorVeiculoRenavam.Select(i => i.ServicoNumero));
            // Sequencial is renumbered across both systems once the SIVPP line is added.
            Assert.Equal(new[] { 1, 2, 3 }, comIntegracao.ListaItensServicosRealizadosPorVeiculoRenavam.Select(i => i.Sequencial));
        }

        [Fact]
        public void LaudosERncDoSivWinAgrupadosPorServico()
        {
            // In the older view, service 1 has one inspection with situation 1 and one with
            // situation 2. Service 2 has only a situation 2 inspection, and service 3 has another
            // plate.
            Inspecao(1, "ABC1234", "LD", 5, 1);
            Inspecao(1, "ABC1234", "LD", 6, 2);
            Inspecao(2, "ABC1234", "LG", 7, 2);
            Inspecao(3, "OUT0001", "LD", 8, 1);

            ServicosPorVeiculoViewListInfo lista = ServicosPorVeiculoViewListInfo.GetServicosPorVeiculoViewListInfo("Placa = 'ABC1234'");

            Assert.Equal(new[] { 1, 2 }, lista.Select(s => s.ServicoNumero));
            // The situation 1 inspection is expected as a laudo and each situation 2 inspection as
            // an RNC; this view leaves the service number unpadded.
            Assert.Equal(new[] { "CSV_1/5" }, lista[0].ListaLaudo.Select(l => l.Documento));
            Assert.Single(lista[0].ListaRNC);
            Assert.Empty(lista[1].ListaLaudo);
            Assert.Single(lista[1].ListaRNC);
        }

        /// <summary>
        /// StatusInspecao is fixed at 3 and ServicoStatus at 1 for every row.
        /// </summary>
        private static void Inspecao(int numero, string placa, string tipo, int inspecao, int situacao)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSivWinViewServicosPorVeiculo (ServicoNumero, AberturaDataHora, Placa, TipoServico, ServicoStatus, ValorServico, InspecaoId, StatusInspecao, SituacaoVeiculo) " +
                "VALUES ({0}, '2024-03-01T08:00:00', '{1}', '{2}', 1, 100, {3}, 3, {4})", numero, placa, tipo, inspecao, situacao));
        }

        [Fact]
        public void FotosDaInspecaoLidasDoArquivoComoJpeg()
        {
            // A unique temporary folder keeps this image apart from other runs. PastaFotos is
            // static, so the folder applies to every later read.
            Guid inspecao = Guid.NewGuid();
            string pasta = Path.Combine(Path.GetTempPath(), "fotos-" + Guid.NewGuid().ToString("N"));
            RelatorioSIVParametros.PastaFotos = pasta;
            using (Bitmap imagem = new Bitmap(4, 3))
            {
                imagem.SetPixel(0, 0, Color.Red);
                imagem.Save(pasta + "\\2024\\frente.png", ImageFormat.Png);
            }
            // FRE points at the saved file and TRA at a missing one. LAT is marked as corrected,
            // and the last row belongs to another inspection.
            Foto(inspecao, "FRE", "2024\\", "frente.png", 0);
            Foto(inspecao, "TRA", "2024\\", "falta.png", 0);
            Foto(inspecao, "LAT", "2024\\", "frente.png", 1);
            Foto(Guid.NewGuid(), "FRE", "2024\\", "frente.png", 0);

            try
            {
                FotoViewListInfo fotos;
                Assert.True(FotoViewListInfo.TryGetByInspecaoId(inspecao, out fotos).Sucesso);

                // Only FRE and TRA are expected back, so corrected photos are excluded along with
                // other inspections.
                Assert.Equal(new[] { "FRE", "TRA" }, fotos.Select(f => f.LocalizacaoCodigo).OrderBy(c => c));
                byte[] jpeg = fotos.First(f => f.LocalizacaoCodigo == "FRE").Imagem;
                // A JPEG stream begins with FF D8, which shows the PNG was re-encoded; the decoded
                // size stays 4 by 3.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
                using (Bitmap lida = new Bitmap(new MemoryStream(jpeg)))
                    Assert.Equal(new Size(4, 3), lida.Size);
                // A missing file leaves Imagem null but keeps the row.
                Assert.Null(fotos.First(f => f.LocalizacaoCodigo == "TRA").Imagem);
                // The count reads raw rows, so it includes the corrected LAT photo.
                Assert.Equal(3, FotoViewListInfo.GetCount(string.Format("SIVPP_InspecaoId = '{0}'", inspecao)));
            }
            finally
            {
                // Deletes the image even when an assertion fails.
                File.Delete(pasta + "\\2024\\frente.png");
            }
        }

        private static void Foto(Guid inspecao, string localizacao, string subPasta, string arquivo, int corrigida)
        {
            Executar(string.Format(
                "INSERT INTO SIVPP_Fotos_View (Id, SIVPP_InspecaoId, LocalizacaoCodigo, IncluidoDataHora, Corrigida, Enviada, SubPasta, NomeArquivo) " +
                "VALUES ('{0}', '{1}', '{2}', '2024-03-01T08:00:00', {3}, 0, '{4}', '{5}')", Guid.NewGuid(), inspecao, localizacao, corrigida, subPasta, arquivo));
        }
    }
}
