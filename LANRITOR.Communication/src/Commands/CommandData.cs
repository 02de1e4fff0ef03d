/*
 * Defines the serializable payload classes that carry data between components, most of them
 * deriving from the empty CommandData base and wrapping a DataTable, DataSet, list or a few scalar
 * fields. A few FastCommand and FastCommandResult types mark their members with DataMember for
 * data-contract serialization. UpdateBitLockerSettingsCommandData builds its own table schema and
 * converts in both directions between its rows and BitLockerSettings contract objects, so those
 * two Convert methods and the column list must stay in step. BandwidthDataBulkCopy reads a
 * BandwidthDataCommandData one point at a time. A consumer calls Read to move to the next point,
 * then GetOrdinal and GetValue to pull the columns of that point. Most payloads store whatever
 * reference they are given, so the sender and the payload share the same table, set or list.
 */
using System;
using System.Collections.Generic;
using System.Data;

using LANRITOR.Common;
using LANRITOR.Common.VelrarenServices.Enums;

namespace LANRITOR.Communication.Commands
{
    #region Patch Management Bulletins and Compliance ASM and IBU

    /// <summary>
    /// Stores the two tables exactly as passed, with no schema or null check, so the receiver sees
    /// whatever columns the caller built. Either table may be null.
    /// </summary>
    [System.Serializable]
    public class ASMBulletinDeviceStatusCommandData : CommandData
    {
        public ASMBulletinDeviceStatusCommandData(DataTable patchStatusData, DataTable deviceLastReportedStatusTimeData)
        {
            PatchStatusData = patchStatusData;
            DeviceLastReportedStatusTimeData = deviceLastReportedStatusTimeData;
        }

        public DataTable PatchStatusData { get; set; }
        public DataTable DeviceLastReportedStatusTimeData { get; set; }
    }

    #region BitLocker

    /// <summary>
    /// Owns its BitLockerSettings table. The schema is fixed in the constructor, and rows move to
    /// and from the contract type through the two Convert overloads.
    /// </summary>
    [Serializable]
    public class UpdateBitLockerSettingsCommandData : CommandData
    {
        public DataTable BitLockerSettings { get; set; }

        /// <summary>
        /// Each column name added here is also a string key in both Convert overloads. If a column
        /// is renamed here and not there, the DataRow indexer throws ArgumentException at
        /// conversion time. The new table starts with no rows.
        /// </summary>
        public UpdateBitLockerSettingsCommandData() : base()
        {
            // Create the Data table
            this.BitLockerSettings = new DataTable("BitLockerSettings");
            this.BitLockerSettings.Columns.Add("DeviceGuid", typeof(Guid));
            this.BitLockerSettings.Columns.Add("RecoveryKey", typeof(string));
            this.BitLockerSettings.Columns.Add("IsEnabled", typeof(bool));
            this.BitLockerSettings.Columns.Add("EncryptUsedOnly", typeof(bool));
            this.BitLockerSettings.Columns.Add("GenerateKey", typeof(bool));
            this.BitLockerSettings.Columns.Add("DriveLetter", typeof(string));
            this.BitLockerSettings.Columns.Add("SiteName", typeof(string));
            this.BitLockerSettings.Columns.Add("DeviceName", typeof(string));
            this.BitLockerSettings.Columns.Add("Modified", typeof(DateTime));
            // Neither Convert overload reads or writes IVector. A row created by NewRow holds
            // DBNull in this column until a caller sets it directly.
            this.BitLockerSettings.Columns.Add("IVector", typeof(string));
            this.BitLockerSettings.Columns.Add("NeedsUpdate", typeof(bool));
        }

        /// <summary>
        /// NewRow gives a row shaped by this table's schema but does not add it to Rows. The caller
        /// must still call BitLockerSettings.Rows.Add(row) for it to become part of the table.
        /// Values are assigned by column name, so each settings property has to be convertible to
        /// the column type declared in the constructor.
        /// </summary>
        public DataRow Convert(IXTADOR.Common.DataContracts.BitLockerSettings settings)
        {
            DataRow row = this.BitLockerSettings.NewRow();
            row["DeviceGuid"] = settings.DeviceGuid;
            row["RecoveryKey"] = settings.RecoveryKey;
            row["IsEnabled"] = settings.IsEnabled;
            row["EncryptUsedOnly"] = settings.EncryptUsedOnly;
            row["GenerateKey"] = settings.GenerateKey;
            row["DriveLetter"] = settings.DriveLetter;
            row["SiteName"] = settings.SiteName;
            row["DeviceName"] = settings.DeviceName;
            row["Modified"] = settings.Modified;
            row["NeedsUpdate"] = settings.NeedsUpdate;

            return row;
        }

