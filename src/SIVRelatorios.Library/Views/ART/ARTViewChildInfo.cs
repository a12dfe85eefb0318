using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Resources;

namespace SIVRelatorios.Library.Views.ART
{
    /// <summary>
    /// ARTViewChildInfo (read only object).<br/>
    /// This is a generated <see cref="ARTViewChildInfo"/> business object.
    /// This class is a child object.
    /// </summary>
    [Serializable]
    public class ARTViewChildInfo : ReadOnlyBase<ARTViewChildInfo>
    {
        #region Atributos

        /// <summary>
        /// Identity returned by GetIdValue. It is read from an int column, so a null value arrives
        /// as 0.
        /// </summary>
        private int _numeroOrdemServico;
        /// <summary>
        /// Read from a byte column and widened to int. The other status field and the CSV check
        /// digit are read the same way.
        /// </summary>
        private int _statusServico;
        /// <summary>
        /// SmartDate(true) treats an empty date as the smallest value, so unset dates sort and
        /// compare before any real date.
        /// </summary>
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
        private SmartDate _inspecaoConcluidaDataHora = new SmartDate(true);
        private int _statusInspecao;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _marcaModelo = string.Empty;
        /// <summary>
        /// The CSV number and its check digit are kept apart here. ART_PR_ViewChildInfo joins the
        /// same two columns as "number-digit".
        /// </summary>
        private int _denatranCSVNumero;
        private int _denatranCSVDigitoVerificador;
        private int _numeroCI;
        private decimal _valorNotaFiscal;
        private string _instaladorNome = string.Empty;
        private string _portaria = string.Empty;
        private SmartDate _aberturaDataHoraInspecao = new SmartDate(true);
        private SmartDate _certificadoInspecaoEmitidoDataHora = new SmartDate(true);
        private string _tipoServico = string.Empty;
        private string _telefoneDDD = string.Empty;
        private string _telefone = string.Empty;
        private string _tipoCSVNome = string.Empty;
        private SmartDate _csvEmitidoDataHora = new SmartDate(true);
        /// <summary>
        /// Starts at zero and stays zero when the Valor column is null.
        /// </summary>
        private decimal _valor = 0.00m;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Numero Ordem Servico.
        /// </summary>
        /// <value>The Numero Ordem Servico.</value>
        public string NumeroOrdemServico
        {
            // Formats the int with the current culture. A null column shows "0", never an empty
            // string.
            get { return this._numeroOrdemServico.ToString(); }

        }

