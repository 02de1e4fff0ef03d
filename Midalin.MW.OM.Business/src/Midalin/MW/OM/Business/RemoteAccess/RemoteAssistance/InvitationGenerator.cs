using System;
using System.Collections.Generic;
using Midalin.MW.OM.Business.Common.Protocols.Wmi;
using LANRITOR.NetworkTools.WNet;
using System.IO;
using System.Threading;
using Midalin.MW.SCInterface.RmmAgent.Automation;
using System.Reflection;
using LANRITOR.AssetManagement;
using LANRITOR.RemoteAccess.HostGateway.RemoteAssistance;
using System.Net.NetworkInformation;

namespace Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance
{
    /// <summary>
    /// Defines a base class for generating Remote Assistance invitations.
    /// </summary>
    public class InvitationGenerator
    {
        private static readonly log4net.ILog logger =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected Guid deviceGuid;
        protected LANRITOR.Security.CredentialManagement.WindowsCredential credentials;
        protected string preferredIP;
        protected string password;
        protected bool isThisDevice;
        protected string invitationFilePath;
        protected string invitationFileName;
        protected MsraDeviceState deviceState;
        protected const int INVITATION_SCRIPT_TIMEOUT_IN_MS = 30000; // 30 seconds
        protected const int FIREWALL_SCRIPT_TIMEOUT_IN_MS = 30000;    // 30 seconds

        /// <summary>
        /// Constructs an InvitationGenerator
        /// </summary>
        public InvitationGenerator()
        {
        }

        /// <summary>
        /// Creates an instance of the appropriate type of InvitationGenerator based on the provided OSType.
        /// </summary>
        /// <param name="osType">The OSType</param>
        /// <returns>An Instance of InvitationGenerator</returns>
        public static InvitationGenerator CreateInvitationGenerator(OSType osType)
        {
            if (osType == OSType.Win2000 || osType == OSType.WinXP)
            {
                logger.Debug("Creating XPInvitationGenerator.");
                return new XPInvitationGenerator();
            }

            logger.Debug("Creating VistaInvitationGenerator.");
            return new VistaInvitationGenerator();
        }

        /// <summary>
        /// Generates a Remote Assistance invitation.
        /// </summary>
        /// <param name="credentials">The local/domain credentials of an administrative user.</param>
        /// <param name="deviceGuid">The GUID of the device for which an invitation is being created.</param>
        /// <param name="preferredIP">The preferred IP address of the device (for establishing a session).</param>
        /// <param name="password">The password to be used for the session..</param>
        /// <returns>The byte stream to be streamed back to the requestor.</returns>
        public byte[] GenerateInvitation(
            LANRITOR.Security.CredentialManagement.WindowsCredential credentials,
            Guid deviceGuid,
            string preferredIP,
            string password,
            bool isThisDevice)
        {
            this.credentials = credentials;
            this.deviceGuid = deviceGuid;
            this.preferredIP = preferredIP;
            this.password = password;
            this.isThisDevice = isThisDevice;
            invitationFileName = System.Guid.NewGuid().ToString("N");
            deviceState = new MsraDeviceState(preferredIP);

            if (!DeviceStateManager.DeviceStates.ContainsKey(preferredIP))
            {
                DeviceStateManager.DeviceStates.Add(preferredIP, deviceState);
            }

            byte[] invitationFile = null;

            logger.Debug("Getting pre-existing registry state from remote device.");

            deviceState.RegistryState = GetRegistryEntries();

            logger.Debug("Enabling MSRA on remote device.");

            EnableMsra(deviceState.RegistryState);

            logger.Debug("Preparing device for invitation generation.");

            PrepareDevice();

            logger.Debug("Generating invitation.");

            InvokeCommandLineScript();

            logger.Debug("Reading invitation file from remote device.");

            invitationFile = ReadInvitation();

            logger.Debug("Deleting invitation from remote device.");

            // Delete the invitation
            DeleteInvitationFromDevice();

            return invitationFile;
        }

