namespace SIVRelatorios.Library.Enums
{
    /// <summary>
    /// Implicit values; inserting a member renumbers all later members.
    /// </summary>
    public enum EnumTipoServico
    {
        TODOS,
        DENATRAN,
        SISCSV,
        SISLIT,
        GERAL,
        INMETRO,
         CI,
            CIV,
            CIPP,
            DESCONTAMINACAO,
            OUTROS,
            LAUDOAUDITORIA,
            CERTIFICADOSDETRAN
    }
}
