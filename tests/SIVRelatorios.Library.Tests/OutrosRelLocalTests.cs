/*
 * Integration tests for OutrosRelLocal.GetOrdemServico. It loads a service-order report for an
 * order id and company, exposes computed text fields, and builds a DataSet with one table per
 * report section. CenarioCompleto adds a CIV item and an OUTROS item next to the order's CIPP
 * item, then seeds the contacts, invoice, referral, vehicle, CIPP and CIV certificates, manual
 * photos and nonconformity rows. Each test reads the report only through its public API. The first
 * test traces values, formatting and ordering, the second adds CIPP nonconformity data, and the
 * third asks for an order id that was never inserted.
 */
using System;
using System.Data;
using System.Linq;
using SIVPP.Library.Reports;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class OutrosRelLocalTests : TesteSivpp
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so these two ids are fresh per test.
        /// _cipp ties the CIPP row to its photos, and _itemCiv ties the CIV item to its certificate
        /// and nonconformity rows.
        /// </summary>
        private readonly Guid _cipp = Guid.NewGuid();
        private readonly Guid _itemCiv = Guid.NewGuid();

        /// <summary>
        /// Extends the rows CenarioOrdemServico creates, so it must run first. Os, Empresa,
        /// ItemCipp, Proprietario and Inspetor are inherited from TesteSivpp.
        /// </summary>
        private void CenarioCompleto()
        {
            CenarioOrdemServico();
            Guid contratante = Guid.NewGuid(), condutor = Guid.NewGuid(), usuario = Guid.NewGuid(), nota = Guid.NewGuid(), indicacao = Guid.NewGuid(), servicoCiv = Guid.NewGuid();
            // The UPDATE has no WHERE clause, so the contact, user, invoice and referral ids are
            // written to every row of the order view, which links them to the scenario order.
            Executar(string.Format("UPDATE SIVPP_OrdensServico_View SET Principal_ContatosContratanteId = '{0}', Principal_ContatosCondutorId = '{1}', SIVPP_UsuariosId = '{2}', " +
                "SIVPP_NotasFiscaisId = '{3}', SIVPP_IndicacoesId = '{4}'", contratante, condutor, usuario, nota, indicacao));
            // The CIV item points at servicoCiv so the report can reach that service's procedures
            // and inspection documents. The OUTROS item below has no service id and Situacao 2.
            Inserir("SIVPP_OrdensServicoItens_View", new { Id = _itemCiv, SIVPP_OrdensServicoId = Os, SIVPP_ServicosId = servicoCiv, Ordem = 2, TipoServico = "CIV",
                NomeServico = "INSPEÇÃO CIV", Situacao = (byte)1, Inspecao = false, Valor = 150.5m, ValorDesconto = 0m, ValorLiquido = 150.5m });
            Inserir("SIVPP_OrdensServicoItens_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoId = Os, Ordem = 3, TipoServico = "OUTROS",
                NomeServico = "LAVAGEM", Situacao = (byte)2, Inspecao = true, Valor = 99m, ValorDesconto = 0m, ValorLiquido = 99m });
            Inserir("SIVPP_Servicos", new { Id = servicoCiv, Descricao = "INSPEÇÃO VEICULAR", TipoServico = "CIV", Procedimentos = "PO-02,PO-03", InstrucoesTrabalho = "IT-05" });
            Inserir("SIVPP_ServicosDocumentosInspecao", new { Id = Guid.NewGuid(), SIVPP_ServicosId = servicoCiv, Norma = "RTQ 32" });
            // Only NBR 7503 and RTQ 5 appear in the CIPP Normas below. RTQ 32 is inserted so the
            // test can show that a document outside Normas is left out.
            Inserir("SIVPP_DocumentosInspecao_View", new { Id = Guid.NewGuid(), Nome = "NBR 7503", Descricao = "FICHA DE EMERGÊNCIA" });
            Inserir("SIVPP_DocumentosInspecao_View", new { Id = Guid.NewGuid(), Nome = "RTQ 5", Descricao = "INSPEÇÃO DE TANQUES" });
            Inserir("SIVPP_DocumentosInspecao_View", new { Id = Guid.NewGuid(), Nome = "RTQ 32", Descricao = "INSPEÇÃO VEICULAR" });
            Inserir("Fiscal_ContatosDadosFiscais_View", new { Id = Proprietario, Nome_RazaoSocial = "TRANSPORTES ACME", CPF_CNPJ = "11222333000181", Ativo = true });
            Inserir("Fiscal_ContatosDadosFiscais_View", new { Id = contratante, Nome_RazaoSocial = "LOGÍSTICA BETA", CPF_CNPJ = "44555666000172", RetemISS = true });
            Inserir("Fiscal_ContatosDadosFiscais_View", new { Id = condutor, Nome_RazaoSocial = "JOSÉ MOTORISTA", CPF_CNPJ = "99988877766" });
            Inserir("Principal_Contatos", new { Id = contratante, NomeRazaoSocial = "LOGÍSTICA BETA" });
            Inserir("SIVPP_Usuarios_View", new { Id = usuario, Nome = "CARLA ATENDENTE", Cpf = "12312312300" });
            Inserir("SIVPP_NotasFiscais_View", new { Id = nota, Numero = 4567, Principal_ContatosContratanteId = contratante, ValorTotal = 420.5m });
            Inserir("SIVPP_Indicacoes_View", new { Id = indicacao, Nome_RazaoSocial = "DESPACHANTE GAMA", CPF_CNPJ = "32132132100", ComissaoPorc = 10m });
            // Placa is empty on purpose; the first test expects the placeholder AGD-PLACA in its
            // place.
            Inserir("SIVPP_Veiculos_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoId = Os, Placa = "", Chassi = "9BWZZZ377VT004251", AnoFabricacao = 2015, AnoModelo = 2016 });
            Inserir("SIVPP_CIPP", new { Id = _cipp, Principal_EmpresasLlId = Empresa, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = ItemCipp, NumeroCIPP = "0001234",
                NumeroRNC = "0012-000123", Normas = "NBR 7503/RTQ 5", DataInspecao = new DateTime(2024, 3, 10), SIVPP_ResponsaveisInspecaoInsId = Inspetor });
            // Ordem 2 is inserted before Ordem 1 so the assertions prove the report sorts photos
            // by Ordem, not by insertion order.
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIPPId = _cipp, Ordem = 2, Imagem = new byte[] { 2 } });
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIPPId = _cipp, Ordem = 1, Imagem = new byte[] { 1 } });
            Guid civ = Guid.NewGuid();
            Inserir("SIVPP_CIV_View", new { Id = civ, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = _itemCiv, NumeroCIV = "CIV-55" });
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIVId = civ, Ordem = 2, Imagem = new byte[] { 12 } });
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIVId = civ, Ordem = 1, Imagem = new byte[] { 11 } });
            // Item 1.2 is inserted before 1.1 for the same reason: the report output is expected
            // in Item order.
            Inserir("SIVPP_DadosRncCiv_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoItensId = _itemCiv, CivNumero = "CIV-55", Item = "1.2", Descricao = "PNEU GASTO" });
            Inserir("SIVPP_DadosRncCiv_View", new { Id = Guid.NewGuid(), SIVPP_OrdensServicoItensId = _itemCiv, CivNumero = "CIV-55", Item = "1.1", Descricao = "FAROL QUEIMADO" });
        }

        [Fact]
        public void OrdemDeServicoComValoresPorExtensoContatosECertificados()
        {
            CenarioCompleto();

            OutrosRelLocal os = OutrosRelLocal.GetOrdemServico(Os, Empresa, "ana");

            // The net total matches the invoice ValorTotal of 420.5. The discount is the gap 450.5
            // − 420.5 = 30, hence "trinta reais" in words a few lines below.
            Assert.Equal(450.5m, os.ValorTotal);
            Assert.Equal(420.5m, os.ValorTotalLiquido);
            Assert.Equal("quatrocentos e cinquenta reais e cinquenta centavos", os.ValorTotalExtenso);
            Assert.Equal("quatrocentos e vinte reais e cinquenta centavos", os.ValorTotalLiquidoExtenso);
            Assert.Equal("trinta reais", os.ValorTotalDescontoExtenso);
            // The service types of the three items, joined with ", " in item order.
            Assert.Equal("CIPP, CIV, OUTROS", os.OsItemTipoServico);
            Assert.True(os.OsItemCIPPSituacao);
            Assert.True(os.OsItemCIVReinspecao);
            Assert.False(os.OsItemOutrosSituacao);
            // The CIV service's "PO-02,PO-03" is split and rejoined with ", " after PO-01.
            Assert.Equal("PO-01, PO-02, PO-03", os.OsProcedimentosServico);
            // The CIPP Normas "NBR 7503/RTQ 5" is split on '/', each name is replaced by its
            // document Descricao, and the results are joined with Environment.NewLine.
            Assert.Equal("FICHA DE EMERGÊNCIA" + Environment.NewLine + "INSPEÇÃO DE TANQUES", os.OsServicoCIPP);
            // The service Descricao and its raw Procedimentos string are joined by " - ", with no
            // split and rejoin as in the line above.
            Assert.Equal("INSPEÇÃO VEICULAR - PO-02,PO-03", os.OsServicoCIVProcedimento);
            Assert.Equal("TRANSPORTES ACME", os.OsProprietarioNomeRazaoSocial);
            // The 14-digit document 44555666000172 is expected in the mask 44.555.666/0001-72,
            // followed by " - " and the contact name.
            Assert.Equal("44.555.666/0001-72 - LOGÍSTICA BETA", os.OsContratanteCpfCnpjRazaoSocial);
            Assert.Equal("JOSÉ MOTORISTA", os.OsCondutorNomeRazaoSocial);
            Assert.Equal("LOGÍSTICA BETA", os.OsNotaFiscalContratanteNome);
            Assert.Equal("CARLA ATENDENTE", os.OsAtendente);
            Assert.Equal("DESPACHANTE GAMA", os.OsIndicacaoNome_RazaoSocial);
            Assert.Equal("AGD-PLACA", os.OsVeiculoPlaca);
            // Manufacture year first, then model year: 2015/2016.
            Assert.Equal("2015/2016", os.OsVeiculoAnoModeloEFabricacao);
            Assert.Equal("0001234", os.OsCippNumeroCIPP);
            Assert.Equal(new byte[] { 1 }, os.OsCippFoto1);
            Assert.Equal(new byte[] { 2 }, os.OsCippFoto2);
            Assert.Equal("CIV-55", os.OsCivNumeroCIV);
            Assert.Equal(new byte[] { 11 }, os.OsCivFoto1);
            Assert.Equal(new byte[] { 12 }, os.OsCivFoto2);
            // Only two CIV photos exist, so the third slot stays null.
            Assert.Null(os.OsCivFoto3);
            // The first nonconformity by Item, 1.1, is used even though it was inserted second.
            Assert.Equal("FAROL QUEIMADO", os.OsDadosRncCivDescricao);

            DataSet ds = os.GetDataSetRepresentation();
            Assert.Equal("quatrocentos e cinquenta reais e cinquenta centavos", ds.Tables["OrdemServicoRel"].Rows.Cast<DataRow>().Single()["ValorTotalExtenso"]);
            // Item rows come in Ordem order; the CIPP item comes from CenarioOrdemServico.
            Assert.Equal(new[] { "INSPEÇÃO CIPP", "INSPEÇÃO CIV", "LAVAGEM" }, ds.Tables["OrdemServicoItem"].Rows.Cast<DataRow>().Select(r => (string)r["NomeServico"]));
            Assert.Equal(new[] { "1.1", "1.2" }, ds.Tables["OrdemServicoNaoConformidadeCIV"].Rows.Cast<DataRow>().Select(r => (string)r["Item"]));
            // With no CIPP RNC data, one row is expected for each document named in Normas, each
            // with Descricao "NADA CONSTA".
            Assert.Equal(new[] { "NBR 7503", "RTQ 5" }, ds.Tables["OrdemServicoNaoConformidadeCIPP"].Rows.Cast<DataRow>().Select(r => (string)r["DocumentoInspecao"]));
            Assert.All(ds.Tables["OrdemServicoNaoConformidadeCIPP"].Rows.Cast<DataRow>(), r => Assert.Equal("NADA CONSTA", r["Descricao"]));
        }

        [Fact]
        public void RncDoCippComAsNaoConformidadesRegistradas()
        {
            CenarioCompleto();
            Guid rnc = Guid.NewGuid();
            // LocalMedidasNoRelatorio true makes the report append a fixed sentence to
            // EspessuraMinimaLocalizacao after "/ ", as asserted below.
            Inserir("SIVPP_DadosRncCipp_View", new { Id = rnc, SIVPP_OrdensServicoItensId = ItemCipp, Numero = "RNC-9", CippNumero = "0001234",
                EspessuraMinimaLocalizacao = "Costado 4 mm", LocalMedidasNoRelatorio = true, InspetorNome = "JOÃO INSPETOR", InspetorCpf = "11122233344" });
            Inserir("SIVPP_DadosRncCippNaoConformidades", new { Id = Guid.NewGuid(), SIVPP_DadosRncCippId = rnc, Item = "4.1", Descricao = "SOLDA TRINCADA",
                DescricaoAdicional = "COSTADO TRASEIRO", Disposicao = "REPARAR", DocumentoInspecao = "RTQ 5" });
            Inserir("SIVPP_DadosRncCippNaoConformidades", new { Id = Guid.NewGuid(), SIVPP_DadosRncCippId = rnc, Item = "4.2", Descricao = "PLACA ILEGÍVEL",
                Disposicao = "SUBSTITUIR", DocumentoInspecao = "RTQ 5" });

            OutrosRelLocal os = OutrosRelLocal.GetOrdemServico(Os, Empresa, "ana");

            Assert.Equal("RNC-9", os.OsDadosRncCippNumero);
            // The 11-digit CPF 11122233344 is expected masked as 111.222.333-44.
            Assert.Equal("111.222.333-44", os.OsDadosRncCippInspetorCpfFormatado);
            Assert.Equal("Costado 4 mm/ As localizações das espessuras estão na grade do relatório de inspeção", os.OsDadosRncCippEspessuraMinimaLocalizacao);
            // Once RNC data exists, the CIPP nonconformity table holds the registered items 4.1
            // and 4.2, ordered by Item, instead of the per-document rows of the first test.
            DataRow[] itens = os.GetDataSetRepresentation().Tables["OrdemServicoNaoConformidadeCIPP"].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(new[] { "4.1", "4.2" }, itens.Select(r => (string)r["Item"]));
            Assert.Equal(new[] { "REPARAR", "NADA CONSTA" }, itens.Select(r => (string)r["Disposicao"]));
        }

        [Fact]
        public void OrdemInexistenteDaDocumentoVazio()
        {
            CenarioCompleto();

            OutrosRelLocal os = OutrosRelLocal.GetOrdemServico(Guid.NewGuid(), Empresa, "ana");

            Assert.Equal(0m, os.ValorTotal);
            Assert.Equal(string.Empty, os.OsNumero);
            Assert.Equal("ITL VITÓRIA", os.OsEmpresaRazaoSocial);
            Assert.Equal(0, os.GetDataSetRepresentation().Tables["OrdemServicoItem"].Rows.Count);
        }
    }
}
