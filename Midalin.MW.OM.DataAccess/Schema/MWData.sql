-- The on-site manager MWData tables that the data layer's jobs read and write (settings,
-- certificates, managed element types, discovered devices and their addresses and asset data, the
-- network-scan ranges, site credentials, the change marks the service watches), in plain SQL that SQL Server Compact
-- and SQLite (behind the SQL CE stand-in) both run. Each statement ends with a semicolon.
CREATE TABLE [MWConfig] (
    [Key] NVARCHAR(100) NOT NULL PRIMARY KEY,
    [Value] NTEXT NULL
);
CREATE TABLE [Cert] (
    [Feature] NVARCHAR(100) NOT NULL,
    [CertName] NVARCHAR(100) NOT NULL,
    [Thumbprint] NVARCHAR(100) NULL,
    [CertBinary] IMAGE NULL,
    [DateModified] DATETIME NULL,
    PRIMARY KEY ([Feature], [CertName])
);
CREATE TABLE [ManagedElementType] (
    [ManagedElementTypeGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [TypeName] NVARCHAR(256) NOT NULL,
    [IsSingleInstance] BIT NOT NULL,
    [IsForSite] BIT NOT NULL DEFAULT 0,
    [TableName] NVARCHAR(256) NULL,
    [ManagedElementGuidColumnName] NVARCHAR(256) NULL,
    [ME2CategoryID] INT NULL,
    [SchemaName] NVARCHAR(256) NULL
);
CREATE TABLE [ManagedElementAttributeType] (
    [ManagedElementAttributeTypeGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ManagedElementTypeGuid] UNIQUEIDENTIFIER NOT NULL REFERENCES [ManagedElementType] ([ManagedElementTypeGuid]),
    [AttributeName] NVARCHAR(256) NOT NULL,
    [IsKey] BIT NOT NULL,
    [IsMonitored] BIT NOT NULL,
    [DataType] NVARCHAR(256) NOT NULL,
    [IsArray] BIT NOT NULL,
    [SqlDataType] NVARCHAR(256) NULL,
    [DataLength] INT NULL,
    [IsIdentity] BIT NOT NULL,
    [IsPKMember] BIT NOT NULL
);
CREATE TABLE [DiscoveryDevice] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(300) NULL,
    [Description] NVARCHAR(300) NULL,
    [Manufacturer] NVARCHAR(200) NULL,
    [Model] NVARCHAR(200) NULL,
    [OperatingSystemName] NVARCHAR(200) NULL,
    [OperatingSystemFamily] NVARCHAR(200) NULL,
    [HardwareType] NVARCHAR(200) NULL,
    [NetworkRole] NVARCHAR(200) NULL,
    [DeviceGuidTag] UNIQUEIDENTIFIER NULL,
    [MergeAlgorithm] NVARCHAR(200) NULL,
    [ClassificationAlgorithm] NVARCHAR(200) NULL,
    [IsLocal] BIT NULL
);
CREATE TABLE [DiscoveryIpAddress] (
    [Address] NVARCHAR(50) NOT NULL PRIMARY KEY,
    [IsLocalIP] BIT NOT NULL,
    [IsGatewareAddress] BIT NOT NULL,
    [IsInLocalSubnet] BIT NOT NULL,
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [ArpMacAddress] NVARCHAR(50) NULL,
    [ArpType] NVARCHAR(50) NULL,
    [DnsException] NVARCHAR(1000) NULL,
    [IcmpStatus] BIT NULL,
    [IcmpHopCount] INT NULL,
    [IcmpMilliseconds] INT NULL,
    [MwDiscoveryDeviceGuid] UNIQUEIDENTIFIER NULL,
    [NetbiosName] NVARCHAR(50) NULL,
    [NetbiosGroup] NVARCHAR(50) NULL,
    [NetbiosMacAddress] NVARCHAR(50) NULL,
    [EndpointCreator] NVARCHAR(50) NULL
);
CREATE TABLE [DiscoveryIpAddressDnsReverseLookupName] (
    [Address] NVARCHAR(50) NOT NULL,
    [Name] NVARCHAR(300) NOT NULL,
    PRIMARY KEY ([Address], [Name])
);
CREATE TABLE [DiscoveryDiscoveredIpAddress] (
    [IpAddress] NVARCHAR(50) NOT NULL PRIMARY KEY,
    [TimeLastDiscovered] DATETIME NOT NULL
);
CREATE TABLE [DiscoveryScanResult] (
    [RunID] INT NOT NULL PRIMARY KEY,
    [TimeScanStarted] DATETIME NOT NULL,
    [TimeScanEnded] DATETIME NOT NULL,
    [ScanDurationInSeconds] INT NOT NULL
);
CREATE TABLE [DiscoveryDevicePortInfo] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [PortNumber] INT NOT NULL,
    [Protocol] INT NOT NULL,
    [PortAvailability] INT NOT NULL,
    PRIMARY KEY ([DeviceGuid], [PortNumber], [Protocol])
);
CREATE TABLE [DiscoveryDeviceSnmpData] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [SysName] NVARCHAR(300) NULL,
    [SysDescr] NVARCHAR(300) NULL
);
CREATE TABLE [DiscoveryDeviceSnmpNetworkAdapter] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [MacAddress] NVARCHAR(50) NOT NULL,
    PRIMARY KEY ([DeviceGuid], [MacAddress])
);
CREATE TABLE [DiscoveryDeviceSnmpOid] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [Oid] NVARCHAR(300) NOT NULL,
    [Value] NTEXT NULL,
    PRIMARY KEY ([DeviceGuid], [Oid])
);
CREATE TABLE [DiscoveryDeviceSshData] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [MachineName] NVARCHAR(100) NULL,
    [OSString] NVARCHAR(100) NULL,
    [Model] NVARCHAR(100) NULL,
    [LastBootTime] DATETIME NULL
);
CREATE TABLE [DiscoveryDeviceSshNetworkAdapter] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [MacAddress] NVARCHAR(50) NOT NULL,
    PRIMARY KEY ([DeviceGuid], [MacAddress])
);
CREATE TABLE [DiscoveryDeviceWmiData] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [MachineName] NVARCHAR(300) NULL,
    [OSType] INT NULL,
    [PrimaryChassisType] INT NULL,
    [Manufacturer] NVARCHAR(300) NULL,
    [Model] NVARCHAR(300) NULL,
    [Domain] NVARCHAR(300) NULL,
    [DomainRole] TINYINT NULL,
    [OperatingSystemName] NVARCHAR(300) NULL,
    [OperatingSystemVersion] NVARCHAR(50) NULL,
    [IsWmiEnabled] BIT NOT NULL,
    [IsWSManEnabled] BIT NOT NULL,
    [SerialNumber] NVARCHAR(255) NULL
);
CREATE TABLE [DiscoveryDeviceWmiNetworkAdapter] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [MacAddress] NVARCHAR(50) NOT NULL,
    PRIMARY KEY ([DeviceGuid], [MacAddress])
);
CREATE TABLE [NetworkScanConfig] (
    [ScanType] NVARCHAR(20) NOT NULL,
    [IPAddress1] NVARCHAR(50) NOT NULL,
    [IPAddress2] NVARCHAR(50) NULL,
    [Exclude] BIT NOT NULL
);
CREATE TABLE [Authentication] (
    [AuthenticationGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [UserName] NVARCHAR(64) NOT NULL,
    [PwdEncrypted] NVARCHAR(256) NULL,
    [PwdHash] NVARCHAR(256) NULL,
    [Protocol] NVARCHAR(20) NOT NULL,
    [Port] INT NULL,
    [ApplicationType] NVARCHAR(50) NOT NULL
);
CREATE TABLE [MWDataChange] (
    [TableName] NVARCHAR(128) NOT NULL PRIMARY KEY,
    [ChangeNumber] INT NOT NULL DEFAULT 0
);
CREATE TABLE [PatchAgentConfigurations] (
    [DeviceID] INT NOT NULL PRIMARY KEY,
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [PatchPolicy] NTEXT NULL
);
CREATE TABLE [AlertType] (
    [AlertTypeID] INT NOT NULL PRIMARY KEY,
    [AlertTypeName] NVARCHAR(100) NOT NULL,
    [AllowMultipleAlertRules] BIT NULL,
    [IsLegacy90] BIT NOT NULL DEFAULT 0,
    [AlertingEngine] TINYINT NULL,
    [AlertSubjectType] TINYINT NULL,
    [AlertSourceType] TINYINT NULL,
    [IsSelfHealable] BIT NULL,
    [PluginGuid] UNIQUEIDENTIFIER NULL
);
CREATE TABLE [AlertAttributeType] (
    [AlertAttributeTypeID] INT NOT NULL PRIMARY KEY,
    [AlertTypeID] INT NOT NULL REFERENCES [AlertType] ([AlertTypeID]),
    [AttributeName] NVARCHAR(100) NOT NULL,
    [DataType] NVARCHAR(50) NOT NULL,
    [KeyIndex] INT NULL
);
CREATE TABLE [AlertRule] (
    [AlertRuleID] INT NOT NULL PRIMARY KEY,
    [AlertID] INT NOT NULL,
    [AlertTypeID] INT NOT NULL,
    [OccurrencesThreshold] INT NULL,
    [OccurrencesThresholdIntervalInMins] INT NULL,
    [ModificationDate] DATETIME NULL,
    [Deleted] BIT NOT NULL DEFAULT 0,
    [DeletionDate] DATETIME NULL
);
CREATE TABLE [AlertRuleAttribute] (
    [AlertRuleID] INT NOT NULL,
    [AlertAttributeTypeID] INT NOT NULL,
    [Name] NVARCHAR(100) NOT NULL,
    [Value] NTEXT NULL,
    [DataType] NVARCHAR(50) NOT NULL,
    PRIMARY KEY ([AlertRuleID], [AlertAttributeTypeID])
);
CREATE TABLE [AlertOccurrence] (
    [AlertRuleID] INT NOT NULL,
    [ObjectID] INT NOT NULL,
    [OccurrenceDateTimeTicks] BIGINT NOT NULL,
    [EventCount] INT NOT NULL
);
CREATE TABLE [WindowsEventNT6AlertRule] (
    [AlertRuleID] INT NOT NULL PRIMARY KEY,
    [EventLog] NVARCHAR(256) NOT NULL,
    [EventSource] NVARCHAR(128) NULL,
    [EventSourceOperator] SMALLINT NOT NULL DEFAULT 0,
    [EventID] INT NULL,
    [EventIDOperator] SMALLINT NOT NULL DEFAULT 0,
    [EventLevel] SMALLINT NULL,
    [EventLevelOperator] SMALLINT NOT NULL DEFAULT 0,
    [DetailsSearchOptions] NTEXT NULL,
    [OccurrencesThreshold] INT NOT NULL DEFAULT 1,
    [OccurrencesThresholdIntervalInMins] INT NULL
);
CREATE TABLE [WindowsEventNT6Alert] (
    [WindowsEventNT6AlertGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AlertRuleID] INT NOT NULL REFERENCES [WindowsEventNT6AlertRule] ([AlertRuleID]),
    [DeviceID] INT NOT NULL,
    [MWWindowsEventCollectionMethod] INT NULL,
    [TimeOfEvent] DATETIME NOT NULL,
    [EventLog] NVARCHAR(256) NOT NULL,
    [EventSource] NVARCHAR(128) NULL,
    [EventID] INT NULL,
    [Level] SMALLINT NULL,
    [Details] NTEXT NULL,
    [TrackerType] SMALLINT NOT NULL
);
CREATE TABLE [OMMonitoredEvent] (
    [ID] INT NOT NULL PRIMARY KEY,
    [EventID] INT NOT NULL,
    [Severity] SMALLINT NOT NULL,
    [Log] NVARCHAR(256) NULL,
    [Source] NVARCHAR(128) NULL,
    [SearchText] NTEXT NULL,
    [Priority] INT NOT NULL DEFAULT 0,
    [Title] NVARCHAR(256) NULL,
    [Description] NTEXT NULL,
    [Response] NTEXT NULL,
    [DetailsSearchOptions] NTEXT NULL
);
CREATE TABLE [OMCustomEvent] (
    [ID] INT NOT NULL PRIMARY KEY,
    [DeviceID] INT NOT NULL,
    [OMMonitoredEventID] INT NOT NULL REFERENCES [OMMonitoredEvent] ([ID]),
    [Enabled] BIT NOT NULL
);
-- Automated tasks (a script, or a binary-serialized task package of script nodes, run on a
-- binary-serialized schedule) and the runner results the service's automation module keeps for them.
CREATE TABLE [Script] (
    [ScriptID] INT NOT NULL PRIMARY KEY,
    [ScriptGuid] UNIQUEIDENTIFIER NOT NULL,
    [Version] NVARCHAR(50) NULL,
    [EntryPointFileName] NVARCHAR(260) NOT NULL
);
CREATE TABLE [AutomatedTask] (
    [AutomatedTaskID] INT NOT NULL PRIMARY KEY,
    [ScriptID] INT NULL REFERENCES [Script] ([ScriptID]),
    [CommandLineParameters] NTEXT NULL,
    [ExecutionTimeout] INT NULL,
    [EnablePowerShell] BIT NULL,
    [Schedule] IMAGE NOT NULL,
    [TaskPackage] IMAGE NULL
);
CREATE TABLE [AutomatedTaskResult] (
    [AutomatedTaskID] INT NOT NULL,
    [ScheduledRunTime] DATETIME NOT NULL,
    [State] INT NOT NULL,
    [Error] INT NOT NULL,
    [Result] NTEXT NULL
);
CREATE TABLE [KeyHierarchy] (
    [InstallationID] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AsymmetricPublicKey] VARBINARY(8000) NULL,
    [AsymmetricPrivateKey] VARBINARY(8000) NULL,
    [MasterIV] VARBINARY(8000) NULL,
    [MasterKey] VARBINARY(8000) NULL,
    [SymmetricIV] VARBINARY(8000) NULL,
    [SymmetricKey] VARBINARY(8000) NULL
);
-- The backup-agent deployments the Service Center asks for (012 IBUDeploymentManager), one row a device.
CREATE TABLE [IBUDeployment] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CountryCode] NVARCHAR(10) NULL,
    [Status] NVARCHAR(20) NOT NULL
);
-- Credential sets (016 CredentialSetService and CachedCredentialProvider), the SNMP communities taken
-- from them, and the devices whose OS type the Remote Assistance invitation reads.
CREATE TABLE [AuthenticationType] (
    [AuthenticationTypeID] INT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(50) NULL
);
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (1, 'Windows');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (2, 'Snmp');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (3, 'SnmpV3');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (4, 'Ssh');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (5, 'VMWare');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (6, 'VncScreenShare');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (7, 'AdminPush');
INSERT INTO [AuthenticationType] ([AuthenticationTypeID], [Name]) VALUES (8, 'NTAuthentication');
CREATE TABLE [SecurableType] (
    [SecurableTypeID] INT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(50) NULL
);
INSERT INTO [SecurableType] ([SecurableTypeID], [Name]) VALUES (1, 'Customer');
INSERT INTO [SecurableType] ([SecurableTypeID], [Name]) VALUES (2, 'Device');
CREATE TABLE [CredentialSet] (
    [CredentialSetGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AuthenticationTypeID] INT NOT NULL REFERENCES [AuthenticationType] ([AuthenticationTypeID]),
    [LastModified] DATETIME NULL,
    [ModifiedBy] NVARCHAR(100) NULL,
    [Note] NTEXT NULL
);
CREATE TABLE [CredentialAttribute] (
    [CredentialSetGuid] UNIQUEIDENTIFIER NOT NULL REFERENCES [CredentialSet] ([CredentialSetGuid]),
    [Name] NVARCHAR(100) NOT NULL,
    [BinaryValue] VARBINARY(8000) NULL,
    [TextValue] NTEXT NULL,
    [NumericValue] FLOAT NULL,
    [IsEncrypted] BIT NOT NULL,
    PRIMARY KEY ([CredentialSetGuid], [Name])
);
CREATE TABLE [CredentialSetObjectLink] (
    [CredentialSetGuid] UNIQUEIDENTIFIER NOT NULL REFERENCES [CredentialSet] ([CredentialSetGuid]),
    [ObjectGuid] UNIQUEIDENTIFIER NOT NULL,
    [SecurableTypeID] INT NOT NULL REFERENCES [SecurableType] ([SecurableTypeID]),
    PRIMARY KEY ([CredentialSetGuid], [ObjectGuid])
);
CREATE TABLE [Community] (
    [CommunityID] INT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(100) NOT NULL,
    [Description] NVARCHAR(255) NULL
);
CREATE TABLE [Device] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [OSType] SMALLINT NULL
);
