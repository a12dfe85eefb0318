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

-- == Fechamento de caixa por forma de pagamento e por contato ==

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorFormaPagamento_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Situacao tinyint NOT NULL,
    AberturaDataHora datetime NOT NULL,
    LancamentoData datetime NULL,
    LancamentoSequencia int NULL,
    LancamentoExcluido bit NULL,
    FormaPagamento nvarchar(50) NULL,
    ValorRecebimento decimal(18,2) NULL,
    ValorDinheiroRecebimento decimal(18,2) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Indicacao nvarchar(255) NULL,
    OrdemServicoEmitidoUsuarioNome nvarchar(100) NULL,
    OrdemServicoEmitidoUsuarioLogin nvarchar(50) NULL,
    Contratante nvarchar(255) NULL,
    PortariaInmetro nvarchar(50) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(50) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NotaFiscalNumero int NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorFormaPagamento_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    LancamentoData datetime NULL,
    LancamentoSequencia int NULL,
    LancamentoExcluido bit NULL,
    FormaPagamento nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    MarcaModelo nvarchar(100) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Indicacao nvarchar(255) NULL,
    OrdemServicoEmitidoUsuarioNome nvarchar(100) NULL,
    Contratante nvarchar(255) NULL,
    Descricao nvarchar(100) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NotaFiscalNumero int NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorContratante_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Situacao tinyint NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    PortariaInmetro nvarchar(50) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(50) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorProprietario_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Situacao tinyint NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    PortariaInmetro nvarchar(50) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(50) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorCondutor_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Situacao tinyint NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    PortariaInmetro nvarchar(50) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(50) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorIndicacao_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Situacao tinyint NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    PortariaInmetro nvarchar(50) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(50) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorContratante_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    Referencia nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    Descricao nvarchar(100) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorProprietario_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    Referencia nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    Descricao nvarchar(100) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorCondutor_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    Referencia nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    Descricao nvarchar(100) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorIndicacao_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    FormaPagamento nvarchar(50) NULL,
    Referencia nvarchar(50) NULL,
    ValorServico decimal(18,2) NULL,
    ValorBrutoRecebimento decimal(18,2) NULL,
    ValorLiquidoRecebimento decimal(18,2) NULL,
    LancamentoExcluido bit NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    ContatoNome nvarchar(255) NULL,
    Descricao nvarchar(100) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO
