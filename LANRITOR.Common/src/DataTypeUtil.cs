/********************************************
 * DataTypeUtil
 * 
 * Utility class for converting the value data of 
 * an SQL-type tyope to a CLR managed type by
 * converting from/to string intermediates.
 * 
 * This will allow obtaining and working with sql values
 * in the CLR.
 */

using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Summary description for DataTypeUtil.
    /// </summary>
    public static class DataTypeUtil
    {
        /// <summary>
        /// This method takes in the value of a sql datatype
        /// such as a datetime or integer and casts it into
        /// the .net CLR type. It first casts the passed in CLR type to
        /// a string value, and then casts from the string representation
        /// into the CLR value.
        /// 
        /// The resulting CLR datatype should be able to be contained
        /// in a generic object, so that an ArrayList can be
        /// generic and contain values of objects of various types.
        /// 
        /// See the table below for sql server to CLR mappings:
        /// http://msdn.microsoft.com/library/en-us/cpguide/html/cpcsqldatatypemappings.asp
        /// </summary>
        /// <param name="value">The sql data value for the type to be cast</param>
        /// <param name="type">A reference to a type representing the .net CLR data type</param>
        /// <returns>The CLR represntation of the value type, or null if value is null.</returns>
        
        public static object CastValue(string value, string type)
        {
            // Null or empty text gives null for every type but "System.String", which keeps it
            // unchanged. "String128" is not exempt, so an empty String128 gives null. A null type
            // throws here when value is empty.
            if (string.IsNullOrEmpty(value) && !type.Equals("System.String"))
            {
                return null;
            }

            switch (type)
            {
                case "System.Boolean":
                    // The Parse calls throw FormatException on malformed text and
                    // OverflowException when the value is out of range, for example
                    // Byte.Parse("256"). Boolean.Parse accepts "true" or "False" in any case, but
                    // not "1".
                    return Boolean.Parse(value);
                case "System.Byte":
                    return Byte.Parse(value);
                case "System.DateTime":
                    // DateTime.Parse and Single.Parse read the text with the current culture.
                    DateTime date = DateTime.Parse(value);

                    // Both bounds are exclusive, so a date exactly on either SqlDateTime limit
                    // gives null, as does anything outside, such as DateTime.MinValue.
                    if (date > (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue && date < (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue)
                    {
                        return date;
                    }
                    else
                    {
                        return null;
                    }
                case "System.Float":
                case "System.Single":
                    return Single.Parse(value);
                case "System.Guid":
                    // Throws FormatException when the text is not a recognised Guid format.
                    return new Guid(value);
                case "System.Int32":
                    return Int32.Parse(value);
                case "System.Int64":
                    return Int64.Parse(value);
                case "System.String":
                // "String128" is not a CLR name, but here it is passed through as text, like
                // System.String.
                case "String128":
                    return value;
                default:
                    // Names not listed give null rather than throwing.
                    return null;
            }
        }

        /// <summary>
        /// Converts and returns the data type of a passed in CLR type name.
        /// </summary>
        /// <param name="clrDataTypeName">The name of the CLR type to convert</param>
        /// <returns>The corresponding DataTypeEnum</returns>
        public static DataTypeEnum FromClrTypeName(string clrDataTypeName)
        {
            // Matching is exact and case-sensitive. No name here maps to DataTypeEnum.Short.
            switch (clrDataTypeName)
            {
                case "System.Boolean":
                    return DataTypeEnum.Bool;
                case "System.Byte":
                    return DataTypeEnum.Byte;
                case "System.DateTime":
                    return DataTypeEnum.DateTime;
                case "System.Float" :
                case "System.Single" :
                    return DataTypeEnum.Float;
                case "System.Guid":
                    return DataTypeEnum.Guid;
                case "System.Int32":
                    return DataTypeEnum.Int;
                case "System.Int64":
                    return DataTypeEnum.Long;
                case "System.String":
                    return DataTypeEnum.String;
                case "String128":
                    return DataTypeEnum.String128;
                default:
                    // Unknown names throw here, unlike CastValue, which returns null.
                    throw new ArgumentException(clrDataTypeName + " Cannot be converted to CLR type code");
            }
        }
  
        /// <summary>
        /// Returns the SqlDbType enum for the passed in CLR type
        /// </summary>
        /// <param name="dataType">The CLR type</param>
        /// <param name="length">The length of the resulting type, defaults to 0</param>
        /// <returns>The corresponding Sql type</returns>
        public static System.Data.SqlDbType SqlDbTypeFromDataTypeEnum(DataTypeEnum dataType, out int length)
        {
            // A length of 0 means the SQL type has a fixed size; only the string types set a
            // length.
            length = 0;
            switch (dataType)
            {
                case DataTypeEnum.Bool:
                    return System.Data.SqlDbType.Bit;
                case DataTypeEnum.Byte:
                    return System.Data.SqlDbType.TinyInt;
                case DataTypeEnum.DateTime:
                    return System.Data.SqlDbType.DateTime;
                case DataTypeEnum.Float:
                    return System.Data.SqlDbType.Float;
                case DataTypeEnum.Guid:
                    return System.Data.SqlDbType.UniqueIdentifier;
                case DataTypeEnum.Int:
                    return System.Data.SqlDbType.Int;
                case DataTypeEnum.Long:
                    return System.Data.SqlDbType.BigInt;
                case DataTypeEnum.Short:
                    return System.Data.SqlDbType.SmallInt;
                case DataTypeEnum.String128:
                    // String128 maps to NVarChar with a fixed maximum of 128 characters.
                    length = 128;
                    return System.Data.SqlDbType.NVarChar;
                default:  // DataTypeEnum.String:
                    // A length of -1 is the ADO.NET size for nvarchar(max). Every enum value not
                    // listed above also lands here.
                    length = -1;
                    return System.Data.SqlDbType.NVarChar;
            }
        }


    }
}
