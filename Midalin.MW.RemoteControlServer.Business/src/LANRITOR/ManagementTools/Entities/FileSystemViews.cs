using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// A folder of the target, by its full path.
    /// </summary>
    [DataContract]
    public class DirectoryView
    {
        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime CreationTime { get; set; }

        [DataMember]
        public DateTime LastWriteTime { get; set; }

        [DataMember]
        public FileAttributes Attributes { get; set; }

        public static DirectoryView FromInfo(DirectoryInfo info)
        {
            return new DirectoryView { FullName = info.FullName, Name = info.Name, CreationTime = info.CreationTime, LastWriteTime = info.LastWriteTime, Attributes = info.Attributes };
        }
    }

    /// <summary>
    /// A file of the target, by its full path.
    /// </summary>
    [DataContract]
    public class FileView
    {
        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long Length { get; set; }

        [DataMember]
        public DateTime CreationTime { get; set; }

        [DataMember]
        public DateTime LastWriteTime { get; set; }

        [DataMember]
        public FileAttributes Attributes { get; set; }

        public static FileView FromInfo(FileInfo info)
        {
            return new FileView { FullName = info.FullName, Name = info.Name, Length = info.Length, CreationTime = info.CreationTime, LastWriteTime = info.LastWriteTime, Attributes = info.Attributes };
        }
    }

    [DataContract]
    public class DriveView
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DriveViewType DriveType { get; set; }

        [DataMember]
        public string VolumeLabel { get; set; }

        [DataMember]
        public long TotalSize { get; set; }

        [DataMember]
        public long AvailableFreeSpace { get; set; }
    }

    /// <summary>
    /// One page of a folder's content; TotalCount counts all its entries.
    /// </summary>
    [DataContract]
    public class BaseViewSummary : OperationResult
    {
        public BaseViewSummary()
        {
            Succeeded = true;
            Directories = new List<DirectoryView>();
            Files = new List<FileView>();
        }

        [DataMember]
        public List<DirectoryView> Directories { get; set; }

        [DataMember]
        public List<FileView> Files { get; set; }

        [DataMember]
        public int TotalCount { get; set; }
    }

    [DataContract]
    public class DriveViewSummary : OperationResult
    {
        public DriveViewSummary()
        {
            Succeeded = true;
            Drives = new List<DriveView>();
        }

        [DataMember]
        public List<DriveView> Drives { get; set; }
    }

    /// <summary>
    /// A chunk of a file; EndOfFile is set on the last one.
    /// </summary>
    [DataContract]
    public class FilePart : OperationResult
    {
        [DataMember]
        public byte[] Bytes { get; set; }

        [DataMember]
        public long Offset { get; set; }

        [DataMember]
        public long FileLength { get; set; }

        [DataMember]
        public bool EndOfFile { get; set; }
    }

    /// <summary>
    /// Attribute changes asked for a file or folder.
    /// </summary>
    [DataContract]
    public class PropertyChanges
    {
        [DataMember]
        public bool? ReadOnly { get; set; }

        [DataMember]
        public bool? Hidden { get; set; }

        [DataMember]
        public bool? Archive { get; set; }
    }

    [DataContract]
    public class PropertyChangeResults : OperationResult
    {
    }
}
