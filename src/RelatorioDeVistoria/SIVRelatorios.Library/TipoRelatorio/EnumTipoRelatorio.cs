namespace SIVRelatorios.Library.TipoRelatorio
{
    public enum EnumTipoRelatorio
    {
        Todos, Denatran, LaudoGeral, LaudoOnline
    }
}
