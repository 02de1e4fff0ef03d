namespace LANRITOR.Common
{
    /// <summary>
    /// Day value of the Windows Update ScheduledInstallDay policy: 0 every day, 1 Sunday to 7 Saturday.
    /// </summary>
    public enum ScheduledInstallDay
    {
        Everyday = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
        Saturday = 7
    }

    public enum PatchScheduleType
    {
        Daily = 1,
        Weekly = 2,
        MonthlyByDate = 3,
        MonthlyByDay = 4,
        MonthlyByDayOfWeek = 5
    }

    /// <summary>
    /// State of a cached file system object shared through FileSystemObjectCacheSynchronizer.
    /// </summary>
    public enum SynchObjectStatus
    {
        New,
        NotReady,
        Ready
    }

    /// <summary>
    /// Result of the Configurator's edits of a configuration file.
    /// </summary>
    public enum XmlDocumentStatus
    {
        OK = 0,
        ERROR = 1
    }

    /// <summary>
    /// Bits of the Active Directory userAccountControl attribute.
    /// </summary>
    public enum UserAccountControlEnum
    {
        AccountDisabled = 0x0002,
        AccountLockedOut = 0x0010,
        NoPasswordRequired = 0x0020,
        CannotChangePassword = 0x0040,
        DontExpirePasswordset = 0x10000,
        PasswordExpired = 0x800000
    }

    /// <summary>
    /// Stored as a short in the TrackerType column of the Windows event alert tables.
    /// </summary>
    public enum TrackerType : short
    {
    }

    public enum OperatingSystemFamily
    {
        Unknown
    }

    public enum NetworkRole
    {
    }

    public enum SiteCustomDiscoveryRuleType
    {
    }

    /// <summary>
    /// The WSUS form of a patch schedule: one day (or every day), the hour, and the next run when
    /// known.
    /// </summary>
    public class WSUSCompatibleSchedule
    {
        public ScheduledInstallDay ScheduledDay { get; set; }
        public int ScheduleTime { get; set; }
        public System.DateTime? NextRunTime { get; set; }
    }

    public class ItemsToSchedule
    {
        public System.Collections.Generic.List<ItemToSchedule> Items { get; set; } = new System.Collections.Generic.List<ItemToSchedule>();
    }
}

namespace LANRITOR.Common.Kernel
{
    public enum MonitorSubjectType : short
    {
        PendingUnification = 1,
        DeviceStatus = 11,
        Performance = 12,
        Configuration = 13,
        EventLog = 14,
        SnmpTrapLog = 15,
        Syslog = 16
    }
}

namespace LANRITOR.Common.Msi.Enums
{
    /// <summary>
    /// Feature states returned by MsiQueryFeatureState (msi.h).
    /// </summary>
    public enum INSTALLSTATE
    {
        INSTALLSTATE_NOTUSED = -7,
        INSTALLSTATE_BADCONFIG = -6,
        INSTALLSTATE_INCOMPLETE = -5,
        INSTALLSTATE_SOURCEABSENT = -4,
        INSTALLSTATE_MOREDATA = -3,
        INSTALLSTATE_INVALIDARG = -2,
        INSTALLSTATE_UNKNOWN = -1,
        INSTALLSTATE_BROKEN = 0,
        INSTALLSTATE_ADVERTISED = 1,
        INSTALLSTATE_ABSENT = 2,
        INSTALLSTATE_LOCAL = 3,
        INSTALLSTATE_SOURCE = 4,
        INSTALLSTATE_DEFAULT = 5
    }
}
