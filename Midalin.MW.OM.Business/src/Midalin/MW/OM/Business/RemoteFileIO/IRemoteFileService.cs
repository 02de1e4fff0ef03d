using System;
using System.Collections.Generic;
using LANRITOR.Security.CredentialManagement;

namespace Midalin.MW.OM.Business.RemoteFileIO
{
    /// <summary>
    /// File work on a device's ADMIN$ share with the device's Windows credential.
    /// </summary>
    public interface IRemoteFileService
    {
        RemoteFileServiceResult PushFiles(string ipaddress, WindowsCredential credential, List<FileIOItem> filesToCopy, string destDir);

        RemoteFileServiceResult PushFile(string ipaddress, WindowsCredential credential, string fileToCopy, string destDir);

        RemoteFileServiceResult DeleteDir(string ipaddress, WindowsCredential credential, string destDir);

        RemoteFileServiceResult DeleteFile(string ipaddress, WindowsCredential credential, string fileToDelete);

        RemoteFileServiceResult FileExits(string ipaddress, WindowsCredential credential, string pathToFile, int waitingInSeconds);

        RemoteFileServiceResult GetFile(string ipaddress, WindowsCredential credential, string pathToFile);

        RemoteFileServiceResult SearchFilesInDirectory(string ipaddress, WindowsCredential credential, string pathToFile, DateTime? lastAccessTimeOlderThan = null);
    }

    public enum RemoteFileServiceError
    {
        Succeeded,
        FileIOFailure,
        InvalidCredential,
        AdminShareDisabled
    }
}
