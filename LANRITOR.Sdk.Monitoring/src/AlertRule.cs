using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// A named threshold against an Alert's evaluated data.
    /// </summary>
    public class AlertRule
    {
        private Dictionary<string, object> alertRuleAttributes;
         
        /// <summary>
        /// Gets or sets the identifier for the alert.
        /// </summary>     
        internal int AlertID { get; set; }

        /// <summary>
        /// Gets or sets the identifier for the related alert rule.
        /// </summary>
        internal int AlertRuleID { get; set; }

        /// <summary>
        /// Initializes a new instance of the AlertRule class.
        /// </summary>
        /// <param name="alertID">The identifier for the alert.</param>
        /// <param name="alertRuleID">The alert rule identifier.</param>
        internal AlertRule(int alertID, int alertRuleID)
        {
            AlertID = alertID;
            AlertRuleID = alertRuleID;
            alertRuleAttributes = new Dictionary<string, object>();
        }
        
        /// <summary>
        /// Gets the attribute name/value pairs for the alert rule.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> GetDatapointAttributesDictionary()
        {
            return new Dictionary<string, object>(alertRuleAttributes);
        }

        /// <summary>
        /// Adds a new attribute name/value pair into the collection of attribute name/value pairs for the alert rule.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        internal void AddDatapointAttribute(string attributeName, object value)
        {
            alertRuleAttributes[attributeName] = value;
        }
    }
}
