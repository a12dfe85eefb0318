namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoRelatorioART
    {
        Denatran,
        LaudoGeral,
        LaudoOnline,
        SegurancaVeicular,
        DER,
        CIV,
        CIPP,
        TODOS,
        SISCSV
    }

}
