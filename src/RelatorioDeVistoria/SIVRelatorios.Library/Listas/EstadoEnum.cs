/*
 * Seven state choices; five of these names are the tipoEstado strings that ItensART checks.
 */
namespace SIVRelatorios.Library.Listas
{
    public enum EstadoEnum
    {
        Alagoas,
        EspiritoSanto,
        RiodeJaneiro,
        SantaCatarina,
        SaoPaulo,
        Paraná,
        Outros
    }
}
