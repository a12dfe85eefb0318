/*
 * Read-only contact record built from one row of Principal_Contatos. Instances are created only
 * through the internal Get, called by ContatoViewListInfo for each row; the private constructor
 * copies the columns straight into fields. Besides the stored values, TelefoneCompleto1 formats
 * the first phone with its area code, and the two dates are held as SmartDate values that treat an
 * empty date as the minimum.
 */
using System;
using Csla;
using Csla.Data;

namespace PrincipalLibrary.Contatos
{
    /// <summary>
    /// Contato (proprietário, contratante ou condutor), lido da tabela Principal_Contatos.
    /// </summary>
    [Serializable()]
    public class Contato : ReadOnlyBase<Contato>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial { get { return _nomeRazaoSocial; } }

        private string _cpfCnpj = string.Empty;
        public string CpfCnpj { get { return _cpfCnpj; } }

        private string _logradouro = string.Empty;
        public string Logradouro { get { return _logradouro; } }

        private string _numero = string.Empty;
        public string Numero { get { return _numero; } }

        private string _complemento = string.Empty;
        public string Complemento { get { return _complemento; } }

        private string _bairro = string.Empty;
        public string Bairro { get { return _bairro; } }

        private string _municipio = string.Empty;
        public string Municipio { get { return _municipio; } }

        private string _uf = string.Empty;
        public string UF { get { return _uf; } }

        private string _cep = string.Empty;
        public string Cep { get { return _cep; } }

        private string _telefone1DDD = string.Empty;
        public string Telefone1DDD { get { return _telefone1DDD; } }

        private string _telefone1 = string.Empty;
        public string Telefone1 { get { return _telefone1; } }

        /// <summary>
        /// Example: DDD "12" and number "3456-7890" give "(12) 3456-7890"; a null or empty DDD
        /// returns the number alone, with no parentheses.
        /// </summary>
        public string TelefoneCompleto1
        {
            get
            {
                if (string.IsNullOrEmpty(_telefone1DDD))
                    return _telefone1;
                return string.Format("({0}) {1}", _telefone1DDD, _telefone1);
            }
        }

        private string _email = string.Empty;
        public string Email { get { return _email; } }

        /// <summary>
        /// SmartDate(true) makes an empty date count as the minimum value, so EntradaDataHora and
        /// DataNascimento return DateTime.MinValue when the column was NULL.
        /// </summary>
        private SmartDate _entradaDataHora = new SmartDate(true);
        public DateTime EntradaDataHora { get { return _entradaDataHora.Date; } }

        private SmartDate _dataNascimento = new SmartDate(true);
        public DateTime DataNascimento { get { return _dataNascimento.Date; } }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Data Access

        internal static Contato Get(SafeDataReader dr)
        {
            return new Contato(dr);
        }

        /// <summary>
        /// Reads each column by name from the reader's current row; no try/catch wraps these reads,
        /// so a missing column's exception reaches the caller unchanged.
        /// </summary>
        private Contato(SafeDataReader dr)
        {
            _id = dr.GetGuid("Id");
            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
            _cpfCnpj = dr.GetString("CpfCnpj");
            _logradouro = dr.GetString("Logradouro");
            _numero = dr.GetString("Numero");
            _complemento = dr.GetString("Complemento");
            _bairro = dr.GetString("Bairro");
            _municipio = dr.GetString("Municipio");
            _uf = dr.GetString("UF");
            _cep = dr.GetString("Cep");
            _telefone1DDD = dr.GetString("Telefone1DDD");
            _telefone1 = dr.GetString("Telefone1");
            _email = dr.GetString("Email");
            // The field's own EmptyIsMin flag is passed on, so a NULL column yields an empty
            // SmartDate with the same min-value rule as the default.
            _entradaDataHora = dr.GetSmartDate("EntradaDataHora", _entradaDataHora.EmptyIsMin);
            _dataNascimento = dr.GetSmartDate("DataNascimento", _dataNascimento.EmptyIsMin);
        }

        #endregion
    }
}
