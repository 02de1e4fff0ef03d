/*
 * Typed readers for DataRow cells that turn DBNull, or a value of an unexpected runtime type, into
 * a fixed fallback instead of throwing. Each public method has a column-index form and a
 * column-name form. Both fetch the cell through the DataRow indexer and hand it to one private
 * helper, which makes an exact type test and returns the unboxed value or the fallback. The
 * indexer can still throw for an unknown column name or an index out of range. Apart from the
 * decimal readers, the helpers never convert between numeric types.
 */
using System;
using System.Data;

namespace IXTADOR.Common.Common.Utils
{
    public static class DataRowExtensions
    {
        #region Methods

        /// <summary>
        /// Returns Guid.Empty for DBNull, so a stored empty Guid and a missing value look the same;
        /// use GetNullableGuidOrNull where that difference matters.
        /// </summary>
        public static Guid GetGuidOrEmptyGuid(this DataRow row, int columnIndex)
        {
            return GetGuidOrEmptyGuid(row[columnIndex]);
        }

        public static Guid GetGuidOrEmptyGuid(this DataRow row, string column)
        {
            return GetGuidOrEmptyGuid(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static Guid GetGuidOrEmptyGuid(object o)
        {
            // The pattern matches only a boxed Guid; DBNull, null and a Guid held as a string all
            // fall to Guid.Empty.
            return !(o is Guid id) ? Guid.Empty : id;
        }

        public static Guid? GetNullableGuidOrNull(this DataRow row, int columnIndex)
        {
            return GetNullableGuidOrNull(row[columnIndex]);
        }

        public static Guid? GetNullableGuidOrNull(this DataRow row, string column)
        {
            return GetNullableGuidOrNull(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static Guid? GetNullableGuidOrNull(object o)
        {
            // Null here covers both DBNull and a cell of another type, such as a string.
            return !(o is Guid id) ? (Guid?)null : id;
        }

        /// <summary>
        /// Reads a decimal cell and turns it into a double, giving NaN when the cell is DBNull or
        /// holds any other type, including a double or an int.
        /// </summary>
        public static double GetDecimalAsDoubleOrNan(this DataRow row, int columnIndex)
        {
            return GetDecimalAsDoubleOrNan(row[columnIndex]);
        }

        public static double GetDecimalAsDoubleOrNan(this DataRow row, string column)
        {
            return GetDecimalAsDoubleOrNan(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static double GetDecimalAsDoubleOrNan(object o)
        {
            // The cast to double can drop digits: decimal keeps 28 to 29 significant digits and
            // double about 15 to 17, so 1234567890.123456789m comes back near 1234567890.1234567.
            // Test the result with double.IsNaN, because NaN never equals itself.
            return !(o is decimal value) ? double.NaN : (double)value;
        }

        public static double? GetDecimalAsDoubleOrNull(this DataRow row, int columnIndex)
        {
            return GetDecimalAsDoubleOrNull(row[columnIndex]);
        }

        public static double? GetDecimalAsDoubleOrNull(this DataRow row, string column)
        {
            return GetDecimalAsDoubleOrNull(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static double? GetDecimalAsDoubleOrNull(object o)
        {
            // Uses the same decimal test as the NaN form but returns null, so callers can tell a
            // missing value from a stored number.
            return !(o is decimal value) ? (double?)null : (double)value;
        }

        public static string GetStringOrEmpty(this DataRow row, int columnIndex)
        {
            return GetStringOrEmpty(row[columnIndex]);
        }

        public static string GetStringOrEmpty(this DataRow row, string column)
        {
            return GetStringOrEmpty(row[column]);
        }

        private static string GetStringOrEmpty(object o)
        {
            // The as-cast does not convert: an int cell holding 5 yields an empty string, not "5",
            // and DBNull also yields empty.
            return o as string ?? string.Empty;
        }

        public static string GetStringOrNull(this DataRow row, int columnIndex)
        {
            return GetStringOrNull(row[columnIndex]);
        }

        public static string GetStringOrNull(this DataRow row, string column)
        {
            return GetStringOrNull(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static string GetStringOrNull(object o)
        {
            // Returns null both for DBNull and for any cell that is not a string.
            return o as string;
        }

        public static float GetSingleAsFloatOrNan(this DataRow row, int columnIndex)
        {
            return GetSingleAsFloatOrNan(row[columnIndex]);
        }

        public static float GetSingleAsFloatOrNan(this DataRow row, string column)
        {
            return GetSingleAsFloatOrNan(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static float GetSingleAsFloatOrNan(object o)
        {
            // Matches only a boxed float (System.Single); a double or decimal cell reads as NaN
            // rather than being narrowed.
            return !(o is float value) ? float.NaN : value;
        }

        public static byte[] GetByteArrayOrEmpty(this DataRow row, int columnIndex)
        {
            return GetByteArrayOrEmpty(row[columnIndex]);
        }

        public static byte[] GetByteArrayOrEmpty(this DataRow row, string column)
        {
            return GetByteArrayOrEmpty(row[column]);
        }

        private static byte[] GetByteArrayOrEmpty(object o)
        {
            // The fallback is the shared zero-length array from Array.Empty, so callers get length
            // 0 rather than null but not a distinct instance.
            return o as byte[] ?? Array.Empty<byte>();
        }

        public static byte GetByteOrMin(this DataRow row, int columnIndex)
        {
            return GetByteOrMin(row[columnIndex]);
        }

        public static byte GetByteOrMin(this DataRow row, string column)
        {
            return GetByteOrMin(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static byte GetByteOrMin(object o)
        {
            // byte.MinValue is 0, so a stored 0 and DBNull give the same result.
            return !(o is byte value) ? byte.MinValue : value;
        }

        public static short GetInt16OrZero(this DataRow row, int columnIndex)
        {
            return GetInt16OrZero(row[columnIndex]);
        }

        public static short GetInt16OrZero(this DataRow row, string column)
        {
            return GetInt16OrZero(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static short GetInt16OrZero(object o)
        {
            // Exact match on short: a byte or int cell is not widened and returns 0.
            return !(o is short value) ? (short)0 : value;
        }

        public static int GetInt32OrZero(this DataRow row, int columnIndex)
        {
            return GetInt32OrZero(row[columnIndex]);
        }

        public static int GetInt32OrZero(this DataRow row, string column)
        {
            return GetInt32OrZero(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static int GetInt32OrZero(object o)
        {
            // Unboxing needs the exact type, so a long or short cell yields 0 even when its value
            // fits in an int.
            return !(o is int value) ? 0 : value;
        }

        public static long GetInt64OrZero(this DataRow row, int columnIndex)
        {
            return GetInt64OrZero(row[columnIndex]);
        }

        public static long GetInt64OrZero(this DataRow row, string column)
        {
            return GetInt64OrZero(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static long GetInt64OrZero(object o)
        {
            // The int literal 0 widens to long; an int cell is not widened and also gives 0.
            return !(o is long value) ? 0 : value;
        }

        public static long? GetNullableInt64(this DataRow row, int columnIndex)
        {
            return GetNullableInt64(row[columnIndex]);
        }

        public static long? GetNullableInt64(this DataRow row, string column)
        {
            return GetNullableInt64(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static long? GetNullableInt64(object o)
        {
            // Null for DBNull or any type other than long; unlike GetInt64OrZero, a stored 0 stays
            // 0 and remains distinct from a missing value.
            return !(o is long value) ? (long?)null : value;
        }

        public static int? GetNullableInt32(this DataRow row, int columnIndex)
        {
            return GetNullableInt32(row[columnIndex]);
        }

        public static int? GetNullableInt32(this DataRow row, string column)
        {
            return GetNullableInt32(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static int? GetNullableInt32(object o)
        {
            // Same exact-type rule as GetInt32OrZero, with null in place of 0.
            return !(o is int value) ? (int?)null : value;
        }

        public static short? GetNullableInt16(this DataRow row, int columnIndex)
        {
            return GetNullableInt16(row[columnIndex]);
        }

        public static short? GetNullableInt16(this DataRow row, string column)
        {
            return GetNullableInt16(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static short? GetNullableInt16(object o)
        {
            // A byte or int cell gives null even when the value would fit in a short.
            return !(o is short value) ? (short?)null : value;
        }

        /// <summary>
        /// Reads a DateTime cell and stamps it with the given Kind, the MinValue fallback included.
        /// </summary>
        public static DateTime GetDateTimeOrMin(this DataRow row, int columnIndex, DateTimeKind kind)
        {
            return GetDateTimeOrMin(row[columnIndex], kind);
        }

        public static DateTime GetDateTimeOrMin(this DataRow row, string column, DateTimeKind kind)
        {
            return GetDateTimeOrMin(row[column], kind);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static DateTime GetDateTimeOrMin(object o, DateTimeKind kind)
        {
            // SpecifyKind only relabels: a cell holding 10:00 read with DateTimeKind.Utc stays
            // 10:00, now marked Utc, with no time-zone shift.
            return DateTime.SpecifyKind(GetDateTimeOrMin(o), kind);
        }

        public static DateTime GetDateTimeOrMin(this DataRow row, int columnIndex)
        {
            return GetDateTimeOrMin(row[columnIndex]);
        }

        public static DateTime GetDateTimeOrMin(this DataRow row, string column)
        {
            return GetDateTimeOrMin(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static DateTime GetDateTimeOrMin(object o)
        {
            // Without a kind argument the value keeps whatever Kind the cell already carries, and
            // DBNull gives DateTime.MinValue.
            return !(o is DateTime dt) ? DateTime.MinValue : dt;
        }

        public static DateTime? GetNullableDateTimeOrNull(this DataRow row, int columnIndex)
        {
            return GetNullableDateTimeOrNull(row[columnIndex]);
        }

        public static DateTime? GetNullableDateTimeOrNull(this DataRow row, string column)
        {
            return GetNullableDateTimeOrNull(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static DateTime? GetNullableDateTimeOrNull(object o)
        {
            // Null for DBNull or a cell of another type, such as a date held as a string.
            return !(o is DateTime dt) ? (DateTime?)null : dt;
        }

        public static bool GetBooleanOrFalse(this DataRow row, int columnIndex)
        {
            return GetBooleanOrFalse(row[columnIndex]);
        }

        public static bool GetBooleanOrFalse(this DataRow row, string column)
        {
            return GetBooleanOrFalse(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static bool GetBooleanOrFalse(object o)
        {
            // True only for a boxed true; DBNull, false and non-bool cells such as an int 1 all
            // give false.
            return o is bool value && value;
        }

        public static bool? GetNullableBooleanOrNull(this DataRow row, int columnIndex)
        {
            return GetNullableBooleanOrNull(row[columnIndex]);
        }

        public static bool? GetNullableBooleanOrNull(this DataRow row, string column)
        {
            return GetNullableBooleanOrNull(row[column]);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static bool? GetNullableBooleanOrNull(object o)
        {
            // Null for DBNull or a non-bool cell, so a stored false stays distinct from a missing
            // value.
            return !(o is bool value) ? (bool?)null : value;
        }

        #endregion
    }
}
