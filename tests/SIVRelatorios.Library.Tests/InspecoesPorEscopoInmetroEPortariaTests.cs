using System;
using System.Linq;
using OtimizaCoreSF;
using SIVRelatorios.Library.InspecoesPorEscopoInmetro;
using SIVRelatorios.Library.InspecoesPorPortaria;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class InspecoesPorEscopoInmetroEPortariaTests : TesteComBanco
    {
        /// <summary>
        /// Gives each row a new Guid id and the fixed CSV names GNV and ONIBUS, so the tests can
        /// tell which of the two the list picks; PortariaDescricao is PORTARIA followed by the
        /// given portaria.
        /// </summary>
        private static void EscopoInmetro(string data, string tipo, int status, string portaria, string csvSerpro = "", string subGrupo = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View (Id, AberturaDataHora, TipoServico, Status, Portaria, PortariaDescricao, Descricao, TipoCsvNome, TipoCsvSerproNome, StatusCsvSerpro, SubGrupo) " +
                "VALUES ('{0}', '{1}', '{2}', {3}, '{4}', 'PORTARIA {4}', 'GNV', 'GNV', 'ONIBUS', '{5}', '{6}')", Guid.NewGuid(), data, tipo, status, portaria, csvSerpro, subGrupo));
        }

        /// <summary>
        /// Follows the same pattern for the portaria view, with the CSV names PASSAGEIRO and
        /// PASSAGEIRO SERPRO plus an optional SISLIT project.
        /// </summary>
        private static void Portaria(string data, string tipo, int status, string portaria, string csvSerpro = "", string subGrupo = "", string projeto = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_InspecoesPorPortaria_View (AberturaDataHora, TipoServico, Status, Portaria, TipoCsvNome, TipoCsvSerproNome, StatusCsvSerpro, SubGrupo, ProjetoSisLit) " +
                "VALUES ('{0}', '{1}', {2}, '{3}', 'PASSAGEIRO', 'PASSAGEIRO SERPRO', '{4}', '{5}', '{6}')", data, tipo, status, portaria, csvSerpro, subGrupo, projeto));
        }

        private static InspecaoEscopoInmetroPesquisa PesquisaEscopo(bool todos)
        {
            InspecaoEscopoInmetroPesquisa pesquisa = InspecaoEscopoInmetroPesquisa.New();
            pesquisa.AberturaDataHoraDe = "2024-03-01";
            pesquisa.AberturaDataHoraAte = "2024-03-31";
            pesquisa.TodosServicos = todos;
            return pesquisa;
        }

        [Fact]
        public void EscopoInmetroDoPeriodoPaginadoEContado()
        {
            EscopoInmetro("2024-03-02T08:00:00", "LD", 1, "01/2009");
            EscopoInmetro("2024-03-03T08:00:00", "SR", 2, "49/2010", csvSerpro: "EMITIDO");
            EscopoInmetro("2024-03-04T08:00:00", "SR", 1, "49/2010", csvSerpro: "PENDENTE");
            EscopoInmetro("2024-03-05T08:00:00", "LG", 1, "", subGrupo: "GUINCHO");
            EscopoInmetro("2024-03-05T09:00:00", "LA", 1, "01/2009");
            EscopoInmetro("2024-03-05T10:00:00", "SR", 0, "49/2010");
            EscopoInmetro("2024-04-01T08:00:00", "SR", 1, "49/2010");

            string filtro = PesquisaEscopo(false).GetFilter();
            InspecaoPorEscopoInmetroViewListInfo lista = InspecaoPorEscopoInmetroViewListInfo.Get(filtro, "AberturaDataHora");
            InspecaoPorEscopoInmetroViewListInfo pagina = InspecaoPorEscopoInmetroViewListInfo.Get(filtro, "AberturaDataHora", 2, 3);
            InspecaoPorEscopoInmetroViewListInfo todos = InspecaoPorEscopoInmetroViewListInfo.Get(PesquisaEscopo(true).GetFilter(), "AberturaDataHora");

            Assert.Equal(new[] { "PORTARIA 01/2009", "PORTARIA 49/2010", "PORTARIA 49/2010" }, lista.Select(i => i.PortariaDescricao));
            // The SR row whose Serpro CSV is PENDENTE is marked not to be included, while the
            // EMITIDO row and the LD row are.
            Assert.Equal(new[] { true, true, false }, lista.Select(i => i.IncluirItemRelatorio));
            // SR rows take the Serpro CSV name, and other types take the plain one.
            Assert.Equal(new[] { "GNV", "ONIBUS", "ONIBUS" }, lista.Select(i => i.TipoCsvNome));
            Assert.Equal("Portaria 01/2009 - GNV", lista[0].Descricao);
            // The call with 2 and 3 yields the two SR rows, while TotalRowCount still reports all
            // 3 matches.
            Assert.Equal(new[] { "SR", "SR" }, pagina.Select(i => i.TipoServicoCodigo));
            Assert.Equal(3, pagina.TotalRowCount);
            Assert.Equal(3, InspecaoPorEscopoInmetroViewListInfo.GetCount(filtro));
            Assert.Equal(4, todos.Count);
            // The LG row has no portaria, so it is described by a service-type label and its
            // subgroup.
            Assert.Equal("(LAUDO GERAL) - GUINCHO", todos[3].PortariaDescricao);
        }

        [Fact]
        public void TryGetDevolveAFalhaNaMensagem()
        {
            EscopoInmetro("2024-03-02T08:00:00", "SR", 1, "49/2010");

            // An incomplete filter makes the query fail; TryGet reports this in the Mensagem and
            // returns a null list instead of throwing.
            Mensagem falha = InspecaoPorEscopoInmetroViewListInfo.TryGet("Coluna = ", out InspecaoPorEscopoInmetroViewListInfo nada);
            Mensagem contagem = InspecaoPorEscopoInmetroViewListInfo.TryGetCount(PesquisaEscopo(false).GetFilter(), out int quantidade);

            Assert.False(falha.Sucesso);
            Assert.Null(nada);
            Assert.True(contagem.Sucesso);
            Assert.Equal(1, quantidade);
        }

        [Fact]
        public void PortariaDescritaConformeOTipoDeServico()
        {
            Portaria("2024-03-02T08:00:00", "SR", 1, "49/2010", csvSerpro: "EMITIDO");
            Portaria("2024-03-03T08:00:00", "LD", 2, "01/2009");
            // These rows have no portaria, so the CD and LS rows are expected to be described from
            // their subgroup and project.
            Portaria("2024-03-04T08:00:00", "CD", 1, "", subGrupo: "CVC");
            Portaria("2024-03-05T08:00:00", "LS", 1, "", projeto: "PROJETO 1");
            Portaria("2024-03-06T08:00:00", "LA", 1, "01/2009");
            Portaria("2024-03-07T08:00:00", "SR", 1, "50/2010", csvSerpro: "PENDENTE");

            InspecaoPortariaPesquisa pesquisa = InspecaoPortariaPesquisa.New();
            pesquisa.AberturaDataHoraDe = "2024-03-01";
            pesquisa.AberturaDataHoraAte = "2024-03-31";
            pesquisa.TodosServicos = true;
            InspecaoPorPortariaViewListInfo lista = InspecaoPorPortariaViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora");
            // The list above is already loaded; the filter is changed afterwards only for
            // GetPortaria.
            pesquisa.TodosServicos = false;
            pesquisa.TipoServico = "LD";

            // LA is left out, while the LD row with status 2 stays.
            Assert.Equal(new[] { "49/2010", "01/2009", "(CERTIFICADO - DETRAN) - CVC", "(LAUDO SISLIT) - PROJETO 1", "50/2010" }, lista.Select(i => i.Portaria));
            Assert.Equal(new[] { "PASSAGEIRO SERPRO", "PASSAGEIRO", "", "", "PASSAGEIRO SERPRO" }, lista.Select(i => i.TipoCsvNome));
            // As with the scope list, only the row whose Serpro CSV is PENDENTE is flagged false.
            Assert.Equal(new[] { true, true, true, true, false }, lista.Select(i => i.IncluirItemRelatorio));
            Assert.Equal("01/2009", InspecaoPorPortariaViewListInfo.GetPortaria(pesquisa.GetFilter()));
            Assert.Single(InspecaoPorPortariaViewListInfo.GetByPortaria("49/2010"));
        }

        [Fact]
        public void PortariasDoSivppSemFiltroDeSituacao()
        {
            // These SIVPP rows carry no status column, so only the period filters them.
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesPorPortaria_View (AberturaDataHora, TipoServico, Procedimentos) VALUES ('2024-03-02T08:00:00', 'CIV', 'RTQ 5, RTQ 7')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesPorPortaria_View (AberturaDataHora, TipoServico, Procedimentos) VALUES ('2024-03-03T08:00:00', 'CIPP', 'RTQ 32')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_InspecoesPorPortaria_View (AberturaDataHora, TipoServico, Procedimentos) VALUES ('2024-04-02T08:00:00', 'CIV', 'RTQ 6')");

            InspecaoPortariaPesquisa pesquisa = InspecaoPortariaPesquisa.New();
            pesquisa.IsSivPP = true;
            pesquisa.AberturaDataHoraDe = "2024-03-01";
            pesquisa.AberturaDataHoraAte = "2024-03-31";
            InspecaoPorPortariaSivPPViewListInfo periodo = InspecaoPorPortariaSivPPViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora");
            // Narrowing to CIV leaves the one CIV row of March.
            pesquisa.TipoServico = "CIV";

            Assert.Equal(new[] { "RTQ 5, RTQ 7", "RTQ 32" }, periodo.Select(i => i.Procedimento));
            Assert.Equal("RTQ 5, RTQ 7", InspecaoPorPortariaSivPPViewListInfo.GetProcedimentos(pesquisa.GetFilter()));
            Assert.Equal(1, InspecaoPorPortariaSivPPViewListInfo.GetCount(pesquisa.GetFilter()));
            // The list returned for RTQ 32 holds an item that can be found by that same text.
            Assert.Equal("RTQ 32", InspecaoPorPortariaSivPPViewListInfo.GetByProcedimentos("RTQ 32").FindBy("RTQ 32").Procedimento);
        }
    }
}
