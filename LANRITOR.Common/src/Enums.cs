/*
 * Declares shared enumerations with no behaviour. Where members are numbered implicitly, their
 * values follow declaration order, and several sets leave gaps or use other underlying types, so
 * any code that converts these to numbers depends on the exact values below.
 */
namespace LANRITOR.Common
{
    /// <summary>
    /// Backed by short; 4 is unused, and Other sits at 255, outside the consecutive range.
    /// </summary>
    public enum Folder : short
    {
        Script = 1,
        Template = 2,
        Report = 3,
        Images = 5,
        SnmpMib = 6,
        PatchMetaData = 7,
        SitePrepUtility = 8,
        OMInstallTemplate = 9,
        OMBrandingIconDesktop = 10,
        OMBrandingIconStatusUp = 11,
        OMBrandingIconStatusDown = 12,
        Certificate = 13,
        PrinterTransform = 14,
        Connector = 15,
        ServiceModule = 16,
        MigrationData = 17,
        Temp = 18,
        RemoteControl = 19,
        Other = 255
    }

    public enum AMTPowerStatus
    {
        up = 0,
        down = 1
    }

    public enum AMTDeviceStatus
    {
        up = 0,
        down = 1
    }

    public enum AMTKVMOptinPolicy
    {
        Disabled = 0,
        Enabled = 1
    }

    [System.Serializable()]
    public enum InterfaceModeType
    { // Provision.IPConfiguration.ConfigurationEntries.UserConfiguration.InterfaceMode
        SEPARATE_MAC_ADDRESS = 0, // System generates new mac address
        SHARED_MAC_ADDRESS = 1 // System uses the host’s mac address
    };

    /// <summary>
    /// Each base value is a single bit and the paired members OR two of them, for example
    /// EnableSOL_DisableIDER is 0x01 | 0x08 = 9. The type has no Flags attribute, so ToString of an
    /// unnamed combination prints the number.
    /// </summary>
    [System.Serializable()]
    public enum EnableDisableSOLIDER
    {
        // Provision.AMTOM.EISOLIDER
        None = 0,
        EnableSOL = 0x01,
        DisableSOL = 0x02,
        EnableIDER = 0x04,
        DisableIDER = 0x08,
        EnableSOL_EnableIDER = EnableSOL | EnableIDER,
        EnableSOL_DisableIDER = EnableSOL | DisableIDER,
        DisableSOL_EnableIDER = DisableSOL | EnableIDER,
        DisableSOL_DisableIDER = DisableSOL | DisableIDER
    }

    public enum DuplexMode
    {
        // Provision.IPConfiguration.ConfigurationEntries.AMTNetwork.DuplexMode
        HalfDuplex = 0,
        FullDuplex = 1
    }

    /// <summary>
    /// Backed by uint with four explicit, non-consecutive values; a cast from any other number
    /// yields an unnamed value.
    /// </summary>
    public enum LinkPolicyType : uint
    // Provision.AMTOM.LinkPolicyType
    {
        AVAILABLE_ON_AC_S0 = 1,
        AVAILABLE_ON_AC_SX = 14,
        AVAILABLE_ON_DC_S0 = 16,
        AVAILABLE_ON_DC_SX = 224
    }
    public enum BulkLoadMethodEnum
    {
        // for a developer attempting to diagnose/test performance
        BulkCopy = 0,
        BulkCopyTableLock = 10, // BulkCopy with TableLock to lock down the destination table for the duration of the operation
        TvpDataTable = 20, // using DataTable internally
        TvpDataTableInTransaction = 30, // as TvpDataTable, but wrapped in a transaction
        TvpStreaming = 40, // no DataTable; streams directly off the source
        TvpStreamingInTransaction = 50 // as TvpStreaming, but wrapped in a transaction
    }

    /// <summary>
    /// Single device types run from 0 to 17 and the union members start at 97. They are plain
    /// values, not bit combinations, so a union cannot be matched against single types with bit
    /// masks.
    /// </summary>
    public enum DeviceType
    {
        Any = 0,
        Workstation = 1,
        Server = 2,
        Printer = 3,
        Router = 4,
        Switch = 5,
        Firewall = 6,
        PrintServer = 7,
        Smartphone = 8,
        Tablet = 9,
        GameConsole = 10,
        VoipAdapter = 11,
        Unknown = 12,
        VMGuest = 13,
        VMHost = 14,
        AppleMAC = 15,

