using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Resources;

namespace SIVRelatorios.Library.Views.ART
{
    /// <summary>
    /// ART_ES_SIVPP_ViewChildInfo (read only object).<br/>
    /// This is a generated <see cref="ART_ES_SIVPP_ViewChildInfo"/> business object.
    /// This class is a child object.
    /// </summary>
    [Serializable]
    public class ART_ES_SIVPP_ViewChildInfo : ReadOnlyBase<ART_ES_SIVPP_ViewChildInfo>
    {
        #region Atributos

        /// <summary>
        /// The order number is text in this view, unlike the int in ARTViewChildInfo. It is also
        /// the identity returned by GetIdValue.
        /// </summary>
        private string _numeroOrdemServico = string.Empty;
        /// <summary>
        /// Loaded from the StatusOrdemServico column and exposed as StatusServico, as text rather
        /// than a byte.
        /// </summary>
        private string _statusOrdemServico = string.Empty;
        private SmartDate _aberturaDataHoraServico = new SmartDate(true);
        private decimal _valorServico;
        private string _nomeContratante = string.Empty;
        private string _cepContratante = string.Empty;
        private string _logradouroContratante = string.Empty;
        private string _numeroEnderecoContratante = string.Empty;
        private string _complementoContratante = string.Empty;
        private string _municipioContratante = string.Empty;
        private string _bairroContratante = string.Empty;
        private string _ufContratante = string.Empty;
        private string _cpfCnpjContratante = string.Empty;
        private string _tipoServico = string.Empty;
        /// <summary>
        /// The default 1 is overwritten on every fetch. A null Dimensao column yields 0, not 1.
        /// </summary>
        private int _dimensao = 1;
        private string _unidade = string.Empty;
        private string _laudoSubGrupoDescricao = string.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Numero Ordem Servico.
        /// </summary>
        /// <value>The Numero Ordem Servico.</value>
        public string NumeroOrdemServico
        {
            get { return this._numeroOrdemServico; }

        }

        /// <summary>
        /// Gets the Status Servico.
        /// </summary>
        /// <value>The Status Servico.</value>
        public string StatusServico
        {
            // The property and column names differ: StatusServico reads what was loaded from
            // StatusOrdemServico.
            get { return this._statusOrdemServico; }
        }

        /// <summary>
        /// Gets a string value representing the Abertura Data Hora Servico.
        /// </summary>
        /// <value>The Abertura Data Hora Servico.</value>
        public string AberturaDataHoraServicoString
        {
            // Day-first pattern. The slash is replaced by the current culture's date separator.
            get { return this._aberturaDataHoraServico.ToString("dd/MM/yyyy"); ; }
        }

        /// <summary>
        /// Raw SmartDate for sorting and comparing. The String variant above is the display form.
        /// </summary>
        public SmartDate AberturaDataHoraServico
        {
            get { return this._aberturaDataHoraServico; }
        }

        /// <summary>
        /// Gets a string value representing the Valor Servico.
        /// </summary>
        /// <value>The Valor Servico.</value>
        public string ValorServicoString
        {
            // Uses the current culture's decimal separator and no fixed number of places.
            get { return this._valorServico.ToString(); }
        }

        /// <summary>
        /// Gets a string value representing the Valor Servico.
        /// </summary>
        /// <value>The Valor Servico.</value>
        public decimal ValorServico
        {
            get { return this._valorServico; }
        }

        /// <summary>
        /// Gets the NomeContratante.
        /// </summary>
        /// <value>The NomeContratante.</value>
        public string NomeContratante
        {
            get { return this._nomeContratante; }
        }

        /// <summary>
        /// Gets a string value representing the CEP Contratante.
        /// </summary>
        /// <value>The CEP Contratante.</value>
        public string CEPContratanteString
        {
            get { return this._cepContratante.ToString(); }
        }

        /// <summary>
        /// Gets the Logradouro Contratante.
        /// </summary>
        /// <value>The Logradouro Contratante.</value>
        public string LogradouroContratante
        {
            get { return this._logradouroContratante; }
        }

        /// <summary>
        /// Gets the Numero Endereco Contratante.
        /// </summary>
        /// <value>The Numero Endereco Contratante.</value>
        public string NumeroEnderecoContratanteString
        {
            get { return this._numeroEnderecoContratante; }
        }

