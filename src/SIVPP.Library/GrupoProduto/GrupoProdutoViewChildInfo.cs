/*
 * Holds one read-only row of product-group settings: four integer values named T10, T10A15, T15A20
 * and T20, plus the UtilizaLacre and ExigeDescontaminacao flags. The internal Get factory builds
 * the object from the current SafeDataReader row through FetchObject. Nothing changes afterwards,
 * because every property is getter-only.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.GrupoProduto
{
    [Serializable()]
    public class GrupoProdutoViewChildInfo : ReadOnlyBase<GrupoProdutoViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private int _t10 = 0;
        public int T10
        {
            get { return _t10; }
        }

        private int _t10A15 = 0;
        public int T10A15
        {
            get { return _t10A15; }
        }

        private int _t15A20 = 0;
        public int T15A20
        {
            get { return _t15A20; }
        }

        private int _t20 = 0;
        public int T20
        {
            get { return _t20; }
        }

        private bool _utilizaLacre = false;
        public bool UtilizaLacre
        {
            get { return _utilizaLacre; }
        }

        private bool _exigeDescontaminacao = false;
        public bool ExigeDescontaminacao
        {
            get { return _exigeDescontaminacao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static GrupoProdutoViewChildInfo Get(SafeDataReader dr)
        {
            return new GrupoProdutoViewChildInfo(dr);
        }

        private GrupoProdutoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Reads by column name from the row the caller has already advanced to. Null columns
        /// arrive as 0, false or Guid.Empty through SafeDataReader. Any failure is rethrown as
        /// DataReaderException, so the constructor never hands back a partly filled object.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _t10 = dr.GetInt32("T10");
                _t10A15 = dr.GetInt32("T10A15");
                _t15A20 = dr.GetInt32("T15A20");
                _t20 = dr.GetInt32("T20");
                _utilizaLacre = dr.GetBoolean("UtilizaLacre");
                _exigeDescontaminacao = dr.GetBoolean("ExigeDescontaminacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
