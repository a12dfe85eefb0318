/*
 * Tests for the certificate reports. Each test inserts rows straight into the SivWin or SIVPP
 * reporting views, then reads the CI, CIV or CIPP report for the inherited period. It checks which
 * numbers appear, in what order, with which state text, and the counts. The CIV reports return
 * nothing until ComIntegracaoSIVPP is called, so several tests query before and after switching it
 * on. The same pattern covers issued, cancelled, per-engineer and non-conforming certificates. The
 * non-conforming ones are read through view lists whose two GetPorPeriodo overloads filter
 * differently.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.CertificadoInspecaoPorEngenheiro;
using SIVRelatorios.Library.CertificadosInspecao;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIPP;
using SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV;
using Xunit;
using Cancelado = SIVRelatorios.Library.CertificadoInspecaoCancelado.CertificadoInspecaoCancelado;

namespace SIVRelatorios.Library.Tests
{
    using CertificadoInspecaoPorEngenheiro = SIVRelatorios.Library.CertificadoInspecaoPorEngenheiro.CertificadoInspecaoPorEngenheiro;

    public class CertificadosTests : TesteComBanco
    {
        [Fact]
        public void CertificadosCIDoPeriodoUmaVezPorNumero()
        {
            ComUnidadeOrganizacional("ITL VITÓRIA");
            // CI 500 appears twice, and 501 belongs to a cancelled service (status 2, cancelled
            // flag 1). Number 0 and type LA are expected to be left out, and 503 lies one second
            // into the following month.
            Executar("INSERT INTO RelatoriosSiv_SivWin_CI_View (NumeroOrdemServico, NumeroCI, TipoServico, InspecaoEmissaoDataHora, StatusServico, TabelaCertificadoCancelado, TabelaCertificadoCanceladoMotivo) VALUES " +
                "(10, 500, 'LD', '2024-03-05T10:00:00', 1, 0, ''), (10, 500, 'LD', '2024-03-04T10:00:00', 1, 0, ''), " +
                "(11, 501, 'LD', '2024-03-31T23:00:00', 2, 1, 'CI corrigido'), (12, 0, 'LD', '2024-03-06T10:00:00', 1, 0, ''), " +
                "(13, 502, 'LA', '2024-03-06T10:00:00', 1, 0, ''), (14, 503, 'LD', '2024-04-01T00:00:01', 1, 0, '')");

            CertificadoInspecao ci = CertificadoInspecao.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CI);

            Assert.Equal("ITL VITÓRIA", ci.NomeItl);
            // Two certificates, 500 once and 501, of which 501 counts as cancelled.
            Assert.Equal(2, ci.QuantidadeTotal);
            Assert.Equal(1, ci.QuantidadeTotalCancelados);
            Assert.Equal(new[] { "500", "501" }, ci.Itens.Select(i => i.NumeroCICIVCIPP));
            // Both keep the state text 'Aprovado' even though 501 is cancelled; the cancellation
            // shows in the motive and the type name instead.
            Assert.Equal(new[] { "Aprovado", "Aprovado" }, ci.Itens.Select(i => i.EstadoCICIVCIPP));
            // The report is expected to show 'CI substituído' rather than the motive text stored
            // in the row.
            Assert.Equal("CI substituído", ci.Itens[1].TabelaCertificadoCanceladoMotivo);
            Assert.EndsWith("SERVIÇO CANCELADO", ci.Itens[1].TipoCsvNome);
        }

        [Fact]
        public void CivECippSoComIntegracaoSIVPP()
        {
            // CIV 0001 appears twice, and 0002 is cancelled (state 'C', situation 'CA'). 0003 has
            // a null state, one row has no number, and 0004 is from the previous month.
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIV_View (NumeroCIV, NumeroOrdemServico, InspecaoConclusaoDataHora, Estado, SituacaoOrdemServico, TipoServico) VALUES " +
                "('0001', '100', '2024-03-02T10:00:00', 'U', 'FI', 'CIV'), ('0001', '100', '2024-03-02T11:00:00', 'U', 'FI', 'CIV'), " +
                "('0002', '101', '2024-03-03T10:00:00', 'C', 'CA', 'CIV'), ('0003', '102', '2024-03-04T10:00:00', NULL, 'FI', 'CIV'), " +
                "('', '103', '2024-03-04T10:00:00', 'U', 'FI', 'CIV'), ('0004', '104', '2024-02-29T10:00:00', 'U', 'FI', 'CIV')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIPP_View (NumeroCIPP, NumeroOrdemServico, InspecaoConclusaoDataHora, Estado, SituacaoOrdemServico, TipoServico, Placa, EquipamentoNumero) VALUES " +
                "('0009', '200', '2024-03-02T10:00:00', 'C', 'CA', 'CIPP', '-', 'EQ-77')");

            // Queried before ComIntegracaoSIVPP, the CIV report is empty even though the view has
            // rows.
            Assert.Empty(CertificadoInspecao.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CIV).Itens);

            ComIntegracaoSIVPP();
            CertificadoInspecao civ = CertificadoInspecao.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CIV);
            CertificadoInspecao cipp = CertificadoInspecao.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CIPP);

            Assert.Equal(3, civ.QuantidadeTotal);
            Assert.Equal(1, civ.QuantidadeTotalCancelados);
            Assert.Equal(new[] { "0001", "0002", "0003" }, civ.Itens.Select(i => i.NumeroCICIVCIPP));
            // State codes map to text: 'U' to Utilizado, 'C' to Cancelado, and a null state to
            // Reprovado.
            Assert.Equal(new[] { "Utilizado", "Cancelado", "Reprovado" }, civ.Itens.Select(i => i.EstadoCICIVCIPP));
            Assert.Equal("CIV - SERVIÇO CANCELADO", civ.Itens[1].TipoServico);
            Assert.Equal(1, cipp.QuantidadeTotalCancelados);
            // With the plate '-', the equipment number fills the plate/chassis/equipment column.
            Assert.Equal("EQ-77", cipp.Itens.Single().PlacaOuChassiOuEquipamento);
        }

        [Fact]
        public void CanceladosDoPeriodoPorTipoDeCertificado()
        {
            // CI 100 is cancelled in the period, 101 is not cancelled, 102 has type SA and 103 is
            // from the previous month, so only 100 is expected.
            Executar("INSERT INTO RelatoriosSiv_SivWin_CiCancelados_View (CINumero, EmitidoDataHora, Cancelado, CanceladoMotivo, TipoServico) VALUES " +
                "(100, '2024-03-03T10:00:00', 1, 'RASURA', 'LD'), (101, '2024-03-04T10:00:00', 0, '', 'LD'), " +
                "(102, '2024-03-05T10:00:00', 1, '', 'SA'), (103, '2024-02-28T10:00:00', 1, '', 'LD')");
            // CIV cancellations are chosen by cancellation date and state 'C'. 0005 was issued the
            // month before but cancelled in the period, 0006 has state 'U', and 0007 was cancelled
            // the month after.
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIVCancelados_View (NumeroCIV, DataEmissao, DataCancelamento, Motivo, Estado) VALUES " +
                "('0005', '2024-02-10T10:00:00', '2024-03-10T10:00:00', 'PERDIDO', 'C'), ('0006', '2024-03-01T10:00:00', '2024-03-11T10:00:00', '', 'U'), " +
                "('0007', '2024-03-01T10:00:00', '2024-04-02T10:00:00', '', 'C')");

            Cancelado ci = Cancelado.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CI);
            Cancelado semIntegracao = Cancelado.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CIV);
            // Switched on only after the first two reads, so semIntegracao shows the CIV report
            // empty without it.
            ComIntegracaoSIVPP();
            Cancelado civ = Cancelado.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CIV);

            Assert.Equal(1, ci.QuantidadeTotalCancelados);
            Assert.Equal("100", ci.Itens[0].NumeroCICIVCIPP);
            Assert.Equal("RASURA", ci.Itens[0].Motivo);
            Assert.Equal(0, semIntegracao.QuantidadeTotalCancelados);
            Assert.Equal(1, civ.QuantidadeTotalCancelados);
            Assert.Equal("0005", civ.Itens[0].NumeroCICIVCIPP);
            Assert.Equal(new DateTime(2024, 3, 10, 10, 0, 0), civ.Itens[0].DataCancelamento);
        }

        [Fact]
        public void CippCanceladosPelaDataDeCancelamento()
        {
            ComIntegracaoSIVPP();
            // 0008 was issued before the period but cancelled inside it, so it is kept; 0009, with
            // state 'A', is left out.
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIPPCancelados_View (CIPP, DataEmissao, DataCancelamento, Motivo, Estado) VALUES " +
                "('0008', '2024-02-10T10:00:00', '2024-03-31T20:00:00', 'AVARIA', 'C'), ('0009', '2024-03-01T10:00:00', '2024-03-11T10:00:00', '', 'A')");

            Cancelado cipp = Cancelado.GetCertificadoInspecao(Inicio, Fim, EnumTipoCertificado.CIPP);

            Assert.Equal(new[] { "0008" }, cipp.Itens.Select(i => i.NumeroCICIVCIPP));
            Assert.Equal("AVARIA", cipp.Itens[0].Motivo);
        }

        [Fact]
        public void CertificadosDoEngenheiroEEngenheirosDoPeriodo()
        {
            // Status 1 and type LA drop out, and CI 6 falls in the next month. So CPF 111 keeps
            // CIs 1 and 2, with statuses 4 and 0.
            Executar("INSERT INTO RelatoriosSiv_SivWin_CiPorEngenheiro_View (NumeroCI, NumeroOrdemServico, InspecaoConfirmadoCpf, InspecaoConfirmadoNome, InspecaoEmissaoDataHora, InspecaoStatus, ServicoTipo) VALUES " +
                "(1, 1, '111', 'ANA', '2024-03-10T10:00:00', 4, 'LD'), (2, 2, '111', 'ANA', '2024-03-05T10:00:00', 0, 'LD'), " +
                "(3, 3, '111', 'ANA', '2024-03-06T10:00:00', 1, 'LD'), (4, 4, '222', 'BIA', '2024-03-07T10:00:00', 4, 'LD'), " +
                "(5, 5, '111', 'ANA', '2024-03-07T10:00:00', 4, 'LA'), (6, 6, '333', 'CAIO', '2024-04-07T10:00:00', 4, 'LD')");

            CertificadoInspecaoPorEngenheiro ana = CertificadoInspecaoPorEngenheiro.Get(Inicio, Fim, "111", "ANA", EnumTipoCertificado.CI);
            CertificadoInspecaoPorEngenheiro todos = CertificadoInspecaoPorEngenheiro.Get(Inicio, Fim, "TODOS", "TODOS", EnumTipoCertificado.CI);

            // Items are ordered by emission time, so CI 2 comes before CI 1.
            Assert.Equal(new[] { "2", "1" }, ana.ListItensCertificadoInspecaoPorEngenheiro.Select(i => i.NumeroCICIVCIPP));
            // Status 0 reads as Iniciado and status 4 as Selecionado.
            Assert.Equal(new[] { "Iniciado", "Selecionado" }, ana.ListItensCertificadoInspecaoPorEngenheiro.Select(i => i.InspecaoStatus));
            Assert.Equal(new[] { "2", "4", "1" }, todos.ListItensCertificadoInspecaoPorEngenheiro.Select(i => i.NumeroCICIVCIPP));
        }

        [Fact]
        public void CivPorEngenheiroSoFinalizadosEComIntegracao()
        {
            // CIV 0001 appears twice, 0002 is not approved, 0003 has situation 'AB', and 0004
            // belongs to another engineer.
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIVPorEngenheiro_View (NumeroCIV, NumeroOrdemServico, ResponsavelInspecaoCpf, ResponsavelInspecaoNome, InspecaoConclusaoDataHora, IspecaoSituacao, IspecaoAprovado) VALUES " +
                "('0001', '10', '111', 'ANA', '2024-03-02T10:00:00', 'FI', 1), ('0001', '10', '111', 'ANA', '2024-03-02T11:00:00', 'FI', 1), " +
                "('0002', '11', '111', 'ANA', '2024-03-03T10:00:00', 'FI', 0), ('0003', '12', '111', 'ANA', '2024-03-04T10:00:00', 'AB', 1), " +
                "('0004', '13', '222', 'BIA', '2024-03-04T10:00:00', 'FI', 1)");

            Assert.Empty(CertificadoInspecaoPorEngenheiro.Get(Inicio, Fim, "111", "ANA", EnumTipoCertificado.CIV).ListItensCertificadoInspecaoPorEngenheiro);

            ComIntegracaoSIVPP();
            CertificadoInspecaoPorEngenheiro civ = CertificadoInspecaoPorEngenheiro.Get(Inicio, Fim, "111", "ANA", EnumTipoCertificado.CIV);

            Assert.Equal(new[] { "0001", "0002" }, civ.ListItensCertificadoInspecaoPorEngenheiro.Select(i => i.NumeroCICIVCIPP));
            // The approval flag gives the status text (1 Aprovada, 0 Reprovada), and only
            // situation 'FI' rows are listed.
            Assert.Equal(new[] { "Aprovada", "Reprovada" }, civ.ListItensCertificadoInspecaoPorEngenheiro.Select(i => i.InspecaoStatus));
        }

        /// <summary>
        /// Inserts one non-conforming row into the CIPP or CIV view, whose name is built from the
        /// view argument. The defaults give 'FI' for both the service and inspection situations,
        /// with a date inside the period.
        /// </summary>
        private static void NaoConforme(string view, string os, string tipo, int aprovado, string servico = "FI", string inspecao = "FI", string data = "2024-03-02T10:00:00")
        {
            Executar(string.Format("INSERT INTO RelatoriosSiv_SIVPP_{0}_NaoConforme_View (NumeroOrdemServico, AberturaDataHora, ServicoTipo, Aprovado, ServicoSituacao, InspecaoSituacao) " +
                "VALUES ('{1}', '{2}', '{3}', {4}, '{5}', '{6}')", view, os, data, tipo, aprovado, servico, inspecao));
        }

        [Theory]
        [InlineData("CIPP", "CIV")]
        [InlineData("CIV", "CIPP")]
        public void NaoConformesDoPeriodoSemOsCancelados(string tipo, string outro)
        {
            NaoConforme(tipo, "1", tipo, 0);
            NaoConforme(tipo, "2", tipo, 1);
            NaoConforme(tipo, "3", tipo, 0, servico: "CA");
            NaoConforme(tipo, "4", tipo, 0, inspecao: "CA");
            NaoConforme(tipo, "5", outro, 0);
            NaoConforme(tipo, "6", tipo, 0, data: "2024-04-02T10:00:00");
            // The end passed to the view lists is one day after the inherited end; row 6, in the
            // next month, still stays out.
            DateTime ate = Fim.AddDays(1);

            // Picks the CIPP or CIV list by the theory's type. null calls the two-argument
            // overload, and any string calls the overload that takes an extra SQL fragment.
            Func<string, string[]> porTipo = sql => tipo == "CIPP"
                ? (sql == null ? CIPPNaoConformeViewList.GetPorPeriodo(Inicio, ate) : CIPPNaoConformeViewList.GetPorPeriodo(Inicio, ate, sql)).Select(i => i.NumeroOrdemServico).ToArray()
                : (sql == null ? CIVNaoConformeViewList.GetPorPeriodo(Inicio, ate) : CIVNaoConformeViewList.GetPorPeriodo(Inicio, ate, sql)).Select(i => i.NumeroOrdemServico).ToArray();

            // The two-argument overload keeps rows of the list's own type, both approved (2) and
            // not (1). It drops the cancelled service (3), cancelled inspection (4) and
            // out-of-period (6) rows.
            Assert.Equal(new[] { "1", "2" }, porTipo(null));
            // With an empty fragment, only non-approved rows remain and the type is not filtered.
            // So the other type's row 5 appears and approved row 2 does not.
            Assert.Equal(new[] { "1", "5" }, porTipo(string.Empty));
            // The fragment is written with a leading AND, so it is expected to be appended to the
            // overload's own conditions; here it narrows the result to the other type.
            Assert.Equal(new[] { "5" }, porTipo(string.Format(" AND ServicoTipo = '{0}'", outro)));
        }
    }
}
