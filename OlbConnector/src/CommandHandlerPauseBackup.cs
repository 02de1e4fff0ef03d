/*
 * Three stateless commands that pause, cancel or resume online backup. Each Handle builds a
 * request carrying only the identity stored in InfrascaleClient and sends it through the shared
 * client. The identity is read when Handle runs, so whichever identity was last given to
 * SetIdentity is the one sent, and the same instance can be handled again.
 */
using SOS.SDK;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Requests;

namespace OlbConnector
{
    class CommandHandlerPauseBackup : CommandHandler
    {
        public CommandHandlerPauseBackup() : base()
        {
        }

        public override void Handle()
        {
            PauseOnlineBackupRequest request = new PauseOnlineBackupRequest
            {
                Identity = InfrascaleClient.GetIdentity()
            };
            // Handle catches nothing, so any exception from the SDK call reaches the caller.
            InfrascaleClient.Get().PauseOnlineBackup(request);
        }
    }

    class CommandHandlerCancelBackup : CommandHandler
    {
        public CommandHandlerCancelBackup()
            : base()
        {
        }

        public override void Handle()
        {
            CancelOnlineBackupRequest request = new CancelOnlineBackupRequest
            {
                Identity = InfrascaleClient.GetIdentity()
            };
            InfrascaleClient.Get().CancelOnlineBackup(request);
        }
    }

    class CommandHandlerResumeBackup : CommandHandler
    {
        public CommandHandlerResumeBackup()
            : base()
        {
        }

        public override void Handle()
        {
            ResumeOnlineBackupRequest request = new ResumeOnlineBackupRequest
            {
                Identity = InfrascaleClient.GetIdentity()
            };
            InfrascaleClient.Get().ResumeOnlineBackup(request);
        }
    }
}
