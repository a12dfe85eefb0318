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
    Placa varchar(10) NULL,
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
    Descricao nvarchar(255) NOT NULL,
    Procedimentos nvarchar(255) NULL,
    InstrucoesTrabalho nvarchar(255) NULL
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

-- == Documentos de serviço (OS, CIV, CIPP) e objetos editáveis (CIPP, parâmetros de fotos, e-mail) ==

CREATE TABLE Principal_Historicos (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Objeto nvarchar(100) NOT NULL,
    ObjetoId nvarchar(50) NOT NULL,
    Operacao nvarchar(20) NOT NULL,
    Campo nvarchar(100) NOT NULL,
    ValorAnterior nvarchar(max) NULL,
    ValorNovo nvarchar(max) NULL,
    Usuario nvarchar(100) NULL,
    DataHora datetime NOT NULL
)
GO

CREATE TABLE Fiscal_ContatosDadosFiscais_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Nome_RazaoSocial nvarchar(255) NOT NULL,
    NomeFantasia nvarchar(255) NULL,
    NomeReferencia nvarchar(255) NULL,
    CPF_CNPJ varchar(18) NULL,
    DocumentoTipo nvarchar(20) NULL,
    DocumentoNumero nvarchar(30) NULL,
    InscricaoEstadual nvarchar(30) NULL,
    InscricaoMunicipal nvarchar(30) NULL,
    Situacao nvarchar(20) NULL,
    Ativo bit NULL,
    MatrizFilial bit NULL,
    Leasing bit NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Complemento nvarchar(100) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL,
    MunicipioCodigoIBGE int NULL,
    UF varchar(2) NULL,
    CEP varchar(9) NULL,
    Telefone1DDD varchar(3) NULL,
    Telefone1 varchar(15) NULL,
    Telefone2DDD varchar(3) NULL,
    Telefone2 varchar(15) NULL,
    Telefone3DDD varchar(3) NULL,
    Telefone3 varchar(15) NULL,
    Radio varchar(30) NULL,
    Email nvarchar(255) NULL,
    Site nvarchar(255) NULL,
    ContatoNome nvarchar(100) NULL,
    CargoContato nvarchar(100) NULL,
    Observacoes nvarchar(1000) NULL,
    LogradouroCobranca nvarchar(255) NULL,
    NumeroCobranca nvarchar(20) NULL,
    ComplementoCobranca nvarchar(100) NULL,
    BairroCobranca nvarchar(100) NULL,
    MunicipioCobranca nvarchar(100) NULL,
    UFCobranca varchar(2) NULL,
    CEPCobranca varchar(9) NULL,
    Telefone1CobrancaDDD varchar(3) NULL,
    Telefone1Cobranca varchar(15) NULL,
    Telefone2CobrancaDDD varchar(3) NULL,
    Telefone2Cobranca varchar(15) NULL,
    Telefone3CobrancaDDD varchar(3) NULL,
    Telefone3Cobranca varchar(15) NULL,
    RadioCobranca varchar(30) NULL,
    EmailCobranca nvarchar(255) NULL,
    ContatoCobranca nvarchar(100) NULL,
    CargoContatoCobranca nvarchar(100) NULL,
    RetemIR bit NULL,
    RetemPCC bit NULL,
    RetemISS bit NULL
)
GO

CREATE TABLE SIVPP_EmpresasDadosInmetroComFinanceiro_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresasId uniqueidentifier NOT NULL,
    NomeRazaoSocial nvarchar(255) NOT NULL,
    NomeFantasia nvarchar(255) NULL,
    NomeIdentificacaoRapida nvarchar(50) NULL,
    CpfCnpj varchar(18) NULL,
    InscricaoEstadual nvarchar(30) NULL,
    InscricaoMunicipal nvarchar(30) NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Complemento nvarchar(100) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL,
    MunicipioCodigoIBGE int NULL,
    UF varchar(2) NULL,
    CEP varchar(9) NULL,
    Email nvarchar(255) NULL,
    Site nvarchar(255) NULL,
    ContatoNome nvarchar(100) NULL,
    ContatoCargo nvarchar(100) NULL,
    GrupoGerencialNome nvarchar(100) NULL,
    DataCadastro datetime NULL,
    Observacoes nvarchar(1000) NULL,
    Ativo bit NULL,
    Telefone1DDD varchar(3) NULL,
    Telefone1 varchar(15) NULL,
    Telefone1Tipo int NULL,
    Telefone2DDD varchar(3) NULL,
    Telefone2 varchar(15) NULL,
    Telefone2Tipo int NULL,
    Telefone3DDD varchar(3) NULL,
    Telefone3 varchar(15) NULL,
    Telefone3Tipo int NULL,
    Oiapp bit NULL,
    NumeroOiapp varchar(10) NULL,
    Oiva bit NULL,
    NumeroOiva varchar(10) NULL,
    Li bit NULL,
    NumeroLi varchar(10) NULL,
    CarimboCIV nvarchar(255) NULL,
    CarimboCIPP nvarchar(255) NULL,
    PrefixoOs varchar(10) NULL,
    SufixoOs varchar(10) NULL,
    NumeroDigitosOs int NULL
)
GO

