/*
 * Loads alert type definitions from the AlertType table, with their rows from AlertAttributeType,
 * into AlertTypeDTO objects that each carry an AlertAttributes list. Each loader runs two queries
 * in order: the type rows first, then the attribute rows, which are attached to their parent by
 * AlertTypeID. Two mappers turn the current reader row into a DTO by column name. A separate
 * lookup turns a type name into the AlertType enum through the row's ID.
 */
namespace Midalin.MW.OM.DataAccess.Alerting
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;
    using log4net;
    using LANRITOR.Common;
    using LANRITOR.Common.AttributeBasedAlert;
    using LANRITOR.DataAccess.Sql;

    public class AlertTypeUtil : Util
    {
        /// <summary>
        /// Returns null when no AlertType row has this ID. Otherwise it maps the row found and
        /// appends its attributes from a second query. Only the first row is read, so any rows
        /// after it are ignored.
        /// </summary>
        public static AlertTypeDTO GetAlertType(int alertTypeID)
        {
            AlertTypeDTO alertType = null;
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@alertTypeID", alertTypeID));

            using (IDataReader dataReader = SqlHelperGeneric.ExecuteReader(new ParameterizedQuery("SELECT * FROM AlertType WHERE AlertTypeID = @alertTypeID", parameters.ToArray())))
            {
                if (dataReader.Read())
                {
                    alertType = BuildAlertTypeFromDataReader(dataReader);    
                }
                else
                {
                    // Returning inside the using block still disposes the reader, and it skips the
                    // attribute query.
                    return null;
                }
            }
            
            List<DbParameter> parameters2 = new List<DbParameter>();
            parameters2.Add(new SqlParameter("@alertTypeID", alertTypeID));

            // This runs after the first reader is disposed. alertType is non-null here because the
            // not-found case has already returned. If there are no attribute rows, AlertAttributes
            // stays the empty list created by the DTO constructor.
            using (IDataReader dataReader = SqlHelperGeneric.ExecuteReader(new ParameterizedQuery("SELECT * FROM AlertAttributeType WHERE AlertTypeID = @alertTypeID", parameters2.ToArray())))
            {
                while (dataReader.Read())
                {
                    AlertAttributeTypeDTO aat = BuildAlertAttributeTypeFromDataReader(dataReader);
                    alertType.AlertAttributes.Add(aat);
                }
            }

            return alertType;
        }

        /// <summary>
        /// Looks up the ID by exact name. When the scalar comes back null, the result is the enum's
        /// zero value rather than null.
        /// </summary>
        public static AlertType GetAlertType(string alertTypeName)
        {
            AlertType ret = 0;
            
            SqlParameter parameter = new SqlParameter("@alertTypeName", alertTypeName);
            object retval = SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT AlertTypeID FROM AlertType WHERE AlertTypeName = @alertTypeName", parameter));

            if(retval != null)
            {
                // The boxed ID is unboxed straight to the enum, which requires the boxed value's
                // type to be the enum's underlying type; for example, a boxed 7 becomes
                // (AlertType)7.
                ret = (LANRITOR.Common.AlertType)retval;
            }

            return ret;
        }

        /// <summary>
        /// This method returns a list of new configured AlertType from the database.
        /// Newly configured AlertType possesses the IsLegacy90 flag set as zero.
        /// </summary>
        public static List<AlertTypeDTO> GetNonLegacyAlertTypes()
        {
            string sqlSelectNonLegacyAlertTypes = "SELECT * FROM AlertType WHERE IsLegacy90 = 0";
            // Keyed by AlertTypeID so each attribute row finds its parent in one lookup. A
            // repeated ID replaces the DTO stored earlier.
            Dictionary<int, AlertTypeDTO> dictionaryAlertTypes = new Dictionary<int, AlertTypeDTO>();
            using (IDataReader dataReader = SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(sqlSelectNonLegacyAlertTypes)))
            {
                while (dataReader.Read())
                {
                    AlertTypeDTO alertType = BuildAlertTypeFromDataReader(dataReader);
                    dictionaryAlertTypes[alertType.AlertTypeID] = alertType;
                }
            }

            // The join applies the same IsLegacy90 = 0 filter, so attribute rows belong to types
            // selected above. The dictionary indexer in the loop below throws for any AlertTypeID
            // that is not a key.
            const string sqlSelectNonLegacyAlertAttributes =
                @"    SELECT  AlertAttributeType.* 
                        FROM    AlertAttributeType JOIN 
                                AlertType ON AlertType.AlertTypeID = AlertAttributeType.AlertTypeID 
                        WHERE   IsLegacy90 = 0";
            
            using (IDataReader dataReader = SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(sqlSelectNonLegacyAlertAttributes)))
            {
                while (dataReader.Read())
                {
                    AlertAttributeTypeDTO aat = BuildAlertAttributeTypeFromDataReader(dataReader);
                    dictionaryAlertTypes[aat.AlertTypeID].AlertAttributes.Add(aat);
                }
            }

            return dictionaryAlertTypes.Values.ToList();
        }

        /// <summary>
        /// Maps one AlertType row by column name. Each nullable byte is cast to its nullable enum,
        /// so a null stays null and, for example, a 2 becomes the member whose value is 2.
        /// </summary>
        private static AlertTypeDTO BuildAlertTypeFromDataReader(IDataReader dataReader)
        {
            return new AlertTypeDTO()
            {
                AlertingEngine = (AlertingEngine?)Utils.NormalizeDBValue<byte?>(dataReader["AlertingEngine"]),
                AlertSourceType = (AlertSourceType?)Utils.NormalizeDBValue<byte?>(dataReader["AlertSourceType"]),
                AlertSubjectType = (AlertSubjectType?)Utils.NormalizeDBValue<byte?>(dataReader["AlertSubjectType"]),
                AlertTypeID = Utils.NormalizeDBValue<int>(dataReader["AlertTypeID"]),
                AlertTypeName = Utils.NormalizeDBValue<string>(dataReader["AlertTypeName"]),
                AllowMultipleAlertRules = Utils.NormalizeDBValue<bool?>(dataReader["AllowMultipleAlertRules"]),
                IsLegacy90 = Utils.NormalizeDBValue<bool>(dataReader["IsLegacy90"]),
                IsSelfHealable = Utils.NormalizeDBValue<bool?>(dataReader["IsSelfHealable"]),
                PluginGuid = Utils.NormalizeDBValue<Guid?>(dataReader["PluginGuid"])
            };
        }

        /// <summary>
        /// The reader's current row must contain all five named columns, which the SELECT * and
        /// AlertAttributeType.* queries provide.
        /// </summary>
        public static AlertAttributeTypeDTO BuildAlertAttributeTypeFromDataReader(IDataReader dataReader)
        {
            return new AlertAttributeTypeDTO()
            {
                AlertAttributeTypeID = Utils.NormalizeDBValue<int>(dataReader["AlertAttributeTypeID"]),
                AlertTypeID = Utils.NormalizeDBValue<int>(dataReader["AlertTypeID"]),
                AttributeName = Utils.NormalizeDBValue<string>(dataReader["AttributeName"]),
                DataType = Utils.NormalizeDBValue<string>(dataReader["DataType"]),
                KeyIndex = Utils.NormalizeDBValue<int?>(dataReader["KeyIndex"])
            };
        }

        /// <summary>
        /// In a static field initializer, GetCurrentMethod returns the static constructor, so
        /// DeclaringType gives AlertTypeUtil as the logger's name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public class AlertTypeDTO
    {
        public int AlertTypeID { get; set; }
        public string AlertTypeName { get; set; }
        public bool? AllowMultipleAlertRules { get; set; }
        public bool IsLegacy90 { get; set; }
        public AlertingEngine? AlertingEngine { get; set; }
        public AlertSubjectType? AlertSubjectType { get; set; }
        public AlertSourceType? AlertSourceType { get; set; }
        public bool? IsSelfHealable { get; set; }
        public Guid? PluginGuid { get; set; }

        public List<AlertAttributeTypeDTO> AlertAttributes { get; set; }

        public AlertTypeDTO()
        {
            this.AlertAttributes = new List<AlertAttributeTypeDTO>();
        }
    }

    public class AlertAttributeTypeDTO
    {
        public int AlertAttributeTypeID { get; set; }
        public int AlertTypeID { get; set; }
        public string AttributeName { get; set; }
        public string DataType { get; set; }
        public int? KeyIndex { get; set; }
    }
}
