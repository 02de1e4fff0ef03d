using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Base level object description of a discovered Managed Element.
    /// Used throughout engine communications as a convenient protocol.
    /// </summary>
    [Serializable]
    public class ManagedElementSpecification : ICloneable
    {
        private Guid managedElementGuid;
        private Guid objectGuid;

        private DateTime dateDiscovered;
        /// <summary>
        /// Keyed by attribute name, so an element holds at most one attribute per name.
        /// </summary>
        private Dictionary<string, ManagedElementAttributeSpecification> properties;
        private ChangeType changeType;

        /// <summary>
        /// ManagedElementType GUID
        /// </summary>
        public Guid ManagedElementTypeGuid { get; set; }

        /// <summary>
        /// Managed Element Type
        /// </summary>
        public string ManagedElementType { get; set; }

        /// <summary>
        /// Managed Element Guid
        /// </summary>
        public Guid ManagedElementGuid
        {
            get { return managedElementGuid; }
            set { managedElementGuid = value; }
        }

        /// <summary>
        /// Object Guid
        /// </summary>
        public Guid ObjectGuid
        {
            get { return objectGuid; }
            set { objectGuid = value; }
        }

        /// <summary>
        /// Date Discovered
        /// </summary>
        public DateTime DateDiscovered
        {
            get { return dateDiscovered; }
            // Drops the sub-second part and keeps Kind, e.g. 10:15:30.750 becomes 10:15:30.000.
            set { dateDiscovered = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind); }
        }

        /// <summary>
        /// Attributes
        /// </summary>
        public List<ManagedElementAttributeSpecification> Attributes
        {
            // Returns a new list on each call; changes to it do not reach the element.
            get { return new List<ManagedElementAttributeSpecification>(properties.Values); }
        }

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public ManagedElementSpecification()
        {
            this.properties = new Dictionary<string, ManagedElementAttributeSpecification>();
        }

        /// <summary>
        /// Returns a list of attribute specifications
        /// </summary>
        /// <returns>List of attributes</returns>
        public List<ManagedElementAttributeSpecification> GetAttributes() { return new List<ManagedElementAttributeSpecification>(properties.Values); }

        /// <summary>
        /// Returns an attribute specification based on the the attribute's name
        /// </summary>
        /// <param name="name">Attribute Name</param>
        /// <returns>ManagedElementAttributeSpecification</returns>
        public ManagedElementAttributeSpecification GetAttribute(string name)
        {
            // Returns null when the name is absent.
            ManagedElementAttributeSpecification spec = null;
            this.properties.TryGetValue(name, out spec);
            return spec;
        }

        /// <summary>
        /// Add an attribute specification
        /// </summary>
        /// <param name="value">Attribute Specification</param>
        public void AddAttribute(ManagedElementAttributeSpecification value)
        {
            // Unlike SdkElementSpecification, a duplicate name is ignored silently and the first
            // attribute is kept. A null name still throws.
            if (!this.properties.ContainsKey(value.AttributeName))
                this.properties.Add(value.AttributeName, value);
        }

        /// <summary>
        /// Removes the named attribute specification
        /// </summary>
        /// <param name="attributeName">Named attribute specification to remove</param>
        public void RemoveAttribute(string attributeName) { this.properties.Remove(attributeName); }

        /// <summary>
        /// Removes all attribute specifications
        /// </summary>
        public void ClearAttributes() { this.properties = new Dictionary<string, ManagedElementAttributeSpecification>(); }

        /// <summary>
        /// Change Type of this element.
        /// </summary>
        public ChangeType ChangeType
        {
            get { return this.changeType; }
            set { this.changeType = value; }
        }

        /// <summary>
        /// Executes a deep Clone of the current item
        /// </summary>
        /// <returns></returns>
        public ManagedElementSpecification Clone()
        {
            // Calling ClearAttributes before re-adding is what stops the copy from sharing the
            // dictionary. RowVersion is copied by reference, so both objects share one byte array.
            ManagedElementSpecification retVal = (ManagedElementSpecification)this.MemberwiseClone();
            retVal.ClearAttributes();
            foreach (ManagedElementAttributeSpecification spec in this.GetAttributes())
            {
                retVal.AddAttribute(spec.Clone());
            }
            return retVal;
        }

        /// <summary>
        /// Clone as object
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Row version
        /// </summary>
        public Byte[] RowVersion { get; set; }
    }
}
