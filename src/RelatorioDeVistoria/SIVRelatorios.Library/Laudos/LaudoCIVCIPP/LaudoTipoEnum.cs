/*
 * Three laudo kinds, CIV, CIPP and OUTROS, valued zero to two.
 */
namespace SIVRelatorios.Library.Laudos.LaudoCIVCIPP
{
    public enum LaudoTipoEnum
    {
        CIV,
        CIPP,
        OUTROS,
    }
}
