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

        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
        }

        private string _cIPPNumeroAntigo = string.Empty;
        public string CIPPNumeroAntigo
        {
            get { return _cIPPNumeroAntigo; }
        }

        private string _cIPPNumeroNovo = string.Empty;
        public string CIPPNumeroNovo
        {
            get { return _cIPPNumeroNovo; }
        }

        private SmartDate _dataEmissao = new SmartDate(true);
        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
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

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _cIPPNumeroAntigo = dr.GetString("CIPPNumeroAntigo");
                _cIPPNumeroNovo = dr.GetString("CIPPNumeroNovo");
                _dataEmissao = dr.GetSmartDate("DataEmissao", true);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
