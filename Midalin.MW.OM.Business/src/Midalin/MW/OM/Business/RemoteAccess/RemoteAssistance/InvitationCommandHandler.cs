/*
 * Listens for remote assistance commands from FastCommandPoller once Initialize has subscribed,
 * and answers each one with a RemoteAssistanceCommandResult posted to the OM command service. For
 * each command it reads the device OS type from the Device table, fetches the AdminPush Windows
 * credential and probes TCP port 3389. It then lets InvitationGenerator pick the XP or Vista
 * generator and stores the generated invitation bytes in the result. When generation throws, the
 * result carries an error code, and PerformCleanUpOnDevice reverts the registry values and
 * firewall changes recorded in DeviceStateManager for that IP, then drops the entry. The public
 * cleanup overloads follow the same path for restoring a device on request.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.RemoteControlServer.Business;
using LANRITOR.Communication.Commands;
using LANRITOR.Business.Administration.Common;

namespace Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance
{
    /// <summary>
    /// Responsible for handling invitation file commands.
    /// </summary>
    public class InvitationCommandHandler
    {
        private static readonly log4net.ILog logger =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public InvitationCommandHandler()
        {
        }

        /// <summary>
        /// Initializes the command handler.
        /// </summary>
        public void Initialize()
        {
            // Must be called before any command is handled. Calling it again adds a second
            // subscription, and each command would then be processed twice.
            FastCommandPoller.Instance.RemoteAssistanceCommandReceived += Instance_RemoteAssistanceCommandReceived;
        }

        /// <summary>
        /// Gets the OS type for the specified device guid.
        /// </summary>
        /// <param name="deviceGuid">The device guid.</param>
        /// <returns>16Bit OSType</returns>
        private Int16 GetDeviceOSType(Guid deviceGuid)
        {
            // The device GUID is passed as a SqlParameter instead of being built into the SQL
            // text.
            string sql = "SELECT [OSType] FROM [Device] WHERE [DeviceGuid] = @DeviceGuid";
            ParameterizedQuery q = new ParameterizedQuery(
                sql,
                new SqlParameter("@DeviceGuid", deviceGuid));

            Object value = SqlHelperGeneric.ExecuteScalar(q);

            // Convert.ToInt16 returns 0 for a null reference and throws for DBNull or for values
            // outside the Int16 range. Such an exception leaves the command without a posted
            // result.
            return Convert.ToInt16(value);
        }

        /// <summary>
        /// Handler for the invitation file command.
        /// </summary>
        /// <param name="command">The invitation file command.</param>
        private void Instance_RemoteAssistanceCommandReceived(object sender, RemoteAssistanceCommand command)
        {
            logger.InfoFormat("MSRA invitation command received for DeviceGuid: {0} IP Address: {1}",
                command.DeviceGuid,
                command.IPAddress);

            // Only Win2000 and WinXP select the XP generator. Every other value, including one not
            // defined in OSType, gets the Vista generator.
            LANRITOR.AssetManagement.OSType osType = (LANRITOR.AssetManagement.OSType) GetDeviceOSType(command.DeviceGuid);
            RemoteAssistanceCommandResult result = new RemoteAssistanceCommandResult();
            // Password, command GUID, OM GUID and originator address are copied first, so every
            // posted result, success or error, can be matched to its command.
            result.Password = command.Password;
            result.CommandGuid = command.CommandGuid;
            result.OMGuid = command.OMGuid;
            result.OriginatorAddress = command.OriginatorAddress;
            // When this credential is null, the generators skip credentialed connections, and the
            // Vista generator reaches the device's ADMIN$ share under this process's identity.
            LANRITOR.Security.CredentialManagement.WindowsCredential cred =
                LANRITOR.Security.CredentialManagement.CredentialProvider.
                    Instance.
                    GetDeviceCredential<LANRITOR.Security.CredentialManagement.WindowsCredential>(command.DeviceGuid,
                                                                                     LANRITOR.Security.CredentialManagement.AuthenticationType.
                                                                                     AdminPush);

            // Compares the command's address with this machine. The flag selects the local or
            // remote paths in both generation and cleanup.
            bool isThisDevice = Midalin.MW.OM.Business.Common.OMHelpers.IsThisDevice(command.IPAddress);

            // Check if MSRA port is open.
            // No ICMP available this becomes the only way to check if host is unreachable.
            bool bPortOpen = CheckMsraPort(command);
            // A closed or unreachable port posts PortIsNotAvailable and returns before any
            // generator, registry change or device state exists.
            if (!bPortOpen)
            {
                logger.ErrorFormat("Could not MSRA to {0}. Either the Device is offline or Port {1} was closed.",
                    command.IPAddress, 3389);
                result.ErrorMessage = string.Format("Could not MSRA to {0}. Either the Device is offline or Port {1} was closed.",
                    command.IPAddress, 3389);
                result.ErrorCode = RemoteAssistanceErrorCode.PortIsNotAvailable;
                AdminProxy.CurrentAdminProxy.GetOMCommandService().AddCommandResult(result);
                return;
            }

            var invitationGenerator = InvitationGenerator.CreateInvitationGenerator(osType);

            try
            {
                // GenerateInvitation records device state under command.IPAddress, applies the
                // registry values, prepares the device, runs the script, then reads and deletes
                // the file. On success the state stays in DeviceStateManager until a later
                // PerformCleanUpOnDevice call.
                result.RemoteAssistanceFile = invitationGenerator.GenerateInvitation(cred,
                                                                                     command.DeviceGuid,
                                                                                     command.IPAddress,
                                                                                     command.Password,
                                                                                     isThisDevice);
            }
            catch (Exception exc)
            {
                logger.Error("Error generating Remote Assistance invitation.", exc);
                // On failure RemoteAssistanceFile stays unset, and the exception message is
                // appended to the error text.
                result.ErrorMessage = string.Format("Could not generate the Remote Assistance invitation for {0}: {1}",
                    command.IPAddress, exc.Message);
                result.ErrorCode = RemoteAssistanceErrorCode.CouldNotGenerateInvitationFile;
                try
                {
                    // Reverts whatever was recorded before the failure. A cleanup exception is
                    // logged here so that the error result below is still posted.
                    PerformCleanUpOnDevice(command.DeviceGuid, command.IPAddress, cred, isThisDevice);
                }
                catch (Exception cleanUpExc)
                {
                    logger.Error("Error restoring device state for Remote Assistance.", cleanUpExc);
                }
            }
            // Reached after success or after a handled generation error. Exceptions from earlier
            // steps, such as the OS type lookup, leave the command without a result.
            AdminProxy.CurrentAdminProxy.GetOMCommandService().AddCommandResult(result);
        }

        /// <summary>
        /// Performs a port check against the destination address (IP). If port
        /// 3389 is open then returns true. If the port is closed, interpreted
        /// as device is offline (unreachable), then return false.
        /// </summary>
        /// <param name="command">contains the IP address of the remote device.</param>
        /// <returns>Returns true if port check successful.</returns>
        private static bool CheckMsraPort(RemoteAssistanceCommand command)
        {
            bool result = false;

            LANRITOR.NetworkTools.PortProbe.TcpProbe probe = new LANRITOR.NetworkTools.PortProbe.TcpProbe();
            // Probes TCP port 3389, passing 5000 as the probe's timeout argument. Only
            // PortAvailability.Open counts as reachable, and every other availability returns
            // false.
            LANRITOR.NetworkTools.PortProbe.PortInfo info = probe.ProbePort(command.IPAddress,
                                   new LANRITOR.NetworkTools.PortProbe.PortInfo(3389),
                                   5000);

            if (info.Availability == LANRITOR.NetworkTools.PortProbe.PortAvailability.Open)
                result = true;
            else
                result = false;

            return result;
        }

        /// <summary>
        /// Restores the device to its pre-MSRA state.
        /// </summary>
        /// <param name="deviceGuid">The device guid of the device to clean up.</param>
        /// <param name="ipAddress">The device IP address.</param>
        public static void PerformCleanUpOnDevice(System.Guid deviceGuid, string ipAddress)
        {
            // Looks up the same AdminPush credential and local-device flag as the command handler,
            // so callers need only the device GUID and address.
            LANRITOR.Security.CredentialManagement.WindowsCredential cred =
                LANRITOR.Security.CredentialManagement.CredentialProvider.
                    Instance.
                    GetDeviceCredential<LANRITOR.Security.CredentialManagement.WindowsCredential>(deviceGuid,
                                                                                     LANRITOR.Security.CredentialManagement.AuthenticationType.
                                                                                     AdminPush);

            bool isThisDevice = Midalin.MW.OM.Business.Common.OMHelpers.IsThisDevice(ipAddress);

            PerformCleanUpOnDevice(deviceGuid, ipAddress, cred, isThisDevice);

        }

        /// <summary>
        /// Restores the device to its pre-MSRA state.
        /// </summary>
        /// <param name="deviceGuid">The device guid of the device to clean up.</param>
        /// <param name="ipAddress">The device IP address.</param>
        /// <param name="credentials">The credentials that will be used for this device</param>
        /// <param name="isThisDevice">Indicates whether this is the localhost or a remote device</param>
        public static void PerformCleanUpOnDevice(System.Guid deviceGuid, 
                                                  string ipAddress, 
                                                  LANRITOR.Security.CredentialManagement.WindowsCredential credentials, 
                                                  bool isThisDevice)
        {
            // Keyed by the exact IP string used during generation. With no entry, nothing is
            // reverted or removed.
            if (DeviceStateManager.DeviceStates.ContainsKey(ipAddress))
            {
                // Writes back only entries whose Changed flag is set. An exception here propagates
                // and leaves the entry in DeviceStates.
                InvitationGenerator.DisableMsra(ipAddress, DeviceStateManager.DeviceStates[ipAddress].RegistryState, credentials, isThisDevice);

                // Only need to run firewall cleanup if the port was opened for this connection
                if (DeviceStateManager.DeviceStates[ipAddress].HasFirewallChanges)
                {
                    try
                    {
                        int? returnCode = null;
                        string standardOut = null;
                        string standardError = null;
                        string executedPath = null;
                        Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError taskError = Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError.AUTOMATIONTASK_ERROR_UNKNOWN;
                        // Uses the executable name that PrepareDevice recorded, resolved in this
                        // assembly's directory.
                        string scriptFullPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)
                                        + "\\" + DeviceStateManager.DeviceStates[ipAddress].FirewallScriptName;

                        // Argument 0, where PrepareDevice passed 1.
                        string scriptParams = "0";

                        // Runs with a fixed timeout of 10000, rather than the 30000 used when the
                        // rules were opened. A thrown exception is logged and cleanup continues.
                        bool returnValue = ScriptRunnerManager.Instance.ScriptRunner.RunScript(deviceGuid,
                                                                                               ipAddress,
                                                                                               scriptFullPath,
                                                                                               new List<string>(),
                                                                                               scriptParams,
                                                                                               false,
                                                                                               10000,
                                                                                               ref returnCode,
                                                                                               ref standardOut,
                                                                                               ref standardError,
                                                                                               ref executedPath,
                                                                                               ref taskError);

                    }
                    catch (Exception exc)
                    {
                        logger.Error("Error reverting firewall state for Remote Assistance.", exc);
                    }

                }

                // The entry is removed even when the firewall revert failed, so a later cleanup
                // for this IP does nothing. The next GenerateInvitation adds a fresh entry.
                DeviceStateManager.DeviceStates.Remove(ipAddress);
            }
        }
    }
}
