// Stand-in for CSLA .NET, written from how src/ calls it.
using System;

namespace Csla
{
    /// <summary>
    /// Base of read-only business objects.
    /// </summary>
    [Serializable()]
    public abstract class ReadOnlyBase<T> where T : ReadOnlyBase<T>
    {
        protected abstract object GetIdValue();
    }

    /// <summary>
    /// Base of read-only lists of read-only children.
    /// </summary>
    [Serializable()]
    public abstract class ReadOnlyListBase<T, C> : Core.ReadOnlyBindingList<C>
        where T : ReadOnlyListBase<T, C>
    {
    }
}
