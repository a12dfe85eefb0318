/*
 * One inspection document of a service, read-only and built from the reader row the caller has
 * already positioned. Only the list's constructor creates it, through the internal Get.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoDocumentoInspecaoChild : ReadOnlyBase<ServicoDocumentoInspecaoChild>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _norma = string.Empty;
        public string Norma
        {
            get { return _norma; }
        }

        private bool _normasDeContrucao = false;
        public bool NormasDeContrucao
        {
            get { return _normasDeContrucao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads the current row, so the caller must have called Read and got true; the reader is
        /// not advanced here.
        /// </summary>
        internal static ServicoDocumentoInspecaoChild Get(SafeDataReader dr)
        {
            return new ServicoDocumentoInspecaoChild(dr);
        }

        private ServicoDocumentoInspecaoChild(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Null columns come back as an empty string, Guid.Empty or false through SafeDataReader;
        /// an absent column or a wrong type ends up in DataReaderException, and no object is
        /// returned.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _norma = dr.GetString("Norma");
                _normasDeContrucao = dr.GetBoolean("NormasDeContrucao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
