/*
 * Moves managed element data out of the generic attribute store, where each value is a row in
 * ManagedElementAttributeData keyed by element guid and attribute type guid, into typed Asset_
 * tables with one row per element. Two public entry points run it.
 * ConvertManagedElementDataMW12SP2 handles Device elements and then deletes their source attribute
 * rows. ConvertManagedElementData handles Win32 environment, SMBios processor and Win32 printer
 * elements and deletes nothing. Each converter lists a type's elements through GetMEInstanaces,
 * reads every attribute as text through GetManagedElementAttributeValue, and writes the row with
 * one INSERT ... SELECT. The only fields are static readonly names and guids, the guids alone
 * decide which rows are read, and failures are logged through SetupLog as warnings per attribute
 * and as fatal per instance and per type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LANRITOR.Setup;
using Midalin.MW.OM.DataAccess;
using System.Data.SqlClient;

namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    /// <summary>
    /// This class migrates data for RCM managed elements from the pre-MW12SP2 model to the new one
    /// introduced in MW12SP2
    /// </summary>
    public class DMManagedElementDataConverter
    {
        #region "RCM ME type Device"
        /// <summary>
        /// Passed to GetMEInstanaces only for its error message. The instance query filters on
        /// ME_TYPE_GUID_Device alone, so editing this text changes log output but not which
        /// elements are converted.
        /// </summary>
        private static readonly string ME_NAME_Device = "Device";
        /// <summary>
        /// Picks Device elements out of ManagedElement by ManagedElementTypeGuid. If no element
        /// carries this guid, GetMEInstanaces returns an empty list and
        /// ConvertManagedElement_Device returns true without inserting anything, so the cleanup
        /// still runs.
        /// </summary>
        private static readonly Guid ME_TYPE_GUID_Device = new Guid("0610a168-9632-48cf-b355-72fae932e201");

        /// <summary>
        /// Appears only in the warning GetManagedElementAttributeValue writes when a read fails.
        /// The lookup uses the guid below, so a different name here would not change the value
        /// read.
        /// </summary>
        private static readonly string ME_ATTRIBUTE_NAME_Device_TimeLastAssetScan = "TimeLastAssetScan";
        /// <summary>
        /// The same guid appears as a text literal in the first delete of
        /// ConvertManagedElement_Device_Cleanup. The rows read through it for Asset_Device are
        /// therefore the rows that cleanup removes afterwards. The two must change together, or
        /// converted scan times would stay behind or rows that were never converted would be
        /// deleted.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_Device_TimeLastAssetScan = new Guid("A4487DCF-93BB-4233-9FBA-2D68A6621EC9");

        #endregion "RCM ME type Device"

        #region "RCM ME type WIn32_Environment"
        /// <summary>
        /// The capitalisation of this text reaches only the error message built by GetMEInstanaces.
        /// Matching in SQL is by ME_TYPE_GUID_WIN32_Environment, so it has no effect on which rows
        /// are found.
        /// </summary>
        private static readonly string ME_NAME_WIN32_ENVIRONMENT = "WIn32_Environment";
        /// <summary>
        /// Selects the elements that ConvertManagedElement_Win32_Environment turns into
        /// Asset_Win32_Environment rows. Each such row reuses the element's own guid as
        /// Win32_EnvironmentGuid.
        /// </summary>
        private static readonly Guid ME_TYPE_GUID_WIN32_Environment = new Guid("7A455641-0D9B-4204-857D-585137D4F243");

        /// <summary>
        /// Attribute names repeat across types in this class: InstallDate, Status, Caption, Name
        /// and Description each occur for more than one type, each time with its own guid. Only the
        /// guid reaches the query, so the name cannot tell these attributes apart.
        /// </summary>
        private static readonly string ME_ATTRIBUTE_NAME_WIN32_ENVIRONMENT_InstallDate = "InstallDate";
        /// <summary>
        /// Its text goes into InstallDate without a cast, so the server converts it to that
        /// column's type. A value it cannot convert makes the insert throw, and the environment
        /// instance is logged and skipped.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_InstallDate = new Guid("80EB5634-D317-460F-903E-1A702939FB9B");

        /// <summary>
        /// Read by the guid below and stored through an nvarchar(1000) cast. A 1200-character user
        /// name would keep only its first 1000 characters.
        /// </summary>
        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_UserName = "UserName";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_UserName = new Guid("CE6BE999-04FA-4D26-AF96-31020DE6F72E");

        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_Description = "Description";
        /// <summary>
        /// Description gets an nvarchar(2000) cast in the environment insert. Only VariableValue,
        /// at nvarchar(3000), allows more text per row.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Description = new Guid("3819003C-EE4C-4947-BA82-3490E3B59FF0");

        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_VariableValue = "VariableValue";
        /// <summary>
        /// With nvarchar(3000) this is the largest value the environment insert takes in full. A
        /// 3500-character value keeps its first 3000 characters.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_VariableValue = new Guid("7182B744-C32C-4E89-B459-463093E81E5B");

        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_Status = "Status";
        /// <summary>
        /// Shares the name Status with the SMBios processor and Win32 printer attributes but has
        /// its own guid, so each type reads only its own status values.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Status = new Guid("D43F67DF-EA19-4FC8-9C78-88C52A089DCC");

        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_Caption = "Caption";
        /// <summary>
        /// Caption is cast to nvarchar(500) here and for printers. This is the narrowest text cast
        /// in the environment insert.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Caption = new Guid("A50C4497-86A8-4839-A7C8-B402BEFE41EF");

        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_Name = "Name";
        /// <summary>
        /// Name is cast to nvarchar(1000), the same size the printer insert uses for its own Name
        /// attribute.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Name = new Guid("560DB496-4170-404B-A9F8-B84E8765C925");

        private static readonly string ME_ATTRIBUTE_WIN32_ENVIRONMENT_SystemVariable = "SystemVariable";
        /// <summary>
        /// Inserted with no cast, unlike most text attributes of this type, so the SystemVariable
        /// column's type alone decides how the text is converted on insert.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_SystemVariable = new Guid("99441820-5B3D-4F0C-9025-C52A819800BE");
        #endregion "RCM ME type WIn32_Environment"

        #region "RCM ME type SMBios_Processor"
        /// <summary>
        /// Used only in the error text of GetMEInstanaces. ConvertManagedElement_SMBios_Processor
        /// selects processors by the guid on the next line.
        /// </summary>
        private static readonly string ME_NAME_SMBIOS_PROCESSOR = "SMBios_Processor";
        /// <summary>
        /// Each processor element found by this guid becomes one Asset_SMBios_Processor row, keyed
        /// by the element guid and linked to its device through DeviceGuid.
        /// </summary>
        private static readonly Guid ME_TYPE_GUID_SMBIOS_PROCESSOR = new Guid("9B45AB98-BA85-43EF-8E79-82B3FCDA7755");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcessorFamily = "ProcessorFamily";
        /// <summary>
        /// Passed to the processor insert without a cast. It arrives as text and the server
        /// converts it into the ProcessorFamily column, so a value it cannot convert fails the
        /// whole processor row.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcessorFamily = new Guid("6538F6FC-00EC-4B74-9781-0F2704730E03");

        /// <summary>
        /// Same text as the environment and printer status names, different guid below. In the
        /// processor insert this value is not cast, while the printer insert casts its own status
        /// to nvarchar(1000).
        /// </summary>
        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Status = "Status";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Status = new Guid("C4CC8E49-61FF-4082-AB90-2E8E0EB5FB7A");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcUpgrade = "ProcUpgrade";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcUpgrade = new Guid("F415826F-5065-43CD-B5C4-37E18186958C");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CoreCount = "CoreCount";
        /// <summary>
        /// When this attribute is stored in NumericValue, GetManagedElementAttributeValue casts it
        /// to BIGINT before making text, so a stored 8 reaches the insert as the string "8".
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CoreCount = new Guid("85D0252D-1E02-4A91-9355-3BF773A7343F");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcCharacteristics = "ProcCharacteristics";
        /// <summary>
        /// ProcCharacteristics goes into the insert uncast. The server's conversion to the column
        /// type decides whether the row succeeds.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcCharacteristics = new Guid("B24C2EC1-4419-4D5E-B214-4351C1E476F4");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcessorID = "ProcessorID";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcessorID = new Guid("0F04CA55-1227-4523-9844-4E9FA9AD04AB");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Manufacturer = "Manufacturer";
        /// <summary>
        /// Manufacturer is one of five processor text values cut to nvarchar(100) in the insert.
        /// The others are AssetTag, SerialNumber, SocketDesignation and Version.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Manufacturer = new Guid("4114CCBC-A6D2-4FAF-93BA-4FE464E848C3");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ExternalClock = "ExternalClock";
        /// <summary>
        /// ExternalClock, like the speed and count attributes, is passed as text with no cast and
        /// converted by the server on insert.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ExternalClock = new Guid("BA56F181-5ACF-4618-BA4C-5B48452DFD37");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_AssetTag = "AssetTag";
        /// <summary>
        /// The processor AssetTag has its own guid, distinct from every other AssetTag constant in
        /// this class, and its value is cut to 100 characters in the insert.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_AssetTag = new Guid("2FF15C82-E89C-4E7B-8694-900C35F7DD1D");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Version = "Version";
        /// <summary>
        /// Version is cut to 100 characters by its cast. A 130-character version string keeps
        /// characters 1 to 100.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Version = new Guid("AC78417D-9999-4824-9CC4-A55D3B372C95");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CurrentSpeed = "CurrentSpeed";
        /// <summary>
        /// CurrentSpeed and MaxSpeed are both inserted uncast. Each arrives as text, for example
        /// "2400", and is converted to its column's type by the server.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CurrentSpeed = new Guid("7A79B34A-3475-433A-8D0A-C63A7A56CD76");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcessorType = "ProcessorType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcessorType = new Guid("D8109ACF-93E1-45FD-95B6-CA6DC675EE63");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_SerialNumber = "SerialNumber";
        /// <summary>
        /// The processor serial number has a different guid from the memory device SerialNumber
        /// constant, and it is cut to nvarchar(100) in the processor insert.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_SerialNumber = new Guid("07267B18-FF0D-4EE7-8122-CD365D586379");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CoreEnabled = "CoreEnabled";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CoreEnabled = new Guid("F6ED5E76-D271-4452-B5F0-D7995A18EE79");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ThreadCount = "ThreadCount";
        /// <summary>
        /// ThreadCount, CoreCount and CoreEnabled travel the same way: read as text, bound as a
        /// string parameter, converted by the server without a cast.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ThreadCount = new Guid("D1332299-35C1-44F4-A1B9-D9339A5A2D51");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Voltage = "Voltage";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Voltage = new Guid("44CFFF3D-2DF4-4AF5-977D-E348C3146450");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_SocketDesignation = "SocketDesignation";
        /// <summary>
        /// SocketDesignation is cut to 100 characters. A 120-character designation keeps only its
        /// first 100.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_SocketDesignation = new Guid("DC940E01-C5E1-4A36-A021-E63D9D521BE8");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_MaxSpeed = "MaxSpeed";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_MaxSpeed = new Guid("98CA2ACD-739C-4602-8C20-EE5A81BB0EBF");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CpuNumber = "CpuNumber";
        /// <summary>
        /// CpuNumber is the last entry in the C# parameter list but the fourth attribute column in
        /// the INSERT. This does not matter, because parameters bind by name, while the column list
        /// and the SELECT values pair by position.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CpuNumber = new Guid("2B8C679E-8818-49F7-BEBD-FC2E6E937377");
        #endregion "RCM ME type SMBios_Processor"

        #region "RCM ME type SMBios_MemoryDevice"
        private static readonly string ME_NAME_SMBIOS_MEMORY_DEVICE = "SMBios_MemoryDevice";
        private static readonly Guid ME_TYPE_GUID_SMBIOS_MEMORY_DEVICE = new Guid("B954046B-8F41-454C-BB04-3552A8DA5BF6");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_AssetTag = "AssetTag";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_AssetTag = new Guid("00E93582-D6CF-417B-9B3D-166FBB604718");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_Attributes = "Attributes";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_Attributes = new Guid("14CB59C5-3A62-462B-B8A9-B45068351E3A");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_BankLocator = "BankLocator";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_BankLocator = new Guid("0B178D39-848E-400C-B41F-C013A9FF7064");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_DataWidth = "DataWidth";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_DataWidth = new Guid("51945306-12E7-464E-94EF-B75B120F75B3");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_DeviceLocator = "DeviceLocator";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_DeviceLocator = new Guid("F8D1CB38-A282-43C7-AE49-3E30198127E5");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_DevSet = "DevSet";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_DevSet = new Guid("4C6ED93D-22AB-4C50-AAEB-C3ECF9727A88");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_Manufacturer = "Manufacturer";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_Manufacturer = new Guid("E2C0254D-27AB-486B-A313-F18213C04B86");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_MemType = "MemType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_MemType = new Guid("71B64E8B-81C5-4B3C-AD6D-D06CBE054363");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_PartNumber = "PartNumber";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_PartNumber = new Guid("B0D7DABF-7622-47CD-8E29-26AE688A879F");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_SerialNumber = "SerialNumber";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_SerialNumber = new Guid("9260B883-5D22-4E67-874C-BB4733FB8CB5");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_Size = "Size";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_Size = new Guid("A4D13378-FCCA-40E1-A83D-E9A97BB346DB");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_Speed = "Speed";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_Speed = new Guid("2199E622-06C9-4B78-B5FA-65E347EB9E9F");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_TotalWidth = "TotalWidth";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_TotalWidth = new Guid("BC32C209-93A3-4105-8A90-4264B8262F6D");

        private static readonly string ME_ATTRIBUTE_NAME_SMBIOS_MEMORY_DEVICE_TypeDetails = "TypeDetails";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_SMBIOS_MEMORY_DEVICE_TypeDetails = new Guid("54BB2AEF-3070-44AB-AB0A-9A75A91E108E");
        #endregion "RCM ME type SMBios_MemoryDevice"

        #region "RCM ME type WIn32_Printer"

        /// <summary>
        /// Only reaches the GetMEInstanaces error text. ConvertManagedElement_Win32_Printer finds
        /// printers through the guid below.
        /// </summary>
        private static readonly string ME_NAME_WIN32_PRINTER = "WIn32_Printer";
        /// <summary>
        /// Every element with this type guid yields one Asset_Win32_Printer row, and its element
        /// guid becomes Win32_PrinterGuid.
        /// </summary>
        private static readonly Guid ME_TYPE_GUID_WIN32_PRINTER = new Guid("A5B54431-A5B8-4D35-9F11-6C7337EE47A6");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Attributes = "Attributes";
        /// <summary>
        /// Attributes goes into the printer insert without a cast, as do many other numeric or
        /// flag-like printer values. The server's conversion to each column type therefore decides
        /// whether the whole row succeeds.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Attributes = new Guid("408B486A-4E0A-4ACA-8B3C-C318C249C5E7");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Availability = "Availability";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Availability = new Guid("07E3AA68-B2AB-4CD1-A6CB-C7B333390692");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_AvailableJobSheets = "AvailableJobSheets";
        /// <summary>
        /// One of thirteen printer attributes cast to nvarchar(3000), the widest cast in the
        /// printer insert. The others include Capabilities, CharSetsSupported, LanguagesSupported,
        /// PaperSizesSupported and PaperTypesAvailable.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_AvailableJobSheets = new Guid("3F38DD04-B70E-4550-B3CC-D9F82D643070");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_AveragePagesPerMinute = "AveragePagesPerMinute";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_AveragePagesPerMinute = new Guid("39093AA1-6D6C-45B8-B21C-BFCD18685EE2");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Capabilities = "Capabilities";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Capabilities = new Guid("F5F814A3-4BBF-4591-BA3A-553A0FA02114");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CapabilityDescriptions = "CapabilityDescriptions";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CapabilityDescriptions = new Guid("891F0B01-314B-449D-818E-337D2EF325BF");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Caption = "Caption";
        /// <summary>
        /// The printer caption is cast to nvarchar(500), the narrowest cast in the printer insert.
        /// A 700-character caption keeps its first 500.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Caption = new Guid("294E73D9-80C5-469D-A790-61888F7E3AE7");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CharSetsSupported = "CharSetsSupported";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CharSetsSupported = new Guid("362CD5BB-868E-4029-9252-26D602DE62FF");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Comment = "Comment";
        /// <summary>
        /// Comment is cut to nvarchar(1000), like most single-value printer text attributes.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Comment = new Guid("C378EE42-4A16-4DF9-A53F-D8C969F1BFC9");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ConfigManagerErrorCode = "ConfigManagerErrorCode";
        /// <summary>
        /// ConfigManagerErrorCode and ConfigManagerUserConfig are both passed uncast, so their text
        /// must convert to the column types or the printer row is not written.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ConfigManagerErrorCode = new Guid("E75DDBF6-DE72-40D1-8F27-4D3D3775FD1F");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ConfigManagerUserConfig = "ConfigManagerUserConfig";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ConfigManagerUserConfig = new Guid("8F880183-4727-4BF8-884C-F68423D48BB6");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CreationClassName = "CreationClassName";
        /// <summary>
        /// CreationClassName and SystemCreationClassName are both cut to nvarchar(1000) in the
        /// insert.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CreationClassName = new Guid("D727D02A-647E-46C8-8B30-B32B7E6C9C23");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentCapabilities = "CurrentCapabilities";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentCapabilities = new Guid("924B4F40-F496-4C1E-80C9-F9E8C7E689AE");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentCharSet = "CurrentCharSet";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentCharSet = new Guid("93AAC7CD-DEB2-4071-B6FD-D4A8D3CBFBF3");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentLanguage = "CurrentLanguage";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentLanguage = new Guid("AE0BA2F6-79DD-4BF1-8001-A590E4F3E4CD");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentMimeType = "CurrentMimeType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentMimeType = new Guid("FE16E75A-A906-4F42-AB03-D4EF99AFDC08");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentNaturalLanguage = "CurrentNaturalLanguage";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentNaturalLanguage = new Guid("EA45F46F-DF60-4CC3-B197-25602F4F6354");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentPaperType = "CurrentPaperType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentPaperType = new Guid("3282FB16-E509-4228-9AA7-6E39A4ACFFF0");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Default = "Default";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Default = new Guid("AB98B32F-92A8-4E95-B07E-8B820D2E6919");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultCapabilities = "DefaultCapabilities";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultCapabilities = new Guid("7A2176C7-291B-45BB-90D8-DA1BE2180DA0");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultCopies = "DefaultCopies";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultCopies = new Guid("1CB218BD-4540-4E19-887A-763471857EA4");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultLanguage = "DefaultLanguage";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultLanguage = new Guid("45BA107C-A3CB-4804-B5B3-CBFB68521552");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultMimeType = "DefaultMimeType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultMimeType = new Guid("01B84F8D-61F6-4CF4-91EF-CC49760350CC");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultNumberUp = "DefaultNumberUp";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultNumberUp = new Guid("66EB20B4-1636-470B-9E58-F53ABA446FFE");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultPaperType = "DefaultPaperType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultPaperType = new Guid("5EBB787A-CA71-434F-AF7A-509DA5E9E374");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultPriority = "DefaultPriority";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultPriority = new Guid("D62123F3-3478-47D0-8BA8-99F532141353");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Description = "Description";
        /// <summary>
        /// The printer description is cut to nvarchar(2000), the same size as ErrorDescription and
        /// the environment description.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Description = new Guid("EC1ED178-98C3-4F69-AC29-5637EF8E5829");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DetectedErrorState = "DetectedErrorState";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DetectedErrorState = new Guid("B473EDB2-C512-4BBC-B44E-F7BA558086D9");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DeviceID = "DeviceID";
        /// <summary>
        /// This DeviceID is a printer attribute read from the attribute store and written to
        /// [DeviceID], cut to 1000 characters. It is separate from the DeviceGuid column, which
        /// comes from the ManagedElement row as instance.Item1.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DeviceID = new Guid("CB67818E-4D3A-4709-8589-1D884CC202ED");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Direct = "Direct";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Direct = new Guid("A49B998A-031C-439A-AEC6-D9211FA79471");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DoCompleteFirst = "DoCompleteFirst";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DoCompleteFirst = new Guid("8D7D1C59-B4AA-4360-96DF-2F423330D73F");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_DriverName = "DriverName";
        /// <summary>
        /// DriverName is cast to nvarchar(1000). A 1500-character driver name keeps its first 1000
        /// characters.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DriverName = new Guid("8865CD71-742D-441A-B91B-970907FE9B90");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_EnableBIDI = "EnableBIDI";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_EnableBIDI = new Guid("AFF39C09-2BD6-455A-8A1E-3CC83B042FA8");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_EnableDevQueryPrint = "EnableDevQueryPrint";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_EnableDevQueryPrint = new Guid("BF957BCE-2175-4EDC-BEA0-9C8199DF255A");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ErrorCleared = "ErrorCleared";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ErrorCleared = new Guid("934797B6-FA1E-4F51-96DB-121A14328F66");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ErrorDescription = "ErrorDescription";
        /// <summary>
        /// ErrorDescription gets nvarchar(2000) and ErrorInformation nvarchar(3000), so error text
        /// is cut at different lengths for the two columns.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ErrorDescription = new Guid("0B5DF6B0-20DF-4FBA-B6DB-13C9AB842FE4");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ErrorInformation = "ErrorInformation";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ErrorInformation = new Guid("40AA79A8-0AE1-4E0A-8EAF-CE328E86A1E1");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ExtendedDetectedErrorState = "ExtendedDetectedErrorState";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ExtendedDetectedErrorState = new Guid("189B21A6-6E6E-479F-936A-B8CBB553DFBF");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ExtendedPrinterStatus = "ExtendedPrinterStatus";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ExtendedPrinterStatus = new Guid("2C1BDEEF-AB9D-48A2-B299-C7DCE50054AF");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Hidden = "Hidden";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Hidden = new Guid("EAD864C4-0047-4BBD-AC76-52A219C3BA47");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_HorizontalResolution = "HorizontalResolution";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_HorizontalResolution = new Guid("DBDDE0E4-959E-4D10-A047-F027D2E97C13");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_InstallDate = "InstallDate";
        /// <summary>
        /// The printer InstallDate has a different guid from the environment InstallDate and is
        /// inserted without a cast.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_InstallDate = new Guid("8661CF93-39C6-4C79-9B94-3457332C4925");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_JobCountSinceLastReset = "JobCountSinceLastReset";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_JobCountSinceLastReset = new Guid("3ECF9330-FF26-4F89-B23A-FF005525E7A8");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_KeepPrintedJobs = "KeepPrintedJobs";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_KeepPrintedJobs = new Guid("794B1DF9-0376-47CD-A4E4-B73CD5621410");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_LanguagesSupported = "LanguagesSupported";
        /// <summary>
        /// LanguagesSupported and NaturalLanguagesSupported both get the nvarchar(3000) cast.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_LanguagesSupported = new Guid("D889B0D9-2A00-49E4-8220-8138B6B9C1C1");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_LastErrorCode = "LastErrorCode";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_LastErrorCode = new Guid("87760D28-B835-4261-ABD2-8AC5019265E3");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Local = "Local";
        /// <summary>
        /// Local fills the bracketed [Local] column and is passed as text with no cast.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Local = new Guid("B333C053-5BA0-4D87-BC5A-FA14BC632A64");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Location = "Location";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Location = new Guid("0A072926-27FB-474A-BE54-394589143E95");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_MarkingTechnology = "MarkingTechnology";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MarkingTechnology = new Guid("4DBB2195-DF9A-4A20-936B-3672D6F5FB33");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_MaxCopies = "MaxCopies";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MaxCopies = new Guid("175BA3E0-1A61-460A-ACAB-F9F5EDAD2745");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_MaxNumberUp = "MaxNumberUp";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MaxNumberUp = new Guid("5274ACDB-389C-4BF7-B16F-D456D46ADFAC");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_MaxSizeSupported = "MaxSizeSupported";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MaxSizeSupported = new Guid("C878E5B5-C06A-4030-AD5A-DACCFF47605B");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_MimeTypesSupported = "MimeTypesSupported";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MimeTypesSupported = new Guid("8DD9A6B2-EC50-4630-B135-B6F41993965E");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Name = "Name";
        /// <summary>
        /// The printer Name is cut to nvarchar(1000). It is read by its own guid, not by the
        /// environment Name guid.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Name = new Guid("BD1967E2-25C3-4B4C-97E1-C186C0A939B0");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_NaturalLanguagesSupported = "NaturalLanguagesSupported";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_NaturalLanguagesSupported = new Guid("BCFA9CDD-07B4-4625-9493-703733B6C619");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Network = "Network";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Network = new Guid("C172412B-C09C-4748-93E3-EF7C98FDB8E8");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PaperSizesSupported = "PaperSizesSupported";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PaperSizesSupported = new Guid("D0FE3A54-727C-49F7-83DE-B39CBEFCA4AA");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PaperTypesAvailable = "PaperTypesAvailable";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PaperTypesAvailable = new Guid("FD66CF8B-9339-4D7C-9131-149E55C5862F");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Parameters = "Parameters";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Parameters = new Guid("54062A3E-2E41-425B-93F7-B7AB2252A8FF");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PNPDeviceID = "PNPDeviceID";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PNPDeviceID = new Guid("4B963D48-723D-4C37-A0B2-95FF432658B5");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PortName = "PortName";
        /// <summary>
        /// PortName, ServerName, ShareName and SeparatorFile are each cut to nvarchar(1000).
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PortName = new Guid("F1B3AC4F-BA3B-4203-8BDF-8F6B28BF1187");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PowerManagementCapabilities = "PowerManagementCapabilities";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PowerManagementCapabilities = new Guid("05E70BD5-2D46-43D1-8673-4665EF797923");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PowerManagementSupported = "PowerManagementSupported";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PowerManagementSupported = new Guid("E0E02531-404F-4ACB-ABC9-A0FFC9304C63");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrinterPaperNames = "PrinterPaperNames";
        /// <summary>
        /// PrinterPaperNames is cut to nvarchar(1000), while PaperSizesSupported and
        /// PaperTypesAvailable get nvarchar(3000).
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrinterPaperNames = new Guid("8E00E148-8488-41DB-911B-71C95E646810");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrinterState = "PrinterState";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrinterState = new Guid("33B91C72-4634-45DF-B565-55C0C4F55382");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrinterStatus = "PrinterStatus";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrinterStatus = new Guid("51523B08-75BF-4FF6-82A9-E2BFED71A3B3");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrintJobDataType = "PrintJobDataType";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrintJobDataType = new Guid("5B7EEFCD-D246-4F5C-A88B-ADAF368422D6");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrintProcessor = "PrintProcessor";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrintProcessor = new Guid("FB1B0689-5F1E-4D7C-947C-0839C591CABE");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Priority = "Priority";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Priority = new Guid("2C79F32E-97E2-43E7-9C87-0509007F8DB2");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Published = "Published";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Published = new Guid("B1B1AEE0-326E-4908-86AB-64148A8760C3");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Queued = "Queued";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Queued = new Guid("A823C2C6-2875-44DA-8946-78353D904EF1");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_RawOnly = "RawOnly";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_RawOnly = new Guid("40450B00-F04C-4EB9-8134-7C96C0235CB6");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_SeparatorFile = "SeparatorFile";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SeparatorFile = new Guid("20F6A16B-01B4-4A35-B15B-5A088428EB20");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ServerName = "ServerName";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ServerName = new Guid("052A623B-0ABA-4536-9729-5748419C2ED3");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Shared = "Shared";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Shared = new Guid("9FFDD23B-ABB2-4800-955D-9FEA044C5AD2");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_ShareName = "ShareName";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ShareName = new Guid("293D5608-2B26-4B02-B6B5-92FCEEADEC91");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_SpoolEnabled = "SpoolEnabled";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SpoolEnabled = new Guid("D0EF6F56-3F95-400E-8A36-45211B69E7D0");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_StartTime = "StartTime";
        /// <summary>
        /// StartTime and UntilTime are passed uncast, so their text must be convertible to the
        /// column types or the whole printer row fails.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_StartTime = new Guid("F16E2400-1670-4CC8-AFF7-709B9039C7E7");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_Status = "Status";
        /// <summary>
        /// The printer Status is cast to nvarchar(1000), while StatusInfo beside it is passed
        /// uncast.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Status = new Guid("D80A724D-2998-4DB2-8756-1F471B5CAD67");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_StatusInfo = "StatusInfo";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_StatusInfo = new Guid("8486275F-9A80-4B57-9F7F-6F5F66760FDF");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_SystemCreationClassName = "SystemCreationClassName";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SystemCreationClassName = new Guid("19B2CB45-EC5A-4C41-8E52-A3B8CA120B16");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_SystemName = "SystemName";
        /// <summary>
        /// SystemName is cut to nvarchar(1000). A 1100-character value keeps characters 1 to 1000.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SystemName = new Guid("2ADBCD61-F1AD-4559-AA36-08DD3CDCC575");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_TimeOfLastReset = "TimeOfLastReset";
        /// <summary>
        /// TimeOfLastReset goes in uncast, like the other printer time values.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_TimeOfLastReset = new Guid("A483AE30-EFF4-4BB4-8C50-06B406074C60");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_UntilTime = "UntilTime";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_UntilTime = new Guid("A88D2F57-02F0-4B9F-8AF8-ABC471FD8F69");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_VerticalResolution = "VerticalResolution";
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_VerticalResolution = new Guid("35635122-0A0D-4298-86CA-AE7F7A20D930");

        private static readonly string ME_ATTRIBUTE_NAME_WIN32_PRINTER_WorkOffline = "WorkOffline";
        /// <summary>
        /// WorkOffline is the last column in both the column list and the SELECT list. A new
        /// printer attribute needs a constant pair, a read, a parameter, and a column and a value
        /// placed at matching positions.
        /// </summary>
        private static readonly Guid ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_WorkOffline = new Guid("15DF19D2-2086-4358-A183-45D426BFEA6D");
        #endregion "RCM ME type WIn32_Printer"

        #region "MW 12 SP2 upgrade - Convert ME instance data "

        /// <summary>
        /// Perform conversion for all RCM managed elements instances:
        /// </summary>
        public static void ConvertManagedElementDataMW12SP2()
        {
            // SP2 step: only the Device type is converted here. The other types are handled by
            // ConvertManagedElementData.
            try
            {
                // The message is a constant, so string.Format only returns it unchanged.
                SetupLog.Info(string.Format("Start converting data for ME type Device."));
                // The instance query throwing stops this block before cleanup, so nothing is
                // deleted when the instance list cannot be read.
                // Cleanup must come after the conversion: it deletes the source rows the
                // conversion reads. Reversing the order would insert null scan times for every
                // device. It is skipped when any device failed, so that device keeps its data.
                if (ConvertManagedElement_Device())
                {
                    // The cleanup catches its own exceptions, so a failed delete never reaches the
                    // catch below, and the success message on the next line is still written.
                    ConvertManagedElement_Device_Cleanup();
                }
                // Reached whenever the instance list could be read, even if some devices failed or
                // the cleanup failed, because both of those are caught and logged further in.
                SetupLog.Info(string.Format("Successfully converting data for ME type Device."));
            }
            catch (Exception ex)
            {
                // Failures are logged as fatal but swallowed, so the upgrade carries on
                // regardless.
                SetupLog.Fatal(string.Format("Failed to convert data for ME type Device. Error: {0}", ex.ToString()));
            }
        }  

        #endregion "MW 12 SP2 upgrade - Convert ME instance data "

        #region "MW12 SP4 upgrade - Convert ME instance data "
        /// <summary>
        /// Perform coversion for all RCM managed elements instanaces:
        /// </summary>
        public static void ConvertManagedElementData()
        {
            #region RCM ME type WIn32_Environment

            // Each type has its own try/catch, so a failure while listing one type's instances
            // does not stop the next type from being converted.
            try
            {
                // Written before the list query. A log that shows this line but no success line
                // points to a failure while listing this type's instances.
                SetupLog.Info(string.Format("Start converting data for Win32_Environment."));
                // Per-instance errors are caught inside this call. Only a failure to list the
                // instances comes back out to the catch below.
                ConvertManagedElement_Win32_Environment();
                // Logged even when some environment instances failed, because those failures were
                // already logged and swallowed. Check for instance-level fatal lines before taking
                // this as a full success.
                SetupLog.Info(string.Format("Successfully converting data for Win32_Environment."));
            }
            catch (Exception ex)
            {
                // The text contains ex.ToString(), and the exception from GetMEInstanaces already
                // embeds the inner exception's text in its message, so the log shows both traces.
                SetupLog.Fatal(string.Format("Failed to convert data for Win32_Environment. Error: {0}", ex.ToString()));
            }

            #endregion RCM ME type WIn32_Environment

            #region RCM ME type SMBios_Processor

            // Processors are converted after environments and before printers. The three types
            // read different elements' attribute rows and write different tables, so this order
            // does not change any result.
            try
            {
                SetupLog.Info(string.Format("Start converting data for SMBios_Processor."));
                // As with the environment step, instance failures are absorbed inside. A throw
                // here means the processor list itself could not be read.
                ConvertManagedElement_SMBios_Processor();
                SetupLog.Info(string.Format("Successfully converting data for SMBios_Processor."));
            }
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("Failed to convert data for SMBios_Processor. Error: {0}", ex.ToString()));
            }
            
            #endregion RCM ME type SMBios_Processor

            #region RCM ME type Win32_Printer
            // Printers run last. A failure in either earlier type has already been caught, so it
            // does not stop this one.
            try
            {
                SetupLog.Info(string.Format("Start converting data for Win32_Printer."));

                // This is the heaviest step: for each printer it issues one attribute query per
                // printer attribute before the single insert.
                ConvertManagedElement_Win32_Printer();

                // The log text here differs from the other types' success messages. Searches on
                // the log text must allow for that.
                SetupLog.Info(string.Format("Successfullyconverting data for Win32_Printer."));
            }
            catch (Exception ex)
            {
                // Only a failure to list printers lands here. Nothing is rethrown, so
                // ConvertManagedElementData returns normally in every case.
                SetupLog.Fatal(string.Format("Failed to convert data for Win32_Printer. Error: {0}", ex.ToString()));
            }

            #endregion RCM ME type Win32_Printer
        }
        #endregion "MW12 SP4 upgrade - Convert ME instance data "
        
        #region "ME type Device"
        /// <summary>
        /// Copies each Device's last asset scan time into Asset_Device, one row per device.
        /// Returns false when any device failed to convert.
        /// </summary>
        private static bool ConvertManagedElement_Device()
        {
            // Starts true so that zero instances count as success. Any caught per-instance failure
            // sets it to false, and ConvertManagedElementDataMW12SP2 uses the result to decide
            // whether to run the cleanup.
            bool allConverted = true;
            // Item1 is the device guid, Item2 the managed element guid and Item3 the element's
            // creation date, as GetMEInstanaces builds the tuple.
            List<Tuple<Guid, Guid, DateTime>> instances = GetMEInstanaces(ME_NAME_Device, ME_TYPE_GUID_Device); 

            // The guard changes nothing on an empty list, because the loop would not run anyway.
            // The method still returns true and the cleanup still runs.
            if (instances.Count > 0)
            {
                // Instances are handled one at a time. Nothing in this method removes rows already
                // inserted for earlier devices when a later device fails.
                foreach (var instance in instances)
                {
                    // The per-instance try means one bad instance is logged and skipped while the
                    // rest still convert.
                    try
                    {
                        // Attributes are keyed by the managed element guid (Item2), while the
                        // target row is keyed by the device guid (Item1).
                        string timeLastAssetScan = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_Device_TimeLastAssetScan, ME_ATTRIBUTE_TYPE_GUID_Device_TimeLastAssetScan);

                        // DateModified is the upgrade time, while DateCreated keeps the element's
                        // original creation date.
                        DateTime dateModified = DateTime.Now;

                        // GetManagedElementAttributeValue returns null when the scan time is
                        // absent or unreadable, and the ?? swaps that null for DBNull.Value. The
                        // device therefore still gets a row, with a NULL TimeLastAssetScan.
                        List<SqlParameter> parameters = new List<SqlParameter>() 
                        {
                            new SqlParameter("@deviceGuid", instance.Item1),
                            new SqlParameter("@timeLastAssetScan", (object)timeLastAssetScan ?? DBNull.Value),
                            new SqlParameter("@dateCreated", instance.Item3),
                            new SqlParameter("@dateModified", dateModified)
                        };

                        // INSERT ... SELECT with no FROM inserts exactly one row. Running the
                        // conversion twice tries to insert the same device again, and the result
                        // depends on the table's keys.
                        string sql = @"
                            INSERT INTO Asset_Device(     
                                DeviceGuid
                                ,TimeLastAssetScan		                      
                                ,DateCreated
                                ,DateModified)	                      
                            SELECT 
                                 @deviceGuid
                                ,@timeLastAssetScan
                                ,@dateCreated
                                ,@dateModified   
                            ";
                        // Any error from this insert lands in the catch below, for example the
                        // server failing to convert the scan time text. It marks the run as not
                        // fully converted and keeps the cleanup from running.
                        SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, parameters.ToArray()), -1);

                    }
                    catch (Exception ex)
                    {
                        // The logged id is the managed element guid, not the device guid.
                        SetupLog.Fatal(string.Format("Failed to converting data for ME type Device instance: {0}. Error: {1}", instance.Item2, ex.ToString()));
                        // Never reset to true. One failed device keeps the source attribute rows
                        // of every device, including the ones that converted.
                        allConverted = false;
                    }
                }
            }
            // True only if every listed device was inserted without an exception, or if the list
            // was empty.
            return allConverted;
        }


        /// <summary>
        /// Deletes the pre-upgrade device attribute data and one attribute type row. It returns
        /// nothing, so the caller cannot learn whether the deletes ran, and failures show only as a
        /// fatal log line.
        /// </summary>
        private static void ConvertManagedElement_Device_Cleanup()
        {
            // Both deletes share this try, so if the first throws, the second is not attempted.
            try
            {
                // This cleanup runs only after every Device instance converted.
                string sql = @"delete from ManagedElementAttributeData where ManagedElementAttributeTypeGuid in ('9A5B8474-0E7E-4299-BC24-F0013226237F', 'A4487DCF-93BB-4233-9FBA-2D68A6621EC9')";
                // Attribute data is deleted before its type row. Any data row that still pointed
                // at the type would block the type delete through a reference, or be left with no
                // type.
                string sql2 = @"delete from ManagedElementAttributeType where ManagedElementAttributeTypeGuid = '9A5B8474-0E7E-4299-BC24-F0013226237F'";

                // The two deletes run as separate statements with no shared transaction. If the
                // second one fails, the data is already gone and the type row stays behind.
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql), -1);
                // Runs only after the data delete above succeeded. It removes a single type row by
                // guid, and the TimeLastAssetScan type row is not named here, so only its data
                // rows are gone.
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql2), -1);
            }
            catch (Exception ex)
            {
                // Logged and swallowed. ConvertManagedElementDataMW12SP2 still goes on to write
                // its success message.
                SetupLog.Fatal(string.Format("Failed to clean up DeviceGuid, TimeLastAssetScan from ManagedElmentAttribute tables. Error: {0}", ex.ToString()));
            }
        }
        #endregion "ME type Device"

        #region "ME type WIn32_Environment"
        /// <summary>
        /// Moves each Win32 environment element into Asset_Win32_Environment, one row per element,
        /// keyed by its managed element guid.
        /// </summary>
        private static void ConvertManagedElement_Win32_Environment()
        {
            // This call sits outside the per-instance try, so if listing fails, the exception
            // passes straight to the per-type catch in ConvertManagedElementData.
            List<Tuple<Guid, Guid, DateTime>> instances = GetMEInstanaces(ME_NAME_WIN32_ENVIRONMENT, ME_TYPE_GUID_WIN32_Environment); 

            if (instances.Count > 0)
            {
                // Unlike the device converter there is no success flag. Failures are only logged
                // and the method returns nothing, so the caller cannot tell a partial conversion
                // from a full one.
                foreach (var instance in instances)
                {
                    // GetManagedElementAttributeValue catches its own errors, so exceptions caught
                    // here come from building or running the insert.
                    try
                    {
                        // Each attribute is a separate query, so one instance costs eight round
                        // trips here.
                        string installDate =  GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_ENVIRONMENT_InstallDate, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_InstallDate);
                        // Missing attributes come back as null rather than throwing, so an element
                        // with only some attributes stored still reaches the insert.
                        string userName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_UserName, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_UserName);
                        string description = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_Description, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Description);
                        string variableValue = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_VariableValue, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_VariableValue);
                        string status = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_Status, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Status);
                        string caption = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_Caption, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Caption);
                        string name = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_Name, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_Name);
                        string systemVariable = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_WIN32_ENVIRONMENT_SystemVariable, ME_ATTRIBUTE_TYPE_GUID_WIN32_ENVIRONMENT_SystemVariable);

                        // One timestamp per instance, so DateModified differs slightly between
                        // rows of one run.
                        DateTime dateModified = DateTime.Now;

                        // The element guid (Item2) becomes the row key @envGuid, and the device
                        // guid (Item1) links the row to its device. DateCreated is carried over
                        // from ManagedElement unchanged.
                        List<SqlParameter> parameters = new List<SqlParameter>() 
                        {
                            new SqlParameter("@envGuid", instance.Item2),
                            new SqlParameter("@deviceGuid", instance.Item1),
                            new SqlParameter("@caption", caption),
                            new SqlParameter("@description", description),
                            new SqlParameter("@installDate", installDate) ,
                            new SqlParameter("@status", status) ,
                            new SqlParameter("@name", name),
                            new SqlParameter("@systemVariable", systemVariable),
                            new SqlParameter("@userName", userName), 
                            new SqlParameter("@variableValue", variableValue),
                            new SqlParameter("@dateCreated", instance.Item3),
                            new SqlParameter("@dateModified", dateModified)
                        };

                        // The casts set the nvarchar length of each parameter. Text longer than
                        // the cast size, for example 600 characters into nvarchar(500), is cut to
                        // that size in the cast, before the column sees it.
                        string sql = @"
                            INSERT INTO Asset_Win32_Environment(     
                                 Win32_EnvironmentGuid
                                ,DeviceGuid
                                ,DateCreated
                                ,DateModified

		                        ,Caption
		                        ,Description
		                        ,InstallDate
		                        ,Status
		                        ,Name
		                        ,SystemVariable
		                        ,UserName
		                        ,VariableValue
                            )            

                            SELECT 
                                 @envGuid
                                ,@deviceGuid
                                ,@dateCreated
                                ,@dateModified   

                                ,cast(@caption as nvarchar(500))
                                ,cast(@description as nvarchar(2000))
                                ,@installDate
                                ,cast(@status as nvarchar(1000))
                                ,cast(@name as nvarchar(1000))
                                ,@systemVariable
                                ,cast(@userName as nvarchar(1000))
                                ,cast(@variableValue as nvarchar(3000))
                                                        
                            ";
                        // One statement per instance. If it throws, the catch below logs the
                        // element guid and the loop moves on to the next environment.
                        SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, parameters.ToArray()), -1);
                    }
                    catch (Exception ex)
                    {
                        // Logs instance.Item2, the element guid, which is also the
                        // Win32_EnvironmentGuid the row would have had.
                        SetupLog.Fatal(string.Format("Failed to converting data for Win32_Environment instance: {0}. Error: {1}", instance.Item2, ex.ToString()));
                    }
                }
            }
        }
        #endregion "ME type WIn32_Environment"

        #region "ME type SMBios_Processor"
        /// <summary>
        /// Moves each SMBios processor element into Asset_SMBios_Processor, one row per element.
        /// </summary>
        private static void ConvertManagedElement_SMBios_Processor()
        {
            // The returned list is fully read before any insert, so rows inserted during the loop
            // cannot change which instances are processed.
            List<Tuple<Guid, Guid, DateTime>> instances = GetMEInstanaces(ME_NAME_SMBIOS_PROCESSOR, ME_TYPE_GUID_SMBIOS_PROCESSOR);

            // An empty list skips the loop, and the method returns with nothing inserted and
            // nothing logged per instance.
            if (instances.Count > 0)
            {
                foreach (var instance in instances)
                {
                    // Covers all 19 attribute reads and the insert for one processor. Because the
                    // reads swallow their own errors, failures caught here come from the insert
                    // for that processor alone.
                    try
                    {
                        // All values arrive as text, numbers included. The server converts them on
                        // insert, so one malformed number fails the whole instance.
                        string processorFamily = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcessorFamily, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcessorFamily);
                        // Each read is a separate query keyed by the element guid and an attribute
                        // type guid, 19 per processor. A run over 50 processor elements issues 950
                        // attribute queries plus 50 inserts.
                        string status = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Status, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Status);
                        string procUpgrade = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcUpgrade, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcUpgrade);
                        // A count stored as NumericValue 4 arrives here as the text "4", and the
                        // server turns it back into a number for the CoreCount column.
                        string coreCount = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CoreCount, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CoreCount);
                        string procCharacteristics = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcCharacteristics, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcCharacteristics);
                        string processorID = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcessorID, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcessorID);
                        string manufacturer = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Manufacturer, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Manufacturer);                        
                        string externalClock = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ExternalClock, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ExternalClock);
                        string assetTag = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_AssetTag, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_AssetTag);
                        string version = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Version, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Version);
                        string currentSpeed = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CurrentSpeed, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CurrentSpeed);
                        string processorType = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ProcessorType, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ProcessorType);
                        string serialNumber = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_SerialNumber, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_SerialNumber);
                        string coreEnabled = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CoreEnabled, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CoreEnabled);
                        string threadCount = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_ThreadCount, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_ThreadCount);
                        string voltage = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_Voltage, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_Voltage);
                        string socketDesignation = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_SocketDesignation, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_SocketDesignation);
                        string maxSpeed = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_MaxSpeed, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_MaxSpeed);                        
                        string cpuNumber = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_SMBIOS_PROCESSOR_CpuNumber, ME_ATTRIBUTE_TYPE_GUID_SMBIOS_PROCESSOR_CpuNumber);                        

                        // Parameters bind by name, so this list may be in any order. What must
                        // line up is the column list and the SELECT list in the SQL below, which
                        // pair by position.
                        List<SqlParameter> parameters = new List<SqlParameter>() 
                        {
                            new SqlParameter("meGuid", instance.Item2),
                            new SqlParameter("@deviceGuid", instance.Item1),
                            new SqlParameter("@dateCreated", instance.Item3),
                            new SqlParameter("@dateModified", DateTime.Now),
                            new SqlParameter("@processorFamily", processorFamily),
                            new SqlParameter("@status", status),
                            new SqlParameter("@procUpgrade", procUpgrade),
                            new SqlParameter("@coreCount", coreCount),
                            new SqlParameter("@procCharacteristics", procCharacteristics),
                            new SqlParameter("@processorID", processorID),
                            new SqlParameter("@manufacturer", manufacturer),
                            new SqlParameter("@externalClock", externalClock),
                            new SqlParameter("@assetTag", assetTag),
                            new SqlParameter("@version", version),
                            new SqlParameter("@currentSpeed", currentSpeed),
                            new SqlParameter("@processorType", processorType),
                            new SqlParameter("@serialNumber", serialNumber),
                            new SqlParameter("@coreEnabled", coreEnabled),
                            new SqlParameter("@threadCount", threadCount),
                            new SqlParameter("@voltage", voltage),
                            new SqlParameter("@socketDesignation", socketDesignation),
                            new SqlParameter("@maxSpeed", maxSpeed),                                                        
                            new SqlParameter("@cpuNumber", cpuNumber)
                        };

                        // The casts limit only the free-text columns to 100 characters; numeric
                        // and code columns rely on implicit conversion.
                        string sql = @"
                            INSERT INTO Asset_SMBios_Processor(
                                     SMBios_ProcessorGuid
                                    ,DeviceGuid
                                    ,DateCreated
                                    ,DateModified

                                    ,AssetTag
                                    ,CoreCount
                                    ,CoreEnabled
                                    ,CpuNumber
                                    ,CurrentSpeed
                                    ,ExternalClock
                                    ,Manufacturer 
                                    ,MaxSpeed
                                    ,ProcCharacteristics
                                    ,ProcessorFamily
                                    ,ProcessorID
                                    ,ProcessorType
                                    ,ProcUpgrade
                                    ,SerialNumber
                                    ,SocketDesignation
                                    ,Status
                                    ,ThreadCount
                                    ,Version
                                    ,Voltage
                          )                            
                           SELECT       
                                     @meGuid
                                    ,@deviceGuid
                                    ,@dateCreated
                                    ,@dateModified 

                                    ,cast(@assetTag as nvarchar(100))
                                    ,@coreCount
                                    ,@coreEnabled
                                    ,@cpuNumber
                                    ,@currentSpeed
                                    ,@externalClock
                                    ,cast(@manufacturer as nvarchar(100))
                                    ,@maxSpeed
                                    ,@procCharacteristics
                                    ,@processorFamily
                                    ,@processorID
                                    ,@processorType
                                    ,@procUpgrade
                                    ,cast(@serialNumber as nvarchar(100))
                                    ,cast(@socketDesignation as nvarchar(100))
                                    ,@status
                                    ,@threadCount
                                    ,cast(@version as nvarchar(100))
                                    ,@voltage

                                  
                        ";

                        // If the server cannot convert any uncast text value, such as a speed or a
                        // count, the whole row fails and the catch logs this processor's element
                        // guid.
                        SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, parameters.ToArray()), -1);

                    }
                    catch (Exception ex)
                    {
                        // The processor is skipped with no row written, and the loop continues
                        // with the next instance.
                        SetupLog.Fatal(string.Format("Failed to converting data for SMBios_Processor instance: {0}. Error: {1}", instance.Item2, ex.ToString()));
                    }
                }
            }
        }


        #endregion "ME type SMBios_Processor"
        
        #region "ME type Win32_Printer"

        /// <summary>
        /// Moves each Win32 printer element into Asset_Win32_Printer, one row per element. It reads
        /// about seventy attributes, one query each.
        /// </summary>
        private static void ConvertManagedElement_Win32_Printer()
        {
            // Instances whose device link is missing still appear here. The device guid is taken
            // as stored.
            List<Tuple<Guid, Guid, DateTime>> instances = GetMEInstanaces(ME_NAME_WIN32_PRINTER, ME_TYPE_GUID_WIN32_PRINTER);

            // With no printers listed, nothing below runs and the caller still logs its success
            // line.
            if (instances.Count > 0)
            {
                foreach (var instance in instances)
                {
                    // One try per printer. A failed insert is logged with the element guid and the
                    // loop continues with the next printer.
                    try
                    {
                        // 86 reads follow, one query each, all keyed by instance.Item2. A missing
                        // or unreadable attribute gives null and a warning, never an exception.
                        string attributes = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Attributes, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Attributes);
                        string availability = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Availability, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Availability);
                        string availableJobSheets = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_AvailableJobSheets, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_AvailableJobSheets);
                        string averagePagesPerMinute = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_AveragePagesPerMinute, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_AveragePagesPerMinute);
                        string capabilities = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Capabilities, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Capabilities);
                        string capabilityDescriptions = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CapabilityDescriptions, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CapabilityDescriptions);
                        string caption = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Caption, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Caption);
                        string charSetsSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CharSetsSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CharSetsSupported);
                        string comment = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Comment, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Comment);
                        string configManagerErrorCode = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ConfigManagerErrorCode, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ConfigManagerErrorCode);
                        string configManagerUserConfig = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ConfigManagerUserConfig, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ConfigManagerUserConfig);
                        string creationClassName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CreationClassName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CreationClassName);
                        string currentCapabilities = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentCapabilities, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentCapabilities);
                        string currentCharSet = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentCharSet, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentCharSet);
                        string currentLanguage = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentLanguage, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentLanguage);
                        string currentMimeType = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentMimeType, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentMimeType);
                        string currentNaturalLanguage = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentNaturalLanguage, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentNaturalLanguage);
                        string currentPaperType = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_CurrentPaperType, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_CurrentPaperType);
                        // Named defaultAttr because default is a C# keyword. It fills the
                        // bracketed [Default] column.
                        string defaultAttr = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Default, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Default);
                        string defaultCapabilities = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultCapabilities, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultCapabilities);
                        string defaultCopies = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultCopies, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultCopies);
                        string defaultLanguage = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultLanguage, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultLanguage);
                        string defaultMimeType = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultMimeType, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultMimeType);
                        string defaultNumberUp = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultNumberUp, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultNumberUp);
                        string defaultPaperType = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultPaperType, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultPaperType);
                        string defaultPriority = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DefaultPriority, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DefaultPriority);
                        string description = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Description, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Description);
                        string detectedErrorState = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DetectedErrorState, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DetectedErrorState);
                        // Stored as the printer's own DeviceID text. The device link for the row
                        // is the separate @deviceGuid taken from instance.Item1.
                        string deviceID = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DeviceID, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DeviceID);
                        string direct = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Direct, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Direct);
                        string doCompleteFirst = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DoCompleteFirst, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DoCompleteFirst);
                        string driverName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_DriverName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_DriverName);
                        string enableBIDI = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_EnableBIDI, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_EnableBIDI);
                        string enableDevQueryPrint = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_EnableDevQueryPrint, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_EnableDevQueryPrint);
                        string errorCleared = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ErrorCleared, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ErrorCleared);
                        string errorDescription = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ErrorDescription, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ErrorDescription);
                        string errorInformation = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ErrorInformation, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ErrorInformation);
                        string extendedDetectedErrorState = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ExtendedDetectedErrorState, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ExtendedDetectedErrorState);
                        string extendedPrinterStatus = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ExtendedPrinterStatus, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ExtendedPrinterStatus);
                        string hidden = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Hidden, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Hidden);
                        string horizontalResolution = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_HorizontalResolution, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_HorizontalResolution);
                        string installDate = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_InstallDate, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_InstallDate);
                        string jobCountSinceLastReset = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_JobCountSinceLastReset, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_JobCountSinceLastReset);
                        string keepPrintedJobs = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_KeepPrintedJobs, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_KeepPrintedJobs);
                        string languagesSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_LanguagesSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_LanguagesSupported);
                        string lastErrorCode = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_LastErrorCode, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_LastErrorCode);
                        string local = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Local, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Local);
                        string location = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Location, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Location);
                        string markingTechnology = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_MarkingTechnology, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MarkingTechnology);
                        string maxCopies = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_MaxCopies, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MaxCopies);
                        string maxNumberUp = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_MaxNumberUp, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MaxNumberUp);
                        string maxSizeSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_MaxSizeSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MaxSizeSupported);
                        string mimeTypesSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_MimeTypesSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_MimeTypesSupported);
                        string name = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Name, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Name);
                        string naturalLanguagesSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_NaturalLanguagesSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_NaturalLanguagesSupported);
                        string network = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Network, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Network);
                        string paperSizesSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PaperSizesSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PaperSizesSupported);
                        string paperTypesAvailable = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PaperTypesAvailable, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PaperTypesAvailable);
                        // Named printerParameters so it does not clash with the parameters list
                        // below. It still binds to @parameters.
                        string printerParameters = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Parameters, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Parameters);
                        string pNPDeviceID = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PNPDeviceID, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PNPDeviceID);
                        string portName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PortName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PortName);
                        string powerManagementCapabilities = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PowerManagementCapabilities, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PowerManagementCapabilities);
                        string powerManagementSupported = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PowerManagementSupported, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PowerManagementSupported);
                        string printerPaperNames = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrinterPaperNames, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrinterPaperNames);
                        string printerState = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrinterState, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrinterState);
                        string printerStatus = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrinterStatus, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrinterStatus);
                        string printJobDataType = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrintJobDataType, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrintJobDataType);
                        string printProcessor = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_PrintProcessor, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_PrintProcessor);
                        string priority = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Priority, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Priority);
                        string published = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Published, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Published);
                        string queued = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Queued, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Queued);
                        string rawOnly = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_RawOnly, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_RawOnly);
                        string separatorFile = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_SeparatorFile, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SeparatorFile);
                        string serverName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ServerName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ServerName);
                        string shared = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Shared, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Shared);
                        string shareName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_ShareName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_ShareName);
                        string spoolEnabled = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_SpoolEnabled, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SpoolEnabled);
                        string startTime = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_StartTime, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_StartTime);
                        string status = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_Status, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_Status);
                        string statusInfo = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_StatusInfo, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_StatusInfo);
                        string systemCreationClassName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_SystemCreationClassName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SystemCreationClassName);
                        string systemName = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_SystemName, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_SystemName);
                        string timeOfLastReset = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_TimeOfLastReset, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_TimeOfLastReset);
                        string untilTime = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_UntilTime, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_UntilTime);
                        string verticalResolution = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_VerticalResolution, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_VerticalResolution);
                        // Last of the reads. After it, each of the 86 values is a string or null,
                        // and nothing in this method inspects them before the insert.
                        string workOffline = GetManagedElementAttributeValue(instance.Item2, ME_ATTRIBUTE_NAME_WIN32_PRINTER_WorkOffline, ME_ATTRIBUTE_TYPE_GUID_WIN32_PRINTER_WorkOffline);
                        


                        // 90 parameters: four for the row key, device link and dates, then one per
                        // attribute. Their order here is free because SqlClient binds by name;
                        // only the SQL column and SELECT lists must match each other by position.
                        List<SqlParameter> parameters = new List<SqlParameter>() 
                        {
                            new SqlParameter("meGuid", instance.Item2),
                            new SqlParameter("@deviceGuid", instance.Item1),
                            new SqlParameter("@dateCreated", instance.Item3),
                            new SqlParameter("@dateModified", DateTime.Now),
                            new SqlParameter("@attributes", attributes),
                            new SqlParameter("@availability", availability),
                            new SqlParameter("@availableJobSheets", availableJobSheets),
                            new SqlParameter("@averagePagesPerMinute", averagePagesPerMinute),
                            new SqlParameter("@capabilities", capabilities),
                            new SqlParameter("@capabilityDescriptions", capabilityDescriptions),
                            new SqlParameter("@caption", caption),
                            new SqlParameter("@charSetsSupported", charSetsSupported),
                            new SqlParameter("@comment", comment),
                            new SqlParameter("@configManagerErrorCode", configManagerErrorCode),
                            new SqlParameter("@configManagerUserConfig", configManagerUserConfig),
                            new SqlParameter("@creationClassName", creationClassName),
                            new SqlParameter("@currentCapabilities", currentCapabilities),
                            new SqlParameter("@currentCharSet", currentCharSet),
                            new SqlParameter("@currentLanguage", currentLanguage),
                            new SqlParameter("@currentMimeType", currentMimeType),
                            new SqlParameter("@currentNaturalLanguage", currentNaturalLanguage),
                            new SqlParameter("@currentPaperType", currentPaperType),
                            new SqlParameter("@defaultAttr", defaultAttr),
                            new SqlParameter("@defaultCapabilities", defaultCapabilities),
                            new SqlParameter("@defaultCopies", defaultCopies),
                            new SqlParameter("@defaultLanguage", defaultLanguage),
                            new SqlParameter("@defaultMimeType", defaultMimeType),
                            new SqlParameter("@defaultNumberUp", defaultNumberUp),
                            new SqlParameter("@defaultPaperType", defaultPaperType),
                            new SqlParameter("@defaultPriority", defaultPriority),
                            new SqlParameter("@description", description),
                            new SqlParameter("@detectedErrorState", detectedErrorState),
                            new SqlParameter("@deviceID", deviceID),
                            new SqlParameter("@direct", direct),
                            new SqlParameter("@doCompleteFirst", doCompleteFirst),
                            new SqlParameter("@driverName", driverName),
                            new SqlParameter("@enableBIDI", enableBIDI),
                            new SqlParameter("@enableDevQueryPrint", enableDevQueryPrint),
                            new SqlParameter("@errorCleared", errorCleared),
                            new SqlParameter("@errorDescription", errorDescription),
                            new SqlParameter("@errorInformation", errorInformation),
                            new SqlParameter("@extendedDetectedErrorState", extendedDetectedErrorState),
                            new SqlParameter("@extendedPrinterStatus", extendedPrinterStatus),
                            new SqlParameter("@hidden", hidden),
                            new SqlParameter("@horizontalResolution", horizontalResolution),
                            new SqlParameter("@installDate", installDate),
                            new SqlParameter("@jobCountSinceLastReset", jobCountSinceLastReset),
                            new SqlParameter("@keepPrintedJobs", keepPrintedJobs),
                            new SqlParameter("@languagesSupported", languagesSupported),
                            new SqlParameter("@lastErrorCode", lastErrorCode),
                            new SqlParameter("@local", local),
                            new SqlParameter("@location", location),
                            new SqlParameter("@markingTechnology", markingTechnology),
                            new SqlParameter("@maxCopies", maxCopies),
                            new SqlParameter("@maxNumberUp", maxNumberUp),
                            new SqlParameter("@maxSizeSupported", maxSizeSupported),
                            new SqlParameter("@mimeTypesSupported", mimeTypesSupported),
                            new SqlParameter("@name", name),
                            new SqlParameter("@naturalLanguagesSupported", naturalLanguagesSupported),
                            new SqlParameter("@network", network),
                            new SqlParameter("@paperSizesSupported", paperSizesSupported),
                            new SqlParameter("@paperTypesAvailable", paperTypesAvailable),
                            new SqlParameter("@parameters", printerParameters),
                            new SqlParameter("@pNPDeviceID", pNPDeviceID),
                            new SqlParameter("@portName", portName),
                            new SqlParameter("@powerManagementCapabilities", powerManagementCapabilities),
                            new SqlParameter("@powerManagementSupported", powerManagementSupported),
                            new SqlParameter("@printerPaperNames", printerPaperNames),
                            new SqlParameter("@printerState", printerState),
                            new SqlParameter("@printerStatus", printerStatus),
                            new SqlParameter("@printJobDataType", printJobDataType),
                            new SqlParameter("@printProcessor", printProcessor),
                            new SqlParameter("@priority", priority),
                            new SqlParameter("@published", published),
                            new SqlParameter("@queued", queued),
                            new SqlParameter("@rawOnly", rawOnly),
                            new SqlParameter("@separatorFile", separatorFile),
                            new SqlParameter("@serverName", serverName),
                            new SqlParameter("@shared", shared),
                            new SqlParameter("@shareName", shareName),
                            new SqlParameter("@spoolEnabled", spoolEnabled),
                            new SqlParameter("@startTime", startTime),
                            new SqlParameter("@status", status),
                            new SqlParameter("@statusInfo", statusInfo),
                            new SqlParameter("@systemCreationClassName", systemCreationClassName),
                            new SqlParameter("@systemName", systemName),
                            new SqlParameter("@timeOfLastReset", timeOfLastReset),
                            new SqlParameter("@untilTime", untilTime),
                            new SqlParameter("@verticalResolution", verticalResolution),
                            new SqlParameter("@workOffline", workOffline)
                        };

                        // Column names are bracketed because some, such as Default and Local, are
                        // reserved or ambiguous in T-SQL. The SELECT list must stay in the same
                        // order as this column list, because values are matched by position.
                        string sql = @"
                            INSERT INTO Asset_Win32_Printer(
                                 [Win32_PrinterGuid]
                                ,[DeviceGuid]
                                ,[DateCreated]
                                ,[DateModified]

                                ,[Attributes]				
                                ,[Availability]				
                                ,[AvailableJobSheets]		
                                ,[AveragePagesPerMinute]		
                                ,[Capabilities]			
                                ,[CapabilityDescriptions]	
                                ,[Caption]			
                                ,[CharSetsSupported]		
                                ,[Comment]			
                                ,[ConfigManagerErrorCode]	
                                ,[ConfigManagerUserConfig]			
                                ,[CreationClassName]		
                                ,[CurrentCapabilities]		
                                ,[CurrentCharSet]		
                                ,[CurrentLanguage]		
                                ,[CurrentMimeType]			
                                ,[CurrentNaturalLanguage]	
                                ,[CurrentPaperType]		
                                ,[Default]			
                                ,[DefaultCapabilities]		
                                ,[DefaultCopies]			
                                ,[DefaultLanguage]		
                                ,[DefaultMimeType]		
                                ,[DefaultNumberUp]		
                                ,[DefaultPaperType]		
                                ,[DefaultPriority]		
                                ,[Description]			
                                ,[DetectedErrorState]		
                                ,[DeviceID]			
                                ,[Direct]			
                                ,[DoCompleteFirst]		
                                ,[DriverName]			
                                ,[EnableBIDI]			
                                ,[EnableDevQueryPrint]		
                                ,[ErrorCleared]			
                                ,[ErrorDescription]		
                                ,[ErrorInformation]		
                                ,[ExtendedDetectedErrorState]	
                                ,[ExtendedPrinterStatus]		
                                ,[Hidden]			
                                ,[HorizontalResolution]		
                                ,[InstallDate]				
                                ,[JobCountSinceLastReset]	
                                ,[KeepPrintedJobs]		
                                ,[LanguagesSupported]		
                                ,[LastErrorCode]			
                                ,[Local]				
                                ,[Location]			
                                ,[MarkingTechnology]		
                                ,[MaxCopies]			
                                ,[MaxNumberUp]			
                                ,[MaxSizeSupported]		
                                ,[MimeTypesSupported]		
                                ,[Name]				
                                ,[NaturalLanguagesSupported]	
                                ,[Network]			
                                ,[PaperSizesSupported]		
                                ,[PaperTypesAvailable]		
                                ,[Parameters]			
                                ,[PNPDeviceID]			
                                ,[PortName]			
                                ,[PowerManagementCapabilities]	
                                ,[PowerManagementSupported]	
                                ,[PrinterPaperNames]		
                                ,[PrinterState]			
                                ,[PrinterStatus]			
                                ,[PrintJobDataType]		
                                ,[PrintProcessor]		
                                ,[Priority]			
                                ,[Published]			
                                ,[Queued]			
                                ,[RawOnly]			
                                ,[SeparatorFile]			
                                ,[ServerName]			
                                ,[Shared]			
                                ,[ShareName]			
                                ,[SpoolEnabled]			
                                ,[StartTime]			
                                ,[Status]			
                                ,[StatusInfo]			
                                ,[SystemCreationClassName]	
                                ,[SystemName]			
                                ,[TimeOfLastReset]		
                                ,[UntilTime]			
                                ,[VerticalResolution]		
                                ,[WorkOffline]			
                            )
                            SELECT
                                 @meGuid
                                ,@deviceGuid
                                ,@dateCreated
                                ,@dateModified 

                                ,@attributes				
                                ,@availability				
                                ,cast(@availableJobSheets as nvarchar(3000))
                                ,@averagePagesPerMinute
                                ,cast(@capabilities as nvarchar(3000))			
                                ,cast(@capabilityDescriptions as nvarchar(3000))
                                ,cast(@caption as nvarchar(500))			
                                ,cast(@charSetsSupported as nvarchar(3000))		
                                ,cast(@comment as nvarchar(1000))			
                                ,@configManagerErrorCode
                                ,@configManagerUserConfig
                                ,cast(@creationClassName as nvarchar(1000))		
                                ,cast(@currentCapabilities as nvarchar(3000))		
                                ,cast(@currentCharSet as nvarchar(1000))		
                                ,@currentLanguage		
                                ,cast(@currentMimeType as nvarchar(1000))			
                                ,cast(@currentNaturalLanguage as nvarchar(1000))	
                                ,cast(@currentPaperType	as nvarchar(1000))		
                                ,@defaultAttr			
                                ,cast(@defaultCapabilities as nvarchar(3000))		
                                ,@defaultCopies			
                                ,@defaultLanguage		
                                ,cast(@defaultMimeType as nvarchar(1000))		
                                ,@defaultNumberUp		
                                ,cast(@defaultPaperType	as nvarchar(1000))
                                ,@defaultPriority		
                                ,cast(@description as nvarchar(2000))			
                                ,@detectedErrorState		
                                ,cast(@deviceID as nvarchar(1000))			
                                ,@direct			
                                ,@doCompleteFirst		
                                ,cast(@driverName as nvarchar(1000))			
                                ,@enableBIDI			
                                ,@enableDevQueryPrint		
                                ,@errorCleared			
                                ,cast(@errorDescription	as nvarchar(2000))	
                                ,cast(@errorInformation as nvarchar(3000))			
                                ,@extendedDetectedErrorState	
                                ,@extendedPrinterStatus		
                                ,@hidden			
                                ,@horizontalResolution		
                                ,@installDate				
                                ,@jobCountSinceLastReset	
                                ,@keepPrintedJobs		
                                ,cast(@languagesSupported as nvarchar(3000))		
                                ,@lastErrorCode			
                                ,@local				
                                ,cast(@location as nvarchar(1000))			
                                ,@markingTechnology		
                                ,@maxCopies			
                                ,@maxNumberUp			
                                ,@maxSizeSupported		
                                ,cast(@mimeTypesSupported as nvarchar(3000))		
                                ,cast(@name	as nvarchar(1000))			
                                ,cast(@naturalLanguagesSupported as nvarchar(3000))	
                                ,@network			
                                ,cast(@paperSizesSupported	as nvarchar(3000))	
                                ,cast(@paperTypesAvailable as nvarchar(3000))		
                                ,cast(@parameters as nvarchar(1000))			
                                ,cast(@pNPDeviceID as nvarchar(1000))			
                                ,cast(@portName as nvarchar(1000))			
                                ,cast(@powerManagementCapabilities as nvarchar(3000))	
                                ,@powerManagementSupported	
                                ,cast(@printerPaperNames as nvarchar(1000))		
                                ,@printerState			
                                ,@printerStatus			
                                ,cast(@printJobDataType	as nvarchar(1000))	
                                ,cast(@printProcessor as nvarchar(1000))
                                ,@priority			
                                ,@published			
                                ,@queued			
                                ,@rawOnly			
                                ,cast(@separatorFile as nvarchar(1000))			
                                ,cast(@serverName as nvarchar(1000))			
                                ,@shared			
                                ,cast(@shareName as nvarchar(1000))			
                                ,@spoolEnabled			
                                ,@startTime			
                                ,cast(@status as nvarchar(1000))			
                                ,@statusInfo			
                                ,cast(@systemCreationClassName as nvarchar(1000))	
                                ,cast(@systemName as nvarchar(1000))			
                                ,@timeOfLastReset		
                                ,@untilTime			
                                ,@verticalResolution		
                                ,@workOffline			


                        ";

                        // Inserting one row with about ninety parameters keeps well under SQL
                        // Server's limit of 2100 parameters per request.
                        SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, parameters.ToArray()), -1);

                    }
                    catch (Exception ex)
                    {
                        // A failed printer is logged and skipped, and no partial row remains,
                        // because the insert is a single statement.
                        SetupLog.Fatal(string.Format("Failed to converting data for Win32_Printer instance: {0}. Error: {1}", instance.Item2, ex.ToString()));
                    }
                }
            }
        }

        #endregion "ME type Win32_Printer"

        #region utilities

        /// <summary>
        /// Returns the device guid, managed element guid and creation date of every instance of the given managed element type.
        /// </summary>
        private static List<Tuple<Guid, Guid, DateTime>> GetMEInstanaces(string meTypeName, Guid meTypeGuid)
        {
            // An empty list means the type has no instances. The callers then do nothing.
            var instances = new List<Tuple<Guid, Guid, DateTime>>();

            // The query, the casts and the list building share one try. A single bad row therefore
            // discards the rows already collected, and the whole type is reported as failed.
            try
            {
                // Only the type guid filters the rows. The type name is used in the error text
                // alone.
                string strSQL = @"SELECT
                                           DeviceGuid, 
                                           ManagedElementGuid,
                                           DateCreated

                                       FROM
                                           ManagedElement 
                                       WHERE
                                           ManagedElementTypeGuid = @meTypeGuid";


                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                // The type guid is the only filter. A type with no rows gives an empty list, not
                // an error.
                sqlParameters.Add(new SqlParameter("@meTypeGuid", meTypeGuid));


                // Tables[0] is the result of the single SELECT. Rows arrive in whatever order the
                // server returns them, and every converter processes them in that order.
                foreach (DataRow row in SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(strSQL, sqlParameters.ToArray())).Tables[0].Rows)
                {
                    // These direct casts assume non-null columns. A NULL in any of them throws and
                    // fails the whole list for the type.
                    Guid deviceGuid = (Guid)row["DeviceGuid"];
                    Guid meGuid = (Guid)row["ManagedElementGuid"];
                    DateTime dateCreated = (DateTime)row["DateCreated"];

                    // The tuple order fixes the meaning of Item1, Item2 and Item3 in every
                    // converter. Swapping the first two would swap the row key and the DeviceGuid
                    // link in every insert.
                    instances.Add(new Tuple<Guid, Guid, DateTime>(deviceGuid, meGuid, dateCreated));
                }
            }
            catch (Exception ex)
            {
                // Wrapping the exception turns it into one whose message carries the type name and
                // guid. Callers catch it at the per-type level, so no instance of that type is
                // converted.
                throw new Exception(string.Format("Failed to retrieve the instances of ManagedElement: {0}, ManagedElementTypeGuid:{1}. Error: {2}", meTypeName, meTypeGuid, ex.ToString()));               
            }
            // Reached only when every row was read cleanly. Any failure has already been turned
            // into a throw above.
            return instances;
        }

        /// <summary>
        /// Returns one attribute of one managed element as text, whatever column type it was stored
        /// in. Returns null when the attribute is missing or cannot be read, and never throws.
        /// </summary>
        private static string GetManagedElementAttributeValue(Guid meGuid, string attributeName, Guid attributeTypeGuid)
        {
            // Starting from null lets the method reach the single return below whether the query
            // found a row, found none, or threw.
            string value = null;
            // The query takes the first non-null storage column in the order text, number, date,
            // guid, boolean. A row with TextValue NULL and NumericValue 2.7 yields "2", because
            // the number is cast to BIGINT before it becomes text, and a row whose TextValue is
            // "abc" yields "abc" even if NumericValue is also set.
            try
            {
                // The join to ManagedElement means attribute rows whose element no longer exists
                // are never returned.
                string strSQL = @"
                                SELECT 
                                     ADATA.ManagedElementAttributeTypeGuid		        										
		                            ,COALESCE(ADATA.TextValue, CAST(CAST(ADATA.NumericValue AS BIGINT) AS NVARCHAR(50)), CAST(ADATA.DateTimeValue AS NVARCHAR(50)), CAST(ADATA.GuidValue AS NVARCHAR(50)), CAST(ADATA.BooleanValue AS NVARCHAR(5)),  NULL) AS AttributeValue		
		                            FROM 
                                    ManagedElementAttributeData ADATA 
                                INNER JOIN 
                                    ManagedElement ELMT 
                                ON
                                    ADATA.ManagedElementGuid = ELMT.ManagedElementGuid
                                WHERE
                                    ELMT.ManagedElementGuid = @meGuid  AND
                                    ADATA.ManagedElementAttributeTypeGuid = @attributeTypeGuid";


                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                // Both the element guid and the attribute type guid filter the rows. The attribute
                // name never reaches the query.
                sqlParameters.Add(new SqlParameter("@meGuid", meGuid));
                sqlParameters.Add(new SqlParameter("@attributeTypeGuid", attributeTypeGuid));


                // One query per call. The converters call this once per attribute per instance, so
                // most of the queries in a run are issued here.
                DataSet ds = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(strSQL, sqlParameters.ToArray()));
                // Only the first row is read. If an element held two rows for the same attribute
                // type, which one wins depends on the order the server returns them in, because
                // the query has no ORDER BY.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A matching row whose coalesced value is NULL holds DBNull, so this cast
                    // throws. The catch below then logs a warning and the attribute comes back as
                    // null, the same as when no row exists.
                    value = (string)ds.Tables[0].Rows[0]["AttributeValue"];
                }
            }
            catch (Exception ex)
            {
                // This is a warning, not an error. A single unreadable attribute must not block
                // the rest of the instance from being inserted.
                SetupLog.Warn(string.Format("Failed to retrieve data for attribute:{0}.  Null value will be used for this attribute. ManagedElementGuid: {1}, AttributeTypeGuid:{2}. Error:{3}", attributeName, meGuid, attributeTypeGuid, ex.ToString()));
            }

            // null here covers a missing attribute, a failed query, and a row whose value columns
            // are all NULL.
            return value;
        }

        #endregion utilities
    }
}
