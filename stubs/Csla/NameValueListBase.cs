// Stand-in for CSLA .NET, written from how src/ calls it.
using System;

namespace Csla
{
    /// <summary>
    /// A read-only list of key/value pairs.
    /// </summary>
    [Serializable()]
    public abstract class NameValueListBase<K, V> : Core.ReadOnlyBindingList<NameValueListBase<K, V>.NameValuePair>
    {
        [Serializable()]
        public class NameValuePair
        {
            private K _key;
            private V _value;

            public NameValuePair(K key, V value)
            {
                _key = key;
                _value = value;
            }

            public K Key
            {
                get { return _key; }
            }

            public V Value
            {
                get { return _value; }
            }
        }

        public bool ContainsValue(V value)
        {
            foreach (NameValuePair item in this)
                if (Equals(item.Value, value))
                    return true;
            return false;
        }
    }
}
