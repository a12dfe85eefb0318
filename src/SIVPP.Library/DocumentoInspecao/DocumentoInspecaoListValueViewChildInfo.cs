/*
 * Holds one Id and Descricao pair read from a reader row. Its internal Get does not advance the
 * reader. FetchObject copies both columns once, turning a null Descricao into empty text and any
 * read failure into DataReaderException.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DocumentoInspecao
{
    [Serializable()]
    public class DocumentoInspecaoListValueViewChildInfo : ReadOnlyBase<DocumentoInspecaoListValueViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>
        /// CSLA compares these objects by this Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static DocumentoInspecaoListValueViewChildInfo Get(SafeDataReader dr)
        {
            return new DocumentoInspecaoListValueViewChildInfo(dr);
        }

        private DocumentoInspecaoListValueViewChildInfo(SafeDataReader dr)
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
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
