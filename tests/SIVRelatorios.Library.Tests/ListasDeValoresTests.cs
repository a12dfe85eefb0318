using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using SIVRelatorios.Library.Laudos.LaudoSerpro;
using SIVRelatorios.Library.Laudos.LaudoSisLit;
using SIVRelatorios.Library.Laudos.LaudosCI;
using SIVRelatorios.Library.Laudos.LaudosDenatran;
using SIVRelatorios.Library.Laudos.LaudosGeral;
using SIVRelatorios.Library.Laudos.LaudosSIVPP;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ListasDeValoresTests : TesteComBanco
    {
        private static IEnumerable<string> Pares<K, V>(NameValueListBase<K, V> lista)
        {
            return lista.Select(p => p.Key + "=" + p.Value);
        }

        private static void TiposCsv()
        {
            Executar("INSERT INTO SivWin_TabelaTipoCsv (TipoCSVId, Nome) VALUES (1, 'PASSAGEIRO'), (2, 'ANTT'), (3, 'MERCOSUL'), (4, 'CARGA')");
        }

        [Fact]
        public void GruposDoLaudoComESemEntradaInicial()
        {
            Executar("INSERT INTO SivWin_TabelaLaudoGrupos (Id, Descricao) VALUES (2, 'VEÍCULO'), (1, 'CARGA')");

            Assert.Equal(new[] { "1=CARGA", "2=VEÍCULO" }, Pares(LaudoGrupoListValue.Get()));
            Assert.Equal(new[] { "0=TODOS", "1=CARGA", "2=VEÍCULO" }, Pares(LaudoGrupoListValue.Get("TODOS")));
        }

        [Fact]
        public void SubGruposDeUmTipoDeLaudoOuDeTodos()
        {
            Executar("INSERT INTO SivWin_TabelaLaudoSubGrupos (Id, TipoLaudoId, Descricao) VALUES (10, 1, 'BAÚ'), (11, 2, 'CAÇAMBA'), (12, 1, 'TANQUE')");

            Assert.Equal(new[] { "10=BAÚ", "12=TANQUE" }, Pares(LaudoSubGrupoListValue.Get(1)));
            Assert.Equal(new[] { "0=TODOS", "11=CAÇAMBA" }, Pares(LaudoSubGrupoListValue.Get("TODOS", 2)));
            Assert.Equal(new[] { "0=TODOS", "10=BAÚ", "11=CAÇAMBA", "12=TANQUE" }, Pares(LaudoSubGrupoListValue.Get("TODOS")));
        }

        [Fact]
        public void TiposDeCsv()
        {
            TiposCsv();

            Assert.Equal(new[] { "2=ANTT", "4=CARGA", "3=MERCOSUL", "1=PASSAGEIRO" }, Pares(LaudoCSVListValue.Get()));
        }

        [Fact]
        public void TiposDeCiDeixamAnttEMercosulDeFora()
        {
            TiposCsv();

            Assert.Equal(new[] { "0=TODOS", "4=CARGA", "1=PASSAGEIRO" }, Pares(LaudoCIListValue.Get("TODOS")));
        }

        [Fact]
        public void PortariasIgnoramEntradaInicialVazia()
        {
            Executar("INSERT INTO SivWin_TabelaPortarias (Id, Descricao) VALUES (7, 'PORTARIA 30'), (5, 'PORTARIA 101')");

            Assert.Equal(new[] { "5=PORTARIA 101", "7=PORTARIA 30" }, Pares(LaudoPortariaListValue.Get(string.Empty)));
            Assert.Equal(new[] { "0=TODAS", "5=PORTARIA 101", "7=PORTARIA 30" }, Pares(LaudoPortariaListValue.Get("TODAS")));
        }

        [Fact]
        public void ProjetosSisLit()
        {
            Executar("INSERT INTO SisLit_Projetos (NomeIdentificacaoRapida, NomeProjeto) VALUES ('REB', 'REBOQUE'), ('AMB', 'AMBULÂNCIA')");

            Assert.Equal(new[] { "=TODOS", "AMB=AMBULÂNCIA", "REB=REBOQUE" }, Pares(LaudoSisLitListValue.Get("TODOS")));
        }

        [Fact]
        public void TiposDeCsvSerpro()
        {
            Executar("INSERT INTO SivWin_TabelaTipoCsvSerpro (Id, Nome) VALUES ('S2', 'TRANSFORMAÇÃO'), ('S1', 'FABRICAÇÃO')");

            Assert.Equal(new[] { "S1=FABRICAÇÃO", "S2=TRANSFORMAÇÃO" }, Pares(LaudoSerproListValue.Get()));
        }

        [Fact]
        public void ServicosDoSivppDeUmTipoOuDeTodos()
        {
            Guid tanque = Guid.NewGuid(), veiculo = Guid.NewGuid();
            Executar(string.Format("INSERT INTO SIVPP_Servicos (Id, TipoServico, Descricao) VALUES ('{0}', 'CIPP', 'TANQUE'), ('{1}', 'CIV', 'VEÍCULO')", tanque, veiculo));

            Assert.Equal(new[] { "0=TODOS", tanque + "=TANQUE" }, Pares(LaudoServicoTipoListValue.Get("TODOS", "CIPP")));
            Assert.Equal(new[] { "0=TODOS", tanque + "=TANQUE", veiculo + "=VEÍCULO" }, Pares(LaudoServicoTipoListValue.Get("TODOS")));
        }
    }
}
