/*
 * Read-only copy of one manually taken photo row: its Id and the image bytes. FotoManualList calls
 * the internal Get factory for each row, and the private constructor reads both columns once
 * through FetchObject.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.ProcessoFotografico
{
    [Serializable()]
    public class FotoManualChild : ReadOnlyBase<FotoManualChild>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private byte[] _imagem = null;
        public byte[] Imagem
        {
            // Returns the stored array itself, not a copy.
            get { return _imagem; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static FotoManualChild Get(SafeDataReader dr)
        {
            return new FotoManualChild(dr);
        }

        private FotoManualChild(SafeDataReader dr)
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
                // The image column is read untyped and cast to byte[]. A value of any other type
                // throws, and the catch turns that into a DataReaderException.
                _imagem = (byte[])dr.GetValue("Imagem");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
