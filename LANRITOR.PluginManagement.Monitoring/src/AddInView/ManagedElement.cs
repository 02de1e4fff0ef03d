using System;
using System.Collections.Generic;

namespace AddInView
{
    /// <summary>
    /// Represents a managed element instance.
    /// </summary>
    [Serializable]
    public class ManagedElement
    {
        public Guid ManagedElementTypeGuid { get; set; }

        public Guid ManagedElementGuid { get; set; }

        public Guid DeviceGuid { get; set; }

        public DateTime DateDiscovered { get; set; }

        public List<ManagedElementAttribute> Attributes { get; set; }

        /// <summary>
        /// Default constructor, for serialization.
        /// </summary>
        public ManagedElement()
        {
            Attributes = new List<ManagedElementAttribute>();
        }
    }
}
