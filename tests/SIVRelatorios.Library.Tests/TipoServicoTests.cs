using System;
using SIVRelatorios.Library.Enums;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class TipoServicoTests
    {
        /// <summary>
        /// Each pair must round-trip: code to enum and back gives the same code.
        /// </summary>
        [Theory]
        [InlineData("LD", EnumTipoServico.DENATRAN)]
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
