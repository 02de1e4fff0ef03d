using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Reflection;
using System.Threading;


namespace LANRITOR.Common
{
    /// <summary>
    /// Base for caches of file-system objects shared between workers. One mutex serializes access
    /// to the objects on disk, and a reader-writer lock guards the in-memory info dictionary.
    /// Subclasses supply the create, exists, clean and timeout behaviour.
    /// </summary>
    public abstract class FileSystemObjectCacheSynchronizer
    {

        //******************************
        // Protected fields
        //******************************
        protected Dictionary<String, SynchObjectInfo> SynchObjectInfoDictionary = new Dictionary<String, SynchObjectInfo>(); 
        /// <summary>
        /// Guards SynchObjectInfoDictionary. Every access below takes it with a 60000 ms timeout,
        /// except ClearSynchObjectsDictionary and the cleaning loops in the subclasses.
        /// </summary>
        protected ReaderWriterLock dictionaryLock;

        //******************************
        // Protected nested class
        //******************************

        protected class SynchObjectInfo
        {
                        
            /// <summary>
            /// Number of callers currently holding the object. The periodic cleaner deletes an
            /// object only when this is 0.
            /// </summary>
            public int requestsCounter;
            
            private String objectName;

            public String ObjectName
            {
              get { return objectName; }
            }

            /// <summary>
            /// New means nobody is producing the cache yet, NotReady means a producer is filling
            /// it, and Ready means consumers may use it.
            /// </summary>
            public SynchObjectStatus status;
            /// <summary>
            /// Updated on every get, release and status change. The cleaner compares it against
            /// cacheLifetimeWithoutAccess.
            /// </summary>
            public DateTime lastRequestTimestamp;
            

            //******************************
            // Public methods
            //******************************
            public SynchObjectInfo(String dir)
            {
                objectName = dir;
                requestsCounter = 0;
                status = SynchObjectStatus.New;
                lastRequestTimestamp = DateTime.Now;
            }

        }


        //******************************
        // Protected fields
        //******************************

        protected Mutex objectAccessMutex; //Access mutex; this mutex
        // controls access to obj synchro related files
        protected int cacheLifetimeWithoutAccess;

        /// <summary>
        /// Milliseconds to wait for objectAccessMutex, used both by callers and by the hourly
        /// cleaner. The default 180000 is 3 minutes.
        /// </summary>
        protected int DIR_ACCESS_TIMEOUT = 180000; //mutex timeout 
        // is DIR_ACCESS_TIMEOUT

        protected ILog logger;
        protected Timer dirCleaningTimer; //Cleans externally changed and obsolete sync dirs




        //******************************
        // Constructors
        //******************************
        public FileSystemObjectCacheSynchronizer(int? objectAccessWaitTimeout, 
            int objectCacheLifetimeWithoutAccess) //constructor
        {
            // The constructor leaves the DirectorySynchronizer not set up to be used
            // by several instances or DSE components on the same host. 

            objectAccessMutex = new Mutex();
            dictionaryLock = new ReaderWriterLock();

            // A null timeout keeps the 180000 ms default.
            if (objectAccessWaitTimeout != null)
            {
                DIR_ACCESS_TIMEOUT = (int)objectAccessWaitTimeout;
            }

            // Minutes, because the cleaners convert it with TimeSpan.FromMinutes.
            cacheLifetimeWithoutAccess = objectCacheLifetimeWithoutAccess;

            // The first cleaning runs one hour after construction and then every hour after that.
            int timerLongInterval = 3600000; // 60 min

            //Start timer
            dirCleaningTimer = new Timer(
                new TimerCallback(FileSystemCleaner),
                null,
                timerLongInterval,
                timerLongInterval); // Call period 1 hour
            logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        } //constructor end


        public FileSystemObjectCacheSynchronizer(int? objectAccessWaitTimeout,
            int objectCacheLifetimeWithoutAccess, String cacheAccessMutexName) //constructor
        {
            // The constructor sets up cache to be used its several instances or DSE 
            // components on the host.
            bool mutexWasCreatedNew;
            // A named mutex is shared system-wide, so every instance created with the same name
            // serializes against the others on the host. The dictionary itself is still per
            // instance.
            objectAccessMutex = new Mutex(false, cacheAccessMutexName, 
                out mutexWasCreatedNew);

            dictionaryLock = new ReaderWriterLock();

            if (objectAccessWaitTimeout != null)
            {
                DIR_ACCESS_TIMEOUT = (int)objectAccessWaitTimeout;
            }

            cacheLifetimeWithoutAccess = objectCacheLifetimeWithoutAccess;

            int timerLongInterval = 3600000; // 60 min

            //Start timer
            dirCleaningTimer = new Timer(
                new TimerCallback(FileSystemCleaner),
                null,
                timerLongInterval,
                timerLongInterval); // Call period 1 hour
            logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        } //constructor end

        //******************************
        // Public methods
        //******************************

