namespace SIV.Library.Servicos
{
    /// <summary>
    /// Situação do veículo ao fim da inspeção (coluna SituacaoVeiculo). Os nomes em maiúsculas são os
    /// textos mostrados nos laudos e RNC, que traduzem o código do banco por conta própria.
    /// </summary>
    public enum SituacaoVeiculoInspecao
    {
        Indefinido = 0,
        Aprovado = 1,
        Aprovada = 1,
        Reprovado = 2,
        Reprovada = 2,
        EmInspecao = 3,
        PendentePrimeiraReinspecao = 4,
        APROVADO = 10,
        CORRIGIDO = 11,
        REPROVADO = 12
    }
}
