// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace OtimizaCsla.Data
{
    /// <summary>
    /// An object that hands its data to a report as a DataSet.
    /// </summary>
    public interface IDataReport
    {
        DataSet GetDataSetRepresentation();
    }

    /// <summary>
    /// Fills DataSet tables from the public properties of an object or of each item of a list.
    /// </summary>
    public class ObjectAdapter
    {
        public void Fill(DataSet ds, string tableName, object source)
        {
            DataTable table = ds.Tables.Contains(tableName) ? ds.Tables[tableName] : ds.Tables.Add(tableName);
            if (source == null)
                return;

            IEnumerable list = source as IEnumerable;
            bool isList = list != null && !(source is string);
            Type itemType = isList ? ItemType(source.GetType()) : source.GetType();
            List<PropertyInfo> columns = Columns(itemType);
            foreach (PropertyInfo property in columns)
                if (!table.Columns.Contains(property.Name))
                    table.Columns.Add(property.Name, ColumnType(property.PropertyType));

            if (isList)
            {
                foreach (object item in list)
                    AddRow(table, columns, item);
            }
            else
            {
                AddRow(table, columns, source);
            }
        }

        private static void AddRow(DataTable table, List<PropertyInfo> columns, object item)
        {
            DataRow row = table.NewRow();
            foreach (PropertyInfo property in columns)
            {
                object value = property.GetValue(item, null);
                if (value == null)
                    row[property.Name] = DBNull.Value;
                else if (ColumnType(property.PropertyType) == typeof(string))
                    row[property.Name] = value.ToString();
                else
                    row[property.Name] = value;
            }
            table.Rows.Add(row);
        }

        private static Type ItemType(Type listType)
        {
            PropertyInfo indexer = listType.GetProperty("Item", new Type[] { typeof(int) });
            if (indexer != null)
                return indexer.PropertyType;
            foreach (Type contract in listType.GetInterfaces())
                if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    return contract.GetGenericArguments()[0];
            return typeof(object);
        }

        private static List<PropertyInfo> Columns(Type type)
        {
            List<PropertyInfo> columns = new List<PropertyInfo>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                Type propertyType = property.PropertyType;
                if (propertyType != typeof(string) && propertyType != typeof(byte[]) && typeof(IEnumerable).IsAssignableFrom(propertyType))
                    continue;
                columns.Add(property);
            }
            return columns;
        }

        private static Type ColumnType(Type type)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain.IsPrimitive || plain == typeof(string) || plain == typeof(decimal) || plain == typeof(DateTime)
                || plain == typeof(Guid) || plain == typeof(TimeSpan) || plain == typeof(byte[]))
                return plain;
            return typeof(string);
        }
    }
}
