using System;
using SIVRelatorios.Library.NaoConformidades;
using SIVRelatorios.Library.Views.NaoConformidades;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class TotalizadorTests
    {
        [Fact]
        public void PercentualEhAQuantidadeSobreOTotal()
        {
            TotalizadorNaoConformidadePorInspetorChild item = TotalizadorNaoConformidadePorInspetorChild.NewTotalizadorNaoConformidadePorInspetorChild("JOÃO", 0);
            item.Quantidade = 3;

            item.SetPercentual(12);

            Assert.Equal(0.25m, item.Percentual);
        }

        [Fact]
        public void TotalZeroNaoAlteraOPercentual()
        {
            TotalizadorNaoConformidadePorInspetorChild item = TotalizadorNaoConformidadePorInspetorChild.NewTotalizadorNaoConformidadePorInspetorChild("JOÃO", 4);

            item.SetPercentual(0);

            Assert.Equal(0m, item.Percentual);
        }

        [Fact]
        public void TipoDeNaoConformidadeVaiECodigoVolta()
        {
            foreach (NaoConformidade_Tipos tipo in Enum.GetValues(typeof(NaoConformidade_Tipos)))
                Assert.Equal(tipo, NaoConformidadeListValue.GetEnum(NaoConformidadeListValue.GetCodigo(tipo)));
            Assert.Equal("DENATRAN", NaoConformidadeListValue.GetValor(NaoConformidade_Tipos.DENATRAN));
        }

        [Fact]
        public void CodigoDeNaoConformidadeDesconhecidoEhRecusado()
        {
            Assert.Throws<Exception>(() => NaoConformidadeListValue.GetEnum("XYZ"));
        }
    }
}
