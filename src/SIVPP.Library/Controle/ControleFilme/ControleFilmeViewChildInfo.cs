/*
 * Read-only row from SIVPP_ControleFilme_View that carries only its Id. ControleFilmeViewListInfo
 * creates one per reader row through the internal Get.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Controle.ControleFilme
{
    [Serializable()]
    public class ControleFilmeViewChildInfo : ReadOnlyBase<ControleFilmeViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// CSLA takes this Id as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static ControleFilmeViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleFilmeViewChildInfo(dr);
        }

        private ControleFilmeViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// A null Id reads as Guid.Empty through SafeDataReader; any other read failure is rethrown
        /// as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
