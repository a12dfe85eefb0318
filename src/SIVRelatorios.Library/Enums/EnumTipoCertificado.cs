namespace SIVRelatorios.Library.Enums
{
    /// <summary>
    /// ND is zero, so an unset field reads as ND.
    /// </summary>
    public enum EnumTipoCertificado
    {
        ND,
        TODOS,
        CI,
        CIV,
        CIPP,
        OUTROS,
        DESCONTAMINACAO
    }
}