CREATE TABLE SIVPP_Parametros_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresasId uniqueidentifier NOT NULL,
    NumeroRNCTipo varchar(4) NULL,
    UsarNumeroOSInspecao bit NULL,
    ContratoOrdemServico nvarchar(max) NULL,
    RevisaoDocumentoContrato nvarchar(50) NULL,
    EmitirDeclaracaoRecebimento bit NULL,
    EmitirNotaFiscalLaudos bit NULL,
    ImprimirDuasViasRecibo bit NULL,
    Logomarca varbinary(max) NULL,
    PastaFotos nvarchar(255) NULL
)
GO

CREATE TABLE SIVPP_Usuarios_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Nome nvarchar(100) NOT NULL,
    Cpf varchar(14) NULL
)
GO

CREATE TABLE SIVPP_Indicacoes_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Nome_RazaoSocial nvarchar(255) NOT NULL,
    CPF_CNPJ varchar(18) NULL,
    TipoIndicacao nvarchar(50) NULL,
    Logradouro nvarchar(255) NULL,
    Numero nvarchar(20) NULL,
    Complemento nvarchar(100) NULL,
    Bairro nvarchar(100) NULL,
    Municipio nvarchar(100) NULL,
    UF varchar(2) NULL,
    Cep varchar(9) NULL,
    Email nvarchar(255) NULL,
    Telefone1DDD varchar(3) NULL,
    Telefone1 varchar(15) NULL,
    Telefone2DDD varchar(3) NULL,
    Telefone2 varchar(15) NULL,
    Telefone3DDD varchar(3) NULL,
    Telefone3 varchar(15) NULL,
    ComissaoPorc decimal(9, 2) NULL,
    ComissaoValor money NULL,
    PagamentoFatura bit NULL,
    Ativo bit NULL,
    Observacao nvarchar(1000) NULL
)
GO

CREATE TABLE SIVPP_NotasFiscais_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Numero int NOT NULL,
    Serie varchar(5) NULL,
    DataEmissao datetime NULL,
    DataVencimento datetime NULL,
    Principal_ContatosContratanteId uniqueidentifier NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    CpfCnpj varchar(18) NULL,
    NumeroOs nvarchar(20) NULL,
    NumeroOsRelacionadas nvarchar(255) NULL,
    CondicoesPagamento nvarchar(255) NULL,
    ValorServicos money NULL,
    ISSRetido bit NULL,
    ValorISS money NULL,
    RetencaoIR money NULL,
    RetencaoPIS money NULL,
    RetencaoCOFINS money NULL,
    RetencaoCS money NULL,
    RetencaoConforme459 bit NULL,
    ValorTotal money NULL,
    ImprimirDadosBancario bit NULL,
    NotaFiscalImpressa bit NULL,
    NotaFiscalCancelada bit NULL,
    MotivoCancelamento nvarchar(255) NULL
)
GO

CREATE TABLE SIVPP_OrdensServico_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Numero nvarchar(20) NOT NULL,
    NumeroSequencialOs int NULL,
    Placa varchar(8) NULL,
    Chassi varchar(21) NULL,
    Prisma int NULL,
    DataAbertura datetime NULL,
    DataRetorno datetime NULL,
    DataVencimento datetime NULL,
    Observacao nvarchar(1000) NULL,
    RecebimentoValor money NULL,
    SituacaoValor nvarchar(50) NULL,
    Cancelado bit NULL,
    CanceladoMotivo nvarchar(255) NULL,
    CanceladoPor nvarchar(100) NULL,
    ContratanteReferencia nvarchar(100) NULL,
    EmitirNotaFiscal bit NULL,
    NotaFiscal int NULL,
    Fiscal_NfseNumero varchar(20) NULL,
    SIVPP_UsuariosId uniqueidentifier NULL,
    SIVPP_NotasFiscaisId uniqueidentifier NULL,
    SIVPP_IndicacoesId uniqueidentifier NULL,
    Principal_ContatosProprietarioId uniqueidentifier NULL,
    Principal_ContatosContratanteId uniqueidentifier NULL,
    Principal_ContatosCondutorId uniqueidentifier NULL
)
GO

CREATE TABLE SIVPP_OrdensServicoItens_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdensServicoId uniqueidentifier NOT NULL,
    SIVPP_ServicosId uniqueidentifier NULL,
    Ordem int NULL,
    TipoServico varchar(10) NOT NULL,
    NomeServico nvarchar(100) NULL,
    Situacao tinyint NOT NULL,
    Inspecao bit NULL,
    ValidadeDias int NULL,
    ValidadeMes int NULL,
    Valor money NULL,
    ValorDesconto money NULL,
    ValorLiquido money NULL,
    EmitiuSegundaVia bit NULL
)
GO

CREATE VIEW SIVPP_Servicos_View AS
SELECT Id, Descricao, TipoServico, Procedimentos, InstrucoesTrabalho FROM SIVPP_Servicos
GO

CREATE TABLE SIVPP_ServicosDocumentosInspecao (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_ServicosId uniqueidentifier NOT NULL,
    Norma nvarchar(50) NOT NULL,
    NormasDeContrucao bit NULL
)
GO

