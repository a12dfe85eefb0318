/*
 * Turns a report-type enum value into the label shown for it. Denatran and SISCSV both come out as
 * "Portaria", so the label alone cannot tell those two apart.
 */
namespace SIVRelatorios.Library.Enums
{
    public static class TipoRelatorioSivWinSIVPP
    {
        public static string ObterTipoRelatorioString(EnumTipoRelatorioSivWinSIVPP enumTipoRelatorio)
        {
            switch (enumTipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    return "Descontaminação";
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    return "CIV";
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    return "CIPP";
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    return "CVC";
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    return "CPSV";
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    return "Portaria";
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    return "Portaria";
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    return "Laudo Geral";
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    return "Laudo SisLit";
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    return "Escopo Inmetro";
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    return "CI";
                case EnumTipoRelatorioSivWinSIVPP.Auditoria:
                    return "Auditoria";
                default:
                    return "Portaria / SubGrupo / Projeto / Laudo";
            }
        }
    }
}
