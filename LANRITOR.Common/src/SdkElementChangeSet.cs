using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Change Set
    /// </summary>
    [Serializable]
    public class SdkElementChangeSet
    {
        /// <summary>
        /// The type ID and device GUID are read-only after construction.
        /// </summary>
        private int sdkElementTypeID;
        private Guid deviceGuid;
        private DateTime changeSetDate;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sdkElementTypeID">SDK Element Type ID</param>
        /// <param name="deviceGuid">Device Guid</param>
        public SdkElementChangeSet(int sdkElementTypeID, Guid deviceGuid) : this(sdkElementTypeID, deviceGuid, null, DateTime.UtcNow) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sdkElementTypeID">SDK Element Type ID</param>
        /// <param name="deviceGuid">Device Guid</param>
        /// <param name="checksum">Checksum</param>
        /// <param name="changesetDate">Changeset Date</param>
        public SdkElementChangeSet(int sdkElementTypeID, Guid deviceGuid, byte[] checksum, DateTime changesetDate)
        {
            this.sdkElementTypeID = sdkElementTypeID;
            this.deviceGuid = deviceGuid;
            Checksum = checksum;
            // Assigns the field directly, bypassing the setter's truncation, so a value passed
            // here keeps its sub-second part.
            changeSetDate = changesetDate;
            // Starts empty; callers may replace the list.
            SdkElements = new List<SdkElementSpecification>();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Is this Changeset for a Resync?
        /// </summary>
        public bool IsResync { get; set; }

        /// <summary>
        /// SDK Element Type ID
        /// </summary>
        public int SdkElementTypeID { get { return sdkElementTypeID; } }

        /// <summary>
        /// Device Guid
        /// </summary>
        public Guid DeviceGuid { get { return deviceGuid; } }

        /// <summary>
        /// Checksum
        /// </summary>
        public byte[] Checksum { get; set; }

        /// <summary>
        /// SDK Element List
        /// </summary>
        public List<SdkElementSpecification> SdkElements { get; set; }

        /// <summary>
        /// Changeset date
        /// </summary>
        public DateTime ChangeSetDate
        {
            get { return changeSetDate; }
            // Drops the sub-second part and keeps Kind, the same rule the element and attribute
            // timestamps use.
            set { changeSetDate = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind); }
        }

        #endregion Public Properties
    }
}
