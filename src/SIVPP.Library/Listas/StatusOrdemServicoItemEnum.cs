namespace SIVPP.Library.Listas
{
    /// <summary>
    /// Situação de um item da ordem de serviço (coluna Situacao, tinyint).
    /// </summary>
    public enum StatusOrdemServicoItemEnum
    {
        Aberto = 0,
        Atendido = 1,
        Cancelado = 2
    }
}
