using System;
using System.Collections.Generic;
using System.Configuration;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>The performance classes (Win32_PerfFormattedData_*) of a host with their display names.</summary>
    [Serializable]
    public class WmiClassCache
    {
        public List<WmiClass> WmiClasses = new List<WmiClass>();
    }

    /// <summary>
    /// The qualifiers of a formatted performance counter property and of its raw class, which
    /// say how the raw values are cooked into the formatted one.
    /// </summary>
    [Serializable]
    public class WmiPerfFormattedQualifiers
    {
        public string AutoCookRawClassQualifier;
        public string CookingTypeQualifier;
        public string CounterQualifier;
        public string PerfTimeStampQualifier;
        public string PerfTimeFreqQualifier;
        public string CounterPropertyCounterTypeQualifier;
        public string CounterPropertyDefaultScaleQualifier;
        public string CounterPropertyDataType;
    }

    /// <summary>One sample of a raw performance counter with the time stamps that cook it.</summary>
    [Serializable]
    public class WmiPerfRawValue
    {
        public ulong CounterPropertyValue;
        public ulong BasePropertyValue;
        public ulong PerfTimeStampPropertyValue;
        public ulong PerfTimeFreqPropertyValue;
        public ulong TimeStamp;
        public ulong TimeStamp100nSec;
        public ulong SystemFrequency;
        public string CounterPropertyCounterType;
        public string CounterPropertyDefaultScale;
        public string CounterPropertyDataType;
    }

    [Serializable]
    public class LastLoggedOnUser
    {
        public string UserName;
        public string Domain;
    }

    [Serializable]
    public class ProductKey
    {
        public string WindowsProductKey;
    }

    /// <summary>The Win32_ComputerSystem values the providers read.</summary>
    [Serializable]
    public class Win32_ComputerSystem
    {
        public string Name;
        public string Domain;
        public string Manufacturer;
        public string Model;
        public string UserName;
        public bool PartOfDomain;
        public ulong TotalPhysicalMemory;
    }

    /// <summary>A host or guest of a hypervisor, as found on the host.</summary>
    [Serializable]
    public class HyperVResult
    {
        public string VmType;
        public bool IsHost;
        public string HostName;
        public Guid MachineGuid;
        public string MachineName;
        public string MachineFQDN;
        public string RunningState;
        public string Address;
        public string Mac;
        public string Edition;
        public string Version;
        public bool IsDynamicMemory;
        public long MemoryCurrent;
        public long MemoryMax;
        public long MemoryMin;
        public int NumVirtualCores;
        public long StorageFree;
        public long StorageMax;
    }

    /// <summary>One installed program; its values are keyed by the names the collector gives them.</summary>
    [Serializable]
    public class SoftwareAssetInformation
    {
        public Dictionary<string, string> properties = new Dictionary<string, string>();

        public SoftwareAssetInformation(string name)
        {
            properties["Name"] = name;
        }
    }

    [Serializable]
    public class SupportAssistantInformation
    {
        public Dictionary<string, string> properties = new Dictionary<string, string>();
    }

    /// <summary>The usage record Windows keeps for an installed program (ARPCache SlowInfoCache).</summary>
    public class SlowInfoCache
    {
        public bool HasName;
        public string Name;
        public int Frequency;
        public DateTime LastUsed;
    }

    /// <summary>The &lt;WmiSettings&gt; configuration section: per-operation time-outs in seconds.</summary>
    public class WmiSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("Timeouts")]
        public NameValueConfigurationCollection Timeouts
        {
            get { return (NameValueConfigurationCollection)this["Timeouts"]; }
        }
    }

    public enum SmBiosDataType
    {
        Byte,
        Word,
        Text
    }

    /// <summary>SMBIOS memory device (type 17).</summary>
    [Serializable]
    public class BiosMemDevInfo : SmBiosStructure
    {
        public UInt16 TotalWidth;   // 0x08
        public UInt16 DataWidth;    // 0x0A
        public UInt16 Size;         // 0x0C
        public Byte DevSet;         // 0x0F
        public Byte MemType;        // 0x12
        public UInt16 TypeDetails;  // 0x13
        public UInt16 Speed;        // 0x15

        public string strDevLocator;
        public string strBankLocator;
        public string strManufacturer;
        public string strSerNumber;
        public string strAssetTag;
        public string strPartNumber;
    }

    public class SmbiosParseException : Exception
    {
        public SmbiosParseException() : base("The SMBIOS data could not be parsed") { }
        public SmbiosParseException(string message) : base(message) { }
        public SmbiosParseException(Exception innerException) : base(innerException.Message, innerException) { }
    }
}
