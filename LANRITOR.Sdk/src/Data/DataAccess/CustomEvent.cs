using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Data.DataAccess
{
    public class CustomEvent
    {
        private string _customEventDefinitionName;
        private DeviceIdentifier _deviceIdent;
        private Dictionary<string, object> _properties;
        private DateTime _timeCreated;

        /// <summary>
        /// Title which describes this Cutsom Event
        /// </summary>
        public string CustomEventDefinitionName
        {
            get
            {
                return _customEventDefinitionName;
            }
        }

        /// <summary>
        /// Device which triggered this Custom Event
        /// </summary>
        public DeviceIdentifier DeviceIdent
        {
            get
            {
                return _deviceIdent;
            }
        }

        /// <summary>
        /// Custom Event key-value pairs
        /// </summary>
        public Dictionary<string, object> Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// UTC timestamp for when this alert was triggered.
        /// </summary>
        public DateTime TimeCreated
        {
            get
            {
                return _timeCreated;
            }
        }
        internal CustomEvent(string name, DeviceIdentifier ident, Dictionary<string, object> properties, DateTime timestamp)
        {
            this._customEventDefinitionName = name;
            this._deviceIdent = ident;
            this._properties = properties;
            this._timeCreated = timestamp;
        }
    }
}
