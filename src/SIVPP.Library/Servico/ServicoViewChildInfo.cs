/*
 * One read-only row of a service view, filled from the reader row the caller has positioned. It
 * has the same fields as a Servico plus TipoServico, but no document list. GetIdValue returns Id,
 * so CSLA compares two of these by Id alone.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoViewChildInfo : ReadOnlyBase<ServicoViewChildInfo>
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

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        private string _procedimentos = string.Empty;
        public string Procedimentos
        {
            get { return _procedimentos; }
        }

        private string _instrucoesTrabalho = string.Empty;
        public string InstrucoesTrabalho
        {
            get { return _instrucoesTrabalho; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this library that holds an open reader can create one; it
        /// reads the current row and never calls Read.
        /// </summary>
        internal static ServicoViewChildInfo Get(SafeDataReader dr)
        {
            return new ServicoViewChildInfo(dr);
        }

        private ServicoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// SafeDataReader maps null columns to an empty string or Guid.Empty, so these properties
        /// are never null. The columns are looked up by the names written here, so each must exist
        /// in the view. Any failure is wrapped in DataReaderException, and no object is returned.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _descricao = dr.GetString("Descricao");
                _tipoServico = dr.GetString("TipoServico");
                _procedimentos = dr.GetString("Procedimentos");
                _instrucoesTrabalho = dr.GetString("InstrucoesTrabalho");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
