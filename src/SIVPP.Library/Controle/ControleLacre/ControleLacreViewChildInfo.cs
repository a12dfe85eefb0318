using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Controle.ControleLacre
{
    [Serializable()]
    public class ControleLacreViewChildInfo : ReadOnlyBase<ControleLacreViewChildInfo>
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

        private string _numero = string.Empty;
        public string Numero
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

        internal static ControleLacreViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleLacreViewChildInfo(dr);
        }

        private ControleLacreViewChildInfo(SafeDataReader dr)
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
                _numero = dr.GetString("Numero");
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