        /// <summary>
        /// Builds a contract object from one row. The Guid is rebuilt from the cell's string form,
        /// so the cell may hold either a Guid or a parseable string. The bool and DateTime casts
        /// throw InvalidCastException if the cell holds DBNull. The string columns use ToString, so
        /// a DBNull there comes back as an empty string rather than null.
        /// </summary>
        public IXTADOR.Common.DataContracts.BitLockerSettings Convert(DataRow row)
        {
            return new IXTADOR.Common.DataContracts.BitLockerSettings
            {
                DeviceGuid = new Guid(row["DeviceGuid"].ToString()),
                RecoveryKey = row["RecoveryKey"].ToString(),
                IsEnabled = (bool)row["IsEnabled"],
                EncryptUsedOnly = (bool)row["EncryptUsedOnly"],
                GenerateKey = (bool)row["GenerateKey"],
                DriveLetter = row["DriveLetter"].ToString(),
                SiteName = row["SiteName"].ToString(),
                DeviceName = row["DeviceName"].ToString(),
                Modified = (DateTime)row["Modified"],
                NeedsUpdate = (bool)row["NeedsUpdate"],
            };
        }
    }

    #endregion BitLocker

    /// <summary>
    /// The constructor does not create AlertRules, so it is null until a caller assigns a DataSet.
    /// </summary>
    [Serializable]
    public class AutomatedTaskUpdateAlertRulesCommandData : CommandData
    {
        public AutomatedTaskUpdateAlertRulesCommandData() : base()
        {
        }

        public DataSet AlertRules { get; set; }
    }
    #region Automated task agent bulletin and availability
    /// <summary>
    /// The constructor creates an empty five-column table for callers to fill. Columns.Add leaves
    /// AllowDBNull at its default of true, so the non-null rule in the comment below is kept only
    /// by whoever adds the rows.
    /// </summary>
    [Serializable]
    public class ASMPatchNowCommandData : CommandData
    {
        public ASMPatchNowCommandData() : base()
        {
            // all columns should be NOT NULL
            ASMPatchNows = new DataTable("ASMPatchNows");
            ASMPatchNows.Columns.Add("DeviceGuid", typeof(Guid));
            ASMPatchNows.Columns.Add("BulletinID", typeof(string));
            ASMPatchNows.Columns.Add("OSType", typeof(int));  
            ASMPatchNows.Columns.Add("Status", typeof(int));        // ASM_Status_Code
            ASMPatchNows.Columns.Add("ReasonCode", typeof(int));
        }

        public DataTable ASMPatchNows { get; set; }
    }
    #endregion Automated task agent bulletin and availability


    /// <summary>
    /// Wraps a single caller-supplied table by reference, with no schema of its own.
    /// </summary>
    [Serializable]
    public class IBUDeploymentStatusCommandData : CommandData
    {
        public IBUDeploymentStatusCommandData(DataTable srcData)
        {
            Data = srcData;
        }

        public DataTable Data { get; set; }
    }
    /// <summary>
    /// Has the same shape as IBUDeploymentStatusCommandData, member for member. Only the type
    /// differs, so code that dispatches on the runtime type treats the two as separate payloads.
    /// </summary>
    [Serializable]
    public class IBUDeploymentStatusCommandDataEx : CommandData
    {
        public IBUDeploymentStatusCommandDataEx(DataTable srcData)
        {
            Data = srcData;
        }

        public DataTable Data { get; set; }
    }
    /// <summary>
    /// Another single-table wrapper. The table is stored as given and may be null.
    /// </summary>
    [Serializable]
    public class ASMDeviceStatusCommandData : CommandData
    {
        public ASMDeviceStatusCommandData(DataTable srcData)
        {
            Data = srcData;
        }
        public DataTable Data { get; set; }
    }
    #endregion Patch Management Bulletins and Compliance ASM and IBU

    /// <summary>
    /// Under data-contract serialization, only the two DataMember properties of this class are
    /// written, along with whatever the FastCommand base contributes. The constructor passes the
    /// owner guid and the literal true to the base.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class VelrarenServicesActionCommand : FastCommand
    {
        [System.Runtime.Serialization.DataMember]
        public List<Guid> DeviceGuids { get; set; }

        [System.Runtime.Serialization.DataMember]
        public VelrarenServicesFastCommandAction Action { get; set; }

        /// <summary>
        /// Stores the caller's list reference, not a copy. Devices added to or removed from that
        /// list after construction are also seen by this command.
        /// </summary>
        public VelrarenServicesActionCommand(Guid omGuid, List<Guid> deviceGuids, VelrarenServicesFastCommandAction action) : base(omGuid, true)
        {
            this.DeviceGuids = deviceGuids;
            this.Action = action;
        }

        /// <summary>
        /// Wraps one device in a one-element list and chains to the list constructor, so both
        /// overloads end in the same base call and the same property assignments.
        /// </summary>
        public VelrarenServicesActionCommand(Guid omGuid, Guid deviceGuid, VelrarenServicesFastCommandAction action) : this(omGuid, new List<Guid>() { deviceGuid }, action) { }

    }

    /// <summary>
    /// The only member this class adds to FastCommandResult is the action result. It starts at the
    /// enum's default value until it is set.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class VelrarenServicesActionCommandResult : FastCommandResult
    {

        [System.Runtime.Serialization.DataMember]
        public VelrarenServicesFastCommandActionResult ActionResult { get; set; }

    }

