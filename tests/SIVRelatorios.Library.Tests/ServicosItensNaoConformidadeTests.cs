/*
 * Tests the non-conformity report for the Inicio–Fim period. It counts distinct non-conformities
 * per service order and the orders that have any, and exposes the same data as a DataSet. The view
 * holds one row per non-conformity item, and the raw count method reads those rows without the
 * report's filters or de-duplication. The report type selects which service types and CSV kinds
 * are included.
 */
using System;
using System.Data;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.ServicosItensNaoConformidade;
using Xunit;
using Relatorio = SIVRelatorios.Library.ServicosItensNaoConformidade.ServicosItensNaoConformidade;

namespace SIVRelatorios.Library.Tests
{
    public class ServicosItensNaoConformidadeTests : TesteComBanco
    {
        public ServicosItensNaoConformidadeTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// The defaults describe an item the report keeps: status 1, StatusInspecoes 2 and CSV type
        /// PASSAGEIRO.
        /// </summary>
        private static void Item(int os, string data, string tipo, string naoConformidade, int status = 1, int statusInspecoes = 2, string csv = "PASSAGEIRO")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosItensNaoConformidade_View (ServicoNumero, AberturaDataHora, TipoServico, Status, StatusInspecoes, TipoCsvNome, NaoConformidadeDescricao, ElementoDescricao, GrupoDescricao) " +
                "VALUES ({0}, '{1}', '{2}', {3}, {4}, '{5}', '{6}', 'ILUMINACAO', 'SINALIZACAO')", os, data, tipo, status, statusInspecoes, csv, naoConformidade));
        }

        [Fact]
        public void ContaItensEOrdensNaoConformesDoPeriodo()
        {
            // Kept: order 20 with FAROL and PNEU, 21 with FAROL twice, and 22 with FAROL; both
            // period edges, March 1 00:00 and March 31 23:59:59, count. Dropped: 23 (status 2), 24
            // (StatusInspecoes 1), 25 and 26 (outside the period) and 27 (type LA).
            Item(20, "2024-03-05T10:00:00", "LD", "FAROL");
            Item(20, "2024-03-05T10:00:00", "LD", "PNEU");
            Item(21, "2024-03-31T23:59:59", "LD", "FAROL");
            Item(21, "2024-03-31T23:59:59", "LD", "FAROL");
            Item(22, "2024-03-01T00:00:00", "LG", "FAROL");
            Item(23, "2024-03-05T10:00:00", "LD", "FAROL", status: 2);
            Item(24, "2024-03-05T10:00:00", "LD", "FAROL", statusInspecoes: 1);
            Item(25, "2024-04-01T00:00:00", "LD", "FAROL");
            Item(26, "2024-02-29T23:59:59", "LD", "FAROL");
            Item(27, "2024-03-05T10:00:00", "LA", "FAROL");

            Relatorio r = Relatorio.GetServicosItensNaoConformidades(Inicio, Fim, EnumTipoRelatorio.Todos);

            Assert.Equal("ITL SERRA", r.NomeItl);
            // Worked total: 2 for order 20, 1 for order 21 because its repeated FAROL counts once,
            // and 1 for order 22, giving 4 over 3 orders.
            Assert.Equal(4, r.TotalNaoConformidades);
            Assert.Equal(3, r.TotalOsNaoConformidade);
            // Sorted here because the totaliser's order is not asserted; numbers are padded to six
            // digits.
            Assert.Equal(new[] { "000020", "000021", "000022" }, r.TotalizadorNaoConformidade.Select(t => t.ServicoNumero).OrderBy(s => s));
            // The raw count sees all 10 inserted rows, including both duplicate rows of order 21.
            Assert.Equal(10, ServicosItensNaoConformidadeListInfo.GetCountServicoNaoConformidadeListInfo(string.Empty));
            Assert.Equal(2, ServicosItensNaoConformidadeListInfo.GetCountServicoNaoConformidadeListInfo("ServicoNumero = 21"));
        }

        /// <summary>
        /// Denatran keeps both LD orders, CI drops the ANTT one, and LaudoGeral keeps only the LG
        /// order.
        /// </summary>
        [Theory]
        [InlineData(EnumTipoRelatorio.Denatran, new[] { "000020", "000028" })]
        [InlineData(EnumTipoRelatorio.CI, new[] { "000020" })]
        [InlineData(EnumTipoRelatorio.LaudoGeral, new[] { "000022" })]
        public void TipoDeRelatorioFiltraOsServicos(EnumTipoRelatorio tipo, string[] servicos)
        {
            Item(20, "2024-03-05T10:00:00", "LD", "FAROL");
            Item(22, "2024-03-05T10:00:00", "LG", "FAROL");
            Item(28, "2024-03-05T10:00:00", "LD", "FAROL", csv: "ANTT");

            Relatorio r = Relatorio.GetServicosItensNaoConformidades(Inicio, Fim, tipo);

            Assert.Equal(servicos, r.TotalizadorNaoConformidade.Select(t => t.ServicoNumero).OrderBy(s => s));
        }

        [Fact]
        public void DataSetLevaOsTotaisEAsListas()
        {
            Item(20, "2024-03-05T10:00:00", "LD", "FAROL");
            Item(20, "2024-03-05T10:00:00", "LD", "PNEU");

            // The DataSet carries a totals table, the per-order totaliser and a ListaServicos
            // table holding the item descriptions.
            DataSet ds = Relatorio.GetServicosItensNaoConformidades(Inicio, Fim, EnumTipoRelatorio.Todos).GetDataSetRepresentation();

            Assert.Equal(2, ds.Tables["ServicosItensNaoConformidade"].Rows[0]["TotalNaoConformidades"]);
            Assert.Equal("000020", ds.Tables["TotalizadorNaoConformidade"].Rows.Cast<DataRow>().Single()["ServicoNumero"]);
            Assert.Equal(new[] { "FAROL", "PNEU" }, ds.Tables["ListaServicos"].Rows.Cast<DataRow>().Select(l => (string)l["Descricao"]).OrderBy(s => s));
        }

        [Fact]
        public void PeriodoSemLinhasDeixaOsTotaisZerados()
        {
            Item(25, "2024-04-01T00:00:00", "LD", "FAROL");

            Relatorio r = Relatorio.GetServicosItensNaoConformidades(Inicio, Fim, EnumTipoRelatorio.Todos);

            Assert.Equal(0, r.TotalNaoConformidades);
            Assert.Equal(0, r.TotalOsNaoConformidade);
            Assert.Empty(r.TotalizadorNaoConformidade);
        }
    }
}