CREATE PROCEDURE SIVPP_Servicos_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_Servicos_View WHERE Id = @Id;
SELECT * FROM SIVPP_ServicosDocumentosInspecao WHERE SIVPP_ServicosId = @Id ORDER BY Norma
GO

CREATE TABLE SIVPP_DocumentosInspecao_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Nome nvarchar(50) NOT NULL,
    Descricao nvarchar(255) NULL,
    TipoServico varchar(10) NULL
)
GO

CREATE TABLE SIVPP_GruposProdutos_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Nome nvarchar(50) NOT NULL,
    T10 int NOT NULL,
    T10A15 int NOT NULL,
    T15A20 int NOT NULL,
    T20 int NOT NULL,
    UtilizaLacre bit NULL,
    ExigeDescontaminacao bit NULL
)
GO

CREATE TABLE SIVPP_Equipamentos_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdensServicoId uniqueidentifier NOT NULL,
    NumeroOs nvarchar(20) NULL,
    NumeroEquipamento varchar(20) NULL,
    EquipamentoInspecao varchar(20) NULL,
    TipoEquipamento nvarchar(100) NULL,
    Fabricante nvarchar(100) NULL,
    DataConstrucao datetime NULL,
    Ano int NULL,
    Mes varchar(3) NULL,
    Placa varchar(8) NULL,
    Renavam varchar(11) NULL,
    Chassi varchar(21) NULL,
    ChassiRemarcado bit NULL,
    ChassiTipoRemarcacao int NULL,
    VerificaCarro0 bit NULL,
    CodigoNiev varchar(20) NULL,
    Cronotacografo varchar(30) NULL,
    AplicadorRevestimento nvarchar(100) NULL,
    QtdInspecao int NULL,
    Calotas decimal(9, 2) NULL,
    Costados decimal(9, 2) NULL,
    QuebraOndas decimal(9, 2) NULL,
    EspessuraMinimaNaoAplicavel bit NULL,
    EspessuraMinima decimal(9, 2) NULL,
    LocalizarMedidasEspessura bit NULL
)
GO

CREATE TABLE SIVPP_Veiculos_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdensServicoId uniqueidentifier NOT NULL,
    Placa varchar(8) NULL,
    Renavam varchar(11) NULL,
    Chassi varchar(21) NULL,
    ChassiRemarcado bit NULL,
    ChassiTipoRemarcacao int NULL,
    EspecieTipoVeiculo nvarchar(100) NULL,
    EspecieTipoCarricaria nvarchar(100) NULL,
    CarrocariaDescricao nvarchar(100) NULL,
    MarcaModeloVersao nvarchar(100) NULL,
    CorDescricao nvarchar(50) NULL,
    CombustivelDescricao nvarchar(50) NULL,
    AnoFabricacao int NULL,
    AnoModelo int NULL,
    Potencia varchar(10) NULL,
    Cilindradas varchar(10) NULL,
    Tara float NULL,
    Pbt float NULL,
    Cmt float NULL,
    CapacidadePassageiro float NULL,
    CapacidadeCarga float NULL,
    NumeroEixos int NULL,
    NumeroEixosAuxiliar varchar(10) NULL,
    TipoMontagem nvarchar(50) NULL,
    Cronotacografo varchar(30) NULL,
    NotaFiscalVeiculoNumero varchar(20) NULL,
    NomeRazaoSocial nvarchar(255) NULL,
    CpfCnpj varchar(18) NULL,
    Municipio nvarchar(100) NULL,
    UF varchar(2) NULL
)
GO

CREATE TABLE SIVPP_Inspecoes_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdemServicoId uniqueidentifier NOT NULL,
    SIVPP_OrdemServicoItemId uniqueidentifier NOT NULL,
    NumeroCIPP int NULL,
    Situacao varchar(2) NOT NULL,
    Aprovado bit NULL,
    AberturaDataHora datetime NOT NULL,
    ConclusaoDataHora datetime NULL,
    DocumentoEmitidoWS bit NULL,
    DocumentoEmitidoDataHora datetime NULL,
    LaudoNumero int NULL,
    LaudoDigitoVerificador int NULL,
    MotivoCancelamento nvarchar(255) NULL,
    PendenteCancelamentoWS bit NULL
)
GO

CREATE TABLE SIVPP_CIV_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_InspecaoId uniqueidentifier NULL,
    SIVPP_OrdensServicoId uniqueidentifier NOT NULL,
    SIVPP_OrdensServicoItensId uniqueidentifier NOT NULL,
    Principal_ContatosProprietarioId uniqueidentifier NULL,
    NumeroCIV varchar(20) NULL,
    DataInspecao datetime NULL,
    DataEmissao datetime NULL,
    DataVencimento datetime NULL,
    FrotaNumero varchar(20) NULL,
    DocumentoReferenciaNome nvarchar(100) NULL,
    Observacao nvarchar(1000) NULL,
    InspetorNome nvarchar(100) NULL,
    ResponsavelTecnicoNome nvarchar(100) NULL
)
GO

