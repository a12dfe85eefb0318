namespace SIV.Library.Servicos
{
    /// <summary>
    /// Situação da inspeção no SIV Win (coluna Status / StatusInspecao). Os nomes em maiúsculas são os
    /// textos mostrados nos laudos e RNC, que traduzem o código do banco por conta própria.
    /// </summary>
    public enum StatusInspecao
    {
        Iniciado = 0,
        Finalizado = 1,
        AprovadoRessalva = 2,
        Selecionado = 3,
        Aprovado = 4,
        Reprovado = 5,
        ReprovadoAvulso = 6,
        PENDENTE = 10,
        CANCELADO = 11,
        REPROVADO = 12,
        APROVADO = 13,
        VISTORIADO = 14,
        FINALIZADO = 15
    }
}
