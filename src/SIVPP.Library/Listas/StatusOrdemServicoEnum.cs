namespace SIVPP.Library.Listas
{
    /// <summary>
    /// Situação da ordem de serviço no SIVPP (coluna SituacaoServico / StatusServico), na ordem de StatusOrdemServicoListValue.
    /// </summary>
    public enum StatusOrdemServicoEnum
    {
        Aberto = 0,
        Finalizado = 1,
        Cancelado = 2
    }
}