CREATE TABLE SIVPP_DadosRncCiv_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdensServicoItensId uniqueidentifier NOT NULL,
    CivNumero varchar(20) NULL,
    DataEmissao datetime NULL,
    Item varchar(20) NULL,
    Descricao nvarchar(500) NULL,
    DescricaoAdicional nvarchar(500) NULL,
    Disposicao nvarchar(255) NULL,
    ItemDisposicao nvarchar(255) NULL
)
GO

CREATE TABLE SIVPP_DadosRncCipp_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdensServicoItensId uniqueidentifier NOT NULL,
    Numero varchar(20) NULL,
    CippNumero varchar(20) NULL,
    DataEmissao datetime NULL,
    VeiculoPlaca varchar(9) NULL,
    VeiculoPlacaAguardando bit NULL,
    EspessuraMinimaLocalizacao nvarchar(255) NULL,
    LocalMedidasNoRelatorio bit NULL,
    InspecaoLocalidadeData nvarchar(100) NULL,
    InspecaoRepresentanteNome nvarchar(100) NULL,
    ReinspecaoLocalidadeData nvarchar(100) NULL,
    ReinspecaoRepresentanteNome nvarchar(100) NULL,
    Observacao nvarchar(1000) NULL,
    InspetorNome nvarchar(100) NULL,
    InspetorCpf varchar(14) NULL,
    InspetorCrea varchar(20) NULL,
    InspetorCarimbo nvarchar(255) NULL,
    InspetorEmail nvarchar(255) NULL,
    ResponsavelTecnicoNome nvarchar(100) NULL,
    ResponsavelTecnicoCpf varchar(14) NULL,
    ResponsavelTecnicoCrea varchar(20) NULL,
    ResponsavelTecnicoCarimbo nvarchar(255) NULL,
    ResponsavelTecnicoEmail nvarchar(255) NULL
)
GO

CREATE TABLE SIVPP_DadosRncCippNaoConformidades (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_DadosRncCippId uniqueidentifier NOT NULL,
    Item varchar(20) NOT NULL,
    Descricao nvarchar(500) NULL,
    DescricaoAdicional nvarchar(500) NULL,
    DescricaoDescricaoAdicional nvarchar(255) NULL,
    Disposicao nvarchar(255) NULL,
    DocumentoInspecao nvarchar(50) NULL
)
GO

CREATE PROCEDURE SIVPP_DadosRncCipp_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_DadosRncCipp_View WHERE Id = @Id;
SELECT * FROM SIVPP_DadosRncCippNaoConformidades WHERE SIVPP_DadosRncCippId = @Id ORDER BY Item
GO

CREATE TABLE SIVPP_CIPPSegundaVia_View (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_OrdensServicoItensId uniqueidentifier NOT NULL,
    CIPPNumeroAntigo varchar(20) NULL,
    DataEmissao datetime NULL
)
GO

CREATE TABLE SIVPP_ResponsaveisInspecao (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Nome nvarchar(100) NOT NULL,
    CPF varchar(14) NULL,
    Crea varchar(20) NULL,
    Carimbo nvarchar(255) NULL,
    Email nvarchar(255) NULL
)
GO

CREATE TABLE SIVPP_ControleCIPP (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresasId uniqueidentifier NOT NULL,
    Numero int NOT NULL,
    Estado varchar(2) NOT NULL,
    Motivo nvarchar(255) NULL,
    SIVPP_ResponsaveisInspecaoId uniqueidentifier NULL
)
GO

CREATE VIEW SIVPP_ControleCIPP_View AS
SELECT Id, Principal_EmpresasId, Numero, Estado, Motivo, SIVPP_ResponsaveisInspecaoId FROM SIVPP_ControleCIPP
GO

CREATE PROCEDURE SIVPP_ControleCIPP_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_ControleCIPP WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_ControleCIPP_Update @Id uniqueidentifier, @Estado varchar(2), @Motivo nvarchar(255), @SIVPP_ResponsaveisInspecaoId uniqueidentifier AS
UPDATE SIVPP_ControleCIPP SET Estado = @Estado, Motivo = @Motivo, SIVPP_ResponsaveisInspecaoId = @SIVPP_ResponsaveisInspecaoId WHERE Id = @Id
GO

CREATE TABLE SIVPP_ControleFilme (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresasId uniqueidentifier NOT NULL,
    Numero varchar(20) NOT NULL,
    Poses int NOT NULL,
    Estado varchar(2) NOT NULL,
    Motivo nvarchar(255) NULL,
    SIVPP_ResponsaveisInspecaoId uniqueidentifier NULL
)
GO

CREATE VIEW SIVPP_ControleFilme_View AS
SELECT Id, Principal_EmpresasId, Numero, Poses, Estado, Motivo, SIVPP_ResponsaveisInspecaoId FROM SIVPP_ControleFilme
GO

CREATE PROCEDURE SIVPP_ControleFilme_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_ControleFilme WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_ControleFilme_Update @Id uniqueidentifier, @Estado varchar(2), @Motivo nvarchar(255), @SIVPP_ResponsaveisInspecaoId uniqueidentifier AS
UPDATE SIVPP_ControleFilme SET Estado = @Estado, Motivo = @Motivo, SIVPP_ResponsaveisInspecaoId = @SIVPP_ResponsaveisInspecaoId WHERE Id = @Id
GO

