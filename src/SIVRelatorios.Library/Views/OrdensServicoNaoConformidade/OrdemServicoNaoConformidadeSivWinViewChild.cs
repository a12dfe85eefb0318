/*
 * Represents one service order row of the SivWin nonconformity report in read-only form.
 * OrdemServicoNaoConformidadeSivWinViewList calls the internal factory for each reader row.
 * FetchObject copies the columns, falling back to Serpro columns when the primary ones are empty,
 * and builds composite labels by taking the first non-empty of several columns. Many getters
 * replace empty text with a dash, and StatusServico turns an open order past its return deadline
 * into Expirado when read.
 */
namespace SIVRelatorios.Library.Views.OrdensServicoNaoConformidade
{
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using SIVRelatorios.Library.Listas;
    using SIV.Library.Servicos;
    using SIVRelatorios.Library.Enums;

    [Serializable]
    public class OrdemServicoNaoConformidadeSivWinViewChild : ReadOnlyBase<OrdemServicoNaoConformidadeSivWinViewChild>
    {
        #region Not Properties

        private Int32 _numeroOrdemServico;
        /// <summary>
        /// Built with SmartDate(false), so an empty date counts as the maximum rather than the
        /// minimum; FetchObject keeps that setting when it reads the column.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);
        private String _tipoCsvNome = string.Empty;
        private Int32 _portariaId;
        private String _portariaInmetro = string.Empty;
        private String _tipoLaudoNome = string.Empty;
        private String _subGrupo = string.Empty;
        private String _projetoSisLitIdentificacao = string.Empty;
        private String _nomeProjeto = string.Empty;
        /// <summary>
        /// Holds the first non-empty of PortariaInmetro, SubGrupo and ProjetoSisLitIdentificacao,
        /// as chosen in FetchObject.
        /// </summary>
        private String _portariaSubGrupoNomeProjetoTipoServico = string.Empty;
        /// <summary>
        /// Holds the first non-empty of TipoCsvNome, TipoLaudoNome, NomeProjeto and
        /// TipoCsvSerproNome.
        /// </summary>
        private String _tipoCsvTipoLaudoProjetoTipoServico = string.Empty;
        private String _especieVeiculo = string.Empty;
        private String _tipoVeiculo = string.Empty;
        private StatusServico _statusServico;
        private StatusInspecao _statusInspecao;
        private string _inspetor = string.Empty;
        private SmartDate _dataLimiteRetorno = new SmartDate(false);
        private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;
        private String _portaria = string.Empty;
        private SituacaoVeiculoInspecao _situacaoVeiculo;
        /// <summary>
        /// Never filled by FetchObject; it stays 0 until a caller assigns it through the
        /// NumeroInspecoes setter.
        /// </summary>
        private Int32 _numeroInspecoes;
        private string _responsavelTecnico = string.Empty;

        #endregion

        #region Properties

