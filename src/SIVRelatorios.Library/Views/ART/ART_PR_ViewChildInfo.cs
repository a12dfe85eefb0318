using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Resources;

namespace SIVRelatorios.Library.Views.ART
{
    /// <summary>
    /// ART_PR_ViewChildInfo (read only object).<br/>
    /// This is a generated <see cref="ART_PR_ViewChildInfo"/> business object.
    /// This class is a child object.
    /// </summary>
    public class ART_PR_ViewChildInfo : ReadOnlyBase<ART_PR_ViewChildInfo>
    {
        #region Atributos

        private string _placa = string.Empty;
        private string _nomeContratante = string.Empty;
        private string _cpfCnpj = string.Empty;
        private decimal _valorServico;
        private string _tipoServico = string.Empty;
        /// <summary>
        /// The order number is an int in this view. It is exposed as NumeroOrdemServico, but the
        /// identity is NumeroCsv.
        /// </summary>
        private int _numeroOs;
        /// <summary>
        /// Holds either the Serpro CSV text or "number-digit" built in FetchObject. It is also the
        /// identity.
        /// </summary>
        private string _numeroCsv = string.Empty;
        /// <summary>
        /// DateTime.MinValue when the column is null. The same holds for the other DateTime fields.
        /// </summary>
        private DateTime _certificadoEmitidoDataHora = DateTime.MinValue;
        private string _tipoCsvNome = string.Empty;
        /// <summary>
        /// Read from a byte column. GetPorPeriodo keeps only rows where this and StatusServico
        /// equal 1.
        /// </summary>
        private int _statusInspecao;
        private int _statusServico;
        private DateTime _aberturaDataHoraServico = DateTime.MinValue;
        private string _telefoneDDDContratante = string.Empty;
        private string _telefoneContratante = string.Empty;
        private string _bairroContratante = string.Empty;
        private string _cepContratante = string.Empty;
        private string _ufContratante = string.Empty;
        private string _municipioContratante = string.Empty;
        private string _numeroEnderecoContratante = string.Empty;
        private string _logradouroContratante = string.Empty;
        private DateTime _inspecaoEmissaoDataHora = DateTime.MinValue;
        private string _numeroCsvSerpro = string.Empty;
        /// <summary>
        /// Decides which column supplies NumeroCsv.
        /// </summary>
        private bool _csvAssinadoSerpro;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Tipo Csv Nome.
        /// </summary>
        /// <value>The Tipo Csv Nome.</value>
        public string TipoCsvNome
        {
            get { return this._tipoCsvNome; }
        }


        public int StatusServico
        {
            get { return this._statusServico; }
        }

        public int StatusInspecao
        {
            get { return this._statusInspecao; }
        }

        public int NumeroOrdemServico
        {
            get { return this._numeroOs; }
        }


        /// <summary>
        /// Gets the Certificado Emitido Data Hora.
        /// </summary>
        /// <value>The Certificado Emitido Data Hora.</value>
        public DateTime CertificadoEmitidoDataHora
        {
            get { return this._certificadoEmitidoDataHora; }
        }

        /// <summary>
        /// Gets the Numero Csv.
        /// </summary>
        /// <value>The Numero Csv.</value>
        public string NumeroCsv
        {
            get { return this._numeroCsv; }
        }

        public string TipoServico
        {
            get { return this._tipoServico; }
        }

        public decimal ValorServico
        {
            get { return this._valorServico; }
        }

        /// <summary>
        /// Gets the CPF CNPJ.
        /// </summary>
        /// <value>The CPF CNPJ.</value>
        public string CpfCnpj
        {
            get { return this._cpfCnpj; }
        }


        /// <summary>
        /// Gets the Nome Contratante.
        /// </summary>
        /// <value>The Nome Contratante.</value>
        public string NomeContratante
        {
            get { return this._nomeContratante; }
        }

        /// <summary>
        /// Gets the Placa.
        /// </summary>
        /// <value>The Placa.</value>
        public string Placa
        {
            get { return this._placa; }
        }

