// Stand-in for the vendor online-backup SDK client (SOS.SDK.InfrascaleClient) and for the backup
// agent it talks to over net.pipe (Mono has no named-pipe transport). The agent's state lives in one
// folder, %OLB_AGENT_DIR% (default: <CommonApplicationData>\SAgentOnlineBackupService):
//   settings.xml  the account (Login, Password), the BackupSet folders and the InternetSettings;
//   Storage\      the backed-up files, under their path without the root;
//   backup.state  the state of the online backup (Running, Paused, Cancelled, Completed, ...),
//                 which pause/resume/cancel from another process change and a running job follows.
// Jobs run on a worker thread and report to the listeners after SubscribeCallback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.ServiceModel;
using System.Threading;
using System.Xml.Serialization;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Contracts.DataContracts.Jobs;
using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Contracts.DataContracts.Responses;
using SOS.SDK.Tools.Listeners;
using SOS.SDK.Tools.Listeners.AggregatedListeners;

namespace SOS.SDK
{
    public interface IInfrascaleClient
    {
        void Connect();
        void Disconnect();
        SignInResponse SignIn(SignInRequest request);
        void SignOut(SignOutRequest request);
        void SubscribeCallback(SubscribeCallbackRequest request);
        OnlineBackupJobListener ListenOnlineBackupJob(Action<OnlineBackupJobSessionContract> onStarted, Action<OnlineBackupJobSessionContract> onProgress, Action<OnlineBackupJobSessionContract> onStateChanged, Action<OnlineBackupJobSessionContract> onCompleted);
        OnlineBackupJobSessionContract RunOnlineBackupJob(RunOnlineBackupJobRequest request);
        void PauseOnlineBackup(PauseOnlineBackupRequest request);
        void ResumeOnlineBackup(ResumeOnlineBackupRequest request);
        void CancelOnlineBackup(CancelOnlineBackupRequest request);
        void SetInternetSettings(SetInternetSettingsRequest request);
        RefreshRecoveryInfoJobListener ListenRefreshRecoveryInfoJob(Action<RefreshRecoveryInfoJobSessionContract> onStarted, Action<RefreshRecoveryInfoJobSessionContract> onProgress, Action<RefreshRecoveryInfoJobSessionContract> onStateChanged, Action<RefreshRecoveryInfoJobSessionContract> onCompleted);
        RefreshRecoveryInfoJobSessionContract RunRefreshRecoveryInfoJob(RunRefreshRecoveryInfoJobRequest request);
        GetRecoveryItemsResponse GetRecoveryItems(GetRecoveryItemsRequest request);
        RecoveryJobListener ListenRecoveryJob(Action<RecoveryJobSessionContract> onStarted, Action<RecoveryJobSessionContract> onProgress, Action<RecoveryJobSessionContract> onStateChanged, Action<RecoveryJobSessionContract> onCompleted);
        RecoveryJobSessionContract RunRecoveryJob(RunRecoveryJobRequest request);
    }

