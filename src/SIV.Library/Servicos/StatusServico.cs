namespace SIV.Library.Servicos
{
    /// <summary>
    /// Situação do serviço no SIV Win (coluna Status / ServicoStatus). Os nomes em maiúsculas são os
    /// textos mostrados nos laudos e RNC, que traduzem o código do banco por conta própria.
    /// </summary>
    public enum StatusServico
    {
        Aberto = 0,
        Fechado = 1,
        Cancelado = 2,
        Cancelada = 2,
        Reaberto = 3,
        Pendente = 4,
        Andamento = 5,
        Encerrado = 6,
        Atrasado = 7,
        Expirado = 8,
        EMABERTO = 10,
        FINALIZADO = 11,
        CANCELADO = 12,
        ABERTO = 13
    }
}
