namespace SIVRelatorios.Library.Enums
{
    /// <summary>
    /// Implicit numbering from zero; inserting members shifts every following value.
    /// </summary>
    public enum EnumTipoRelatorioInformativoGeral
    {
        LaudoGeralSivpp,
        LaudoGeralSivwin,
        Denatran,
        LaudoOnline,
        InmetroSivpp,
        InmetroSivwin,
        Todos
    }
}