    /// <summary>
    /// Targets exactly one device and one service. The Enabled flag gives the wanted state, and the
    /// base again receives the owner guid with true.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class VelrarenServicesStateCommand : FastCommand
    {
        [System.Runtime.Serialization.DataMember]
        public Guid DeviceGuid { get; set; }

        [System.Runtime.Serialization.DataMember]
        public LANRITOR.Common.VelrarenServices.Enums.ServiceID ServiceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Enabled { get; set; }

        public VelrarenServicesStateCommand(Guid omGuid, Guid deviceGuid, LANRITOR.Common.VelrarenServices.Enums.ServiceID serviceId, bool enabled) : base(omGuid, true)
        {
            this.DeviceGuid = deviceGuid;
            this.ServiceId = serviceId;
            this.Enabled = enabled;
        }
    }

    /// <summary>
    /// Only the two DataMember properties take part in data-contract serialization. The base
    /// receives false here, unlike the Velraren commands.
    /// </summary>
    [Serializable]
    public class CloudSerivceCommand : FastCommand
    {

        [System.Runtime.Serialization.DataMember]
        public string CloudXml { get; set; }
        [System.Runtime.Serialization.DataMember]
        public System.Collections.Generic.Dictionary<string, object> WorkflowInputs { get; set; }

        /// <summary>
        /// Sets nothing of its own. CloudXml and WorkflowInputs stay null until the caller assigns
        /// them.
        /// </summary>
        public CloudSerivceCommand(Guid omGuid) : base(omGuid, false)
        {
        }
    }

    /// <summary>
    /// The data point has only a getter. Callers fill in the instance created by the constructor
    /// through its own members rather than replacing it.
    /// </summary>
    [Serializable]
    public class CloudServiceCommandResult : FastCommandResult
    {

        /// <summary>
        /// The null initializer is overwritten in the constructor, so a constructed result never
        /// exposes null here.
        /// </summary>
        private Common.WebsiteMonitoringDataPointBase websiteMonitoringDataPoint = null;

        [System.Runtime.Serialization.DataMember]
        public Common.WebsiteMonitoringDataPointBase WebsiteMonitoringDataPoint
        {
            get { return websiteMonitoringDataPoint; }
        }
        public CloudServiceCommandResult()
            : base()
        {
            this.websiteMonitoringDataPoint = new Common.WebsiteMonitoringDataPointBase();
        }
    }

    /// <summary>
    /// Empty base for every payload in this file. SerializableAttribute is not inherited, which is
    /// why each derived class repeats [Serializable] itself. A new subclass without it cannot be
    /// binary-serialized.
    /// </summary>
    [Serializable]
    public class CommandData
    {
        public CommandData()
        {
        }
    }

    /// <summary>
    /// The list is created in the constructor, so callers can add entries straight away. The setter
    /// still accepts null, which replaces that list.
    /// </summary>
    [Serializable]
    public class LogErrorsCommandData : CommandData
    {
        private List<MWLogEntry> logEntries;

        public List<MWLogEntry> LogEntries
        {
            get
            {
                return logEntries;
            }
            set
            {
                logEntries = value;
            }
        }

        public LogErrorsCommandData()
            : base()
        {
            logEntries = new List<MWLogEntry>();
        }
    }

    /// <summary>
    /// Message is null until set. The class adds no other data.
    /// </summary>
    [Serializable]
    public class ShowMessageCommandData : CommandData
    {
        private string message;

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public ShowMessageCommandData()
        { }
    }

    /// <summary>
    /// Wraps a DataSet given at construction. The setter lets a caller swap it later, and null is
    /// accepted either way.
    /// </summary>
    [Serializable]
    public class PatchManagedDeviceCommandData : CommandData
    {
        private DataSet dataSet;

        public DataSet DataSet
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        public PatchManagedDeviceCommandData(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }

    }

    /// <summary>
    /// Same DataSet wrapper shape as PatchManagedDeviceCommandData. Only the type tells the two
    /// apart.
    /// </summary>
    [Serializable]
    public class PatchDeviceLinksCommandData : CommandData
    {
        private DataSet dataSet;

        public DataSet DataSet
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        public PatchDeviceLinksCommandData(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }
    }

    /// <summary>
    /// The constructor sets only the checksum. Count stays 0 and the three DateTime fields stay at
    /// DateTime.MinValue until the caller assigns them through the properties.
    /// </summary>
    [Serializable]
    public class PatchDeviceLinksChecksumData : CommandData
    {

        private int checksum;
        private int count;

        private DateTime minTimeLastUpdate;
        private DateTime midalinTimeLastUpdate;
        private DateTime maxTimeLastUpdate;

