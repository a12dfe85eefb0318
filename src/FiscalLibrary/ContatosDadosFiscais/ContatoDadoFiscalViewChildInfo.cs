/*
 * Holds one read-only row of the Fiscal_ContatosDadosFiscais_View: identification and documents, a
 * main address and phone block, a second block read from the *Cobranca columns, and three Retem*
 * flags. Objects are built only through the internal Get factory, which the list class in the same
 * folder calls once per reader row; the private constructor hands the reader to FetchObject, which
 * copies each column into its field. Properties have no setters, so an instance does not change
 * after the fetch. Any failure while reading columns surfaces as DataReaderException.
 */
using System;
using Csla;
using Csla.Data;

namespace FiscalLibrary.ContatosDadosFiscais
{
    /// <summary>
    /// Serializable is needed so the CSLA data portal can carry the object across a portal
    /// boundary.
    /// </summary>
    [Serializable()]
    public class ContatoDadoFiscalViewChildInfo : ReadOnlyBase<ContatoDadoFiscalViewChildInfo>
    {
        #region Propriedades

        /// <summary>
        /// Not exposed as a property; it exists only to give CSLA the identity returned by
        /// GetIdValue, and stays Guid.Empty until FetchObject reads the Id column.
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// String fields start as string.Empty, and SafeDataReader returns an empty string for a
        /// NULL column, so these properties do not return null after a normal fetch.
        /// </summary>
        private string _nome_RazaoSocial = string.Empty;
        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
        }

        private string _nomeFantasia = string.Empty;
        public string NomeFantasia
        {
            get { return _nomeFantasia; }
        }

        private string _nomeReferencia = string.Empty;
        public string NomeReferencia
        {
            get { return _nomeReferencia; }
        }

        private string _cPF_CNPJ = string.Empty;
        public string CPF_CNPJ
        {
            get { return _cPF_CNPJ; }
        }

        /// <summary>
        /// Derived, not stored: formats the document with RenderMask, passing an 11-placeholder
        /// mask in CPF shape and a 14-placeholder mask in CNPJ shape; which one applies is decided
        /// inside RenderMask. The result is the masked document, a space-hyphen-space separator,
        /// then the name.
        /// </summary>
        public string CpfCnpjNomeRazaoSocial
        {
            get { return string.Format("{0} - {1}", Otimiza.MaskedString.RenderMask(_cPF_CNPJ, "###.###.###-##", "##.###.###/####-##"), _nome_RazaoSocial); }
        }

        private string _documentoTipo = string.Empty;
        public string DocumentoTipo
        {
            get { return _documentoTipo; }
        }

        private string _documentoNumero = string.Empty;
        public string DocumentoNumero
        {
            get { return _documentoNumero; }
        }

        private string _inscricaoEstadual = string.Empty;
        public string InscricaoEstadual
        {
            get { return _inscricaoEstadual; }
        }

        private string _inscricaoMunicipal = string.Empty;
        public string InscricaoMunicipal
        {
            get { return _inscricaoMunicipal; }
        }

        private string _situacao = string.Empty;
        public string Situacao
        {
            get { return _situacao; }
        }

        /// <summary>
        /// Boolean columns read through SafeDataReader come back false when NULL, the same as the
        /// initial value.
        /// </summary>
        private bool _ativo = false;
        public bool Ativo
        {
            get { return _ativo; }
        }

        private bool _matrizFilial = false;
        public bool MatrizFilial
        {
            get { return _matrizFilial; }
        }

        private bool _leasing = false;
        public bool Leasing
        {
            get { return _leasing; }
        }

        private string _logradouro = string.Empty;
        public string Logradouro
        {
            get { return _logradouro; }
        }

        private string _numero = string.Empty;
        public string Numero
        {
            get { return _numero; }
        }

        private string _complemento = string.Empty;
        public string Complemento
        {
            get { return _complemento; }
        }

        private string _bairro = string.Empty;
        public string Bairro
        {
            get { return _bairro; }
        }

        private string _municipio = string.Empty;
        public string Municipio
        {
            get { return _municipio; }
        }

        /// <summary>
        /// Zero both before the fetch and when the column is NULL, so 0 cannot be told apart from a
        /// missing code.
        /// </summary>
        private int _municipioCodigoIBGE = 0;
        public int MunicipioCodigoIBGE
        {
            get { return _municipioCodigoIBGE; }
        }

