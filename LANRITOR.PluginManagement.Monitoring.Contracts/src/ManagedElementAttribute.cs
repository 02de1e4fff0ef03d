/*
 * Holds one attribute value of a managed element. It is linked by GUID to its attribute type and
 * its owning element, and carries an untyped Value with creation and modification times.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class ManagedElementAttribute
    {
        public Guid ManagedElementAttributeTypeGuid { get; set; }

        public Guid ManagedElementGuid { get; set; }

        public String Name { get; set; }

        public Object Value { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime DateModified { get; set; }
    }
}
