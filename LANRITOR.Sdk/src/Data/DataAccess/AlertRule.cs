/*
 * Holds the settings of one alert rule: a title, four delivery or handling flags, a name-to-value
 * attribute map, and an optional category folder and category. Values are fixed at construction,
 * with two exceptions: AddAttribute extends the attributes, and only SetCategory assigns the
 * category pair.
 */
using System.Collections.Generic;

namespace LANRITOR.Sdk.Data.DataAccess
{
    public class AlertRule
    {
        private string title { get; set; }
        private bool createTroubleTicket { get; set; }
        private bool sendEmail { get; set; }
        private bool escalate { get; set; }
        private bool? selfHeal { get; set; }
        /// <summary>
        /// The six-argument constructor stores this as given, so it can be null; the five-argument
        /// constructor always starts it empty.
        /// </summary>
        private Dictionary<string, object> attributes { get; set; }
        private string categoryFolder { get; set; }
        private string category { get; set; }

        public string Title => title;
        public bool CreateTroubleTicket => createTroubleTicket;
        public bool SendEmail => sendEmail;
        public bool Escalate => escalate;
        public bool? SelfHeal => selfHeal;
        public Dictionary<string, object> Attributes => attributes;
        /// <summary>
        /// CategoryFolder and Category stay null until SetCategory is called, because neither
        /// constructor assigns them.
        /// </summary>
        public string CategoryFolder => categoryFolder;
        public string Category => category;
        
        public AlertRule(string title, bool createTroubleTicket, bool sendEmail, bool escalate, bool? selfHeal, Dictionary<string,object> attributes)
        {
            this.title = title;
            this.createTroubleTicket = createTroubleTicket;
            this.sendEmail = sendEmail;
            this.escalate = escalate;
            this.selfHeal = selfHeal;
            this.attributes = attributes;
        }

        public AlertRule(string title, bool createTroubleTicket, bool sendEmail, bool escalate, bool? selfHeal)
        {
            this.title = title;
            this.createTroubleTicket = createTroubleTicket;
            this.sendEmail = sendEmail;
            this.escalate = escalate;
            this.selfHeal = selfHeal;
            this.attributes = new Dictionary<string, object>();
        }

        public void AddAttribute(string attributeName, object attributeValue)
        {
            // Creates the map on first use, which covers a null dictionary passed to the
            // six-argument constructor.
            if (attributes == null)
            {
                attributes = new Dictionary<string, object>();
            }
            // An existing key is left unchanged: adding "Level" twice keeps the first value and
            // silently drops the second.
            if (!attributes.ContainsKey(attributeName))
            {
                attributes.Add(attributeName, attributeValue);
            }
        }

        public void SetCategory(string categoryFolderName, string categoryName)
        {
            categoryFolder = categoryFolderName;
            category = categoryName;
        }
    }
}
