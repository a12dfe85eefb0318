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

-- == Inspeções: realizadas, por portaria, por escopo, escopo Inmetro, por indicação ==

CREATE TABLE RelatoriosSiv_SivWin_InspecoesRealizadas_View (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NULL,
    DataHoraInicio datetime NOT NULL,
    DataHoraFim datetime NULL,
    Status tinyint NOT NULL,
    StatusInspecoes tinyint NOT NULL,
    SituacaoVeiculo tinyint NULL,
    TipoServico varchar(2) NOT NULL,
    PortariaInmetro nvarchar(50) NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    Placa nvarchar(10) NULL,
    Chassi nvarchar(30) NULL,
    ConfirmadoNome nvarchar(100) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Numero int NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro nvarchar(20) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_InspecoesRealizadasPorPortaria_View (
    InspecaoId int NOT NULL,
    ServicoNumero int NOT NULL,
    StatusServico tinyint NOT NULL,
    StatusInspecoes tinyint NOT NULL,
    AberturaDataHora datetime NULL,
    ConcluidoDataHora datetime NULL,
    Placa nvarchar(10) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    SituacaoVeiculo tinyint NULL,
    TipoServico varchar(2) NOT NULL,
    PortariaInmetro nvarchar(50) NULL,
    Descricao nvarchar(100) NULL,
    NumeroCI int NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro nvarchar(20) NULL
)
GO

CREATE TABLE RelatoriosSIVWinViewInspecoesPorEscopo (
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    StatusInspecao tinyint NOT NULL,
    PortariaDescricao nvarchar(100) NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    NomeProjeto nvarchar(100) NULL,
    PortariaInmetro nvarchar(50) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_InspecoesRealizadasPorEscopo_View (
    InspecaoId int NOT NULL,
    ServicoNumero int NOT NULL,
    StatusInspecoes tinyint NOT NULL,
    AberturaDataHora datetime NULL,
    ConcluidoDataHora datetime NULL,
    Placa nvarchar(10) NULL,
    SituacaoVeiculo tinyint NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    Escopo nvarchar(100) NULL,
    EscopoSerpro nvarchar(100) NULL,
    NumeroCI int NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro nvarchar(20) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_InspecoesRealizadasPorEscopo_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    AberturaDataHora datetime NULL,
    ConclusaoDataHora datetime NULL,
    Situacao nvarchar(20) NULL,
    Aprovado bit NULL,
    TipoServico nvarchar(20) NULL,
    Escopo nvarchar(100) NULL,
    NumeroCIV nvarchar(20) NULL,
    NumeroCIPP nvarchar(20) NULL,
    Placa nvarchar(10) NULL,
    NumeroEquipamento nvarchar(30) NULL,
    QuantidadeInspecoes int NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_InspecoesPorEscopoInmetro_View (
    Id uniqueidentifier NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    PortariaId int NULL,
    Portaria nvarchar(50) NULL,
    PortariaDescricao nvarchar(100) NULL,
    Descricao nvarchar(100) NULL,
    SituacaoVeiculo tinyint NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLit nvarchar(100) NULL,
    StatusCsvSerpro nvarchar(20) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_InspecoesPorPortaria_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    PortariaId int NULL,
    Portaria nvarchar(100) NULL,
    SituacaoVeiculo tinyint NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLit nvarchar(100) NULL,
    StatusCsvSerpro nvarchar(20) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_InspecoesPorPortaria_View (
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Procedimentos nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosIndicacao_View (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    IndicacaoId uniqueidentifier NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    CPF_CNPJ nvarchar(20) NULL,
    ValorServico money NULL,
    ValorServicoBruto money NULL,
    CertificadoTipo nvarchar(10) NULL,
    Placa nvarchar(10) NULL,
    PlacaSerpro nvarchar(10) NULL,
    Chassi nvarchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    PortariaId int NULL,
    PortariaNome nvarchar(100) NULL,
    SubGrupoNome nvarchar(100) NULL,
    NomeProjeto nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ServicosIndicacao_View (
    NumeroOs nvarchar(20) NOT NULL,
    DataAbertura datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    StatusServico varchar(2) NOT NULL,
    IndicacaoId uniqueidentifier NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    CPF_CNPJ nvarchar(20) NULL,
    ValorLiquidoServico money NULL,
    ValorBrutoServico money NULL,
    Placa nvarchar(10) NULL,
    Chassi nvarchar(30) NULL,
    MarcaModeloVersao nvarchar(100) NULL,
    DescricaoServico nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSivWinViewInspecoesIndicacao (
    Id int NOT NULL,
    NomeRazaoSocial nvarchar(255) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL
)
GO