    public class AgentSettings
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string[] BackupSet { get; set; }
        public InternetSettingsContract InternetSettings { get; set; }
    }

    public class InfrascaleClient : IInfrascaleClient
    {
        private readonly string _url;
        private readonly string _dir;
        private bool _connected;
        private string _login;
        private readonly HashSet<Guid> _identities = new HashSet<Guid>();
        private readonly HashSet<Guid> _subscribed = new HashSet<Guid>();
        private readonly List<IJobListener> _listeners = new List<IJobListener>();
        private RecoveryItemContract[] _recoveryItems = new RecoveryItemContract[0];

        public InfrascaleClient(string url, bool callbacks)
        {
            _url = url;
            _dir = Environment.GetEnvironmentVariable("OLB_AGENT_DIR");
            if (String.IsNullOrEmpty(_dir))
                _dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SAgentOnlineBackupService");
        }

        private string SettingsFile { get { return Path.Combine(_dir, "settings.xml"); } }
        private string StateFile { get { return Path.Combine(_dir, "backup.state"); } }
        private string Storage { get { return Path.Combine(_dir, "Storage"); } }

        private AgentSettings LoadSettings()
        {
            using (var s = File.OpenRead(SettingsFile))
                return (AgentSettings)new XmlSerializer(typeof(AgentSettings)).Deserialize(s);
        }

        private void SaveSettings(AgentSettings settings)
        {
            using (var s = File.Create(SettingsFile))
                new XmlSerializer(typeof(AgentSettings)).Serialize(s, settings);
        }

        private BackupStatesContract ReadState()
        {
            BackupStatesContract state;
            return File.Exists(StateFile) && Enum.TryParse(File.ReadAllText(StateFile).Trim(), out state) ? state : BackupStatesContract.Idle;
        }

        private void WriteState(BackupStatesContract state) { File.WriteAllText(StateFile, state.ToString()); }

        public void Connect()
        {
            if (!File.Exists(SettingsFile))
                throw new EndpointNotFoundException("There was no endpoint listening at " + _url + ".");
            _connected = true;
        }

        public void Disconnect() { _connected = false; }

        private void Check(RequestBase request)
        {
            if (!_connected)
                throw new CommunicationObjectFaultedException("The client is not connected.");
            if (request.Identity == null || !_identities.Contains(request.Identity.Token))
                throw new UnauthorizedAccessException("The identity is not signed in.");
        }

        public SignInResponse SignIn(SignInRequest request)
        {
            if (!_connected)
                throw new CommunicationObjectFaultedException("The client is not connected.");
            var settings = LoadSettings();
            if (request.Credentials == null || request.Credentials.Login != settings.Login || request.Credentials.Password != settings.Password)
                throw new AuthenticationException("Sign in failed: wrong login or password.");
            _login = settings.Login;
            var identity = new IdentityContract { Token = Guid.NewGuid() };
            _identities.Add(identity.Token);
            return new SignInResponse { Identity = identity };
        }

        public void SignOut(SignOutRequest request)
        {
            Check(request);
            _identities.Remove(request.Identity.Token);
        }

        public void SubscribeCallback(SubscribeCallbackRequest request)
        {
            Check(request);
            _subscribed.Add(request.Identity.Token);
        }

        private TL Listen<TL>(TL listener) where TL : IJobListener
        {
            lock (_listeners) _listeners.Add(listener);
            return listener;
        }

        private void Unlisten(IJobListener listener) { lock (_listeners) _listeners.Remove(listener); }

        private void Raise(RequestBase request, JobEventKind kind, JobSessionContract session)
        {
            if (!_subscribed.Contains(request.Identity.Token)) return;
            IJobListener[] listeners;
            lock (_listeners) listeners = _listeners.ToArray();
            foreach (var l in listeners)
                l.Raise(kind, session.Snapshot());
        }

        private T StartJob<T>(RequestBase request, T session, Action run) where T : JobSessionContract
        {
            session.JobId = Guid.NewGuid();
            session.AccountLogin = _login;
            session.StartedUtc = DateTime.UtcNow;
            session.State = JobStatesContract.Started;
            var worker = new Thread(() =>
            {
                Raise(request, JobEventKind.Started, session);
                session.State = JobStatesContract.InProgress;
                try { run(); }
                catch (Exception ex) { session.ErrorMessage = ex.Message; }
                session.State = session.ErrorMessage == null ? JobStatesContract.Completed : JobStatesContract.Failed;
                session.CompletedUtc = DateTime.UtcNow;
                Raise(request, JobEventKind.Completed, session);
            });
            worker.IsBackground = true;
            worker.Start();
            return (T)session.Snapshot();
        }

        private static string Relative(string path)
        {
            string full = Path.GetFullPath(path);
            return full.Substring(Path.GetPathRoot(full).Length);
        }

        public OnlineBackupJobListener ListenOnlineBackupJob(Action<OnlineBackupJobSessionContract> onStarted, Action<OnlineBackupJobSessionContract> onProgress, Action<OnlineBackupJobSessionContract> onStateChanged, Action<OnlineBackupJobSessionContract> onCompleted)
        {
            return Listen(new OnlineBackupJobListener(onStarted, onProgress, onStateChanged, onCompleted, Unlisten));
        }

        /// <summary>Uploads every new or changed file of the backup set into the storage.</summary>
        public OnlineBackupJobSessionContract RunOnlineBackupJob(RunOnlineBackupJobRequest request)
        {
            Check(request);
            var settings = LoadSettings();
            var session = new OnlineBackupJobSessionContract { BackupState = BackupStatesContract.Running, Progress = new OnlineBackupJobProgressContract() };
            WriteState(BackupStatesContract.Running);
            return StartJob(request, session, () =>
            {
                var p = session.Progress;
                var files = (settings.BackupSet ?? new string[0]).Where(Directory.Exists)
                    .SelectMany(d => Directory.GetFiles(d, "*", SearchOption.AllDirectories)).Select(f => new FileInfo(f)).ToList();
                foreach (var f in files) { p.BackupSet.Add(f.Length); p.Total.Add(f.Length); }
                int done = 0;
                foreach (var f in files)
                {
                    var state = ReadState();
                    while (state == BackupStatesContract.Paused)
                    {
                        if (session.BackupState != state) { session.BackupState = state; Raise(request, JobEventKind.StateChanged, session); }
                        Thread.Sleep(200);
                        state = ReadState();
                    }
                    if (state == BackupStatesContract.Cancelled) { session.BackupState = state; break; }
                    if (session.BackupState != BackupStatesContract.Running) { session.BackupState = BackupStatesContract.Running; Raise(request, JobEventKind.StateChanged, session); }

                    var stored = new FileInfo(Path.Combine(Storage, Relative(f.FullName)));
                    try
                    {
                        if (stored.Exists && stored.Length == f.Length && stored.LastWriteTimeUtc == f.LastWriteTimeUtc)
                            p.Unchanged.Add(f.Length);
                        else
                        {
                            if (stored.Exists) p.Modified.Add(f.Length);
                            Directory.CreateDirectory(stored.DirectoryName);
                            f.CopyTo(stored.FullName, true);
                            p.Uploaded.Add(f.Length);
                        }
                    }
                    catch (Exception) { p.Failed.Add(f.Length); }
                    session.ProgressPercentage = ++done * 100 / files.Count;
                    Raise(request, JobEventKind.Progress, session);
                }
                if (session.BackupState == BackupStatesContract.Running)
                    session.BackupState = p.Failed.Count > 0 ? BackupStatesContract.Failed : BackupStatesContract.Completed;
                WriteState(session.BackupState);
            });
        }

        public void PauseOnlineBackup(PauseOnlineBackupRequest request)
        {
            Check(request);
            if (ReadState() == BackupStatesContract.Running) WriteState(BackupStatesContract.Paused);
        }

        public void ResumeOnlineBackup(ResumeOnlineBackupRequest request)
        {
            Check(request);
            if (ReadState() == BackupStatesContract.Paused) WriteState(BackupStatesContract.Running);
        }

        public void CancelOnlineBackup(CancelOnlineBackupRequest request)
        {
            Check(request);
            var state = ReadState();
            if (state == BackupStatesContract.Running || state == BackupStatesContract.Paused) WriteState(BackupStatesContract.Cancelled);
        }

        public void SetInternetSettings(SetInternetSettingsRequest request)
        {
            Check(request);
            var settings = LoadSettings();
            settings.InternetSettings = request.InternetSettings;
            SaveSettings(settings);
        }

        public RefreshRecoveryInfoJobListener ListenRefreshRecoveryInfoJob(Action<RefreshRecoveryInfoJobSessionContract> onStarted, Action<RefreshRecoveryInfoJobSessionContract> onProgress, Action<RefreshRecoveryInfoJobSessionContract> onStateChanged, Action<RefreshRecoveryInfoJobSessionContract> onCompleted)
        {
            return Listen(new RefreshRecoveryInfoJobListener(onStarted, onProgress, onStateChanged, onCompleted, Unlisten));
        }

        /// <summary>Reads the list of stored files; GetRecoveryItems returns it.</summary>
        public RefreshRecoveryInfoJobSessionContract RunRefreshRecoveryInfoJob(RunRefreshRecoveryInfoJobRequest request)
        {
            Check(request);
            var session = new RefreshRecoveryInfoJobSessionContract();
            return StartJob(request, session, () =>
            {
                string root = Path.GetFullPath(Storage) + Path.DirectorySeparatorChar;
                _recoveryItems = !Directory.Exists(root) ? new RecoveryItemContract[0] :
                    Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                        .Select(f => new RecoveryItemContract { Path = f.Substring(root.Length), SizeBytes = new FileInfo(f).Length }).ToArray();
                session.RefreshedCount = _recoveryItems.Length;
                session.ProgressPercentage = 100;
            });
        }

        public GetRecoveryItemsResponse GetRecoveryItems(GetRecoveryItemsRequest request)
        {
            Check(request);
            return new GetRecoveryItemsResponse { Items = _recoveryItems };
        }

        public RecoveryJobListener ListenRecoveryJob(Action<RecoveryJobSessionContract> onStarted, Action<RecoveryJobSessionContract> onProgress, Action<RecoveryJobSessionContract> onStateChanged, Action<RecoveryJobSessionContract> onCompleted)
        {
            return Listen(new RecoveryJobListener(onStarted, onProgress, onStateChanged, onCompleted, Unlisten));
        }

        /// <summary>Copies the given stored files into the destination, keeping their path when IncludePath is set.</summary>
        public RecoveryJobSessionContract RunRecoveryJob(RunRecoveryJobRequest request)
        {
            Check(request);
            var session = new RecoveryJobSessionContract { Progress = new RecoveryJobProgressContract() };
            var items = request.Items ?? new RecoveryItemContract[0];
            foreach (var item in items) session.Progress.Total.Add(item.SizeBytes);
            return StartJob(request, session, () =>
            {
                var p = session.Progress;
                int done = 0;
                foreach (var item in items)
                {
                    string target = Path.Combine(request.RestoreDestination, request.IncludePath ? item.Path : Path.GetFileName(item.Path));
                    try
                    {
                        if (!(File.Exists(target) && request.ConflictResolution == ConflictResolutionContract.Skip))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            File.Copy(Path.Combine(Storage, item.Path), target, true);
                        }
                        p.Completed.Add(item.SizeBytes);
                    }
                    catch (Exception) { p.Failed.Add(item.SizeBytes); }
                    session.ProgressPercentage = ++done * 100 / items.Length;
                    Raise(request, JobEventKind.Progress, session);
                }
                if (p.Failed.Count > 0) session.ErrorMessage = p.Failed.Count + " file(s) could not be restored.";
            });
        }
    }
}
