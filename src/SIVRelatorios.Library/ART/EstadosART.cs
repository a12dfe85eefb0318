/*
 * Five state codes, valued zero to four in the order declared.
 */
namespace SIVRelatorios.Library.ART
{
    public enum EstadosART
    {
        RJ,
        SC,
        AL,
        SP,
        ES
    }
}
