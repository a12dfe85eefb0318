/*
 * Tests for the CIPP business object and its read-only view list against the database set up by
 * the TesteSivpp base. CenarioCipp seeds product groups, the control tables for CIPP numbers,
 * films, seals and equipment numbers, and an inspection. NovoCipp then fills a valid CIPP on top
 * of that seed, so every test calls CenarioCipp first. The tests check the derived fields (norms,
 * RNC number, groups, due date), that saving consumes the used control entries, the validation
 * rules, deletion, history records, and the view's filtering and row-range queries.
 */
using System;
using System.Linq;
using Csla;
using Csla.Validation;
using OtimizaCsla;
using SIVPP.Library.CIPP;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class CIPPLocalTests : TesteSivpp
    {
        /// <summary>
        /// Minimal ISearchBase that hands a fixed SQL filter to the view list queries; with an
        /// empty string every row is returned.
        /// </summary>
        private class Filtro : ISearchBase
        {
            private readonly string _filtro;
            public Filtro(string filtro) { _filtro = filtro; }
            public string GetFilter() { return _filtro; }
        }

        /// <summary>
        /// numeroRncTipo is passed to the base scenario and decides how NumeroRNCFormatado is
        /// built, as the RNC theory shows.
        /// </summary>
        private void CenarioCipp(string numeroRncTipo = "OS")
        {
            CenarioOrdemServico(numeroRncTipo);
            // Group 2 requires a seal and group 3 decontamination. The T columns act as months per
            // equipment age band in the due-date theory. Group 2's values are the smaller in every
            // band, so it sets the due date.
            Inserir("SIVPP_GruposProdutos_View", new { Id = Guid.NewGuid(), Nome = "2", T10 = 12, T10A15 = 9, T15A20 = 6, T20 = 3, UtilizaLacre = true, ExigeDescontaminacao = false });
            Inserir("SIVPP_GruposProdutos_View", new { Id = Guid.NewGuid(), Nome = "3", T10 = 24, T10A15 = 18, T15A20 = 12, T20 = 6, UtilizaLacre = false, ExigeDescontaminacao = true });
            // Only number 1234 is available ('A') in the CIPP control. A save is expected to turn
            // it to 'U', and any other number breaks a rule.
            Inserir("SIVPP_ControleCIPP", new { Id = Guid.NewGuid(), Principal_EmpresasId = Empresa, Numero = 1234, Estado = "A" });
            // Two poses of film F1, so the test can check that only pose 1, the one the CIPP uses,
            // is consumed.
            Inserir("SIVPP_ControleFilme", new { Id = Guid.NewGuid(), Principal_EmpresasId = Empresa, Numero = "F1", Poses = 1, Estado = "A" });
            Inserir("SIVPP_ControleFilme", new { Id = Guid.NewGuid(), Principal_EmpresasId = Empresa, Numero = "F1", Poses = 2, Estado = "A" });
            Inserir("SIVPP_ControleLacre", new { Id = Guid.NewGuid(), Principal_EmpresasId = Empresa, Numero = "L1", Estado = "A" });
            Inserir("SIVPP_ControleNumeroEquipamento", new { Id = Guid.NewGuid(), Numero = "EQ-77" });
            // The inspection the new CIPP refers to, carrying CIPP number 1234 and the opening
            // time.
            Inserir("SIVPP_Inspecoes_View", new { Id = Inspecao, SIVPP_OrdemServicoId = Os, SIVPP_OrdemServicoItemId = ItemCipp, NumeroCIPP = 1234, Situacao = "AP",
                AberturaDataHora = new DateTime(2024, 3, 10, 8, 0, 0) });
        }

        /// <summary>
        /// Builds a CIPP that passes every rule on top of CenarioCipp, using the numbers the seeded
        /// controls hold.
        /// </summary>
        private CIPPLocal NovoCipp()
        {
            CIPPLocal cipp = CIPPLocal.New(Empresa, Inspecao, Os, ItemCipp, Proprietario, Equipamento, "3.0");
            cipp.SIVPP_ResponsaveisInspecaoInsId = Inspetor;
            cipp.SIVPP_ResponsaveisInspecaoRTId = Responsavel;
            cipp.NumeroCIPP = "1234";
            cipp.NumeroCIPPAnterior = "0000999";
            cipp.NumeroFilme = "F1";
            cipp.Poses = 1;
            // Group 3 gets order 1 and group 2 gets order 2; reloading returns them in that order.
            cipp.GruposList.Assign("3", 1);
            cipp.GruposList.Assign("2", 2);
            // Runs after the groups are assigned. With groups 2 and 3 present, the rules test
            // expects the seal and decontamination fields to become required, which the next three
            // assignments satisfy.
            cipp.VerificarLacreeDescontaminacao();
            cipp.NumeroLacre = "L1";
            cipp.CertificadoDescontaminacaoNumero = "CD-9";
            cipp.DescontaminadorNome = "LIMPA TANQUES";
            // The due date and the next inspection are counted from this date.
            cipp.DataInspecao = new DateTime(2024, 3, 10);
            return cipp;
        }

        [Fact]
        public void NovoCippSalvoEAlteradoGravaOsDadosCalculadosEConsomeOsControles()
        {
            CenarioCipp();

            CIPPLocal cipp = NovoCipp();
            Assert.Equal("NBR 7503/RTQ 5", cipp.Normas);
            Assert.Equal("0012-000123", cipp.NumeroRNCFormatado);
            Assert.Equal("2/3", cipp.Grupos);
            // Matches group 2's T10 value of 12 months, the smaller of the two groups' values.
            Assert.Equal(new DateTime(2025, 3, 10), cipp.DataVencimento);
            // CSLA's Save returns the saved object, so the reference is replaced before it is used
            // again.
            cipp = cipp.Save();

            // Saving consumes the controls: CIPP 1234, seal L1 and film F1 pose 1 become 'U', pose
            // 2 stays 'A', and the equipment-number control records the inspector.
            Assert.Equal("U", Consultar("SELECT Estado FROM SIVPP_ControleCIPP WHERE Numero = 1234"));
            Assert.Equal("U", Consultar("SELECT Estado FROM SIVPP_ControleLacre WHERE Numero = 'L1'"));
            Assert.Equal("U", Consultar("SELECT Estado FROM SIVPP_ControleFilme WHERE Numero = 'F1' AND Poses = 1"));
            Assert.Equal("A", Consultar("SELECT Estado FROM SIVPP_ControleFilme WHERE Numero = 'F1' AND Poses = 2"));
            Assert.Equal(Inspetor, Consultar("SELECT SIVPP_ResponsaveisInspecaoId FROM SIVPP_ControleNumeroEquipamento"));

            CIPPLocal salvo = CIPPLocal.Get(cipp.Id);
            Assert.Equal(new[] { "3", "2" }, salvo.GruposList.Select(g => g.Grupo));
            Assert.Equal("TRANSPORTES ACME", salvo.Proprietario);
            salvo.Observacao = "REVISADO";
            // Removing group 3 on the reloaded object is expected to delete its link row on save,
            // leaving only group 2.
            salvo.GruposList.Remove("3");
            salvo = salvo.Save();

            // The view is expected to expose the saved observation, RNC number and due date, plus
            // the inspector and technical responsible names and the formatted CPF.
            CIPPViewChildInfoLocal vista = CIPPViewListInfoLocal.GetByOrdemServicoId(Os).Single();
            Assert.Equal("REVISADO", vista.Observacao);
            Assert.Equal("0012-000123", vista.NumeroRNC);
            Assert.Equal(new DateTime(2025, 3, 10), vista.DataVencimento);
            Assert.Equal("JOÃO INSPETOR", vista.InspetorNome);
            Assert.Equal("MARIA ENGENHEIRA", vista.ResponsavelTecnicoNome);
            Assert.Equal("555.666.777-88", vista.ResponsavelTecnicoCPFFormatado);
            Assert.Equal(new[] { "2" }, CIPPLocal.Get(cipp.Id).GruposList.Select(g => g.Grupo));
        }

        [Fact]
        public void RegrasImpedemSalvarSemOsDadosObrigatorios()
        {
            CenarioCipp();
            // A CIPP with no inspector, technical responsible, previous number, film, seal or
            // decontamination data, and with a number (5555) absent from the control table.
            CIPPLocal cipp = CIPPLocal.New(Empresa, Inspecao, Os, ItemCipp, Proprietario, Equipamento, "3.0");
            cipp.NumeroCIPP = "5555";
            cipp.GruposList.Assign("2", 1);
            cipp.GruposList.Assign("3", 2);
            cipp.VerificarLacreeDescontaminacao();

            // The broken rules are read before any save is tried.
            string[] quebradas = cipp.BrokenRulesCollection.Select(r => r.Description).ToArray();

            Assert.Contains("O campo 'Inspetor' é obrigatório", quebradas);
            Assert.Contains("O campo 'Responsável Técnico' é obrigatório", quebradas);
            Assert.Contains("O campo 'Nº CIPP Anterior' é obrigatório", quebradas);
            Assert.Contains("Número do CIPP não existe ou já foi utilizado, favor verifique o cadastro de controle de CIPP.", quebradas);
            Assert.Contains("Número do Filme não existe ou já foi utilizado, favor verifique o cadastro de controle de Filmes fotográficos.", quebradas);
            Assert.Contains("O campo 'Nº do Lacre' é obrigatório", quebradas);
            Assert.Contains("O campo 'Nº Certificado de Descontaminação' é obrigatório", quebradas);
            Assert.Contains("O campo 'Descontaminador' é obrigatório", quebradas);
            // Save on an invalid object throws ValidationException and, as the count shows, writes
            // nothing.
            Assert.Throws<ValidationException>(() => cipp.Save());
            Assert.Equal(0, CIPPLocal.GetCount(string.Empty));
        }

        [Theory]
        [InlineData(2012, "2024-12-10")]
        [InlineData(2006, "2024-09-10")]
        [InlineData(2001, "2024-06-10")]
        public void VencimentoPelaIdadeDoEquipamentoEMenorPrazoDosGrupos(int anoConstrucao, string vencimento)
        {
            CenarioCipp();
            // Changes the equipment's construction year. Against the inspection year the ages
            // become 12, 18 and 23, which fall in the 10–15, 15–20 and over-20 bands. There group
            // 2 gives 9, 6 and 3 months, so the due dates land that many months after the
            // inspection.
            Executar(string.Format("UPDATE SIVPP_Equipamentos_View SET DataConstrucao = '{0}-01-01T00:00:00'", anoConstrucao));

            CIPPLocal cipp = NovoCipp();

            Assert.Equal(DateTime.Parse(vencimento), cipp.DataVencimento);
            // The next inspection date is expected to equal the due date.
            Assert.Equal(DateTime.Parse(vencimento), cipp.DataProximaInspecao);
        }

        [Theory]
        [InlineData("CIPP", "0012-1234")]
        [InlineData("RNC", "0012-77")]
        public void NumeroDoRncSegueOParametroDaEmpresa(string tipo, string esperado)
        {
            // 'CIPP' builds the RNC from the CIPP number (1234), and 'RNC' from the NumeroRNC set
            // below; both follow the 0012 prefix. The default 'OS' gives 0012-000123 in the first
            // test.
            CenarioCipp(tipo);

            CIPPLocal cipp = NovoCipp();
            cipp.NumeroRNC = "77";

            Assert.Equal(esperado, cipp.NumeroRNCFormatado);
        }

        [Fact]
        public void ExcluirApagaOCippEOsGruposMasNaoComFotos()
        {
            CenarioCipp();
            CIPPLocal cipp = NovoCipp().Save();
            Guid comFoto = Guid.NewGuid();
            // A second CIPP, with an empty number, that owns a photo; deleting it must be refused.
            Inserir("SIVPP_CIPP", new { Id = comFoto, Principal_EmpresasLlId = Empresa, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = ItemCipp, NumeroCIPP = "" });
            Inserir("SIVPP_FotosManual", new { Id = Guid.NewGuid(), SIVPP_CIPPId = comFoto, Ordem = 1 });

            // Delete by Id also removes the CIPP's product group rows, as the count query below
            // checks.
            CIPPLocal.Delete(cipp.Id);
            DatabaseValidationException erro = Assert.Throws<DatabaseValidationException>(() => CIPPLocal.Delete(comFoto));

            Assert.Equal("O CIPP não pode ser excluído porque possui fotos cadastradas.", erro.Message);
            // GetScalarIdFilter returns Guid.Empty when no row matches the filter.
            Assert.Equal(Guid.Empty, CIPPLocal.GetScalarIdFilter(string.Format("Id = '{0}'", cipp.Id)));
            Assert.Equal(0, Consultar(string.Format("SELECT COUNT(*) FROM SIVPP_CIPPGruposProdutosPerigosos WHERE SIVPP_CIPPId = '{0}'", cipp.Id)));
            Assert.Equal(comFoto, CIPPLocal.GetScalarIdFilter("NumeroCIPP = ''"));
            Assert.Equal(1, CIPPLocal.GetCount(string.Empty));
        }

        [Fact]
        public void GruposAlteradosEExcluidosFicamNoHistorico()
        {
            CenarioCipp();
            // Reloaded from the database so the group changes are recorded against saved values.
            CIPPLocal cipp = CIPPLocal.Get(NovoCipp().Save().Id);

            cipp.GruposList.GetBy("2").Ordem = 5;
            cipp.GruposList.Remove("3");
            cipp.Save();

            // One 'Alteração' entry for the order change (old 2, new 5) and one 'Exclusão' entry
            // for group 3. The count shows that no other field was logged as changed.
            Assert.Equal("2", Consultar("SELECT ValorAnterior FROM Principal_Historicos WHERE Operacao = 'Alteração' AND Campo = 'Ordem'"));
            Assert.Equal("5", Consultar("SELECT ValorNovo FROM Principal_Historicos WHERE Operacao = 'Alteração' AND Campo = 'Ordem'"));
            Assert.Equal("3", Consultar("SELECT ValorAnterior FROM Principal_Historicos WHERE Operacao = 'Exclusão' AND Campo = 'Grupo'"));
            Assert.Equal(1, Consultar("SELECT COUNT(*) FROM Principal_Historicos WHERE Operacao = 'Alteração'"));
        }

        [Fact]
        public void ConsultasDaVisaoPorNumeroFiltroEPagina()
        {
            CenarioCipp();
            // Five CIPPs numbered 0001–0005 whose inspection dates run backwards, 0005 being the
            // earliest, so ordering by date reverses the number order.
            for (int n = 1; n <= 5; n++)
                Inserir("SIVPP_CIPP", new { Id = Guid.NewGuid(), Principal_EmpresasLlId = Empresa, SIVPP_OrdensServicoId = Os, SIVPP_OrdensServicoItensId = ItemCipp,
                    NumeroCIPP = "000" + n, DataInspecao = new DateTime(2024, 3, 6 - n), Principal_ContatosProprietarioId = Proprietario });

            CIPPViewListInfoLocal porNumero = CIPPViewListInfoLocal.GetByCippNumero("0003");
            // The last two arguments act as the first and last row, 1-based and inclusive.
            // Filtering out 0001 leaves 0002–0005 by number, and rows 2 to 3 are 0003 and 0004.
            // TotalRowCount still reports all 4 filtered rows.
            CIPPViewListInfoLocal pagina = CIPPViewListInfoLocal.Get(new Filtro("NumeroCIPP <> '0001'"), "NumeroCIPP", 2, 3);
            // Rows 1 to 2 by ascending inspection date are 0005 and 0004.
            CIPPViewListInfoLocal primeiras = CIPPViewListInfoLocal.Get(new Filtro(string.Empty), "DataInspecao", 1, 2);

            Assert.Equal("TRANSPORTES ACME", porNumero.Single().Proprietario);
            Assert.Equal(new[] { "0003", "0004" }, pagina.Select(c => c.NumeroCIPP));
            Assert.Equal(4, pagina.TotalRowCount);
            Assert.Equal(new[] { "0005", "0004" }, primeiras.Select(c => c.NumeroCIPP));
            // NumeroCIPP is compared as text, so '> 0001' keeps the other four.
            Assert.Equal(4, CIPPViewListInfoLocal.GetCount(new Filtro("NumeroCIPP > '0001'")));
            Assert.Equal(porNumero[0].Id, CIPPViewListInfoLocal.GetId(new Filtro("NumeroCIPP = '0003'")));
            Assert.Equal(porNumero[0].Id, CIPPViewListInfoLocal.GetByOrdemServicoItemId(ItemCipp).FindBy(porNumero[0].Id).Id);
        }
    }
}
