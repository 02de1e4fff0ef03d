/*
 * Log listener that copies each MWLogEntry into a serializable OMNetworkServiceError and passes it
 * to a .NET Remoting proxy at the ExpertSystemRemote endpoint on localhost.
 */
using System;
using LANRITOR.Common;
using MWRemotingInterfaces;
using LANRITOR.Common.Configuration;

namespace MWRemotingDBInterface
{
    public class RemoteOMLogger : IMWLogEntryListener
    {
        private IHandleRemoteError remoteErrorHandler;

        /// <summary>
        /// The port comes from the MW/General RemotingPort key. Activator.GetObject only builds a
        /// proxy, so connection errors surface on the first Write.
        /// </summary>
        public RemoteOMLogger()
        {
            Configurator configurator = new Configurator();
            string port = configurator.GetKey("MW/General", "RemotingPort");
            remoteErrorHandler = (IHandleRemoteError)Activator.GetObject(
                    typeof(IHandleRemoteError),
                    "tcp://localhost:" + port + "/ExpertSystemRemote");
        }

        public void Write(MWLogEntry entry)
        {
            OMNetworkServiceError error = new OMNetworkServiceError();

            error.Application = entry.Application;
            error.Details = entry.Details;
            error.ErrorCode = entry.ErrorCode;
            error.TimeOfEntry = entry.TimeOfEntry;
            // The parameters are converted to an array because the struct is marshaled by value.
            error.Parameters = (entry.GetParameters()).ToArray();
            error.Process = entry.Process;

            remoteErrorHandler.HandleRemoteError(error);
        }
    }
}
