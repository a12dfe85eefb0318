/*
 * Holds one read-only row of DadoRncCiv data, pairing a CivNumero and issue date with a single
 * item, its descriptions and its disposition. The internal Get builds it from a reader already
 * positioned on a row. FetchObject copies the columns into fields once.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DadoRNC.DadoRncCiv
{
    [Serializable()]
    public class DadoRncCivViewChildInfo : ReadOnlyBase<DadoRncCivViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _civNumero = string.Empty;
        public string CivNumero
        {
            get { return _civNumero; }
        }

        /// <summary>
        /// An empty SmartDate counts as the minimum date. When no date was loaded, DataEmissao
        /// gives DateTime.MinValue and DataEmissaoString gives empty text.
        /// </summary>
        private SmartDate _dataEmissao = new SmartDate(true);
        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
        }

        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
        }

        private string _item = string.Empty;
        public string Item
        {
            get { return _item; }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get { return _descricao; }
        }

        private string _descricaoAdicional = string.Empty;
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        private string _disposicao = string.Empty;
        public string Disposicao
        {
            get { return _disposicao; }
        }

        /// <summary>
        /// Read from its own ItemDisposicao column. It is not built from Item and Disposicao.
        /// </summary>
        private string _itemDisposicao = string.Empty;
        public string ItemDisposicao
        {
            get { return _itemDisposicao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Does not call Read; the caller positions the reader.
        /// </summary>
        internal static DadoRncCivViewChildInfo Get(SafeDataReader dr)
        {
            return new DadoRncCivViewChildInfo(dr);
        }

        private DadoRncCivViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Null columns become empty text, Guid.Empty, or an empty SmartDate, where the true
        /// argument matches the field's initializer. Any read failure, such as a missing column, is
        /// wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _civNumero = dr.GetString("CivNumero");
                _dataEmissao = dr.GetSmartDate("DataEmissao", true);
                _item = dr.GetString("Item");
                _descricao = dr.GetString("Descricao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _disposicao = dr.GetString("Disposicao");
                _itemDisposicao = dr.GetString("ItemDisposicao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
