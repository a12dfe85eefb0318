namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoRelatorioSIVPP
    {
        TODOS,
        CIV,
        CIPP,
        OUTROS,
        DESCONTAMINACAO
    }
}
