using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Resources;

namespace SIVRelatorios.Library.Views.ART
{
    /// <summary>
    /// ART_PR_SIVPP_ViewChildInfo (read only object).<br/>
    /// This is a generated <see cref="ART_PR_SIVPP_ViewChildInfo"/> business object.
    /// This class is a child object.
    /// </summary>
    [Serializable]
    public class ART_PR_SIVPP_ViewChildInfo : ReadOnlyBase<ART_PR_SIVPP_ViewChildInfo>
    {
        #region Atributos
        /// <summary>
        /// Text order number, also returned by GetIdValue as the identity.
        /// </summary>
        private string _numeroOrdemServico = string.Empty;
        /// <summary>
        /// DateTime rather than SmartDate. A null AberturaDataHoraServico arrives as
        /// DateTime.MinValue, so an absent date shows as the minimum date instead of blank.
        /// </summary>
        private DateTime _dataAbertura = DateTime.MinValue;
        private string _nomeRazaoSocialContratante = string.Empty;
        private string _tipoServico = string.Empty;
        private string _statusOs = string.Empty;
        private string _numeroEquipamento = string.Empty;
        private string _placa = string.Empty;
        /// <summary>
        /// Filled from the CPF_CNPJ column, not the CPFCNPJContratante column used by the other
        /// views.
        /// </summary>
        private string _cpfCnpjContratante = string.Empty;
        private string _numeroCIV = string.Empty;
        private string _numeroCIPP = string.Empty;
        /// <summary>
        /// Filled from the SituacaoInspecao column, stored as text.
        /// </summary>
        private string _statusInspecao = string.Empty;
        /// <summary>
        /// DateTime.MinValue when the column is null. The list's period filter runs on this column.
        /// </summary>
        private DateTime _inspecaoConclusaoDataHora = DateTime.MinValue;
        private decimal _valorServico;
        private string _telefoneDDDContratante = string.Empty;
        private string _telefoneContratante = string.Empty;
        private string _bairroContratante = string.Empty;
        private string _cepContratante = string.Empty;
        private string _ufContratante = string.Empty;
        private string _municipioContratante = string.Empty;
        private string _numeroEnderecoContratante = string.Empty;
        private string _logradouroContratante = string.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Status Inspecao.
        /// </summary>
        /// <value>The Status Inspecao.</value>
        public string StatusInspecao
        {
            get { return this._statusInspecao; }
        }

        public string NumeroCIPP
        {
            get { return this._numeroCIPP; }
        }

        public string NumeroCIV
        {
            get { return this._numeroCIV; }
        }

        public string CpfCnpjContratante
        {
            get { return this._cpfCnpjContratante; }
        }

        public string Placa
        {
            get { return this._placa; }
        }

        public string NumeroEquipamento
        {
            get { return this._numeroEquipamento; }
        }

        public string StatusOs
        {
            get { return this._statusOs; }
        }


        public string TipoServico
        {
            get { return this._tipoServico; }
        }

        public string NomeRazaoSocialContratante
        {
            get { return this._nomeRazaoSocialContratante; }
        }

        public decimal ValorServico
        {
            get { return this._valorServico; }
        }

        public DateTime DataAbertura
        {
            get { return this._dataAbertura; }
        }

        public string NumeroOrdemServico
        {
            get { return this._numeroOrdemServico; }
        }

        /// <summary>
        /// Gets the Inspecao Conclusao Data Hora.
        /// </summary>
        /// <value>The Inspecao Conclusao Data Hora.</value>
        public DateTime InspecaoConclusaoDataHora
        {
            get { return this._inspecaoConclusaoDataHora; }
        }

        /// <summary>
        /// Gets the Telefone DDD Contratante.
        /// </summary>
        /// <value>The Telefone DDD Contratante.</value>
        public string TelefoneDDDContratante
        {
            get { return this._telefoneDDDContratante; }
        }

        /// <summary>
        /// Gets the Telefone Contratante.
        /// </summary>
        /// <value>The Telefone Contratante.</value>
        public string TelefoneContratante
        {
            get { return this._telefoneContratante; }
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
        /// Gets the CEP Contratante.
        /// </summary>
        /// <value>The CEP Contratante.</value>
        public string CepContratante
        {
            get { return this._cepContratante; }
        }

        /// <summary>
        /// Gets the UF Contratante.
        /// </summary>
        /// <value>The UF Contratante.</value>
        public string UfContratante
        {
            get { return this._ufContratante; }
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
        /// Gets the Numero Endereco Contratante.
        /// </summary>
        /// <value>The Numero Endereco Contratante.</value>
        public string NumeroEnderecoContratante
        {
            get { return this._numeroEnderecoContratante; }
        }

        /// <summary>
        /// Gets the Logradouro Contratante.
        /// </summary>
        /// <value>The Logradouro Contratante.</value>
        public string LogradouroContratante
        {
            get { return this._logradouroContratante; }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Returns the value that will be used as
        /// PrimaryKey if overridden.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Called once per reader row by ART_PR_SIVPP_ViewListInfo, with the reader positioned on
        /// that row.
        /// </summary>
        internal static ART_PR_SIVPP_ViewChildInfo GetART_PR_SIVPP_ViewChildInfo(SafeDataReader dr)
        {
            return new ART_PR_SIVPP_ViewChildInfo(dr);
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ART_PR_SIVPP_ViewChildInfo"/> class
        /// from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private ART_PR_SIVPP_ViewChildInfo(SafeDataReader dr)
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
            this._dataAbertura = dr.GetDateTime("AberturaDataHoraServico");
            // ValorServico
            this._valorServico = dr.GetDecimal("ValorServico");
            // nomecontratante
            this._nomeRazaoSocialContratante = dr.GetString("NomeContratante");
            // tipo serviço
            this._tipoServico = dr.GetString("TipoServico");
            // status os
            this._statusOs = dr.GetString("StatusOrdemServico");
            // numero equipamento
            this._numeroEquipamento = dr.GetString("NumeroEquipamento");
            //placa
            this._placa = dr.GetString("Placa");
            // The column name differs from the one used by the other views.
            this._cpfCnpjContratante = dr.GetString("CPF_CNPJ");
            this._numeroCIPP = dr.GetString("NumeroCIPP");
            this._numeroCIV = dr.GetString("NumeroCIV");
            // GetPorPeriodoTipo drops rows where this same column is 'CA'.
            this._statusInspecao = dr.GetString("SituacaoInspecao");
            // A null value becomes DateTime.MinValue rather than throwing.
            this._inspecaoConclusaoDataHora = dr.GetDateTime("InspecaoConclusaoDataHora");
            // Todos da área
            this._telefoneDDDContratante = dr.GetString("TelefoneDDDContratante");
            this._telefoneContratante = dr.GetString("TelefoneContratante");
            this._bairroContratante = dr.GetString("BairroContratante");
            this._cepContratante = dr.GetString("CepContratante");
            this._ufContratante = dr.GetString("UfContratante");
            this._municipioContratante = dr.GetString("MunicipioContratante");
            this._numeroEnderecoContratante = dr.GetString("NumeroEnderecoContratante");
            this._logradouroContratante = dr.GetString("LogradouroContratante");
        }


        #endregion


    }
}
