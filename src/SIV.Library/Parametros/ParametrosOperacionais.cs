/*
 * Reads the operating unit's identifier from the first row of SivWin_ParametrosOperacionais into a
 * read-only CSLA object. Each read of Instance goes back through the data portal, which runs the
 * private DataPortal_Fetch. Every access therefore makes a new query and returns a new object.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVRelatorios.Library;

namespace SIV.Library.Parametros
{
    /// <summary>
    /// Parâmetros de operação da ITL, lidos da tabela SivWin_ParametrosOperacionais.
    /// </summary>
    [Serializable()]
    public class ParametrosOperacionais : ReadOnlyBase<ParametrosOperacionais>
    {
        #region Propriedades

        private Guid _idUnidadeOrganizacional = Guid.Empty;
        public Guid IdUnidadeOrganizacional
        {
            get { return _idUnidadeOrganizacional; }
        }

        /// <summary>
        /// CSLA takes this unit identifier as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _idUnidadeOrganizacional;
        }

        #endregion

        #region Factory Methods

        public static ParametrosOperacionais Instance
        {
            get { return DataPortal.Fetch<ParametrosOperacionais>(); }
        }

        private ParametrosOperacionais()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        private void DataPortal_Fetch()
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandText = "SELECT TOP 1 IdUnidadeOrganizacional FROM SivWin_ParametrosOperacionais";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // With no row, the identifier keeps Guid.Empty, so callers get Guid.Empty
                        // rather than an exception.
                        if (dr.Read())
                            _idUnidadeOrganizacional = dr.GetGuid("IdUnidadeOrganizacional");
                    }
                }
            }
        }

        #endregion
    }
}
