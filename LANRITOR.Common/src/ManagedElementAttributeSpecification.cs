using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Managed Element Attribute Specification
    /// </summary>
    [Serializable]
    public class ManagedElementAttributeSpecification : ICloneable
    {
        private Guid managedElementGuid;

        private string attributeName;

        /// <summary>
        /// Holds any object; a reference-type value stays shared between clones.
        /// </summary>
        private object value;        

        private DateTime dateCreated;
        private DateTime dateModified;
        private ChangeType changeType;

        /// <summary>
        /// Managed Element Attribute Type GUID
        /// </summary>
        public Guid ManagedElementAttributeTypeGuid { get; set; }

        /// <summary>
        /// ManagedElementGuid
        /// </summary>
        public Guid ManagedElementGuid
        {
            get { return managedElementGuid; }
            set { managedElementGuid = value; }
        }

        /// <summary>
        /// Attribute Name
        /// </summary>
        public string AttributeName
        {
            get { return attributeName; }
            set { attributeName = value; }
        }

        /// <summary>
        /// Value
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Date Created
        /// </summary>
        public DateTime DateCreated
        {
            get { return dateCreated; }
            // Drops the sub-second part and keeps Kind.
            set { dateCreated = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind); }
        }

        /// <summary>
        /// Date Modified
        /// </summary>
        public DateTime DateModified
        {
            get { return dateModified; }
            // Drops the sub-second part and keeps Kind.
            set { dateModified = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind); }
        }

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public ManagedElementAttributeSpecification() { }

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
        public ManagedElementAttributeSpecification Clone()
        {
            // Shallow copy: Value refers to the same object as the source.
            return (ManagedElementAttributeSpecification)this.MemberwiseClone();
        }

        /// <summary>
        /// Clone as object
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
