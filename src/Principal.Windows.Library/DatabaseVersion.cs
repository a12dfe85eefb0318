/*
 * Answers whether a module name has a row in Principal_DatabaseVersion, using a connection string
 * supplied by the caller rather than a shared one. GetDatabaseVersion sends the module and
 * connection string through the CSLA data portal to DataPortal_Fetch, which counts matching rows
 * and keeps only a yes/no result.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace Principal.Windows.Library
{
    /// <summary>
    /// Versão de um módulo instalado no banco de dados, lida da tabela Principal_DatabaseVersion.
    /// </summary>
    [Serializable()]
    public class DatabaseVersion : ReadOnlyBase<DatabaseVersion>
    {
        #region Propriedades

        private string _modulo = string.Empty;
        private bool _moduloExistente;

        /// <summary>
        /// Indica se o módulo está registrado no banco de dados.
        /// </summary>
        public bool ModuloExistente
        {
            get { return _moduloExistente; }
        }

        protected override object GetIdValue()
        {
            return _modulo;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Each call opens a fresh connection; nothing is cached between calls.
        /// </summary>
        public static DatabaseVersion GetDatabaseVersion(string modulo, string connectionString)
        {
            return DataPortal.Fetch<DatabaseVersion>(new Criteria(modulo, connectionString));
        }

        private DatabaseVersion()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria
        {
            public string Modulo;
            public string ConnectionString;

            public Criteria(string modulo, string connectionString)
            {
                Modulo = modulo;
                ConnectionString = connectionString;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Set first, so the identity is the requested module name even when the count finds
            // nothing.
            _modulo = criteria.Modulo;
            using (SqlConnection cn = new SqlConnection(criteria.ConnectionString))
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
                    // The module is passed as a parameter; COUNT(*) returns one row, so
                    // ExecuteScalar yields a number here, and any count above zero, for example 2
                    // duplicate rows, still gives true.
                    cm.CommandText = "SELECT COUNT(*) FROM Principal_DatabaseVersion WHERE Modulo = @Modulo";
                    cm.Parameters.AddWithValue("@Modulo", criteria.Modulo);
                    _moduloExistente = Convert.ToInt32(cm.ExecuteScalar()) > 0;
                }
            }
        }

        #endregion
    }
}
