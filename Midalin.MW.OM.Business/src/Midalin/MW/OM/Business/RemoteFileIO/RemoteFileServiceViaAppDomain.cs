/*
 * Performs file operations on a remote Windows machine through its ADMIN$ share, running as the
 * caller's credential when a user name is given. Each public method follows the same cycle:
 * ConnectToAdmin impersonates and connects the share, the file work runs only if that connection
 * succeeded, and Disconnect in a finally block undoes the impersonation, closes the logon token
 * and drops the share. Results come back as a RemoteFileServiceResult whose DebugMessage holds the
 * log text this instance has built up. The connection, token and impersonation context live in
 * fields, so one instance handles one call at a time. As a MarshalByRefObject it is called by
 * reference across AppDomain boundaries.
 */
using LANRITOR.NetworkTools.WNet;
using LANRITOR.Security.CredentialManagement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Web;

namespace Midalin.MW.OM.Business.RemoteFileIO.RemoteFileServiceViaAppDomain
{
    public class RemoteFileServiceViaAppDomain : MarshalByRefObject, IRemoteFileService
    {
        /// <summary>
        /// Called with logon type 9 and provider 0; the token it fills goes into impToken and is
        /// closed by Disconnect or by the failure path of ConnectToAdmin.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(
                    String lpszUsername,
                    String lpszDomain,
                    String lpszPassword,
                    int dwLogonType,
                    int dwLogonProvider,
                    ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Set by each public method from ConnectToAdmin and read by Disconnect, which only
        /// disconnects it while it reports connected.
        /// </summary>
        private WNetConnection wnetConnection;
        private IntPtr impToken;
        private WindowsImpersonationContext impContext;
        /// <summary>
        /// Never cleared, so the DebugMessage of each result includes the lines of every earlier
        /// call on the same instance.
        /// </summary>
        private StringBuilder debugMessage = new StringBuilder();

        /// <summary>
        /// Returns the connection object in every case and callers check IsConnected. With an empty
        /// user name no impersonation happens and the share is connected as the current identity.
        /// </summary>
        private WNetConnection ConnectToAdmin(string ipAddress, WindowsCredential credential)
        {
            WNetConnection conn = new WNetConnection(null, null, ipAddress, "ADMIN$");

            if (!string.IsNullOrEmpty(credential.UserName))
            {
                bool impersonated = false;
                try
                {
                    if (LogonUser(credential.UserName, credential.Domain, credential.Password, 9, 0, ref impToken))
                    {
                        WindowsIdentity win = new WindowsIdentity(impToken);
                        impContext = win.Impersonate();
                        impersonated = true;
                        debugMessage.AppendLine("ConnectTAdmin: Impersonate suceeded. AppDomain: " + System.AppDomain.CurrentDomain.FriendlyName);
                    }
                    else
                    {
                        debugMessage.AppendLine("ConnectTAdmin: LogonUser failed. Win32 error: " + Marshal.GetLastWin32Error() + ". AppDomain: " + System.AppDomain.CurrentDomain.FriendlyName);
                    }

                }
                catch (Exception)
                {
                }

                // Exceptions from LogonUser or Impersonate are swallowed above, so this flag is
                // the only sign of failure; the token is released and the unconnected object
                // returned without trying Connect, which callers report as AdminShareDisabled.
                if (!impersonated)
                {
                    if (impToken != IntPtr.Zero)
                    {
                        CloseHandle(impToken);
                        impToken = IntPtr.Zero;
                    }
                    debugMessage.AppendLine("ConnectTAdmin: Impersonate failed, admin share not connected. AppDomain: " + System.AppDomain.CurrentDomain.FriendlyName);
                    return conn;
                }

            }
            conn.Connect();
            // A failed Connect undoes the impersonation and closes the token right away, because
            // the callers then return early and never reach their own Disconnect.
            if (!conn.IsConnected)
                Disconnect();
            return conn;

        }