        Unix = 16,
        Laptop = 17,

        // Here onwards the enums declared are unions
        Mobile = 97,
        Windows = 98,
        Network = 99,
    }

    /// <summary>
    /// Each group is one bit, so sets combine with OR: Group1 | Group3 is 5, and GroupAll is 0x3F,
    /// which is 63.
    /// </summary>
    [System.Flags]
    public enum GroupFlags
    {
        Group1 = 0x01,
        Group2 = 0x02,
        Group3 = 0x04,
        Group4 = 0x08,
        Group5 = 0x10,
        Group6 = 0x20,
        GroupAll = Group1 | Group2 | Group3 | Group4 | Group5 | Group6
    }

    /// <summary>
    /// Implicitly numbered 0 to 5 in declaration order, so inserting a member changes every later
    /// value.
    /// </summary>
    public enum DomainRole
    {
        StandaloneWorkstation,
        MemberWorkstation,
        StandaloneServer,
        MemberServer,
        BackupDomainController,
        PrimaryDomainController
    }

    /// <summary>
    /// These implicit values 0 to 7 differ from DataTypeEnum's explicit ones: Int is 5 here but 7
    /// there, so one cannot be cast to the other.
    /// </summary>
    public enum ClrType
    {
        // provides mapping between CLR types and SQL inference enums
        Bool,
        Byte,
        DateTime,
        Float,
        Guid,
        Int,
        Long,
        String
    }
    public enum MWApplication : short
    {
        SCMonitor = 1,
        MWExpertSystem = 2,
        OMNetworkService = 3,
        SCWebApplication = 4,
        SCMessaging = 5,
        VarAdmin = 6,
        Unknown = 99
    }
    /// <summary>
    /// NotSet is -1 and Off is 0; the rest follow implicitly, so TimingSummary is 1 and All is 5.
    /// </summary>
    public enum LoggingLevel
    {
        NotSet = -1,
        Off = 0,
        TimingSummary,
        TimingAll,
        MemorySummary,
        MemoryAll,
        All,
    }
    /// <summary>
    /// Backed by short; 9 is skipped between Long and String.
    /// </summary>
    public enum DataTypeEnum : short
    {
        Bool = 1,
        Byte = 2,
        DateTime = 3,
        Float = 4,
        Guid = 5,
        Short = 6,
        Int = 7,
        Long = 8,
        String = 10,
        String128 = 11,
    }

    public enum DeviceRoleCategory
    {
        Unknown = 0,
        NetworkDevice = 1,
        Server = 2,
        Workstation = 3,
    }

    /// <summary>
    /// 8 is skipped between PizzaBox and PhoneOrTablet.
    /// </summary>
    public enum HardwareType
    {
        Unknown = 0,
        Desktop = 1,
        Laptop = 2,
        Tablet = 3,
        MobilePhone = 4,
        RackMount = 5,
        Printer = 6,
        PizzaBox = 7,
        PhoneOrTablet = 9,
        VoipPhone = 10,
    }

    /// <summary>
    /// Basic is 1 and the rest follow implicitly, so Kerberos is 5.
    /// </summary>
    public enum AuthenticationType
    {
        None = 0,
        Basic = 1,
        Digest,
        Negotiate,
        NTLM,
        Kerberos,
    }

    public enum AutomationPackageActionType
    {
        RunNextScript = 1,
        StopExecution = 2,
        ExitFromBranching = 3,
    }

    public enum AutomationPackageNodeCondition
    {
        ReturnCodeEquals = 1,
        ReturnCodeNotEquals = 2,
        StandardErrorEquals = 3,
        StandardErrorNotEquals = 4,
        StandardErrorContains = 5,
        StandardErrorNotContains = 6,
        StandardErrorRegex = 7,
        StandardOutputEquals = 8,
        StandardOutputNotEquals = 9,
        StandardOutputContains = 10,
        StandardOutputNotContains = 11,
        StandardOutputRegex = 12,
    }

    public enum AutomationPackageTargetOSType {
        Windows = 1,
        Mac = 2,
        UnixAndLinux = 3,
        QuickTaskBasedOnScriptDefined = 4
    }
}
