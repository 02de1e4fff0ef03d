/*
 * Maintains the embedded VistaDB data file. It creates new files, runs a startup check that
 * exclusively locks the file, and packs the database. It also gzips the previous ".backupCopy"
 * file into a timestamped archive, prunes old archives, and can restore the newest archive over
 * the live file. The startup path is DatabaseConsistencyCheck, then PackAndBackupDatabase, then
 * PerformVistaDBArchiveCleanup. Each method re-reads the data file path from
 * ConnectionStringProvider.CurrentProvider, so every method follows that global provider.
 * AppConfigAppSettingKeys supplies the pack switch and archive limit, with defaults when the
 * settings are missing or unparsable.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Transactions;
using log4net;
using LANRITOR.DataAccess.Sql;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Diagnostic;
using VistaDB.Provider;

namespace Midalin.MW.OM.DataAccess
{
    public class VistaDBHelper
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Appended to the full data path, so "MWData.vdb5" becomes "MWData.vdb5.backupCopy" in the
        /// same folder.
        /// </summary>
        public const string VistaDBBackupFileExtension = ".backupCopy";
        /// <summary>
        /// Used both to name archives and to filter them in cleanup and recovery. Changing it hides
        /// existing archives from both.
        /// </summary>
        public const string VistaDBBackupFilePrefix = "MWData_Backup_";
        /// <summary>
        /// Recovery renames the live file to its path plus this extension before restoring.
        /// </summary>
        public const string VistaDBBadFileExtension = ".bad";

        /// <summary>
        /// When overwriting, any existing file is deleted first. The empty using body creates the
        /// file and disposes the database and DDA handles at once, leaving only the new file on
        /// disk.
        /// </summary>
        public static void CreateVistaDB(string dbFileName = "MWData.vdb5", 
            int pageSize = 8, int lcid = 1033, bool caseSensitive = false, 
            bool overwriteExistingFile = true)
        {
            if (overwriteExistingFile)
                if (File.Exists(dbFileName))
                    File.Delete(dbFileName);

            using (IVistaDBDDA vistaDBDDA = VistaDBEngine.Connections.OpenDDA())
            using (IVistaDBDatabase vistaDBDatabase = vistaDBDDA.CreateDatabase(dbFileName, false, null, pageSize, lcid, caseSensitive))
            {
            }
        }

        /// <summary>
        /// Returns true when the database is not VistaDB or packing is turned off. Returns false
        /// when the file is missing, cannot be locked, or the pack fails. Errors while parsing the
        /// connection string are logged and rethrown.
        /// </summary>
        public static bool DatabaseConsistencyCheck()
        {
            if(!SqlHelperGeneric.IsVistaDB)
            {
                logger.Debug("DatabaseConsistencyCheck - Skipping because not VistaDB");
                return true;
            }

            VistaDBConnectionStringBuilder cnStringBuilder = null;
            try
            {
                cnStringBuilder = new VistaDB.Provider.VistaDBConnectionStringBuilder(ConnectionStringProvider.CurrentProvider.GetConnectionString());
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DatabaseConsistencyCheck - Exception occurred populating the VistaDB Connection String Builder from the ConnectionStringProvider. Ex: {0}", ex);
                throw;
            }

            if(!File.Exists(cnStringBuilder.DataSource))
            {
                logger.ErrorFormat("DatabaseConsistencyCheck - DB not found! DataSource from ConnectionStringProvider: {0}", cnStringBuilder.DataSource);
                return false;
            }

            try
            {
                // Opening with FileShare.None fails if any other handle has the file open. This
                // serves as a probe that nothing else is using the database before packing starts.
                using (FileStream IOStreamtoFail = File.Open(cnStringBuilder.DataSource, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    IOStreamtoFail.Close();
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("DatabaseConsistencyCheck - Exception trying to get a FileStream lock. Exception: {0}", ex);

                return false;
            }

            bool success = false;
            // Archive pruning runs only after a successful pack. With packing disabled, nothing is
            // archived or pruned.
            if (AppConfigAppSettingKeys.GetDbPackOnStartup())
            {
                success = PackAndBackupDatabase();
                if (!success)
                {
                    logger.Warn("DatabaseConsistencyCheck - PackAndBackupDatabase failed");
                    return false;

                }
                else
                {
                    PerformVistaDBArchiveCleanup();

                    logger.Info("DatabaseConsistencyCheck - Completed successfully");
                    return true;
                }
            }
            else
            {
                logger.Info("DatabaseConsistencyCheck - PackAndBackupDatabase on startup is disabled due to AppConfig override");
                return true;
            }
        }

        /// <summary>
        /// Forces ExclusiveReadWrite and replaces the global CurrentProvider, which changes the
        /// connection string for every later caller. The update sets MaxPackageID to its own value
        /// for controller 1. Complete is never called, so the transaction rolls back when the scope
        /// is disposed. A VistaDB error code of 251 yields false, and any other failure is
        /// rethrown.
        /// </summary>
        private static bool TestReliableCommunicationTransactionState()
        {
            VistaDBConnectionStringBuilder cnStringBuilder = new VistaDB.Provider.VistaDBConnectionStringBuilder(ConnectionStringProvider.CurrentProvider.GetConnectionString());
            cnStringBuilder.OpenMode = VistaDBDatabaseOpenMode.ExclusiveReadWrite;
            ConnectionStringProvider.CurrentProvider = new DefaultConnectionStringProvider(cnStringBuilder.ToString(), ConnectionStringProvider.CurrentProvider.GetDbProvider());

            try
            {
                var ctxOption = new TransactionOptions();
                ctxOption.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;

                using (var transactionScope = new TransactionScope(TransactionScopeOption.Required, ctxOption))
                {
                    var queryActiveDevices = new ParameterizedQuery(
                         @"
                        Update 
                            CommunicationController 
                        Set 
                            MaxPackageID = CC.MaxPackageID
                        from
                            CommunicationController as CC
                        where
                            CC.CommunicationControllerID = 1");

                    SqlHelperGeneric.ExecuteNonQuery(queryActiveDevices);
                }
            }
            catch (SqlHelperException hpEx)
            {
                if (hpEx.InnerException is VistaDBException)
                {
                    VistaDBException vhEx = (VistaDBException)hpEx.InnerException;

                    if (vhEx.ErrorCode == 251)
                        return false;
                }
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }

            return true;
        }

        
       
        /// <summary>
        /// Archives any existing backup copy first and then packs the data file. Only the pack
        /// result decides the return value.
        /// </summary>
        private static bool PackAndBackupDatabase()
        {
            var vistaConnectionStringBuilder = new VistaDBConnectionStringBuilder(ConnectionStringProvider.CurrentProvider.GetConnectionString());

            var currentBackupVistaDBFileName = vistaConnectionStringBuilder.DataSource + VistaDBBackupFileExtension;
 
            if (File.Exists(currentBackupVistaDBFileName))
            {
                var fileInfo = new FileInfo(currentBackupVistaDBFileName);
                // The archive name is the prefix, then the current local time as
                // yyyy-MM-dd_HHmmss, then ".gz". Two runs within the same second resolve to the
                // same name, and File.Create then overwrites the earlier archive.
                var newBackupFileName = VistaDBBackupFilePrefix + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".gz";
                
                // The archive goes in the backup copy's folder, which is the data file's folder,
                // where cleanup and recovery look for archives.
                newBackupFileName = Path.Combine(fileInfo.DirectoryName, newBackupFileName);

                logger.InfoFormat("PackAndBackupDatabase - Previous backup file exists and will be zipped and archived to: {0}", newBackupFileName);

                try
                {
                    var stpWatch = new Stopwatch();
                    stpWatch.Start();

                    using (FileStream originalFileStream = fileInfo.OpenRead())
                    {
                        using (FileStream compressedFileStream = File.Create(newBackupFileName))
                        {
                            // The GZipStream is nested inside the output file stream, so it is
                            // disposed and flushed first and writes its final block before the
                            // file closes.
                            using (GZipStream compressionStream = new GZipStream(compressedFileStream, CompressionMode.Compress))
                            {
                                // Copies in 4096-byte chunks until Read returns 0, so files of any
                                // size stream through without being fully loaded into memory.
                                byte[] buffer = new byte[4096];
                                int numRead; 
                                while ((numRead = originalFileStream.Read(buffer, 0, buffer.Length)) != 0) 
                                { 
                                    compressionStream.Write(buffer, 0, numRead); 
                                }
                            }
                        }
                    }

                    stpWatch.Stop();
                    logger.InfoFormat("PackAndBackupDatabase - ZipFile creation succeeded. Execution time: {0} ms", stpWatch.ElapsedMilliseconds);
                }
                catch(Exception ex)
                {
                    // A failed archive is logged only. Packing still runs, and the backup copy
                    // file is left in place.
                    logger.ErrorFormat("PackAndBackupDatabase - Exception encountered when zipping previous backup file. Exception: {0}", ex);
                }
               
            }
            else
            {
                logger.Debug("PackAndBackupDatabase - No previous backup found at expected location: " + currentBackupVistaDBFileName);
            }

            try
            {
                using (IVistaDBDDA ddaInterface = VistaDBEngine.Connections.OpenDDA())
                {
                var stpWatch = new Stopwatch();
                stpWatch.Start();
                
                logger.Info("PackAndBackupDatabase - Starting pack of VistaDB");

                // The pack runs on the path from the connection string; any exception here is
                // caught below and turned into false.
                ddaInterface.PackDatabase(vistaConnectionStringBuilder.DataSource, null, true, null);

                stpWatch.Stop();
                logger.InfoFormat("PackAndBackupDatabase - Successfully packed the VistaDB. Execution time: {0} ms", stpWatch.ElapsedMilliseconds);
                return true;
                }
            }
            catch (Exception ex)
            {

                logger.ErrorFormat("PackAndBackupDatabase - Exception encountered packing VistaDB. Error: {0}", ex);
                return false;
            }
        }

        public class AppConfigAppSettingKeys
        {
            public const string DbPackOnStartup = "DbPackOnStartup";
            public const string VistaDBMaxRollBackups = "VistaDBMaxRollBackups";

            /// <summary>
            /// A missing key gives null, and TryParse then fails and sets the out value to false.
            /// The explicit reset restores the default of true. A read exception also keeps the
            /// default.
            /// </summary>
            public static bool GetDbPackOnStartup()
            {
                const bool DefaultValue = true;
                var returnValue = DefaultValue;

                try
                {
                    if (!bool.TryParse(ConfigurationManager.AppSettings[DbPackOnStartup], out returnValue))
                        returnValue = DefaultValue;
                }
                catch { }

                return returnValue;
            } 
 
            /// <summary>
            /// Same pattern with a default of 5. Zero or negative values parse as given, and
            /// cleanup then keeps no archives.
            /// </summary>
            public static int GetVistaDBMaxRollBackups()
            {
                const int DefaultValue = 5;
                var returnValue = DefaultValue;

                try
                {
                    if (!int.TryParse(ConfigurationManager.AppSettings[VistaDBMaxRollBackups], out returnValue))
                        returnValue = DefaultValue;
                }
                catch { }

                return returnValue;
            }
        }
      


         /// <summary>
         /// Deletes the oldest prefixed archives beyond the configured limit. Failures are logged
         /// and never thrown, so cleanup cannot fail the startup check.
         /// </summary>
         private static void PerformVistaDBArchiveCleanup()
        {
            if(!SqlHelperGeneric.IsVistaDB)
            {
                logger.Info("PerformVistaDBArchiveCleanup - Cannot execute because SqlHelperGeneric.IsVistaDB is false. Skipping archive cleanup");
                return;
            }

            logger.Debug("PerformVistaDBArchiveCleanup - Entering");

            try
            {
                //Find all of the archive gz files in the same folder as the database file
                var vistaConnectionStringBuilder = new VistaDBConnectionStringBuilder(ConnectionStringProvider.CurrentProvider.GetConnectionString());

                var dataFile = new FileInfo ( vistaConnectionStringBuilder.DataSource );
                var gzFiles = dataFile.Directory.GetFiles("*.gz", SearchOption.TopDirectoryOnly).ToList();

                // Limit the cleanup to archive files that start with the VistaBD Backup prefix, otherwise this could delete other archive files in this location
                gzFiles = gzFiles.FindAll(f => f.Name.IndexOf(VistaDBBackupFilePrefix, StringComparison.OrdinalIgnoreCase) >= 0);

                var totalFiles = VistaDBHelper.AppConfigAppSettingKeys.GetVistaDBMaxRollBackups();
                logger.InfoFormat("PerformVistaDBArchiveCleanup - {0} backups found, keep latest {1} backups.", gzFiles.Count, totalFiles);
                if (gzFiles.Count > totalFiles)
                {
                    // This list holds the newest archives to keep, ordered by LastWriteTime.
                    // Removing them from gzFiles leaves only the older ones for deletion. For
                    // example, with 7 archives and a limit of 5, the 2 oldest are deleted.
                    var filesToRemove = gzFiles.OrderByDescending(f => f.LastWriteTime).Take(totalFiles).ToList();

                    filesToRemove.ForEach(f=>gzFiles.Remove(f));

                    foreach (var fileInfo in gzFiles)
                    {
                        // Each delete has its own try, so one locked file does not stop the
                        // remaining deletions.
                        try
                        {
                            logger.DebugFormat("PerformVistaDBArchiveCleanup - Cleaning up backup file named: {0}", fileInfo.Name);
                            File.Delete(fileInfo.FullName);
                        }
                        catch (Exception ex)
                        {
                            logger.WarnFormat("PerformVistaDBArchiveCleanup - Exception occurred trying to cleanup file. Error: {0}", ex);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex);
            }
        }
         
      
      
        /// <summary>
        /// Recovery the latest backup database if any.
        /// If backup exists, move the current current and recover backup database to the current database place,
        /// If backup database not exists for recover, just left current database untouched,
        /// </summary>
        /// <returns>True if the database can be set to serviceable state finally, false unable to get service database</returns>
        public static bool RecoveryBackupDatabase()
        {
            // Restores the newest prefixed archive over the live data file. Returns true both
            // after a restore and when no archive exists. Returns false on any exception.
            try
            {
                var vistaConnectionStringBuilder = new VistaDB.Provider.VistaDBConnectionStringBuilder(ConnectionStringProvider.CurrentProvider.GetConnectionString());
                var currentBackupVistaDBFileName = vistaConnectionStringBuilder.DataSource + VistaDBBackupFileExtension;
                var currentMeVistaDBFileName = vistaConnectionStringBuilder.DataSource + VistaDBBadFileExtension;

                var fileInfo = new FileInfo(vistaConnectionStringBuilder.DataSource);
                var listGzipFile = fileInfo.Directory.GetFiles("*.gz", SearchOption.TopDirectoryOnly).ToList();

                // Limit the cleanup to archive files that start with the VistaBD Backup prefix, otherwise this could delete other archive files in this location
                listGzipFile = listGzipFile.FindAll(f => f.Name.IndexOf(VistaDBBackupFilePrefix, StringComparison.OrdinalIgnoreCase) >= 0);

                if (listGzipFile.Count > 0)
                {
                    //found, try recovery backup files
                    var newestBackupGzip = listGzipFile.OrderByDescending(f => f.LastWriteTime).First();

                    // Any earlier ".bad" file is deleted before the live file is moved there, so
                    // only the last replaced file is kept.
                    if (File.Exists(vistaConnectionStringBuilder.DataSource))
                    {
                        File.Delete(currentMeVistaDBFileName);
                        File.Move(vistaConnectionStringBuilder.DataSource, currentMeVistaDBFileName);
                    }

                    using (FileStream originalFileStream = newestBackupGzip.OpenRead())
                    {
                        // File.Create writes the decompressed data directly at the live data path.
                        using (FileStream decompressedFileStream = File.Create(vistaConnectionStringBuilder.DataSource))
                        {
                            using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                            {
                                byte[] buffer = new byte[4096];
                                int numRead;
                                while ((numRead = decompressionStream.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    decompressedFileStream.Write(buffer, 0, numRead);
                                }
                            }
                        }
                    }

                    // The archive is deleted only after decompression finishes, so a later
                    // recovery falls back to the next older archive.
                    newestBackupGzip.Delete();
                    logger.InfoFormat("RecoveryBackupDatabase: recovered backup database {0})", newestBackupGzip.FullName);
                }
                else
                {
                    //not found, hmm...
                    logger.InfoFormat("RecoveryBackupDatabase: no backup databases available {0})");
                }
            }
            catch (Exception ex)
            {
                // A failure after the live file was moved can leave the data path missing or
                // partly written, with the moved file still at the ".bad" path.
                logger.ErrorFormat("RecoveryBackupDatabase: ex({0})", ex);
                return false;
            }

            return true;
        }
       

    }
}
