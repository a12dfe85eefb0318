// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.ComponentModel;

namespace Csla.Core
{
    /// <summary>
    /// A binding list that refuses changes while <see cref="IsReadOnly"/> is set.
    /// </summary>
    [Serializable()]
    public abstract class ReadOnlyBindingList<C> : BindingList<C>
    {
        private bool _isReadOnly = true;

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            protected set { _isReadOnly = value; }
        }

        private void CheckWritable()
        {
            if (_isReadOnly)
                throw new NotSupportedException("A lista é somente leitura.");
        }

        protected override void InsertItem(int index, C item)
        {
            CheckWritable();
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, C item)
        {
            CheckWritable();
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            CheckWritable();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            CheckWritable();
            base.ClearItems();
        }
    }

    /// <summary>
    /// A list that knows how many rows its query would give without paging.
    /// </summary>
    public interface IReportTotalRowCount
    {
        int TotalRowCount { get; }
    }
}
