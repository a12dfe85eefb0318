/*
 * Turns one row from any of several ART report views into a flat record whose getters return text
 * already shaped for a state's export layout. Five constructors each take a different view type.
 * The first one also takes a state name and a UnidadeOrganizacional, and copies only the fields
 * that state's branch needs. Values are fixed at construction and only read back through getters,
 * except InstaladorNome, which stores its default. The private flag _emissaoSC is set only by the
 * SantaCatarina branch and switches the date, money, CEP, city and plate formats of several
 * getters; every other path keeps the default formats.
 */
using System;
using System.Linq;
using Otimiza;
using SIVRelatorios.Library.Views.ART;
using PrincipalLibrary.UnidadesOrganizacionais;

namespace SIVRelatorios.Library.ART
{
    /// <summary>
    /// Every field, the _emissaoSC flag included, is part of the serialized state, so a serialized
    /// copy keeps the formats chosen at construction.
    /// </summary>
    [Serializable]
    public class ItensART
    {

        #region Campos

        /// <summary>
        /// String fields start as string.Empty because the getters test for an unset value by
        /// comparing with string.Empty. A constructor that does not touch a field leaves it empty,
        /// and the getter then falls back to its placeholder.
        /// </summary>
        private string _numeroOrdemServico = string.Empty;
        private Csla.SmartDate _aberturaDataHoraServico = new Csla.SmartDate(true);
        private string _nomeContratante= string.Empty;
        private string _cepContratante = string.Empty;
        private string _logradouroContratante = string.Empty;
        private string _numeroEnderecoContratante = string.Empty;
        private string _complementoContratante = string.Empty;
        private string _municipioContratante = string.Empty;
        private string _bairroContratante = string.Empty;
        private string _ufContratante = string.Empty;
        private string _cpfCnpjContratante = string.Empty;
        private Csla.SmartDate _inspecaoConcluidaDataHora = new Csla.SmartDate(true);
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _instaladorNome = string.Empty;
        private string _portaria = string.Empty;
        private Csla.SmartDate _aberturaDataHoraInspecao = new Csla.SmartDate(true);
        private Csla.SmartDate _certificadoInspecaoEmitidoDataHora = new Csla.SmartDate(true);        
        private string _tipoServico = string.Empty;
        private string _telefoneDDD = string.Empty;
        private string _telefone = string.Empty;
        private string _tipoCSVNome = string.Empty;
        private Csla.SmartDate _csvEmitidoDataHora = new Csla.SmartDate(true);
        private string _endereco = string.Empty;
        private string _enderecoContratante = string.Empty;
        private string _unidade = string.Empty;
        private string _numeroCsvCivCipp = string.Empty;
        private string _numeroEquipamento = string.Empty;
        /// <summary>
        /// Only the SaoPaulo branch assigns this field; ValorServicoOuNF uses it as its last
        /// fallback.
        /// </summary>
        private decimal _valor = 0.00m;
        /// <summary>
        /// Only the two ES constructors assign this field; every other path leaves it at 0.
        /// </summary>
        private int _dimensao;
        #endregion

        #region Propriedades

        /// <summary>
        /// Returns the plate if there is one, otherwise the equipment number, otherwise "-". For a
        /// CIPP row from the SIVPP PR constructor the plate stays empty, so this returns the
        /// equipment number.
        /// </summary>
        public string PlacaOuNumeroEquipamento
        {
            get
            {
                if (!_placa.Equals(string.Empty))
                    return _placa;
                if (!_numeroEquipamento.Equals(string.Empty))
                    return _numeroEquipamento;
                return "-";
            }
        }

        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
        }

