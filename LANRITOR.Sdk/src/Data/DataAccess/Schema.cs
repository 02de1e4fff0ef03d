using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Object which defines the complete schema, including object, event, monitor, and policy definitions.
    /// </summary>
    public sealed class Schema
    {
        private List<CustomObjectDefinition> _objectDefinitions;
        private List<CustomEventDefinition> _eventDefinitions;
        private List<CustomMonitorDefinition> _monitorDefinitions;
        private List<CustomPolicyDefinition> _policyDefinitions;

        /// <summary>
        /// Collection of object definitions.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<CustomObjectDefinition> ObjectDefinitions { get { return _objectDefinitions.AsReadOnly(); } }

        /// <summary>
        /// Collection of event definitions.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<CustomEventDefinition> EventDefinitions { get { return _eventDefinitions.AsReadOnly(); } }

        /// <summary>
        /// Collection of monitor definitions
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<CustomMonitorDefinition> MonitorDefinitions { get { return _monitorDefinitions.AsReadOnly(); } }

        /// <summary>
        /// Collection of policy definitions
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<CustomPolicyDefinition> PolicyDefinitions { get { return _policyDefinitions.AsReadOnly(); } }

        /// <summary>
        /// Creates an instance of the Schema class.
        /// <see cref="LANRITOR.Sdk.Data.DataAccess.Schema.AddObjectDefinition"/>
        /// <see cref="LANRITOR.Sdk.Data.DataAccess.Schema.AddEventDefinition"/>
        /// </summary>
        public Schema()
        {
            this._objectDefinitions = new List<CustomObjectDefinition>();
            this._eventDefinitions = new List<CustomEventDefinition>();
            this._monitorDefinitions = new List<CustomMonitorDefinition>();
            this._policyDefinitions = new List<CustomPolicyDefinition>();
        }


        /// <summary>
        /// Add an object definition to the schema.
        /// </summary>
        /// <param name="objectDefinition">Object definition to add.</param>
        public void AddObjectDefinition(CustomObjectDefinition objectDefinition)
        {
            if ((this._objectDefinitions.Where(p => p.Name == objectDefinition.Name).Count() == 0) && (this._eventDefinitions.Where(p => p.Name == objectDefinition.Name).Count() == 0))
            {
                if (!objectDefinition.HasIdentityProperty() && objectDefinition.IsArray)
                    throw new ArgumentException("Array objects must have at least one property that is an identity");
                _objectDefinitions.Add(objectDefinition);
            }
            else
            {
                throw new ArgumentException("Object name must be unique");
            }
        }


        /// <summary>
        /// Add an event definition to the schema.
        /// </summary>
        /// <param name="eventDefinition">Event definition to add.</param>
        public void AddEventDefinition(CustomEventDefinition eventDefinition)
        {
            if ((this._objectDefinitions.Where(p => p.Name == eventDefinition.Name).Count() == 0) && (this._eventDefinitions.Where(p => p.Name == eventDefinition.Name).Count() == 0))
            {
                this._eventDefinitions.Add(eventDefinition);
            }
            else
            {
                throw new ArgumentException("Event name must be unique");
            }
        }

        /// <summary>
        /// Add monitor definition to the schema
        /// </summary>
        /// <param name="monitorDefinition">Monitor definition to add</param>
        public void AddMonitorDefinition(CustomMonitorDefinition monitorDefinition)
        {
            if (this._monitorDefinitions.Where(m => m.Name == monitorDefinition.Name).Count() == 0)
            {
                this._monitorDefinitions.Add(monitorDefinition);
            }
            else
            {
                throw new ArgumentException("Monitor Definition name must be unique");
            }
        }


        /// <summary>
        /// Add a policy definition to the schema.
        /// </summary>
        /// <param name="policyDefinition">Policy definition to add.</param>
        public void AddPolicyDefinition(CustomPolicyDefinition policyDefinition)
        {
            if (_policyDefinitions.Where(p => p.TypeName == policyDefinition.TypeName).Count() == 0)
            {
                _policyDefinitions.Add(policyDefinition);
            }
            else
            {
                throw new ArgumentException("Policy Definition type name must be unique");
            }
        }
    }
}
