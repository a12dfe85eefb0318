namespace SIV.Library.Inspecoes
{
    /// <summary>
    /// Situação da inspeção na coluna StatusInspecoes das visões de inspeções realizadas.
    /// </summary>
    public enum InspecaoStatusListValue
    {
        Aprovada = 1,
        Reprovada = 2
    }
}