        /// <summary>
        /// Gets the Abertura Data Hora Servico.
        /// </summary>
        /// <value>The Abertura Data Hora Servico.</value>
        public DateTime AberturaDataHoraServico
        {
            get { return this._aberturaDataHoraServico; }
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

        /// <summary>
        /// Gets a string value representing the Inspecao Emissao Data Hora.
        /// </summary>
        /// <value>The Inspecao Emissao Data Hora.</value>
        public DateTime InspecaoEmissaoDataHora
        {
            get { return this._inspecaoEmissaoDataHora; }
        }

        /// <summary>
        /// Gets the Numero Csv Serpro.
        /// </summary>
        /// <value>The Numero Csv Serpro.</value>
        public string NumeroCsvSerpro
        {
            get { return this._numeroCsvSerpro; }
        }

        /// <summary>
        /// Gets a value indicating whether this CSV Assinado Serpro is assinado serpro.
        /// </summary>
        /// <value><c>true</c> if CSV Assinado Serpro; otherwise, <c>false</c>.</value>
        public bool CsvAssinadoSerpro
        {
            get { return this._csvAssinadoSerpro; }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Returns the value that will be used as
        /// PrimaryKey if overridden.
        /// </summary>
        protected override object GetIdValue()
        {
            // Identity is the CSV text, not the order number, so rows with the same CSV count as
            // the same object.
            return _numeroCsv;
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Called once per reader row by ART_PR_ViewListInfo. Columns read in FetchObject must
        /// exist in the result set, apart from the CSV source column that is not used for that row.
        /// </summary>
        internal static ART_PR_ViewChildInfo GetART_PR_ViewChildInfo(SafeDataReader dr)
        {
            return new ART_PR_ViewChildInfo(dr);
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ART_PR_ViewChildInfo"/> class
        /// from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private ART_PR_ViewChildInfo(SafeDataReader dr)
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
            // Placa
            this._placa = dr.GetString("Placa");
            // NomeContratante
            this._nomeContratante = dr.GetString("NomeContratante");
            // CPF_CNPJ
            this._cpfCnpj = dr.GetString("CPF_CNPJ");
            // ValorServico
            this._valorServico = dr.GetDecimal("ValorServico");
            // TipoServico
            this._tipoServico = dr.GetString("TipoServico");
            // Must be read before _numeroCsv because it chooses the source column. Only one of the
            // two sources is read per row.
            this._csvAssinadoSerpro = dr.GetBoolean("CsvAssinadoSerpro");

            // Example of the unsigned case: DenatranCsvNumero 12345 with check digit 7 gives
            // "12345-7". Convert.ToInt32 makes the byte print as a plain number. When signed,
            // NumeroCsvSerpro is used as it is.
            if (_csvAssinadoSerpro)
            {
                // NumeroCsvSerpro
                this._numeroCsv = dr.GetString("NumeroCsvSerpro");
            }
            else
            {
                // DenatranCsvNumero
                this._numeroCsv = String.Format("{0}-{1}", dr.GetInt32("DenatranCsvNumero"),
                                            Convert.ToInt32(dr.GetByte("DenatranCsvDigitoVerificador")));
            }

            // CertificadoEmitidoDataHora
            this._certificadoEmitidoDataHora = dr.GetDateTime("CertificadoEmitidoDataHora");
            // NumeroOrdemServico
            this._numeroOs = dr.GetInt32("NumeroOrdemServico");
            // status da inspeção
            this._statusInspecao = dr.GetByte("StatusInspecao");
            // status serviço
            this._statusServico = dr.GetByte("StatusServico");
            // tipo csv nome
            this._tipoCsvNome = dr.GetString("TipoCsvNome");
            //Todos da área
            this._aberturaDataHoraServico = dr.GetDateTime("AberturaDataHoraServico");
            this._telefoneDDDContratante = dr.GetString("TelefoneDDDContratante");
            this._telefoneContratante = dr.GetString("TelefoneContratante");
            this._bairroContratante = dr.GetString("BairroContratante");
            this._cepContratante = dr.GetString("CepContratante");
            this._ufContratante = dr.GetString("UfContratante");
            this._municipioContratante = dr.GetString("MunicipioContratante");
            this._numeroEnderecoContratante = dr.GetString("NumeroEnderecoContratante");
            this._logradouroContratante = dr.GetString("LogradouroContratante");
            // GetPorPeriodo filters and sorts on this column.
            this._inspecaoEmissaoDataHora = dr.GetDateTime("InspecaoEmissaoDataHora");


        }


        #endregion


    }
}
