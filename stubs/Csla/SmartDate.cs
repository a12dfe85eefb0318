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
            // In this stub Text is parsed only by DateTime.Parse. CSLA also accepts shortcuts such
            // as ".", "+" and "-" for today, tomorrow and yesterday.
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

        public override bool Equals(object obj)
        {
            if (obj is SmartDate)
                return _date.Equals(((SmartDate)obj)._date);
            if (obj is DateTime)
                return _date.Equals((DateTime)obj);
            string text = obj as string;
            if (obj == null || text != null)
                return string.IsNullOrEmpty(text) ? IsEmpty : !IsEmpty && _date.Equals(DateTime.Parse(text));
            return false;
        }

        public override int GetHashCode()
        {
            return _date.GetHashCode();
        }

        public TimeSpan Subtract(DateTime value)
        {
            return _date.Subtract(value);
        }

        public static bool operator >(SmartDate date, SmartDate other)
        {
            return date._date > other._date;
        }

        public static bool operator <(SmartDate date, SmartDate other)
        {
            return date._date < other._date;
        }

        public static bool operator ==(SmartDate date, DateTime other)
        {
            return date.Equals(other);
        }

        public static bool operator !=(SmartDate date, DateTime other)
        {
            return !date.Equals(other);
        }

        public static bool operator ==(SmartDate date, string other)
        {
            return date.Equals(other);
        }

        public static bool operator !=(SmartDate date, string other)
        {
            return !date.Equals(other);
        }
    }
}