        /// <summary>
        /// Undoes impersonation, releases the token and drops the share, in that order; impToken is
        /// reset to zero so a repeated call skips CloseHandle.
        /// </summary>
        private void Disconnect()
        {
            if (impContext != null)
                impContext.Undo();

            if (impToken != IntPtr.Zero)
            {
                CloseHandle(impToken);
                impToken = IntPtr.Zero;
            }


            if (wnetConnection != null && wnetConnection.IsConnected)
            {
                debugMessage.AppendLine("Disconnect: AppDomain: " + System.AppDomain.CurrentDomain.FriendlyName);
                wnetConnection.Disconnect();
            }

        }

        /// <summary>
        /// Copies each item from the local source to the remote destination. A directory source is
        /// copied recursively, a file source overwrites any existing target, and a source that
        /// exists as neither is a FileIOFailure. The result reflects only the
        /// last item that was handled, so an earlier failure can be hidden by a later success.
        /// </summary>
        public RemoteFileServiceResult PushFiles(string ipaddress, WindowsCredential credential, List<FileIOItem> filesToCopy, string destDir)
        {

            RemoteFileServiceResult result = new RemoteFileServiceResult();
            wnetConnection = ConnectToAdmin(ipaddress, credential);
            // A failed share connection returns before the try, so this result carries no
            // DebugMessage.
            if (!wnetConnection.IsConnected)
            {
                result.Error = RemoteFileServiceError.AdminShareDisabled;
                result.ErrorCode = wnetConnection.ErrorCode;
                return result;
            }

            try
            {
                foreach (var file in filesToCopy)
                {
                    string sourceFile = file.Source;
                    // An empty Dest copies straight into destDir; otherwise Dest names a
                    // subfolder, e.g. destDir "C:\Temp" with Dest "agent" gives "C:\Temp\agent".
                    string destFilePath = string.IsNullOrEmpty(file.Dest) ? destDir : Path.Combine(destDir, file.Dest);

                    if (Directory.Exists(sourceFile))
                    {
                        try
                        {
                            FileIOServiceHelper.CopyDirectoryRecursively(sourceFile, destFilePath);
                            result.Error = RemoteFileServiceError.Succeeded;
                        }
                        catch (Exception excep)
                        {
                            result.Error = RemoteFileServiceError.FileIOFailure;
                            result.Message = string.Format("Failed to copy {0} to  {1} . Error: {2}", sourceFile, destFilePath, excep.ToString());
                        }
                    }
                    else if (File.Exists(sourceFile))
                    {
                        try
                        {
                            // The target folder is created, and its ACL set by the helper, only
                            // when it is new; an existing folder keeps its ACL.
                            if (!Directory.Exists(destFilePath))
                            {
                                Directory.CreateDirectory(destFilePath);
                                FileIOServiceHelper.SetAcl(destFilePath);
                            }
                            string destFile = Path.Combine(destFilePath, Path.GetFileName(sourceFile));
                            // File.Copy with two arguments throws when the target exists, so an
                            // existing file is deleted first.
                            if (File.Exists(destFile))
                            {
                                File.Delete(destFile);
                            }
                            // Path.Combine with a single argument returns destFile as it is.
                            File.Copy(sourceFile, Path.Combine(destFile));
                            result.Error = RemoteFileServiceError.Succeeded;
                        }
                        catch (Exception excep)
                        {
                            result.Error = RemoteFileServiceError.FileIOFailure;
                            result.Message = string.Format("Failed to copy {0} to  {1} . Error: {2}", sourceFile, destFilePath, excep.ToString());
                        }
                    }
                    else
                    {
                        result.Error = RemoteFileServiceError.FileIOFailure;
                        result.Message = string.Format("Failed to copy {0} to  {1} . Error: it is neither a file nor a directory.", sourceFile, destFilePath);
                    }

                }

            }
            catch (Exception excep)
            {
                // Reached only for errors outside the per-item handlers, such as a null list;
                // failures of single items are caught inside the loop and the loop goes on.
                result.Error = RemoteFileServiceError.FileIOFailure;
                result.Message = string.Format("Unexpected error. {0}", excep.ToString());

            }
            finally
            {

                // Runs even when an exception escaped, so the impersonation and share connection
                // end with the call.
                this.Disconnect();
            }
            debugMessage.AppendLine(string.Format("PushFiles: Completed. Mesasge :{0} ,AppDomain: {1}. ", result.Message, System.AppDomain.CurrentDomain.FriendlyName));
            result.DebugMessage = debugMessage.ToString();
            return result;
        }