        private string _uF = string.Empty;
        public string UF
        {
            get { return _uF; }
        }

        private string _cEP = string.Empty;
        public string CEP
        {
            get { return _cEP; }
        }

        /// <summary>
        /// Each phone is split into an area-code field (the *DDD member) and a number field;
        /// nothing here joins them, so callers that display a phone must combine the pair
        /// themselves.
        /// </summary>
        private string _telefone1DDD = string.Empty;
        public string Telefone1DDD
        {
            get { return _telefone1DDD; }
        }

        private string _telefone1 = string.Empty;
        public string Telefone1
        {
            get { return _telefone1; }
        }

        private string _telefone2DDD = string.Empty;
        public string Telefone2DDD
        {
            get { return _telefone2DDD; }
        }

        private string _telefone2 = string.Empty;
        public string Telefone2
        {
            get { return _telefone2; }
        }

        private string _telefone3DDD = string.Empty;
        public string Telefone3DDD
        {
            get { return _telefone3DDD; }
        }

        private string _telefone3 = string.Empty;
        public string Telefone3
        {
            get { return _telefone3; }
        }

        private string _radio = string.Empty;
        public string Radio
        {
            get { return _radio; }
        }

        private string _email = string.Empty;
        public string Email
        {
            get { return _email; }
        }

        private string _site = string.Empty;
        public string Site
        {
            get { return _site; }
        }

        private string _contatoNome = string.Empty;
        public string ContatoNome
        {
            get { return _contatoNome; }
        }

        private string _cargoContato = string.Empty;
        public string CargoContato
        {
            get { return _cargoContato; }
        }

        private string _observacoes = string.Empty;
        public string Observacoes
        {
            get { return _observacoes; }
        }

        /// <summary>
        /// From here through CargoContatoCobranca the fields repeat the address, phone and contact
        /// set, filled from the columns with the Cobranca suffix; they are independent values and
        /// are not defaulted from the main block when empty.
        /// </summary>
        private string _logradouroCobranca = string.Empty;
        public string LogradouroCobranca
        {
            get { return _logradouroCobranca; }
        }

        private string _numeroCobranca = string.Empty;
        public string NumeroCobranca
        {
            get { return _numeroCobranca; }
        }

        private string _complementoCobranca = string.Empty;
        public string ComplementoCobranca
        {
            get { return _complementoCobranca; }
        }

        private string _bairroCobranca = string.Empty;
        public string BairroCobranca
        {
            get { return _bairroCobranca; }
        }

        private string _municipioCobranca = string.Empty;
        public string MunicipioCobranca
        {
            get { return _municipioCobranca; }
        }

        private string _uFCobranca = string.Empty;
        public string UFCobranca
        {
            get { return _uFCobranca; }
        }

        private string _cEPCobranca = string.Empty;
        public string CEPCobranca
        {
            get { return _cEPCobranca; }
        }

        private string _telefone1CobrancaDDD = string.Empty;
        public string Telefone1CobrancaDDD
        {
            get { return _telefone1CobrancaDDD; }
        }

        private string _telefone1Cobranca = string.Empty;
        public string Telefone1Cobranca
        {
            get { return _telefone1Cobranca; }
        }

        private string _telefone2CobrancaDDD = string.Empty;
        public string Telefone2CobrancaDDD
        {
            get { return _telefone2CobrancaDDD; }
        }

        private string _telefone2Cobranca = string.Empty;
        public string Telefone2Cobranca
        {
            get { return _telefone2Cobranca; }
        }

        private string _telefone3CobrancaDDD = string.Empty;
        public string Telefone3CobrancaDDD
        {
            get { return _telefone3CobrancaDDD; }
        }

        private string _telefone3Cobranca = string.Empty;
        public string Telefone3Cobranca
        {
            get { return _telefone3Cobranca; }
        }

        private string _radioCobranca = string.Empty;
        public string RadioCobranca
        {
            get { return _radioCobranca; }
        }

        private string _emailCobranca = string.Empty;
        public string EmailCobranca
        {
            get { return _emailCobranca; }
        }

        private string _contatoCobranca = string.Empty;
        public string ContatoCobranca
        {
            get { return _contatoCobranca; }
        }

        private string _cargoContatoCobranca = string.Empty;
        public string CargoContatoCobranca
        {
            get { return _cargoContatoCobranca; }
        }

