/*
 * Holds one nonconformity row belonging to the record loaded by DadoRncCipp. It is built only from
 * a SafeDataReader positioned on a row, through the internal Get factory that
 * DadoRncCippNaoConformidadeList calls. The constructor copies each column into a field once, and
 * the object exposes those values read-only afterwards.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable()]
    public class DadoRncCippNaoConformidadeChild : ReadOnlyBase<DadoRncCippNaoConformidadeChild>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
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

        /// <summary>
        /// Filled from its own DescricaoDescricaoAdicional column. It is not built from Descricao
        /// and DescricaoAdicional.
        /// </summary>
        private string _descricaoDescricaoAdicional = string.Empty;
        public string DescricaoDescricaoAdicional
        {
            get { return _descricaoDescricaoAdicional; }
        }

        private string _disposicao = string.Empty;
        public string Disposicao
        {
            get { return _disposicao; }
        }

        private string _documentoInspecao = string.Empty;
        public string DocumentoInspecao
        {
            get { return _documentoInspecao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be on a row. This method does not call Read, so the list that
        /// owns the loop controls how the reader advances.
        /// </summary>
        internal static DadoRncCippNaoConformidadeChild Get(SafeDataReader dr)
        {
            return new DadoRncCippNaoConformidadeChild(dr);
        }

        private DadoRncCippNaoConformidadeChild(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Reads columns by name from the current row. SafeDataReader returns empty text or
        /// Guid.Empty for database nulls instead of throwing. A missing column or a type mismatch
        /// is wrapped in DataReaderException, and no object is produced.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _item = dr.GetString("Item");
                _descricao = dr.GetString("Descricao");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _descricaoDescricaoAdicional = dr.GetString("DescricaoDescricaoAdicional");
                _disposicao = dr.GetString("Disposicao");
                _documentoInspecao = dr.GetString("DocumentoInspecao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
