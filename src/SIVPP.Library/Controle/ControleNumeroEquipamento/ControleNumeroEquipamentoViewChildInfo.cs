/*
 * Read-only row carrying only an Id, built from a SafeDataReader's current row by the internal
 * Get. Nothing else is read, and the field is set only during construction.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
    [Serializable()]
    public class ControleNumeroEquipamentoViewChildInfo : ReadOnlyBase<ControleNumeroEquipamentoViewChildInfo>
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

        internal static ControleNumeroEquipamentoViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleNumeroEquipamentoViewChildInfo(dr);
        }

        private ControleNumeroEquipamentoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// A null Id becomes Guid.Empty through SafeDataReader; a missing Id column or other read
        /// failure is rethrown as DataReaderException.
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
