namespace SIVRelatorios.Library.Views.NaoConformidades
{
    public enum NaoConformidade_Tipos
    {
        TODOS,
        CIV,
        CIPP,
        DENATRAN,
        SISLIT,
        GERAL,
        INMETRO
    }
}
