namespace SIVPP.Library.Listas
{
    /// <summary>
    /// Situação da inspeção no SIVPP (coluna InspecaoSituacao / StatusInspecao), na ordem de SituacaoInspecaoListValue.
    /// </summary>
    public enum SituacaoInspecaoEnum
    {
        AguardandoInspecao = 0,
        Aprovado = 1,
        Finalizado = 2,
        Cancelado = 3
    }
}
