// Stand-in for CSLA .NET, written from how src/ calls it.
using System;
using System.Data;

namespace Csla.Data
{
    /// <summary>
    /// Wraps a data reader and turns NULL into "", 0, false, Guid.Empty or an empty date.
    /// </summary>
    public class SafeDataReader : IDisposable
    {
        private IDataReader _dataReader;

        public SafeDataReader(IDataReader dataReader)
        {
            _dataReader = dataReader;
        }

        public bool Read()
        {
            return _dataReader.Read();
        }

        public bool NextResult()
        {
            return _dataReader.NextResult();
        }

        public object GetValue(string name)
        {
            object value = _dataReader.GetValue(_dataReader.GetOrdinal(name));
            return value is DBNull ? null : value;
        }

        public string GetString(string name)
        {
            object value = GetValue(name);
            return value == null ? string.Empty : Convert.ToString(value);
        }

        /// <summary>
        /// Every typed getter here runs the value through Convert, so a column stored as another
        /// type, such as a long read by GetInt32, still converts. CSLA's SafeDataReader instead
        /// checks for NULL and then calls the wrapped reader's own typed getter.
        /// </summary>
        public int GetInt32(string name)
        {
            object value = GetValue(name);
            return value == null ? 0 : Convert.ToInt32(value);
        }

        public byte GetByte(string name)
        {
            object value = GetValue(name);
            return value == null ? (byte)0 : Convert.ToByte(value);
        }

        public decimal GetDecimal(string name)
        {
            object value = GetValue(name);
            return value == null ? 0m : Convert.ToDecimal(value);
        }

        public double GetDouble(string name)
        {
            object value = GetValue(name);
            return value == null ? 0d : Convert.ToDouble(value);
        }

        public bool GetBoolean(string name)
        {
            object value = GetValue(name);
            return value == null ? false : Convert.ToBoolean(value);
        }

        public Guid GetGuid(string name)
        {
            object value = GetValue(name);
            if (value == null)
                return Guid.Empty;
            return value is Guid ? (Guid)value : new Guid(Convert.ToString(value));
        }

        public DateTime GetDateTime(string name)
        {
            object value = GetValue(name);
            return value == null ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public SmartDate GetSmartDate(string name)
        {
            return GetSmartDate(name, true);
        }

        public SmartDate GetSmartDate(string name, bool minIsEmpty)
        {
            object value = GetValue(name);
            if (value == null)
                return new SmartDate(minIsEmpty);
            return new SmartDate(Convert.ToDateTime(value), minIsEmpty);
        }

        public SmartDate GetSmartDate(string name, bool minIsEmpty, DateTimeKind kind)
        {
            SmartDate value = GetSmartDate(name, minIsEmpty);
            if (!value.IsEmpty)
                value.Date = DateTime.SpecifyKind(value.Date, kind);
            return value;
        }

        public void Dispose()
        {
            _dataReader.Dispose();
        }
    }
}
