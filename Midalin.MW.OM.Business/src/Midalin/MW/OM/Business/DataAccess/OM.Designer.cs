using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Midalin.MW.OM.Business.DataAccess
{
    #region Entities
    /// <summary>
    /// No Metadoc Comments for EntityType Device.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.Business.DataAccess", Name="Device")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Device : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new Device object.
        /// </summary>
        /// <param name="deviceID">Initial value of the DeviceID property.</param>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="status">Initial value of the Status property.</param>
        /// <param name="dNSName">Initial value of the DNSName property.</param>
        /// <param name="snmpName">Initial value of the SnmpName property.</param>
        /// <param name="snmpHash">Initial value of the SnmpHash property.</param>
        /// <param name="biosOSHash">Initial value of the BiosOSHash property.</param>
        /// <param name="isManaged">Initial value of the IsManaged property.</param>
        /// <param name="monitorEvents">Initial value of the MonitorEvents property.</param>
        /// <param name="monitorAssets">Initial value of the MonitorAssets property.</param>
        /// <param name="monitorPerfCounter">Initial value of the MonitorPerfCounter property.</param>
        /// <param name="monitorSnmp">Initial value of the MonitorSnmp property.</param>
        /// <param name="monitorServices">Initial value of the MonitorServices property.</param>
        /// <param name="oSType">Initial value of the OSType property.</param>
        /// <param name="wmiEnabled">Initial value of the WmiEnabled property.</param>
        /// <param name="snmpEnabled">Initial value of the SnmpEnabled property.</param>
        /// <param name="timeCreated">Initial value of the TimeCreated property.</param>
        /// <param name="timeLastUpdate">Initial value of the TimeLastUpdate property.</param>
        /// <param name="aMTEnabled">Initial value of the AMTEnabled property.</param>
        /// <param name="staticIP">Initial value of the StaticIP property.</param>
        /// <param name="timeStatusChanged">Initial value of the TimeStatusChanged property.</param>
        /// <param name="requiresSeeding">Initial value of the RequiresSeeding property.</param>
        /// <param name="sshEnabled">Initial value of the SshEnabled property.</param>
        /// <param name="requiresDeletion">Initial value of the RequiresDeletion property.</param>
        /// <param name="isRespondingToArp">Initial value of the IsRespondingToArp property.</param>
        /// <param name="wSManEnabled">Initial value of the WSManEnabled property.</param>
        public static Device CreateDevice(global::System.Int32 deviceID, global::System.Guid deviceGuid, global::System.String status, global::System.String dNSName, global::System.String snmpName, global::System.Int32 snmpHash, global::System.Int32 biosOSHash, global::System.Boolean isManaged, global::System.Boolean monitorEvents, global::System.Boolean monitorAssets, global::System.Boolean monitorPerfCounter, global::System.Boolean monitorSnmp, global::System.Boolean monitorServices, global::System.Int16 oSType, global::System.Boolean wmiEnabled, global::System.Boolean snmpEnabled, global::System.DateTime timeCreated, global::System.DateTime timeLastUpdate, global::System.Boolean aMTEnabled, global::System.Boolean staticIP, global::System.DateTime timeStatusChanged, global::System.Boolean requiresSeeding, global::System.Boolean sshEnabled, global::System.Boolean requiresDeletion, global::System.Boolean isRespondingToArp, global::System.Boolean wSManEnabled)
        {
            Device device = new Device();
            device.DeviceID = deviceID;
            device.DeviceGuid = deviceGuid;
            device.Status = status;
            device.DNSName = dNSName;
            device.SnmpName = snmpName;
            device.SnmpHash = snmpHash;
            device.BiosOSHash = biosOSHash;
            device.IsManaged = isManaged;
            device.MonitorEvents = monitorEvents;
            device.MonitorAssets = monitorAssets;
            device.MonitorPerfCounter = monitorPerfCounter;
            device.MonitorSnmp = monitorSnmp;
            device.MonitorServices = monitorServices;
            device.OSType = oSType;
            device.WmiEnabled = wmiEnabled;
            device.SnmpEnabled = snmpEnabled;
            device.TimeCreated = timeCreated;
            device.TimeLastUpdate = timeLastUpdate;
            device.AMTEnabled = aMTEnabled;
            device.StaticIP = staticIP;
            device.TimeStatusChanged = timeStatusChanged;
            device.RequiresSeeding = requiresSeeding;
            device.SshEnabled = sshEnabled;
            device.RequiresDeletion = requiresDeletion;
            device.IsRespondingToArp = isRespondingToArp;
            device.WSManEnabled = wSManEnabled;
            return device;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// No Metadoc Comments for Property DeviceID.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 DeviceID
        {
            get
            {
                return _DeviceID;
            }
            set
            {
                if (_DeviceID != value)
                {
                    DeviceIDChanging(value);
                    ReportPropertyChanging("DeviceID");
                    _DeviceID = StructuralObject.SetValidValue(value, "DeviceID");
                    ReportPropertyChanged("DeviceID");
                    DeviceIDChanged();
                }
            }
        }
        private global::System.Int32 _DeviceID;
        partial void DeviceIDChanging(global::System.Int32 value);
        partial void DeviceIDChanged();

        /// <summary>
        /// No Metadoc Comments for Property DeviceGuid.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                DeviceGuidChanging(value);
                ReportPropertyChanging("DeviceGuid");
                _DeviceGuid = StructuralObject.SetValidValue(value, "DeviceGuid");
                ReportPropertyChanged("DeviceGuid");
                DeviceGuidChanged();
            }
        }
        private global::System.Guid _DeviceGuid;
        partial void DeviceGuidChanging(global::System.Guid value);
        partial void DeviceGuidChanged();

        /// <summary>
        /// No Metadoc Comments for Property Description.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                DescriptionChanging(value);
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true, "Description");
                ReportPropertyChanged("Description");
                DescriptionChanged();
            }
        }
        private global::System.String _Description;
        partial void DescriptionChanging(global::System.String value);
        partial void DescriptionChanged();

        /// <summary>
        /// No Metadoc Comments for Property Status.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Status
        {
            get
            {
                return _Status;
            }
            set
            {
                StatusChanging(value);
                ReportPropertyChanging("Status");
                _Status = StructuralObject.SetValidValue(value, false, "Status");
                ReportPropertyChanged("Status");
                StatusChanged();
            }
        }
        private global::System.String _Status;
        partial void StatusChanging(global::System.String value);
        partial void StatusChanged();

        /// <summary>
        /// No Metadoc Comments for Property MAC.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MAC
        {
            get
            {
                return _MAC;
            }
            set
            {
                MACChanging(value);
                ReportPropertyChanging("MAC");
                _MAC = StructuralObject.SetValidValue(value, true, "MAC");
                ReportPropertyChanged("MAC");
                MACChanged();
            }
        }
        private global::System.String _MAC;
        partial void MACChanging(global::System.String value);
        partial void MACChanged();

        /// <summary>
        /// No Metadoc Comments for Property DNSName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String DNSName
        {
            get
            {
                return _DNSName;
            }
            set
            {
                DNSNameChanging(value);
                ReportPropertyChanging("DNSName");
                _DNSName = StructuralObject.SetValidValue(value, false, "DNSName");
                ReportPropertyChanged("DNSName");
                DNSNameChanged();
            }
        }
        private global::System.String _DNSName;
        partial void DNSNameChanging(global::System.String value);
        partial void DNSNameChanged();

        /// <summary>
        /// No Metadoc Comments for Property SnmpName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SnmpName
        {
            get
            {
                return _SnmpName;
            }
            set
            {
                SnmpNameChanging(value);
                ReportPropertyChanging("SnmpName");
                _SnmpName = StructuralObject.SetValidValue(value, false, "SnmpName");
                ReportPropertyChanged("SnmpName");
                SnmpNameChanged();
            }
        }
        private global::System.String _SnmpName;
        partial void SnmpNameChanging(global::System.String value);
        partial void SnmpNameChanged();

        /// <summary>
        /// No Metadoc Comments for Property SnmpHash.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 SnmpHash
        {
            get
            {
                return _SnmpHash;
            }
            set
            {
                SnmpHashChanging(value);
                ReportPropertyChanging("SnmpHash");
                _SnmpHash = StructuralObject.SetValidValue(value, "SnmpHash");
                ReportPropertyChanged("SnmpHash");
                SnmpHashChanged();
            }
        }
        private global::System.Int32 _SnmpHash;
        partial void SnmpHashChanging(global::System.Int32 value);
        partial void SnmpHashChanged();

        /// <summary>
        /// No Metadoc Comments for Property BiosOSHash.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 BiosOSHash
        {
            get
            {
                return _BiosOSHash;
            }
            set
            {
                BiosOSHashChanging(value);
                ReportPropertyChanging("BiosOSHash");
                _BiosOSHash = StructuralObject.SetValidValue(value, "BiosOSHash");
                ReportPropertyChanged("BiosOSHash");
                BiosOSHashChanged();
            }
        }
        private global::System.Int32 _BiosOSHash;
        partial void BiosOSHashChanging(global::System.Int32 value);
        partial void BiosOSHashChanged();

        /// <summary>
        /// No Metadoc Comments for Property IsManaged.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsManaged
        {
            get
            {
                return _IsManaged;
            }
            set
            {
                IsManagedChanging(value);
                ReportPropertyChanging("IsManaged");
                _IsManaged = StructuralObject.SetValidValue(value, "IsManaged");
                ReportPropertyChanged("IsManaged");
                IsManagedChanged();
            }
        }
        private global::System.Boolean _IsManaged;
        partial void IsManagedChanging(global::System.Boolean value);
        partial void IsManagedChanged();

        /// <summary>
        /// No Metadoc Comments for Property MonitorEvents.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean MonitorEvents
        {
            get
            {
                return _MonitorEvents;
            }
            set
            {
                MonitorEventsChanging(value);
                ReportPropertyChanging("MonitorEvents");
                _MonitorEvents = StructuralObject.SetValidValue(value, "MonitorEvents");
                ReportPropertyChanged("MonitorEvents");
                MonitorEventsChanged();
            }
        }
        private global::System.Boolean _MonitorEvents;
        partial void MonitorEventsChanging(global::System.Boolean value);
        partial void MonitorEventsChanged();

        /// <summary>
        /// No Metadoc Comments for Property MonitorAssets.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean MonitorAssets
        {
            get
            {
                return _MonitorAssets;
            }
            set
            {
                MonitorAssetsChanging(value);
                ReportPropertyChanging("MonitorAssets");
                _MonitorAssets = StructuralObject.SetValidValue(value, "MonitorAssets");
                ReportPropertyChanged("MonitorAssets");
                MonitorAssetsChanged();
            }
        }
        private global::System.Boolean _MonitorAssets;
        partial void MonitorAssetsChanging(global::System.Boolean value);
        partial void MonitorAssetsChanged();

        /// <summary>
        /// No Metadoc Comments for Property MonitorPerfCounter.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean MonitorPerfCounter
        {
            get
            {
                return _MonitorPerfCounter;
            }
            set
            {
                MonitorPerfCounterChanging(value);
                ReportPropertyChanging("MonitorPerfCounter");
                _MonitorPerfCounter = StructuralObject.SetValidValue(value, "MonitorPerfCounter");
                ReportPropertyChanged("MonitorPerfCounter");
                MonitorPerfCounterChanged();
            }
        }
        private global::System.Boolean _MonitorPerfCounter;
        partial void MonitorPerfCounterChanging(global::System.Boolean value);
        partial void MonitorPerfCounterChanged();

        /// <summary>
        /// No Metadoc Comments for Property MonitorSnmp.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean MonitorSnmp
        {
            get
            {
                return _MonitorSnmp;
            }
            set
            {
                MonitorSnmpChanging(value);
                ReportPropertyChanging("MonitorSnmp");
                _MonitorSnmp = StructuralObject.SetValidValue(value, "MonitorSnmp");
                ReportPropertyChanged("MonitorSnmp");
                MonitorSnmpChanged();
            }
        }
        private global::System.Boolean _MonitorSnmp;
        partial void MonitorSnmpChanging(global::System.Boolean value);
        partial void MonitorSnmpChanged();

        /// <summary>
        /// No Metadoc Comments for Property MonitorServices.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean MonitorServices
        {
            get
            {
                return _MonitorServices;
            }
            set
            {
                MonitorServicesChanging(value);
                ReportPropertyChanging("MonitorServices");
                _MonitorServices = StructuralObject.SetValidValue(value, "MonitorServices");
                ReportPropertyChanged("MonitorServices");
                MonitorServicesChanged();
            }
        }
        private global::System.Boolean _MonitorServices;
        partial void MonitorServicesChanging(global::System.Boolean value);
        partial void MonitorServicesChanged();

        /// <summary>
        /// No Metadoc Comments for Property OSType.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 OSType
        {
            get
            {
                return _OSType;
            }
            set
            {
                OSTypeChanging(value);
                ReportPropertyChanging("OSType");
                _OSType = StructuralObject.SetValidValue(value, "OSType");
                ReportPropertyChanged("OSType");
                OSTypeChanged();
            }
        }
        private global::System.Int16 _OSType;
        partial void OSTypeChanging(global::System.Int16 value);
        partial void OSTypeChanged();

        /// <summary>
        /// No Metadoc Comments for Property WmiEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean WmiEnabled
        {
            get
            {
                return _WmiEnabled;
            }
            set
            {
                WmiEnabledChanging(value);
                ReportPropertyChanging("WmiEnabled");
                _WmiEnabled = StructuralObject.SetValidValue(value, "WmiEnabled");
                ReportPropertyChanged("WmiEnabled");
                WmiEnabledChanged();
            }
        }
        private global::System.Boolean _WmiEnabled;
        partial void WmiEnabledChanging(global::System.Boolean value);
        partial void WmiEnabledChanged();

        /// <summary>
        /// No Metadoc Comments for Property SnmpEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean SnmpEnabled
        {
            get
            {
                return _SnmpEnabled;
            }
            set
            {
                SnmpEnabledChanging(value);
                ReportPropertyChanging("SnmpEnabled");
                _SnmpEnabled = StructuralObject.SetValidValue(value, "SnmpEnabled");
                ReportPropertyChanged("SnmpEnabled");
                SnmpEnabledChanged();
            }
        }
        private global::System.Boolean _SnmpEnabled;
        partial void SnmpEnabledChanging(global::System.Boolean value);
        partial void SnmpEnabledChanged();

        /// <summary>
        /// No Metadoc Comments for Property TimeCreated.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime TimeCreated
        {
            get
            {
                return _TimeCreated;
            }
            set
            {
                TimeCreatedChanging(value);
                ReportPropertyChanging("TimeCreated");
                _TimeCreated = StructuralObject.SetValidValue(value, "TimeCreated");
                ReportPropertyChanged("TimeCreated");
                TimeCreatedChanged();
            }
        }
        private global::System.DateTime _TimeCreated;
        partial void TimeCreatedChanging(global::System.DateTime value);
        partial void TimeCreatedChanged();

        /// <summary>
        /// No Metadoc Comments for Property TimeLastUpdate.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime TimeLastUpdate
        {
            get
            {
                return _TimeLastUpdate;
            }
            set
            {
                TimeLastUpdateChanging(value);
                ReportPropertyChanging("TimeLastUpdate");
                _TimeLastUpdate = StructuralObject.SetValidValue(value, "TimeLastUpdate");
                ReportPropertyChanged("TimeLastUpdate");
                TimeLastUpdateChanged();
            }
        }
        private global::System.DateTime _TimeLastUpdate;
        partial void TimeLastUpdateChanging(global::System.DateTime value);
        partial void TimeLastUpdateChanged();

        /// <summary>
        /// No Metadoc Comments for Property TimeLastUp.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> TimeLastUp
        {
            get
            {
                return _TimeLastUp;
            }
            set
            {
                TimeLastUpChanging(value);
                ReportPropertyChanging("TimeLastUp");
                _TimeLastUp = StructuralObject.SetValidValue(value, "TimeLastUp");
                ReportPropertyChanged("TimeLastUp");
                TimeLastUpChanged();
            }
        }
        private Nullable<global::System.DateTime> _TimeLastUp;
        partial void TimeLastUpChanging(Nullable<global::System.DateTime> value);
        partial void TimeLastUpChanged();

        /// <summary>
        /// No Metadoc Comments for Property MachineName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MachineName
        {
            get
            {
                return _MachineName;
            }
            set
            {
                MachineNameChanging(value);
                ReportPropertyChanging("MachineName");
                _MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
                ReportPropertyChanged("MachineName");
                MachineNameChanged();
            }
        }
        private global::System.String _MachineName;
        partial void MachineNameChanging(global::System.String value);
        partial void MachineNameChanged();

        /// <summary>
        /// No Metadoc Comments for Property AMTEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean AMTEnabled
        {
            get
            {
                return _AMTEnabled;
            }
            set
            {
                AMTEnabledChanging(value);
                ReportPropertyChanging("AMTEnabled");
                _AMTEnabled = StructuralObject.SetValidValue(value, "AMTEnabled");
                ReportPropertyChanged("AMTEnabled");
                AMTEnabledChanged();
            }
        }
        private global::System.Boolean _AMTEnabled;
        partial void AMTEnabledChanging(global::System.Boolean value);
        partial void AMTEnabledChanged();

        /// <summary>
        /// No Metadoc Comments for Property StaticIP.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean StaticIP
        {
            get
            {
                return _StaticIP;
            }
            set
            {
                StaticIPChanging(value);
                ReportPropertyChanging("StaticIP");
                _StaticIP = StructuralObject.SetValidValue(value, "StaticIP");
                ReportPropertyChanged("StaticIP");
                StaticIPChanged();
            }
        }
        private global::System.Boolean _StaticIP;
        partial void StaticIPChanging(global::System.Boolean value);
        partial void StaticIPChanged();

        /// <summary>
        /// No Metadoc Comments for Property TimeStatusChanged.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime TimeStatusChanged
        {
            get
            {
                return _TimeStatusChanged;
            }
            set
            {
                TimeStatusChangedChanging(value);
                ReportPropertyChanging("TimeStatusChanged");
                _TimeStatusChanged = StructuralObject.SetValidValue(value, "TimeStatusChanged");
                ReportPropertyChanged("TimeStatusChanged");
                TimeStatusChangedChanged();
            }
        }
        private global::System.DateTime _TimeStatusChanged;
        partial void TimeStatusChangedChanging(global::System.DateTime value);
        partial void TimeStatusChangedChanged();

        /// <summary>
        /// No Metadoc Comments for Property TimeLastAssetScan.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> TimeLastAssetScan
        {
            get
            {
                return _TimeLastAssetScan;
            }
            set
            {
                TimeLastAssetScanChanging(value);
                ReportPropertyChanging("TimeLastAssetScan");
                _TimeLastAssetScan = StructuralObject.SetValidValue(value, "TimeLastAssetScan");
                ReportPropertyChanged("TimeLastAssetScan");
                TimeLastAssetScanChanged();
            }
        }
        private Nullable<global::System.DateTime> _TimeLastAssetScan;
        partial void TimeLastAssetScanChanging(Nullable<global::System.DateTime> value);
        partial void TimeLastAssetScanChanged();

        /// <summary>
        /// No Metadoc Comments for Property NetbiosName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String NetbiosName
        {
            get
            {
                return _NetbiosName;
            }
            set
            {
                NetbiosNameChanging(value);
                ReportPropertyChanging("NetbiosName");
                _NetbiosName = StructuralObject.SetValidValue(value, true, "NetbiosName");
                ReportPropertyChanged("NetbiosName");
                NetbiosNameChanged();
            }
        }
        private global::System.String _NetbiosName;
        partial void NetbiosNameChanging(global::System.String value);
        partial void NetbiosNameChanged();

        /// <summary>
        /// No Metadoc Comments for Property IPAddresses.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String IPAddresses
        {
            get
            {
                return _IPAddresses;
            }
            set
            {
                IPAddressesChanging(value);
                ReportPropertyChanging("IPAddresses");
                _IPAddresses = StructuralObject.SetValidValue(value, true, "IPAddresses");
                ReportPropertyChanged("IPAddresses");
                IPAddressesChanged();
            }
        }
        private global::System.String _IPAddresses;
        partial void IPAddressesChanging(global::System.String value);
        partial void IPAddressesChanged();

        /// <summary>
        /// No Metadoc Comments for Property RequiresSeeding.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean RequiresSeeding
        {
            get
            {
                return _RequiresSeeding;
            }
            set
            {
                RequiresSeedingChanging(value);
                ReportPropertyChanging("RequiresSeeding");
                _RequiresSeeding = StructuralObject.SetValidValue(value, "RequiresSeeding");
                ReportPropertyChanged("RequiresSeeding");
                RequiresSeedingChanged();
            }
        }
        private global::System.Boolean _RequiresSeeding;
        partial void RequiresSeedingChanging(global::System.Boolean value);
        partial void RequiresSeedingChanged();

        /// <summary>
        /// No Metadoc Comments for Property SshEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean SshEnabled
        {
            get
            {
                return _SshEnabled;
            }
            set
            {
                SshEnabledChanging(value);
                ReportPropertyChanging("SshEnabled");
                _SshEnabled = StructuralObject.SetValidValue(value, "SshEnabled");
                ReportPropertyChanged("SshEnabled");
                SshEnabledChanged();
            }
        }
        private global::System.Boolean _SshEnabled;
        partial void SshEnabledChanging(global::System.Boolean value);
        partial void SshEnabledChanged();

        /// <summary>
        /// No Metadoc Comments for Property RequiresDeletion.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean RequiresDeletion
        {
            get
            {
                return _RequiresDeletion;
            }
            set
            {
                RequiresDeletionChanging(value);
                ReportPropertyChanging("RequiresDeletion");
                _RequiresDeletion = StructuralObject.SetValidValue(value, "RequiresDeletion");
                ReportPropertyChanged("RequiresDeletion");
                RequiresDeletionChanged();
            }
        }
        private global::System.Boolean _RequiresDeletion;
        partial void RequiresDeletionChanging(global::System.Boolean value);
        partial void RequiresDeletionChanged();

        /// <summary>
        /// No Metadoc Comments for Property IsRespondingToArp.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsRespondingToArp
        {
            get
            {
                return _IsRespondingToArp;
            }
            set
            {
                IsRespondingToArpChanging(value);
                ReportPropertyChanging("IsRespondingToArp");
                _IsRespondingToArp = StructuralObject.SetValidValue(value, "IsRespondingToArp");
                ReportPropertyChanged("IsRespondingToArp");
                IsRespondingToArpChanged();
            }
        }
        private global::System.Boolean _IsRespondingToArp;
        partial void IsRespondingToArpChanging(global::System.Boolean value);
        partial void IsRespondingToArpChanged();

        /// <summary>
        /// No Metadoc Comments for Property WSManEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean WSManEnabled
        {
            get
            {
                return _WSManEnabled;
            }
            set
            {
                WSManEnabledChanging(value);
                ReportPropertyChanging("WSManEnabled");
                _WSManEnabled = StructuralObject.SetValidValue(value, "WSManEnabled");
                ReportPropertyChanged("WSManEnabled");
                WSManEnabledChanged();
            }
        }
        private global::System.Boolean _WSManEnabled;
        partial void WSManEnabledChanging(global::System.Boolean value);
        partial void WSManEnabledChanged();

        /// <summary>
        /// No Metadoc Comments for Property SshName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SshName
        {
            get
            {
                return _SshName;
            }
            set
            {
                SshNameChanging(value);
                ReportPropertyChanging("SshName");
                _SshName = StructuralObject.SetValidValue(value, true, "SshName");
                ReportPropertyChanged("SshName");
                SshNameChanged();
            }
        }
        private global::System.String _SshName;
        partial void SshNameChanging(global::System.String value);
        partial void SshNameChanged();

        #endregion

    }

    /// <summary>
    /// No Metadoc Comments for EntityType DiscoveryDeviceWmiData.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Midalin.MW.OM.Business.DataAccess", Name="DiscoveryDeviceWmiData")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class DiscoveryDeviceWmiData : EntityObject
    {
        #region Factory Method
        /// <summary>
        /// Create a new DiscoveryDeviceWmiData object.
        /// </summary>
        /// <param name="deviceGuid">Initial value of the DeviceGuid property.</param>
        /// <param name="isWmiEnabled">Initial value of the IsWmiEnabled property.</param>
        /// <param name="wSManEnabled">Initial value of the WSManEnabled property.</param>
        public static DiscoveryDeviceWmiData CreateDiscoveryDeviceWmiData(global::System.Guid deviceGuid, global::System.Boolean isWmiEnabled, global::System.Boolean wSManEnabled)
        {
            DiscoveryDeviceWmiData discoveryDeviceWmiData = new DiscoveryDeviceWmiData();
            discoveryDeviceWmiData.DeviceGuid = deviceGuid;
            discoveryDeviceWmiData.IsWmiEnabled = isWmiEnabled;
            discoveryDeviceWmiData.WSManEnabled = wSManEnabled;
            return discoveryDeviceWmiData;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// No Metadoc Comments for Property DeviceGuid.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid DeviceGuid
        {
            get
            {
                return _DeviceGuid;
            }
            set
            {
                if (_DeviceGuid != value)
                {
                    DeviceGuidChanging(value);
                    ReportPropertyChanging("DeviceGuid");
                    _DeviceGuid = StructuralObject.SetValidValue(value, "DeviceGuid");
                    ReportPropertyChanged("DeviceGuid");
                    DeviceGuidChanged();
                }
            }
        }
        private global::System.Guid _DeviceGuid;
        partial void DeviceGuidChanging(global::System.Guid value);
        partial void DeviceGuidChanged();

        /// <summary>
        /// No Metadoc Comments for Property MachineName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MachineName
        {
            get
            {
                return _MachineName;
            }
            set
            {
                MachineNameChanging(value);
                ReportPropertyChanging("MachineName");
                _MachineName = StructuralObject.SetValidValue(value, true, "MachineName");
                ReportPropertyChanged("MachineName");
                MachineNameChanged();
            }
        }
        private global::System.String _MachineName;
        partial void MachineNameChanging(global::System.String value);
        partial void MachineNameChanged();

        /// <summary>
        /// No Metadoc Comments for Property OSType.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> OSType
        {
            get
            {
                return _OSType;
            }
            set
            {
                OSTypeChanging(value);
                ReportPropertyChanging("OSType");
                _OSType = StructuralObject.SetValidValue(value, "OSType");
                ReportPropertyChanged("OSType");
                OSTypeChanged();
            }
        }
        private Nullable<global::System.Int32> _OSType;
        partial void OSTypeChanging(Nullable<global::System.Int32> value);
        partial void OSTypeChanged();

        /// <summary>
        /// No Metadoc Comments for Property PrimaryChassisType.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> PrimaryChassisType
        {
            get
            {
                return _PrimaryChassisType;
            }
            set
            {
                PrimaryChassisTypeChanging(value);
                ReportPropertyChanging("PrimaryChassisType");
                _PrimaryChassisType = StructuralObject.SetValidValue(value, "PrimaryChassisType");
                ReportPropertyChanged("PrimaryChassisType");
                PrimaryChassisTypeChanged();
            }
        }
        private Nullable<global::System.Int32> _PrimaryChassisType;
        partial void PrimaryChassisTypeChanging(Nullable<global::System.Int32> value);
        partial void PrimaryChassisTypeChanged();

        /// <summary>
        /// No Metadoc Comments for Property Manufacturer.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Manufacturer
        {
            get
            {
                return _Manufacturer;
            }
            set
            {
                ManufacturerChanging(value);
                ReportPropertyChanging("Manufacturer");
                _Manufacturer = StructuralObject.SetValidValue(value, true, "Manufacturer");
                ReportPropertyChanged("Manufacturer");
                ManufacturerChanged();
            }
        }
        private global::System.String _Manufacturer;
        partial void ManufacturerChanging(global::System.String value);
        partial void ManufacturerChanged();

        /// <summary>
        /// No Metadoc Comments for Property Model.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Model
        {
            get
            {
                return _Model;
            }
            set
            {
                ModelChanging(value);
                ReportPropertyChanging("Model");
                _Model = StructuralObject.SetValidValue(value, true, "Model");
                ReportPropertyChanged("Model");
                ModelChanged();
            }
        }
        private global::System.String _Model;
        partial void ModelChanging(global::System.String value);
        partial void ModelChanged();

        /// <summary>
        /// No Metadoc Comments for Property Domain.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Domain
        {
            get
            {
                return _Domain;
            }
            set
            {
                DomainChanging(value);
                ReportPropertyChanging("Domain");
                _Domain = StructuralObject.SetValidValue(value, true, "Domain");
                ReportPropertyChanged("Domain");
                DomainChanged();
            }
        }
        private global::System.String _Domain;
        partial void DomainChanging(global::System.String value);
        partial void DomainChanged();

        /// <summary>
        /// No Metadoc Comments for Property DomainRole.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Byte> DomainRole
        {
            get
            {
                return _DomainRole;
            }
            set
            {
                DomainRoleChanging(value);
                ReportPropertyChanging("DomainRole");
                _DomainRole = StructuralObject.SetValidValue(value, "DomainRole");
                ReportPropertyChanged("DomainRole");
                DomainRoleChanged();
            }
        }
        private Nullable<global::System.Byte> _DomainRole;
        partial void DomainRoleChanging(Nullable<global::System.Byte> value);
        partial void DomainRoleChanged();

        /// <summary>
        /// No Metadoc Comments for Property OperatingSystemName.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String OperatingSystemName
        {
            get
            {
                return _OperatingSystemName;
            }
            set
            {
                OperatingSystemNameChanging(value);
                ReportPropertyChanging("OperatingSystemName");
                _OperatingSystemName = StructuralObject.SetValidValue(value, true, "OperatingSystemName");
                ReportPropertyChanged("OperatingSystemName");
                OperatingSystemNameChanged();
            }
        }
        private global::System.String _OperatingSystemName;
        partial void OperatingSystemNameChanging(global::System.String value);
        partial void OperatingSystemNameChanged();

        /// <summary>
        /// No Metadoc Comments for Property OperatingSystemVersion.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String OperatingSystemVersion
        {
            get
            {
                return _OperatingSystemVersion;
            }
            set
            {
                OperatingSystemVersionChanging(value);
                ReportPropertyChanging("OperatingSystemVersion");
                _OperatingSystemVersion = StructuralObject.SetValidValue(value, true, "OperatingSystemVersion");
                ReportPropertyChanged("OperatingSystemVersion");
                OperatingSystemVersionChanged();
            }
        }
        private global::System.String _OperatingSystemVersion;
        partial void OperatingSystemVersionChanging(global::System.String value);
        partial void OperatingSystemVersionChanged();

        /// <summary>
        /// No Metadoc Comments for Property IsWmiEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsWmiEnabled
        {
            get
            {
                return _IsWmiEnabled;
            }
            set
            {
                IsWmiEnabledChanging(value);
                ReportPropertyChanging("IsWmiEnabled");
                _IsWmiEnabled = StructuralObject.SetValidValue(value, "IsWmiEnabled");
                ReportPropertyChanged("IsWmiEnabled");
                IsWmiEnabledChanged();
            }
        }
        private global::System.Boolean _IsWmiEnabled;
        partial void IsWmiEnabledChanging(global::System.Boolean value);
        partial void IsWmiEnabledChanged();

        /// <summary>
        /// No Metadoc Comments for Property SerialNumber.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                SerialNumberChanging(value);
                ReportPropertyChanging("SerialNumber");
                _SerialNumber = StructuralObject.SetValidValue(value, true, "SerialNumber");
                ReportPropertyChanged("SerialNumber");
                SerialNumberChanged();
            }
        }
        private global::System.String _SerialNumber;
        partial void SerialNumberChanging(global::System.String value);
        partial void SerialNumberChanged();

        /// <summary>
        /// No Metadoc Comments for Property WSManEnabled.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean WSManEnabled
        {
            get
            {
                return _WSManEnabled;
            }
            set
            {
                WSManEnabledChanging(value);
                ReportPropertyChanging("WSManEnabled");
                _WSManEnabled = StructuralObject.SetValidValue(value, "WSManEnabled");
                ReportPropertyChanged("WSManEnabled");
                WSManEnabledChanged();
            }
        }
        private global::System.Boolean _WSManEnabled;
        partial void WSManEnabledChanging(global::System.Boolean value);
        partial void WSManEnabledChanged();

        #endregion

    }
    #endregion

}
