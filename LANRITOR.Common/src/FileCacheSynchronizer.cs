using System;
using System.Collections.Generic;
using System.IO;


namespace LANRITOR.Common
{
    /// <summary>
    /// Cache of single files: each object name is a file path.
    /// </summary>
    public class FileCacheSynchronizer : FileSystemObjectCacheSynchronizer
    {
        //******************************
        // Constructors
        //******************************

        public FileCacheSynchronizer(int? objectAccessWaitTimeout,
            int objectCacheLifetimeWithoutAccess)
            : base(objectAccessWaitTimeout, objectCacheLifetimeWithoutAccess)
        {}

        public FileCacheSynchronizer(int? objectAccessWaitTimeout,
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

        public override void DeleteSynchObjectFromFileSystem(String objectName)
        {
            if (!objectAccessMutex.WaitOne(DIR_ACCESS_TIMEOUT)) //Timed out
            {
                throw new FileAccessTimeOut(String.Format(Properties.Resources.FileAccessTimedOut, objectName));
            }
            else //No timeout
            {
                try
                {
                    DeleteFile(objectName);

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
                throw new FileAccessTimeOut(Properties.Resources.FileSystemAccessTimedOut);
            }
            else //No timeout
            {
                try
                {
                    foreach (string objectName in objectsNames)
                    {
                        DeleteFile(objectName);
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
            return CreateSynchObjectInfo(objectName);
        }


        protected override bool DoesSynchObjectPhysicallyExists(string objectName)
        {
            return File.Exists(objectName);
        }

        protected override void ThrowSynchObjectTimeoutException(String synchObjectName)
        {
            throw new FileAccessTimeOut(String.Format(Properties.Resources.FileAccessTimedOut, synchObjectName));
        }       

        protected override void DoCleaning()
        {
            CleanFiles();

        }

        /// <summary>
        /// Same rule as the directory cleaner: counter 0 and idle for at least
        /// cacheLifetimeWithoutAccess minutes. Names are collected first because DeleteFile mutates
        /// the dictionary.
        /// </summary>
        private void CleanFiles() //Delete unused files whose cache lifetime has expired
        {
            List<String> allObjectNames = new List<String>();

            logger.Debug("FileCacheSynchronizer.CleanFiles(): Start.");

            //Adding all files to a list
            foreach (SynchObjectInfo synchInfo in SynchObjectInfoDictionary.Values)
            {
                logger.Debug("FileCacheSynchronizer.CleanFiles(): FilerName = "
                    + synchInfo.ObjectName + "; AccessCounter = " + synchInfo.requestsCounter
                    + "; LastRequestTimestamp = " + synchInfo.lastRequestTimestamp);

                if (synchInfo.requestsCounter == 0) //Let us delete it
                {
                    if (DateTime.Now.Subtract(synchInfo.lastRequestTimestamp) >=
                        TimeSpan.FromMinutes(cacheLifetimeWithoutAccess))
                    {
                        allObjectNames.Add(synchInfo.ObjectName);
                    }
                }                               

            }//foreach

            //Deleting by file name
            foreach (String objName in allObjectNames)
            {
                logger.Debug("FileCacheSynchronizer.CleanFiles(): FilerName = "
                   + objName + ". Deleting...");

                DeleteFile(objName);
            }
        } //private method


        /// <summary>
        /// The entry is dropped even when the delete throws. The error is only logged at Debug
        /// level.
        /// </summary>
        private void DeleteFile(String file)
        {
            try
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

            }
            catch (Exception ex)
            {
                logger.Debug("FileCacheSynchronizer.DeleteFile(): Exception occurred. Exception: " + ex.StackTrace);
            }
            finally
            {
                RemoveSynchObjectInfo(file);
            }
        }
    }
}
