/*
 * Holds one municipality row and its record count for the SIVPP ranking, with an empty
 * municipality name replaced by "OUTROS".
 */
using System;
using System.Data.SqlClient;
using SIVRelatorios.Library.DataAccess;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Top10
{
    public class Top10CidadesSivPPChild : ReadOnlyBase<Top10CidadesSivPPChild>
    {
        #region PropertiesOrAttributes

        private String _municipio = string.Empty;
        private Int32 _qtde;

        public String Municipio
        {
            get
            {
                return _municipio;
            }
        }
        public Int32 Qtde
        {
            get
            {
                return _qtde;
            }
        }
        #endregion

        #region IdentityValue

        protected override object GetIdValue()
        {
            return null;
        }

        #endregion

        #region Contructor

        public Top10CidadesSivPPChild(Csla.Data.SafeDataReader dr)
        {
            _qtde = dr.GetInt32("Qtde");
            _municipio = dr.GetString("Municipio");

            // SafeDataReader.GetString returns an empty string for a database null. So both null
            // and empty names show as "OUTROS", and a null group and an empty-text group would
            // appear as two separate "OUTROS" rows.
            if (_municipio == String.Empty)
            {
                _municipio = "OUTROS";
            }
        }

        #endregion
    }
}