        public SynchObjectStatus GetSynchObjectAccess(String objectName)
        {

            // Return protocol: New tells the caller it must produce the cache and later set Ready,
            // or call SignalCachingAborted_Redo. Ready tells the caller to just use it. Every
            // successful return has incremented the counter, so the caller must release it.
            SynchObjectStatus synchObjectStatus = SynchObjectStatus.New;

            // On timeout the subclass override throws. The return after it only satisfies the
            // compiler.
            if (!objectAccessMutex.WaitOne(DIR_ACCESS_TIMEOUT)) //Timed out
            {
                ThrowSynchObjectTimeoutException(objectName);
                return synchObjectStatus;
            }
            try
            {
                SynchObjectInfo objectInfo = GetSynchObjectInfo(objectName);

                // If there is no entry, or the entry was dropped because the object vanished from
                // disk, create it and make this caller the producer. Marking it NotReady makes
                // later callers wait.
                if (objectInfo == null)
                {
                    objectInfo = CreateSynchObjInfoAndObjectIfNeeded(objectName);
                    IncrementCounter(objectName);
                    objectInfo.status = SynchObjectStatus.NotReady;
                    synchObjectStatus = SynchObjectStatus.New;
                    return synchObjectStatus;
                }
                synchObjectStatus = objectInfo.status;
                switch (objectInfo.status)
                {
                    case SynchObjectStatus.Ready:
                        IncrementCounter(objectName);
                        break;

                    // Another worker is producing. Poll every 500 ms, up to 721 times, which is
                    // about 360 seconds. The mutex stays held the whole time, so other
                    // GetSynchObjectAccess callers block on it.
                    case SynchObjectStatus.NotReady:
                        int i;
                        for (i = 0; i < 721; i++) //wait up to 180 min 1 sec
                        {
                            logger.Debug("DirectorySynchronizer: status = NotReady. Waiting...");                            
                            Thread.Sleep(500); //waiting

                            objectInfo = GetSynchObjectInfo(objectName);
                            
                            // The object vanished while we waited, so it is recreated with status
                            // New and this caller will become the producer.
                            if (objectInfo == null)
                            {
                                objectInfo = CreateSynchObjInfoAndObjectIfNeeded(objectName);
                            }

                            synchObjectStatus = objectInfo.status;
                            if ((objectInfo.status == SynchObjectStatus.Ready) || 
                                (objectInfo.status == SynchObjectStatus.New))                            
                            {
                                break;
                            }

                        }// for

                        //Time out waiting
                        if (i == 721)
                        {
                            ThrowSynchObjectTimeoutException(objectName);
                        }
                        logger.Debug("FileSystemObjectCachingSynchronizer: After waiting status = " + 
                            synchObjectStatus.ToString());
                       

                        // The previous producer aborted (status was reset to New), so this caller
                        // takes over production and marks it NotReady.
                        if (objectInfo.status == SynchObjectStatus.New)
                        {
                            synchObjectStatus = SynchObjectStatus.New;
                            //notify others that producer started caching
                            UpdateSynchObjectStatus(objectName, SynchObjectStatus.NotReady);
                        }
                 
                        IncrementCounter(objectName);

                        break;
                    // Status New on an existing entry comes from an aborted producer. Leftover
                    // content is cleared before this caller re-produces it.
                    case SynchObjectStatus.New:
                        CleanObject(objectName);
                        objectInfo.status = SynchObjectStatus.NotReady;
                        objectInfo.lastRequestTimestamp = DateTime.Now;
                        IncrementCounter(objectName);
                        break;
                    default:
                        break;
                }
                 

            }
            catch (UnauthorizedAccessException)
            {                
                throw;

            }
            catch (Exception)
            {               
                throw;

            }

            finally
            {
                objectAccessMutex.ReleaseMutex();
            }

            return synchObjectStatus;
        }


        /// <summary>
        /// Does not take objectAccessMutex. It only lowers the counter and refreshes the timestamp.
        /// </summary>
        public void ReleaseSynchobjectAccess(String objectName)
        {
           DecrementCounter(objectName);
        }

