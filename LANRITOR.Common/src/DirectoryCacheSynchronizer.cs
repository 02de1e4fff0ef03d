using System;
using System.Collections.Generic;
using System.IO;
using log4net;

namespace LANRITOR.Common
{
    /// <summary>
    /// Cache of directories: each object name is a directory path.
    /// </summary>
    public class DirectoryCacheSynchronizer :
        FileSystemObjectCacheSynchronizer
    {
        //******************************
        // Constructors
        //******************************

        public DirectoryCacheSynchronizer(int? objectAccessWaitTimeout,
            int objectCacheLifetimeWithoutAccess)
            : base(objectAccessWaitTimeout, objectCacheLifetimeWithoutAccess)
        {}

        public DirectoryCacheSynchronizer(int? objectAccessWaitTimeout,
            int objectCacheLifetimeWithoutAccess,
            String cacheAccessMutexAccess)
            :base(objectAccessWaitTimeout, objectCacheLifetimeWithoutAccess, 
            cacheAccessMutexAccess)
            {}



        //******************************
        // Public methods
        //******************************

        public override void SignalCachingAborted_Redo(string objectName)
        {
            try
            {
                UpdateSynchObjectStatus(objectName, SynchObjectStatus.New);
            }
            finally
            {
                ReleaseSynchobjectAccess(objectName);
            }
        }

        /// <summary>
        /// Deletes under the shared mutex. Failures are logged in DeleteDirectory and not thrown,
        /// and the entry is always dropped.
        /// </summary>
        public override void DeleteSynchObjectFromFileSystem(String objectName)
        {
            if (!objectAccessMutex.WaitOne(DIR_ACCESS_TIMEOUT)) //Timed out
            {
                throw new DirAccessTimeOut(
                   String.Format(Properties.Resources.DirNotReady, objectName));
            }
            else //No timeout
            {
                try
                {
                    DeleteDirectory(objectName);

                }
                finally
                {
                    objectAccessMutex.ReleaseMutex();
                }
            }

        }

        public override void DeleteSynchObjectsFromFileSystem(List<String> objectsNames)
        {
            if (!objectAccessMutex.WaitOne(DIR_ACCESS_TIMEOUT)) //Timed out
            {
                throw new DirAccessTimeOut(Properties.Resources.OmDmPackagesDirectoryTimedOut);
            }
            else //No timeout
            {
                try
                {
                    foreach (string objectName in objectsNames)
                    {
                        DeleteDirectory(objectName);
                    }
                }
                finally
                {
                    objectAccessMutex.ReleaseMutex();
                }
            }
        }




        //******************************
        // Private methods
        //******************************


        protected override SynchObjectInfo CreateSynchObjInfoAndObjectIfNeeded(string objectName)
        {
            // An existing directory is reused but emptied of its top-level files.
            CreateDirectory(objectName);
            return CreateSynchObjectInfo(objectName);
        }

       

        protected override bool DoesSynchObjectPhysicallyExists(string objectName)
        {
            return Directory.Exists(objectName);
        }



        protected override void ThrowSynchObjectTimeoutException(String synchObjectName)
        {
            throw new DirAccessTimeOut( 
               String.Format(Properties.Resources.DirNotReady, synchObjectName));
        }

        protected override void CleanObject(string objectName)
        {
            ClearDirectory(objectName);
        }

        protected override void DoCleaning()
        {
            CleanDirectories();

        }
        /// <summary>
        /// Runs with objectAccessMutex held, from FileSystemCleaner. Names are collected first
        /// because DeleteDirectory removes dictionary entries, which would break the enumeration.
        /// Example: a lifetime of 60 with the last request 61 minutes ago and counter 0 gets
        /// deleted.
        /// </summary>
        private void CleanDirectories() //Delete unused directories whose cache lifetime has expired
        {
            List<String> allObjectNames = new List<String>();

            logger.Debug("DirectoryCacheSynchronizer.CleanDirectories(): Start.");

            //Adding all directories to a list
            foreach (SynchObjectInfo dirInfo in SynchObjectInfoDictionary.Values)
            {
                logger.Debug("DirectoryCacheSynchronizer.CleanDirectories(): DirName = "
                    + dirInfo.ObjectName + "; AccessCounter = " + dirInfo.requestsCounter
                    + "; LastRequestTimestamp = " + dirInfo.lastRequestTimestamp);

                if (dirInfo.requestsCounter == 0) //Let us delete it
                {
                    if (DateTime.Now.Subtract(dirInfo.lastRequestTimestamp) >=
                        TimeSpan.FromMinutes(cacheLifetimeWithoutAccess))
                    {
                        allObjectNames.Add(dirInfo.ObjectName);
                    }
                }                               

            }//foreach

            //Deleting by folder name
            foreach (String objName in allObjectNames)
            {
                logger.Debug("DirectoryCacheSynchronizer.CleanDirectories(): DirName = "
                   + objName + ". Deleting...");

                DeleteDirectory(objName);
            }
        } //private method


        private void CreateDirectory(string directory)
        {            
            try
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                else //Directory object remains, but the cached files are deleted
                {
                    ClearDirectory(directory);
                }

            }
            catch (PathTooLongException)
            {
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

        } //method


        /// <summary>
        /// Only top-level files are removed, and subdirectories stay. Files that fail to delete are
        /// skipped silently.
        /// </summary>
        private void ClearDirectory(string directory)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }
            string[] files = Directory.GetFiles(directory);

            foreach (string file in files)
            {
                try
                {                    
                        File.Delete(file);                    
                }
                catch
                {

                }
            }

        } //Clear directory


        /// <summary>
        /// The dictionary entry is removed even when the delete fails, so a failed directory is no
        /// longer tracked.
        /// </summary>
        private void DeleteDirectory(String dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    Directory.Delete(dirName, true);
                }
            
            }
            catch (Exception ex)
            {
                logger.Debug("DirectoryCacheSynchronizer.DeleteDirectory(): Exception occurred. Exception: " + ex.StackTrace);
            }
            finally
            {
                RemoveSynchObjectInfo(dirName);
            }

        }

    }



}
