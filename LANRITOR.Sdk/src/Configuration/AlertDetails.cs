using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Sdk.Configuration
{
    /// <summary>
    /// Provides a formatted text string of relevant alert data.
    /// </summary>
    public class AlertDetails
    {
        private Dictionary<string, string> alertAttributes;

        /// <summary>
        /// Initializes an instance of the AlertDetails class.
        /// </summary>
        public AlertDetails()
        {
            alertAttributes = new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds additional details of an alert for a custom policy.
        /// </summary>
        /// <param name="label">The descriptor of the detail being added.</param>
        /// <param name="value">The value associated with the descriptor of the detail.</param>
        public void AddAttribute(string label, string value)
        {
            alertAttributes[label] = value;
        }

        public List<KeyValuePair<string, string>> GetAttributes()
        {
            return alertAttributes.ToList();
        }

        /// <summary>
        /// Removes all alert details of the custom policy.
        /// </summary>
        public void ClearAttributes()
        {
            alertAttributes.Clear();
        }
    }
}
