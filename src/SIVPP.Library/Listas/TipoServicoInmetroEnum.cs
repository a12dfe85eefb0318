namespace SIVPP.Library.Listas
{
    /// <summary>
    /// Tipo do serviço Inmetro de um item da ordem de serviço; o nome é o texto da coluna TipoServico.
    /// </summary>
    public enum TipoServicoInmetroEnum
    {
        CIV,
        CIPP
    }
}