        public String NumeroOrdemServicoString
        {
            // Zero-pads the integer order number to six digits, e.g. 1234 becomes "001234".
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        public DateTime AberturaDataHora
        {
            // Returns the underlying DateTime, so an empty SmartDate built with SmartDate(false)
            // comes back as DateTime.MaxValue here.
            get { return _aberturaDataHora.Date; }
        }

        public String AberturaDataHoraString
        {
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public String TipoCsvNome
        {
            get
            {
                // The first read on an empty field stores a dash in it, so this getter changes
                // object state. The other dash getters below work the same way, except Portaria.
                if (String.IsNullOrEmpty(_tipoCsvNome)) _tipoCsvNome = "-";
                return _tipoCsvNome;
            }
        }

        public int PortariaId
        {
            get { return _portariaId; }
        }

        public String PortariaInmetro
        {
            get
            {
                if (String.IsNullOrEmpty(_portariaInmetro)) _portariaInmetro = "-";
                return _portariaInmetro;
            }
        }

        public String TipoLaudoNome
        {
            get
            {
                if (String.IsNullOrEmpty(_tipoLaudoNome)) _tipoLaudoNome = "-";
                return _tipoLaudoNome;
            }
        }

        public String SubGrupo
        {
            get
            {
                if (String.IsNullOrEmpty(_subGrupo)) _subGrupo = "-";
                return _subGrupo;
            }
        }

        public String ProjetoSisLitIdentificacao
        {
            get
            {
                if (String.IsNullOrEmpty(_projetoSisLitIdentificacao)) _projetoSisLitIdentificacao = "-";
                return _projetoSisLitIdentificacao;
            }
        }

        public String NomeProjeto
        {
            get
            {
                if (String.IsNullOrEmpty(_nomeProjeto)) _nomeProjeto = "-";
                return _nomeProjeto;
            }
        }

        public String PortariaSubGrupoNomeProjetoTipoServico
        {
            get { return _portariaSubGrupoNomeProjetoTipoServico; }
        }

        public String TipoCsvTipoLaudoProjetoTipoServico
        {
            get { return _tipoCsvTipoLaudoProjetoTipoServico; }
        }

        public String EspecieVeiculo
        {
            get
            {
                if (String.IsNullOrEmpty(_especieVeiculo)) _especieVeiculo = "-";
                return _especieVeiculo;
            }

        }

        public String TipoVeiculo
        {
            get
            {
                if (String.IsNullOrEmpty(_tipoVeiculo)) _tipoVeiculo = "-";
                return _tipoVeiculo;
            }
        }

        public StatusServico StatusServico
        {
            get
            {
                // An Aberto order whose return deadline date is before today is switched to
                // Expirado and stored, so later reads return Expirado without rechecking. For
                // example, an open order whose deadline was yesterday reads as Expirado.
                if (_statusServico == StatusServico.Aberto && _dataLimiteRetorno.Date < DateTime.Today)
                {
                    _statusServico = StatusServico.Expirado;
                }

                return _statusServico;
            }
        }

        public String Inspetor
        {
            get
            {
                if (String.IsNullOrEmpty(_inspetor)) _inspetor = "-";
                return _inspetor;
            }
        }

        public StatusInspecao StatusInspecao
        {
            get { return _statusInspecao; }
        }

        public DateTime DataLimiteRetorno
        {
            get
            {
                return _dataLimiteRetorno.Date;
            }
        }

        public string DataLimiteRetornoString
        {
            // Uses the date's Date value directly, so an empty deadline prints as the maximum date
            // rather than as blank text.
            get { return _dataLimiteRetorno.Date.ToString("dd/MM/yyyy"); }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoServico
        {
            get { return _tipoServico; }
        }

        public String Portaria
        {
            get
            {
                // Returns a dash without storing it, so the field itself stays empty.
                if (String.IsNullOrEmpty(_portaria)) return "-";
                return _portaria;
            }
        }

        public SituacaoVeiculoInspecao SituacaoVeiculo
        {
            get { return _situacaoVeiculo; }
        }

        public int NumeroInspecoes
        {
            get { return _numeroInspecoes; }
            set { _numeroInspecoes = value; }
        }

        public String ResponsavelTecnico
        {
            get { return _responsavelTecnico; }
        }


        #endregion

        #region PrimaryKey

        /// <summary>
        /// Determina a chave primaria para ListaBase
        /// Retorna o Id no caso do Item.
        /// </summary>
        protected override object GetIdValue() { return _numeroOrdemServico; }

        #endregion

        #region Constructor and DataAccess Methods

        internal static OrdemServicoNaoConformidadeSivWinViewChild GetServicoNaoConformidadeSivWinViewChild(SafeDataReader dr)
        { return new OrdemServicoNaoConformidadeSivWinViewChild(dr); }

        private OrdemServicoNaoConformidadeSivWinViewChild(SafeDataReader dr) { this.Fetch(dr); }

        private void Fetch(SafeDataReader dr) { FetchObject(dr); }

        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            // GetSmartDate is given the field's own EmptyIsMin flag, so the fetched date keeps the
            // SmartDate(false) behaviour for empty values.
            _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin);
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // The Serpro columns are a fallback, consulted only when the primary CSV and vehicle
            // columns come back empty.
            if (String.IsNullOrEmpty(_tipoCsvNome)) _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            _portariaId = dr.GetInt32("PortariaId");
            _portariaInmetro = dr.GetString("PortariaInmetro");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _subGrupo = dr.GetString("SubGrupo");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            _nomeProjeto = dr.GetString("NomeProjeto");
            _especieVeiculo = dr.GetString("EspecieVeiculo");
            if(String.IsNullOrEmpty(_especieVeiculo)) _especieVeiculo = dr.GetString("EspecieVeiculoSerpro");
            _tipoVeiculo = dr.GetString("TipoVeiculo");
            if (String.IsNullOrEmpty(_tipoVeiculo)) _tipoVeiculo = dr.GetString("TipoVeiculoSerpro");
            // These columns are read as bytes and cast directly to the enums, so the stored
            // numbers must match the enum values.
            _statusServico = (StatusServico)dr.GetByte("StatusServico");
            _statusInspecao = (StatusInspecao)dr.GetByte("StatusInspecao");
            // The deadline is read with DateTimeKind.Local, matching the comparison against
            // DateTime.Today in StatusServico.
            _dataLimiteRetorno = dr.GetSmartDate("DataLimiteRetorno", _dataLimiteRetorno.EmptyIsMin, DateTimeKind.Local);
            _tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
            _inspetor = dr.GetString("NomeInspetor");
            // Priority order is portaria number, then subgroup, then SisLit project
            // identification; later columns are consulted only while the value is still empty.
            _portariaSubGrupoNomeProjetoTipoServico = dr.GetString("PortariaInmetro");
            if (String.IsNullOrEmpty(_portariaSubGrupoNomeProjetoTipoServico)) _portariaSubGrupoNomeProjetoTipoServico = dr.GetString("SubGrupo");
            if (String.IsNullOrEmpty(_portariaSubGrupoNomeProjetoTipoServico)) _portariaSubGrupoNomeProjetoTipoServico = dr.GetString("ProjetoSisLitIdentificacao");
            // Example: with TipoCsvNome empty and TipoLaudoNome set, the value is TipoLaudoNome,
            // and NomeProjeto and TipoCsvSerproNome are not looked at.
            _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("TipoCsvNome");
            if (String.IsNullOrEmpty(_tipoCsvTipoLaudoProjetoTipoServico)) _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("TipoLaudoNome");
            if (String.IsNullOrEmpty(_tipoCsvTipoLaudoProjetoTipoServico)) _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("NomeProjeto");
            if (String.IsNullOrEmpty(_tipoCsvTipoLaudoProjetoTipoServico)) _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("TipoCsvSerproNome");
            // Portaria starts from PortariaDescricao, unlike the composite above, which starts
            // from PortariaInmetro; the same subgroup and project fallbacks follow.
            _portaria = dr.GetString("PortariaDescricao");
            if(String.IsNullOrEmpty(_portaria)) _portaria = dr.GetString("SubGrupo");
            if(String.IsNullOrEmpty(_portaria)) _portaria = dr.GetString("ProjetoSisLitIdentificacao");
            _situacaoVeiculo = (SituacaoVeiculoInspecao)dr.GetByte("SituacaoVeiculo");
            _responsavelTecnico = dr.GetString("NomeResponsavelTecnico");
        }

        #endregion
    }
}
