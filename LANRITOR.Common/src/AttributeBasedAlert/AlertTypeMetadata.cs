/*
 * Describes an alert type: its flags, its classification and a set of attribute definitions keyed
 * by name. Attributes with a KeyIndex are the ones
 * AttributesBasedAlertingUtil.ConstructOpenAlertDetailsKey joins, in KeyIndex order, into a key.
 * IsOpenAlertDetailsTrackingEnabled reports whether any such attribute exists, so both depend on
 * the same KeyIndex values.
 */
namespace LANRITOR.Common.AttributeBasedAlert
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class AlertTypeMetadata
    {
        public const int Sdke_Alert_Monitoring_Type_Start_TypeID = 7000;

        #region Auto-Generated Properties
        public AlertType AlertType { get; set; }

        private bool isSelfHealable;

        public bool IsSelfHealable
        {
            get { return isSelfHealable; }
            set { isSelfHealable = value; }
        }

        private bool allowMultipleAlertRules;

        public bool AllowMultipleAlertRules
        {
            get { return allowMultipleAlertRules; }
            set { allowMultipleAlertRules = value; }
        }

        public string AlertTypeName { get; set; }

        public AlertingEngine? AlertingEngine { get; set; }

        public AlertSubjectType? AlertSubjectType { get; set; }

        public AlertSourceType? AlertSourceType { get; set; }

        public bool IsLegacy90 { get; set; }

        public Guid? PluginGuid { get; set; }

        public int AlertTypeID { get; set; }
        #endregion


        public Dictionary<string, AlertTypeAttribute> Attributes
        {
            get;
            set;
        }

        public AlertTypeMetadata()
        {
            this.Attributes = new Dictionary<string, AlertTypeAttribute>();
        }

        /// <summary>
        /// Attributes are keyed by name, so adding a second attribute with the same name makes
        /// Dictionary.Add throw an ArgumentException.
        /// </summary>
        public void AddAlertTypeAttribute(int attributeID, string name, string dataType, int? keyindex)
        {
            this.Attributes.Add(name, new AlertTypeAttribute(attributeID, name, dataType, keyindex));
        }

        /// <summary>
        /// Returns true as soon as one attribute has a KeyIndex; an empty attribute set gives
        /// false.
        /// </summary>
        public bool IsOpenAlertDetailsTrackingEnabled()
        {
            bool isOpenAlertDetailsTrackingEnabled = false;

            foreach (AlertTypeAttribute attr in this.Attributes.Values)
            {
                if (attr.KeyIndex.HasValue)
                {
                    isOpenAlertDetailsTrackingEnabled = true;
                    break;
                }
            }

            return isOpenAlertDetailsTrackingEnabled;
        }
    }

    [Serializable]
    public class AlertTypeAttribute
    {
        public int AlertAttributeTypeID { get; set; }

        public string Name { get; set; }

        public string DataType { get; set; }

        /// <summary>
        /// Null keeps the attribute out of the key; a set value decides its position, lowest first.
        /// </summary>
        public int? KeyIndex { get; set; }

        public AlertTypeAttribute(int attributeID, string name, string dataType, int? keyIndex)
        {
            this.AlertAttributeTypeID = attributeID;
            this.Name = name;
            this.DataType = dataType;
            this.KeyIndex = keyIndex;
        }
    }
}
