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

-- == Certificados, selos, cancelamentos e CSV ==

CREATE TABLE RelatoriosSiv_SivWin_CI_View (
    NumeroOrdemServico int NOT NULL,
    NumeroNotaFiscal int NULL,
    NumeroCsv int NULL,
    NumeroCsvSerpro varchar(20) NULL,
    Portaria nvarchar(100) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    EspecieVeiculo nvarchar(50) NULL,
    EspecieVeiculoSerpro nvarchar(50) NULL,
    TipoVeiculo nvarchar(50) NULL,
    TipoVeiculoSerpro nvarchar(50) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    NumeroCI int NULL,
    EmitidoDataHora datetime NULL,
    StatusServico tinyint NULL,
    DataLimiteRetorno datetime NULL,
    TabelaCertificadoCancelado bit NULL,
    TabelaCertificadoCanceladoMotivo nvarchar(255) NULL,
    NumeroSelo varchar(20) NULL,
    StatusInspecao tinyint NULL,
    AberturaDataHora datetime NULL,
    CapacidadePassageiros int NULL,
    CapacidadePassageirosSerpro int NULL,
    AnoFabricacao int NULL,
    AnoFabricacaoSerpro int NULL,
    NomeProprietario nvarchar(255) NULL,
    InspecaoEmissaoDataHora datetime NOT NULL,
    DenatranCsvDigitoVerificador tinyint NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIV_View (
    NumeroCIV nvarchar(20) NULL,
    InspecaoConclusaoDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NULL,
    DescricaoServico nvarchar(255) NULL,
    NumeroOrdemServico nvarchar(20) NOT NULL,
    NumeroNotaFiscal int NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Estado varchar(2) NULL,
    Motivo nvarchar(255) NULL,
    SituacaoOrdemServico varchar(2) NULL,
    MarcaModelo nvarchar(100) NULL,
    EspecieTipo nvarchar(100) NULL,
    CapacidadePassageiros float NULL,
    AnoFabricacao int NULL,
    NomeProprietario nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIPP_View (
    NumeroCIPP nvarchar(20) NULL,
    InspecaoConclusaoDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NULL,
    DescricaoServico nvarchar(255) NULL,
    NumeroOrdemServico nvarchar(20) NOT NULL,
    NumeroNotaFiscal int NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    EquipamentoNumero nvarchar(30) NULL,
    Estado varchar(2) NULL,
    Motivo nvarchar(255) NULL,
    SituacaoOrdemServico varchar(2) NULL,
    EspecieTipoVeiculo nvarchar(100) NULL,
    MarcaModeloVersao nvarchar(100) NULL,
    CapacidadePassageiros float NULL,
    AnoFabricacao int NULL,
    NomeProprietario nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_CiCancelados_View (
    CINumero int NOT NULL,
    EmitidoDataHora datetime NOT NULL,
    Cancelado bit NOT NULL,
    CanceladoMotivo nvarchar(255) NULL,
    TipoServico varchar(2) NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIPPCancelados_View (
    CIPP nvarchar(20) NOT NULL,
    DataEmissao datetime NULL,
    DataCancelamento datetime NULL,
    Motivo nvarchar(255) NULL,
    Estado varchar(2) NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIVCancelados_View (
    NumeroCIV nvarchar(20) NOT NULL,
    DataEmissao datetime NULL,
    DataCancelamento datetime NULL,
    Motivo nvarchar(255) NULL,
    Estado varchar(2) NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_CiPorEngenheiro_View (
    CsvEmitidoDataHora datetime NULL,
    NumeroCI int NOT NULL,
    NumeroOrdemServico int NOT NULL,
    CsvNumero varchar(20) NULL,
    NumeroCsvSerpro varchar(20) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    InspecaoConfirmadoNome nvarchar(100) NULL,
    InspecaoConfirmadoCpf varchar(14) NULL,
    InspecaoEmissaoDataHora datetime NOT NULL,
    InspecaoStatus tinyint NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    ServicoTipo varchar(2) NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIVPorEngenheiro_View (
    InspecaoConclusaoDataHora datetime NOT NULL,
    CIVDataEmissao datetime NULL,
    NumeroCIV nvarchar(20) NULL,
    NumeroOrdemServico nvarchar(20) NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    IspecaoSituacao varchar(2) NOT NULL,
    IspecaoAprovado bit NULL,
    ServicoDescricao nvarchar(255) NULL,
    TipoServico nvarchar(20) NULL,
    ResponsavelInspecaoCpf varchar(14) NULL,
    ResponsavelInspecaoNome nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIPPPorEngenheiro_View (
    InspecaoConclusaoDataHora datetime NOT NULL,
    NumeroCIPP nvarchar(20) NULL,
    NumeroOrdemServico nvarchar(20) NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    IspecaoSituacao varchar(2) NOT NULL,
    IspecaoAprovado bit NULL,
    ServicoDescricao nvarchar(255) NULL,
    TipoServico nvarchar(20) NULL,
    ResponsavelInspecaoCpf varchar(14) NULL,
    ResponsavelInspecaoNome nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIPP_NaoConforme_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    ServicoTipo nvarchar(20) NOT NULL,
    ServicoDescricao nvarchar(255) NULL,
    CheckListNome nvarchar(100) NULL,
    NumeroCIPP nvarchar(20) NULL,
    Aprovado bit NOT NULL,
    Item nvarchar(20) NULL,
    Descricao nvarchar(255) NULL,
    DescricaoAdicional nvarchar(255) NULL,
    Disposicao nvarchar(255) NULL,
    ServicoSituacao varchar(2) NOT NULL,
    InspecaoSituacao varchar(2) NOT NULL,
    InspecaoId uniqueidentifier NULL,
    InspecaoAberturaDataHora datetime NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_CIV_NaoConforme_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    ServicoTipo nvarchar(20) NOT NULL,
    ServicoDescricao nvarchar(255) NULL,
    CheckListNome nvarchar(100) NULL,
    NumeroCIV nvarchar(20) NULL,
    Aprovado bit NOT NULL,
    Item nvarchar(20) NULL,
    Descricao nvarchar(255) NULL,
    DescricaoAdicional nvarchar(255) NULL,
    Disposicao nvarchar(255) NULL,
    ServicoSituacao varchar(2) NOT NULL,
    InspecaoSituacao varchar(2) NOT NULL,
    InspecaoId uniqueidentifier NULL,
    InspecaoAberturaDataHora datetime NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_Selos_View (
    NumeroSelo varchar(20) NULL,
    NumeroOrdemServico int NOT NULL,
    NumeroNotaFiscal int NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    EmitidoDataHora datetime NOT NULL,
    StatusInspecao tinyint NOT NULL,
    EspecieVeiculo nvarchar(50) NULL,
    EspecieVeiculoSerpro nvarchar(50) NULL,
    TipoVeiculo nvarchar(50) NULL,
    TipoVeiculoSerpro nvarchar(50) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Portaria nvarchar(100) NULL,
    PortariaId int NULL,
    NumeroCI int NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro varchar(20) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_Selos_ViewCancelados (
    SeloNumero varchar(20) NULL,
    TipoServico varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    CanceladoDataHora datetime NULL,
    CanceladoMotivo nvarchar(255) NULL,
    Status tinyint NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosCancelados_View (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    CanceladoDataHora datetime NULL,
    CanceladoMotivo nvarchar(255) NULL,
    Status tinyint NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    Portaria nvarchar(100) NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    NomeProjeto nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_Servicos_View (
    ServicoNumero nvarchar(20) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    Status varchar(2) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Descricao nvarchar(255) NULL,
    CanceladoMotivo nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_CSV_View (
    NumeroOrdemServico int NOT NULL,
    NumeroNotaFiscal int NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    NumeroCI int NULL,
    NumeroSelo varchar(20) NULL,
    EmitidoDataHora datetime NOT NULL,
    StatusInspecao tinyint NOT NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro varchar(20) NULL,
    CsvAssinadoSerpro bit NULL,
    EnviadoOtimiza bit NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_CSVCancelados_View (
    NumeroOrdemServico int NOT NULL,
    MotivoCancelamento nvarchar(255) NULL,
    CanceladoDataHora datetime NOT NULL,
    StatusInspecao tinyint NOT NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    CanceladoNome nvarchar(100) NULL,
    SituacaoVeiculo tinyint NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL
)
GO

-- == Serviços: por proprietário, realizados, por veículo, por contato, telemarketing, listas ==

CREATE TABLE Principal_Contatos (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    NomeRazaoSocial nvarchar(255) NOT NULL,
    CpfCnpj varchar(18) NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Complemento nvarchar(100) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL,
    UF varchar(2) NULL,
    Cep nvarchar(9) NULL,
    Telefone1DDD nvarchar(3) NULL,
    Telefone1 nvarchar(15) NULL,
    Email nvarchar(255) NULL,
    EntradaDataHora datetime NULL,
    DataNascimento datetime NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosProprietario_View (
    NumeroOrdemServico int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    PortariaNome nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    SubGrupoNome nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    NomeProjeto nvarchar(100) NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Status tinyint NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ServicoProprietario_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    DescricaoServico nvarchar(255) NULL,
    Nome_RazaoSocial nvarchar(255) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    StatusServico varchar(2) NOT NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosRealizados_View (
    NumeroOrdemServico int NOT NULL,
    ServicoAberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvId int NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    PortariaInmetro nvarchar(100) NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    NomeProjeto nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    StatusServico tinyint NOT NULL,
    ValorServico money NOT NULL,
    ValorBrutoServico money NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    NotaFiscalServicoNumero int NULL,
    SerieNotaFiscal varchar(5) NULL,
    ValorLiquidoNotaFiscal money NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ServicosRealizados_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    ServicoAberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Servico nvarchar(255) NULL,
    StatusServico varchar(2) NOT NULL,
    ValorLiquido money NOT NULL,
    ValorBruto money NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    NotaFiscalServicoNumero int NULL,
    SerieNotaFiscal varchar(5) NULL,
    ValorLiquidoNotaFiscal money NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosPorVeiculo_View (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Renavam varchar(11) NULL,
    RenavamSerpro varchar(11) NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    PortariaNome nvarchar(100) NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    NomeProjeto nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    ServicoStatus tinyint NOT NULL,
    ValorServico money NOT NULL,
    ValorBrutoServico money NOT NULL,
    InspecaoId int NULL,
    StatusInspecao tinyint NULL,
    SituacaoVeiculo tinyint NULL,
    NumeroCsvSerpro varchar(20) NULL,
    CsvAssinadoSerpro bit NULL,
    CsvPdfArquivoNome nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ServicosVeiculos_View (
    NumeroOrdemServico int NOT NULL,
    OrdemServicoID uniqueidentifier NOT NULL,
    EmpresaId uniqueidentifier NULL,
    AberturaDataHora datetime NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Renavam varchar(11) NULL,
    Equipamento nvarchar(100) NULL,
    TipoServico nvarchar(20) NOT NULL,
    Descricao nvarchar(255) NULL,
    StatusServico varchar(2) NOT NULL,
    ValorServico money NOT NULL,
    ValorBrutoServico money NOT NULL,
    InspecaoId uniqueidentifier NULL,
    StatusInspecao varchar(2) NULL,
    Aprovado bit NULL,
    NumeroCIV nvarchar(20) NULL,
    NumeroCIPP nvarchar(20) NULL
)
GO

CREATE TABLE RelatoriosSivWinViewServicosPorVeiculo (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    ServicoStatus tinyint NOT NULL,
    ValorServico money NOT NULL,
    InspecaoId int NOT NULL,
    StatusInspecao tinyint NOT NULL,
    SituacaoVeiculo tinyint NOT NULL
)
GO

CREATE TABLE SIVPP_Fotos_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_InspecaoId uniqueidentifier NULL,
    SIVPP_IncluidoUsuarioId uniqueidentifier NULL,
    LocalizacaoCodigo varchar(10) NULL,
    ImagemNome nvarchar(255) NULL,
    Hash nvarchar(100) NULL,
    IncluidoDataHora datetime NULL,
    AlteracaoExibicaoRelatorioDataHora datetime NULL,
    Corrigida bit NOT NULL,
    Enviada bit NOT NULL,
    SubPasta nvarchar(255) NULL,
    NomeArquivo nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosPorContato_View (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    ValorServico money NOT NULL,
    ValorBrutoServico money NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    ProjetoRQAIdentificacao nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    Descricao nvarchar(255) NULL,
    PlacaSerpro varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Renavam varchar(11) NULL,
    EspecieVeiculo nvarchar(50) NULL,
    TipoVeiculo nvarchar(50) NULL,
    Potencia int NULL,
    Cilindradas int NULL,
    Cor nvarchar(50) NULL,
    Combustivel nvarchar(50) NULL,
    CapacidadePassageiros int NULL,
    CapacidadeCarga float NULL,
    Tara float NULL,
    Pbt float NULL,
    Cmt float NULL,
    AnoFabricacao int NULL,
    AnoModelo int NULL,
    NumeroEixos int NULL,
    Carrocaria nvarchar(50) NULL,
    Uf varchar(2) NULL,
    Regulamento nvarchar(100) NULL,
    ProprietarioId uniqueidentifier NULL,
    ProprietarioCpfCnpj varchar(18) NULL,
    ProprietarioRazaoSocial nvarchar(255) NULL,
    ProprietarioNomeFantasia nvarchar(255) NULL,
    ContratanteId uniqueidentifier NULL,
    ContratanteCpfCnpj varchar(18) NULL,
    ContratanteRazaoSocial nvarchar(255) NULL,
    ContratanteNomeFantasia nvarchar(255) NULL,
    CondutorId uniqueidentifier NULL,
    CondutorCpfCnpj varchar(18) NULL,
    CondutorRazaoSocial nvarchar(255) NULL,
    CondutorNomeFantasia nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ServicosPorContato_View (
    NumeroSequencialOs int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    ValorLiquido money NOT NULL,
    ValorBruto money NOT NULL,
    Descricao nvarchar(255) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModeloVersao nvarchar(100) NULL,
    Renavam varchar(11) NULL,
    EspecieTipo nvarchar(50) NULL,
    Potencia nvarchar(20) NULL,
    Cilindradas nvarchar(20) NULL,
    CorDescricao nvarchar(50) NULL,
    CombustivelDescricao nvarchar(50) NULL,
    CapacidadePassageiro float NULL,
    CapacidadeCarga float NULL,
    Tara float NULL,
    Pbt float NULL,
    Cmt float NULL,
    AnoFabricacao int NULL,
    AnoModelo int NULL,
    NumeroEixos int NULL,
    CarrocariaDescricao nvarchar(50) NULL,
    UF varchar(2) NULL,
    ProprietarioId uniqueidentifier NULL,
    ProprietarioCpfCnpj varchar(18) NULL,
    ProprietarioRazaoSocial nvarchar(255) NULL,
    ProprietarioNomeFantasia nvarchar(255) NULL,
    ContratanteId uniqueidentifier NULL,
    ContratanteCpfCnpj varchar(18) NULL,
    ContratanteRazaoSocial nvarchar(255) NULL,
    ContratanteNomeFantasia nvarchar(255) NULL,
    CondutorId uniqueidentifier NULL,
    CondutorCpfCnpj varchar(18) NULL,
    CondutorRazaoSocial nvarchar(255) NULL,
    CondutorNomeFantasia nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCSVId int NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproId varchar(10) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    PortariaId int NULL,
    Portaria nvarchar(100) NULL,
    PortariaDescricao nvarchar(255) NULL,
    TipoLaudoId int NULL,
    TipoLaudoNome nvarchar(100) NULL,
    SubGrupoId int NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    StatusInspecao tinyint NOT NULL,
    StatusServico tinyint NOT NULL,
    ConcluidoDataHora datetime NULL,
    InspecaoVencimentoData datetime NULL,
    ClienteId uniqueidentifier NULL,
    ProprietarioId uniqueidentifier NULL,
    CondutorId uniqueidentifier NULL,
    ContatoId uniqueidentifier NOT NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    Placa varchar(10) NULL,
    PlacaSerpro varchar(10) NULL,
    Chassi varchar(30) NULL,
    ChassiSerpro varchar(30) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Cor nvarchar(50) NULL,
    CorSerpro nvarchar(50) NULL,
    UF varchar(2) NULL,
    Municipio nvarchar(100) NULL,
    Bairro nvarchar(100) NULL,
    CEP nvarchar(9) NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Complemento nvarchar(100) NULL,
    TelefoneDDD nvarchar(3) NULL,
    Telefone nvarchar(15) NULL,
    CelularDDD nvarchar(3) NULL,
    Celular nvarchar(15) NULL,
    Email nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_TelemarketingMalaDireta_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    ServicoId uniqueidentifier NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    DescricaoServico nvarchar(255) NULL,
    Aprovado bit NOT NULL,
    SituacaoOrdemServico varchar(2) NOT NULL,
    ConclusaoDataHora datetime NULL,
    DataVencimentoCIV datetime NULL,
    DataVencimentoCIPP datetime NULL,
    DataVencimentoOUTROS datetime NULL,
    ContratanteId uniqueidentifier NULL,
    ProprietarioId uniqueidentifier NULL,
    CondutorId uniqueidentifier NULL,
    ContatoId uniqueidentifier NOT NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    MarcaModeloVersao nvarchar(100) NULL,
    CorDescricao nvarchar(50) NULL,
    UF varchar(2) NULL,
    Municipio nvarchar(100) NULL,
    Bairro nvarchar(100) NULL,
    CEP nvarchar(9) NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Complemento nvarchar(100) NULL,
    Telefone1DDD nvarchar(3) NULL,
    Telefone1 nvarchar(15) NULL,
    Telefone2DDD nvarchar(3) NULL,
    Telefone2 nvarchar(15) NULL,
    Email nvarchar(255) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_Servicos_View (
    Id int NOT NULL PRIMARY KEY,
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    DataLimiteRetorno datetime NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    TipoCsvId int NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    TipoLaudoId int NULL,
    TipoLaudoNome nvarchar(100) NULL,
    SubGrupoId int NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    PortariaId int NULL,
    Portaria nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSivWinViewServicos (
    Id int NOT NULL PRIMARY KEY,
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    DataLimiteRetorno datetime NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    TipoCsvId int NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoLaudoId int NULL,
    TipoLaudoNome nvarchar(100) NULL,
    SubGrupoId int NULL,
    SubGrupoDescricao nvarchar(100) NULL,
    PortariaId int NULL,
    Portaria nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL
)
GO

-- == Fechamento de caixa ==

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

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorServico_View (
    NumeroOrdemServico int NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Situacao tinyint NOT NULL,
    AberturaDataHora datetime NOT NULL,
    ValorBrutoServico decimal(18,2) NULL,
    ValorLiquidoServico decimal(18,2) NULL,
    MarcaModelo nvarchar(100) NULL,
    MarcaModeloSerpro nvarchar(100) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    TipoVeiculo nvarchar(50) NULL,
    TipoVeiculoSerpro nvarchar(50) NULL,
    Indicacao nvarchar(255) NULL,
    OrdemServicoEmitidoUsuarioNome nvarchar(100) NULL,
    OrdemServicoEmitidoUsuarioLogin nvarchar(50) NULL,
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

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorServico_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Situacao varchar(2) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    ValorBrutoServico decimal(18,2) NULL,
    ValorLiquidoServico decimal(18,2) NULL,
    MarcaModelo nvarchar(100) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    TipoVeiculo nvarchar(50) NULL,
    Indicacao nvarchar(255) NULL,
    OrdemServicoEmitidoUsuarioNome nvarchar(100) NULL,
    Descricao nvarchar(100) NULL,
    NumeroNFSE nvarchar(20) NULL,
    NumeroNotaFiscal int NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_FechamentoCaixaPorNotaFiscal_View (
    NumeroNotaFiscal int NULL,
    NumeroNFSE nvarchar(20) NULL,
    DataEmissao datetime NULL,
    DataVencimento datetime NULL,
    NotaFiscalCancelada bit NULL,
    ValorBrutoNotaFiscal decimal(18,2) NULL,
    ValorLiquidoNotaFiscal decimal(18,2) NULL,
    ISSRetido bit NULL,
    ValorISS decimal(18,2) NULL,
    RetencaoIR decimal(18,2) NULL,
    RetencaoPIS decimal(18,2) NULL,
    RetencaoCOFINS decimal(18,2) NULL,
    RetencaoCS decimal(18,2) NULL,
    CpfCnpj varchar(20) NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    NumeroOrdemServico int NULL,
    DataAbertura datetime NULL,
    TipoServico varchar(2) NULL,
    Situacao tinyint NULL,
    ValorLiquidoServico decimal(18,2) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Portaria nvarchar(50) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(50) NULL,
    TipoLaudoNome nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_FechamentoCaixaPorNotaFiscal_View (
    NumeroNotaFiscal int NULL,
    NumeroNFSE nvarchar(20) NULL,
    DataEmissao datetime NULL,
    DataVencimento datetime NULL,
    NotaFiscalCancelada bit NULL,
    ValorBrutoNotaFiscal decimal(18,2) NULL,
    ValorLiquidoNotaFiscal decimal(18,2) NULL,
    ISSRetido bit NULL,
    ValorISS decimal(18,2) NULL,
    RetencaoIR decimal(18,2) NULL,
    RetencaoPIS decimal(18,2) NULL,
    RetencaoCOFINS decimal(18,2) NULL,
    RetencaoCS decimal(18,2) NULL,
    CpfCnpj varchar(20) NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    NumeroOrdemServico nvarchar(20) NULL,
    DataAbertura datetime NULL,
    TipoServico nvarchar(20) NULL,
    Situacao varchar(2) NULL,
    ValorBrutoServico decimal(18,2) NULL,
    ValorLiquidoServico decimal(18,2) NULL,
    Placa varchar(10) NULL,
    Chassi varchar(30) NULL,
    Descricao nvarchar(100) NULL
)
GO

-- == Não conformidades ==

CREATE TABLE RelatoriosSiv_SivWin_NaoConformidade_View (
    NumeroOrdemServico int NOT NULL,
    DataEmissao datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    Item nvarchar(20) NULL,
    NaoConformidade nvarchar(255) NULL,
    DescricaoAdicional nvarchar(255) NULL,
    Disposicao nvarchar(255) NULL,
    NomeInspetor nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_RNCCIV_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    DataEmissao datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Escopo nvarchar(255) NULL,
    Item nvarchar(20) NULL,
    NaoConformidade nvarchar(255) NULL,
    DescricaoAdicional nvarchar(255) NULL,
    Disposicao nvarchar(255) NULL,
    NomeInspetor nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_RNCCIPP_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    DataEmissao datetime NOT NULL,
    TipoServico nvarchar(20) NOT NULL,
    Escopo nvarchar(255) NULL,
    Item nvarchar(20) NULL,
    NaoConformidade nvarchar(255) NULL,
    DescricaoAdicional nvarchar(255) NULL,
    Disposicao nvarchar(255) NULL,
    NomeInspetor nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ItensNaoConformidade_View (
    NumeroOrdemServico int NOT NULL,
    ServicoAberturaDataHora datetime NOT NULL,
    ServicoTipo varchar(2) NOT NULL,
    ServicoStatus tinyint NOT NULL,
    InspecaoId int NOT NULL,
    InspecaoAberturaDataHora datetime NULL,
    InspecaoStatus tinyint NOT NULL,
    SituacaoVeiculo tinyint NOT NULL,
    TipoLaudoNome nvarchar(100) NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NaoConformidadeCodigo nvarchar(20) NULL,
    NaoConformidadeDescricao nvarchar(255) NULL,
    DefeitoCodigo nvarchar(20) NULL,
    DefeitoDescricao nvarchar(255) NULL,
    ElementoDescricao nvarchar(255) NULL,
    ElementoDescricaoSerpro nvarchar(255) NULL,
    GrupoDescricao nvarchar(255) NULL,
    GrupoDescricaoSerpro nvarchar(255) NULL,
    DescricaoAdicional nvarchar(255) NULL,
    DescricaoAdicionalSerpro nvarchar(255) NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro varchar(20) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosNaoConformidade_View (
    NumeroOrdemServico int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    StatusServico tinyint NOT NULL,
    StatusInspecao tinyint NOT NULL,
    SituacaoVeiculo tinyint NOT NULL,
    DataLimiteRetorno datetime NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    PortariaId int NULL,
    PortariaInmetro nvarchar(50) NULL,
    PortariaDescricao nvarchar(255) NULL,
    TipoLaudoNome nvarchar(100) NULL,
    SubGrupo nvarchar(100) NULL,
    ProjetoSisLitIdentificacao nvarchar(100) NULL,
    NomeProjeto nvarchar(255) NULL,
    EspecieVeiculo nvarchar(100) NULL,
    EspecieVeiculoSerpro nvarchar(100) NULL,
    TipoVeiculo nvarchar(100) NULL,
    TipoVeiculoSerpro nvarchar(100) NULL,
    NomeInspetor nvarchar(100) NULL,
    NomeResponsavelTecnico nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SIVPP_ServicosNaoConformidade_View (
    NumeroOrdemServico nvarchar(20) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico nvarchar(20) NULL,
    ServicoDescricao nvarchar(255) NULL,
    EspecieTipoVeiculo nvarchar(100) NULL,
    SituacaoServico varchar(2) NOT NULL,
    SIVPP_UsuarioConclusaoId uniqueidentifier NULL,
    InspecaoSituacao varchar(2) NULL,
    Aprovado bit NULL,
    NomeInspetorCIV nvarchar(100) NULL,
    NomeInspetorCIPP nvarchar(100) NULL,
    NomeInspetorDescontaminacao nvarchar(100) NULL
)
GO

CREATE TABLE RelatoriosSiv_SivWin_ServicosItensNaoConformidade_View (
    ServicoNumero int NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL,
    Status tinyint NOT NULL,
    StatusInspecoes tinyint NOT NULL,
    TipoCsvNome nvarchar(100) NULL,
    TipoCsvSerproNome nvarchar(100) NULL,
    CertificadoTipo varchar(10) NULL,
    NaoConformidadeDescricao nvarchar(255) NULL,
    DefeitoDescricao nvarchar(255) NULL,
    ElementoDescricao nvarchar(255) NULL,
    ElementoDescricaoSerpro nvarchar(255) NULL,
    GrupoDescricao nvarchar(255) NULL,
    GrupoDescricaoSerpro nvarchar(255) NULL,
    DenatranCsvNumero int NULL,
    DenatranCsvDigitoVerificador tinyint NULL,
    NumeroCsvSerpro varchar(20) NULL
)
GO

-- == Listas de valores dos filtros ==

CREATE TABLE SivWin_TabelaTipoCsv (
    TipoCSVId int NOT NULL PRIMARY KEY,
    Nome nvarchar(100) NOT NULL
)
GO

CREATE TABLE SivWin_TabelaTipoCsvSerpro (
    Id varchar(20) NOT NULL PRIMARY KEY,
    Nome nvarchar(100) NOT NULL
)
GO

CREATE TABLE SivWin_TabelaPortarias (
    Id int NOT NULL PRIMARY KEY,
    Descricao nvarchar(255) NOT NULL
)
GO

CREATE TABLE SivWin_TabelaLaudoGrupos (
    Id int NOT NULL PRIMARY KEY,
    Descricao nvarchar(100) NOT NULL
)
GO

CREATE TABLE SivWin_TabelaLaudoSubGrupos (
    Id int NOT NULL PRIMARY KEY,
    TipoLaudoId int NOT NULL,
    Descricao nvarchar(100) NOT NULL
)
GO

CREATE TABLE SisLit_Projetos (
    NomeIdentificacaoRapida nvarchar(50) NOT NULL PRIMARY KEY,
    NomeProjeto nvarchar(255) NOT NULL
)
GO

CREATE TABLE SIVPP_Servicos (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    TipoServico nvarchar(20) NOT NULL,
    Descricao nvarchar(255) NOT NULL
)
GO

CREATE PROCEDURE GetTabelaTipoCsvListValue AS
SELECT TipoCSVId, Nome FROM SivWin_TabelaTipoCsv ORDER BY Nome
GO

CREATE PROCEDURE GetTabelaTipoCIListValue AS
SELECT TipoCSVId, Nome FROM SivWin_TabelaTipoCsv WHERE Nome <> 'ANTT' AND Nome <> 'MERCOSUL' ORDER BY Nome
GO

CREATE PROCEDURE SivWin_TabelaTipoCsvSerpro_GetListValue AS
SELECT Id, Nome FROM SivWin_TabelaTipoCsvSerpro ORDER BY Nome
GO

CREATE PROCEDURE GetTabelaPortariasListValue AS
SELECT Id, Descricao FROM SivWin_TabelaPortarias ORDER BY Descricao
GO

CREATE PROCEDURE GetTabelaLaudoGruposListValue AS
SELECT Id, Descricao FROM SivWin_TabelaLaudoGrupos ORDER BY Descricao
GO

CREATE PROCEDURE GetTabelaLaudoSubGrupoListValue @TipoLaudoId int = 0 AS
SELECT Id, Descricao FROM SivWin_TabelaLaudoSubGrupos WHERE @TipoLaudoId = 0 OR TipoLaudoId = @TipoLaudoId ORDER BY Descricao
GO

CREATE PROCEDURE SISLIT_GetProjetosValue AS
SELECT NomeIdentificacaoRapida, NomeProjeto FROM SisLit_Projetos ORDER BY NomeProjeto
GO

CREATE PROCEDURE RelatoriosSiv_SIVPP_Servicos_GetListValue @TipoServico nvarchar(20) = NULL AS
SELECT Id, Descricao FROM SIVPP_Servicos WHERE @TipoServico IS NULL OR TipoServico = @TipoServico ORDER BY Descricao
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

-- == Informativo geral ==

