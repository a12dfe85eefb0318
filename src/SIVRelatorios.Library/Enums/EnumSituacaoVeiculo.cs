/*
 * Three situations: Aprovado, Reprovado and ND, valued zero to two.
 */
namespace SIVRelatorios.Library.Enums
{
    public enum EnumSituacaoVeiculo
    {
        Aprovado,Reprovado,ND
    }
}
