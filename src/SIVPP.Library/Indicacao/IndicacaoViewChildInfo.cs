/*
 * Holds one read-only Indicacao row, loaded once from a SafeDataReader through Get, the private
 * constructor and FetchObject. The row carries a name, tax id, address, three phones, commission
 * amounts and payment and active flags. Raw column text is kept exactly as read. Several getters
 * build display text from it on every call: masked CPF/CNPJ and CEP, phones with the area code in
 * parentheses, and Portuguese words for the payment and active flags. No getter alters state, so
 * the formatted values always follow the fetched fields.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Indicacao
{
    [Serializable()]
    public class IndicacaoViewChildInfo : ReadOnlyBase<IndicacaoViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _nome_RazaoSocial = string.Empty;
        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
        }

        private string _cPF_CNPJ = string.Empty;
        public string CPF_CNPJ
        {
            get { return _cPF_CNPJ; }
        }

        /// <summary>
        /// Passes the raw text to Otimiza.MaskedString.RenderMask together with an 11-placeholder
        /// CPF pattern and a 14-placeholder CNPJ pattern; choosing between them is left to
        /// RenderMask, and the work is redone on each get.
        /// </summary>
        public string CPF_CNPJFormatado
        {
            get { return Otimiza.MaskedString.RenderMask(_cPF_CNPJ, "###.###.###-##", "##.###.###/####-##"); }
        }

        private string _tipoIndicacao = string.Empty;
        public string TipoIndicacao
        {
            get { return _tipoIndicacao; }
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

        private string _uF = string.Empty;
        public string UF
        {
            get { return _uF; }
        }

        private string _cep = string.Empty;
        public string Cep
        {
            get { return _cep; }
        }

        /// <summary>
        /// Applies the 8-placeholder pattern #####-### to the stored Cep text on each read; Cep
        /// itself stays unformatted.
        /// </summary>
        public string CepString
        {
            get { return Otimiza.MaskedString.RenderMask(_cep, "#####-###"); }
        }

        private string _email = string.Empty;
        public string Email
        {
            get { return _email; }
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

        /// <summary>
        /// Joins area code and number as "(DDD) number", so 11 and 5555-1234 give "(11) 5555-1234";
        /// when both fields are empty the result is "() ", not an empty string. The other two phone
        /// getters follow the same rule.
        /// </summary>
        public string TipoTelefone1Completo
        {
            get { return string.Format("({0}) {1}", _telefone1DDD, _telefone1); }
        }

        public string TipoTelefone2Completo
        {
            get { return string.Format("({0}) {1}", _telefone2DDD, _telefone2); }
        }

        public string TipoTelefone3Completo
        {
            get { return string.Format("({0}) {1}", _telefone3DDD, _telefone3); }
        }

        private decimal _comissaoPorc = 0;
        public decimal ComissaoPorc
        {
            get { return _comissaoPorc; }
        }

        private decimal _comissaoValor = 0;
        public decimal ComissaoValor
        {
            get { return _comissaoValor; }
        }

        private bool _pagamentoFatura = false;
        public bool PagamentoFatura
        {
            get { return _pagamentoFatura; }
        }

        /// <summary>
        /// Turns the flag into "Sim" or "Não" for display; PagamentoFatura keeps the bool.
        /// </summary>
        public string PagamentoFaturaString
        {
            get { return _pagamentoFatura ? "Sim" : "Não"; }
        }

        /// <summary>
        /// Only exposed as text through SituacaoString, as "Ativo" or "Inativo"; there is no bool
        /// getter.
        /// </summary>
        private bool _ativo = false;

        public string SituacaoString
        {
            get { return _ativo ? "Ativo" : "Inativo"; }
        }

        private string _observacao = string.Empty;
        public string Observacao
        {
            get { return _observacao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static IndicacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new IndicacaoViewChildInfo(dr);
        }

        private IndicacaoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Copies all 23 columns by name from the current row. SafeDataReader turns nulls into
        /// empty strings, zero or false, so the display getters always format non-null text. Any
        /// exception is rethrown as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
                _cPF_CNPJ = dr.GetString("CPF_CNPJ");
                _tipoIndicacao = dr.GetString("TipoIndicacao");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                _uF = dr.GetString("UF");
                _cep = dr.GetString("Cep");
                _email = dr.GetString("Email");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1 = dr.GetString("Telefone1");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2 = dr.GetString("Telefone2");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3 = dr.GetString("Telefone3");
                _comissaoPorc = dr.GetDecimal("ComissaoPorc");
                _comissaoValor = dr.GetDecimal("ComissaoValor");
                _pagamentoFatura = dr.GetBoolean("PagamentoFatura");
                _ativo = dr.GetBoolean("Ativo");
                _observacao = dr.GetString("Observacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
