/*
 * Holds discovery results for network devices as plain data objects: one central DiscoveryDevice
 * record plus one record type per source (ADComputerEntry, Afp, Dns, Netbios, ports, Smb, Snmp,
 * Ssh), each carrying a DeviceGuid. The types have no behaviour beyond storing what they are
 * given; no property checks, converts or normalises its value. Each type has a public
 * parameterless constructor and a static Create method that fills only the values passed to it,
 * leaving the rest null, false or zero. The Snmp and Ssh records own lists of child records, and
 * only their Create methods allocate those lists. Types and key properties are tagged with
 * attributes from LANRITOR.Common.DbMetadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Midalin.MW.OM.DataAccess.Discovery {
    /// <summary>
    /// Central record for one discovered device. Only DeviceGuid is set by the factory; every
    /// string stays null and both nullable values stay null until a caller assigns them.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDevice {
        /// <summary>
        /// Every backing field in this file carries DebuggerBrowsableState.Never, which hides the
        /// field from debugger variable windows so only the matching property appears there, not a
        /// duplicate of each value.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Name;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Description;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Manufacturer;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Model;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _OperatingSystemName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _OperatingSystemFamily;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _HardwareType;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NetworkRole;
        
        /// <summary>
        /// A nullable Guid kept apart from DeviceGuid. Nothing here links the two or sets one from
        /// the other, and null is its value until a caller assigns it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<global::System.Guid> _DeviceGuidTag;
        /// <summary>
        /// Stored as a free-form string; no list of allowed values is checked, so any text,
        /// including empty, is kept as given.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _MergeAlgorithm;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _ClassificationAlgorithm;
        
        /// <summary>
        /// Nullable, so it has three states: true, false, or null when no value was set. A caller
        /// testing it must handle null separately from false.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<global::System.Boolean> _IsLocal;    

        /// <summary>
        /// Leaves DeviceGuid at Guid.Empty and every other field null. Callers that use this
        /// constructor instead of CreateDiscoveryDevice must set DeviceGuid themselves.
        /// </summary>
        public DiscoveryDevice() {
        }
        
        /// <summary>
        /// Builds a record with only DeviceGuid filled. For example, CreateDiscoveryDevice(g)
        /// returns an object whose DeviceGuid is g, while Name, Model, DeviceGuidTag and IsLocal
        /// are all null.
        /// </summary>
        public static DiscoveryDevice CreateDiscoveryDevice(global::System.Guid deviceGuid) {
            DiscoveryDevice discoveryDevice = new DiscoveryDevice();
            discoveryDevice.DeviceGuid = deviceGuid;
            return discoveryDevice;
        }
        
        /// <summary>
        /// The only property in this class marked PkMember; unlike several child types below, it
        /// does not also carry ParentTablePkMember.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
            }
        }
        
        public string Description {
            get {
                return this._Description;
            }
            set {
                this._Description = value;
            }
        }
        
        public string Manufacturer {
            get {
                return this._Manufacturer;
            }
            set {
                this._Manufacturer = value;
            }
        }
        
        public string Model {
            get {
                return this._Model;
            }
            set {
                this._Model = value;
            }
        }
        
        public string OperatingSystemName {
            get {
                return this._OperatingSystemName;
            }
            set {
                this._OperatingSystemName = value;
            }
        }
        
        public string OperatingSystemFamily {
            get {
                return this._OperatingSystemFamily;
            }
            set {
                this._OperatingSystemFamily = value;
            }
        }
        
        public string HardwareType {
            get {
                return this._HardwareType;
            }
            set {
                this._HardwareType = value;
            }
        }
        
        public string NetworkRole {
            get {
                return this._NetworkRole;
            }
            set {
                this._NetworkRole = value;
            }
        }
        
        /// <summary>
        /// Returns whatever was last assigned, null included; nothing here compares it with
        /// DeviceGuid.
        /// </summary>
        public System.Nullable<global::System.Guid> DeviceGuidTag {
            get {
                return this._DeviceGuidTag;
            }
            set {
                this._DeviceGuidTag = value;
            }
        }
        
        public string MergeAlgorithm {
            get {
                return this._MergeAlgorithm;
            }
            set {
                this._MergeAlgorithm = value;
            }
        }
        
        public string ClassificationAlgorithm {
            get {
                return this._ClassificationAlgorithm;
            }
            set {
                this._ClassificationAlgorithm = value;
            }
        }
        
        /// <summary>
        /// Read and write pass the nullable value through unchanged, so null round-trips as null.
        /// </summary>
        public System.Nullable<global::System.Boolean> IsLocal {
            get {
                return this._IsLocal;
            }
            set {
                this._IsLocal = value;
            }
        }
    }
    
    /// <summary>
    /// Holds the ADComputerEntry data for one device. Its factory requires a name as well as the
    /// Guid, while the other four values stay null.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceADComputerEntry {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Name;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DnsName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _OperatingSystem;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _OperatingSystemVersion;
        
        /// <summary>
        /// Nullable DateTime, so an entry without a known time holds null rather than
        /// DateTime.MinValue.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<global::System.DateTime> _LastLogon;    

        public DiscoveryDeviceADComputerEntry() {
        }
        
        /// <summary>
        /// Sets DeviceGuid and Name only. CreateDiscoveryDeviceADComputerEntry(g, "PC01") gives
        /// Name "PC01", DnsName, OperatingSystem and OperatingSystemVersion null, and LastLogon
        /// null. A null name is accepted and stored.
        /// </summary>
        public static DiscoveryDeviceADComputerEntry CreateDiscoveryDeviceADComputerEntry(global::System.Guid deviceGuid, string name) {
            DiscoveryDeviceADComputerEntry discoveryDeviceADComputerEntry = new DiscoveryDeviceADComputerEntry();
            discoveryDeviceADComputerEntry.DeviceGuid = deviceGuid;
            discoveryDeviceADComputerEntry.Name = name;
            return discoveryDeviceADComputerEntry;
        }
        
        /// <summary>
        /// Marked PkMember alone, like DiscoveryDevice.DeviceGuid; Name is not marked even though
        /// the factory requires it.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
            }
        }
        
        public string DnsName {
            get {
                return this._DnsName;
            }
            set {
                this._DnsName = value;
            }
        }
        
        public string OperatingSystem {
            get {
                return this._OperatingSystem;
            }
            set {
                this._OperatingSystem = value;
            }
        }
        
        public string OperatingSystemVersion {
            get {
                return this._OperatingSystemVersion;
            }
            set {
                this._OperatingSystemVersion = value;
            }
        }
        
        /// <summary>
        /// Passes the nullable DateTime through unchanged; no time-zone conversion is made here.
        /// </summary>
        public System.Nullable<global::System.DateTime> LastLogon {
            get {
                return this._LastLogon;
            }
            set {
                this._LastLogon = value;
            }
        }
    }
    /// <summary>
    /// Holds one device's Afp response. Besides the returned strings it can hold
    /// LastExceptionMessage, so an attempt that threw can still be stored as a record.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceAfpResponse {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        /// <summary>
        /// Nullable bool: true, false, or null when no value was recorded.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<global::System.Boolean> _IsAFPEnabled;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _MachineType;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _ServerName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _UTF8ServerName;
        
        /// <summary>
        /// Plain text only; no exception object or stack trace is kept here.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _LastExceptionMessage;    

        public DiscoveryDeviceAfpResponse() {
        }
        
        /// <summary>
        /// Fills DeviceGuid only; IsAFPEnabled starts as null, not false.
        /// </summary>
        public static DiscoveryDeviceAfpResponse CreateDiscoveryDeviceAfpResponse(global::System.Guid deviceGuid) {
            DiscoveryDeviceAfpResponse discoveryDeviceAfpResponse = new DiscoveryDeviceAfpResponse();
            discoveryDeviceAfpResponse.DeviceGuid = deviceGuid;
            return discoveryDeviceAfpResponse;
        }
        
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// Null and false are distinct values here, so code reading it should not treat a missing
        /// value as disabled without checking.
        /// </summary>
        public System.Nullable<global::System.Boolean> IsAFPEnabled {
            get {
                return this._IsAFPEnabled;
            }
            set {
                this._IsAFPEnabled = value;
            }
        }
        
        public string MachineType {
            get {
                return this._MachineType;
            }
            set {
                this._MachineType = value;
            }
        }
        
        public string ServerName {
            get {
                return this._ServerName;
            }
            set {
                this._ServerName = value;
            }
        }
        
        /// <summary>
        /// Stored independently of ServerName; nothing here derives one from the other, so the two
        /// may differ or one may be null.
        /// </summary>
        public string UTF8ServerName {
            get {
                return this._UTF8ServerName;
            }
            set {
                this._UTF8ServerName = value;
            }
        }
        
        /// <summary>
        /// Set and returned as given; an empty string and null are kept as two distinct values.
        /// </summary>
        public string LastExceptionMessage {
            get {
                return this._LastExceptionMessage;
            }
            set {
                this._LastExceptionMessage = value;
            }
        }
    }
    /// <summary>
    /// Holds one Dns name for a device. Unlike DiscoveryDevice, two properties here carry PkMember,
    /// DeviceGuid and DnsName.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceDnsData {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DnsName;
        
        /// <summary>
        /// A non-nullable bool, so a record made with the parameterless constructor reports false
        /// until set.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsConfirmed;    

        public DiscoveryDeviceDnsData() {
        }
        
        /// <summary>
        /// All three values are required, so the factory leaves no field at its default.
        /// CreateDiscoveryDeviceDnsData(g, "host.example", true) yields a record with every
        /// property filled.
        /// </summary>
        public static DiscoveryDeviceDnsData CreateDiscoveryDeviceDnsData(global::System.Guid deviceGuid, string dnsName, bool isConfirmed) {
            DiscoveryDeviceDnsData discoveryDeviceDnsData = new DiscoveryDeviceDnsData();
            discoveryDeviceDnsData.DeviceGuid = deviceGuid;
            discoveryDeviceDnsData.DnsName = dnsName;
            discoveryDeviceDnsData.IsConfirmed = isConfirmed;
            return discoveryDeviceDnsData;
        }
        
        /// <summary>
        /// Carries both ParentTablePkMember and PkMember, the same pair of attributes used on
        /// DeviceGuid in the port, Snmp child and Ssh child types.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.ParentTablePkMember()]
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// The second PkMember property in this class. Two records with the same DeviceGuid but
        /// names "a" and "b" differ in this marked pair. The string is stored as given, with no
        /// case folding or trimming.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public string DnsName {
            get {
                return this._DnsName;
            }
            set {
                this._DnsName = value;
            }
        }
        
        /// <summary>
        /// Plain bool get and set; there is no null state here, unlike IsAFPEnabled or IsLocal.
        /// </summary>
        public bool IsConfirmed {
            get {
                return this._IsConfirmed;
            }
            set {
                this._IsConfirmed = value;
            }
        }
    }
    /// <summary>
    /// Holds the Netbios name and group for one device. Its DeviceGuid carries only PkMember, not
    /// ParentTablePkMember, unlike DiscoveryDeviceDnsData.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceNetbiosData {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Name;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _GroupName;    

        public DiscoveryDeviceNetbiosData() {
        }
        
        /// <summary>
        /// Requires both name and group name, and stores either even if null.
        /// </summary>
        public static DiscoveryDeviceNetbiosData CreateDiscoveryDeviceNetbiosData(global::System.Guid deviceGuid, string name, string groupName) {
            DiscoveryDeviceNetbiosData discoveryDeviceNetbiosData = new DiscoveryDeviceNetbiosData();
            discoveryDeviceNetbiosData.DeviceGuid = deviceGuid;
            discoveryDeviceNetbiosData.Name = name;
            discoveryDeviceNetbiosData.GroupName = groupName;
            return discoveryDeviceNetbiosData;
        }
        
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
            }
        }
        
        /// <summary>
        /// Stored independently of Name; nothing here checks or combines the two.
        /// </summary>
        public string GroupName {
            get {
                return this._GroupName;
            }
            set {
                this._GroupName = value;
            }
        }
    }
    
    /// <summary>
    /// Holds one port result for a device: port number, protocol and availability, all stored as
    /// plain ints.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDevicePortInfo {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _PortNumber;
        
        /// <summary>
        /// An int code whose values are not defined in this code; any int is stored as given.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Protocol;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _PortAvailability;    

        public DiscoveryDevicePortInfo() {
        }
        
        /// <summary>
        /// Fills every field. CreateDiscoveryDevicePortInfo(g, 80, p, a) gives PortNumber 80 with
        /// Protocol p and PortAvailability a copied unchanged.
        /// </summary>
        public static DiscoveryDevicePortInfo CreateDiscoveryDevicePortInfo(global::System.Guid deviceGuid, int portNumber, int protocol, int portAvailability) {
            DiscoveryDevicePortInfo discoveryDevicePortInfo = new DiscoveryDevicePortInfo();
            discoveryDevicePortInfo.DeviceGuid = deviceGuid;
            discoveryDevicePortInfo.PortNumber = portNumber;
            discoveryDevicePortInfo.Protocol = protocol;
            discoveryDevicePortInfo.PortAvailability = portAvailability;
            return discoveryDevicePortInfo;
        }
        
        /// <summary>
        /// Paired with PortNumber as the two PkMember properties of this class.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.ParentTablePkMember()]
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// Marked PkMember together with DeviceGuid. No range check is made; any int passed in is
        /// stored unchanged.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public int PortNumber {
            get {
                return this._PortNumber;
            }
            set {
                this._PortNumber = value;
            }
        }
        
        /// <summary>
        /// Returns the stored int unchanged; it is not converted to any enum here.
        /// </summary>
        public int Protocol {
            get {
                return this._Protocol;
            }
            set {
                this._Protocol = value;
            }
        }
        
        /// <summary>
        /// An int code like Protocol; there is no default other than 0 when the parameterless
        /// constructor is used.
        /// </summary>
        public int PortAvailability {
            get {
                return this._PortAvailability;
            }
            set {
                this._PortAvailability = value;
            }
        }
    }
    /// <summary>
    /// Holds Smb details for one device; only DeviceGuid is filled by its factory.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceSmbData {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NetBIOSComputerName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NetBIOSDomainName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NativeOS;
        
        /// <summary>
        /// Nullable, so an unknown time is null rather than a default DateTime.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<global::System.DateTime> _SystemTime;    

        public DiscoveryDeviceSmbData() {
        }
        
        /// <summary>
        /// Leaves both NetBIOS strings, NativeOS and SystemTime null.
        /// </summary>
        public static DiscoveryDeviceSmbData CreateDiscoveryDeviceSmbData(global::System.Guid deviceGuid) {
            DiscoveryDeviceSmbData discoveryDeviceSmbData = new DiscoveryDeviceSmbData();
            discoveryDeviceSmbData.DeviceGuid = deviceGuid;
            return discoveryDeviceSmbData;
        }
        
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// Stored apart from DiscoveryDeviceNetbiosData.Name; nothing in this file copies a value
        /// between the two.
        /// </summary>
        public string NetBIOSComputerName {
            get {
                return this._NetBIOSComputerName;
            }
            set {
                this._NetBIOSComputerName = value;
            }
        }
        
        public string NetBIOSDomainName {
            get {
                return this._NetBIOSDomainName;
            }
            set {
                this._NetBIOSDomainName = value;
            }
        }
        
        public string NativeOS {
            get {
                return this._NativeOS;
            }
            set {
                this._NativeOS = value;
            }
        }
        
        /// <summary>
        /// Passed through as given; no conversion or validation of the time is made here.
        /// </summary>
        public System.Nullable<global::System.DateTime> SystemTime {
            get {
                return this._SystemTime;
            }
            set {
                this._SystemTime = value;
            }
        }
    }
    /// <summary>
    /// Holds Snmp results for one device together with two child lists, network adapters and Oid
    /// values.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceSnmpData {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _SysName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _SysDescr;
        
        /// <summary>
        /// Null after the parameterless constructor; only CreateDiscoveryDeviceSnmpData or a setter
        /// call gives it a list.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<DiscoveryDeviceSnmpNetworkAdapter> _NetworkAdapters;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<DiscoveryDeviceSnmpOid> _Oids;    

        public DiscoveryDeviceSnmpData() {
        }
        
        /// <summary>
        /// Allocates both child lists empty so callers can Add at once. After new
        /// DiscoveryDeviceSnmpData() instead, both are null and NetworkAdapters.Add throws
        /// NullReferenceException.
        /// </summary>
        public static DiscoveryDeviceSnmpData CreateDiscoveryDeviceSnmpData(global::System.Guid deviceGuid) {
            DiscoveryDeviceSnmpData discoveryDeviceSnmpData = new DiscoveryDeviceSnmpData();
            discoveryDeviceSnmpData.DeviceGuid = deviceGuid;
            discoveryDeviceSnmpData.NetworkAdapters = new System.Collections.Generic.List<DiscoveryDeviceSnmpNetworkAdapter>();
            discoveryDeviceSnmpData.Oids = new System.Collections.Generic.List<DiscoveryDeviceSnmpOid>();
            return discoveryDeviceSnmpData;
        }
        
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        public string SysName {
            get {
                return this._SysName;
            }
            set {
                this._SysName = value;
            }
        }
        
        public string SysDescr {
            get {
                return this._SysDescr;
            }
            set {
                this._SysDescr = value;
            }
        }
        
        /// <summary>
        /// The getter hands out the stored List itself, so items added through it change this
        /// record. The setter replaces the reference and accepts null.
        /// </summary>
        public System.Collections.Generic.List<DiscoveryDeviceSnmpNetworkAdapter> NetworkAdapters {
            get {
                return this._NetworkAdapters;
            }
            set {
                this._NetworkAdapters = value;
            }
        }
        
        /// <summary>
        /// Same behaviour as NetworkAdapters: the shared List instance is returned, and assigning
        /// replaces it, null included.
        /// </summary>
        public System.Collections.Generic.List<DiscoveryDeviceSnmpOid> Oids {
            get {
                return this._Oids;
            }
            set {
                this._Oids = value;
            }
        }
    }
    /// <summary>
    /// One MAC address reported through Snmp. It carries its own DeviceGuid, and adding it to a
    /// parent's NetworkAdapters does not set that value, so the caller keeps the two Guids matched.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceSnmpNetworkAdapter {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _MacAddress;    

        public DiscoveryDeviceSnmpNetworkAdapter() {
        }
        
        /// <summary>
        /// Both values are required. Passing the parent's DeviceGuid here is what keeps this
        /// child's Guid equal to the parent's.
        /// </summary>
        public static DiscoveryDeviceSnmpNetworkAdapter CreateDiscoveryDeviceSnmpNetworkAdapter(global::System.Guid deviceGuid, string macAddress) {
            DiscoveryDeviceSnmpNetworkAdapter discoveryDeviceSnmpNetworkAdapter = new DiscoveryDeviceSnmpNetworkAdapter();
            discoveryDeviceSnmpNetworkAdapter.DeviceGuid = deviceGuid;
            discoveryDeviceSnmpNetworkAdapter.MacAddress = macAddress;
            return discoveryDeviceSnmpNetworkAdapter;
        }

        /// <summary>
        /// Marked ParentTablePkMember and PkMember, the same attribute pair as DeviceGuid in
        /// DiscoveryDeviceSshNetworkAdapter.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.ParentTablePkMember()]
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// The second PkMember property. The text is not normalised, so "AA-BB-CC" and "aa:bb:cc"
        /// are stored as different values.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public string MacAddress {
            get {
                return this._MacAddress;
            }
            set {
                this._MacAddress = value;
            }
        }
    }
    /// <summary>
    /// One Oid and its value for a device. Oid is marked PkMember alongside DeviceGuid; Value is
    /// not.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceSnmpOid {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Oid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Value;    

        public DiscoveryDeviceSnmpOid() {
        }
        
        /// <summary>
        /// Takes the Guid, the Oid string and its value; all three are stored as given, nulls
        /// included.
        /// </summary>
        public static DiscoveryDeviceSnmpOid CreateDiscoveryDeviceSnmpOid(global::System.Guid deviceGuid, string oid, string value) {
            DiscoveryDeviceSnmpOid discoveryDeviceSnmpOid = new DiscoveryDeviceSnmpOid();
            discoveryDeviceSnmpOid.DeviceGuid = deviceGuid;
            discoveryDeviceSnmpOid.Oid = oid;
            discoveryDeviceSnmpOid.Value = value;
            return discoveryDeviceSnmpOid;
        }
        
        /// <summary>
        /// Like the adapter types, it repeats the parent's Guid and is set only through the factory
        /// or setter.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.ParentTablePkMember()]
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// Stored as a string with no format check, so any text is accepted as an Oid.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public string Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
            }
        }
        
        /// <summary>
        /// The value is kept as a string whatever its Snmp type; no parsing happens here.
        /// </summary>
        public string Value {
            get {
                return this._Value;
            }
            set {
                this._Value = value;
            }
        }
    }
    /// <summary>
    /// Holds Ssh results for one device with a single child list of network adapters; it has no Oid
    /// list, unlike DiscoveryDeviceSnmpData.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceSshData {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _MachineName;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _OSString;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Model;
        
        /// <summary>
        /// Nullable, so null stands for a boot time that was never set.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<global::System.DateTime> _LastBootTime;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<DiscoveryDeviceSshNetworkAdapter> _NetworkAdapters;    

        public DiscoveryDeviceSshData() {
        }
        
        /// <summary>
        /// Allocates NetworkAdapters empty. With the parameterless constructor the list stays null
        /// until assigned.
        /// </summary>
        public static DiscoveryDeviceSshData CreateDiscoveryDeviceSshData(global::System.Guid deviceGuid) {
            DiscoveryDeviceSshData discoveryDeviceSshData = new DiscoveryDeviceSshData();
            discoveryDeviceSshData.DeviceGuid = deviceGuid;
            discoveryDeviceSshData.NetworkAdapters = new System.Collections.Generic.List<DiscoveryDeviceSshNetworkAdapter>();
            return discoveryDeviceSshData;
        }
        
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        public string MachineName {
            get {
                return this._MachineName;
            }
            set {
                this._MachineName = value;
            }
        }
        
        /// <summary>
        /// Stored as a single string; it is not split into name and version here.
        /// </summary>
        public string OSString {
            get {
                return this._OSString;
            }
            set {
                this._OSString = value;
            }
        }
        
        public string Model {
            get {
                return this._Model;
            }
            set {
                this._Model = value;
            }
        }
        
        public System.Nullable<global::System.DateTime> LastBootTime {
            get {
                return this._LastBootTime;
            }
            set {
                this._LastBootTime = value;
            }
        }
        
        /// <summary>
        /// Returns the stored List instance, so callers add to it directly; the setter replaces the
        /// reference and accepts null.
        /// </summary>
        public System.Collections.Generic.List<DiscoveryDeviceSshNetworkAdapter> NetworkAdapters {
            get {
                return this._NetworkAdapters;
            }
            set {
                this._NetworkAdapters = value;
            }
        }
    }
    /// <summary>
    /// Same shape as DiscoveryDeviceSnmpNetworkAdapter but a distinct type, so Ssh and Snmp adapter
    /// lists cannot hold each other's items.
    /// </summary>
    [global::LANRITOR.Common.DbMetadata.AllowsSelectStar()]
    public class DiscoveryDeviceSshNetworkAdapter {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _DeviceGuid;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _MacAddress;    

        public DiscoveryDeviceSshNetworkAdapter() {
        }
        
        /// <summary>
        /// As with the Snmp adapter, passing the parent's DeviceGuid here keeps the child matched
        /// to its DiscoveryDeviceSshData.
        /// </summary>
        public static DiscoveryDeviceSshNetworkAdapter CreateDiscoveryDeviceSshNetworkAdapter(global::System.Guid deviceGuid, string macAddress) {
            DiscoveryDeviceSshNetworkAdapter discoveryDeviceSshNetworkAdapter = new DiscoveryDeviceSshNetworkAdapter();
            discoveryDeviceSshNetworkAdapter.DeviceGuid = deviceGuid;
            discoveryDeviceSshNetworkAdapter.MacAddress = macAddress;
            return discoveryDeviceSshNetworkAdapter;
        }
        
        /// <summary>
        /// Marked ParentTablePkMember and PkMember; its value is not set from the parent record
        /// automatically.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.ParentTablePkMember()]
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public global::System.Guid DeviceGuid {
            get {
                return this._DeviceGuid;
            }
            set {
                this._DeviceGuid = value;
            }
        }
        
        /// <summary>
        /// Marked PkMember; stored exactly as passed, with no change of case or separators.
        /// </summary>
        [global::LANRITOR.Common.DbMetadata.PkMember()]
        public string MacAddress {
            get {
                return this._MacAddress;
            }
            set {
                this._MacAddress = value;
            }
        }
    }
}
