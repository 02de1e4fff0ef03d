/*
 * Lists a directory's entries sorted and paged for a file manager, through static methods that
 * keep no state. GetFileSystemInfosWrapper turns the requested sort property into a key selector
 * and passes it to GetFileSystemInfos. That method reads the directory either as one mixed array
 * or as separate directory and file arrays, and orders each through GetOrderedFileSystemInfos. It
 * then joins the groups in the requested order and returns a single page. The out count gives the
 * number of entries before paging.
 */
using LANRITOR.ManagementTools.Entities;
using LANRITOR.ManagementTools.Server.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;

namespace LANRITOR.ManagementTools.Server.FileManager
{
    class FileSystemInfoHelper
    {
        /// <summary>
        /// Get the FileSystemInfo list ordered, every child inherited from it.
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        private static List<FileSystemInfo> GetOrderedFileSystemInfos<T, T2>(T[] fileSystemObjects, Func<FileSystemInfo, T2> sortingFunction, SortDirection sortDirection) where T : FileSystemInfo
        {
            var orderedFileSystemInfos = new List<FileSystemInfo>();

            if (sortDirection == SortDirection.Descending)
            {
                // Casting to the base type lets DirectoryInfo and FileInfo arrays both yield a
                // List<FileSystemInfo>; the LINQ ordering is stable, so entries with equal keys
                // keep the order the directory listing returned.
                orderedFileSystemInfos = 
                    new List<FileSystemInfo>(fileSystemObjects.Select(fsi => (FileSystemInfo)fsi).OrderByDescending(sortingFunction));
            }
            else {
                // Any direction other than Descending is treated as ascending.
                orderedFileSystemInfos = 
                    new List<FileSystemInfo>(fileSystemObjects.Select(fsi => (FileSystemInfo)fsi).OrderBy(sortingFunction));
            }

            return orderedFileSystemInfos;
        }

        /// <summary>
        /// Get the fsi basen on a property to sort
        /// </summary>
        public static List<FileSystemInfo> GetFileSystemInfosWrapper(
            DirectoryInfo directoryInfo, 
            FileDirectorySortProperty sortProperty, 
            SortDirection sortDirection, 
            FileSystemInfoGrouping grouping, 
            FileDirectoryApplySort applySort, 
            int pageNumber, int pageSize, out int totalCount)
        {
            // If the sort property matches none of the branches below, the count stays 0 and an
            // empty list is returned.
            totalCount = 0;
            List<FileSystemInfo> fsiList = new List<FileSystemInfo>();

            #region Sorting

            // Each branch builds a selector with its own key type, which fixes the generic
            // argument of GetFileSystemInfos, such as string here or DateTime and long below.
            if (sortProperty == FileDirectorySortProperty.Name)
            {
                Func<FileSystemInfo, string> sortingFunction = (fsi) => fsi.Name;
                fsiList = GetFileSystemInfos(directoryInfo, sortingFunction, sortDirection,
                    grouping, applySort, pageNumber, pageSize, out totalCount);
            }
            else if (sortProperty == FileDirectorySortProperty.DateCreated)
            {
                Func<FileSystemInfo, DateTime> sortingFunction = (fsi) => fsi.CreationTimeUtc;
                fsiList = GetFileSystemInfos(directoryInfo, sortingFunction, sortDirection, 
                    grouping, applySort, pageNumber, pageSize, out totalCount);
            }
            else if (sortProperty == FileDirectorySortProperty.DateModified)
            {
                Func<FileSystemInfo, DateTime> sortingFunction = (fsi) => fsi.LastWriteTimeUtc;
                fsiList = GetFileSystemInfos(directoryInfo, sortingFunction, sortDirection, 
                    grouping, applySort, pageNumber, pageSize, out totalCount);
            }
            else if (sortProperty == FileDirectorySortProperty.Type)
            {
                // Sort by extension
                Func<FileSystemInfo, string> sortingFunction = (fsi) =>
                {
                    // Directories are keyed by name alone, so they order alphabetically among
                    // themselves.
                    if (fsi is DirectoryInfo)
                    {
                        return (fsi as DirectoryInfo).Name;
                    }
                    else
                    {
                        Win32.SHFILEINFO fileInfo = new Win32.SHFILEINFO();
                        // SHGetFileInfo with SHGFI_TYPENAME fills TypeName, and a nonzero result
                        // counts as success; the key is the type name followed by the file name,
                        // so files of one type cluster together and order by name within that
                        // type.
                        if (Win32.SHGetFileInfo(fsi.FullName, 0, ref fileInfo,
                            (uint)Marshal.SizeOf(fileInfo),
                            Win32.SHGFI_TYPENAME) > 0)
                        {
                            return fileInfo.TypeName + fsi.Name;
                        }
                        else
                        {
                            // If the shell lookup fails, the extension is used instead, e.g.
                            // ".txt" + "a.txt" gives ".txta.txt".
                            return Path.GetExtension(fsi.Name) + fsi.Name;
                        }
                    }
                };
                // Type sorting ignores the caller's grouping and applySort, always putting
                // directories first and applying the key to both groups.
                fsiList = GetFileSystemInfos(directoryInfo, sortingFunction, sortDirection,
                    FileSystemInfoGrouping.DirectoriesFirst, FileDirectoryApplySort.Both, 
                    pageNumber, pageSize, out totalCount);
            }
            else if (sortProperty == FileDirectorySortProperty.Size)
            {
                // Sort by length
                Func<FileSystemInfo, long> sortingFunction = 
                    (fsi) => fsi is FileInfo ? (fsi as FileInfo).Length : 0;

                // Size sorting make no sense for directories
                fsiList = GetFileSystemInfos(directoryInfo, sortingFunction, 
                    sortDirection, grouping, FileDirectoryApplySort.FilesOnly,
                    pageNumber, pageSize, out totalCount);
            }

            #endregion

            return fsiList;
        }

