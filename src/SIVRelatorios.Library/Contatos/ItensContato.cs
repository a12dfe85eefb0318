/*
 * Flattens a Contato into string properties for a contacts report. The constructor copies the
 * name, document, address, phone and e-mail fields directly. It renders the entry date as a short
 * date and splits the birth date into separate day, month and year strings. A date equal to
 * DateTime.MinValue is treated as not filled in and becomes empty strings.
 */
#region Acesso

using System;
using PrincipalLibrary.Contatos;

#endregion

namespace SIVRelatorios.Library.Contatos
{
    /// <summary>
    ///	Representa os itens dos contatos.
    /// </summary>
    public class ItensContato
    {
        #region Propriedades

        public string NomeRazaoSocial { get; set; }

        public string CpfCnpj { get; set; }

        public string Logradouro { get; set; }

        public string Numero { get; set; }

        public string Complemento { get; set; }

        public string Bairro { get; set; }

        public string Municipio { get; set; }

        public string UF { get; set; }

        public string Cep { get; set; }

        public string TelefoneCompleto1 { get; set; }

        public string Email { get; set; }

        public string DiaNascimento { get; set; }

        public string MesNascimento { get; set; }

        public string AnoNascimento { get; set; }

        public string DataCadastroString { get; set; }
        #endregion

        #region Constutores

        public ItensContato(Contato contato)
        {
            NomeRazaoSocial = contato.NomeRazaoSocial;

            CpfCnpj = contato.CpfCnpj;

            Logradouro = contato.Logradouro;

            Numero = contato.Numero;

            Complemento = contato.Complemento;

            Bairro = contato.Bairro;

            Municipio = contato.Municipio;

            UF = contato.UF;

            Cep = contato.Cep;

            TelefoneCompleto1 = contato.TelefoneCompleto1;

            Email = contato.Email;

            // Only the date part is compared, so a MinValue date with any time of day still counts
            // as empty; ToShortDateString follows the current culture.
            if (!contato.EntradaDataHora.Date.Equals(DateTime.MinValue))
                DataCadastroString = contato.EntradaDataHora.ToShortDateString();
            else
                DataCadastroString = String.Empty;

            if (!contato.DataNascimento.Date.Equals(DateTime.MinValue))
            {
                // No zero padding: a birth date of 5 March 1980 gives "5", "3" and "1980".
                DiaNascimento = contato.DataNascimento.Day.ToString();
                MesNascimento = contato.DataNascimento.Month.ToString();
                AnoNascimento = contato.DataNascimento.Year.ToString();
            }
            else
            {
                DiaNascimento = string.Empty;

                MesNascimento = string.Empty;

                AnoNascimento = string.Empty;
            }
        }
        #endregion

    }
}
