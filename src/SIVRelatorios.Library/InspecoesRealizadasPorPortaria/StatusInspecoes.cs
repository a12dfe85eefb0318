namespace SIVRelatorios.Library.InspecoesRealizadasPorPortaria
{
    /// <summary>
    /// Situação da inspeção na coluna StatusInspecoes de RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View.
    /// </summary>
    public enum StatusInspecoes
    {
        Cancelado = 3
    }
}
