// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Csla
{
    /// <summary>
    /// A sorted view over a list: the source stays as it is, the view is ordered by one property.
    /// </summary>
    public class SortedBindingList<T> : IEnumerable<T>
    {
        private readonly IList<T> _source;
        private List<T> _view;

        public SortedBindingList(IList<T> source)
        {
            _source = source;
            _view = new List<T>(source);
        }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T))[propertyName];
            if (property == null)
                throw new ArgumentException("Propriedade inexistente: " + propertyName, "propertyName");
            Func<T, object> key = delegate(T item) { return property.GetValue(item); };
            IEnumerable<T> sorted = direction == ListSortDirection.Ascending
                ? _source.OrderBy(key, Comparer<object>.Default)
                : _source.OrderByDescending(key, Comparer<object>.Default);
            _view = sorted.ToList();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _view.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