CREATE TABLE SIVPP_ControleLacre (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresasId uniqueidentifier NOT NULL,
    Numero varchar(20) NOT NULL,
    Estado varchar(2) NOT NULL,
    Motivo nvarchar(255) NULL,
    SIVPP_ResponsaveisInspecaoId uniqueidentifier NULL
)
GO

CREATE VIEW SIVPP_ControleLacre_View AS
SELECT Id, Principal_EmpresasId, Numero, Estado, Motivo, SIVPP_ResponsaveisInspecaoId FROM SIVPP_ControleLacre
GO

CREATE PROCEDURE SIVPP_ControleLacre_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_ControleLacre WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_ControleLacre_Update @Id uniqueidentifier, @Estado varchar(2), @Motivo nvarchar(255), @SIVPP_ResponsaveisInspecaoId uniqueidentifier AS
UPDATE SIVPP_ControleLacre SET Estado = @Estado, Motivo = @Motivo, SIVPP_ResponsaveisInspecaoId = @SIVPP_ResponsaveisInspecaoId WHERE Id = @Id
GO

CREATE TABLE SIVPP_ControleNumeroEquipamento (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Numero varchar(20) NOT NULL,
    SIVPP_ResponsaveisInspecaoId uniqueidentifier NULL
)
GO

CREATE VIEW SIVPP_ControleNumeroEquipamento_View AS
SELECT Id, Numero, SIVPP_ResponsaveisInspecaoId FROM SIVPP_ControleNumeroEquipamento
GO

CREATE PROCEDURE SIVPP_ControleNumeroEquipamento_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_ControleNumeroEquipamento WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_ControleNumeroEquipamento_Update @Id uniqueidentifier, @SIVPP_ResponsaveisInspecaoId uniqueidentifier AS
UPDATE SIVPP_ControleNumeroEquipamento SET SIVPP_ResponsaveisInspecaoId = @SIVPP_ResponsaveisInspecaoId WHERE Id = @Id
GO

CREATE TABLE SIVPP_CIPP (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresasLlId uniqueidentifier NOT NULL,
    SIVPP_InspecaoId uniqueidentifier NULL,
    SIVPP_OrdensServicoId uniqueidentifier NOT NULL,
    SIVPP_OrdensServicoItensId uniqueidentifier NOT NULL,
    Principal_ContatosProprietarioId uniqueidentifier NULL,
    NumeroCIPP varchar(20) NULL,
    NumeroCIPPAnterior varchar(20) NULL,
    SIVPP_EquipamentosId uniqueidentifier NULL,
    EquipamentoNumero varchar(20) NULL,
    SIVPP_ResponsaveisInspecaoRTId uniqueidentifier NULL,
    SIVPP_ResponsaveisInspecaoInsId uniqueidentifier NULL,
    DataInspecao datetime NULL,
    DataProximaInspecao datetime NULL,
    NumeroRNC varchar(20) NULL,
    NumeroLacre varchar(20) NULL,
    FrotaNumero varchar(20) NULL,
    NumeroFilme varchar(20) NULL,
    Poses int NULL,
    CertificadoDescontaminacaoNumero varchar(50) NULL,
    CertificadoDescontaminacaoDataEmissao datetime NULL,
    DescontaminadorNome varchar(255) NULL,
    NumeroCIV varchar(20) NULL,
    Observacao varchar(1000) NULL,
    DataVencimento datetime NULL,
    Normas varchar(50) NULL,
    Grupos varchar(50) NULL,
    PrimeiraInspecao bit NULL,
    IsentoCIV bit NULL,
    MotivoTrocaValidade varchar(100) NULL,
    CriadoVersaoPonta varchar(10) NULL
)
GO

CREATE UNIQUE INDEX IX_SIVPP_CIPP_Numero ON SIVPP_CIPP (Principal_EmpresasLlId, NumeroCIPP) WHERE NumeroCIPP <> ''
GO

CREATE TABLE SIVPP_CIPPGruposProdutosPerigosos (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_CIPPId uniqueidentifier NOT NULL,
    Grupo varchar(50) NOT NULL,
    Ordem int NOT NULL,
    CONSTRAINT FK_SIVPP_CIPPGruposProdutosPerigosos_SIVPP_CIPP FOREIGN KEY (SIVPP_CIPPId) REFERENCES SIVPP_CIPP (Id) ON DELETE CASCADE
)
GO

CREATE TABLE SIVPP_FotosManual (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    SIVPP_CIPPId uniqueidentifier NULL,
    SIVPP_CIVId uniqueidentifier NULL,
    Ordem int NOT NULL,
    Imagem varbinary(max) NULL,
    CONSTRAINT FK_SIVPP_FotosManual_SIVPP_CIPP FOREIGN KEY (SIVPP_CIPPId) REFERENCES SIVPP_CIPP (Id)
)
GO

CREATE VIEW SIVPP_CIPP_View AS
SELECT c.*,
    p.NomeRazaoSocial AS Proprietario,
    i.Nome AS InspetorNome, i.Carimbo AS InspetorCarimbo, i.Email AS InspetorEmail, i.CPF AS InspetorCPF, i.Crea AS InspetorCrea,
    r.Nome AS ResponsavelTecnicoNome, r.Carimbo AS ResponsavelTecnicoCarimbo, r.Email AS ResponsavelInspecaoEmail, r.CPF AS ResponsavelTecnicoCPF, r.Crea AS ResponsavelTecnicoCrea
