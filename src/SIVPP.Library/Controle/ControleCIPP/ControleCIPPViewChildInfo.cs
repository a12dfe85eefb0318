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

        private Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        private int _numero = 0;
        public int Numero
        {
            get { return _numero; }
        }

        private string _estado = string.Empty;
        public string Estado
        {
            get { return _estado; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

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
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _numero = dr.GetInt32("Numero");
                _estado = dr.GetString("Estado");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
