/*
 * Holds one read-only row of company data: identification, address, contact, three phone numbers,
 * the Oiapp, Oiva and Li flags with their numbers, CIV and CIPP stamps, and service-order
 * numbering settings. The internal Get builds it from a SafeDataReader already on a row, and
 * FetchObject copies 44 columns by name once. The TipoTelefoneNCompleto properties derive display
 * text from the stored DDD and number each time they are read.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Empresas.EmpresasDadosInmetro
{
    [Serializable()]
    public class EmpresaDadoInmetroComFinanceiroViewChildInfo : ReadOnlyBase<EmpresaDadoInmetroComFinanceiroViewChildInfo>
    {
        #region Propriedades

        /// <summary>
        /// This is the row's key. GetIdValue returns it, so CSLA equality compares rows by this
        /// Guid.
        /// </summary>
        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Read from a separate column from Id, so a row carries both its own Id and this
        /// Principal_EmpresasId.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }

        private string _nomeFantasia = string.Empty;
        public string NomeFantasia
        {
            get { return _nomeFantasia; }
        }

        private string _nomeIdentificacaoRapida = string.Empty;
        public string NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
        }

        private string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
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
        /// Stored as an int. A null column reads as 0, which is also the field default, so 0 cannot
        /// distinguish a missing value from a zero code.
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

        private string _contatoCargo = string.Empty;
        public string ContatoCargo
        {
            get { return _contatoCargo; }
        }

        private string _grupoGerencialNome = string.Empty;
        public string GrupoGerencialNome
        {
            get { return _grupoGerencialNome; }
        }

        /// <summary>
        /// A plain DateTime, unlike the SmartDate used in other classes. A null DataCadastro reads
        /// as DateTime.MinValue through SafeDataReader.
        /// </summary>
        private DateTime _dataCadastro = DateTime.MinValue;
        public DateTime DataCadastro
        {
            get { return _dataCadastro; }
        }

        private string _observacoes = string.Empty;
        public string Observacoes
        {
            get { return _observacoes; }
        }

        /// <summary>
        /// A null column reads as false, so a row with no value looks the same as an inactive one.
        /// </summary>
        private bool _ativo = false;
        public bool Ativo
        {
            get { return _ativo; }
        }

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

        /// <summary>
        /// The phone type is kept as a raw int, and null reads as 0. This class does no mapping
        /// from the number to a name.
        /// </summary>
        private int _telefone1Tipo = 0;
        public int Telefone1Tipo
        {
            get { return _telefone1Tipo; }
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

        private int _telefone2Tipo = 0;
        public int Telefone2Tipo
        {
            get { return _telefone2Tipo; }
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

        private int _telefone3Tipo = 0;
        public int Telefone3Tipo
        {
            get { return _telefone3Tipo; }
        }

        /// <summary>
        /// Built on every read. For example, DDD "11" and number "5555-0000" give "(11) 5555-0000".
        /// With both empty the result is "() " rather than empty text, so a test for a missing
        /// phone must check Telefone1 itself.
        /// </summary>
        public string TipoTelefone1Completo
        {
            get { return string.Format("({0}) {1}", _telefone1DDD, _telefone1); }
        }

        /// <summary>
        /// Uses the same format as TipoTelefone1Completo, built from Telefone2DDD and Telefone2.
        /// </summary>
        public string TipoTelefone2Completo
        {
            get { return string.Format("({0}) {1}", _telefone2DDD, _telefone2); }
        }

        /// <summary>
        /// Uses the same format as TipoTelefone1Completo, built from Telefone3DDD and Telefone3.
        /// </summary>
        public string TipoTelefone3Completo
        {
            get { return string.Format("({0}) {1}", _telefone3DDD, _telefone3); }
        }

        /// <summary>
        /// The flag and the number come from separate columns. Nothing in this class ties
        /// NumeroOiapp to Oiapp being true, and the same holds for Oiva with NumeroOiva and Li with
        /// NumeroLi.
        /// </summary>
        private bool _oiapp = false;
        public bool Oiapp
        {
            get { return _oiapp; }
        }

        private string _numeroOiapp = string.Empty;
        public string NumeroOiapp
        {
            get { return _numeroOiapp; }
        }

        private bool _oiva = false;
        public bool Oiva
        {
            get { return _oiva; }
        }

        private string _numeroOiva = string.Empty;
        public string NumeroOiva
        {
            get { return _numeroOiva; }
        }

        private bool _li = false;
        public bool Li
        {
            get { return _li; }
        }

        private string _numeroLi = string.Empty;
        public string NumeroLi
        {
            get { return _numeroLi; }
        }

        private string _carimboCIV = string.Empty;
        public string CarimboCIV
        {
            get { return _carimboCIV; }
        }

        private string _carimboCIPP = string.Empty;
        public string CarimboCIPP
        {
            get { return _carimboCIPP; }
        }

        /// <summary>
        /// PrefixoOs, SufixoOs and NumeroDigitosOs are only stored here. No order number is
        /// assembled from them in this class.
        /// </summary>
        private string _prefixoOs = string.Empty;
        public string PrefixoOs
        {
            get { return _prefixoOs; }
        }

        private string _sufixoOs = string.Empty;
        public string SufixoOs
        {
            get { return _sufixoOs; }
        }

        private int _numeroDigitosOs = 0;
        public int NumeroDigitosOs
        {
            get { return _numeroDigitosOs; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Does not advance the reader; the calling loop does.
        /// </summary>
        internal static EmpresaDadoInmetroComFinanceiroViewChildInfo Get(SafeDataReader dr)
        {
            return new EmpresaDadoInmetroComFinanceiroViewChildInfo(dr);
        }

        private EmpresaDadoInmetroComFinanceiroViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Reads every column by name from the current row, so the reader's result must include all
        /// 44 names. Nulls become empty text, Guid.Empty, 0, false or DateTime.MinValue according
        /// to type. Any read error, such as a missing column or a type mismatch, is wrapped in
        /// DataReaderException, and no object is produced.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _nomeFantasia = dr.GetString("NomeFantasia");
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                // GetInt32 expects an integer column. A column of another type fails here and
                // surfaces as DataReaderException.
                _municipioCodigoIBGE = dr.GetInt32("MunicipioCodigoIBGE");
                _uF = dr.GetString("UF");
                _cEP = dr.GetString("CEP");
                _email = dr.GetString("Email");
                _site = dr.GetString("Site");
                _contatoNome = dr.GetString("ContatoNome");
                _contatoCargo = dr.GetString("ContatoCargo");
                _grupoGerencialNome = dr.GetString("GrupoGerencialNome");
                _dataCadastro = dr.GetDateTime("DataCadastro");
                _observacoes = dr.GetString("Observacoes");
                _ativo = dr.GetBoolean("Ativo");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1 = dr.GetString("Telefone1");
                _telefone1Tipo = dr.GetInt32("Telefone1Tipo");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2 = dr.GetString("Telefone2");
                _telefone2Tipo = dr.GetInt32("Telefone2Tipo");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3 = dr.GetString("Telefone3");
                _telefone3Tipo = dr.GetInt32("Telefone3Tipo");
                _oiapp = dr.GetBoolean("Oiapp");
                _numeroOiapp = dr.GetString("NumeroOiapp");
                _oiva = dr.GetBoolean("Oiva");
                _numeroOiva = dr.GetString("NumeroOiva");
                _li = dr.GetBoolean("Li");
                _numeroLi = dr.GetString("NumeroLi");
                _carimboCIV = dr.GetString("CarimboCIV");
                _carimboCIPP = dr.GetString("CarimboCIPP");
                _prefixoOs = dr.GetString("PrefixoOs");
                _sufixoOs = dr.GetString("SufixoOs");
                _numeroDigitosOs = dr.GetInt32("NumeroDigitosOs");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
