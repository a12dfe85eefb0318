/*
 * Checks the telemarketing and mailing lists of inspections due to expire, built from rows
 * inserted into the SivWin and SIVPP view tables. Each query takes the March period, the
 * inspection kind and the contact kind. The tests expect only the latest inspection of each
 * chassis. They also expect only approved or active services, and only expiry dates inside the
 * period.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Laudos.LaudoCIVCIPP;
using SIVRelatorios.Library.Views.TeleMarketingMalaDireta;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class TeleMarketingMalaDiretaTests : TesteComBanco
    {
        /// <summary>
        /// Static, so every SIVPP row and the CIPP query in this class share one service id unless
        /// a row passes its own.
        /// </summary>
        private static readonly Guid Servico = Guid.NewGuid();

        /// <summary>
        /// Each row gets new client and owner ids, and ContatoId takes one of them by contato. That
        /// choice decides whether the row matches a "Proprietario" query. TipoCSVId 4,
        /// TipoCsvSerproId "7" and PortariaId 2 are the values the queries below filter on.
        /// </summary>
        private static void SivWin(int numero, string tipo, string chassi, string nome, string concluido, string vencimento, string contato = "Proprietario", int statusServico = 1)
        {
            Guid cliente = Guid.NewGuid(), proprietario = Guid.NewGuid();
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View (NumeroOrdemServico, TipoServico, TipoCSVId, TipoCsvSerproId, PortariaId, StatusInspecao, StatusServico, ConcluidoDataHora, InspecaoVencimentoData, ClienteId, ProprietarioId, ContatoId, NomeRazaoSocial, Chassi) " +
                "VALUES ({0}, '{1}', 4, '7', 2, 1, {2}, '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}')",
                numero, tipo, statusServico, concluido, vencimento, cliente, proprietario, contato == "Cliente" ? cliente : proprietario, nome, chassi));
        }

        /// <summary>
        /// Owner and contact get the same id, so every row can match a "Proprietario" query.
        /// Aprovado 1 and situacao "C" are the defaults that keep a row in the list.
        /// </summary>
        private static void SivPP(string numero, string chassi, string concluido, string vencimento, int aprovado = 1, string situacao = "C", Guid? servico = null)
        {
            Guid proprietario = Guid.NewGuid();
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_TelemarketingMalaDireta_View (NumeroOrdemServico, ServicoId, TipoServico, Aprovado, SituacaoOrdemServico, ConclusaoDataHora, DataVencimentoCIPP, ProprietarioId, ContatoId, NomeRazaoSocial, Chassi) " +
                "VALUES ('{0}', '{1}', 'CIPP', {2}, '{3}', '{4}', '{5}', '{6}', '{6}', 'TRANSPORTADORA', '{7}')",
                numero, servico ?? Servico, aprovado, situacao, concluido, vencimento, proprietario, chassi));
        }

        [Fact]
        public void LaudosDenatranAVencerSoAUltimaInspecaoDeCadaVeiculo()
        {
            // C1 has two inspections; only number 2, the later one, is expected.
            SivWin(1, "LD", "C1", "ANA", "2023-03-05T10:00:00", "2024-03-05T00:00:00");
            SivWin(2, "LD", "C1", "ANA", "2023-03-20T10:00:00", "2024-03-20T00:00:00");
            SivWin(3, "LD", "C2", "BRUNO", "2023-03-10T10:00:00", "2024-03-10T00:00:00");
            // Same chassis and dates as row 3, but the contact is the client, so the owner query
            // drops it.
            SivWin(4, "LD", "C2", "CLIENTE", "2023-03-10T10:00:00", "2024-03-10T00:00:00", contato: "Cliente");
            // Status 2 drops this row. Row 6 expires in April, outside the period.
            SivWin(5, "LD", "C3", "CARLA", "2023-03-11T10:00:00", "2024-03-11T00:00:00", statusServico: 2);
            SivWin(6, "LD", "C4", "DIEGO", "2023-04-11T10:00:00", "2024-04-11T00:00:00");

            TeleMarketingMalaDiretaSivWinViewList lista = TeleMarketingMalaDiretaSivWinViewList.GetPorPeriodoLaudoDenatran(Inicio, Fim, 4, 2, "Proprietario");

            // The order follows the dates, 10 March before 20 March.
            Assert.Equal(new[] { 3, 2 }, lista.Select(i => i.NumeroOrdemServico));
            Assert.Equal(new[] { "BRUNO", "ANA" }, lista.Select(i => i.NomeRazaoSocial));
        }

        [Fact]
        public void LaudosSiscsvAVencerSoAUltimaInspecaoDeCadaVeiculo()
        {
            SivWin(1, "SR", "C1", "ANA", "2023-03-05T10:00:00", "2024-03-05T00:00:00");
            SivWin(2, "SR", "C1", "ANA", "2023-03-20T10:00:00", "2024-03-20T00:00:00");

            TeleMarketingMalaDiretaSivWinViewList lista = TeleMarketingMalaDiretaSivWinViewList.GetPorPeriodoLaudoSISCSV(Inicio, Fim, "7", 2, "Proprietario");

            Assert.Equal(new[] { 2 }, lista.Select(i => i.NumeroOrdemServico));
        }

        [Fact]
        public void CippsAVencerDoServicoAprovadosEConcluidos()
        {
            SivPP("10", "C1", "2023-03-05T10:00:00", "2024-03-05T00:00:00");
            SivPP("11", "C1", "2023-03-25T10:00:00", "2024-03-25T00:00:00");
            // Rows 12 to 15 are each dropped for one reason: not approved, situation "CA", another
            // service, and expiry in May. Row 10 loses to row 11 on the same chassis.
            SivPP("12", "C2", "2023-03-06T10:00:00", "2024-03-06T00:00:00", aprovado: 0);
            SivPP("13", "C3", "2023-03-07T10:00:00", "2024-03-07T00:00:00", situacao: "CA");
            SivPP("14", "C4", "2023-03-08T10:00:00", "2024-03-08T00:00:00", servico: Guid.NewGuid());
            SivPP("15", "C5", "2023-05-08T10:00:00", "2024-05-08T00:00:00");

            TeleMarketingMalaDiretaSIVPPViewList lista = TeleMarketingMalaDiretaSIVPPViewList.GetPorPeriodoTipoServico(Inicio, Fim, LaudoTipoEnum.CIPP, Servico.ToString(), "Proprietario");

            Assert.Equal(new[] { "11" }, lista.Select(i => i.NumeroOrdemServico));
        }
    }
}
