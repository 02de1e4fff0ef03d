/*
 * Converts alert attribute values between their typed form and the string form used for storage,
 * derives alert type names from OM command names, and builds the open alert details key.
 * ConvertAttributeValueToDbType writes DateTime values in dateTimeFormat, and
 * ConvertAttributeValueFromDbType parses that format back. Both key builders pass each key
 * attribute's value through ConvertAttributeValueToDbType, so equal values give equal key text
 * whether they come from a DataTable or from a dictionary of data points.
 */
namespace LANRITOR.Common.AttributeBasedAlert
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Globalization;
    using System.Text;
    using System.Linq;

    using log4net;

    public class AttributesBasedAlertingUtil
    {
        #region Constants
        /// <summary>
        /// Uses a 12-hour clock with an AM/PM designator and the invariant culture; a time of
        /// 14:05:09 is written as "02:05:09 PM".
        /// </summary>
        private const string dateTimeFormat = "yyyy-MM-dd hh:mm:ss tt";
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Gets the alert type name from the OM command.
        /// </summary>
        /// <param name="omCommand">The om command.</param>
        /// <returns>System.String.</returns>
        public static string GetAlertTypeFromOMCommand(string omCommand)
        {
            // A null omCommand throws NullReferenceException here; "UpdateSdkAlerts_" with nothing
            // after the underscore gives an empty string.
            if (omCommand.StartsWith("UpdateSdkAlerts_"))
            {
                // Custom (user-defined) OMCommands that create SdkAlertPoints generically are named
                // following the convention UpdateSdkAlerts_<TypeName>, for example UpdateSdkAlerts_Test.
                // The segment after the first underscore (up to the next one) is used as the alert type name.
                return omCommand.Split('_')[1];
            }
            else
            {
                // The name is cut by length alone, without checking that the prefix and suffix are
                // really there. Example: "UpdateDeviceAlerts" loses 6 characters at each end and
                // gives "Device". Input shorter than 12 characters makes Substring throw
                // ArgumentOutOfRangeException.
                string drop = "Update";
                string erase = "Alerts";
                string left = omCommand.Substring(drop.Length);
                string alertType = left.Substring(0, left.Length - erase.Length);

                return alertType;
            }
        }

        /// <summary>
        /// Constructs the open alert details key.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="dtAlertDetails">The dt alert details.</param>
        /// <returns>System.String.</returns>
        public static string ConstructOpenAlertDetailsKey(AlertTypeMetadata metadata, DataTable dtAlertDetails)
        {
            // Null metadata gives null. Metadata with no key attributes gives an empty string, and
            // dtAlertDetails is then never read.
            if (metadata == null) return null;

            StringBuilder sbOpenAlertDetailsKey = new StringBuilder();

            List<AlertTypeAttribute> keyAttributes = metadata.Attributes.Values.Where(attr => attr.KeyIndex.HasValue).ToList();

            // OrderBy is stable. Example: KeyIndex 0 "Drive" = "C" and KeyIndex 1 "Device" = "PC1"
            // give "C", then the delimiter, then "PC1".
            List<AlertTypeAttribute> sortedKeyAttributes = keyAttributes.OrderBy(a => a.KeyIndex).ToList();

            foreach (var keyAttr in sortedKeyAttributes)
            {
                // Only the first row whose AttributeName matches is used. A key attribute with no
                // matching row is skipped with no placeholder, whereas the dictionary overload
                // returns null in that case.
                foreach (DataRow row in dtAlertDetails.Rows)
                {
                    if (row["AttributeName"].ToString().CompareTo(keyAttr.Name) == 0)
                    {
                        // The check uses the builder's length rather than the loop position, so a
                        // leading value that renders as null or empty adds neither text nor
                        // delimiter.
                        if (sbOpenAlertDetailsKey.Length > 0)
                        {
                            sbOpenAlertDetailsKey.Append(StronglyTypedSchema.Delimiter);
                        }
                        sbOpenAlertDetailsKey.Append(ConvertAttributeValueToDbType(row["AttributeValue"], row["AttributeDataType"].ToString()));

                        break;
                    }
                }
            }

            return sbOpenAlertDetailsKey.ToString();
        }

        /// <summary>
        /// Constructs the open alert details key.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="dataPointAttributes">The data point attributes.</param>
        /// <returns>System.String.</returns>
        public static string ConstructOpenAlertDetailsKey(AlertTypeMetadata metadata, Dictionary<string, DataPointAttributeData>
            dataPointAttributes)
        {
            // Null or empty input gives null, and so does any key attribute that is missing from
            // the dictionary or mapped to null.
            if (metadata == null || dataPointAttributes == null || dataPointAttributes.Count == 0) return null;

            StringBuilder sbOpenAlertDetailsKey = new StringBuilder();

            List<AlertTypeAttribute> keyAttributes = metadata.Attributes.Values.Where(attr => attr.KeyIndex.HasValue).ToList();

            List<AlertTypeAttribute> sortedKeyAttributes = keyAttributes.OrderBy(a => a.KeyIndex).ToList();

            foreach (var keyAttr in sortedKeyAttributes)
            {
                DataPointAttributeData attrData;
                if (!dataPointAttributes.TryGetValue(keyAttr.Name, out attrData) || attrData == null)
                {
                    return null;
                }

                if (sbOpenAlertDetailsKey.Length > 0)
                {
                    sbOpenAlertDetailsKey.Append(StronglyTypedSchema.Delimiter);
                }
                // The data point's own DataType decides the formatting, not the metadata's
                // DataType.
                sbOpenAlertDetailsKey.Append(ConvertAttributeValueToDbType(attrData.Value, attrData.DataType));
            }

            return sbOpenAlertDetailsKey.ToString();
        }

        /// <summary>
        /// Converts the attribute value to db type.
        /// </summary>
        /// <param name="attributeValue">The attribute value.</param>
        /// <param name="attributeDataType">Type of the attribute data.</param>
        /// <returns>System.String.</returns>
        public static string ConvertAttributeValueToDbType(object attributeValue, string attributeDataType)
        {
            // Null gives null, which StringBuilder.Append in the key builders adds as no text.
            if (attributeValue == null) return null;

            // The format is applied only when the value really is a DateTime, so a string with
            // type "DateTime" passes through unchanged. Other values use ToString with the current
            // culture.
            if (attributeDataType == typeof(DateTime).Name) // Date Time is a special case that requires a formatted string to be persisted
            {
                if (attributeValue is DateTime)
                {
                    return ((DateTime)attributeValue).ToString(dateTimeFormat, CultureInfo.InvariantCulture);
                }
            }
            return attributeValue.ToString();
        }

        /// <summary>
        /// Converts the attribute value from db type.
        /// </summary>
        /// <param name="dbAttributeValue">The dataset attribute value.</param>
        /// <param name="attributeDataType">Type of the attribute data.</param>
        /// <returns>System.Object.</returns>
        public static object ConvertAttributeValueFromDbType(object dbAttributeValue, string attributeDataType)
        {
            // Stays null if conversion throws; the exception is logged, not rethrown.
            object convertedValue = null;

            try
            {
                // Type names are matched case-sensitively. "int", "Int" and "Int32" all give an
                // Int32, and "uint" and "UInt32" give a UInt32. An unlisted name such as "string"
                // returns the value unchanged. A null value gives Convert's default (0, false),
                // while DBNull throws and ends as null.
                switch (attributeDataType)
                {
                    case "Boolean":
                        convertedValue = Convert.ToBoolean(dbAttributeValue);
                        break;

                    case "Byte":
                        convertedValue = Convert.ToByte(dbAttributeValue);
                        break;

                    case "SByte":
                        convertedValue = Convert.ToSByte(dbAttributeValue);
                        break;

                    case "Int16":
                        convertedValue = Convert.ToInt16(dbAttributeValue);
                        break;

                    case "UInt16":
                        convertedValue = Convert.ToUInt16(dbAttributeValue);
                        break;

                    case "int":
                        convertedValue = Convert.ToInt32(dbAttributeValue);
                        break;

                    case "Int":
                        convertedValue = Convert.ToInt32(dbAttributeValue);
                        break;

                    case "uint":
                        convertedValue = Convert.ToUInt32(dbAttributeValue);
                        break;

                    case "Int32":
                        convertedValue = Convert.ToInt32(dbAttributeValue);
                        break;

                    case "UInt32":
                        convertedValue = Convert.ToUInt32(dbAttributeValue);
                        break;

                    case "Int64":
                        convertedValue = Convert.ToInt64(dbAttributeValue);
                        break;

                    case "UInt64":
                        convertedValue = Convert.ToUInt64(dbAttributeValue);
                        break;

                    case "Char":
                        convertedValue = Convert.ToChar(dbAttributeValue);
                        break;

                    case "Double":
                        convertedValue = Convert.ToDouble(dbAttributeValue);
                        break;

                    case "Single":
                        convertedValue = Convert.ToSingle(dbAttributeValue);
                        break;

                    case "DateTime":
                        DateTime resultDateTime;
                        // A non-string value makes "as string" yield null, so TryParseExact fails
                        // and Convert.ToDateTime handles it. Text in dateTimeFormat is read as
                        // UTC: "02:05:09 PM" becomes 14:05:09 with Kind Utc.
                        if (DateTime.TryParseExact(dbAttributeValue as string, dateTimeFormat, CultureInfo.InvariantCulture, 
                            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                            out resultDateTime))
                        {
                            convertedValue = resultDateTime;
                        }
                        else
                        {
                            // Text in any other layout is parsed with the current culture; if that
                            // also fails, the catch returns null.
                            convertedValue = Convert.ToDateTime(dbAttributeValue);
                        }
                        break;

                    case "TimeSpan":
                        convertedValue = TimeSpan.Parse(dbAttributeValue.ToString());
                        break;

                    default:
                        convertedValue = dbAttributeValue;
                        break;
                }
            }
            catch (Exception ex)
            {
                ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                log.ErrorFormat("AttributesBasedAlertingUtil.ConvertAttributeValueFromDbType() - Exception: {0}", ex.ToString());
            }

            return convertedValue;
        }

        #endregion
    }
}
