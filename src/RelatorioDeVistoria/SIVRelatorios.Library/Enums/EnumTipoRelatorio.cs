namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoRelatorio
    {
        LaudoGeral,
        Denatran,
        SISCSV,
        LaudoOnline,
        Inmetro,
        CI,
        CVC,
        CPSV,
        Todos
    }
}
