/*
 * Loads one organizational unit row from Principal_UnidadesOrganizacionais by Id. The public Get
 * sends the Id through the CSLA data portal to DataPortal_Fetch, which selects seven named columns
 * and copies them into fields exposed through getter-only properties.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library;

namespace PrincipalLibrary.UnidadesOrganizacionais
{
    /// <summary>
    /// Unidade organizacional (a ITL), lida da tabela Principal_UnidadesOrganizacionais.
    /// </summary>
    [Serializable()]
    public class UnidadeOrganizacional : ReadOnlyBase<UnidadeOrganizacional>
    {
        #region Propriedades

        /// <summary>
        /// Read from the row, not from the criteria, so when no row matches it stays Guid.Empty and
        /// GetIdValue returns Guid.Empty.
        /// </summary>
        private Guid _id = Guid.Empty;

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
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

        private string _cep = string.Empty;
        public string Cep
        {
            get { return _cep; }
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

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        public static UnidadeOrganizacional Get(Guid id)
        {
            return DataPortal.Fetch<UnidadeOrganizacional>(new Criteria(id));
        }

        private UnidadeOrganizacional()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    // The column list is explicit, so only these seven values are available;
                    // adding a property also needs its column here and a read below.
                    cm.CommandText = "SELECT Id, NomeRazaoSocial, Logradouro, Numero, Cep, Telefone1DDD, Telefone1 FROM Principal_UnidadesOrganizacionais WHERE Id = @Id";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // No matching row is not an error: the object is still returned, with
                        // Guid.Empty and empty strings, so callers must detect that case
                        // themselves.
                        if (dr.Read())
                        {
                            // NULL columns come back as empty strings through SafeDataReader, the
                            // same as the field defaults, so these fields alone cannot tell an
                            // empty value from a missing row; the Id is what distinguishes them.
                            _id = dr.GetGuid("Id");
                            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                            _logradouro = dr.GetString("Logradouro");
                            _numero = dr.GetString("Numero");
                            _cep = dr.GetString("Cep");
                            _telefone1DDD = dr.GetString("Telefone1DDD");
                            _telefone1 = dr.GetString("Telefone1");
                        }
                    }
                }
            }
        }

        #endregion
    }
}
