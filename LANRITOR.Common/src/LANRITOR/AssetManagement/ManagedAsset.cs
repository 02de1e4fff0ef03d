/*
 * Defines data holders for devices and their discovered properties. SnmpConnectionOptions ties a
 * device ID to a list of ConnectionOptionIPAddress entries, each carrying an IP address, an SNMP
 * version, a last known good community and candidate community strings. ManagedAsset describes one
 * discovered asset by GUIDs, class names, protocol, dates and a ChangeType. It keeps its
 * ManagedAssetAttribute entries in a private dictionary keyed by attribute name, reached only
 * through its three attribute methods.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.AssetManagement
{
    public class SnmpConnectionOptions
    {
        #region constructor

        public SnmpConnectionOptions()
        {
            ipAddresses = new List<ConnectionOptionIPAddress>();
        }

        #endregion

        #region properties

        private List<ConnectionOptionIPAddress> ipAddresses;
        /// <summary>
        /// DeviceID starts at -1 rather than 0 until a caller assigns one.
        /// </summary>
        private Int32 m_DeviceID = -1;

        public Int32 DeviceID
        {
            get { return m_DeviceID; }
            set { m_DeviceID = value; }
        }

        public List<ConnectionOptionIPAddress> IPAddresses
        {
            get { return ipAddresses; }
            set { ipAddresses = value; }
        }

        #endregion properties
    }

    public class ConnectionOptionIPAddress
    {
        #region constructor

        public ConnectionOptionIPAddress()
        {
        }

        #endregion

        #region properties

        private string ipAddress;
        private string lastKnownGoodCommunity;
        /// <summary>
        /// CommunityStrings is not created by the constructor, so it is null until assigned.
        /// </summary>
        private List<string> communityStrings;
        private string snmpVersion;

        public string IPAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public string LastKnownGoodCommunity
        {
            get { return lastKnownGoodCommunity; }
            set { lastKnownGoodCommunity = value; }
        }

        public List<string> CommunityStrings
        {
            get { return communityStrings; }
            set { communityStrings = value; }
        }

        public string SnmpVersion
        {
            get { return snmpVersion; }
            set { snmpVersion = value; }
        }

        #endregion properties
    }

    [Serializable]
    public class ManagedAsset
    {
        #region constructor

        public ManagedAsset()
        {
            // The attribute dictionary is created here and has no setter, so it is non-null from
            // construction onward.
            properties = new Dictionary<string, ManagedAssetAttribute>();
        }

        #endregion

        #region properties

        private Guid managedAssetGuid;
        private Int32 deviceID;
        private Guid deviceGuid;
        private string logicalClassName;
        private string className;
        private string protocol;
        private string protocolVersion;
        private DateTime dateDiscovered;
        private DateTime dateUpdated;
        private ChangeType changeType;

        private Dictionary<string, ManagedAssetAttribute> properties;

        public Guid ManagedAssetGuid
        {
            get { return managedAssetGuid; }
            set { managedAssetGuid = value; }
        }

        public Int32 DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public Guid DeviceGuid
        {
            get { return deviceGuid; }
            set { deviceGuid = value; }
        }

        public string LogicalClassName
        {
            get { return logicalClassName; }
            set { logicalClassName = value; }
        }

        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }

        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        public string ProtocolVersion
        {
            get { return protocolVersion; }
            set { protocolVersion = value; }
        }

        public DateTime DateDiscovered
        {
            get { return dateDiscovered; }
            set { dateDiscovered = value; }
        }

        public DateTime DateUpdated
        {
            get { return dateUpdated; }
            set { dateUpdated = value; }
        }

        public ChangeType ChangeType
        {
            get { return changeType; }
            set { changeType = value; }
        }

        #endregion

        /// <summary>
        /// Returns a new list over the dictionary's values, so adding to or removing from it leaves
        /// the asset unchanged, though the attribute objects themselves are shared; Dictionary
        /// gives no guaranteed order.
        /// </summary>
        public List<ManagedAssetAttribute> GetAttributes()
        {
            return new List<ManagedAssetAttribute>(properties.Values);
        }

        /// <summary>
        /// Returns null when no attribute has that name. Lookups use the dictionary's default
        /// string comparison, which is case-sensitive, and a null name throws
        /// ArgumentNullException.
        /// </summary>
        public ManagedAssetAttribute GetAttribute(string name)
        {
            ManagedAssetAttribute value = null;
            properties.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Keys the attribute by its Name at the time of adding. A duplicate name throws
        /// ArgumentException and a null Name throws ArgumentNullException; renaming the attribute
        /// later leaves it under its old key.
        /// </summary>
        public void AddAttribute(ManagedAssetAttribute value)
        {
            properties.Add(value.Name, value);
        }
    }

    [Serializable]
    public class ManagedAssetAttribute
    {
        #region properties

        private Guid managedAssetGuid;
        private string name;
        private object value;
        private string units;
        private bool isKey;

        public Guid ManagedAssetGuid
        {
            get { return managedAssetGuid; }
            set { managedAssetGuid = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public object Value
        {
            get { return value; }
            // The backing field is also called value, so the setter writes this.value to tell it
            // apart from the setter's implicit parameter.
            set { this.value = value; }
        }

        public string Units
        {
            get { return units; }
            set { units = value; }
        }

        public bool IsKey
        {
            get { return isKey; }
            set { isKey = value; }
        }

        #endregion
    }
}
