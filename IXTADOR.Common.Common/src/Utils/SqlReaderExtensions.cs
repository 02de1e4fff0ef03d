/*
 * Typed reads from the current row of a SqlDataReader. Each public method has a column-index and a
 * column-name form, which fetch the raw value and pass it to a private helper. The helpers use
 * as-casts, so DBNull or a value of another type becomes null or an empty string rather than
 * throwing. GetGuid is the exception: it casts directly and throws on such values.
 */
using System;
using System.Data.SqlClient;

namespace IXTADOR.Common.Common.Utils
{
    public static class SqlReaderExtensions
    {
        #region Instance Members

        private static Guid? GetNullableGuidOrNull(object o)
        {
            // An as-cast to Guid? yields a value only for a boxed Guid; DBNull and other types
            // give null.
            return o as Guid?;
        }

        private static string GetStringOrEmpty(object o)
        {
            // Does not convert: a numeric cell yields an empty string, the same result as DBNull.
            return o as string ?? string.Empty;
        }

        private static int? GetNullableIntOrNull(object o)
        {
            // A boxed long or short does not convert and also gives null, even when its value
            // would fit in an int.
            return o as int?;
        }

        #endregion

        #region Methods

        public static Guid GetGuid(this SqlDataReader reader, string columnName)
        {
            // Direct unboxing: DBNull or a value that is not a Guid throws InvalidCastException,
            // so this suits only columns that always hold a Guid.
            return (Guid)reader[columnName];
        }

        public static Guid? GetNullableGuidOrNull(this SqlDataReader reader, int columnIndex)
        {
            return GetNullableGuidOrNull(reader[columnIndex]);
        }

        public static Guid? GetNullableGuidOrNull(this SqlDataReader reader, string columnName)
        {
            return GetNullableGuidOrNull(reader[columnName]);
        }

        public static string GetStringOrEmpty(this SqlDataReader reader, int columnIndex)
        {
            return GetStringOrEmpty(reader[columnIndex]);
        }

        public static string GetStringOrEmpty(this SqlDataReader reader, string columnName)
        {
            return GetStringOrEmpty(reader[columnName]);
        }

        public static int? GetNullableIntOrNull(this SqlDataReader reader, int columnIndex)
        {
            return GetNullableIntOrNull(reader[columnIndex]);
        }

        public static int? GetNullableIntOrNull(this SqlDataReader reader, string columnName)
        {
            return GetNullableIntOrNull(reader[columnName]);
        }

        #endregion
    }
}
