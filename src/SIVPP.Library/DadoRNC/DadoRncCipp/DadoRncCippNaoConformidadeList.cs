/*
 * Builds a read-only list of DadoRncCippNaoConformidadeChild from every remaining row in the
 * reader's current result set. DadoRncCipp calls it after moving the reader to the second result
 * set.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable()]
    public class DadoRncCippNaoConformidadeList : ReadOnlyListBase<DadoRncCippNaoConformidadeList, DadoRncCippNaoConformidadeChild>
    {
        #region Factory Methods

        internal static DadoRncCippNaoConformidadeList Get(SafeDataReader dr)
        {
            return new DadoRncCippNaoConformidadeList(dr);
        }

        private DadoRncCippNaoConformidadeList(SafeDataReader dr)
        {
            // Events stay off and the list stays writable only during the loop, so Add works.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            while (dr.Read())
                Add(DadoRncCippNaoConformidadeChild.Get(dr));
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
