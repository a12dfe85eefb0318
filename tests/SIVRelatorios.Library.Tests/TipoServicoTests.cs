using System;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class TipoServicoTests
    {
        [Theory]
        [InlineData("LD", EnumTipoServico.DENATRAN)]
        [InlineData("SR", EnumTipoServico.SISCSV)]
        [InlineData("LS", EnumTipoServico.SISLIT)]
        [InlineData("LG", EnumTipoServico.GERAL)]
        [InlineData("LA", EnumTipoServico.LAUDOAUDITORIA)]
        [InlineData("CD", EnumTipoServico.CERTIFICADOSDETRAN)]
        [InlineData("INMETRO", EnumTipoServico.INMETRO)]
        [InlineData("CI", EnumTipoServico.CI)]
        [InlineData("CIV", EnumTipoServico.CIV)]
        [InlineData("CIPP", EnumTipoServico.CIPP)]
        [InlineData("Descontaminacao", EnumTipoServico.DESCONTAMINACAO)]
        [InlineData("OUTROS", EnumTipoServico.OUTROS)]
        [InlineData("TODOS", EnumTipoServico.TODOS)]
        public void CodigoDoBancoEEnumSeCorrespondemNosDoisSentidos(string codigo, EnumTipoServico tipo)
        {
            Assert.Equal(tipo, TipoServico.ObterTipoServicoEnum(codigo));
            Assert.Equal(codigo, TipoServico.ObterTipoServicoString(tipo));
        }

        [Fact]
        public void CodigoDesconhecidoViraTodos()
        {
            Assert.Equal(EnumTipoServico.TODOS, TipoServico.ObterTipoServicoEnum("XX"));
        }
    }
}
