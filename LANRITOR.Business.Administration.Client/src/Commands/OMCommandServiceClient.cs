#region Using directives

using System;
using System.Data;
using System.ServiceModel;
using System.Collections.Generic;
using LANRITOR.Common;
using LANRITOR.Business.Administration.Client;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
using LANRITOR.RemoteAccess.Common;
using LANRITOR.Common.Automation.AFP;

#endregion

namespace LANRITOR.Business.Administration.Client.Commands
{
    public class OMCommandServiceClient : WcfServiceProxy<IOMCommandServiceV6>, IOMCommandServiceV6
    {
        public override string ServiceName
        {
            get { return "OMCommand.svc"; }
        }


        public OMCommandServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName, LANRITOR.Security.Authentication.IAuthenticationHeaderService authenticationHeaderService = null)
            : base(configProvider, endPointConfigurationName, authenticationHeaderService)
        {
        }

        /// <summary>
        /// Post a command to the Signal Center. The caller will block until RAS producites a result (someone on OM calls Add Command result)
        /// or default timeout ellapses.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>FastCommandResult</returns>
        public FastCommandResult RunCommand(FastCommand command)
        {
            return Channel.RunCommand(command);
        }

        /// <summary>
        /// Post a command to the Signal Center. The caller will block until RAS producites a result (someone on OM calls Add Command result)
        /// or a specific user timeout expires
        /// </summary>
        /// <param name="command"></param>
        /// <param name="responseTimeOut"></param>
        /// <returns>FastCommandResult</returns>
        public FastCommandResult RunCommand(FastCommand command, TimeSpan responseTimeOut)
        {
            return Channel.RunCommand(command, responseTimeOut);
        }

        /// <summary>
        /// Called by an OM so RAS can pass this OM a command.
        /// </summary>
        /// <param name="omGuid"></param>
        /// <returns></returns>
        public FastCommand GetCommand(Guid omGuid)
        {
            return Channel.GetCommand(omGuid);
        }

        public IAsyncResult BeginGetCommandAsync(Guid omGuid, AsyncCallback callback, object state)
        {
            return Channel.BeginGetCommandAsync(omGuid, callback, state);
        }

        public FastCommand EndGetCommandAsync(IAsyncResult ar)
        {
            return Channel.EndGetCommandAsync(ar);
        }


        /// <summary>
        /// Adds a command result to the linked list of outstanding command results.
        /// </summary>
        /// <param name="omGuid"></param>
        /// <param name="RasCommandResult"></param>
        public void AddCommandResultForMono(string commandGuid, string omGuid, Boolean connectionEstablished, int consentResult, string originatorAddress)
        {
            RasCommandResult result = new RasCommandResult();
            result.CommandGuid = new Guid(commandGuid);
            result.OMGuid = new Guid(omGuid);
            result.ConnectionEstablished = connectionEstablished;
            result.ConsentResult = (ConsentResult)consentResult;
            result.OriginatorAddress = originatorAddress;

            Channel.AddCommandResultForMono(commandGuid, omGuid, connectionEstablished, 
                consentResult, originatorAddress);
        }

        /// <summary>
        /// Adds a command result to the linked list of outstanding command results.
        /// </summary>
        /// <param name="omGuid"></param>
        /// <param name="RasCommandResult"></param>
        public void AddCommandResult(FastCommandResult result)
        {
            Channel.AddCommandResult(result);
        }

        public byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands)
        {
            return Channel.GetOMCommandsCompressed(omGuid, previousCommands);
        }

        public FastCommandResult RunCommandAggressive(FastCommand command, TimeSpan? connectTimeout, TimeSpan? responseTimeOut)
        {
            return Channel.RunCommandAggressive(command, connectTimeout, responseTimeOut);
        }

        public byte[] GetOMCommandsCompressed(Guid omGuid, List<OMCommand> previousCommands)
        {
            return Channel.GetOMCommandsCompressed(omGuid, previousCommands);
        }

        public byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands, int chunkSize, out bool moreOMCommands)
        {
            return Channel.GetOMCommandsCompressed(omGuid, previousCommands, chunkSize, out moreOMCommands);
        }

        public string GetFSSUrl()
        {
            return Channel.GetFSSUrl();
        }

        // This method calls the service to issue a download token.
        public AfpAccessToken GetFSSDownloadAccessToken(Guid omGuid)
        {

            return Channel.GetFSSDownloadAccessToken(omGuid);
        }

        public void UpdateSitePublicKey(Guid omGuid, byte[] publicKey)
        {
            Channel.UpdateSitePublicKey(omGuid, publicKey);
        }
    }
}