        /// <summary>
        /// Gets the Status Servico.
        /// </summary>
        /// <value>The Status Servico.</value>
        public int StatusServico
        {
            get { return this._statusServico; }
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
        /// Raw SmartDate for sorting and comparing. AberturaDataHoraServicoString is the display
        /// form.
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
            // The field is already a string, so this returns the same text.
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
            // Alias of MunicipioContratante. Both read the same field, so they never differ.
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
        /// Gets a string value representing the Inspecao Concluida Data Hora.
        /// </summary>
        /// <value>The Inspecao Concluida Data Hora.</value>
        public SmartDate InspecaoConcluidaDataHora
        {
            get { return this._inspecaoConcluidaDataHora; }
        }

        /// <summary>
        /// Gets the Status Inspecao.
        /// </summary>
        /// <value>The Status Inspecao.</value>
        public int StatusInspecao
        {
            get { return this._statusInspecao; }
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
        /// Gets the Chassi.
        /// </summary>
        /// <value>The Chassi.</value>
        public string Chassi
        {
            get { return this._chassi; }
        }

        /// <summary>
        /// Gets a string value representing the PLACA/CHASSI.
        /// </summary>
        /// <value>The PLACA/CHASSI.</value>
        public string PlacaOuChassi
        {
            // The plate takes precedence. The chassis is returned only when the plate is null or
            // empty; a plate made of spaces is not empty and is returned.
            get
            {
                if (String.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }
                else
                {
                    return _placa;
                }
            }
        }

        /// <summary>
        /// Gets the MarcaModelo.
        /// </summary>
        /// <value>The MarcaModelo.</value>
        public string MarcaModelo
        {
            get { return this._marcaModelo; }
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
        /// Gets the Denatran CSV Digito Verificador.
        /// </summary>
        /// <value>The Denatran CSV Digito Verificador.</value>
        public int DenatranCSVDigitoVerificador
        {
            get { return this._denatranCSVDigitoVerificador; }
        }

        /// <summary>
        /// Gets the Numero CI.
        /// </summary>
        /// <value>The Numero CI.</value>
        public int NumeroCI
        {
            get { return this._numeroCI; }
        }


        /// <summary>
        /// Gets the Denatran CSV Numero.
        /// </summary>
        /// <value>The Denatran CSV Numero.</value>
        public int DenatranCSVNumero
        {
            get { return this._denatranCSVNumero; }
        }

        /// <summary>
        /// Gets the Valor Nota Fiscal.
        /// </summary>
        /// <value>The Valor Nota Fiscal.</value>
        public decimal ValorNotaFiscal
        {
            get { return this._valorNotaFiscal; }
        }

        /// <summary>
        /// Gets the Instalador Nome.
        /// </summary>
        /// <value>The Instalador Nome.</value>
        public string InstaladorNome
        {
            get { return this._instaladorNome; }
        }

        /// <summary>
        /// Gets the Portaria.
        /// </summary>
        /// <value>The Portaria.</value>
        public string Portaria
        {
            get { return this._portaria; }
        }

        /// <summary>
        /// Gets a string value representing the Abertura Data Hora Inspecao.
        /// </summary>
        /// <value>The Abertura Data Hora Inspecao.</value>
        public SmartDate AberturaDataHoraInspecao
        {
            get { return this._aberturaDataHoraInspecao; }
        }

        /// <summary>
        /// Gets a string value representing the Certificado Inspecao Emitido Data Hora.
        /// </summary>
        /// <value>The Certificado Inspecao Emitido Data Hora.</value>
        public SmartDate CertificadoInspecaoEmitidoDataHora
        {
            get { return this._certificadoInspecaoEmitidoDataHora; }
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
        /// Gets the Telefone DDD.
        /// </summary>
        /// <value>The Telefone DDD.</value>
        public string TelefoneDDD
        {
            get { return this._telefoneDDD; }
        }

        /// <summary>
        /// Gets the Telefone.
        /// </summary>
        /// <value>The Telefone.</value>
        public string Telefone
        {
            get { return this._telefone; }
        }

        /// <summary>
        /// Gets the Tipo CSV Nome.
        /// </summary>
        /// <value>The Tipo CSV Nome.</value>
        public string TipoCSVNome
        {
            get { return this._tipoCSVNome; }
        }

        /// <summary>
        /// Gets the CSV Emitido Data Hora.
        /// </summary>
        /// <value>The CSV Emitido Data Hora.</value>
        public SmartDate CsvEmitidoDataHora
        {
            get { return this._csvEmitidoDataHora; }
        }

        /// <summary>
        /// Gets the Valor.
        /// </summary>
        /// <value>The Valor.</value>
        public decimal Valor
        {
            get { return this._valor; }
        }




        #endregion

        #region Business Methods

        /// <summary>
        /// Returns the value that will be used as
        /// PrimaryKey if overridden.
        /// </summary>
        protected override object GetIdValue()
        {
            // Boxed int used by the base class as this object's identity. Rows with the same
            // service order number share an identity.
            return _numeroOrdemServico;
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Called once per reader row by the owning list. The reader must already be positioned on
        /// a row.
        /// </summary>
        internal static ARTViewChildInfo GetARTViewChildInfo(SafeDataReader dr)
        {
            return new ARTViewChildInfo(dr);
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ARTViewChildInfo"/> class
        /// from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private ARTViewChildInfo(SafeDataReader dr)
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
            this._numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            // StatusServico
            this._statusServico = dr.GetByte("StatusServico");
            // AberturaDataHoraServico
            this._aberturaDataHoraServico = dr.GetSmartDate("AberturaDataHoraServico");
            // ValorServico
            this._valorServico = dr.GetDecimal("ValorServico");
            // NomeContratante
            this._nomeContratante = dr.GetString("NomeContratante");
            // CEPContratante
            this._cepContratante = dr.GetString("CEPContratante");
            // LogradouroContratante
            this._logradouroContratante = dr.GetString("LogradouroContratante");
            // NumeroEnderecoContratante
            this._numeroEnderecoContratante = dr.GetString("NumeroEnderecoContratante");
            // ComplementoContratante
            this._complementoContratante = dr.GetString("ComplementoContratante");
            // MunicipioContratante
            this._municipioContratante = dr.GetString("MunicipioContratante");
            // BairroContratante
            this._bairroContratante = dr.GetString("BairroContratante");
            // UFContratante
            this._ufContratante = dr.GetString("UFContratante");
            // CPFCNPJContratante
            this._cpfCnpjContratante = dr.GetString("CPFCNPJContratante");
            // InspecaoConcluidaDataHora
            this._inspecaoConcluidaDataHora = dr.GetSmartDate("InspecaoConcluidaDataHora");
            // StatusInspecao
            this._statusInspecao = dr.GetByte("StatusInspecao");
            // Placa
            this._placa = dr.GetString("Placa");
            // Chassi
            this._chassi = dr.GetString("Chassi");
            // MarcaModelo
            this._marcaModelo = dr.GetString("MarcaModelo");

            // SafeDataReader turns a null column into an empty string, so this covers both null
            // and blank MarcaModelo. MarcaModeloSerpro is read only in that case.
            if (string.IsNullOrEmpty(_marcaModelo))
            {
                // The result can still be empty when both columns are null or blank.
                _marcaModelo = dr.GetString("MarcaModeloSerpro");
            }


            // DenatranCsvNumero
            this._denatranCSVNumero = dr.GetInt32("DenatranCsvNumero");
            // DenatranCsvDigitoVerificador
            this._denatranCSVDigitoVerificador = dr.GetByte("DenatranCsvDigitoVerificador");
            // NumeroCI
            this._numeroCI = dr.GetInt32("NumeroCI");
            // ValorNotaFiscal
            this._valorNotaFiscal = dr.GetDecimal("ValorNotaFiscal");
            // InstaladorNome
            this._instaladorNome = dr.GetString("InstaladorNome");
            // Portaria
            this._portaria = dr.GetString("Portaria");
            // AberturaDataHoraInspecao
            this._aberturaDataHoraInspecao = dr.GetSmartDate("AberturaDataHoraInspecao");
            // CertificadoInspecaoEmitidoDataHora
            this._certificadoInspecaoEmitidoDataHora = dr.GetSmartDate("CertificadoInspecaoEmitidoDataHora");
            // TipoServico
            this._tipoServico = dr.GetString("TipoServico");
            // TelefoneDDD
            this._telefoneDDD = dr.GetString("TelefoneDDD");
            // Telefone
            this._telefone = dr.GetString("Telefone");
            // TipoCsvNome
            this._tipoCSVNome = dr.GetString("TipoCsvNome");
            // CsvEmitidoDataHora
            this._csvEmitidoDataHora = dr.GetSmartDate("CsvEmitidoDataHora");
            // Valor
            this._valor = dr.GetDecimal("Valor");
        }


        #endregion


    }
}
