/*
 * Maps the exact codes "OS" and "CIPP" to their enum members; any other string, including null,
 * empty or lower-case text, falls to RNC.
 */
namespace SIVPP.Library.Listas
{
    public static class IdentificacaoNumeroRNCListValue
    {
        public static IdentificacaoNumeroRNCEnum GetEnum(string codigo)
        {
            switch (codigo)
            {
                case "OS": return IdentificacaoNumeroRNCEnum.OS;
                case "CIPP": return IdentificacaoNumeroRNCEnum.CIPP;
                default: return IdentificacaoNumeroRNCEnum.RNC;
            }
        }
    }
}
