/*
 * Carries one named custom object, with a name and a last-update time fixed at construction and a
 * property bag keyed by property name that can be replaced later.
 */
using System;
using System.Collections.Generic;


namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class CustomObject
    {
        String name;
        DateTime elementAttributeMostRecentDateModified;

        public CustomObject(String name, DateTime mostRecentPropertyLastUpdate, Dictionary<String, Object> properties)
        {
            this.name = name;
            this.elementAttributeMostRecentDateModified = mostRecentPropertyLastUpdate;
            // The dictionary reference is stored as given, so later changes the caller makes to it
            // show through Properties.
            this.Properties = properties;
        }

        public String Name
        {
            get { return name; }
        }

        public DateTime LastUpdate
        {
            get { return elementAttributeMostRecentDateModified; }
        }

        public Dictionary<String, Object> Properties { get; set; }
    }
}