        public string NumeroCsvCivCipp
        {
            get { return _numeroCsvCivCipp; }
        }

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }
        private int _statusServico;
        public int StatusServico
        {
            get { return _statusServico; }
        }
        public Csla.SmartDate AberturaDataHoraServico
        {
            get { return _aberturaDataHoraServico; }
        }
        /// <summary>
        /// Gives ISO order (2024-03-05) when _emissaoSC is set and day/month/year (05/03/2024)
        /// otherwise.
        /// </summary>
        public string AberturaDataHoraServicoString
        {
            get { return _emissaoSC?_aberturaDataHoraServico.ToString("yyyy-MM-dd"): _aberturaDataHoraServico.ToString("dd/MM/yyyy"); }
        }

        private decimal _valorServico;
        public decimal ValorServico
        {
            get { return _valorServico; }
        }
        /// <summary>
        /// Splits the value into an integer part and two truncated cents digits. For example,
        /// 123.45 gives 123 and "45", which prints as "123.45" for SantaCatarina and "123,45"
        /// otherwise. The cents are cut, not rounded, so 1.999 gives "1,99".
        /// </summary>
        public string ValorServicoString
        {
            get
            {
                if (_valorServico != 0)
                {
                    var valor1 = (int)_valorServico;
                    var valor2 = ((int)((_valorServico - valor1) * 100)).ToString("00");
                    if (valor2 == "0")
                        valor2 = "00";
                    return _emissaoSC? $"{valor1}.{valor2}" : $"{valor1}{','}{valor2}";
                }
                // A zero value yields twelve zero characters instead of a formatted amount.
                return "000000000000";
            }
        }
        /// <summary>
        /// A non-empty name has hyphens and semicolons removed and apostrophes turned into spaces;
        /// an empty name becomes "-". Several other getters below apply the same three
        /// replacements.
        /// </summary>
        public string NomeContratante
        {
            get { return _nomeContratante != string.Empty ? _nomeContratante.Replace("-", "").Replace(";", "").Replace("'", " ") : "-"; }
        }
        /// <summary>
        /// For SantaCatarina the hyphen is stripped, and an empty CEP becomes "00000000". Otherwise
        /// the stored text is returned as is, and an empty CEP becomes "00000-000".
        /// </summary>
        public string CEPContratanteString
        {
            get { return _emissaoSC ? _cepContratante != string.Empty ? _cepContratante.Replace("-", string.Empty) : "00000000" : _cepContratante != string.Empty ? _cepContratante : "00000-000"; }
        }
        public string LogradouroContratante
        {
            get
            {
                return _logradouroContratante;                
            }
        }
        public string NumeroEnderecoContratanteString
        {
            get { return _numeroEnderecoContratante.Replace("-", "").Replace(";", "").Replace("'", " "); }
        }
        public string ComplementoContratante
        {
            get { return _complementoContratante.Replace("-", "").Replace(";", "").Replace("'", " "); }
        }
        public string MunicipioContratante
        {
            get { return _municipioContratante; }
        }
        /// <summary>
        /// For SantaCatarina the full municipality is returned, or "-" when it is empty. Otherwise
        /// only the first three characters are kept, so "Vitória" becomes "Vit".
        /// </summary>
        public string CidadeContratante
        {
            get
            {
                if (_emissaoSC)
                    return !string.IsNullOrEmpty(_municipioContratante) ? _municipioContratante.ToString() : "-";

                return _municipioContratante.Length > 3 ? _municipioContratante.ToString().Substring(0, 3) : _municipioContratante.ToString();
            }
        }
       
        public string BairroContratante
        {
            get { return _bairroContratante != string.Empty ? _bairroContratante.Replace("-", "").Replace(";", "").Replace("'", " ") : "-"; }
        }
        public string UFContratante
        {
           get { return _ufContratante != string.Empty ? _ufContratante.Replace("-", "").Replace(";", "").Replace("'", " ") : "-"; }
        }
        public Csla.SmartDate InspecaoConcluidaDataHora
        {
            get { return _inspecaoConcluidaDataHora; }
        }
        public string InspecaoConcluidaDataHoraString
        {
            get { return _inspecaoConcluidaDataHora.ToString("dd/MM/yyyy"); }
        }
        private int _statusInspecao;
        public int StatusInspecao
        {
            get { return _statusInspecao; }
        }
        public string Placa
        {
            get { return _placa; }
        }
        public string Chassi
        {
            get { return _chassi; }
        }
        /// <summary>
        /// Prefixes whichever identifier exists, plate first, with PLACA or CHASSI, after passing
        /// it through MaskedString.RemoveMask; if both are empty it returns "-".
        /// </summary>
        public string PlacaChassi
        {
            get { return _placa != string.Empty ? "PLACA " + MaskedString.RemoveMask(_placa) : _chassi != string.Empty ? "CHASSI " + MaskedString.RemoveMask(_chassi) : "-"; }
        }
        /// <summary>
        /// When there is no plate, SantaCatarina gets "-" while other states get the chassis, which
        /// may itself be empty.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                if (_placa !=string.Empty)
                    return _placa;
                if (_emissaoSC)
                    return "-";
                else
                    return _chassi;                
            }
        }
        public string MarcaModelo
        {
            get {return _marcaModelo; }
        }
        public string CpfCnpjContratante
        {
            get
            {
                if (_cpfCnpjContratante != string.Empty)
                    return MaskedString.RemoveMask(_cpfCnpjContratante);
                else
                    return "000000000000"; //12 Caracteres
            }
        }
        private int _denatranCSVDigitoVerificador;
        public int DenatranCSVDigitoVerificador
        {
            get { return _denatranCSVDigitoVerificador; }
        }        
        private int _numeroCI;
        public int NumeroCI
        {
            get { return _numeroCI; }
        }
        private int _denatranCSVNumero;
        public int DenatranCSVNumero
        {
            get { return _denatranCSVNumero; }
        }
        private decimal _valorNotaFiscal;
        public decimal ValorNotaFiscal
        {
            get { return _valorNotaFiscal; }
        }
        /// <summary>
        /// This getter writes "ND" into the field on first read when the name is empty, so every
        /// later read also returns "ND".
        /// </summary>
        public string InstaladorNome
        {
            get 
            {
                if (string.IsNullOrEmpty(_instaladorNome))
                    _instaladorNome = "ND";
                return _instaladorNome; 
            }
        }
        public string Portaria
        {
            get{ return _portaria;}
        }
        public Csla.SmartDate AberturaDataHoraInspecao
        {
            get { return _aberturaDataHoraInspecao; }
        }
        public string AberturaDataHoraInspecaoString
        {
            get { return _aberturaDataHoraInspecao.ToString("dd/MM/yyyy"); }
        }
        public Csla.SmartDate CertificadoInspecaoEmitidoDataHora
        {
            get { return _certificadoInspecaoEmitidoDataHora; }
        }
        public string CertificadoInspecaoEmitidoDataHoraString
        {
            get { return _certificadoInspecaoEmitidoDataHora.ToString("dd/MM/yyyy"); }
        }                
        public string TipoServico
        {
            get { return _tipoServico; }
        }
        public string TelefoneDDD
        {
            get { return _telefoneDDD; }
        }
        public string Telefone
        {
            get { return _telefone; }
        }
        /// <summary>
        /// The result always begins with a space, followed by the unmasked DDD and number joined
        /// with no separator.
        /// </summary>
        public string TelefoneString
        {
            get { return " " + MaskedString.RemoveMask(_telefoneDDD) + MaskedString.RemoveMask(_telefone); }
        }
        /// <summary>
        /// Only the phone number is checked. If it is empty, ten zeros are returned even when a DDD
        /// is stored; otherwise the DDD and number are joined.
        /// </summary>
        public string TelefoneSP
        {
            get { return (_telefone != string.Empty ? MaskedString.RemoveMask(_telefoneDDD) + MaskedString.RemoveMask(_telefone) : "0000000000") ; }
        }
        /// <summary>
        /// Always uses a comma and drops zero cents. For example, 150.00 gives "150", 150.5 gives
        /// "150,50", and 0 gives "0". It ignores _emissaoSC.
        /// </summary>
        public string ValorSP
        {
            get
            {
                if (_valorServico != 0)
                {
                    var valor1 = (int)_valorServico;
                    var valor2 = ((int)((_valorServico - valor1) * 100)).ToString("00");
                    if (valor2 == "00")
                        return valor1.ToString();
                    return valor1 + "," + valor2;
                }
                return "0";
            }
        }
        public string TipoCSVNome
        {
            get { return _tipoCSVNome; }
        }
        public Csla.SmartDate CsvEmitidoDataHora
        {
            get { return _csvEmitidoDataHora; }
        }
        public string CsvEmitidoDataHoraString
        {
            get { return _csvEmitidoDataHora.ToString("dd/MM/yyyy"); }
        }
        /// <summary>
        /// Reads the combined address held in _endereco, which only the SantaCatarina branch and
        /// the ES constructors fill. With no address, it returns "-" when number and complement are
        /// both empty and "" otherwise.
        /// </summary>
        public string Endereco
        {
            get 
            {
                if (!_endereco.Equals(string.Empty))
                    return _endereco.Replace("-", "").Replace(";", "").Replace("'", " ");
                else
                {
                    if ((_numeroEnderecoContratante == string.Empty)
                        && (_complementoContratante == string.Empty))
                        return "-";
                    else
                        return "";
                }
            }
        }
        /// <summary>
        /// Gives the same result as Endereco, because it also reads _endereco.
        /// </summary>
        public string EnderecoContratante
        {
            get
            {
                if (!_endereco.Equals(string.Empty))
                    return _endereco.Replace("-", "").Replace(";", "").Replace("'", " ");
                else
                {
                    if ((_numeroEnderecoContratante == string.Empty)
                        && (_complementoContratante == string.Empty))
                        return "-";
                    else
                        return "";
                }
            }
        }
        public int Dimensao
        {
            get { return _dimensao; }
        }
        public string Unidade
        {
            get { return _unidade; }
        }

        /// <summary>
        /// Picks the first positive amount in the order: invoice value, service value, then Valor.
        /// For example, an invoice of 0 and a service of 80 gives 80; if both are 0, the result is
        /// _valor, which only the SaoPaulo branch sets.
        /// </summary>
        public decimal ValorServicoOuNF
        {
            get
            {
                var valorRetorno = (ValorNotaFiscal > 0 ? ValorNotaFiscal : ValorServico);

                return valorRetorno > 0 ? valorRetorno : Valor;
            }
        }

        /// <summary>
        /// Relies on decimal.ToString under the current culture. With a comma decimal separator, 80
        /// becomes "80,00", while 80.5 stays "80,5" because the decimal keeps its own scale.
        /// </summary>
        public string ValorServicoOuNFString
        {
            get
            {
                return !ValorServicoOuNF.ToString().Contains(',') ? ValorServicoOuNF + ",00" : ValorServicoOuNF.ToString();
            }
        }
        public decimal Valor
        {
            get { return _valor; }
        }        
        #endregion

        /// <summary>
        /// Starts false for every constructor; only the SantaCatarina branch sets it to true.
        /// </summary>
        private bool _emissaoSC = false;

        #region Construtores

        /// <summary>
        /// Construtor para popular com resultado de SIVWin
        /// </summary>
        /// <param name="item"></param>
        /// <param name="tipoEstado">TipoEstado</param>
        /// <param name="unidadeOrganizacional"></param>
        public ItensART(Views.ART.ARTViewChildInfo item, string tipoEstado, UnidadeOrganizacional unidadeOrganizacional)
        {
            // tipoEstado is compared case-sensitively with EstadoEnum member names. Because the
            // five strings differ, at most one branch runs. Any other value, such as "Paraná" or
            // "EspiritoSanto", leaves every field at its initializer.
            if (tipoEstado.Equals("Outros"))
            {
                _numeroOrdemServico = item.NumeroOrdemServico;
                _statusServico = item.StatusServico;
                _aberturaDataHoraServico =   item.AberturaDataHoraServico ;
                _valorServico = item.ValorServico;
                _nomeContratante = item.NomeContratante;
                _cepContratante = item.CEPContratanteString;
                _logradouroContratante = item.LogradouroContratante;
                _numeroEnderecoContratante = item.NumeroEnderecoContratanteString;
                _complementoContratante = item.ComplementoContratante;
                _municipioContratante = item.MunicipioContratante;
                _bairroContratante = item.BairroContratante;
                _ufContratante = item.UFContratante;
                _cpfCnpjContratante = item.CpfCnpjContratante;
                _inspecaoConcluidaDataHora = item.InspecaoConcluidaDataHora;
                _statusInspecao = item.StatusServico; ;
                _placa = item.Placa;
                _chassi = item.Chassi;
                _marcaModelo = item.MarcaModelo;
                _denatranCSVNumero = item.DenatranCSVNumero;
                _denatranCSVDigitoVerificador = item.DenatranCSVDigitoVerificador;
                _numeroCI = item.NumeroCI;
                _valorNotaFiscal = item.ValorNotaFiscal ;
                _instaladorNome = item.InstaladorNome;
                _portaria = item.Portaria;
                _aberturaDataHoraInspecao = item.AberturaDataHoraInspecao;                
                _certificadoInspecaoEmitidoDataHora = item.CertificadoInspecaoEmitidoDataHora;
                _tipoServico = item.TipoServico;
                _telefoneDDD = item.TelefoneDDD;
                _telefone = item.Telefone;                
                _tipoCSVNome = item.TipoCSVNome;
            }
            // Rio de Janeiro needs only the contratante name, address parts, order number, opening
            // date and service value; CPF, phone and vehicle fields stay empty.
            if (tipoEstado.Equals("RiodeJaneiro"))
            {
                _nomeContratante = item.NomeContratante;
                _logradouroContratante = item.LogradouroContratante;
                _bairroContratante = item.BairroContratante;
                _numeroEnderecoContratante = item.NumeroEnderecoContratanteString;
                _complementoContratante = item.ComplementoContratante;
                _cepContratante = item.CEPContratanteString;
                _ufContratante = item.UFContratante;
                _municipioContratante = item.MunicipioContratante;
                _numeroOrdemServico = item.NumeroOrdemServico;
                _aberturaDataHoraServico = item.AberturaDataHoraServico;
                _valorServico = item.ValorServico;
            }
            // SaoPaulo is the only branch that reads unidadeOrganizacional. The other branches
            // accept a null unit, but here a null unit throws whenever one of the fallback fields
            // below is empty.
            if (tipoEstado.Equals("SaoPaulo"))
            {
                _nomeContratante = item.NomeContratante;
                // Names longer than 45 characters are cut to their first 45, so a 60-character
                // name keeps only its start.
                if (_nomeContratante.Length > 45)
                    _nomeContratante = item.NomeContratante.Substring(0, 45);
                _cepContratante = item.CEPContratanteString;
                // An empty CEP, DDD, phone, street or number is replaced by the organizational
                // unit's own value, so these fields are filled whenever the unit has them.
                if (string.IsNullOrEmpty(_cepContratante))
                    _cepContratante = unidadeOrganizacional.Cep;
                _cpfCnpjContratante = item.CpfCnpjContratante;
                _telefoneDDD = item.TelefoneDDD;
                if (string.IsNullOrEmpty(_telefoneDDD))
                    _telefoneDDD = unidadeOrganizacional.Telefone1DDD;
                _telefone = item.Telefone;
                if (string.IsNullOrEmpty(_telefone))
                    _telefone = unidadeOrganizacional.Telefone1;
                _numeroOrdemServico = item.NumeroOrdemServico;
                _logradouroContratante = item.LogradouroContratante;
                if (string.IsNullOrEmpty(_logradouroContratante))
                    _logradouroContratante = unidadeOrganizacional.Logradouro;
                _numeroEnderecoContratante = item.NumeroEnderecoContratanteString;
                if (string.IsNullOrEmpty(_numeroEnderecoContratante))
                    _numeroEnderecoContratante = unidadeOrganizacional.Numero;
                _valorNotaFiscal = item.ValorNotaFiscal;
                _valorServico =item.ValorServico;
                _inspecaoConcluidaDataHora = item.InspecaoConcluidaDataHora;
                // An unset concluded-inspection date, compared both against a null string and
                // against DateTime.MinValue, is replaced by the CSV emission date of the item.
                if (_inspecaoConcluidaDataHora == (string)null || _inspecaoConcluidaDataHora == DateTime.MinValue)
                    _inspecaoConcluidaDataHora = item.CsvEmitidoDataHora;
                _aberturaDataHoraInspecao = item.AberturaDataHoraInspecao;
                _valor = item.Valor;
            }

            // Each copied string is upper-cased, so every item value used here must be non-null.
            if (tipoEstado.Equals("SantaCatarina"))
            {
                _nomeContratante = item.NomeContratante.ToUpper();
                _placa = item.Placa.ToUpper();
                _chassi = item.Chassi.ToUpper();
                _valorServico = item.ValorServico;
                _aberturaDataHoraServico =item.AberturaDataHoraServico;
                // The street goes into _endereco rather than _logradouroContratante, so for
                // SantaCatarina it appears through Endereco and EnderecoContratante while
                // LogradouroContratante stays empty.
                _endereco = item.LogradouroContratante.ToUpper();
                _numeroEnderecoContratante = item.NumeroEnderecoContratanteString.ToUpper();
                _complementoContratante = item.ComplementoContratante.ToUpper();
                _bairroContratante = item.BairroContratante.ToUpper();
                _municipioContratante = item.MunicipioContratante.ToUpper();
                _ufContratante = item.UFContratante.ToUpper();
                _cepContratante = item.CEPContratanteString.ToUpper();
                _cpfCnpjContratante = item.CpfCnpjContratante.ToUpper();
                _numeroOrdemServico = item.NumeroOrdemServico;
                _marcaModelo = item.MarcaModelo;
                _valorNotaFiscal = item.ValorNotaFiscal;
                _portaria = item.Portaria;
                // Turns on the SantaCatarina formats in AberturaDataHoraServicoString,
                // ValorServicoString, CEPContratanteString, CidadeContratante and PlacaOuChassi.
                _emissaoSC = true;
            }
            // Alagoas copies only inspection and certificate data, the plate, the chassis and the
            // installer; no contratante fields are filled.
            if (tipoEstado.Equals("Alagoas"))
            {
                _aberturaDataHoraInspecao = item.AberturaDataHoraInspecao;
                _numeroCI = item.NumeroCI;
                _certificadoInspecaoEmitidoDataHora = item.CertificadoInspecaoEmitidoDataHora;
                _placa = item.Placa;
                _chassi = item.Chassi;
                _instaladorNome = item.InstaladorNome;
            }
        }

        /// <summary>
        /// Construtor para popular com resultado de SIVWin
        /// </summary>
        /// <param name="item"></param>        
        public ItensART(Views.ART.ART_ES_ViewChildInfo item)
        {


            // The name is upper-cased first and then cut to 50 characters.
            _nomeContratante = item.NomeContratante.ToUpper();
            if (_nomeContratante.Count() > 50)
                _nomeContratante = _nomeContratante.Substring(0, 50);
            _cpfCnpjContratante = item.CpfCnpjContratante.ToUpper();
            // An empty document becomes eighteen zeros; any value is then cut to 18 characters.
            // Because the field is never empty afterwards, CpfCnpjContratante never falls back to
            // its twelve-zero value for these rows.
            if (string.IsNullOrEmpty(_cpfCnpjContratante)) _cpfCnpjContratante = _cpfCnpjContratante.PadLeft(18, '0');
            if (_cpfCnpjContratante.Count() > 18)
                _cpfCnpjContratante = _cpfCnpjContratante.Substring(0, 18);

            // Builds one comma-separated line from street, number, district, city and UF. A
            // complement, when present, is joined to the number with a slash.
            if (string.IsNullOrEmpty(item.ComplementoContratante))
                _endereco = string.Format("{0}, {1}, {2}, {3}, {4}", item.LogradouroContratante.ToUpper(), item.NumeroEnderecoContratanteString.ToUpper(), item.BairroContratante.ToUpper(), item.CidadeContratante.ToUpper(), item.UFContratante.ToUpper());
            else
                _endereco = string.Format("{0}, {1}/{2}, {3}, {4}, {5}", item.LogradouroContratante.ToUpper(), item.NumeroEnderecoContratanteString.ToUpper(), item.ComplementoContratante.ToUpper(), item.BairroContratante.ToUpper(), item.CidadeContratante.ToUpper(), item.UFContratante.ToUpper());
            // Upper-casing must come first, or lower-case words would not match. The replacement
            // also runs before the 40-character cut, so the shorter forms leave more room. Replace
            // matches anywhere in the text, including inside longer words.
            _endereco = _endereco.Replace("RUA", "R.");
            _endereco = _endereco.Replace("AVENIDA", "AV.");
            if (_endereco.Length > 40)
                _endereco = _endereco.Substring(0, 40);
            _enderecoContratante = _endereco;
            _cepContratante = item.CEPContratanteString.ToUpper();
            // An empty CEP, or one that is all zeros with or without the hyphen, is replaced by
            // "29000-000". It then passes through MaskedString.RemoveMask and is cut to 8
            // characters.
            if (string.IsNullOrEmpty(_cepContratante) || _cepContratante.Equals("00000-000") || _cepContratante.Equals("00000000"))
                _cepContratante = "29000-000";
            _cepContratante = MaskedString.RemoveMask(_cepContratante);
            if (_cepContratante.Count() > 8)
                _cepContratante = _cepContratante.Substring(0, 8);
            _numeroOrdemServico = item.NumeroOrdemServico;
            _valorServico = item.ValorServico;
            _aberturaDataHoraServico = item.AberturaDataHoraServico;
            _dimensao = item.Dimensao;
            _unidade = item.Unidade;
            // The unit text is cut to 6 characters.
            if (_unidade.Count() > 6)
                _unidade = _unidade.Substring(0, 6);

        }


        /// <summary>
        /// Construtor para popular com resultado de SIVWin
        /// </summary>
        /// <param name="item"></param>        
        public ItensART(Views.ART.ART_ES_SIVPP_ViewChildInfo item)
        {


            // Repeats the ES constructor step by step for the SIVPP view, so the 50-, 18-, 40-, 8-
            // and 6-character limits and the CEP default must be kept in step with it.
            _nomeContratante = item.NomeContratante.ToUpper();
            if (_nomeContratante.Count() > 50)
                _nomeContratante = _nomeContratante.Substring(0, 50);
            _cpfCnpjContratante = item.CpfCnpjContratante.ToUpper();
            if (string.IsNullOrEmpty(_cpfCnpjContratante)) _cpfCnpjContratante = _cpfCnpjContratante.PadLeft(18, '0');
            if (_cpfCnpjContratante.Count() > 18)
                _cpfCnpjContratante = _cpfCnpjContratante.Substring(0, 18);

            if (string.IsNullOrEmpty(item.ComplementoContratante))
                _endereco = string.Format("{0}, {1}, {2}, {3}, {4}", item.LogradouroContratante.ToUpper(), item.NumeroEnderecoContratanteString.ToUpper(), item.BairroContratante.ToUpper(), item.CidadeContratante.ToUpper(), item.UFContratante.ToUpper());
            else
                _endereco = string.Format("{0}, {1}/{2}, {3}, {4}, {5}", item.LogradouroContratante.ToUpper(), item.NumeroEnderecoContratanteString.ToUpper(), item.ComplementoContratante.ToUpper(), item.BairroContratante.ToUpper(), item.CidadeContratante.ToUpper(), item.UFContratante.ToUpper());
            _endereco = _endereco.Replace("RUA", "R.");
            _endereco = _endereco.Replace("AVENIDA", "AV.");
            if (_endereco.Length > 40)
                _endereco = _endereco.Substring(0, 40);
            _enderecoContratante = _endereco;
            _cepContratante = item.CEPContratanteString.ToUpper();
            if (string.IsNullOrEmpty(_cepContratante) || _cepContratante.Equals("00000-000") || _cepContratante.Equals("00000000"))
                _cepContratante = "29000-000";
            _cepContratante = MaskedString.RemoveMask(_cepContratante);
            if (_cepContratante.Count() > 8)
                _cepContratante = _cepContratante.Substring(0, 8);
            _numeroOrdemServico = item.NumeroOrdemServico;
            _valorServico = item.ValorServico;
            _aberturaDataHoraServico = item.AberturaDataHoraServico;
            _dimensao = item.Dimensao;
            _unidade = item.Unidade;
            if (_unidade.Count() > 6)
                _unidade = _unidade.Substring(0, 6);

        }

        /// <summary>
        /// Copies the PR view fields one to one, with no truncation or upper-casing. Fields it does
        /// not set keep their initializers; for example, the invoice value stays 0, so
        /// ValorServicoOuNF uses the service value.
        /// </summary>
        public ItensART(Views.ART.ART_PR_ViewChildInfo item)
        {
            _numeroCsvCivCipp = item.NumeroCsv;
            _placa = item.Placa;
            _cpfCnpjContratante = item.CpfCnpj;
            _nomeContratante = item.NomeContratante;
            _valorServico = item.ValorServico;
            _aberturaDataHoraServico = new Csla.SmartDate(item.AberturaDataHoraServico);
            _csvEmitidoDataHora = new Csla.SmartDate(item.InspecaoEmissaoDataHora);
            _telefone = item.TelefoneContratante;
            _telefoneDDD = item.TelefoneDDDContratante;
            _bairroContratante = item.BairroContratante;
            _cepContratante = item.CepContratante;
            _municipioContratante = item.MunicipioContratante;
            _ufContratante = item.UfContratante;
            _numeroEnderecoContratante = item.NumeroEnderecoContratante;
            _logradouroContratante = item.LogradouroContratante;

            // The order number is converted with ToString, because this view does not hand it over
            // as text.
            _numeroOrdemServico = item.NumeroOrdemServico.ToString();
        }

        public ItensART(Views.ART.ART_PR_SIVPP_ViewChildInfo item)
        {
            // An exact, case-sensitive "CIV" takes the CIV number and plate; any other service
            // type takes the CIPP number and leaves the plate empty.
            if(item.TipoServico.Equals("CIV"))
            {
                _numeroCsvCivCipp = item.NumeroCIV;
                _placa = item.Placa;
            }
            else
            {
                _numeroCsvCivCipp = item.NumeroCIPP;
                _numeroEquipamento = item.NumeroEquipamento;
            }         
            // This assignment runs for both kinds, so CIV rows also carry the equipment number,
            // although PlacaOuNumeroEquipamento still prefers their plate.
            _numeroEquipamento = item.NumeroEquipamento;
            _cpfCnpjContratante = item.CpfCnpjContratante;
            _nomeContratante = item.NomeRazaoSocialContratante;
            _valorServico = item.ValorServico;
            _aberturaDataHoraServico = new Csla.SmartDate(item.DataAbertura);
            _csvEmitidoDataHora = new Csla.SmartDate(item.InspecaoConclusaoDataHora);
            _telefone = item.TelefoneContratante;
            _telefoneDDD = item.TelefoneDDDContratante;
            _bairroContratante = item.BairroContratante;
            _cepContratante = item.CepContratante;
            _municipioContratante = item.MunicipioContratante;
            _ufContratante = item.UfContratante;
            _numeroEnderecoContratante = item.NumeroEnderecoContratante;
            _logradouroContratante = item.LogradouroContratante;

            _numeroOrdemServico = item.NumeroOrdemServico;
            _tipoServico = item.TipoServico;
        }
        #endregion

    }
}
