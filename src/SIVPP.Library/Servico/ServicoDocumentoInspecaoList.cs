/*
 * Builds a read-only list with one child per row, reading every remaining row of the reader's
 * current result set and then locking the list again.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoDocumentoInspecaoList : ReadOnlyListBase<ServicoDocumentoInspecaoList, ServicoDocumentoInspecaoChild>
    {
        #region Factory Methods

        internal static ServicoDocumentoInspecaoList Get(SafeDataReader dr)
        {
            return new ServicoDocumentoInspecaoList(dr);
        }

        private ServicoDocumentoInspecaoList(SafeDataReader dr)
        {
            // Events stay off during the load and the list is unlocked, because ReadOnlyListBase
            // rejects Add while read-only; both are restored only after the last row.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            while (dr.Read())
                Add(ServicoDocumentoInspecaoChild.Get(dr));
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
