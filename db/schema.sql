-- SIV reports database: the tables, views and procedures the library reads and writes.
-- A report view that only this library reads stands here as a plain table under the view's name.

-- == Parâmetros e módulos ==

CREATE TABLE Principal_DatabaseVersion (
    Modulo nvarchar(50) NOT NULL PRIMARY KEY,
    Versao nvarchar(20) NULL
)
GO

CREATE TABLE Principal_UnidadesOrganizacionais (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    NomeRazaoSocial nvarchar(255) NOT NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Cep nvarchar(9) NULL,
    Telefone1DDD nvarchar(3) NULL,
    Telefone1 nvarchar(15) NULL
)
GO

CREATE TABLE SivWin_ParametrosOperacionais (
    IdUnidadeOrganizacional uniqueidentifier NOT NULL
)
GO

-- == Top 10 ==

CREATE TABLE RelatoriosSiv_SivWin_Clientes_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    Status tinyint NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_Proprietarios_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    Status tinyint NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_Condutores_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    Status tinyint NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_Indicacoes_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    Status tinyint NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_Top10Clientes_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Status varchar(2) NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_Top10Proprietarios_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Status varchar(2) NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_Top10Condutores_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Status varchar(2) NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_Top10Indicacoes_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Status varchar(2) NOT NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL
)
GO

-- == ART ==

CREATE TABLE RelatoriosSiv_SivWin_ART_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    Portaria nvarchar(100) NULL,
    StatusServico tinyint NOT NULL,
    StatusInspecao tinyint NOT NULL,
    AberturaDataHoraServico datetime NULL,
    AberturaDataHoraInspecao datetime NULL,
    InspecaoEmissaoDataHora datetime NULL,
    InspecaoConcluidaDataHora datetime NULL,
    CsvEmitidoDataHora datetime NULL,
    CertificadoInspecaoEmitidoDataHora datetime NULL,
    NomeContratante nvarchar(255) NULL,
    CPFCNPJContratante nvarchar(18) NULL,
    LogradouroContratante nvarchar(255) NULL,
    NumeroEnderecoContratante nvarchar(20) NULL,
    ComplementoContratante nvarchar(100) NULL,
    BairroContratante nvarchar(100) NULL,
    MunicipioContratante nvarchar(100) NULL,
    UFContratante nvarchar(2) NULL,
    CEPContratante nvarchar(9) NULL,
    TelefoneDDD nvarchar(3) NULL,
    Telefone nvarchar(15) NULL,
    Placa nvarchar(8) NULL,
    Chassi nvarchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    InstaladorNome nvarchar(255) NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCI int NULL,
    Valor decimal(18, 2) NULL,
    ValorServico decimal(18, 2) NULL,
    ValorNotaFiscal decimal(18, 2) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ART_ES_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    LaudoSubGrupoDescricao nvarchar(255) NULL,
    StatusServico tinyint NOT NULL,
    AberturaDataHoraServico datetime NOT NULL,
    NomeContratante nvarchar(255) NULL,
    CPFCNPJContratante nvarchar(18) NULL,
    LogradouroContratante nvarchar(255) NULL,
    NumeroEnderecoContratante nvarchar(20) NULL,
    ComplementoContratante nvarchar(100) NULL,
    BairroContratante nvarchar(100) NULL,
    MunicipioContratante nvarchar(100) NULL,
    UFContratante nvarchar(2) NULL,
    CEPContratante nvarchar(9) NULL,
    Dimensao int NULL,
    Unidade nvarchar(20) NULL,
    ValorServico decimal(18, 2) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ART_ES_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    StatusOrdemServico varchar(2) NOT NULL,
    AberturaDataHoraServico datetime NOT NULL,
    NomeContratante nvarchar(255) NULL,
    CPFCNPJContratante nvarchar(18) NULL,
    LogradouroContratante nvarchar(255) NULL,
    NumeroEnderecoContratante nvarchar(20) NULL,
    ComplementoContratante nvarchar(100) NULL,
    BairroContratante nvarchar(100) NULL,
    MunicipioContratante nvarchar(100) NULL,
    UFContratante nvarchar(2) NULL,
    CEPContratante nvarchar(9) NULL,
    Dimensao int NULL,
    Unidade nvarchar(20) NULL,
    ValorServico decimal(18, 2) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ART_PR_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    StatusServico tinyint NOT NULL,
    StatusInspecao tinyint NOT NULL,
    AberturaDataHoraServico datetime NULL,
    InspecaoEmissaoDataHora datetime NULL,
    CertificadoEmitidoDataHora datetime NULL,
    CsvAssinadoSerpro bit NULL,
    NumeroCsvSerpro nvarchar(20) NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    Placa nvarchar(8) NULL,
    CPF_CNPJ nvarchar(18) NULL,
    NomeContratante nvarchar(255) NULL,
    LogradouroContratante nvarchar(255) NULL,
    NumeroEnderecoContratante nvarchar(20) NULL,
    BairroContratante nvarchar(100) NULL,
    MunicipioContratante nvarchar(100) NULL,
    UfContratante nvarchar(2) NULL,
    CepContratante nvarchar(9) NULL,
    TelefoneDDDContratante nvarchar(3) NULL,
    TelefoneContratante nvarchar(15) NULL,
    ValorServico decimal(18, 2) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ART_PR_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    StatusOrdemServico varchar(2) NOT NULL,
    SituacaoInspecao varchar(2) NOT NULL,
    AberturaDataHoraServico datetime NULL,
    InspecaoConclusaoDataHora datetime NULL,
    NumeroCIV nvarchar(20) NULL,
    NumeroCIPP nvarchar(20) NULL,
    NumeroEquipamento nvarchar(20) NULL,
    Placa nvarchar(8) NULL,
    CPF_CNPJ nvarchar(18) NULL,
    NomeContratante nvarchar(255) NULL,
    LogradouroContratante nvarchar(255) NULL,
    NumeroEnderecoContratante nvarchar(20) NULL,
    BairroContratante nvarchar(100) NULL,
    MunicipioContratante nvarchar(100) NULL,
    UfContratante nvarchar(2) NULL,
    CepContratante nvarchar(9) NULL,
    TelefoneDDDContratante nvarchar(3) NULL,
    TelefoneContratante nvarchar(15) NULL,
    ValorServico decimal(18, 2) NULL
)
GO
