using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace LANRITOR.Common.DbMetadata
{
    /// <summary>
    /// Maps DTO properties to table columns: the column name is the property name, the table name
    /// is the DTO's class name.
    /// </summary>
    public static class DbMetadataHelper
    {
        /// <summary>
        /// Copies each column of the row onto the property of the same name. Columns with no
        /// matching writable property and DBNull values are skipped.
        /// </summary>
        public static void AssignAtrributeValues(ref object dto, Type dtoType, DataRow row)
        {
            foreach (PropertyInfo property in GetColumnProperties(dtoType))
            {
                if (!property.CanWrite || !row.Table.Columns.Contains(property.Name))
                    continue;
                object value = row[property.Name];
                if (value == null || value == DBNull.Value)
                    continue;
                property.SetValue(dto, ConvertValue(value, property.PropertyType), null);
            }
        }

        /// <summary>
        /// The readable properties of a DTO that map to columns: simple values only, so lists of
        /// child DTOs are left out.
        /// </summary>
        public static List<PropertyInfo> GetColumnProperties(Type dtoType)
        {
            List<PropertyInfo> result = new List<PropertyInfo>();
            foreach (PropertyInfo property in dtoType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0 && IsColumnType(property.PropertyType))
                    result.Add(property);
            }
            return result;
        }

        public static List<PropertyInfo> GetPropertiesWith<TAttribute>(Type dtoType) where TAttribute : Attribute
        {
            return GetColumnProperties(dtoType).FindAll(p => p.IsDefined(typeof(TAttribute), true));
        }

        private static bool IsColumnType(Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Guid) || t == typeof(DateTime)
                || t == typeof(decimal) || t == typeof(byte[]) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan);
        }

        private static object ConvertValue(object value, Type targetType)
        {
            Type t = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (t.IsInstanceOfType(value))
                return value;
            if (t == typeof(Guid))
                return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
            if (t.IsEnum)
                return Enum.ToObject(t, Convert.ChangeType(value, Enum.GetUnderlyingType(t)));
            return Convert.ChangeType(value, t);
        }
    }
}
