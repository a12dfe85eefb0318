using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using SIVRelatorios.Library.CertificadoInspecaoPorEngenheiro;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Laudos.LaudoSerpro;
using SIVRelatorios.Library.Laudos.LaudoSisLit;
using SIVRelatorios.Library.Laudos.LaudosCI;
using SIVRelatorios.Library.Laudos.LaudosDenatran;
using SIVRelatorios.Library.Laudos.LaudosGeral;
using SIVRelatorios.Library.Laudos.LaudosSIVPP;
using SIVRelatorios.Library.Views.InspecoesIndicacao;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ListasDeValoresTests : TesteComBanco
    {
        /// <summary>
        /// Flattens a list into "key=value" strings so one Assert.Equal checks both content and
        /// order; a list read in another order fails the comparison.
        /// </summary>
        private static IEnumerable<string> Pares<K, V>(NameValueListBase<K, V> lista)
        {
            return lista.Select(p => p.Key + "=" + p.Value);
        }

        /// <summary>
        /// Seeds four CSV types whose ids do not follow name order, so the tests that share this
        /// data can tell ordering by name from ordering by id.
        /// </summary>
        private static void TiposCsv()
        {
            Executar("INSERT INTO SivWin_TabelaTipoCsv (TipoCSVId, Nome) VALUES (1, 'PASSAGEIRO'), (2, 'ANTT'), (3, 'MERCOSUL'), (4, 'CARGA')");
        }

        [Fact]
        public void GruposDoLaudoComESemEntradaInicial()
        {
            // Rows go in with id 2 first, yet the expected result starts with id 1.
            Executar("INSERT INTO SivWin_TabelaLaudoGrupos (Id, Descricao) VALUES (2, 'VEÍCULO'), (1, 'CARGA')");

            Assert.Equal(new[] { "1=CARGA", "2=VEÍCULO" }, Pares(LaudoGrupoListValue.Get()));
            // A text passed to Get adds an entry with key 0 ahead of the table rows.
            Assert.Equal(new[] { "0=TODOS", "1=CARGA", "2=VEÍCULO" }, Pares(LaudoGrupoListValue.Get("TODOS")));
        }

        [Fact]
        public void SubGruposDeUmTipoDeLaudoOuDeTodos()
        {
            Executar("INSERT INTO SivWin_TabelaLaudoSubGrupos (Id, TipoLaudoId, Descricao) VALUES (10, 1, 'BAÚ'), (11, 2, 'CAÇAMBA'), (12, 1, 'TANQUE')");

            // The int argument filters on TipoLaudoId: rows 10 and 12 have type 1, and row 11 has
            // type 2 and is left out.
            Assert.Equal(new[] { "10=BAÚ", "12=TANQUE" }, Pares(LaudoSubGrupoListValue.Get(1)));
            Assert.Equal(new[] { "0=TODOS", "11=CAÇAMBA" }, Pares(LaudoSubGrupoListValue.Get("TODOS", 2)));
            // Without a type, every subgroup is returned after the initial entry.
            Assert.Equal(new[] { "0=TODOS", "10=BAÚ", "11=CAÇAMBA", "12=TANQUE" }, Pares(LaudoSubGrupoListValue.Get("TODOS")));
        }

        [Fact]
        public void TiposDeCsv()
        {
            TiposCsv();

            // The expected order ANTT, CARGA, MERCOSUL, PASSAGEIRO follows the names, not the ids.
            Assert.Equal(new[] { "2=ANTT", "4=CARGA", "3=MERCOSUL", "1=PASSAGEIRO" }, Pares(LaudoCSVListValue.Get()));
        }

        [Fact]
        public void TiposDeCiDeixamAnttEMercosulDeFora()
        {
            TiposCsv();

            // Ids 2 and 3 never appear; the remaining types keep name order behind the 0 entry.
            Assert.Equal(new[] { "0=TODOS", "4=CARGA", "1=PASSAGEIRO" }, Pares(LaudoCIListValue.Get("TODOS")));
        }

        [Fact]
        public void PortariasIgnoramEntradaInicialVazia()
        {
            Executar("INSERT INTO SivWin_TabelaPortarias (Id, Descricao) VALUES (7, 'PORTARIA 30'), (5, 'PORTARIA 101')");

            // An empty string adds no initial entry, unlike "TODAS" below. Ids 5 and 7 sort the
            // same way as the texts "PORTARIA 101" and "PORTARIA 30", so this does not show which
            // of the two orders the list.
            Assert.Equal(new[] { "5=PORTARIA 101", "7=PORTARIA 30" }, Pares(LaudoPortariaListValue.Get(string.Empty)));
            Assert.Equal(new[] { "0=TODAS", "5=PORTARIA 101", "7=PORTARIA 30" }, Pares(LaudoPortariaListValue.Get("TODAS")));
        }

        [Fact]
        public void ProjetosSisLit()
        {
            Executar("INSERT INTO SisLit_Projetos (NomeIdentificacaoRapida, NomeProjeto) VALUES ('REB', 'REBOQUE'), ('AMB', 'AMBULÂNCIA')");

            // Keys here are the project short names, so the initial entry gets an empty key
            // instead of 0.
            Assert.Equal(new[] { "=TODOS", "AMB=AMBULÂNCIA", "REB=REBOQUE" }, Pares(LaudoSisLitListValue.Get("TODOS")));
        }

        [Fact]
        public void TiposDeCsvSerpro()
        {
            Executar("INSERT INTO SivWin_TabelaTipoCsvSerpro (Id, Nome) VALUES ('S2', 'TRANSFORMAÇÃO'), ('S1', 'FABRICAÇÃO')");

            // No initial entry is requested, so only the two rows come back, with S1 first
            // although it was inserted second.
            Assert.Equal(new[] { "S1=FABRICAÇÃO", "S2=TRANSFORMAÇÃO" }, Pares(LaudoSerproListValue.Get()));
        }

        [Fact]
        public void ServicosDoSivppDeUmTipoOuDeTodos()
        {
            Guid tanque = Guid.NewGuid(), veiculo = Guid.NewGuid();
            // Keys are the Guids from Id, and the expected strings use Guid's default text format.
            Executar(string.Format("INSERT INTO SIVPP_Servicos (Id, TipoServico, Descricao) VALUES ('{0}', 'CIPP', 'TANQUE'), ('{1}', 'CIV', 'VEÍCULO')", tanque, veiculo));

            // The second argument filters on TipoServico, so the CIV row is left out.
            Assert.Equal(new[] { "0=TODOS", tanque + "=TANQUE" }, Pares(LaudoServicoTipoListValue.Get("TODOS", "CIPP")));
            Assert.Equal(new[] { "0=TODOS", tanque + "=TANQUE", veiculo + "=VEÍCULO" }, Pares(LaudoServicoTipoListValue.Get("TODOS")));
        }

        /// <summary>
        /// NumeroCI and NumeroOrdemServico both take numero, InspecaoStatus is always 1, and tipo
        /// defaults to "LD".
        /// </summary>
        private static void Ci(int numero, string data, string nome, string cpf, string tipo = "LD")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_CiPorEngenheiro_View (NumeroCI, NumeroOrdemServico, InspecaoConfirmadoNome, InspecaoConfirmadoCpf, InspecaoEmissaoDataHora, InspecaoStatus, ServicoTipo) " +
                "VALUES ({0}, {0}, '{2}', '{3}', '{1}', 1, '{4}')", numero, data, nome, cpf, tipo));
        }

        [Fact]
        public void EngenheirosDosCisDoPeriodoSemRepetir()
        {
            Ci(1, "2024-03-01T08:00:00", "BRUNO", "222");
            Ci(2, "2024-03-31T23:00:00", "ANA", "111");
            Ci(3, "2024-03-10T08:00:00", "BRUNO", "222");
            Ci(4, "2024-03-10T08:00:00", "-", "000");
            Ci(5, "2024-03-10T08:00:00", "", "");
            Ci(6, "2024-03-10T08:00:00", "CARLA", "333", tipo: "LA");
            Ci(7, "2024-04-01T00:00:00", "DANIEL", "444");

            CIPorEngenheiroListValue lista = CIPorEngenheiroListValue.GetCIPorEngenheiroListValue(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), EnumTipoCertificado.CI);

            Assert.Equal(new[] { "TODOS=TODOS", "222=BRUNO", "111=ANA" }, Pares(lista));
        }

        [Fact]
        public void EngenheirosDoCivEDoCippVemDeSuasVisoes()
        {
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIVPorEngenheiro_View (InspecaoConclusaoDataHora, NumeroCIV, NumeroOrdemServico, IspecaoSituacao, ResponsavelInspecaoCpf, ResponsavelInspecaoNome) " +
                "VALUES ('2024-03-05T08:00:00', '1', '1', 'FI', '111', 'ANA')");
            Executar("INSERT INTO RelatoriosSiv_SIVPP_CIPPPorEngenheiro_View (InspecaoConclusaoDataHora, NumeroCIPP, NumeroOrdemServico, IspecaoSituacao, ResponsavelInspecaoCpf, ResponsavelInspecaoNome) " +
                "VALUES ('2024-03-05T08:00:00', '1', '1', 'FI', '222', 'BRUNO')");
            DateTime inicio = new DateTime(2024, 3, 1), fim = new DateTime(2024, 3, 31);

            // CIV reads only its own view and CIPP only the other, so each list holds just the CPF
            // inserted in its view.
            Assert.Equal(new[] { "TODOS=TODOS", "111=ANA" }, Pares(CIPorEngenheiroListValue.GetCIPorEngenheiroListValue(inicio, fim, EnumTipoCertificado.CIV)));
            Assert.Equal(new[] { "TODOS=TODOS", "222=BRUNO" }, Pares(CIPorEngenheiroListValue.GetCIPorEngenheiroListValue(inicio, fim, EnumTipoCertificado.CIPP)));
        }

        /// <summary>
        /// Fixed ids shared by the indication helpers and the expected strings.
        /// </summary>
        private static readonly Guid Acme = Guid.NewGuid(), Beta = Guid.NewGuid(), Gama = Guid.NewGuid();

        /// <summary>
        /// Each row gets Status 1 and TipoCsvNome PASSAGEIRO; tipo defaults to "LD".
        /// </summary>
        private static void IndicacaoSivWin(int numero, string data, Guid id, string nome, string tipo = "LD")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SivWin_ServicosIndicacao_View (ServicoNumero, AberturaDataHora, TipoServico, Status, IndicacaoId, NomeRazaoSocial, TipoCsvNome) " +
                "VALUES ({0}, '{1}', '{4}', 1, '{2}', '{3}', 'PASSAGEIRO')", numero, data, id, nome, tipo));
        }

        /// <summary>
        /// Rows get StatusServico "FI", and tipo defaults to "CIPP".
        /// </summary>
        private static void IndicacaoSivPP(string numero, string data, Guid id, string nome, string tipo = "CIPP")
        {
            Executar(string.Format(
                "INSERT INTO RelatoriosSiv_SIVPP_ServicosIndicacao_View (NumeroOs, DataAbertura, TipoServico, StatusServico, IndicacaoId, NomeRazaoSocial) " +
                "VALUES ('{0}', '{1}', '{4}', 'FI', '{2}', '{3}')", numero, data, id, nome, tipo));
        }

        [Fact]
        public void IndicacoesDoPeriodoSemRepetir()
        {
            IndicacaoSivWin(1, "2024-03-01T08:00:00", Beta, "BETA");
            IndicacaoSivWin(2, "2024-03-31T22:00:00", Acme, "ACME");
            IndicacaoSivWin(3, "2024-03-05T08:00:00", Beta, "BETA");
            IndicacaoSivWin(4, "2024-03-05T08:00:00", Guid.Empty, "-");
            IndicacaoSivWin(5, "2024-04-01T08:00:00", Gama, "GAMA");
            IndicacaoSivPP("6", "2024-03-05T08:00:00", Gama, "GAMA");

            IndicacaoListValue lista = IndicacaoListValue.GetIndicacaoListValue(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), EnumTipoRelatorioSivWinSIVPP.TODOS);

            // Beta's two March rows give one entry, the Guid.Empty row named "-" gives none, and
            // Gama's SivWin row falls on 1 April. Gama's SIVPP row is dated in March yet is
            // absent; this test does not call ComIntegracaoSIVPP, unlike the next one. Beta comes
            // before Acme, which is not name order.
            Assert.Equal(new[] { "TODOS=TODOS", Beta + "=BETA", Acme + "=ACME" }, Pares(lista));
        }

        [Fact]
        public void IndicacoesDoSivppSoComIntegracaoENosTiposQueOTem()
        {
            ComIntegracaoSIVPP();
            IndicacaoSivWin(1, "2024-03-01T08:00:00", Acme, "ACME", tipo: "LD");
            IndicacaoSivWin(2, "2024-03-01T08:00:00", Beta, "BETA", tipo: "LG");
            IndicacaoSivPP("1", "2024-03-02T08:00:00", Acme, "BETA", tipo: "OUTROS");
            IndicacaoSivPP("2", "2024-03-02T08:00:00", Gama, "GAMA", tipo: "OUTROS");
            IndicacaoSivPP("3", "2024-03-02T08:00:00", Beta, "DELTA", tipo: "CIPP");
            DateTime inicio = new DateTime(2024, 3, 1), fim = new DateTime(2024, 3, 31);

            // LaudoGeral takes the SivWin "LG" row and the SIVPP "OUTROS" rows, but not the "LD"
            // or "CIPP" rows. The "OUTROS" row that pairs Acme's id with the name BETA adds no
            // entry of its own, so a name already listed is not repeated under another id.
            Assert.Equal(new[] { "TODOS=TODOS", Beta + "=BETA", Gama + "=GAMA" },
                Pares(IndicacaoListValue.GetIndicacaoListValue(inicio, fim, EnumTipoRelatorioSivWinSIVPP.LaudoGeral)));
            // Denatran takes only the SivWin "LD" row; none of the SIVPP rows appear for it.
            Assert.Equal(new[] { "TODOS=TODOS", Acme + "=ACME" },
                Pares(IndicacaoListValue.GetIndicacaoListValue(inicio, fim, EnumTipoRelatorioSivWinSIVPP.Denatran)));
        }
    }
}
