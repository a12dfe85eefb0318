/*
 * Five contact kinds; Listas has a separate enum of this name.
 */
namespace SIVRelatorios.Library.Enums
{
    public enum EnumTipoContato
    {
        Condutor, Contratante, Proprietario, Indicacao, NA
    }
}