        public void UpdateSynchObjectStatus(String objectName, SynchObjectStatus newStatus)
        {
            // The lock is taken outside try. If acquisition times out, ApplicationException
            // propagates and the finally does not run a release on an unheld lock.
            dictionaryLock.AcquireWriterLock(60000);

            try
            {
                SynchObjectInfo objectInfo;

                // Unknown names are silently ignored.
                if (SynchObjectInfoDictionary.TryGetValue(objectName,
                                                           out objectInfo))
                {
                    objectInfo.status = newStatus;
                    objectInfo.lastRequestTimestamp = DateTime.Now;
                }
               
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dictionaryLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Not under dictionaryLock.
        /// </summary>
        public void ClearSynchObjectsDictionary()
        {
            SynchObjectInfoDictionary.Clear();
        }

        public abstract void SignalCachingAborted_Redo(string objectName);
        public abstract void DeleteSynchObjectFromFileSystem(String objectName);
        public abstract void DeleteSynchObjectsFromFileSystem(
            List<String> objectsNames);
       

        protected virtual void CleanObject(String objectName)
        {
        }

        /// <summary>
        /// Returns null when there is no entry, and also when the entry exists but the object is
        /// gone from disk. In that case the stale entry is removed first.
        /// </summary>
        private SynchObjectInfo GetSynchObjectInfo(String objectName)
        {
            SynchObjectInfo objectInfo = null;

            dictionaryLock.AcquireReaderLock(60000);
            try
            {
                if (SynchObjectInfoDictionary.TryGetValue(objectName,
                                                          out objectInfo) &&
                    (objectInfo != null) &&
                    (!DoesSynchObjectPhysicallyExists(objectName)))
                {
                    // Upgrade, because RemoveSynchObjectInfo needs writer access. It reacquires
                    // the writer lock re-entrantly while the upgraded lock is held.
                    LockCookie cookie = dictionaryLock.UpgradeToWriterLock(60000);
                    try
                    {
                        RemoveSynchObjectInfo(objectName);
                        objectInfo = null;
                    }
                    finally
                    {
                        dictionaryLock.DowngradeFromWriterLock(ref cookie);
                    }

                }
            }
            catch (Exception)
            {                
                throw;
            }
            finally
            {
                dictionaryLock.ReleaseReaderLock();
            }
            return objectInfo; ;
        }

        protected void AddSynchObjectInfo(String objectName, SynchObjectInfo dirInfo)
        {
            dictionaryLock.AcquireWriterLock(60000);

            try
            {
                // Duplicates are ignored, so the first info registered for a name wins. The object
                // returned by CreateSynchObjectInfo may then not be the one in the dictionary.
                if (!SynchObjectInfoDictionary.ContainsKey(objectName))
                {
                    SynchObjectInfoDictionary.Add(objectName, dirInfo);                    
                }

            }
            catch (Exception)
            {               
                throw;
            }
            finally
            {
                dictionaryLock.ReleaseWriterLock();
            }
        }

        protected void RemoveSynchObjectInfo(String objectName)
        {
            dictionaryLock.AcquireWriterLock(60000);

            try
            {
                if (SynchObjectInfoDictionary.ContainsKey(objectName))
                {
                    SynchObjectInfoDictionary.Remove(objectName);
                }

            }
            catch (Exception)
            {                
                throw;
            }
            finally
            {
                dictionaryLock.ReleaseWriterLock();
            }
        }

        protected SynchObjectInfo CreateSynchObjectInfo(String objectName)
        {
            SynchObjectInfo objInfo = new SynchObjectInfo(objectName);
            objInfo.status = SynchObjectStatus.New;
            objInfo.lastRequestTimestamp = DateTime.Now;

            AddSynchObjectInfo(objectName, objInfo);

            return objInfo;
        }


       

        protected void IncrementCounter(String objectName)
        {
            dictionaryLock.AcquireWriterLock(60000);

            try
            {

                // Names without an entry are silently not counted.
                if (!SynchObjectInfoDictionary.Keys.Contains(objectName))
                {
                    return;
                }

                SynchObjectInfo objectInfo = SynchObjectInfoDictionary[objectName];
                if (objectInfo == null)
                {
                    return;
                }

                objectInfo.requestsCounter++;
                objectInfo.lastRequestTimestamp = DateTime.Now;
            }
            finally
            {
                dictionaryLock.ReleaseWriterLock();
            }

        }

        protected void DecrementCounter(String objectName)
        {
            dictionaryLock.AcquireWriterLock(60000);
            try
            {
                SynchObjectInfo objectInfo;

                if (SynchObjectInfoDictionary.TryGetValue(objectName,
                                                             out objectInfo))
                {
                    // Clamped at 0, so extra releases cannot make the counter negative.
                    if (objectInfo.requestsCounter > 0)
                    {
                        objectInfo.requestsCounter--;
                    }
                    objectInfo.lastRequestTimestamp = DateTime.Now;
                }


            }
            catch (Exception)
            {                
                throw;
            }
            finally
            {
                dictionaryLock.ReleaseWriterLock();
            }
        }

        protected abstract SynchObjectInfo CreateSynchObjInfoAndObjectIfNeeded(String objectName);

        protected abstract void ThrowSynchObjectTimeoutException(String synchObjectName);


        protected abstract bool DoesSynchObjectPhysicallyExists(String objectName);
        protected abstract void DoCleaning();
       
        /// <summary>
        /// Timer callback, which runs on a thread-pool thread. It is skipped and only logged if the
        /// mutex is not obtained in time. The next try is an hour later.
        /// </summary>
        protected void FileSystemCleaner(object stateInfo)
        {

            if (objectAccessMutex.WaitOne(DIR_ACCESS_TIMEOUT))
            {
                try
                {
                    DoCleaning();
                }
                finally
                {
                    objectAccessMutex.ReleaseMutex(); //Release to the others                                               
                }
            }
            else
            {
                logger.Info("DirectoryCachingSynchronizer(): Cleaning was not performed due to time out gaining dirAccessMutex access.");
            }


        } //method

        
    }



}
