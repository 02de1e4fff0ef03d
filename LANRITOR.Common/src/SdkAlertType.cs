using System;
using LANRITOR.Common.AttributeBasedAlert;

namespace LANRITOR.Common
{
    /// <summary>
    /// Represent a AlertType. Provide the GUID of the plugin and the ID of the type
    /// Use this class as object to pass into the DLL functions
    /// </summary>
    [Serializable]
    public class SdkAlertType
    {
        public System.Guid PluginGuid { get; set; }
        public Int32 AlertTypeID { get; set; }
        public String Name { get; set; }
        public Boolean IsSelfHealable { get; set; }
        public Boolean AllowMultipleAlertRules { get; set; }
        public Int16 AlertSubjectType { get; set; }
        public Int16 AlertSourceType { get; set; }
        public Boolean IsLegacy90 { get; set; }
        public Int16 AlertingEngine { get; set; }


        /// <summary>
        /// Plugin developers should not create instances of this class directly
        /// </summary>
        public SdkAlertType() : base()
        {
            AlertSubjectType = Convert.ToInt16(AttributeBasedAlert.AlertSubjectType.PolicyModule);
            AlertSourceType = Convert.ToInt16(AttributeBasedAlert.AlertSourceType.Device);
            IsLegacy90 = false;
        }

        public SdkAlertType(System.Guid pluginGuid, Int32 alertTypeID, String typeName, Boolean isSelfHealable, Boolean allowMultipleAlertRules, AlertingEngine alertingEngine) : base()
        {
            this.PluginGuid = pluginGuid;
            this.AlertTypeID = alertTypeID;
            this.Name = typeName;
            this.IsSelfHealable = isSelfHealable;
            this.AllowMultipleAlertRules = allowMultipleAlertRules;
            AlertSubjectType = Convert.ToInt16(AttributeBasedAlert.AlertSubjectType.PolicyModule);
            AlertSourceType = Convert.ToInt16(AttributeBasedAlert.AlertSourceType.Device);
            IsLegacy90 = false;
            AlertingEngine = Convert.ToInt16(alertingEngine);
        }
    }
}