        public RemoteFileServiceResult PushFile(string ipaddress, WindowsCredential credential, string fileToCopy, string destDir)
        {
            // Wraps a single source with an empty Dest, so the file lands directly in destDir.
            return PushFiles(ipaddress, credential, new List<FileIOItem>() { new FileIOItem() { Source = fileToCopy, Dest = String.Empty } }, destDir);
        }

        public RemoteFileServiceResult GetFile(string ipaddress, WindowsCredential credential, string pathToFile)
        {
            RemoteFileServiceResult result = new RemoteFileServiceResult();
            wnetConnection = ConnectToAdmin(ipaddress, credential);
            if (!wnetConnection.IsConnected)
            {
                result.Error = RemoteFileServiceError.AdminShareDisabled;
                result.ErrorCode = wnetConnection.ErrorCode;
                return result;
            }
            try
            {

                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                using (FileStream fStream = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // Length is cast to int and the whole file is held in memory.
                    int size = (int)fStream.Length;
                    // Create a byte array of file stream length
                    byte[] bytes = new byte[size];
                    //Read block of bytes from stream into the byte array
                    int numBytesToRead = 0;
                    int numBytesRead = 0;
                    byte[] fileData = new byte[size];
                    // Repeats Read until size bytes have arrived, copying each chunk from the
                    // start of bytes to its offset in fileData; a file that ends early throws
                    // EndOfStreamException, and a zero-length file skips the loop and returns an
                    // empty array.
                    while (numBytesRead != size)
                    {
                        numBytesToRead = fStream.Read(bytes, 0, size - numBytesRead);
                        if (numBytesToRead == 0)
                            throw new EndOfStreamException();
                        Array.Copy(bytes, 0, fileData, numBytesRead, numBytesToRead);
                        numBytesRead += numBytesToRead;
                    }
                    result.binaryData = fileData;

                }

            }
            catch (Exception excep)
            {
                result.Error = RemoteFileServiceError.FileIOFailure;
                result.Message = string.Format("Unexpected error. {0}", excep.ToString());

            }
            finally
            {

                this.Disconnect();
            }
            debugMessage.AppendLine(string.Format("GetFiles: Completed. Mesasge :{0} ,AppDomain: {1}. ", result.Message, System.AppDomain.CurrentDomain.FriendlyName));
            result.DebugMessage = debugMessage.ToString();
            return result;
        }

        /// <summary>
        /// Polls once a second, for up to waitingInSeconds polls, until the path exists as a file
        /// or a directory. The path is checked once before the first sleep.
        /// </summary>
        public RemoteFileServiceResult FileExits(string ipaddress, WindowsCredential credential, string pathToFile, int waitingInSeconds)
        {
            RemoteFileServiceResult result = new RemoteFileServiceResult();
            wnetConnection = ConnectToAdmin(ipaddress, credential);
            if (!wnetConnection.IsConnected)
            {
                result.Error = RemoteFileServiceError.AdminShareDisabled;
                result.ErrorCode = wnetConnection.ErrorCode;
                return result;
            }

            try
            {

                int count = 0;
                // Trace: with waitingInSeconds 3 and the path appearing after 2 seconds, the loop
                // sleeps twice and stops with waitMore false; with 0 it checks once and never
                // sleeps.
                bool waitMore = !File.Exists(pathToFile) && !Directory.Exists(pathToFile);
                while (waitMore && count < waitingInSeconds)
                {
                    Thread.Sleep(1000);
                    waitMore = !File.Exists(pathToFile) && !Directory.Exists(pathToFile);
                    count++;
                }
                // A path that never appears is still Succeeded, with booleanData false; only an
                // exception gives FileIOFailure.
                if (waitMore)
                {
                    result.Error = RemoteFileServiceError.Succeeded;
                    result.booleanData = false;
                }
                else
                {
                    result.Error = RemoteFileServiceError.Succeeded;
                    result.booleanData = true;
                }
            }
            catch (Exception excep)
            {
                result.Error = RemoteFileServiceError.FileIOFailure;
                result.Message = string.Format("Unexpected error. {0}", excep.ToString());

            }
            finally
            {
                this.Disconnect();
            }
            debugMessage.AppendLine(string.Format("FileExists: Completed. Mesasge :{0} ,AppDomain: {1}. ", result.Message, System.AppDomain.CurrentDomain.FriendlyName));
            result.DebugMessage = debugMessage.ToString();
            return result;
        }

