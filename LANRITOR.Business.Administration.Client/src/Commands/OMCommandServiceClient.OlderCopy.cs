using System;
using System.Collections.Generic;
using System.Data;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
using LANRITOR.Common.Automation.AFP;

namespace LANRITOR.Business.Administration.Client.Commands
{
	/// <summary>
	/// Client for OM command submission, polling and result reporting.
	/// </summary>
	public class OMCommandServiceClient : WcfServiceProxy<IOMCommandServiceV6>, IOMCommandServiceV6
	{
		public override string ServiceName { get { return "OMCommand.svc"; } }

		public OMCommandServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName) : base(configProvider, endPointConfigurationName) { }

		#region Members
		/// <summary>
		/// Submits a command to this OM, waits for it to execute and returns the results.
		/// The default timeout value is used to wait for the command results.
		/// </summary>
		/// <param name="command">The command to execute</param>
		/// <returns> CommandResult object</returns>
		public FastCommandResult RunCommand(FastCommand command)
		{
			return Channel.RunCommand(command);
		}

		/// <summary>
		/// Submits a command to this OM, waits for it to execute and returns the results.
		/// The timeout value can also be specified to override the default response time 
		/// </summary>
		/// <param name="command">The command to execute</param>
		/// <param name="responseTimeOut"> The amount of time to wait before timing out when waiting for response from the OM</param>
		/// <returns> CommandResult object</returns>
		public FastCommandResult RunCommand(FastCommand command, TimeSpan responseTimeOut)
		{
			return Channel.RunCommand(command, responseTimeOut);
		}
		/// <summary>
		/// Retrieves the command (executed synchronously or asynchronously) for the specified OM.
		/// </summary>
		/// <param name="omGuid">The OM asking for the command.</param>
		/// <returns> FastCommand object</returns>
		public FastCommand GetCommand(Guid omGuid)
		{
			return Channel.GetCommand(omGuid);
		}

		#region Async Methods

		/// <summary>
		/// Begin/End pair for the asynchronous form of GetCommand; End must receive the
		/// IAsyncResult returned by Begin.
		/// </summary>
		public IAsyncResult BeginGetCommandAsync(Guid omGuid, AsyncCallback callback, object state)
		{
			return Channel.BeginGetCommandAsync(omGuid, callback, state);
		}

		public FastCommand EndGetCommandAsync(IAsyncResult ar)
		{
			return Channel.EndGetCommandAsync(ar);
		}
		#endregion


		/// <summary>
		/// Sends the result of a remote access command, given as plain values, to the AppServer.
		/// </summary>
		public void AddCommandResultForMono(String commandGuid, String omGuid, bool connectionEstablished, int consentResult, String originatorAddress)
		{
			// This RasCommandResult is filled in but never sent; only the plain values go to the
			// service. The Guid constructors still throw on malformed commandGuid or omGuid
			// strings before the call is made.
			var fastCommandResult = new RasCommandResult();
			fastCommandResult.CommandGuid = new System.Guid(commandGuid);
			fastCommandResult.OMGuid = new System.Guid(omGuid);
			fastCommandResult.ConnectionEstablished = connectionEstablished;
			// The int is cast to the enum without a range check, so an undefined value is
			// accepted.
			fastCommandResult.ConsentResult = (LANRITOR.RemoteAccess.Common.ConsentResult)consentResult;
			fastCommandResult.OriginatorAddress = originatorAddress;

			Channel.AddCommandResultForMono(commandGuid, omGuid, connectionEstablished, consentResult, originatorAddress);
		}

		/// <summary>
		/// Sends the result of the executed command for Asynchronous Commands to the AppServer.  Should not be used by
		/// the Operations Center Web UI or C# Plugin Service Proxies.
		/// </summary>
		/// <param name="result">The result of the executed command.</param>
		public void AddCommandResult(FastCommandResult result)
		{
			Channel.AddCommandResult(result);
		}

		/// <summary>
		/// Gets all commands that have not been completed for the specified OM. The OM passes the command ids of all the 
		/// commands it knows about, and the AppServer returns any commands that are not completed, plus any new commands.
		/// if one of the ids is no longer in the AS db, that is also returned from this method so the OM can clean itself up.
		/// </summary>
		/// <param name="omGuid">The Guid of the the OM Id.</param>
		/// <param name="previousCommands">The data set containing all of the previous command ids and guids.</param>
		/// <returns>byte [] of FastCommands and/or GuidWrappers.</returns>
		public byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands)
		{
			return Channel.GetOMCommandsCompressed(omGuid, previousCommands);
		}

		/// <summary>
		/// Submit the command to the cloud and retrieve the results.
		/// The command will be queued for the automationslot and expected to be pumped probably 
		/// immediately. Hence the name AggressiveCommand
		/// </summary>
		/// <param name="command">The command to execute</param>
		/// <returns>CommandResult Object that encapsulates the result of command executed</returns>
		public LANRITOR.Communication.Commands.FastCommandResult RunCommandAggressive(FastCommand command, TimeSpan? connectTimeout, TimeSpan? responseTimeOut)
		{
			// A null timeout is passed through as-is, and the service decides what null means.
			return Channel.RunCommandAggressive(command, connectTimeout, responseTimeOut);
		}

		/// <summary>
		/// Gets all commands that have not been completed for the specified OM. The OM passes the command ids of all the 
		/// commands it knows about, and the AppServer returns any commands that are not completed, plus any new commands.
		/// if one of the ids is no longer in the AS db, that is also returned from this method so the OM can clean itself up.
		/// </summary>
		/// <param name="omGuid">The Guid of the the OM Id.</param>
		/// <param name="previousCommands">The list containing all of the previous commands.</param>
		/// <returns>byte [] of FastCommands and/or GuidWrappers.</returns>
		public byte[] GetOMCommandsCompressed(Guid omGuid, List<OMCommand> previousCommands)
		{
			return Channel.GetOMCommandsCompressed(omGuid, previousCommands);
		}

		/// <summary>
		/// Gets all commands that have not been completed for the specified OM. The OM passes the command ids of all the 
		/// commands it knows about, and the AppServer returns any commands that are not completed, plus any new commands.
		/// if one of the ids is no longer in the AS db, that is also returned from this method so the OM can clean itself up.
		/// </summary>
		/// <param name="omGuid">The Guid of the the OM Id.</param>
		/// <param name="previousCommands">The data set containing all of the previous command ids and guids.</param>
		/// <returns>byte [] of FastCommands and/or GuidWrappers.</returns>
		public byte[] GetOMCommandsCompressed(Guid omGuid, DataSet previousCommands, int chunkSize, out bool moreOMCommands)
		{
			// Chunked variant: moreOMCommands tells the caller whether to call again for the rest.
			return Channel.GetOMCommandsCompressed(omGuid, previousCommands, chunkSize, out moreOMCommands);
		}

		public string GetFSSUrl()
		{
			return Channel.GetFSSUrl();
		}

		public AfpAccessToken GetFSSDownloadAccessToken(Guid omGuid)
		{
			return Channel.GetFSSDownloadAccessToken(omGuid);
		}

		#endregion
	}
}
