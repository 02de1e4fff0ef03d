/*
 * Describes an alert rule as a list of typed name/value attributes, and decides whether two
 * attributes mean the same thing. Each AlertRuleAttribute stores its value in stored form together
 * with a data type name. EquivalentTo runs both values through
 * AttributesBasedAlertingUtil.ConvertAttributeValueFromDbType before comparing them, so a stored
 * text value can match its typed equivalent.
 */
namespace LANRITOR.Common.AttributeBasedAlert
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class AlertRuleSpecification
    {
        public int AlertID { get; set; }

        public int AlertRuleID { get; set; }

        public AlertType AlertType { get; set; }

        public DateTime? ModificationDate { get; set; }

        public bool Deleted { get; set; }

        public DateTime? DeletionDate { get; set; }

        public List<AlertRuleAttribute> Attributes;

        public AlertRuleSpecification()
        {
            this.Attributes = new List<AlertRuleAttribute>();
        }

        /// <summary>
        /// The attribute takes the AlertRuleID current at call time, so set AlertRuleID before
        /// adding attributes; later changes to it do not reach attributes already added.
        /// </summary>
        public void AddAttribute(int attributeID, string name, string dataType, object value)
        {
            this.Attributes.Add(new AlertRuleAttribute(this.AlertRuleID, attributeID, name, dataType, value));
        }
    }

    [Serializable]
    public class AlertRuleAttribute
    {
        public int AlertRuleID { get; set; }

        public int AlertAttributeTypeID { get; set; }

        public string Name { get; set; }

        public string DataType { get; set; }

        public object Value { get; set; }

        public AlertRuleAttribute(int alertRuleID, int attributeID, string name, string dataType, object value)
        {
            this.AlertRuleID = alertRuleID;
            this.AlertAttributeTypeID = attributeID;
            this.Name = name;
            this.DataType = dataType;
            this.Value = value;
        }

        public AlertRuleAttribute()
        {
        }

        /// <summary>
        /// Name and DataType must match ordinally, and the two ID properties are not compared.
        /// Example: Value "5" and Value 5, both typed Int32, convert to the same int and are
        /// equivalent.
        /// </summary>
        public bool EquivalentTo(AlertRuleAttribute obj)
        {
            if (!this.Name.Equals(obj.Name)) return false;

            if (!this.DataType.Equals(obj.DataType)) return false;

            object myAttributeValue = AttributesBasedAlertingUtil.ConvertAttributeValueFromDbType(this.Value, this.DataType);

            object otherAttributeValue = AttributesBasedAlertingUtil.ConvertAttributeValueFromDbType(obj.Value, obj.DataType);

            if (this.Name.Contains("SearchOptions") && this.DataType == "string")
            {
                myAttributeValue = SearchOptions.FromXmlString((string)myAttributeValue);
                otherAttributeValue = SearchOptions.FromXmlString((string)otherAttributeValue);
            }

            // If conversion fails on both sides, both values are null and compare equal.
            if (!object.Equals(myAttributeValue, otherAttributeValue)) return false;

            return true;
        }
    }
}