        /// <summary>
        /// Sets the MSRA registry entries on the remote device so that MSRA will work.
        /// Records the state of the pre-existing registry entries so that they can be restored later.
        /// </summary>
        /// <param name="desiredRegistryEntries">The registry entries required for MSRA. Existing states will be populated.</param>
        private void EnableMsra(List<MsraRegistryEntry> desiredRegistryEntries)
        {
            using(WmiRegHelper wmiHelper = !isThisDevice && credentials != null ? 
                                            new WmiRegHelper(preferredIP, 
                                                             credentials.GetFullyQualifiedUserName(), 
                                                             credentials.Password) : 
                                            new WmiRegHelper(preferredIP))
            {
                foreach (MsraRegistryEntry desiredRegEntry in desiredRegistryEntries)
                {
                    logger.DebugFormat("Reading registry value: {0}-{1}", desiredRegEntry.Path, desiredRegEntry.Key);
                    uint currentRegEntryVal = wmiHelper.GetRegDWORD(WmiRegHelper.RegistryHive.HKLM, desiredRegEntry.Path, desiredRegEntry.Key);

                    if (currentRegEntryVal != desiredRegEntry.Value)
                    {
                        uint val = desiredRegEntry.Value;
                        if (currentRegEntryVal == UInt32.MaxValue)
                        {
                            logger.DebugFormat("Setting registry value to {0}", desiredRegEntry.Value);
                        }
                        else
                        {
                            logger.DebugFormat("Setting registry value from {0} to {1}", currentRegEntryVal, desiredRegEntry.Value);
                            desiredRegEntry.Value = currentRegEntryVal;
                            desiredRegEntry.Changed = true;
                        }

                        bool success = wmiHelper.SetRegDWORD(WmiRegHelper.RegistryHive.HKLM, desiredRegEntry.Path, desiredRegEntry.Key, val);

                        if (success == false)
                        {
                            wmiHelper.CreateRegKey(WmiRegHelper.RegistryHive.HKLM, desiredRegEntry.Path);
                            wmiHelper.SetRegDWORD(WmiRegHelper.RegistryHive.HKLM, desiredRegEntry.Path, desiredRegEntry.Key, val);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the device to its original state after the invitation generation is successful.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device being restored.</param>
        /// <param name="preExistingRegistryEntries">The list of registry key entries existing prior to generation.</param>
        public static void DisableMsra(string ipAddress, List<MsraRegistryEntry> preExistingRegistryEntries,
            LANRITOR.Security.CredentialManagement.WindowsCredential credentials, bool isThisDevice)
        {
            using(WmiRegHelper wmiHelper = !isThisDevice && credentials != null ? 
                                            new WmiRegHelper(ipAddress, 
                                                             credentials.GetFullyQualifiedUserName(), 
                                                             credentials.Password) : 
                                            new WmiRegHelper(ipAddress))
            {
                foreach (MsraRegistryEntry regEntry in preExistingRegistryEntries)
                {
                    if (regEntry.Changed)
                    {
                        wmiHelper.SetRegDWORD(WmiRegHelper.RegistryHive.HKLM, regEntry.Path, regEntry.Key, regEntry.Value);
                    }
                }
            }

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("DisableMsra: address({0})", ipAddress);
            }
        }

        /// <summary>
        /// Copies the newly created invitation from the remote machine and back to the requestor.
        /// We do this here because the requestor may be on a different subnet or not able to access
        /// the remote device.
        /// </summary>
        /// <returns>
        /// The byte contents of the invitation as a file stream.  This stream is returned through the
        /// remoting framework to the calling devices.
        /// </returns>
        protected byte[] ReadInvitation()
        {
            byte[] invitationFile = null;
            WNetConnection conn = null;
            try
            {
                if (!isThisDevice && credentials != null)
                {
                    conn = new WNetConnection(credentials.GetFullyQualifiedUserName(),
                                              credentials.Password,
                                              preferredIP,
                                              "ADMIN$");
                    conn.Connect();

                    if (!conn.IsConnected)
                    {
                        return invitationFile;
                    }
                }

                //
                // Check every second (for 30 seconds) for the generation of the invitation file.
                //
                int retryCount = 0;
                bool invitationFileIsCreating = true;

                while (invitationFileIsCreating && retryCount < 30)
                {
                    Thread.Sleep(1000);
                    FileInfo invitationFileInfo = new FileInfo(invitationFilePath);

                    if (invitationFileInfo.Exists && invitationFileInfo.Length > 0)
                    {
                        invitationFileIsCreating = false;
                    }

                    retryCount ++;
                }

                //
                // If MSRA couldn't generate the invitation file, throw an exception.
                //
                if (invitationFileIsCreating)
                {
                    throw new Exception(Properties.Resources.RAInvitationNotCreated);
                }

                //
                // Give some time for MSRA to cleanup after itself.
                //
                Thread.Sleep(1000);

                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("ReadInvitation: Reading file: {0}", invitationFilePath);
                }

                using (FileStream fs = new FileStream(invitationFilePath, FileMode.Open,
                                                        FileAccess.Read, FileShare.ReadWrite))
                {
                    int fileSize = (int)fs.Length;
                    byte[] tempBuffer = new byte[fileSize];
                    int numRead = 0;
                    int totalRead = 0;

                    invitationFile = new byte[fileSize];
                    while (totalRead != fileSize)
                    {
                        numRead = fs.Read(tempBuffer, 0, fileSize - totalRead);
                        if (numRead == 0)
                            throw new EndOfStreamException();
                        Array.Copy(tempBuffer, 0, invitationFile, totalRead, numRead);
                        totalRead += numRead;
                    }
                }
            }
            finally
            {
                if (invitationFile == null)
                {
                    logger.DebugFormat("ReadInvitation: invitaiton file is null", new object[0]);
                }
                else
                {
                    logger.DebugFormat("ReadInvitation: file is {0} bytes", invitationFile.Length);
                }

                if (conn != null)
                {
                    conn.Disconnect();
                }
            }

            return invitationFile;
        }

        /// <summary>
        /// Deletes the invitation we just copied to the remote system.
        /// </summary>
        protected void DeleteInvitationFromDevice()
        {
            File.Delete(invitationFilePath);
        }

        //
        // Virtual Methods
        //

        /// <summary>
        /// This method performs the necessary steps to prepare the
        /// device for Remote Assistance Invitation generation.
        /// </summary>
        protected virtual void PrepareDevice()
        {
        }

        /// <summary>
        /// Invokes the vbscript command line.
        /// </summary>
        protected virtual void InvokeCommandLineScript()
        {
        }

        protected virtual List<MsraRegistryEntry> GetRegistryEntries()
        {
            return null;
        }
    }
}
