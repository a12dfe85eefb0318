namespace SIVRelatorios.Library.Enums
{
    public class TipoServico
    {
        public static EnumTipoServico ObterTipoServicoEnum(string laudoTipo)
        {
            switch (laudoTipo)
            {
                case "LD":
                    return EnumTipoServico.DENATRAN;
                case "SR":
                    return EnumTipoServico.SISCSV;
                case "LS":
                    return EnumTipoServico.SISLIT;
                case "LG":
                    return EnumTipoServico.GERAL;
                case "LA":
                    return EnumTipoServico.LAUDOAUDITORIA;
                case "CD":
                    return EnumTipoServico.CERTIFICADOSDETRAN;
                case "INMETRO":
                    return EnumTipoServico.INMETRO;
                case "CI":
                    return EnumTipoServico.CI;
                case "CIV":
                    return EnumTipoServico.CIV;
                case "CIPP":
                    return EnumTipoServico.CIPP;
                case "Descontaminacao":
                    return EnumTipoServico.DESCONTAMINACAO;
                case "OUTROS":
                    return EnumTipoServico.OUTROS;
                default:
                    return EnumTipoServico.TODOS;
            }
        }

        public static string ObterTipoServicoString(EnumTipoServico laudoTipo)
        {
            switch (laudoTipo)
            {
                case EnumTipoServico.DENATRAN:
                    return "LD";
                case EnumTipoServico.SISCSV:
                    return "SR";
                case EnumTipoServico.SISLIT:
                    return "LS";
                case EnumTipoServico.GERAL:
                    return "LG";
                case EnumTipoServico.LAUDOAUDITORIA:
                    return "LA";
                case EnumTipoServico.CERTIFICADOSDETRAN:
                    return "CD";
                case EnumTipoServico.INMETRO:
                    return "INMETRO";
                case EnumTipoServico.CI:
                    return "CI";
                case EnumTipoServico.CIV:
                    return "CIV";
                case EnumTipoServico.CIPP:
                    return "CIPP";
                case EnumTipoServico.DESCONTAMINACAO:
                    return "Descontaminacao";
                case EnumTipoServico.OUTROS:
                    return "OUTROS";
                case EnumTipoServico.TODOS:
                    return "TODOS";
                // Reached only by an enum value without a case above, such as a number cast to
                // EnumTipoServico. The result is then empty text.
                default:
                    return string.Empty;
            }
        }
    }
}
