namespace SIVRelatorios.Library.Views.ART
{
    /// <summary>
    /// The name contains an accented letter, kept verbatim by ToString.
    /// </summary>
    public enum ART_ES_Tipos
    {
        Todos,
        SegurançaVeicular,
        CIV,
        CIPP,
        DER
    }
}
