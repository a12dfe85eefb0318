/*
 * Three contact kinds, separate from the Enums type of the same name.
 */
namespace SIVRelatorios.Library.Listas
{
    public enum EnumTipoContato
    {
        CLIENTE,
        PROPRIETÁRIO,
        CONDUTOR,
    }
}
