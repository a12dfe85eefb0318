/*
 * Read-only row holding an identifier and the old CIPP number. It is built from the current row of
 * a SafeDataReader by an internal factory, so only code in this assembly, such as a list loading a
 * query, can create it.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CIPP
{
    [Serializable()]
    public class CIPPSegundaViaViewChildInfo : ReadOnlyBase<CIPPSegundaViaViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _cIPPNumeroAntigo = string.Empty;
        public string CIPPNumeroAntigo
        {
            get { return _cIPPNumeroAntigo; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static CIPPSegundaViaViewChildInfo Get(SafeDataReader dr)
        {
            return new CIPPSegundaViaViewChildInfo(dr);
        }

        private CIPPSegundaViaViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Any read failure, such as a missing column, is rethrown as DataReaderException.
        /// SafeDataReader turns a null Id or number into Guid.Empty or an empty string.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _cIPPNumeroAntigo = dr.GetString("CIPPNumeroAntigo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
