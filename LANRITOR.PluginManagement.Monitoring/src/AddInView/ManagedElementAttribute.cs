using System;

namespace AddInView
{
    /// <summary>
    /// An attribute value of a managed element, as the add-in view carries it.
    /// </summary>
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
