using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Attribute Specification
    /// </summary>
    [Serializable]
    public class SdkElementAttributeSpecification : ICloneable
    {
        /// <summary>
        /// Always holds a value truncated to whole seconds when set through DateModified.
        /// </summary>
        private DateTime dateModified;

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementAttributeSpecification()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementAttributeSpecification(int sdkElementAttributeTypeID,
            string attributeName, object value)
        {
            // A null value throws on GetType. A DateTime is stored in the "u" format, e.g.
            // 2000-01-02 03:04:05Z, with no conversion of its Kind.
            SdkElementAttributeTypeID = sdkElementAttributeTypeID;
            AttributeName = attributeName;
            if (value.GetType() == typeof(DateTime))
                Value = ((DateTime)value).ToString("u");
            else
                Value = value.ToString();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementAttributeSpecification(int sdkElementAttributeTypeID,
            string attributeName, object value, string dataType)
        {
            // Same value formatting as the three-argument constructor; a null value throws.
            SdkElementAttributeTypeID = sdkElementAttributeTypeID;
            AttributeName = attributeName;
            if (value.GetType() == typeof(DateTime))
                Value = ((DateTime)value).ToString("u");
            else
                Value = value.ToString();
            DataType = dataType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementAttributeSpecification(int sdkElementAttributeTypeID,
            string attributeName, object value, string dataType,
            DateTime dateModified, ChangeType changeType, Guid sdkElementGuid) :
            this(sdkElementAttributeTypeID, attributeName, value, dataType)
        {
            // The chained constructor has already stored and formatted the value; this one only
            // adds the element GUID, the date and the change type.
            SdkElementGuid = sdkElementGuid;
            DateModified = dateModified;
            ChangeType = changeType;
        }

        /// <summary>
        /// SDK Element Attribute Type ID
        /// </summary>
        public int SdkElementAttributeTypeID { get; set; }

        /// <summary>
        /// SDK Element Guid
        /// </summary>
        public Guid SdkElementGuid { get; set; }

        /// <summary>
        /// Attribute Name
        /// </summary>
        public string AttributeName { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Data Type
        /// </summary>
        public string DataType { get; set; }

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
        /// Change Type
        /// </summary>
        public ChangeType ChangeType { get; set; }

        /// <summary>
        /// Executes a deep Clone of the current item
        /// </summary>
        /// <returns></returns>
        public SdkElementAttributeSpecification Clone()
        {
            // A shallow copy is enough here because every field is a value type or an immutable
            // string.
            return (SdkElementAttributeSpecification)this.MemberwiseClone();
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
