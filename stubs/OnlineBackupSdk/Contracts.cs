// Stand-in for the contract types of the vendor online-backup SDK (SOS.SDK): only the members that
// OlbConnector uses, written from its calls.
using System;

namespace SOS.SDK.Contracts.DataContracts
{
    public class IdentityContract { public Guid Token { get; set; } }

    public class CredentialsContract
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }

    public class InternetSettingsContract
    {
        public bool ProxyEnable { get; set; }
        public string Address { get; set; }
        public ushort Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }

    public class CountAndSizeContract
    {
        public long Count { get; set; }
        public long SizeBytes { get; set; }

        internal void Add(long size) { Count++; SizeBytes += size; }
        internal CountAndSizeContract Copy() { return new CountAndSizeContract { Count = Count, SizeBytes = SizeBytes }; }
    }

    /// <summary>One stored file; Path is relative to the backup storage and to the original root.</summary>
    public class RecoveryItemContract
    {
        public string Path { get; set; }
        public long SizeBytes { get; set; }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Enums
{
    public enum BackupStatesContract { Idle, Running, Paused, Completed, Cancelled, Failed }
    public enum JobStatesContract { Started, InProgress, Completed, Failed }
    public enum ConflictResolutionContract { Overwrite, Skip }
}

namespace SOS.SDK.Contracts.DataContracts.Jobs
{
    using SOS.SDK.Contracts.DataContracts.Enums;

    public abstract class JobSessionContract
    {
        public Guid? JobId { get; set; }
        public string AccountLogin { get; set; }
        public JobStatesContract State { get; set; }
        public DateTime? StartedUtc { get; set; }
        public DateTime? CompletedUtc { get; set; }
        public int ProgressPercentage { get; set; }
        public string ErrorMessage { get; set; }

        internal virtual JobSessionContract Snapshot() { return (JobSessionContract)MemberwiseClone(); }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Jobs.Backup
{
    using SOS.SDK.Contracts.DataContracts.Enums;

    public class OnlineBackupJobProgressContract
    {
        public CountAndSizeContract Failed { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract Uploaded { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract Unchanged { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract Total { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract BackupSet { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract Modified { get; set; } = new CountAndSizeContract();
    }

    public class OnlineBackupJobSessionContract : JobSessionContract
    {
        public BackupStatesContract BackupState { get; set; }
        public OnlineBackupJobProgressContract Progress { get; set; }

        internal override JobSessionContract Snapshot()
        {
            var s = (OnlineBackupJobSessionContract)base.Snapshot();
            if (Progress != null)
                s.Progress = new OnlineBackupJobProgressContract
                {
                    Failed = Progress.Failed.Copy(), Uploaded = Progress.Uploaded.Copy(), Unchanged = Progress.Unchanged.Copy(),
                    Total = Progress.Total.Copy(), BackupSet = Progress.BackupSet.Copy(), Modified = Progress.Modified.Copy()
                };
            return s;
        }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Jobs.Recovery
{
    public class RecoveryJobProgressContract
    {
        public CountAndSizeContract Failed { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract Total { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract InProgress { get; set; } = new CountAndSizeContract();
        public CountAndSizeContract Completed { get; set; } = new CountAndSizeContract();
    }

    public class RecoveryJobSessionContract : JobSessionContract
    {
        public RecoveryJobProgressContract Progress { get; set; }

        internal override JobSessionContract Snapshot()
        {
            var s = (RecoveryJobSessionContract)base.Snapshot();
            if (Progress != null)
                s.Progress = new RecoveryJobProgressContract
                {
                    Failed = Progress.Failed.Copy(), Total = Progress.Total.Copy(),
                    InProgress = Progress.InProgress.Copy(), Completed = Progress.Completed.Copy()
                };
            return s;
        }
    }

    public class RefreshRecoveryInfoJobSessionContract : JobSessionContract
    {
        public long RefreshedCount { get; set; }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Requests
{
    using SOS.SDK.Contracts.DataContracts.Enums;

    public abstract class RequestBase { public IdentityContract Identity { get; set; } }

    public class SignInRequest { public CredentialsContract Credentials { get; set; } }
    public class SignOutRequest : RequestBase { }
    public class SubscribeCallbackRequest : RequestBase { }
    public class RunOnlineBackupJobRequest : RequestBase
    {
        public string WindowsUser { get; set; }
        public string CallingProcessName { get; set; }
    }
    public class PauseOnlineBackupRequest : RequestBase { }
    public class ResumeOnlineBackupRequest : RequestBase { }
    public class CancelOnlineBackupRequest : RequestBase { }
    public class SetInternetSettingsRequest : RequestBase { public InternetSettingsContract InternetSettings { get; set; } }
    public class RunRefreshRecoveryInfoJobRequest : RequestBase { }
    public class GetRecoveryItemsRequest : RequestBase { }
    public class RunRecoveryJobRequest : RequestBase
    {
        public RecoveryItemContract[] Items { get; set; }
        public string RestoreDestination { get; set; }
        public ConflictResolutionContract ConflictResolution { get; set; }
        public bool IncludePath { get; set; }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Responses
{
    public class SignInResponse { public IdentityContract Identity { get; set; } }
    public class GetRecoveryItemsResponse { public RecoveryItemContract[] Items { get; set; } }
}
