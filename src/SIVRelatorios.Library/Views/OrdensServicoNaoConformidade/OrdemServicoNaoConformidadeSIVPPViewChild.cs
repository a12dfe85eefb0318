/*
 * Represents one service order row of the SIVPP nonconformity report in read-only form.
 * OrdemServicoNaoConformidadeSIVPPViewList calls the internal factory for each reader row.
 * FetchObject copies the columns, turning the two status codes into enums through the list-value
 * helpers and Aprovado into a nullable flag. Several getters substitute a dash for empty text so
 * that report cells show something visible.
 */
namespace SIVRelatorios.Library.Views.OrdensServicoNaoConformidade
{
    using System;
    using System.Data.SqlClient;
    using SIVPP.Library.Listas;
    using Csla;
    using Csla.Data;

    [Serializable]
    public class OrdemServicoNaoConformidadeSIVPPViewChild : ReadOnlyBase<OrdemServicoNaoConformidadeSIVPPViewChild>
    {
        #region Not Properties

        private String _numeroOrdemServico = string.Empty;
        /// <summary>
        /// SmartDate(false) means an empty date is treated as the maximum rather than the minimum;
        /// FetchObject passes this same setting to GetSmartDate.
        /// </summary>
        private SmartDate _aberturaData = new SmartDate(false);
        private String _tipoServico = string.Empty;
        private String _portariaInmetro = string.Empty;
        private String _especieVeiculo = string.Empty;
        private String _tipoVeiculo = string.Empty;
        private Guid _sivpp_UsuarioConclusaoId = Guid.Empty;
        private StatusOrdemServicoEnum _situacaoServico;
        /// <summary>
        /// Three states: true, false, or null when the Aprovado column gives no value.
        /// </summary>
        private Boolean? _aprovado;
        private String _inspetorCiv = string.Empty;
        private String _inspetorCipp = string.Empty;
        private String _inspetorDescontaminacao = string.Empty;
        private SituacaoInspecaoEnum _inspecaoSituacao;
        #endregion

        #region Properties

        public String NumeroOrdemServicoString
        {
            // Pads with zeros to six characters, e.g. "42" becomes "000042"; a longer number is
            // returned unchanged.
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        public String NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public SmartDate AberturaDataHora
        {
            get { return _aberturaData; }
        }

        public String AberturaDataHoraString
        {
            get { return _aberturaData.ToString("dd/MM/yyyy"); }
        }

        public String TipoServico
        {
            get { return _tipoServico; }
        }

        public String PortariaInmetro
        {
            get
            {
                // Returns a dash without storing it, unlike EspecieVeiculo and TipoVeiculo, whose
                // getters overwrite the empty field with the dash.
                if (String.IsNullOrEmpty(_portariaInmetro))
                {
                    return "-";
                }
                else
                {
                    return _portariaInmetro;
                }
            }
        }

        public String EspecieVeiculo
        {
            get
            {
                // The first read replaces an empty field with a dash, so later reads return the
                // stored dash.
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

        public Guid SIVPP_UsuarioConclusaoId
        {
            get { return _sivpp_UsuarioConclusaoId; }
        }

        public StatusOrdemServicoEnum SituacaoServico
        {
            get { return _situacaoServico; }
        }

        public Boolean? Aprovado
        {
            get { return _aprovado; }
        }

        public String InspetorCiv
        {
            get { return _inspetorCiv; }
        }

        public String InspetorCipp
        {
            get { return _inspetorCipp; }
        }

        public String InspetorDescontaminacao
        {
            get { return _inspetorDescontaminacao; }
        }

        public SituacaoInspecaoEnum InspecaoSituacao
        {
            get { return _inspecaoSituacao; }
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

        internal static OrdemServicoNaoConformidadeSIVPPViewChild GetServicoNaoConformidadeSIVPPViewChild(SafeDataReader dr)
        { return new OrdemServicoNaoConformidadeSIVPPViewChild(dr); }

        private OrdemServicoNaoConformidadeSIVPPViewChild(SafeDataReader dr) { this.Fetch(dr); }

        private void Fetch(SafeDataReader dr) { FetchObject(dr); }

        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _aberturaData = dr.GetSmartDate("AberturaDataHora", _aberturaData.EmptyIsMin);
            _tipoServico = dr.GetString("TipoServico");
            // The PortariaInmetro property is filled from the ServicoDescricao column.
            _portariaInmetro = dr.GetString("ServicoDescricao");
            _especieVeiculo = dr.GetString("EspecieTipoVeiculo");
            // Both vehicle fields read the same EspecieTipoVeiculo column, so EspecieVeiculo and
            // TipoVeiculo return the same text.
            _tipoVeiculo = dr.GetString("EspecieTipoVeiculo");
            // The status columns arrive as text codes and are mapped to enum values by the
            // list-value helpers.
            _situacaoServico = StatusOrdemServicoListValue.GetEnum(dr.GetString("SituacaoServico"));
            _sivpp_UsuarioConclusaoId = dr.GetGuid("SIVPP_UsuarioConclusaoId");
            _inspetorCiv = dr.GetString("NomeInspetorCIV");
            _inspetorCipp = dr.GetString("NomeInspetorCIPP");
            _inspetorDescontaminacao = dr.GetString("NomeInspetorDescontaminacao");
            _inspecaoSituacao = SituacaoInspecaoListValue.GetEnum(dr.GetString("InspecaoSituacao"));

            // Only a non-null value from GetValue is read as a boolean; otherwise Aprovado is set
            // to null instead of defaulting to false.
            if (dr.GetValue("Aprovado") != null)
                _aprovado = dr.GetBoolean("Aprovado");
            else
                _aprovado = null;
        }

        #endregion
    }
}
