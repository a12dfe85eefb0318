/*
 * One read-only user row of a view, with Id, Nome and Cpf, filled from the reader row the caller
 * has positioned. Id is the value CSLA uses to compare two instances.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Usuario
{
    [Serializable()]
    public class UsuarioViewChildInfo : ReadOnlyBase<UsuarioViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
        }

        private string _cpf = string.Empty;
        public string Cpf
        {
            get { return _cpf; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads only the current row; the caller does the Read loop.
        /// </summary>
        internal static UsuarioViewChildInfo Get(SafeDataReader dr)
        {
            return new UsuarioViewChildInfo(dr);
        }

        private UsuarioViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Null columns become an empty string or Guid.Empty through SafeDataReader; a column
        /// absent from the reader or of another type is rethrown as DataReaderException, so no
        /// half-filled object reaches the caller.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _cpf = dr.GetString("Cpf");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