        /// <summary>
        /// Three independent flags read from RetemIR, RetemPCC and RetemISS; no property combines
        /// them.
        /// </summary>
        private bool _retemIR = false;
        public bool RetemIR
        {
            get { return _retemIR; }
        }

        private bool _retemPCC = false;
        public bool RetemPCC
        {
            get { return _retemPCC; }
        }

        private bool _retemISS = false;
        public bool RetemISS
        {
            get { return _retemISS; }
        }

        /// <summary>
        /// CSLA uses this value for Equals, GetHashCode and ToString, so two instances loaded from
        /// rows with the same Id compare equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this assembly can create instances; it expects the reader
        /// already positioned on a row by a prior Read call and does not advance it.
        /// </summary>
        internal static ContatoDadoFiscalViewChildInfo Get(SafeDataReader dr)
        {
            return new ContatoDadoFiscalViewChildInfo(dr);
        }

        /// <summary>
        /// Private so that Get is the only entry point; all the work happens in FetchObject.
        /// </summary>
        private ContatoDadoFiscalViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Reads every column by name from the current row. The names must match the view exactly:
        /// a renamed or missing column throws when looked up, and that exception is caught below.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // A NULL Id yields Guid.Empty through SafeDataReader, which would give rows
                // without an Id the same identity.
                _id = dr.GetGuid("Id");
                _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
                _nomeFantasia = dr.GetString("NomeFantasia");
                _nomeReferencia = dr.GetString("NomeReferencia");
                _cPF_CNPJ = dr.GetString("CPF_CNPJ");
                _documentoTipo = dr.GetString("DocumentoTipo");
                _documentoNumero = dr.GetString("DocumentoNumero");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _situacao = dr.GetString("Situacao");
                _ativo = dr.GetBoolean("Ativo");
                _matrizFilial = dr.GetBoolean("MatrizFilial");
                _leasing = dr.GetBoolean("Leasing");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                // GetInt32 needs an integer-compatible column type; a type mismatch throws and is
                // wrapped like any other read error.
                _municipioCodigoIBGE = dr.GetInt32("MunicipioCodigoIBGE");
                _uF = dr.GetString("UF");
                _cEP = dr.GetString("CEP");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1 = dr.GetString("Telefone1");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2 = dr.GetString("Telefone2");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3 = dr.GetString("Telefone3");
                _radio = dr.GetString("Radio");
                _email = dr.GetString("Email");
                _site = dr.GetString("Site");
                _contatoNome = dr.GetString("ContatoNome");
                _cargoContato = dr.GetString("CargoContato");
                _observacoes = dr.GetString("Observacoes");
                _logradouroCobranca = dr.GetString("LogradouroCobranca");
                _numeroCobranca = dr.GetString("NumeroCobranca");
                _complementoCobranca = dr.GetString("ComplementoCobranca");
                _bairroCobranca = dr.GetString("BairroCobranca");
                _municipioCobranca = dr.GetString("MunicipioCobranca");
                _uFCobranca = dr.GetString("UFCobranca");
                _cEPCobranca = dr.GetString("CEPCobranca");
                _telefone1CobrancaDDD = dr.GetString("Telefone1CobrancaDDD");
                _telefone1Cobranca = dr.GetString("Telefone1Cobranca");
                _telefone2CobrancaDDD = dr.GetString("Telefone2CobrancaDDD");
                _telefone2Cobranca = dr.GetString("Telefone2Cobranca");
                _telefone3CobrancaDDD = dr.GetString("Telefone3CobrancaDDD");
                _telefone3Cobranca = dr.GetString("Telefone3Cobranca");
                _radioCobranca = dr.GetString("RadioCobranca");
                _emailCobranca = dr.GetString("EmailCobranca");
                _contatoCobranca = dr.GetString("ContatoCobranca");
                _cargoContatoCobranca = dr.GetString("CargoContatoCobranca");
                // The Retem* flags are read last; if an earlier column fails they stay false, but
                // the exception stops construction, so no partly filled object reaches the caller.
                _retemIR = dr.GetBoolean("RetemIR");
                _retemPCC = dr.GetBoolean("RetemPCC");
                _retemISS = dr.GetBoolean("RetemISS");
            }
            catch (Exception ex)
            {
                // Every exception from the column reads, whatever its type, is rethrown as
                // DataReaderException built from the original, so callers of the list fetch see
                // one exception type for bad rows.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
