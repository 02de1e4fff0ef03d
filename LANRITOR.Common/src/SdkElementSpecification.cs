using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Specification
    /// </summary>
    [Serializable]
    public class SdkElementSpecification : ICloneable
    {
        /// <summary>
        /// Always holds a value truncated to whole seconds when set through DateDiscovered.
        /// </summary>
        private DateTime dateDiscovered;
        /// <summary>
        /// Keyed by attribute name, so an element holds at most one attribute per name.
        /// </summary>
        private Dictionary<string, SdkElementAttributeSpecification> properties;

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SdkElementSpecification()
        {
            // Every constructor chains here, so properties is never null after construction.
            properties = new Dictionary<string, SdkElementAttributeSpecification>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementSpecification(int sdkElementTypeID, string sdkElementType, Guid sdkElementGuid, Guid deviceGuid,
            DateTime dateDiscovered) : this()
        {
            // Leaves ChangeType at its enum default.
            SdkElementTypeID = sdkElementTypeID;
            SdkElementType = sdkElementType;
            SdkElementGuid = sdkElementGuid;
            DeviceGuid = deviceGuid;
            DateDiscovered = dateDiscovered;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementSpecification(int sdkElementTypeID, string sdkElementType, Guid sdkElementGuid, Guid deviceGuid, DateTime dateDiscovered, ChangeType changeType) : this()
        {
            SdkElementTypeID = sdkElementTypeID;
            SdkElementType = sdkElementType;
            SdkElementGuid = sdkElementGuid;
            DeviceGuid = deviceGuid;
            DateDiscovered = dateDiscovered;
            ChangeType = changeType;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// SDK Element Type ID
        /// </summary>
        public int SdkElementTypeID { get; set; }

        /// <summary>
        /// SDK Element Type
        /// </summary>
        public string SdkElementType { get; set; }

        /// <summary>
        /// SDK Element Guid
        /// </summary>
        public Guid SdkElementGuid { get; set; }

        /// <summary>
        /// Device Guid
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// Attributes
        /// </summary>
        /// <returns>A List of SDK Element Attributes</returns>
        public List<SdkElementAttributeSpecification> Attributes
        {
            // Returns a new list on each call, so adding to it does not change the element; use
            // AddAttribute instead. The order is the dictionary's enumeration order.
            get { return new List<SdkElementAttributeSpecification>(properties.Values); }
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
        /// Change Type
        /// </summary>
        public ChangeType ChangeType { get; set; }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Returns a list of the SdkElementAttributeSpecification objects of this SdkElementSpecification
        /// </summary>
        /// <returns>List of SdkElementAttributeSpecifications</returns>
        public List<SdkElementAttributeSpecification> GetAttributes() { return new List<SdkElementAttributeSpecification>(properties.Values); }

        /// <summary>
        /// Returns an SdkElementAttributeSpecification object from this SdkElementSpecification based upon the attribute name
        /// </summary>
        /// <param name="name">SdkElementAttributeSpecification Name</param>
        /// <returns>SdkElementAttributeSpecification</returns>
        public SdkElementAttributeSpecification GetAttribute(string name)
        {
            // Returns null when the name is absent, instead of throwing. A null name throws.
            SdkElementAttributeSpecification sdkElementAttributeSpecification = null;
            properties.TryGetValue(name, out sdkElementAttributeSpecification);
            return sdkElementAttributeSpecification;
        }

        /// <summary>
        /// Add an SDK Element attribute to this SDK Element
        /// </summary>
        /// <param name="value">SdkElementAttributeSpecification</param>
        public void AddAttribute(SdkElementAttributeSpecification value) { properties.Add(value.AttributeName, value); }

        /// <summary>
        /// Removes an SDK Element attribute from this SDK Element
        /// </summary>
        /// <param name="attributeName">Attribute name</param>
        public void RemoveAttribute(string attributeName) { properties.Remove(attributeName); }

        /// <summary>
        /// Removes all SdkElementAttributes from this SdkElementSpecification
        /// </summary>
        public void ClearAttributes() { properties = new Dictionary<string, SdkElementAttributeSpecification>(); }

        /// <summary>
        /// Executes a deep Clone of the current item
        /// </summary>
        /// <returns></returns>
        public SdkElementSpecification Clone()
        {
            // The memberwise copy shares the dictionary with the source; ClearAttributes gives the
            // copy its own dictionary before the attributes are re-added as copies.
            SdkElementSpecification retVal = (SdkElementSpecification)this.MemberwiseClone();
            retVal.ClearAttributes();
            foreach (SdkElementAttributeSpecification spec in this.GetAttributes())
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

        #endregion Methods
    }
}
