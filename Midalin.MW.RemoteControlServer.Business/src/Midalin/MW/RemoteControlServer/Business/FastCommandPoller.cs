#region Using directives
using System;
using System.Reflection;
using System.Threading;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
using log4net;
#endregion

namespace Midalin.MW.RemoteControlServer.Business
{
    /// <summary>
    /// Asks the server for the fast commands of one OM (or RA server) in a loop, through the
    /// command service of the current admin proxy, and raises the event of each command's kind;
    /// while none is waiting it asks again after PollDelay.
    /// </summary>
    public class FastCommandPoller
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public static readonly FastCommandPoller Instance = new FastCommandPoller();

        private static readonly TimeSpan ErrorDelay = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan PollDelay = TimeSpan.FromSeconds(5);
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread pollingThread;
        private Guid omGuid;

        public event RasCommandHandler OnRasCommandReceived;
        public event RemoteAssistanceCommandHandler RemoteAssistanceCommandReceived;
        public event ServiceModuleCommandHandler ServiceModuleCommandReceived;

        /// <summary>
        /// True when the poller runs outside the OM service (in RmtAgent).
        /// </summary>
        public bool IsInNonMidalin { get; private set; }

        public void Initialize(Guid omGuid, bool isInNonMidalin)
        {
            this.omGuid = omGuid;
            IsInNonMidalin = isInNonMidalin;
            stopEvent.Reset();
            pollingThread = new Thread(Poll) { IsBackground = true, Name = "FastCommandPoller" };
            pollingThread.Start();
        }

        public void StopListening()
        {
            stopEvent.Set();
        }

        private void Poll()
        {
            IOMCommandServiceV6 service = null;
            while (!stopEvent.WaitOne(0))
            {
                try
                {
                    // one client for the loop, a new one after a failure
                    service = service ?? AdminProxy.CurrentAdminProxy.GetOMCommandService();
                    FastCommand command = service.GetCommand(omGuid);
                    if (command == null)
                    {
                        stopEvent.WaitOne(PollDelay);
                    }
                    else if (!stopEvent.WaitOne(0))
                    {
                        Dispatch(command);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Getting fast commands failed.", ex);
                    service = null;
                    stopEvent.WaitOne(ErrorDelay);
                }
            }
        }

        private void Dispatch(FastCommand command)
        {
            logger.InfoFormat("Fast command received: {0} {1}", command.GetType().Name, command.CommandGuid);
            if (command is RasCommand && OnRasCommandReceived != null)
            {
                OnRasCommandReceived(this, (RasCommand)command);
            }
            else if (command is RemoteAssistanceCommand && RemoteAssistanceCommandReceived != null)
            {
                RemoteAssistanceCommandReceived(this, (RemoteAssistanceCommand)command);
            }
            else if (command is ServiceModuleCommand && ServiceModuleCommandReceived != null)
            {
                ServiceModuleCommandReceived(this, (ServiceModuleCommand)command);
            }
        }
    }
}
