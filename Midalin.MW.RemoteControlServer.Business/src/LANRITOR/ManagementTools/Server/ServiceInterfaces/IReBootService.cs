using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using LANRITOR.ManagementTools.Entities;

namespace LANRITOR.ManagementTools.Server.ServiceInterfaces
{
    /// <summary>
    /// Shutdown, restart and the safe-boot setting of the target machine.
    /// </summary>
    [ServiceContract]
    public interface IReBootService
    {
        [OperationContract]
        bool IsOnline();

        [OperationContract]
        RebootManagementResult Shutdown(string shutdownMessage, uint timeout, bool forceAppsClosed, bool rebootAfterShutdown, ShutdownReason reason);

        [OperationContract]
        SafeBootOption GetSafeMode();

        [OperationContract]
        RebootManagementResult SetSafeMode(SafeBootOption mode);

        [OperationContract]
        RebootManagementResult UnsetSafeMode();
    }

    [DataContract]
    public class RebootManagementResult : OperationResult
    {
    }

    /// <summary>
    /// The reason recorded for a shutdown (Windows' SHTDN_REASON major, minor and flag values).
    /// </summary>
    [Flags]
    public enum ShutdownReason : uint
    {
        MajorOther = 0x00000000,
        MajorHardware = 0x00010000,
        MajorOperatingSystem = 0x00020000,
        MajorSoftware = 0x00030000,
        MajorApplication = 0x00040000,
        MajorSystem = 0x00050000,
        MajorPower = 0x00060000,
        MajorLegacyApi = 0x00070000,
        MinorMaintenance = 0x00000001,
        MinorInstallation = 0x00000002,
        MinorUpgrade = 0x00000003,
        MinorReconfig = 0x00000004,
        MinorSecurityFix = 0x00000012,
        FlagUserDefined = 0x40000000,
        FlagPlanned = 0x80000000
    }

    /// <summary>
    /// The boot configuration's safe-boot setting: off, minimal, with networking, with the command prompt as
    /// shell (minimal plus alternate shell) or directory services repair.
    /// </summary>
    public enum SafeBootOption
    {
        None,
        SafemodeMinimal,
        SafemodeNetwork,
        SafemodeAlternateShell,
        SafemodeDsRepair
    }

    /// <summary>
    /// A failed Windows call of the reboot back end: its error code and text.
    /// </summary>
    [Serializable]
    public class ReBootManagementFault : Exception
    {
        public int ErrorCode { get; set; }

        public string ErrorName { get; set; }

        public override string Message
        {
            get { return ErrorName; }
        }
    }
}
