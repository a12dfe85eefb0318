/*
 * Tests the per-contact service report. It looks up one CPF/CNPJ in the owner, hiring party or
 * driver columns of the SivWin and SIVPP contact views within the Inicio–Fim period. Each
 * constructor fixes the unit name, and the report is expected to return it as the company data.
 * Outcomes come back through an out Mensagem, so a read error is reported there, with null lists,
 * instead of as an exception.
 */
using System;
using System.Linq;
using OtimizaCoreSF;
using SIVRelatorios.Library.ServicosPorContato;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ServicoPorContatoTests : TesteComBanco
    {
        public ServicoPorContatoTests()
        {
            ComUnidadeOrganizacional("ITL SERRA");
        }

        /// <summary>
        /// Contact names are built from the CPF as 'DONO x', 'CLIENTE x' and 'MOTORISTA x', so
        /// assertions can tell which column matched.
        /// </summary>
        private static void SivWin(int numero, string data, string tipo, int status, string proprietario, string contratante = "", string condutor = "")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosPorContato_View (ServicoNumero, AberturaDataHora, TipoServico, Status, ValorServico, ValorBrutoServico, TipoCsvNome, TipoLaudoNome, PlacaSerpro, Chassi, " +
                "ProprietarioCpfCnpj, ProprietarioRazaoSocial, ContratanteCpfCnpj, ContratanteRazaoSocial, CondutorCpfCnpj, CondutorRazaoSocial) " +
                "VALUES ({0}, '{1}', '{2}', {3}, 100, 120, 'PASSAGEIRO', 'LAUDO DE ALTERACAO', 'ABC1234', '9BW', '{4}', 'DONO {4}', '{5}', 'CLIENTE {5}', '{6}', 'MOTORISTA {6}')",
                numero, data, tipo, status, proprietario, contratante, condutor));
        }

        private static void SivPP(int numero, string data, string situacao, string proprietario)
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosPorContato_View (NumeroSequencialOs, AberturaDataHora, TipoServico, Situacao, ValorLiquido, ValorBruto, Descricao, Placa, Chassi, ProprietarioCpfCnpj, ProprietarioRazaoSocial) " +
                "VALUES ({0}, '{1}', 'OUTROS', '{2}', 80, 90, 'DESCONTAMINACAO', 'XYZ9876', '9BX', '{3}', 'DONO {3}')", numero, data, situacao, proprietario));
        }

        [Fact]
        public void ServicosDoProprietarioNoPeriodoNosDoisSistemas()
        {
            // Services 1, 2 and 7 are expected. Service 3 is type LA, 4 opens in April and 5
            // belongs to another owner; service 2 opens late on March 31 and still counts.
            SivWin(1, "2024-03-01T08:00:00", "LD", 1, "11111111111");
            SivWin(2, "2024-03-31T20:00:00", "LG", 2, "11111111111");
            SivWin(3, "2024-03-05T08:00:00", "LA", 1, "11111111111");
            SivWin(4, "2024-04-01T08:00:00", "LD", 1, "11111111111");
            SivWin(5, "2024-03-05T08:00:00", "LD", 1, "22222222222");
            SivPP(7, "2024-03-10T08:00:00", "CA", "11111111111");

            Mensagem mensagem;
            // No ComIntegracaoSIVPP call is made, yet SIVPP service 7 is expected in the result.
            ServicoPorContato relatorio = ServicoPorContato.Get("11111111111", "Proprietario", Inicio, Fim, true, true, out mensagem);

            Assert.True(mensagem.Sucesso);
            Assert.Equal("ITL SERRA", relatorio.DadosEmpresa.NomeRazaoSocial);
            Assert.Equal(3, relatorio.QuantidadeServicos);
            Assert.Equal("DONO 11111111111", relatorio.NomeRazaoSocialContato);
            Assert.Equal(new[] { 1, 2, 7 }, relatorio.ServicoList.Select(s => s.ServicoNumero));
            Assert.Equal(new[] { 1, 2, 3 }, relatorio.ServicoList.Select(s => s.Sequencial));
            // Both SivWin rows store the same names. The LD row shows TipoCsvNome, the LG row
            // TipoLaudoNome, and the SIVPP row its Descricao.
            Assert.Equal(new[] { "PASSAGEIRO", "LAUDO DE ALTERACAO", "DESCONTAMINACAO" }, relatorio.ServicoList.Select(s => s.DescricaoServico));
            // Status 1 maps to Concluida, while SivWin status 2 and SIVPP situation CA both map to
            // Cancelada.
            Assert.Equal(new[] { "Concluida", "Cancelada", "Cancelada" }, relatorio.ServicoList.Select(s => s.Status));
        }

        [Theory]
        [InlineData("Contratante", "CLIENTE 33333333333")]
        [InlineData("Condutor", "MOTORISTA 33333333333")]
        public void CadaTipoDeContatoProcuraNaSuaColuna(string tipoContato, string nome)
        {
            // The same CPF appears once as hiring party and once as driver, so each theory case
            // must match exactly one row and take the name from its own column.
            SivWin(1, "2024-03-02T08:00:00", "LD", 1, "11111111111", contratante: "33333333333");
            SivWin(2, "2024-03-03T08:00:00", "LD", 1, "11111111111", condutor: "33333333333");

            Mensagem mensagem;
            ServicoPorContato relatorio = ServicoPorContato.Get("33333333333", tipoContato, Inicio, Fim, true, false, out mensagem);

            Assert.Equal(1, relatorio.QuantidadeServicos);
            Assert.Equal(nome, relatorio.NomeRazaoSocialContato);
        }

        [Fact]
        public void CpfDesconhecidoVoltaVazioComSuaMensagem()
        {
            SivWin(1, "2024-03-02T08:00:00", "LD", 1, "11111111111");

            Mensagem mensagem;
            // An unknown CPF still counts as success. The list is empty, the count is zero, the
            // searched CPF is echoed back, and the name is an empty string, not null.
            ServicoPorContato relatorio = ServicoPorContato.Get("99999999999", "Proprietario", Inicio, Fim, true, true, out mensagem);

            Assert.True(mensagem.Sucesso);
            Assert.Empty(relatorio.ServicoList);
            Assert.Equal(0, relatorio.QuantidadeServicos);
            Assert.Equal("99999999999", relatorio.CpfCnpjContato);
            Assert.Equal(string.Empty, relatorio.NomeRazaoSocialContato);
        }

        [Fact]
        public void FalhaNaLeituraVoltaNaMensagem()
        {
            // Points the static connection at an unreachable port with a one-second timeout, so
            // the read fails quickly.
            Database.Connection = "Data Source=localhost,1;Connect Timeout=1;User ID=x;Password=x";

            Mensagem mensagem;
            ServicoPorContato relatorio = ServicoPorContato.Get("11111111111", "Proprietario", Inicio, Fim, true, true, out mensagem);

            Assert.False(mensagem.Sucesso);
            Assert.Null(relatorio.ServicoList);
            Assert.Null(relatorio.DadosEmpresa);
        }
    }
}
