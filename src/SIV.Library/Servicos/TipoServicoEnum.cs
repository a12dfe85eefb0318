namespace SIV.Library.Servicos
{
    /// <summary>
    /// Tipo do serviço do SIV Win (coluna TipoServico). Cada tipo aparece sob mais de um nome, conforme
    /// o relatório que o lê; o código do banco de cada um está em TipoServicoListValue.
    /// </summary>
    public enum TipoServicoEnum
    {
        Inspecao_SR = 0,
        Laudo = 0,
        ConsultaCsvHomologacao = 0,
        Laudo_LD = 1,
        Visual = 1,
        NotaFiscalWeb = 1,
        Laudo_LG = 2,
        LaudoGeral = 2,
        Laudo_LA = 3,
        LaudoDeAuditoria = 3,
        Laudo_LS = 4,
        ParecerTecnicoSisLit = 4,
        Laudo_SD = 5,
        CertificadoDetran = 5
    }
}
