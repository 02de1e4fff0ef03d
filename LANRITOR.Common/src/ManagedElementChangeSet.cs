using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Changeset DTO for sending new/updated managed element information
    /// </summary>
    [Serializable]
    public class ManagedElementChangeSet
    {
        private DateTime changeSetDate;

        /// <summary>
        /// Is this Changeset for a Resync?
        /// </summary>
        public bool IsResync { get; set; }

        /// <summary>
        /// Managed Element Type Guid
        /// </summary>
        public Guid ManagedElementTypeGuid { get; set; }

        /// <summary>
        /// ObjectGuid
        /// </summary>
        public Guid ObjectGuid { get; set; }

        /// <summary>
        /// Is Managed Element for site
        /// </summary>
        public bool IsForSite { get; set; }

        /// <summary>
        /// Checksum
        /// </summary>
        public byte[] Checksum { get; set; }

        /// <summary>
        /// Changeset date
        /// </summary>
        public DateTime ChangeSetDate
        {
            get { return changeSetDate; }
            // Drops the sub-second part and keeps Kind, e.g. 10:15:30.750 becomes 10:15:30.000.
            set { changeSetDate = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind); }
        }

        /// <summary>
        /// ManagedElements
        /// </summary>
        public List<ManagedElementSpecification> ManagedElements { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ManagedElementChangeSet()
        {
            // Starts empty; ChangeSetDate stays at DateTime.MinValue until it is set.
            ManagedElements = new List<ManagedElementSpecification>();
        }
    }
}
