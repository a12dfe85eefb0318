/*
 * Holds one read-only row of the SivWin ART view: order number, opening date, status and value,
 * the contracting party's name, document and address, and the service type, dimension, unit and
 * subgroup description. Instances are made only through GetART_ES_ViewChildInfo, which
 * ART_ES_ViewListInfo calls once per row while the reader is positioned on that row. The
 * constructor copies every column into private fields through FetchObject, and nothing changes
 * them afterwards. Properties return those fields, some as display strings, and the order number
 * is the identity value.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using SIVRelatorios.Library.Resources;
using SIVPP.Library.Properties;

namespace SIVRelatorios.Library.Views.ART
{
    [Serializable()]
    public class ART_ES_ViewChildInfo : ReadOnlyBase<ART_ES_ViewChildInfo>
    {
        #region Variaveis
        private Int32 _numeroOrdemServico = 0;
        /// <summary>
        /// The true argument makes an empty SmartDate be treated as the smallest date.
        /// </summary>
        private SmartDate _aberturaDataHoraServico = new SmartDate(true);
        private Int32 _statusServico = 0;
        private Decimal _valorServico = Decimal.Zero;
        private String _nomeContratante = string.Empty;
        private String _cepContratante = string.Empty;
        private String _logradouroContratante = string.Empty;
        private String _numeroEnderecoContratante = string.Empty;
        private String _complementoContratante = string.Empty;
        private String _municipioContratante = string.Empty;
        private String _bairroContratante = string.Empty;
        private String _ufContratante = string.Empty;
        private String _cpfCnpjContratante = string.Empty;
        private String _tipoServico = string.Empty;
        private Int32 _dimensao = 1;
        private String _unidade = String.Empty;
        private String _laudoSubGrupoDescricao = String.Empty;
        #endregion

        #region Propriedades
        /// <summary>
        /// The integer is returned as text, so 1234 becomes "1234".
        /// </summary>
        public String NumeroOrdemServico
        {
            get { return _numeroOrdemServico.ToString(); }
        }
        public Int32 StatusServico
        {
            get { return _statusServico; }
        }
        public String AberturaDataHoraServicoString
        {
            // The format is day/month/year, so only the date part of the opening time is shown.
            get { return _aberturaDataHoraServico.ToString("dd/MM/yyyy"); }
        }
        public SmartDate AberturaDataHoraServico
        {
            get { return _aberturaDataHoraServico; }
        }
        public String ValorServicoString
        {
            // This uses the current culture, so the decimal separator depends on the thread's
            // culture settings.
            get { return _valorServico.ToString(); }
        }
        public Decimal ValorServico
        {
            get { return _valorServico; }
        }
        public String NomeContratante
        {
            get { return _nomeContratante; }
        }
        public String CEPContratanteString
        {
            get { return _cepContratante.ToString(); }
        }
        public String LogradouroContratante
        {
            get { return _logradouroContratante; }
        }
        public String NumeroEnderecoContratanteString
        {
            get { return _numeroEnderecoContratante; }
        }
        public String ComplementoContratante
        {
            get { return _complementoContratante; }
        }
        public String MunicipioContratante
        {
            get { return _municipioContratante; }
        }
        /// <summary>
        /// Returns the same field as MunicipioContratante, exposing it under a second name.
        /// </summary>
        public String CidadeContratante
        {
            get { return _municipioContratante; }
        }
        public String BairroContratante
        {
            get { return _bairroContratante; }
        }
        public String UFContratante
        {
            get { return _ufContratante; }
        }
        public String CpfCnpjContratante
        {
            get { return _cpfCnpjContratante; }
        }
        public String TipoServico
        {
            get { return _tipoServico; }
        }
        public Int32 Dimensao
        {
            get { return _dimensao; }
        }
        public String Unidade
        {
            get { return _unidade; }
        }
        public String LaudoSubGrupoDescricao
        {
            get { return _laudoSubGrupoDescricao; }
        }
        #endregion

        public Int32 _servicoStatus {get;set;}

        #region ValoresPadrao
        /// <summary>
        /// The order number is returned as the identity value the CSLA base class uses for
        /// equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        } 
        #endregion

        #region Factory Methods
        /// <summary>
        /// ART_ES_ViewListInfo calls this once per row, with the reader already positioned on that
        /// row.
        /// </summary>
        internal static ART_ES_ViewChildInfo GetART_ES_ViewChildInfo(SafeDataReader dr)
        {
            return new ART_ES_ViewChildInfo(dr);
        }

        private ART_ES_ViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Each name must match a column of the view, or the read throws. SafeDataReader turns
            // null columns into 0, empty strings or an empty SmartDate.
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _aberturaDataHoraServico = dr.GetSmartDate("AberturaDataHoraServico");
            _valorServico = dr.GetDecimal("ValorServico");
            _cpfCnpjContratante = dr.GetString("CPFCNPJContratante");
            _nomeContratante = dr.GetString("NomeContratante");
            _logradouroContratante = dr.GetString("LogradouroContratante");
            _numeroEnderecoContratante = dr.GetString("NumeroEnderecoContratante");
            _complementoContratante = dr.GetString("ComplementoContratante");
            _bairroContratante = dr.GetString("BairroContratante");
            _municipioContratante = dr.GetString("MunicipioContratante");
            _ufContratante = dr.GetString("UFContratante");
            _cepContratante = dr.GetString("CEPContratante");
            _dimensao = dr.GetInt32("Dimensao");
            _unidade = dr.GetString("Unidade");
            _tipoServico = dr.GetString("TipoServico");
            // The column is read as a byte, so in the view it must be a tinyint, and the value is
            // widened to Int32 here. ART_ES_ViewListInfo leaves out rows where this value equals
            // 2.
            _statusServico = dr.GetByte("StatusServico");
            _laudoSubGrupoDescricao = dr.GetString("LaudoSubGrupoDescricao");
        }
        #endregion
    }
}
