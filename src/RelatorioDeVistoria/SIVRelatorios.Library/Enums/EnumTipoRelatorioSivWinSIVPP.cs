namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoRelatorioSivWinSIVPP
    {
        LaudoGeral,
        Denatran,
        SISCSV,
        LaudoOnline,
        Inmetro,
        CI,
        CIV,
        CIPP,
        CVC,
        CPSV,
        Descontaminacao,
        TODOS,
        Auditoria
    }
}
