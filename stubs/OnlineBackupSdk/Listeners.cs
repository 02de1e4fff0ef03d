// Stand-in for the job listeners of the vendor online-backup SDK (SOS.SDK): a listener gets the
// events of one kind of job and WaitForCompletion blocks until the job named by FilterJobId ends.
using System;
using System.Collections.Generic;
using System.Threading;
using SOS.SDK.Contracts.DataContracts.Jobs;

namespace SOS.SDK.Tools.Listeners
{
    public enum JobEventKind { Started, Progress, StateChanged, Completed }

    internal interface IJobListener
    {
        void Raise(JobEventKind kind, JobSessionContract session);
    }

    public class JobListener<T> : IJobListener, IDisposable where T : JobSessionContract
    {
        private readonly Action<T>[] _callbacks;
        private readonly Action<IJobListener> _onDispose;
        private readonly List<KeyValuePair<JobEventKind, T>> _early = new List<KeyValuePair<JobEventKind, T>>();
        private readonly ManualResetEvent _completed = new ManualResetEvent(false);
        private Guid? _filterJobId;
        private bool _filterSet;

        internal JobListener(Action<T> onStarted, Action<T> onProgress, Action<T> onStateChanged, Action<T> onCompleted, Action<IJobListener> onDispose)
        {
            _callbacks = new[] { onStarted, onProgress, onStateChanged, onCompleted };
            _onDispose = onDispose;
        }

        /// <summary>Events that came before the filter was set are held and replayed for the filtered job.</summary>
        public Guid? FilterJobId
        {
            get { return _filterJobId; }
            set
            {
                lock (_early)
                {
                    _filterJobId = value;
                    _filterSet = true;
                    foreach (var e in _early)
                        Deliver(e.Key, e.Value);
                    _early.Clear();
                }
            }
        }

        void IJobListener.Raise(JobEventKind kind, JobSessionContract session)
        {
            var s = session as T;
            if (s == null) return;
            lock (_early)
            {
                if (!_filterSet) _early.Add(new KeyValuePair<JobEventKind, T>(kind, s));
                else Deliver(kind, s);
            }
        }

        private void Deliver(JobEventKind kind, T s)
        {
            if (_filterJobId.HasValue && s.JobId != _filterJobId) return;
            var cb = _callbacks[(int)kind];
            if (cb != null) cb(s);
            if (kind == JobEventKind.Completed) _completed.Set();
        }

        public void WaitForCompletion() { _completed.WaitOne(); }

        public void Dispose() { _onDispose(this); }
    }
}

namespace SOS.SDK.Tools.Listeners.AggregatedListeners
{
    using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
    using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;

    public class OnlineBackupJobListener : JobListener<OnlineBackupJobSessionContract>
    {
        internal OnlineBackupJobListener(Action<OnlineBackupJobSessionContract> a, Action<OnlineBackupJobSessionContract> b, Action<OnlineBackupJobSessionContract> c, Action<OnlineBackupJobSessionContract> d, Action<IJobListener> x) : base(a, b, c, d, x) { }
    }

    public class RefreshRecoveryInfoJobListener : JobListener<RefreshRecoveryInfoJobSessionContract>
    {
        internal RefreshRecoveryInfoJobListener(Action<RefreshRecoveryInfoJobSessionContract> a, Action<RefreshRecoveryInfoJobSessionContract> b, Action<RefreshRecoveryInfoJobSessionContract> c, Action<RefreshRecoveryInfoJobSessionContract> d, Action<IJobListener> x) : base(a, b, c, d, x) { }
    }

    public class RecoveryJobListener : JobListener<RecoveryJobSessionContract>
    {
        internal RecoveryJobListener(Action<RecoveryJobSessionContract> a, Action<RecoveryJobSessionContract> b, Action<RecoveryJobSessionContract> c, Action<RecoveryJobSessionContract> d, Action<IJobListener> x) : base(a, b, c, d, x) { }
    }
}
