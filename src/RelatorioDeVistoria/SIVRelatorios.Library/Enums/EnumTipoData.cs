/*
 * Two date kinds: Emissao (value zero) and Vencimento (value one).
 */
namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoData
    {
        Emissao,
        Vencimento
    }
}
