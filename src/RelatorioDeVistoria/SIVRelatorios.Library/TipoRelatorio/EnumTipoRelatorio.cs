namespace SIVRelatorios.Library.TipoRelatorio
{
    public enum EnumTipoRelatorio
    {
        LaudoGeral, Denatran, LaudoOnline, Todos
    }
}