        /// <summary>
        /// Get the list of FileSystemInfo
        /// </summary>
        public static List<FileSystemInfo> GetFileSystemInfos<T>(
            DirectoryInfo directoryInfo, 
            Func<FileSystemInfo,T> sortingFunction, 
            SortDirection sortDirection, 
            FileSystemInfoGrouping grouping, 
            FileDirectoryApplySort applySort, 
            int pageNumber, int pageSize, 
            out int totalCount)
        {
            //https://stackoverflow.com/questions/7445522/passing-a-func-delegate-into-another-function
            //https://stackoverflow.com/questions/11492004/passing-an-action-to-another-function?rq=1
            totalCount = 0;
            List<FileSystemInfo> fsiList = new List<FileSystemInfo>();

            // With Unspecified grouping, directories and files are sorted together by the one key,
            // and applySort has no effect.
            if (grouping == FileSystemInfoGrouping.Unspecified)
            {
                var fsiListTmp = directoryInfo.GetFileSystemInfos();
                totalCount = fsiListTmp.Count();
                fsiList = GetOrderedFileSystemInfos(fsiListTmp, sortingFunction, sortDirection);
            }
            else
            {
                var directories = directoryInfo.GetDirectories();
                var files = directoryInfo.GetFiles();

                // The total covers every entry before paging, so a caller can work out how many
                // pages exist.
                totalCount = directories.Count() + files.Count();

                //create the custom sorting function for files and folders
                Func<FileSystemInfo, string> defaultSortingFunction = (fi) => fi.Name;

                //if this is a folder
                List<FileSystemInfo> directoriesList = new List<FileSystemInfo>();
                // With FilesOnly, directories ignore the requested key and direction and are
                // ordered ascending by name.
                if (applySort != FileDirectoryApplySort.FilesOnly)
                {
                    directoriesList = GetOrderedFileSystemInfos(directories, sortingFunction, sortDirection);
                }
                else
                {
                    //sort folders name only
                    directoriesList = GetOrderedFileSystemInfos(directories, defaultSortingFunction, SortDirection.Ascending);
                }

                //if this is a file
                List<FileSystemInfo> filesList = new List<FileSystemInfo>();
                // With DirectoriesOnly, files likewise fall back to ascending name order.
                if (applySort != FileDirectoryApplySort.DirectoriesOnly)
                {
                    filesList = GetOrderedFileSystemInfos(files, sortingFunction, sortDirection);
                }
                else
                {
                    //sort files name only
                    filesList = GetOrderedFileSystemInfos(files, defaultSortingFunction, SortDirection.Ascending);
                }

                if (grouping == FileSystemInfoGrouping.DirectoriesFirst)
                {
                    fsiList.AddRange(directoriesList);
                    fsiList.AddRange(filesList);
                }
                else if (grouping == FileSystemInfoGrouping.FilesFirst)
                {
                    fsiList.AddRange(filesList);
                    fsiList.AddRange(directoriesList);
                }
            }

            // pageNumber counts from 1: page 3 with pageSize 20 skips 40 entries and returns
            // entries 41 to 60. A page past the end gives an empty list, a pageNumber of 0 or less
            // gives a negative skip that Skip treats as zero, and a pageSize of 0 returns nothing.
            return fsiList.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        }
    }
}
