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

        public override bool Equals(object obj)
        {
            T other = obj as T;
            if (other == null)
                return false;
            object id = GetIdValue();
            if (id == null)
                return ReferenceEquals(this, other);
            return id.Equals(other.GetIdValue());
        }

        public override int GetHashCode()
        {
            object id = GetIdValue();
            return id == null ? base.GetHashCode() : id.GetHashCode();
        }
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
