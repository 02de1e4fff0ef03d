namespace LANRITOR.OM.Desktop
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // Service contract of the per-session desktop service; DesktopReporter (041) holds the client.
    [ServiceContract(Namespace = "http://quaveno.com/ManagedWorkplace/OMDesktop/2010_0")]
    public interface IOMDesktopService : IWUANotifier
    {
        [OperationContract]
        AllowDenyResult GetUserConsent(UserConsentCredentials ucc);

        [OperationContract]
        bool IsOnline();

        [OperationContract(IsOneWay = true)]
        void OmStatus(OMLSTATUS status);
    }

    // Patch and reboot notifications, in their own (default) contract namespace as the client's
    // actions name them.
    [ServiceContract]
    public interface IWUANotifier
    {
        [OperationContract]
        WUANotifierResult_SelectedPatches RequestPermission(WUANotificationInfo info);

        [OperationContract]
        void SubmitProgress(WUAProgressInfo info);

        [OperationContract]
        WUANotifierResult NotifyRebootRequired();

        [OperationContract]
        WUANotifierResult NotifyRebootRequiredWithInfo(RebootInfo info);

        [OperationContract]
        void CancelPatchNotifications();
    }

    [DataContract]
    public enum AllowDenyResult
    {
        [EnumMember] Yes = 1,
        [EnumMember] No = 2,
        [EnumMember] Timeout = 3,
        [EnumMember] Ignored = 4,
        [EnumMember] NoActiveUsers = 5,
        [EnumMember] CommunicationError = 6,
        [EnumMember] NOTSUPPORTED = 7,
    }

    [DataContract]
    public enum OMLSTATUS
    {
        [EnumMember] OML_UNKNOWN = 0,
        [EnumMember] OML_STARTED = 1,
        [EnumMember] OML_RUNNING = 2,
        [EnumMember] OML_STOPPED = 3,
        [EnumMember] OML_RAS_CONNECTED = 4,
        [EnumMember] OML_RAS_DISCONNECTED = 5,
        [EnumMember] OML_RAS_REQUEST = 6,
        [EnumMember] OML_SC_CONNECTED = 7,
        [EnumMember] OML_SC_NOTCONNECTED = 8,
        [EnumMember] OML_ONSITE = 9,
        [EnumMember] OML_OFFSITE = 10,
    }

    [DataContract]
    public enum WUAInfoType
    {
        [EnumMember] Download = 0,
        [EnumMember] Install = 1,
    }

    [DataContract]
    public enum WUANotifierResult
    {
        [EnumMember] Ok = 0,
        [EnumMember] Postpone = 1,
        [EnumMember] Error = 2,
    }

    [DataContract]
    public class WUANotificationInfo
    {
        [DataMember]
        public WUAInfoType infoType;
    }

    [DataContract]
    public class WUANotifierResult_SelectedPatches
    {
        [DataMember]
        public WUANotifierResult wuaNotifierResult;
    }

    [DataContract]
    public class RebootInfo
    {
    }

    [DataContract]
    public class WUAProgressInfo
    {
        [DataMember]
        public WUAInfoType infoType;
    }
}
