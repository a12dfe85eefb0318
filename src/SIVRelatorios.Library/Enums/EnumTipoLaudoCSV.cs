namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoLaudoCSV
    {
        LD,
        LG,
        LS,
        Todos,
    }
}
