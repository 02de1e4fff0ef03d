using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using LANRITOR.Common.Automation.AFP;
using LANRITOR.Communication.Commands;

namespace LANRITOR.Business.Administration.Common.Commands
{
    /// <summary>
    /// OMCommand.svc: fast commands between the technician's side and a site (RunCommand waits for
    /// the site's result, GetCommand and AddCommandResult are the site's side) and the site's
    /// queue of text-based commands.
    /// </summary>
    [ServiceContract]
    public interface IOMCommandServiceV6
    {
        [OperationContract]
        FastCommandResult RunCommand(FastCommand command);

        [OperationContract(Name = "RunCommandWithTimeout")]
        FastCommandResult RunCommand(FastCommand command, TimeSpan responseTimeOut);

        [OperationContract]
        FastCommand GetCommand(Guid omGuid);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCommandAsync(Guid omGuid, AsyncCallback callback, object state);

        FastCommand EndGetCommandAsync(IAsyncResult ar);

        [OperationContract]
        void AddCommandResultForMono(string commandGuid, string omGuid, Boolean connectionEstablished, int consentResult, string originatorAddress);

        [OperationContract]
        void AddCommandResult(FastCommandResult result);

        [OperationContract]
        byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands);

        [OperationContract]
        FastCommandResult RunCommandAggressive(FastCommand command, TimeSpan? connectTimeout, TimeSpan? responseTimeOut);

        [OperationContract(Name = "GetOMCommandsCompressedFromList")]
        byte[] GetOMCommandsCompressed(Guid omGuid, List<OMCommand> previousCommands);

        [OperationContract(Name = "GetOMCommandsCompressedInChunks")]
        byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands, int chunkSize, out bool moreOMCommands);

        [OperationContract]
        string GetFSSUrl();

        [OperationContract]
        AfpAccessToken GetFSSDownloadAccessToken(Guid omGuid);

        [OperationContract]
        void UpdateSitePublicKey(Guid omGuid, byte[] publicKey);
    }
}