FROM SIVPP_CIPP c
LEFT JOIN Principal_Contatos p ON p.Id = c.Principal_ContatosProprietarioId
LEFT JOIN SIVPP_ResponsaveisInspecao i ON i.Id = c.SIVPP_ResponsaveisInspecaoInsId
LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = c.SIVPP_ResponsaveisInspecaoRTId
GO

CREATE PROCEDURE SIVPP_CIPP_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_CIPP WHERE Id = @Id;
SELECT * FROM SIVPP_CIPPGruposProdutosPerigosos WHERE SIVPP_CIPPId = @Id ORDER BY Ordem
GO

CREATE PROCEDURE SIVPP_CIPP_Add @Id uniqueidentifier, @Principal_EmpresasLlId uniqueidentifier, @SIVPP_InspecaoId uniqueidentifier, @SIVPP_OrdensServicoId uniqueidentifier,
    @SIVPP_OrdensServicoItensId uniqueidentifier, @Principal_ContatosProprietarioId uniqueidentifier, @NumeroCIPP varchar(20), @NumeroCIPPAnterior varchar(20),
    @SIVPP_EquipamentosId uniqueidentifier, @EquipamentoNumero varchar(20), @SIVPP_ResponsaveisInspecaoRTId uniqueidentifier, @SIVPP_ResponsaveisInspecaoInsId uniqueidentifier,
    @DataInspecao datetime, @DataProximaInspecao datetime, @NumeroRNC varchar(20), @NumeroLacre varchar(20), @FrotaNumero varchar(20), @NumeroFilme varchar(20), @Poses int,
    @CertificadoDescontaminacaoNumero varchar(50), @CertificadoDescontaminacaoDataEmissao datetime, @DescontaminadorNome varchar(255), @NumeroCIV varchar(20),
    @Observacao varchar(1000), @DataVencimento datetime, @Normas varchar(50), @Grupos varchar(50), @PrimeiraInspecao bit, @IsentoCIV bit,
    @MotivoTrocaValidade varchar(100), @CriadoVersaoPonta varchar(10) AS
INSERT INTO SIVPP_CIPP (Id, Principal_EmpresasLlId, SIVPP_InspecaoId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, Principal_ContatosProprietarioId, NumeroCIPP,
    NumeroCIPPAnterior, SIVPP_EquipamentosId, EquipamentoNumero, SIVPP_ResponsaveisInspecaoRTId, SIVPP_ResponsaveisInspecaoInsId, DataInspecao, DataProximaInspecao,
    NumeroRNC, NumeroLacre, FrotaNumero, NumeroFilme, Poses, CertificadoDescontaminacaoNumero, CertificadoDescontaminacaoDataEmissao, DescontaminadorNome, NumeroCIV,
    Observacao, DataVencimento, Normas, Grupos, PrimeiraInspecao, IsentoCIV, MotivoTrocaValidade, CriadoVersaoPonta)
VALUES (@Id, @Principal_EmpresasLlId, @SIVPP_InspecaoId, @SIVPP_OrdensServicoId, @SIVPP_OrdensServicoItensId, @Principal_ContatosProprietarioId, @NumeroCIPP,
    @NumeroCIPPAnterior, @SIVPP_EquipamentosId, @EquipamentoNumero, @SIVPP_ResponsaveisInspecaoRTId, @SIVPP_ResponsaveisInspecaoInsId, @DataInspecao, @DataProximaInspecao,
    @NumeroRNC, @NumeroLacre, @FrotaNumero, @NumeroFilme, @Poses, @CertificadoDescontaminacaoNumero, @CertificadoDescontaminacaoDataEmissao, @DescontaminadorNome, @NumeroCIV,
    @Observacao, @DataVencimento, @Normas, @Grupos, @PrimeiraInspecao, @IsentoCIV, @MotivoTrocaValidade, @CriadoVersaoPonta)
GO

CREATE PROCEDURE SIVPP_CIPP_Update @Id uniqueidentifier, @Principal_EmpresasLlId uniqueidentifier, @SIVPP_InspecaoId uniqueidentifier, @SIVPP_OrdensServicoId uniqueidentifier,
    @SIVPP_OrdensServicoItensId uniqueidentifier, @Principal_ContatosProprietarioId uniqueidentifier, @NumeroCIPP varchar(20), @NumeroCIPPAnterior varchar(20),
    @SIVPP_EquipamentosId uniqueidentifier, @EquipamentoNumero varchar(20), @SIVPP_ResponsaveisInspecaoRTId uniqueidentifier, @SIVPP_ResponsaveisInspecaoInsId uniqueidentifier,
    @DataInspecao datetime, @DataProximaInspecao datetime, @NumeroRNC varchar(20), @NumeroLacre varchar(20), @FrotaNumero varchar(20), @NumeroFilme varchar(20), @Poses int,
    @CertificadoDescontaminacaoNumero varchar(50), @CertificadoDescontaminacaoDataEmissao datetime, @DescontaminadorNome varchar(255), @NumeroCIV varchar(20),
    @Observacao varchar(1000), @DataVencimento datetime, @Normas varchar(50), @Grupos varchar(50), @PrimeiraInspecao bit, @IsentoCIV bit,
    @MotivoTrocaValidade varchar(100) AS
