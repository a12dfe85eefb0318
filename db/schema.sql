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
