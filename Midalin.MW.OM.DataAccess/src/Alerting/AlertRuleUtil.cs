namespace Midalin.MW.OM.DataAccess.Alerting
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using LANRITOR.Common;
    using LANRITOR.Common.AttributeBasedAlert;

    /// <summary>
    /// Loads the attribute-based alert rules (AlertRule) with their attributes
    /// (AlertRuleAttribute) and occurrence thresholds.
    /// </summary>
    public class AlertRuleUtil : Util
    {
        public static List<AlertRuleDTO> GetAlertRules()
        {
            var rules = new Dictionary<int, AlertRuleDTO>();
            DataSet stored = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT * FROM AlertRule"));
            foreach (DataRow row in stored.Tables[0].Rows)
            {
                var specification = new AlertRuleSpecification
                {
                    AlertRuleID = Convert.ToInt32(row["AlertRuleID"]),
                    AlertID = Convert.ToInt32(row["AlertID"]),
                    AlertType = (AlertType)Convert.ToInt32(row["AlertTypeID"]),
                    ModificationDate = Utils.NormalizeDBValue<DateTime?>(row["ModificationDate"]),
                    Deleted = Convert.ToBoolean(row["Deleted"]),
                    DeletionDate = Utils.NormalizeDBValue<DateTime?>(row["DeletionDate"])
                };
                AlertRuleOccurrenceThresholdDefinition threshold = null;
                if (row["OccurrencesThreshold"] != DBNull.Value && row["OccurrencesThresholdIntervalInMins"] != DBNull.Value)
                {
                    threshold = new AlertRuleOccurrenceThresholdDefinition(Convert.ToInt32(row["OccurrencesThreshold"]), Convert.ToInt32(row["OccurrencesThresholdIntervalInMins"]));
                }
                rules[specification.AlertRuleID] = new AlertRuleDTO { Specification = specification, OccurrenceThreshold = threshold };
            }

            DataSet attributes = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT * FROM " + StronglyTypedSchema.AttributesBasedAlertRule.TableName));
            foreach (DataRow row in attributes.Tables[0].Rows)
            {
                AlertRuleDTO rule;
                if (rules.TryGetValue(Convert.ToInt32(row[StronglyTypedSchema.AttributesBasedAlertRule.AlertRuleID]), out rule))
                {
                    rule.Specification.AddAttribute(Convert.ToInt32(row[StronglyTypedSchema.AttributesBasedAlertRule.AlertAttributeTypeID]),
                        (string)row[StronglyTypedSchema.AttributesBasedAlertRule.AttributeName],
                        (string)row[StronglyTypedSchema.AttributesBasedAlertRule.AttributeDataType],
                        Utils.NormalizeDBValue<string>(row[StronglyTypedSchema.AttributesBasedAlertRule.AttributeValue]));
                }
            }
            return new List<AlertRuleDTO>(rules.Values);
        }
    }

    public class AlertRuleDTO
    {
        public AlertRuleSpecification Specification { get; set; }

        /// <summary>
        /// Null when the rule raises on every matching data point.
        /// </summary>
        public AlertRuleOccurrenceThresholdDefinition OccurrenceThreshold { get; set; }
    }
}