UPDATE SIVPP_CIPP SET Principal_EmpresasLlId = @Principal_EmpresasLlId, SIVPP_InspecaoId = @SIVPP_InspecaoId, SIVPP_OrdensServicoId = @SIVPP_OrdensServicoId,
    SIVPP_OrdensServicoItensId = @SIVPP_OrdensServicoItensId, Principal_ContatosProprietarioId = @Principal_ContatosProprietarioId, NumeroCIPP = @NumeroCIPP,
    NumeroCIPPAnterior = @NumeroCIPPAnterior, SIVPP_EquipamentosId = @SIVPP_EquipamentosId, EquipamentoNumero = @EquipamentoNumero,
    SIVPP_ResponsaveisInspecaoRTId = @SIVPP_ResponsaveisInspecaoRTId, SIVPP_ResponsaveisInspecaoInsId = @SIVPP_ResponsaveisInspecaoInsId, DataInspecao = @DataInspecao,
    DataProximaInspecao = @DataProximaInspecao, NumeroRNC = @NumeroRNC, NumeroLacre = @NumeroLacre, FrotaNumero = @FrotaNumero, NumeroFilme = @NumeroFilme, Poses = @Poses,
    CertificadoDescontaminacaoNumero = @CertificadoDescontaminacaoNumero, CertificadoDescontaminacaoDataEmissao = @CertificadoDescontaminacaoDataEmissao,
    DescontaminadorNome = @DescontaminadorNome, NumeroCIV = @NumeroCIV, Observacao = @Observacao, DataVencimento = @DataVencimento, Normas = @Normas, Grupos = @Grupos,
    PrimeiraInspecao = @PrimeiraInspecao, IsentoCIV = @IsentoCIV, MotivoTrocaValidade = @MotivoTrocaValidade
WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_CIPP_Delete @Id uniqueidentifier AS
DELETE FROM SIVPP_CIPP WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_CIPPGruposProdutosPerigosos_Add @Id uniqueidentifier, @SIVPP_CIPPId uniqueidentifier, @Grupo varchar(50), @Ordem int AS
INSERT INTO SIVPP_CIPPGruposProdutosPerigosos (Id, SIVPP_CIPPId, Grupo, Ordem) VALUES (@Id, @SIVPP_CIPPId, @Grupo, @Ordem)
GO

CREATE PROCEDURE SIVPP_CIPPGruposProdutosPerigosos_Update @Id uniqueidentifier, @SIVPP_CIPPId uniqueidentifier, @Grupo varchar(50), @Ordem int AS
UPDATE SIVPP_CIPPGruposProdutosPerigosos SET SIVPP_CIPPId = @SIVPP_CIPPId, Grupo = @Grupo, Ordem = @Ordem WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_CIPPGruposProdutosPerigosos_Delete @Id uniqueidentifier AS
DELETE FROM SIVPP_CIPPGruposProdutosPerigosos WHERE Id = @Id
GO

CREATE TABLE SIVPP_ParametrosFotos (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    Principal_EmpresaId uniqueidentifier NOT NULL,
    TamanhoFoto int NOT NULL,
    AlturaFoto int NOT NULL,
    LarguraFoto int NOT NULL,
    FotoPadraoCIV varchar(3) NOT NULL,
    ValidarVideos bit NOT NULL,
    PastaCopiaVideos nvarchar(255) NULL,
    CopiarVideos bit NOT NULL,
    TamanhoMinimoVideo int NOT NULL,
    FormatoPastaDiaria varchar(12) NULL,
    FormatoVideo varchar(5) NOT NULL,
    TamanhoMaximoPastaVideos varchar(20) NULL,
    PorcentagemOcupacaoMaximaVideosAlerta varchar(20) NULL
)
GO

CREATE VIEW SIVPP_ParametrosFotos_View AS
SELECT f.Id, f.Principal_EmpresaId, f.FotoPadraoCIV, p.PastaFotos
FROM SIVPP_ParametrosFotos f
LEFT JOIN SIVPP_Parametros_View p ON p.Principal_EmpresasId = f.Principal_EmpresaId
GO

CREATE PROCEDURE SIVPP_ParametrosFotos_Get @Id uniqueidentifier AS
SELECT * FROM SIVPP_ParametrosFotos WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_ParametrosFotos_Add @Id uniqueidentifier, @Principal_EmpresaId uniqueidentifier, @TamanhoFoto int, @AlturaFoto int, @LarguraFoto int,
    @FotoPadraoCIV varchar(3), @ValidarVideos bit, @PastaCopiaVideos nvarchar(255), @CopiarVideos bit, @TamanhoMinimoVideo int, @FormatoPastaDiaria varchar(12),
    @FormatoVideo varchar(5), @TamanhoMaximoPastaVideos varchar(20), @PorcentagemOcupacaoMaximaVideosAlerta varchar(20) AS
