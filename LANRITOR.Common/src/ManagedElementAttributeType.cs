using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// <para>Defines the characteristic of an attribute on a ManagedElementType.</para>
    /// <seealso cref="LANRITOR.Common.ManagedElementType"/>
    /// </summary>
    [Serializable]
    public class ManagedElementAttributeType
    {
        private Guid managedElementAttributeTypeGuid;
        private Guid managedElementTypeGuid;
        private string attributeName;
        private bool isKey;
        private bool isMonitored;
        private bool isArray;
        private string dataType;
        private string sqlDataType;

        /// <summary>
        /// Managed Element Attribute Type GUID
        /// </summary>
        public Guid ManagedElementAttributeTypeGuid
        {
            get { return managedElementAttributeTypeGuid; }
            set { managedElementAttributeTypeGuid = value; }
        }

        /// <summary>
        /// Managed Element Type Guid
        /// </summary>
        public Guid ManagedElementTypeGuid
        {
            get { return managedElementTypeGuid; }
            set { managedElementTypeGuid = value; }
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
        /// Key
        /// </summary>
        public bool IsKey
        {
            get { return isKey; }
            set { isKey = value; }
        }

        /// <summary>
        /// Is Monitored
        /// </summary>
        public bool IsMonitored
        {
            get { return isMonitored; }
            set { isMonitored = value; }
        }

        /// <summary>
        /// Is Array
        /// </summary>
        public bool IsArray
        {
            get { return isArray; }
            set { isArray = value; }
        }

        /// <summary>
        /// Data Type
        /// </summary>
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// SQL Data Type
        /// </summary>
        public string SqlDataType
        {
            get { return sqlDataType; }
            set { sqlDataType = value; }
        }

        /// <summary>
        /// Data Length
        /// </summary>
        public int DataLength { get; set; }

        /// <summary>
        /// Is Identity
        /// </summary>
        public bool IsIdentity { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ManagedElementAttributeType() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public ManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, string attributeName,
            bool isKey, bool isMonitored, bool isArray, string dataType, string sqlDataType)
        {
            // DataLength and IsIdentity keep their defaults.
            this.managedElementAttributeTypeGuid = managedElementAttributeTypeGuid;
            this.managedElementTypeGuid = managedElementTypeGuid;
            this.attributeName = attributeName;
            this.isKey = isKey;
            this.isMonitored = isMonitored;
            this.isArray = isArray;
            this.dataType = dataType;
            this.sqlDataType = sqlDataType;
        }
    }
}
