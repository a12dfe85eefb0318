namespace SIV.Library.Servicos
{
    /// <summary>
    /// Situação da inspeção no SIV Win (coluna Status / StatusInspecao): os relatórios incluem as
    /// inspeções 1 e 2, tratam 2 e 7 como não conformes e 3 como cancelada. Os nomes em maiúsculas
    /// são os textos mostrados nos laudos e RNC, que traduzem o código do banco por conta própria.
    /// </summary>
    public enum StatusInspecao
    {
        Iniciado = 0,
        Aprovado = 1,
        Finalizado = 1,
        Reprovada = 2,
        Reprovado = 2,
        AprovadoRessalva = 2,
        Selecionado = 4,
        ReprovadoAvulso = 7,
        PENDENTE = 10,
        CANCELADO = 11,
        REPROVADO = 12,
        APROVADO = 13,
        VISTORIADO = 14,
        FINALIZADO = 15
    }
}