        public RemoteFileServiceResult DeleteDir(string ipaddress, WindowsCredential credential, string destDir)
        {

            RemoteFileServiceResult result = new RemoteFileServiceResult();
            wnetConnection = ConnectToAdmin(ipaddress, credential);
            if (!wnetConnection.IsConnected)
            {
                result.Error = RemoteFileServiceError.AdminShareDisabled;
                result.ErrorCode = wnetConnection.ErrorCode;
                return result;
            }

            try
            {
                // A missing directory counts as success; an existing one is deleted with all its
                // contents.
                if (Directory.Exists(destDir))
                    Directory.Delete(destDir, true);
                result.Error = RemoteFileServiceError.Succeeded;
            }
            catch (Exception excep)
            {
                result.Error = RemoteFileServiceError.FileIOFailure;
                result.Message = string.Format("Failed to delete {0}. Exception:{1}.", destDir, excep.ToString());

            }
            finally
            {

                this.Disconnect();
            }
            debugMessage.AppendLine(string.Format("DeleteDir: Completed. Mesasge :{0} ,AppDomain: {1}. ", result.Message, System.AppDomain.CurrentDomain.FriendlyName));
            result.DebugMessage = debugMessage.ToString();
            return result;
        }
        public RemoteFileServiceResult DeleteFile(string ipaddress, WindowsCredential credential, string fileToDelete)
        {
            RemoteFileServiceResult result = new RemoteFileServiceResult();
            wnetConnection = ConnectToAdmin(ipaddress, credential);
            if (!wnetConnection.IsConnected)
            {
                result.Error = RemoteFileServiceError.AdminShareDisabled;
                result.ErrorCode = wnetConnection.ErrorCode;
                return result;
            }

            try
            {
                // A missing file counts as success, as in DeleteDir.
                if (File.Exists(fileToDelete))
                    File.Delete(fileToDelete);
                result.Error = RemoteFileServiceError.Succeeded;
            }
            catch (Exception excep)
            {
                result.Error = RemoteFileServiceError.FileIOFailure;
                result.Message = string.Format("Unexpected error. {0}", excep.ToString());

            }
            finally
            {

                this.Disconnect();
            }
            debugMessage.AppendLine(string.Format("DeleteFile: Completed. Mesasge :{0} ,AppDomain: {1}. ", result.Message, System.AppDomain.CurrentDomain.FriendlyName));
            result.DebugMessage = debugMessage.ToString();
            return result;
        }
        public RemoteFileServiceResult SearchFilesInDirectory(string ipaddress, WindowsCredential credential, string pathToFile, DateTime? lastAccessTimeOlderThan = null)
        {
            RemoteFileServiceResult result = new RemoteFileServiceResult();
            wnetConnection = ConnectToAdmin(ipaddress, credential);
            if (!wnetConnection.IsConnected)
            {
                result.Error = RemoteFileServiceError.AdminShareDisabled;
                result.ErrorCode = wnetConnection.ErrorCode;
                return result;
            }
            try
            {

                // The lastAccessTimeOlderThan filter, null by default, is handed to the helper
                // unchanged.
                result.ListOfFiles = FileIOServiceHelper.SearchFilesinDirectory(pathToFile, lastAccessTimeOlderThan);
            }
            catch (Exception excep)
            {
                result.Error = RemoteFileServiceError.FileIOFailure;
                result.Message = string.Format("Unexpected error. {0}", excep.ToString());

            }
            finally
            {

                this.Disconnect();
            }
            debugMessage.AppendLine(string.Format("SearchFilesInDirectory: Completed. Mesasge :{0} ,AppDomain: {1}. ", result.Message, System.AppDomain.CurrentDomain.FriendlyName));
            result.DebugMessage = debugMessage.ToString();
            return result;
        }
    }
}
