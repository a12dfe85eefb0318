/*
 * Exercises the list and count loaders of three service views: the current SivWin view, an older
 * SivWin view and the SIVPP view. Rows are inserted and then read back through static methods that
 * take a filter. The expected values show how blank display columns fall back to other columns and
 * how an overdue service is labelled.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Views.Servicos;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ServicoListasTests : TesteComBanco
    {
        /// <summary>
        /// Inserts one row into the named view. The subGrupo number fills both TipoLaudoId and
        /// SubGrupoId and names SubGrupoDescricao 'SUBGRUPO n', so the same helper serves both
        /// SivWin views.
        /// </summary>
        private static void SivWin(string view, int id, int numero, int status, int subGrupo, string tipoCsv, string tipoLaudo, string portaria)
        {
            Executar(string.Format(
                "INSERT INTO {0} (Id, ServicoNumero, AberturaDataHora, TipoServico, Status, TipoLaudoId, SubGrupoId, TipoCsvNome, TipoLaudoNome, SubGrupoDescricao, Portaria) " +
                "VALUES ({1}, {2}, '2024-03-01T08:00:00', 'LG', {3}, {4}, {4}, '{5}', '{6}', 'SUBGRUPO {4}', '{7}')", view, id, numero, status, subGrupo, tipoCsv, tipoLaudo, portaria));
        }

        [Fact]
        public void ServicosDoSivWinPorSubgrupoNumeroIdEContagem()
        {
            SivWin("RelatoriosSiv_SivWin_Servicos_View", 1, 100, 1, 5, "", "LAUDO DE ALTERACAO", "");
            SivWin("RelatoriosSiv_SivWin_Servicos_View", 2, 101, 2, 5, "PASSAGEIRO", "", "PORTARIA 1");
            SivWin("RelatoriosSiv_SivWin_Servicos_View", 3, 102, 1, 6, "CARGA", "", "PORTARIA 2");

            ServicoSivWinViewListInfo subGrupo = ServicoSivWinViewListInfo.GetServicosPorSubGrupoId(5);

            Assert.Equal(new[] { 100, 101 }, subGrupo.Select(s => s.ServicoNumero));
            // Row 100 has no TipoCsvNome, so its TipoLaudoNome is expected in its place; in the
            // same way an empty Portaria falls back to SubGrupoDescricao.
            Assert.Equal(new[] { "LAUDO DE ALTERACAO", "PASSAGEIRO" }, subGrupo.Select(s => s.TipoCsvNome));
            Assert.Equal(new[] { "SUBGRUPO 5", "PORTARIA 1" }, subGrupo.Select(s => s.Portaria));
            Assert.Equal(new[] { 3 }, ServicoSivWinViewListInfo.GetServicosPorId(3).Select(s => s.Id));
            Assert.Equal(new[] { 2 }, ServicoSivWinViewListInfo.GetServicosPorServicoNumero(101).Select(s => s.Id));
            // The count takes raw SQL filter text. Services 100 and 102 have Status 1, which gives
            // 2.
            Assert.Equal(2, ServicoSivWinViewListInfo.GetCountServicoSivWinViewListInfo("Status <> 2"));

            // A row with Status 4 and a DataLimiteRetorno already in the past is expected to read
            // as Atrasado.
            Executar("INSERT INTO RelatoriosSiv_SivWin_Servicos_View (Id, ServicoNumero, AberturaDataHora, TipoServico, Status, SubGrupoId, DataLimiteRetorno) " +
                "VALUES (4, 103, '2024-03-01T08:00:00', 'LG', 4, 7, '2024-03-02T00:00:00')");
            Assert.Equal("Atrasado", ServicoSivWinViewListInfo.GetServicosPorSubGrupoId(7)[0].StatusString);
        }

        [Fact]
        public void ServicosDaVisaoAntigaPorTipoDeLaudoEContagem()
        {
            SivWin("RelatoriosSivWinViewServicos", 1, 100, 1, 5, "", "LAUDO DE ALTERACAO", "");
            SivWin("RelatoriosSivWinViewServicos", 2, 101, 1, 6, "PASSAGEIRO", "", "");

            // The older view is filtered by TipoLaudoId passed as text, and only row 100 carries
            // 5.
            ServicoViewListInfo tipoLaudo = ServicoViewListInfo.GetServicosPorTipoLaudoId("5");

            Assert.Equal(new[] { 100 }, tipoLaudo.Select(s => s.ServicoNumero));
            Assert.Equal("LAUDO DE ALTERACAO", tipoLaudo[0].TipoCsvNome);
            // An empty filter counts every row in the view.
            Assert.Equal(2, ServicoViewListInfo.GetCountServicoViewListInfo(string.Empty));

            Executar("INSERT INTO RelatoriosSivWinViewServicos (Id, ServicoNumero, AberturaDataHora, TipoServico, Status, TipoLaudoId, DataLimiteRetorno) " +
                "VALUES (3, 102, '2024-03-01T08:00:00', 'LG', 4, 7, '2024-03-02T00:00:00')");
            Assert.Equal("Atrasado", ServicoViewListInfo.GetServicosPorTipoLaudoId("7")[0].StatusString);
        }

        [Fact]
        public void ServicosDoSivppPorFiltro()
        {
            Executar("INSERT INTO RelatoriosSiv_SIVPP_Servicos_View (ServicoNumero, AberturaDataHora, Status, TipoServico, Descricao) VALUES ('7', '2024-03-01T08:00:00', 'FI', 'CIPP', 'CIPP TANQUE')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_Servicos_View (ServicoNumero, AberturaDataHora, Status, TipoServico, CanceladoMotivo) VALUES ('8', '2024-03-02T08:00:00', 'CA', '', 'DESISTIU')");

            // The filter string is applied as given, so the CA row drops out.
            ServicoSivPPViewListInfo lista = ServicoSivPPViewListInfo.GetServicoSivPPViewListInfo("Status <> 'CA'");

            Assert.Equal(new[] { "7" }, lista.Select(s => s.NumeroOS));
        }
    }
}
