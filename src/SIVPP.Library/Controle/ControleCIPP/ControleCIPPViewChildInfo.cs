/*
 * Read-only row from SIVPP_ControleCIPP_View holding its Id and integer Numero.
 * ControleCIPPViewListInfo creates one per reader row through the internal Get.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Controle.ControleCIPP
{
    [Serializable()]
    public class ControleCIPPViewChildInfo : ReadOnlyBase<ControleCIPPViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private int _numero = 0;
        public int Numero
        {
            get { return _numero; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal so that only this assembly's lists create rows, each from the reader's current
        /// position.
        /// </summary>
        internal static ControleCIPPViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleCIPPViewChildInfo(dr);
        }

        private ControleCIPPViewChildInfo(SafeDataReader dr)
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
                // A null Numero becomes 0 through SafeDataReader; any read error surfaces as
                // DataReaderException.
                _numero = dr.GetInt32("Numero");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