INSERT INTO SIVPP_ParametrosFotos (Id, Principal_EmpresaId, TamanhoFoto, AlturaFoto, LarguraFoto, FotoPadraoCIV, ValidarVideos, PastaCopiaVideos, CopiarVideos,
    TamanhoMinimoVideo, FormatoPastaDiaria, FormatoVideo, TamanhoMaximoPastaVideos, PorcentagemOcupacaoMaximaVideosAlerta)
VALUES (@Id, @Principal_EmpresaId, @TamanhoFoto, @AlturaFoto, @LarguraFoto, @FotoPadraoCIV, @ValidarVideos, @PastaCopiaVideos, @CopiarVideos,
    @TamanhoMinimoVideo, @FormatoPastaDiaria, @FormatoVideo, @TamanhoMaximoPastaVideos, @PorcentagemOcupacaoMaximaVideosAlerta)
GO

CREATE PROCEDURE SIVPP_ParametrosFotos_Update @Id uniqueidentifier, @Principal_EmpresaId uniqueidentifier, @TamanhoFoto int, @AlturaFoto int, @LarguraFoto int,
    @FotoPadraoCIV varchar(3), @ValidarVideos bit, @PastaCopiaVideos nvarchar(255), @CopiarVideos bit, @TamanhoMinimoVideo int, @FormatoPastaDiaria varchar(12),
    @FormatoVideo varchar(5), @TamanhoMaximoPastaVideos varchar(20), @PorcentagemOcupacaoMaximaVideosAlerta varchar(20) AS
UPDATE SIVPP_ParametrosFotos SET Principal_EmpresaId = @Principal_EmpresaId, TamanhoFoto = @TamanhoFoto, AlturaFoto = @AlturaFoto, LarguraFoto = @LarguraFoto,
    FotoPadraoCIV = @FotoPadraoCIV, ValidarVideos = @ValidarVideos, PastaCopiaVideos = @PastaCopiaVideos, CopiarVideos = @CopiarVideos,
    TamanhoMinimoVideo = @TamanhoMinimoVideo, FormatoPastaDiaria = @FormatoPastaDiaria, FormatoVideo = @FormatoVideo,
    TamanhoMaximoPastaVideos = @TamanhoMaximoPastaVideos, PorcentagemOcupacaoMaximaVideosAlerta = @PorcentagemOcupacaoMaximaVideosAlerta
WHERE Id = @Id
GO

CREATE PROCEDURE SIVPP_ParametrosFotos_Delete @Id uniqueidentifier AS
DELETE FROM SIVPP_ParametrosFotos WHERE Id = @Id
GO

CREATE TABLE ParametrosMailSenderRSW (
    Ativado bit NOT NULL,
    Sabado bit NOT NULL,
    DiariaSemanalmente bit NOT NULL,
    Horario datetime NOT NULL,
    DiaSemana tinyint NOT NULL,
    Remetente nvarchar(255) NULL,
    Destinatario nvarchar(255) NULL,
    ServidorSMTP nvarchar(255) NULL,
    Usuario nvarchar(100) NULL,
    Senha nvarchar(255) NULL
)
GO

CREATE PROCEDURE GetParametrosMailSenderRSW AS
SELECT TOP 1 * FROM ParametrosMailSenderRSW
GO

CREATE PROCEDURE AddParametrosMailSenderRSW @Ativado bit, @Sabado bit, @DiariaSemanalmente bit, @Horario datetime, @DiaSemana tinyint, @Remetente nvarchar(255),
    @Destinatario nvarchar(255), @ServidorSMTP nvarchar(255), @Usuario nvarchar(100), @Senha nvarchar(255) AS
INSERT INTO ParametrosMailSenderRSW (Ativado, Sabado, DiariaSemanalmente, Horario, DiaSemana, Remetente, Destinatario, ServidorSMTP, Usuario, Senha)
VALUES (@Ativado, @Sabado, @DiariaSemanalmente, @Horario, @DiaSemana, @Remetente, @Destinatario, @ServidorSMTP, @Usuario, @Senha)
GO

CREATE PROCEDURE UpdateParametrosMailSenderRSW @Ativado bit, @Sabado bit, @DiariaSemanalmente bit, @Horario datetime, @DiaSemana tinyint, @Remetente nvarchar(255),
    @Destinatario nvarchar(255), @ServidorSMTP nvarchar(255), @Usuario nvarchar(100), @Senha nvarchar(255) AS
UPDATE ParametrosMailSenderRSW SET Ativado = @Ativado, Sabado = @Sabado, DiariaSemanalmente = @DiariaSemanalmente, Horario = @Horario, DiaSemana = @DiaSemana,
    Remetente = @Remetente, Destinatario = @Destinatario, ServidorSMTP = @ServidorSMTP, Usuario = @Usuario, Senha = @Senha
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

CREATE TABLE RelatoriosSivWinViewInspecoesIndicacao (
    Id int NOT NULL,
    NomeRazaoSocial nvarchar(255) NOT NULL,
    AberturaDataHora datetime NOT NULL,
    TipoServico varchar(2) NOT NULL
)
GO
