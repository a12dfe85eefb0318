/*
 * Read-only copy of one photo settings row, holding its Id and the PastaFotos text. The internal
 * Get factory hands a reader on the current row to the private constructor, which fills both
 * fields once.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.ParametrosFotos
{
    [Serializable()]
    public class ParametrosFotosViewChildInfo : ReadOnlyBase<ParametrosFotosViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _pastaFotos = string.Empty;
        public string PastaFotos
        {
            get { return _pastaFotos; }
        }

        /// <summary>
        /// CSLA uses the Id as this object's identity for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static ParametrosFotosViewChildInfo Get(SafeDataReader dr)
        {
            return new ParametrosFotosViewChildInfo(dr);
        }

        private ParametrosFotosViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                // A null PastaFotos column comes back as an empty string through SafeDataReader. A
                // missing column ends in the catch and is rethrown as a DataReaderException.
                _pastaFotos = dr.GetString("PastaFotos");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
