namespace SIVPP.Library.Controle
{
    /// <summary>
    /// Estado de um número controlado (CIPP, CIV, lacre, filme), na ordem de StatusControleListValue.
    /// </summary>
    public enum StatusControleEnum
    {
        ND,
        Aberto,
        Utilizado,
        Cancelado,
        Aprovado
    }
}
