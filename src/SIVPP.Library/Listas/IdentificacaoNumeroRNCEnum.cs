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
}
