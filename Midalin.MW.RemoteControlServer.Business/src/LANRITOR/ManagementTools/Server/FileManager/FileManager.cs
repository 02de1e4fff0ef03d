using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using LANRITOR.ManagementTools.Entities;
using LANRITOR.ManagementTools.Server.Common;
using log4net;

namespace LANRITOR.ManagementTools.Server.FileManager
{
    /// <summary>
    /// File manager service of the target: drives, paged folder content, rename/delete/create,
    /// attributes, and files moved in chunks.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = true)]
    public class FileManager : IFileManager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public OperationResult GetTargetContext()
        {
            var result = new OperationResult { Succeeded = true };
            try
            {
                result.ReturnValue = new TargetContext { OSVersionString = Environment.OSVersion.Version.ToString(), Is64BitOS = Win32.Is64BitOperatingSystem() };
            }
            catch (Exception ex)
            {
                result.SetError("GeneralError", ex);
            }
            return result;
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public DriveViewSummary GetComputerView()
        {
            var summary = new DriveViewSummary();
            try
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    var view = new DriveView { Name = drive.Name, DriveType = (DriveViewType)(int)drive.DriveType };
                    if (drive.IsReady)
                    {
                        view.VolumeLabel = drive.VolumeLabel;
                        view.TotalSize = drive.TotalSize;
                        view.AvailableFreeSpace = drive.AvailableFreeSpace;
                    }
                    summary.Drives.Add(view);
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetComputerView failed.", ex);
                summary.SetError("GetComputerViewError", ex);
            }
            return summary;
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public BaseViewSummary GetContents(DirectoryView directoryView)
        {
            return GetContentsAdvanced(directoryView, FileDirectorySortProperty.Name, SortDirection.Ascending, FileSystemInfoGrouping.DirectoriesFirst, 1, int.MaxValue);
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public BaseViewSummary GetContents(DirectoryView directoryView, int pageNumber, int pageSize)
        {
            return GetContentsAdvanced(directoryView, FileDirectorySortProperty.Name, SortDirection.Ascending, FileSystemInfoGrouping.DirectoriesFirst, pageNumber, pageSize);
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public BaseViewSummary GetContentsAdvanced(DirectoryView directoryView, FileDirectorySortProperty sortProperty,
            SortDirection sortDirection, FileSystemInfoGrouping grouping, int pageNumber, int pageSize)
        {
            var summary = new BaseViewSummary();
            try
            {
                int totalCount;
                List<FileSystemInfo> infos = FileSystemInfoHelper.GetFileSystemInfosWrapper(new DirectoryInfo(directoryView.FullName),
                    sortProperty, sortDirection, grouping, FileDirectoryApplySort.Both, pageNumber, pageSize, out totalCount);
                summary.TotalCount = totalCount;
                summary.Directories = infos.OfType<DirectoryInfo>().Select(DirectoryView.FromInfo).ToList();
                summary.Files = infos.OfType<FileInfo>().Select(FileView.FromInfo).ToList();
            }
            catch (Exception ex)
            {
                logger.Error("GetContents failed.", ex);
                summary.SetError("GetContentsError", ex);
            }
            return summary;
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult DeleteFolder(DirectoryView directoryView)
        {
            return Run("DeleteFolderError", () => Directory.Delete(directoryView.FullName, true));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult DeleteFile(FileView fileView)
        {
            return Run("DeleteFileError", () => File.Delete(fileView.FullName));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult DeleteMany(List<string> paths)
        {
            return Run("DeleteManyError", () =>
            {
                foreach (string path in paths)
                {
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                    else
                    {
                        File.Delete(path);
                    }
                }
            });
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult RenameFolder(DirectoryView directoryView, string newName)
        {
            return Run("RenameFolderError", () => Directory.Move(directoryView.FullName, Path.Combine(Path.GetDirectoryName(directoryView.FullName.TrimEnd(Path.DirectorySeparatorChar)), newName)));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult RenameFile(FileView fileView, string newName)
        {
            return Run("RenameFileError", () => File.Move(fileView.FullName, Path.Combine(Path.GetDirectoryName(fileView.FullName), newName)));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public PropertyChangeResults SaveFile(FileView fileView, PropertyChanges changes)
        {
            return SaveAttributes(new FileInfo(fileView.FullName), changes);
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public PropertyChangeResults SaveFolder(DirectoryView directoryView, PropertyChanges changes)
        {
            return SaveAttributes(new DirectoryInfo(directoryView.FullName), changes);
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public DirectoryView GetDirectoryView(DirectoryView directoryView)
        {
            return DirectoryView.FromInfo(new DirectoryInfo(directoryView.FullName));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public FileView GetFileView(FileView fileView)
        {
            return FileView.FromInfo(new FileInfo(fileView.FullName));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult CreateFolder(string folderName)
        {
            return Run("CreateFolderError", () => Directory.CreateDirectory(folderName));
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult CreateFile(string fileName)
        {
            return Run("CreateFileError", () => new FileStream(fileName, FileMode.CreateNew).Dispose());
        }

        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public FilePart DownloadFileChunk(string filePath, long offset, int chunkSize)
        {
            var part = new FilePart { Succeeded = true, Offset = offset };
            try
            {
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    part.FileLength = stream.Length;
                    stream.Seek(offset, SeekOrigin.Begin);
                    byte[] buffer = new byte[(int)Math.Max(0, Math.Min(chunkSize, stream.Length - offset))];
                    int read = 0;
                    while (read < buffer.Length)
                    {
                        read += stream.Read(buffer, read, buffer.Length - read);
                    }
                    part.Bytes = buffer;
                    part.EndOfFile = offset + buffer.Length >= stream.Length;
                }
            }
            catch (Exception ex)
            {
                logger.Error("DownloadFileChunk failed.", ex);
                part.SetError("DownloadFileChunkError", ex);
            }
            return part;
        }

        /// <summary>
        /// The first chunk creates (or overwrites) the file, the next ones append.
        /// </summary>
        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public OperationResult UploadFileChunk(string filePath, byte[] fileBytes, bool beginningOfFile)
        {
            return Run("UploadFileChunkError", () =>
            {
                using (FileStream stream = new FileStream(filePath, beginningOfFile ? FileMode.Create : FileMode.Append, FileAccess.Write))
                {
                    stream.Write(fileBytes, 0, fileBytes.Length);
                }
            });
        }

        private static PropertyChangeResults SaveAttributes(FileSystemInfo info, PropertyChanges changes)
        {
            var result = new PropertyChangeResults { Succeeded = true };
            try
            {
                FileAttributes attributes = info.Attributes;
                attributes = Apply(attributes, FileAttributes.ReadOnly, changes.ReadOnly);
                attributes = Apply(attributes, FileAttributes.Hidden, changes.Hidden);
                attributes = Apply(attributes, FileAttributes.Archive, changes.Archive);
                info.Attributes = attributes;
            }
            catch (Exception ex)
            {
                logger.Error("Saving attributes failed.", ex);
                result.SetError("SaveAttributesError", ex);
            }
            return result;
        }

        private static FileAttributes Apply(FileAttributes attributes, FileAttributes flag, bool? value)
        {
            if (!value.HasValue)
            {
                return attributes;
            }
            return value.Value ? attributes | flag : attributes & ~flag;
        }

        private static OperationResult Run(string errorMessage, Action action)
        {
            var result = new OperationResult { Succeeded = true };
            try
            {
                action();
            }
            catch (Exception ex)
            {
                logger.Error(errorMessage, ex);
                result.SetError(errorMessage, ex);
            }
            return result;
        }
    }
}
