using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// The result of evaluating the Alert Conditions for a Device or Custom Object.
    /// If the condition was not satisfied, then simply ignore this result as part 
    /// of the script's logic.  Storage is not flexibly expandable, so only publish
    /// failed alert conditions, ignoring the pass conditions.
    /// </summary>
    [Serializable]
    public class AlertConditionResult
    {
        private AlertRule alertRule;
        private Dictionary<string, object> datapointAttributes;

        /// <summary>
        /// Gets or sets the state of the condition.
        /// </summary>
        public AlertConditionResultFlag ConditionResultFlag { get; set; }

        /// <summary>
        /// Gets the <see cref="AlertRule"/> related to this result.
        /// </summary>
        public AlertRule AlertRule
        {
            get { return alertRule; }
        }

        /// <summary>
        /// Creates a new instance of the AlertConditionResult class.
        /// </summary>
        /// <param name="alertRule">The rule to evaluate against the results of the extension code.</param>
        public AlertConditionResult(AlertRule alertRule)
        {
            this.alertRule = alertRule;
            datapointAttributes = new Dictionary<string, object>();
        }

        /// <summary>
        /// Returns a <see cref="Dictionary"/> of result values that are made available for alert notifications.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> GetDatapointAttributesDictionary()
        {
            return new Dictionary<string, object>(datapointAttributes);
        }

        /// <summary>
        /// Adds specified attribute name/value pairs to the collection of result values that are made available for alert notifications.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="value">The value.</param>
        public void AddDatapointAttribute(string attributeName, object value)
        {
            /* Will overwrite if already exists */
            datapointAttributes[attributeName] = value;
        }
    }
}
