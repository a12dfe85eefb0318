/*
 * One neighbourhood row, with its name and record count, read from the Bairro and Qtde columns of
 * the reader row that Top10BairrosSivWinViewListInfo passes in.
 */
using System;
using System.Data.SqlClient;
using SIVRelatorios.Library.DataAccess;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Top10
{
    public class Top10BairrosSivWinChild : ReadOnlyBase<Top10BairrosSivWinChild>
    {
        #region PropertiesOrAttributes

        private String _bairro = string.Empty;
        private Int32 _qtde;

        public String Bairro
        {
            get
            {
                return _bairro;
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
            // No identity value is used for these rows.
            return null;
        }

        #endregion

        #region Contructor

        public Top10BairrosSivWinChild(Csla.Data.SafeDataReader dr)
        {
            _bairro = dr.GetString("Bairro");
            _qtde = dr.GetInt32("Qtde");
        }

        #endregion
    }
}
