namespace SIVPP.Library.Listas
{
    /// <summary>
    /// De onde vem o número do RNC: da OS, do CIPP ou digitado (parâmetro NumeroRNCTipo: OS, CIPP, RNC).
    /// </summary>
    public enum IdentificacaoNumeroRNCEnum
    {
        OS,
        CIPP,
        RNC
    }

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
