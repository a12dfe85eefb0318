// Stand-in for CSLA .NET, written from how src/ calls it.
using System;

namespace Csla
{
    /// <summary>
    /// A date that may be empty; an empty date is the smallest or the largest date, as chosen.
    /// </summary>
    [Serializable()]
    public struct SmartDate
    {
        private DateTime _date;
        private bool _emptyIsMax;

        public SmartDate(bool emptyIsMin)
        {
            _emptyIsMax = !emptyIsMin;
            _date = emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
        }

        public SmartDate(DateTime value)
            : this(value, true)
        {
        }

        public SmartDate(DateTime value, bool emptyIsMin)
        {
            _emptyIsMax = !emptyIsMin;
            _date = value;
        }

        public bool EmptyIsMin
        {
            get { return !_emptyIsMax; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public bool IsEmpty
        {
            get { return EmptyIsMin ? _date.Equals(DateTime.MinValue) : _date.Equals(DateTime.MaxValue); }
        }

        public string Text
        {
            get { return IsEmpty ? string.Empty : _date.ToString("d"); }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    _date = EmptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
                else
                    _date = DateTime.Parse(value);
            }
        }

        public object DBValue
        {
            get { return IsEmpty ? (object)DBNull.Value : _date; }
        }

        public string ToString(string format)
        {
            return IsEmpty ? string.Empty : _date.ToString(format);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
