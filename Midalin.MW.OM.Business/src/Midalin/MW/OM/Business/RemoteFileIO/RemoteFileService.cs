/*
 * Carries out file operations on a remote machine by opening a WNet connection to its "ADMIN$"
 * share with the given credential, then running ordinary local file-system calls while that
 * connection is up. Every public method follows the same pattern. On success it works through
 * FileIOServiceHelper. On a bad user name or password it returns InvalidCredential. On
 * ERROR_SESSION_CREDENTIAL_CONFLICT it repeats the same call through RemoteFileServiceViaAppDomain
 * inside an AppDomainIsolated wrapper. Any other connection error becomes AdminShareDisabled
 * carrying the raw code. A finally block drops the connection if it is still open.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using log4net;
using LANRITOR.NetworkTools.WNet;

using LANRITOR.Security.CredentialManagement;
using System.Threading;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Security.Principal;
using Midalin.MW.OM.Business.RemoteFileIO.RemoteFileServiceViaAppDomain;

namespace Midalin.MW.OM.Business.RemoteFileIO
{
    /// <summary>
    /// Source may name a file or a folder. Dest is an optional subfolder under the push's
    /// destination directory; null or empty means the destination itself. [Serializable] lets items
    /// be passed into the isolated AppDomain.
    /// </summary>
    [Serializable]
    public class FileIOItem
    {
        public string Source;
        public string Dest;
    }

    /// <summary>
    /// Each method fills only some fields. ErrorCode is set only for AdminShareDisabled, and
    /// DebugMessage is read only for logging after the AppDomain path.
    /// </summary>
    [Serializable]
    public class RemoteFileServiceResult
    {
        public RemoteFileServiceError Error;
        public int? ErrorCode;
        public string Message;
        public string DebugMessage;
        /// <summary>
        /// Filled by GetFile with the file's bytes.
        /// </summary>
        public byte[] binaryData;
        /// <summary>
        /// Filled by FileExits with whether the path was found.
        /// </summary>
        public bool booleanData;
        /// <summary>
        /// Filled by SearchFilesInDirectory with matching full paths.
        /// </summary>
        public string[] ListOfFiles;
    }
    public class RemoteFileService : IRemoteFileService
    {
        #region Members

        /// <summary>
        /// A log4net logger keyed to the declaring type, shared by all instances.
        /// </summary>
        protected static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
        #region PrivateFunctions
        /// <summary>
        /// Creates destDir if it is missing, then copies each item in order. The first failure sets
        /// error to a message with the exception text and returns false. Items copied before the
        /// failure stay in place.
        /// </summary>
        private bool CopyFiles(List<FileIOItem> filesToCopy, string destDir, ref string error)
        {
            bool succ = true;
            if (!Directory.Exists(destDir))
            {
                try
                {
                    Directory.CreateDirectory(destDir);
                    // SetAcl reports failure by returning false rather than throwing, so only a
                    // failed CreateDirectory reaches the catch below.
                    FileIOServiceHelper.SetAcl(destDir);
                }
                catch (Exception ex)
                {
                    error = "Failed to create directory " + destDir + ". " + ex.ToString();
                    succ = false;
                }
            }

            if (succ)
            {
                //Copy the file or fold                
                foreach (FileIOItem item in filesToCopy)
                {
                    string source = item.Source;
                    // For destDir "C:\Deploy" and Dest "bin", the item goes to "C:\Deploy\bin".
                    string destDirFromItem = String.IsNullOrEmpty(item.Dest) ? destDir : Path.Combine(destDir, item.Dest);

                    // The directory test comes first, so a path that is a folder is copied as a
                    // whole tree.
                    if (Directory.Exists(source))//The directory copy is used in OM scenario
                    {   //the source is directory
                        try
                        {
                            FileIOServiceHelper.CopyDirectoryRecursively(source, destDirFromItem);
                        }
                        catch (Exception ex)
                        {
                            error = "Failed to copy  " + source + " into " + destDirFromItem + ".  Error: " + ex.ToString();
                            succ = false;
                            break;
                        }
                    }
                    else if (File.Exists(source))
                    {   //The source is file. Copy the file into the dir_dest
                        string destFile = Path.Combine(destDirFromItem, Path.GetFileName(source));
                        try
                        {
                            // CreateDirectory does nothing if the folder exists. Unlike the folder
                            // branch, no ACL is applied to a folder created here.
                            Directory.CreateDirectory(destDirFromItem);
                            File.Copy(source, destFile, true);
                        }
                        catch (Exception ex)
                        {
                            error = String.Format("Failed to copy file {0} into directory {1}. {2}", Path.GetFileName(source), destDirFromItem, ex.ToString());
                            succ = false;
                            // break ends the loop at the first failed item; later items are not
                            // attempted.
                            break;
                        }
                    }
                    else
                    {
                        // A source that is neither an existing file nor an existing folder counts
                        // as a failure and also stops the loop.
                        error = "Failed to copy  " + source + " into " + destDirFromItem + ".  Error: it is neither a file nor a directory.";
                        succ = false;
                        break;
                    }
                }
            }
            return succ;
        }


        #endregion
        #region IRemoteFileService Members

        public RemoteFileServiceResult PushFiles(string ipaddress, WindowsCredential credential, List<FileIOItem> filesToCopy, string destDir)
        {
            // The connection is made before the try block, so if connecting throws, the finally
            // block never runs.
            WNetConnection netconn = FileIOServiceHelper.ConnectToRemoteDevice(ipaddress, credential.GetFullyQualifiedUserName(), credential.Password, "ADMIN$");
            try
            {
                string error = string.Empty;
                if (netconn.IsConnected)
                {
                    // A successful copy returns an empty Message, while a failure carries
                    // CopyFiles' error text with ErrorCode left null.
                    if (CopyFiles(filesToCopy, destDir, ref error))
                    {
                        //OK
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.Succeeded,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else
                    {
                        //return the read error message back.
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.FileIOFailure,
                            ErrorCode = null,
                            Message = error
                        };
                    }
                    
                }
                else
                {

                    // A bad user name and an invalid password both map to InvalidCredential,
                    // without passing on the raw code.
                    if(netconn.ErrorCode == WNetConnection.ERROR_BAD_USERNAME || netconn.ErrorCode == WNetConnection.ERROR_INVALID_PASSWORD)
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.InvalidCredential,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else if (netconn.ErrorCode == WNetConnection.ERROR_SESSION_CREDENTIAL_CONFLICT)
                    {
                        // On a session credential conflict, the same call is repeated through
                        // RemoteFileServiceViaAppDomain in a fresh isolated AppDomain. The wrapper
                        // is disposed when the using block ends, after its result has been taken.
                        // That result is returned unchanged, and its DebugMessage is only logged.
                        logger.InfoFormat("CopyFiles: Admin Share connection returns error 1219. A new AppDomain will be launched as user:" + credential.GetFullyQualifiedUserName());
                     
                        using (AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain> rfsViaAD
                                    = new AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain>())
                        {
                            RemoteFileServiceResult res = rfsViaAD.Value.PushFiles(ipaddress, credential, filesToCopy, destDir);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("PushFiles: {0}", res.DebugMessage);
                            }
                            return res;
                        }
                    }
                    else
                    {
                        // Every other connection error is reported as AdminShareDisabled, with the
                        // connection's ErrorCode passed through.
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.AdminShareDisabled,
                            ErrorCode = netconn.ErrorCode,
                            Message = String.Empty
                        };
                    }
                }
            }
            finally
            {
                // In the failed-connection branches IsConnected is false, so this only disconnects
                // after a successful operation or an exception.
                if (netconn.IsConnected)
                    netconn.Disconnect();
            }
        }

        public RemoteFileServiceResult PushFile(string ipaddress, WindowsCredential credential, string fileToCopy, string destDir)
        {
            // Wraps the single file as one item with an empty Dest, so it lands directly in
            // destDir.
            return PushFiles(ipaddress, credential, new List<FileIOItem>() { new FileIOItem() { Source = fileToCopy, Dest = String.Empty } }, destDir);
        }

        public RemoteFileServiceResult DeleteDir(string ipaddress, WindowsCredential credential, string destDir)
        {
            WNetConnection netconn = FileIOServiceHelper.ConnectToRemoteDevice(ipaddress, credential.GetFullyQualifiedUserName(), credential.Password, "ADMIN$");
            string error = string.Empty;
            try
            {
                if (netconn.IsConnected)
                {
                    // Failures are swallowed by the helper, so a connected call reports Succeeded
                    // even if the folder is missing or could not be deleted.
                    FileIOServiceHelper.DeleteDirectoryRecursivelyWithNoExceptionCaught(destDir);
                    //OK
                    return new RemoteFileServiceResult()
                    {
                        Error = RemoteFileServiceError.Succeeded,
                        ErrorCode = null,
                        Message = String.Empty
                    };
                }
                else
                {

                    if (netconn.ErrorCode == WNetConnection.ERROR_BAD_USERNAME || netconn.ErrorCode == WNetConnection.ERROR_INVALID_PASSWORD)
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.InvalidCredential,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else if (netconn.ErrorCode == WNetConnection.ERROR_SESSION_CREDENTIAL_CONFLICT)
                    {
                        // Same conflict fallback as PushFiles, calling DeleteDir in the isolated
                        // AppDomain.
                        logger.InfoFormat("DeleteDir: Admin Share connection returns error 1219. A new AppDomain will be launched as user:" + credential.GetFullyQualifiedUserName());

                        using (AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain> rfsViaAD
                                    = new AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain>())
                        {
                            RemoteFileServiceResult res = rfsViaAD.Value.DeleteDir(ipaddress, credential, destDir);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("DeleteDir: {0}", res.DebugMessage);
                            }
                            return res;
                        }
                    }
                    else
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.AdminShareDisabled,
                            ErrorCode = netconn.ErrorCode,
                            Message = String.Empty
                        };
                    }
                }
            }
            finally
            {
                if (netconn.IsConnected)
                    netconn.Disconnect();
            }
        }

        public RemoteFileServiceResult DeleteFile(string ipaddress, WindowsCredential credential, string fileToDelete)
        {
            WNetConnection netconn = FileIOServiceHelper.ConnectToRemoteDevice(ipaddress, credential.GetFullyQualifiedUserName(), credential.Password, "ADMIN$");
            string error = string.Empty;
            try
            {
                if (netconn.IsConnected)
                {
                    // As with DeleteDir, a missing or locked file still yields Succeeded once
                    // connected.
                    FileIOServiceHelper.DeleteFile(fileToDelete);
                    //OK
                    return new RemoteFileServiceResult()
                    {
                        Error = RemoteFileServiceError.Succeeded,
                        ErrorCode = null,
                        Message = String.Empty
                    };
                }
                else
                {

                    if (netconn.ErrorCode == WNetConnection.ERROR_BAD_USERNAME || netconn.ErrorCode == WNetConnection.ERROR_INVALID_PASSWORD)
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.InvalidCredential,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else if (netconn.ErrorCode == WNetConnection.ERROR_SESSION_CREDENTIAL_CONFLICT)
                    {
                        // Same conflict fallback, calling DeleteFile in the isolated AppDomain.
                        logger.InfoFormat("DeleteFile: Admin Share connection returns error 1219. A new AppDomain will be launched as user:" + credential.GetFullyQualifiedUserName());

                        using (AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain> rfsViaAD
                                    = new AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain>())
                        {
                            RemoteFileServiceResult res = rfsViaAD.Value.DeleteFile(ipaddress, credential, fileToDelete);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("DeleteFile: {0}", res.DebugMessage);
                            }
                            return res;
                        }
                    }
                    else
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.AdminShareDisabled,
                            ErrorCode = netconn.ErrorCode,
                            Message = String.Empty
                        };
                    }
                }
            }
            finally
            {
                if (netconn.IsConnected)
                    netconn.Disconnect();
            }
        }


        /// <summary>
        /// Polls once per second until the path exists as a file or folder, or waitingInSeconds
        /// polls have passed. The answer goes in booleanData, and Error is Succeeded whether or not
        /// the path was found.
        /// </summary>
        public RemoteFileServiceResult FileExits(string ipaddress, WindowsCredential credential, string pathToFile, int waitingInSeconds)
        {
            RemoteFileServiceResult res = new RemoteFileServiceResult();             
            WNetConnection netconn = FileIOServiceHelper.ConnectToRemoteDevice(ipaddress, credential.GetFullyQualifiedUserName(), credential.Password, "ADMIN$");
            string error = string.Empty;
            try
            {
                if (netconn.IsConnected)
                {
                    int i = 0;
                    // For waitingInSeconds 3, the path is checked at once and then after each of
                    // up to three one-second sleeps, waiting at most about 3 s. Zero or a negative
                    // value gives a single check.
                    bool bMissing = !File.Exists(pathToFile) && !Directory.Exists(pathToFile);
                    while (bMissing && i < waitingInSeconds)
                    {
                        Thread.Sleep(1000);
                        bMissing = !File.Exists(pathToFile) && !Directory.Exists(pathToFile);
                        i++;
                    }
                    res.booleanData = !bMissing;
                    res.Error = RemoteFileServiceError.Succeeded;
                    res.ErrorCode = null;
                    res.Message = String.Empty;

                    return res;
                }
                else
                {

                    if (netconn.ErrorCode == WNetConnection.ERROR_BAD_USERNAME || netconn.ErrorCode == WNetConnection.ERROR_INVALID_PASSWORD)
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.InvalidCredential,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else if (netconn.ErrorCode == WNetConnection.ERROR_SESSION_CREDENTIAL_CONFLICT)
                    {
                        logger.InfoFormat("FileExists: Admin Share connection returns error 1219. A new AppDomain will be launched as user:" + credential.GetFullyQualifiedUserName());

                        using (AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain> rfsViaAD
                                    = new AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain>())
                        {
                            // Same conflict fallback, calling FileExits in the isolated AppDomain.
                            res = rfsViaAD.Value.FileExits(ipaddress, credential, pathToFile, waitingInSeconds);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("FileExists: {0}", res.DebugMessage);
                            }
                            return res;
                        }
                    }
                    else
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.AdminShareDisabled,
                            ErrorCode = netconn.ErrorCode,
                            Message = String.Empty
                        };
                    }
                }
            }
            finally
            {
                if (netconn.IsConnected)
                    netconn.Disconnect();
            }
        }

        /// <summary>
        /// Reads the whole remote file into binaryData. Exceptions from opening or reading, such as
        /// a missing file, are not caught, so they leave the method after the finally block has
        /// run.
        /// </summary>
        public RemoteFileServiceResult GetFile(string ipaddress, WindowsCredential credential, string pathToFile)
        {
            RemoteFileServiceResult res = new RemoteFileServiceResult();
            WNetConnection netconn = FileIOServiceHelper.ConnectToRemoteDevice(ipaddress, credential.GetFullyQualifiedUserName(), credential.Password, "ADMIN$");
            string error = string.Empty;
            try
            {
                if (netconn.IsConnected)
                {
                    // FileShare.ReadWrite lets the file be read while other processes have it open
                    // for writing.
                    using (FileStream fs = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The file's length at open time sets both buffer sizes, cast to int.
                        int totalBytes = (int)fs.Length;
                        byte[] buffer = new byte[totalBytes];
                        int bytesRead = 0;
                        int bytesGetTotal = 0;
                        byte[] fileContentForTransfer = new byte[totalBytes];

                        // Each Read asks for the remaining byte count into buffer at offset 0,
                        // then appends what came back at position bytesGetTotal. For a 10-byte
                        // file, a 6-byte read followed by a 4-byte read ends the loop at 10.
                        while (bytesGetTotal != totalBytes)
                        {
                            bytesRead = fs.Read(buffer, 0, totalBytes - bytesGetTotal);
                            if (bytesRead == 0)
                            {
                                // If the file ends early (Read returns 0), the result is trimmed
                                // to the bytes actually read.
                                Array.Resize(ref fileContentForTransfer, bytesGetTotal);
                                break;
                            }
                            Array.Copy(buffer, 0, fileContentForTransfer, bytesGetTotal, bytesRead);
                            bytesGetTotal = bytesGetTotal + bytesRead;
                        }
                        // Only Error and binaryData are set; Message and ErrorCode keep their
                        // default values.
                        res.Error = RemoteFileServiceError.Succeeded;
                        res.binaryData = fileContentForTransfer;

                        return res;
                    }
                }
                else
                {

                    if (netconn.ErrorCode == WNetConnection.ERROR_BAD_USERNAME || netconn.ErrorCode == WNetConnection.ERROR_INVALID_PASSWORD)
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.InvalidCredential,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else if (netconn.ErrorCode == WNetConnection.ERROR_SESSION_CREDENTIAL_CONFLICT)
                    {
                        // Same conflict fallback, calling GetFile in the isolated AppDomain.
                        logger.InfoFormat("GetFile: Admin Share connection returns error 1219. A new AppDomain will be launched as user:" + credential.GetFullyQualifiedUserName());

                        using (AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain> rfsViaAD
                                    = new AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain>())
                        {
                            RemoteFileServiceResult appDomainResult = rfsViaAD.Value.GetFile(ipaddress, credential, pathToFile);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("GetFile: {0}", appDomainResult.DebugMessage);
                            }
                            return appDomainResult;
                        }
                    }
                    else
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.AdminShareDisabled,
                            ErrorCode = netconn.ErrorCode,
                            Message = String.Empty
                        };
                    }
                }
            }
            finally
            {
                if (netconn.IsConnected)
                    netconn.Disconnect();
            }
        }

        /// <summary>
        /// Lists files matching the name pattern in pathToFile's folder, optionally only those last
        /// accessed at or before lastAccessTimeOlderThan, through
        /// FileIOServiceHelper.SearchFilesinDirectory.
        /// </summary>
        public RemoteFileServiceResult SearchFilesInDirectory(string ipaddress, WindowsCredential credential, string pathToFile, DateTime? lastAccessTimeOlderThan = null)
        {
            RemoteFileServiceResult res = new RemoteFileServiceResult();
            WNetConnection netconn = FileIOServiceHelper.ConnectToRemoteDevice(ipaddress, credential.GetFullyQualifiedUserName(), credential.Password, "ADMIN$");
            string error = string.Empty;
            try
            {
                if (netconn.IsConnected)
                {
                    // Only ListOfFiles is assigned on success; the other fields keep their
                    // defaults. Exceptions from the directory search, such as a missing folder,
                    // propagate to the caller.
                    res.ListOfFiles = FileIOServiceHelper.SearchFilesinDirectory(pathToFile, lastAccessTimeOlderThan);

                    return res;
                }
                else
                {

                    if (netconn.ErrorCode == WNetConnection.ERROR_BAD_USERNAME || netconn.ErrorCode == WNetConnection.ERROR_INVALID_PASSWORD)
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.InvalidCredential,
                            ErrorCode = null,
                            Message = String.Empty
                        };
                    }
                    else if (netconn.ErrorCode == WNetConnection.ERROR_SESSION_CREDENTIAL_CONFLICT)
                    {
                        logger.InfoFormat("SearchFilesInDirectory: Admin Share connection returns error 1219. A new AppDomain will be launched as user:" + credential.GetFullyQualifiedUserName());

                        using (AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain> rfsViaAD
                                    = new AppDomainIsolated<RemoteFileServiceViaAppDomain.RemoteFileServiceViaAppDomain>())
                        {
                            // Same conflict fallback, calling SearchFilesInDirectory in the
                            // isolated AppDomain with the same date filter.
                            RemoteFileServiceResult appDomainResult = rfsViaAD.Value.SearchFilesInDirectory(ipaddress, credential, pathToFile, lastAccessTimeOlderThan);
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("SearchFilesInDirectory: {0}", appDomainResult.DebugMessage);
                            }
                            return appDomainResult;
                        }
                    }
                    else
                    {
                        return new RemoteFileServiceResult()
                        {
                            Error = RemoteFileServiceError.AdminShareDisabled,
                            ErrorCode = netconn.ErrorCode,
                            Message = String.Empty
                        };
                    }
                }
            }
            finally
            {
                if (netconn.IsConnected)
                    netconn.Disconnect();
            }
        }
        #endregion

    }
}