        /// <summary>
        /// Gets the Complemento Contratante.
        /// </summary>
        /// <value>The Complemento Contratante.</value>
        public string ComplementoContratante
        {
            get { return this._complementoContratante; }
        }

        /// <summary>
        /// Gets the Municipio Contratante.
        /// </summary>
        /// <value>The Municipio Contratante.</value>
        public string MunicipioContratante
        {
            get { return this._municipioContratante; }
        }

        /// <summary>
        /// Gets the Municipio Contratante.
        /// </summary>
        /// <value>The Municipio Contratante.</value>
        public string CidadeContratante
        {
            // Alias of MunicipioContratante. Both read the same field.
            get { return this._municipioContratante; }
        }

        /// <summary>
        /// Gets the Bairro Contratante.
        /// </summary>
        /// <value>The Bairro Contratante.</value>
        public string BairroContratante
        {
            get { return this._bairroContratante; }
        }

        /// <summary>
        /// Gets the UF Contratante.
        /// </summary>
        /// <value>The UF Contratante.</value>
        public string UFContratante
        {
            get { return this._ufContratante; }
        }

        /// <summary>
        /// Gets the CPF CNPJ Contratante.
        /// </summary>
        /// <value>The CPF CNPJ Contratante.</value>
        public string CpfCnpjContratante
        {
            get { return this._cpfCnpjContratante; }
        }

        /// <summary>
        /// Gets the Tipo Servico.
        /// </summary>
        /// <value>The Tipo Servico.</value>
        public string TipoServico
        {
            get { return this._tipoServico; }
        }

        /// <summary>
        /// Gets the Dimensao.
        /// </summary>
        /// <value>The Dimensao.</value>
        public int Dimensao
        {
            get { return this._dimensao; }
        }

        /// <summary>
        /// Gets the Unidade.
        /// </summary>
        /// <value>The Unidade.</value>
        public string Unidade
        {
            get { return this._unidade; }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Returns the value that will be used as
        /// PrimaryKey if overridden.
        /// </summary>
        protected override object GetIdValue()
        {
            // Identity is the order number text, so rows sharing it count as the same object. A
            // null column gives an empty text, which every such row then shares.
            return _numeroOrdemServico;
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Called once per reader row by the owning list. Every column read in FetchObject must
        /// exist in the result set or the read throws.
        /// </summary>
        internal static ART_ES_SIVPP_ViewChildInfo GetART_ES_SIVPP_ViewChildInfo(SafeDataReader dr)
        {
            return new ART_ES_SIVPP_ViewChildInfo(dr);
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ART_ES_SIVPP_ViewChildInfo"/> class
        /// from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private ART_ES_SIVPP_ViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion // Constructor

        #region Data Access

        /// <summary>
        /// Loads default values from the database.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);



        }
        /// <summary>
        /// Lê os dados do objeto
        /// </summary>
        /// <param name="dr">O objeto que irá receber os dados</param>
        private void FetchObject(SafeDataReader dr)
        {
            // NumeroOrdemServico
            this._numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            // AberturaDataHoraServico
            this._aberturaDataHoraServico = dr.GetSmartDate("AberturaDataHoraServico");
            // ValorServico
            this._valorServico = dr.GetDecimal("ValorServico");
            // CpfCnpjContratante
            this._cpfCnpjContratante = dr.GetString("CPFCNPJContratante");
            // NomeContratante
            this._nomeContratante = dr.GetString("NomeContratante");
            // LogradouroContratante
            this._logradouroContratante = dr.GetString("LogradouroContratante");
            // NumeroEnderecoContratante
            this._numeroEnderecoContratante = dr.GetString("NumeroEnderecoContratante");
            // ComplementoContratante
            this._complementoContratante = dr.GetString("ComplementoContratante");
            // BairroContratante
            this._bairroContratante = dr.GetString("BairroContratante");
            // MunicipioContratante
            this._municipioContratante = dr.GetString("MunicipioContratante");
            // UFContratante
            this._ufContratante = dr.GetString("UFContratante");
            // CEPContratante
            this._cepContratante = dr.GetString("CEPContratante");
            // Dimensao
            this._dimensao = dr.GetInt32("Dimensao");
            // Unidade
            this._unidade = dr.GetString("Unidade");
            // TipoServico
            this._tipoServico = dr.GetString("TipoServico");
            // StatusOrdemServico
            this._statusOrdemServico = dr.GetString("StatusOrdemServico");

        }

        #endregion


    }
}
