/*
 * Checks fixed lists built from enums: that every enum value maps to a code and each code maps
 * back to the same value. It also checks the display text GetValor returns and the initial entry
 * that Get places at position 0.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Listas;
using EnumTipoRelatorio = SIVRelatorios.Library.TipoRelatorio.EnumTipoRelatorio;
using SIVRelatorios.Library.TipoRelatorio;
using SIVRelatorios.Library.Views.ART;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class ListasFixasTests
    {
        /// <summary>
        /// Enum.GetValues returns values in ascending numeric order, so the codes must be listed in
        /// that order; the two asserts check the mapping in both directions.
        /// </summary>
        private static void CodigosEEnunsSeCorrespondem<E>(E[] tipos, string[] codigos, Func<E, string> getCodigo, Func<string, E> getEnum)
        {
            Assert.Equal(codigos, tipos.Select(getCodigo));
            Assert.Equal(tipos, codigos.Select(getEnum));
        }

        [Fact]
        public void EstadoPulaAEntradaInicial()
        {
            CodigosEEnunsSeCorrespondem(Enum.GetValues<EstadoEnum>(),
                new[] { "Alagoas", "EspiritoSanto", "RiodeJaneiro", "SantaCatarina", "SaoPaulo", "Parana", "Outros" },
                EstadoListValue.GetCodigo, EstadoListValue.GetEnum);
            // GetValor takes either the enum value (here) or its code (below) and returns the
            // accented display text.
            Assert.Equal("Espírito Santo", EstadoListValue.GetValor(EstadoEnum.EspiritoSanto));
            Assert.Equal("SELECIONE", EstadoListValue.Get("SELECIONE")[0].Value);
            Assert.Equal("Paraná", EstadoListValue.GetValor("Parana"));
        }

        [Fact]
        public void TipoRelatorioTemTodosNaEntradaInicial()
        {
            CodigosEEnunsSeCorrespondem(Enum.GetValues<EnumTipoRelatorio>(),
                new[] { "Selecione", "LD", "LG", "LS" },
                TipoRelatorioListValue.GetCodigo, TipoRelatorioListValue.GetEnum);
            Assert.Equal("Laudo SisLit", TipoRelatorioListValue.GetValor(EnumTipoRelatorio.LaudoOnline));
            Assert.Equal("TODOS", TipoRelatorioListValue.Get("TODOS")[0].Value);
        }

        [Fact]
        public void TipoServicoSegueOEnumDoRelatorio()
        {
            // Auditoria is dropped before the round trip, so its code is not checked here; the
            // remaining twelve values pair with the twelve codes.
            EnumTipoRelatorioSivWinSIVPP[] tipos = Enum.GetValues<EnumTipoRelatorioSivWinSIVPP>().Where(t => t != EnumTipoRelatorioSivWinSIVPP.Auditoria).ToArray();
            CodigosEEnunsSeCorrespondem(tipos,
                new[] { "LG", "LD", "SR", "LS", "IN", "CI", "CIV", "CIPP", "CVC", "CPSV", "DESCONTAMINACAO", "TO" },
                TipoServicoListValue.GetCodigo, TipoServicoListValue.GetEnum);
            // GetValor by code: "SR" shows as "SISCSV".
            Assert.Equal("SISCSV", TipoServicoListValue.GetValor("SR"));
            Assert.Equal("TODOS", TipoServicoListValue.GetTipoServicoListValue("TODOS")[0].Value);
        }

        [Fact]
        public void ArtESNaOrdemDoEnum()
        {
            CodigosEEnunsSeCorrespondem(Enum.GetValues<ART_ES_Tipos>(),
                new[] { "TODOS", "SegurançaVeicular", "CIV", "CIPP", "DER" },
                ART_ES_ListValue.GetCodigo, ART_ES_ListValue.GetEnum);
            Assert.Equal("SEGURANÇA VEICULAR", ART_ES_ListValue.GetValor(ART_ES_Tipos.SegurançaVeicular));
            // An unknown code throws, and Assert.Throws requires exactly Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => ART_ES_ListValue.GetEnum("XX"));
        }
    }
}