        public int Checksum
        {
            get { return checksum; }
            set { checksum = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public DateTime MinTimeLastUpdate
        {
            get { return minTimeLastUpdate; }
            set { minTimeLastUpdate = value; }
        }

        public DateTime MidalinTimeLastUpdate
        {
            get { return midalinTimeLastUpdate; }
            set { midalinTimeLastUpdate = value; }
        }

        public DateTime MaxTimeLastUpdate
        {
            get { return maxTimeLastUpdate; }
            set { maxTimeLastUpdate = value; }
        }

        public PatchDeviceLinksChecksumData(int checksum)
        {
            this.checksum = checksum;
        }
    }

    /// <summary>
    /// Keeps the caller's byte array by reference, with no length or null check. Later writes into
    /// that array change the checksum this object carries.
    /// </summary>
    [Serializable]
    public class PatchDeviceLinksChecksumDataMD5Hash : CommandData
    {

        private byte[] checksum;

        public byte[] Checksum
        {
            get { return checksum; }
            set { checksum = value; }
        }

        public PatchDeviceLinksChecksumDataMD5Hash(byte[] checksum)
        {
            this.checksum = checksum;
        }
    }

    /// <summary>
    /// Carries no fields. Sending an instance is the whole message, identified by its type alone.
    /// </summary>
    [Serializable]
    public class PatchDeviceLinksDeleteCommandData : CommandData
    {
        public PatchDeviceLinksDeleteCommandData()
        {
        }
    }

    /// <summary>
    /// A DataSet wrapper of the same form as the other patch payloads, stored by reference.
    /// </summary>
    [Serializable]
    public class PatchDeviceEventsCommandData : CommandData
    {
        private DataSet dataSet;

        public DataSet DataSet
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        public PatchDeviceEventsCommandData(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }
    }

    /// <summary>
    /// A DataSet wrapper. The constructor and setter both store the given reference unchanged.
    /// </summary>
    [Serializable]
    public class PatchCacheStatusCommandData : CommandData
    {
        private DataSet dataSet;

        public DataSet DataSet
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        public PatchCacheStatusCommandData(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }
    }

    /// <summary>
    /// A DataSet wrapper. Nothing here checks or shapes the tables inside the set.
    /// </summary>
    [Serializable]
    public class UpdateServicesStatusCommandData : CommandData
    {
        private DataSet dataSet;

        public DataSet DataSet
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        public UpdateServicesStatusCommandData(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }
    }

    /// <summary>
    /// The event list starts empty rather than null, so callers can add to it directly after
    /// construction.
    /// </summary>
    [Serializable]
    public class SdkEventCommandData : CommandData
    {
        public List<SdkEventDTO> SdkEvents { get; set; }

        public SdkEventCommandData()
        {
            this.SdkEvents = new List<SdkEventDTO>();
        }
    }

    /// <summary>
    /// Creates an empty configuration list up front. The public setter can still replace it with
    /// null.
    /// </summary>
    [Serializable]
    public class SdkConfigurationCommandData : CommandData
    {
        public SdkConfigurationCommandData()
        {
            this.SdkConfigurationDtos = new List<SdkConfigurationDto>();
        }

        public List<SdkConfigurationDto> SdkConfigurationDtos { get; set; }
    }

    /// <summary>
    /// A plain data holder that does not derive from CommandData. It travels inside
    /// SdkConfigurationCommandData's list.
    /// </summary>
    [Serializable]
    public class SdkConfigurationDto
    {
        /// <summary>
        /// Field size should be big enough to accommodate longest possible value of OwnerTypeEnum enum value
        /// </summary>
        public string OwnerType { get; set; }

        public Guid OwnerGuid { get; set; }

        /// <summary>
        /// Field size should be big enough to accommodate longest possible value of string constants defined in SDK.Workflow.Common.Globals class
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Field size should be big enough to accommodate longest possible value of string constants defined in SDK.Workflow.Common.Globals class
        /// </summary>
        public string ParameterKey { get; set; }

        /// <summary>
        /// The value is carried as a string. DataType is a separate string, and nothing in this
        /// class converts between the two or checks that they agree.
        /// </summary>
        public string ParmeterValue { get; set; }

        /// <summary>
        /// Field size should be big enough to accommodate longest possible value of DotNetDataType enum value
        /// </summary>
        public string DataType { get; set; }

        public bool IsRequired { get; set; }

        public bool IsVisible { get; set; }

        public Guid PluginGuid { get; set; }

        public DateTime DateModified { get; set; }
    }

    /// <summary>
    /// The flag field is protected, so subclasses can set it without going through the property. It
    /// starts false.
    /// </summary>
    [Serializable]
    public class UpdateTimeZoneCommandData : CommandData
    {
        private string timeZone;
        protected bool macWindowsTimeZone = false;

        public string TimeZone
        {
            get
            {
                return timeZone;
            }
            set
            {
                timeZone = value;
            }
        }

        public bool MacWindowsTimeZone
        {
            get
            {
                return this.macWindowsTimeZone;
            }
            set
            {
                this.macWindowsTimeZone = value;
            }
        }

        public UpdateTimeZoneCommandData()
            : base()
        {
        }
    }


    /// <summary>
    /// No constructor defaults are set. EnableProxy starts false, the strings start null, and
    /// AuthenticationType starts at 0, which is AuthenticationSchemes.None.
    /// </summary>
    [Serializable]
    public class OMProxySettingsCommandData : CommandData
    {
        public bool EnableProxy { get; set; }

        public string ServerAddress { get; set; }

        public System.Net.AuthenticationSchemes AuthenticationType { get; set; }

        public string UserName { get; set; }

        public OMProxySettingsCommandData()
            : base()
        {
        }
    }

    /// <summary>
    /// Carries only the target device guid, set through the property after construction.
    /// </summary>
    [Serializable]
    public class DeleteAllOSXManagedElementsByDeviceCommandData : CommandData
    {
        private Guid deviceGuid;

        public Guid DeviceGuid
        {
            get
            {
                return deviceGuid;
            }
            set
            {
                deviceGuid = value;
            }
        }

        public DeleteAllOSXManagedElementsByDeviceCommandData()
            : base()
        {
        }
    }

    /// <summary>
    /// This data type is sent to the Agent and it contains all the Subnets that are configured on OM. This is used by HAL (App Monitor)  
    /// </summary>
    [Serializable]
    public class UpdateSubnetsCommandData : CommandData
    {
        /// <summary>
        /// Creates an empty subnet list so the payload never starts with a null collection.
        /// </summary>
        public UpdateSubnetsCommandData()
            : base()
        {
            this.Subnets = new List<Subnet>();
        }
        /// <summary>
        /// A collection of Subnet objects containing the network the device belongs in
        /// </summary>
        public List<Subnet> Subnets { get; set; }
    }

    /// <summary>
    /// Both values are plain strings. Nothing here parses or checks the dotted format described
    /// below.
    /// </summary>
    [Serializable]
    public class Subnet
    {
        /// <summary>
        /// A dotted format IP address that holds the subnet mask
        /// </summary>
        public string Mask { get; set; }
        /// <summary>
        /// A dotted format IP address that holds the IP address that the subnet references
        /// </summary>
        public string IPAddress { get; set; }
    }

    /// <summary>
    /// The asset list is created empty in the constructor. Callers add assets to it or replace it
    /// through the setter.
    /// </summary>
    [Serializable]
    public class ManagedAssetCommandData : CommandData
    {
        private List<LANRITOR.AssetManagement.ManagedAsset> managedAssets;

        public List<LANRITOR.AssetManagement.ManagedAsset> ManagedAssets
        {
            get
            {
                return managedAssets;
            }
            set
            {
                managedAssets = value;
            }
        }

        public ManagedAssetCommandData()
            : base()
        {
            managedAssets = new List<LANRITOR.AssetManagement.ManagedAsset>();
        }
    }

    /// <summary>
    /// This list is what BandwidthDataBulkCopy walks. If it is set to null, the reader's first Read
    /// throws NullReferenceException.
    /// </summary>
    [Serializable]
    public class BandwidthDataCommandData : CommandData
    {
        private List<BandwidthDataPoint> bandwidthDataPoints;

        public List<BandwidthDataPoint> BandwidthDataPoints
        {
            get
            {
                return bandwidthDataPoints;
            }
            set
            {
                bandwidthDataPoints = value;
            }
        }

        public BandwidthDataCommandData()
            : base()
        {
            bandwidthDataPoints = new List<BandwidthDataPoint>();
        }
    }

    /// <summary>
    /// Pairs one alert record with an integer device id. The constructor fills the alert with
    /// defaults, so the property is not null after construction.
    /// </summary>
    [Serializable]
    public class SCEDataCommandData : CommandData
    {
        /// <summary>
        /// Nested Class to encapsulate relevant alert data. Refer OpsMgr for all properties.
        /// </summary>
        [Serializable]
        public class SCEAlertData
        {
            private Guid m_alertGuid;
            private bool m_selfHealed;
            private short m_severityID;
            private string m_Name;
            private string m_description;
            private string m_source;
            private DateTime m_TimeRaised;
            private short m_CategoryID;
            private string m_MonitoringObjectDisplayName;
            private string m_MonitoringObjectPath;
            private string m_PrincipalName;
            private short m_PriorityID;
            private string m_SiteName;
            private string m_ManagementGroupName;

            public Guid AlertGuid
            {
                get
                {
                    return m_alertGuid;
                }
                set
                {
                    m_alertGuid = value;
                }
            }

            public bool SelfHealed
            {
                get
                {
                    return m_selfHealed;
                }
                set
                {
                    m_selfHealed = value;
                }
            }

            public short SeverityID
            {
                get
                {
                    return m_severityID;
                }
                set
                {
                    m_severityID = value;
                }
            }
            public string Name
            {
                get
                {
                    return m_Name;
                }

                set
                {
                    m_Name = value;
                }
            }

            public string Description
            {
                get
                {
                    return m_description;
                }
                set
                {
                    m_description = value;
                }
            }

            public string Source
            {
                get
                {
                    return m_source;
                }
                set
                {
                    m_source = value;
                }
            }

            public DateTime TimeRaised
            {
                get
                {
                    return m_TimeRaised;
                }
                set
                {
                    m_TimeRaised = value;
                }
            }

            public short CategoryID
            {
                get
                {
                    return m_CategoryID;
                }
                set
                {
                    m_CategoryID = value;
                }
            }

            public string MonitoringObjectDisplayName
            {
                get
                {
                    return m_MonitoringObjectDisplayName;
                }
                set
                {
                    m_MonitoringObjectDisplayName = value;
                }
            }

            public string MonitoringObjectPath
            {
                get
                {
                    return m_MonitoringObjectPath;
                }
                set
                {
                    m_MonitoringObjectPath = value;
                }
            }

            public string PrincipalName
            {
                get
                {
                    return m_PrincipalName;
                }
                set
                {
                    m_PrincipalName = value;
                }
            }

            public short PriorityID
            {
                get
                {
                    return m_PriorityID;
                }
                set
                {
                    m_PriorityID = value;
                }
            }

            public string SiteName
            {
                get
                {
                    return m_SiteName;
                }
                set
                {
                    m_SiteName = value;
                }
            }

            public string ManagementGroupName
            {
                get
                {
                    return m_ManagementGroupName;
                }
                set
                {
                    m_ManagementGroupName = value;
                }
            }

            /// <summary>
            /// Construct an SCEAlertData object with default values.
            /// </summary>
            public SCEAlertData()
            {
                m_alertGuid = new Guid();
                m_severityID = 0;
                // Every string field starts as an empty string rather than null, so consumers of a
                // freshly constructed object can use them without a null check. TimeRaised starts
                // at DateTime.MinValue and the short ids start at 0.
                m_description = string.Empty;
                m_source = string.Empty;
                m_Name = string.Empty;
                m_CategoryID = 0;
                m_TimeRaised = DateTime.MinValue;
                m_MonitoringObjectDisplayName = string.Empty;
                m_MonitoringObjectPath = string.Empty;
                m_PrincipalName = string.Empty;
                m_PriorityID = 0;
                m_SiteName = string.Empty;
                m_ManagementGroupName = string.Empty;
                m_selfHealed = false;
            }

            /// <summary>
            /// Construct and SCEAlertData object initialized with optional values. This is intended for unit testing.
            /// </summary>
            /// <param name="guid"></param>
            /// <param name="severityID"></param>
            /// <param name="description"></param>
            /// <param name="source"></param>
            /// <param name="name"></param>
            /// <param name="categoryID"></param>
            /// <param name="timeRaised"></param>
            /// <param name="monitoringObjectDisplayName"></param>
            /// <param name="monitoringObjectPath"></param>
            /// <param name="principalName"></param>
            /// <param name="priorityID"></param>
            /// <param name="siteName"></param>
            /// <param name="managementGroupName"></param>
            public SCEAlertData(Guid guid, short severityID, string description, string source, string name,
                short categoryID, DateTime timeRaised, string monitoringObjectDisplayName, string monitoringObjectPath,
                string principalName, short priorityID, string siteName, string managementGroupName, bool selfHealed)
            {
                // Copies each argument unchanged. A null string passed here stays null, unlike the
                // default constructor, which puts empty strings in those fields.
                m_alertGuid = guid;
                m_severityID = severityID;
                m_description = description;
                m_source = source;
                m_Name = name;
                m_CategoryID = categoryID;
                m_TimeRaised = timeRaised;
                m_MonitoringObjectDisplayName = monitoringObjectDisplayName;
                m_MonitoringObjectPath = monitoringObjectPath;
                m_PrincipalName = principalName;
                m_PriorityID = priorityID;
                m_SiteName = siteName;
                m_ManagementGroupName = managementGroupName;
                m_selfHealed = selfHealed;
            }
        }

        /// <summary>
        /// These two fields have no access modifier, so they are private and reachable only through
        /// the two properties below.
        /// </summary>
        SCEAlertData m_sceAlertInfo;
        int m_deviceID;

        /// <summary>
        /// SCEData to be passed to the agent. The myservice host will have to create an SCEData Object, populate it,
        /// and assign it here. 
        /// </summary>
        public SCEAlertData SCEAlertInfo
        {
            get
            {
                return m_sceAlertInfo;
            }
            set
            {
                m_sceAlertInfo = value;
            }
        }

        /// <summary>
        /// The DeviceID on which this OpsAlert occurred. 
        /// </summary>
        public int DeviceID
        {
            get
            {
                return m_deviceID;
            }
            set
            {
                m_deviceID = value;
            }
        }

        public SCEDataCommandData()
        {
            // DeviceID is left at 0, and the alert starts as a default-valued SCEAlertData rather
            // than null.
            m_sceAlertInfo = new SCEAlertData();
        }
    }


    /// <summary>
    /// The BandwidthDataBulkCopy class provides a mechanism for efficiently copying bandwidth data to a database.
    /// An instance of BBandwidthDataCommandData is loaded with a set of data from a MW Agent
    /// and then the instance of that object is passed to the BandwidthDataBulkCopy constructor.           
    /// A SqlCommand can then execute an "INSERT INTO" SQL command using the BandwidthDataBulkCopy 
    /// as the bulk copy read source.  
    /// </summary>
    public class BandwidthDataBulkCopy : LANRITOR.DataAccess.Sql.SqlBulkCopyReader
    {
        /// <summary>
        /// The cursor starts at -1, meaning "before the first point", so the first Read moves it to
        /// index 0.
        /// </summary>
        private int currentRecordIndex;
        private BandwidthDataPoint currentRecord;

        /// <summary>
        /// A public field that the reader consults on every Read. Replacing it or changing its list
        /// while rows are being read changes what the remaining reads return.
        /// </summary>
        public BandwidthDataCommandData BandwidthDataCommandData;

        public BandwidthDataBulkCopy(BandwidthDataCommandData bandwidthDataCommandData)
        {
            this.BandwidthDataCommandData = bandwidthDataCommandData;
            currentRecordIndex = -1;
        }

        /// <summary>
        /// Advances only while another point exists. With 3 points the index goes -1→0, 0→1 and
        /// 1→2, each returning true. At 2 the test 2 &lt; 2 fails and Read returns false. An empty
        /// list gives -1 &lt; -1, which is false, so nothing is read. After false, the last point
        /// stays current.
        /// </summary>
        public override bool Read()
        {
            if (currentRecordIndex < this.BandwidthDataCommandData.BandwidthDataPoints.Count - 1)
            {
                currentRecordIndex++;
                currentRecord = this.BandwidthDataCommandData.BandwidthDataPoints[currentRecordIndex];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a column name to its position in GetValue's switch. The match is case-sensitive and
        /// exact. Any other name, such as "deviceid", gets -1. A new column must be added here, in
        /// GetValue and in FieldCount together.
        /// </summary>
        public override int GetOrdinal(string name)
        {
            int ord = -1;

            switch (name)
            {
                case ("DeviceID"):
                    {
                        ord = 0;
                        break;
                    }
                case ("ManagedAssetGuid"):
                    {
                        ord = 1;
                        break;
                    }
                case ("SampleTimestamp"):
                    {
                        ord = 2;
                        break;
                    }
                case ("CurrentBandwidthIn"):
                    {
                        ord = 3;
                        break;
                    }
                case ("CurrentBandwidthOut"):
                    {
                        ord = 4;
                        break;
                    }
                case ("CurrentInOctets"):
                    {
                        ord = 5;
                        break;
                    }
                case ("CurrentOutOctets"):
                    {
                        ord = 6;
                        break;
                    }
                case ("PreviousInOctets"):
                    {
                        ord = 7;
                        break;
                    }
                case ("PreviousOutOctets"):
                    {
                        ord = 8;
                        break;
                    }
            }

            return ord;
        }

        /// <summary>
        /// Returns the field of the point selected by the last successful Read, boxed as object. An
        /// index outside 0–8 falls through every case and returns null. The point is fetched again
        /// on each call, so changing the list element does not affect the current record once Read
        /// has run.
        /// </summary>
        public override object GetValue(int i)
        {
            object val = null;

            switch (i)
            {
                case (0):
                    {
                        val = currentRecord.DeviceID;
                        break;
                    }
                case (1):
                    {
                        val = currentRecord.ManagedAssetGuid;
                        break;
                    }
                case (2):
                    {
                        val = currentRecord.SampleTimestamp;
                        break;
                    }
                case (3):
                    {
                        val = currentRecord.CurrentBandwidthIn;
                        break;
                    }
                case (4):
                    {
                        val = currentRecord.CurrentBandwidthOut;
                        break;
                    }
                case (5):
                    {
                        val = currentRecord.CurrentInOctets;
                        break;
                    }
                case (6):
                    {
                        val = currentRecord.CurrentOutOctets;
                        break;
                    }
                case (7):
                    {
                        val = currentRecord.PreviousInOctets;
                        break;
                    }
                case (8):
                    {
                        val = currentRecord.PreviousOutOctets;
                        break;
                    }
            }

            return val;
        }

        /// <summary>
        /// Must equal the number of ordinals handled by GetOrdinal and GetValue, which is nine,
        /// indexes 0 to 8.
        /// </summary>
        public override int FieldCount
        {
            get { return 9; }
        }
    }

    /// <summary>
    /// Both values are set only through the constructor or the setters. There is no parameterless
    /// constructor.
    /// </summary>
    [Serializable]
    public class OMScanStatusData : CommandData
    {
        private bool m_isOMScanning;
        private DateTime m_timeStamp;

        public bool IsOMScanning
        {
            get
            {
                return m_isOMScanning;
            }
            set
            {
                m_isOMScanning = value;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return m_timeStamp;
            }
            set
            {
                m_timeStamp = value;
            }
        }
        public OMScanStatusData(bool isOMScanning, DateTime timeStamp)
        {
            m_isOMScanning = isOMScanning;
            m_timeStamp = timeStamp;
        }
    }

    /// <summary>
    /// The requested power operation and its result are carried as free-form strings, with no
    /// parsing in this class.
    /// </summary>
    [Serializable]
    public class AMTSetPowerStatusData : CommandData
    {
        private int deviceID;
        private string powerOperationRequested;
        private string resultOfExecution;
        public int DeviceID
        {
            get
            {
                return deviceID;
            }
            set
            {
                deviceID = value;
            }
        }
        public string PowerOperationRequested
        {
            get
            {
                return powerOperationRequested;
            }
            set
            {
                powerOperationRequested = value;
            }
        }
        public string ResultOfExecution
        {
            get
            {
                return resultOfExecution;
            }
            set
            {
                resultOfExecution = value;
            }
        }

        /// <summary>
        /// Assigns through the properties, not the fields. Logic later added to a setter therefore
        /// also runs during construction.
        /// </summary>
        public AMTSetPowerStatusData(int deviceId, string powerOperationRequested, string resultOfExecution)
        {
            this.DeviceID = deviceId;
            this.PowerOperationRequested = powerOperationRequested;
            this.ResultOfExecution = resultOfExecution;
        }
    }

    /// <summary>
    /// The constructor takes the result before the host name, which is not the order of the
    /// properties, so positional calls must follow the parameter list.
    /// </summary>
    [Serializable]
    public class AMTSetHostNameData : CommandData
    {
        private int deviceID;
        private string requestedHostName;
        private RESULT resultOfExecution;

        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public string RequestedHostName
        {
            get { return requestedHostName; }
            set { requestedHostName = value; }
        }

        public RESULT ResultOfExecution
        {
            get { return resultOfExecution; }
            set { resultOfExecution = value; }
        }

        public AMTSetHostNameData(int deviceid, RESULT resultofexecution, string hostname)
        {
            this.DeviceID = deviceid;
            this.RequestedHostName = hostname;
            this.ResultOfExecution = resultofexecution;
        }
    }

    /// <summary>
    /// As with AMTSetHostNameData, the constructor takes the result second and the flag value last.
    /// </summary>
    [Serializable]
    public class AMTSetSOLIDERFlagsData : CommandData
    {
        private int deviceID;
        private EnableDisableSOLIDER enabledisableSOLIDER;
        private RESULT resultOfExecution;

        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public EnableDisableSOLIDER EnabledisableSOLIDER
        {
            get { return enabledisableSOLIDER; }
            set { enabledisableSOLIDER = value; }
        }

        public RESULT ResultOfExecution
        {
            get { return resultOfExecution; }
            set { resultOfExecution = value; }
        }

        public AMTSetSOLIDERFlagsData(int deviceid, RESULT resultofexecution, EnableDisableSOLIDER enabledisablesolider)
        {
            this.DeviceID = deviceid;
            this.EnabledisableSOLIDER = enabledisablesolider;
            this.ResultOfExecution = resultofexecution;
        }
    }

    /// <summary>
    /// The constructor order is device id, result, account parameters, then the configured flag.
    /// This differs from the field order.
    /// </summary>
    [Serializable]
    public class AMTSetAdminAccountData : CommandData
    {
        private int deviceID;
        private Boolean amtconfigured;
        private AMTAdminAccountParameters amtAdminAccount;
        private RESULT resultOfExecution;

        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public Boolean Amtconfigured
        {
            get { return amtconfigured; }
            set { amtconfigured = value; }
        }

        public AMTAdminAccountParameters AmtAdminAccount
        {
            get { return amtAdminAccount; }
            set { amtAdminAccount = value; }
        }

        public RESULT ResultOfExecution
        {
            get { return resultOfExecution; }
            set { resultOfExecution = value; }
        }

        public AMTSetAdminAccountData(int deviceid, RESULT resultofexecution, AMTAdminAccountParameters amtadminaccount, Boolean amtconfigured)
        {
            this.DeviceID = deviceid;
            this.ResultOfExecution = resultofexecution;
            this.AmtAdminAccount = amtadminaccount;
            this.Amtconfigured = amtconfigured;
        }
    }

    /// <summary>
    /// The constructor parameters follow the property order, and all four values are stored as
    /// given.
    /// </summary>
    [Serializable]
    public class AMTChangeAdminAccountOnTargetDeviceData : CommandData
    {
        private int deviceID;
        private string desiredAdminUserName;
        private string desiredAdminPassword;
        private string resultOfExecution;

        public int DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }

        public string DesiredAdminUserName
        {
            get { return desiredAdminUserName; }
            set { desiredAdminUserName = value; }
        }

        public string DesiredAdminPassword
        {
            get { return desiredAdminPassword; }
            set { desiredAdminPassword = value; }
        }

        public string ResultOfExecution
        {
            get { return resultOfExecution; }
            set { resultOfExecution = value; }
        }

        public AMTChangeAdminAccountOnTargetDeviceData(int deviceid, string desiredusername, string desiredpassword, string resultofexecution)
        {
            this.DeviceID = deviceid;
            this.DesiredAdminUserName = desiredusername;
            this.DesiredAdminPassword = desiredpassword;
            this.ResultOfExecution = resultofexecution;
        }
    }
}
