using System;
using System.Diagnostics;
using System.IO;
using System.Text;


namespace LANRITOR.Setup
{
    /// <summary>
    /// LANRITOR.Setup.SetupLog is a simple logging framework.
    /// Logs files are saved under %SystemDrive%\Program Files\(vendor folder)\LANRITORSetupLogs\LanritorSetups.log
    /// Logs rollover at 1 MB, next log is saved as LanritorSetups_timestamp.log
    /// </summary>
    public enum LogPriority
    {
        INFO,
        WARN,
        FATAL,
        OFF
    }
    public class SetupLog
    {
        private static readonly object fileLock = new object();
        /// <summary>
        /// Member to hold the full path for the Setup log-file
        /// </summary>
        private static string m_strLANRITORSetupEventLogFile;
        private static bool m_bInAppendFallback;
        /// <summary>
        /// Filename for the Log file
        /// </summary>
        private const string LOG_FILE_NAME = "LanritorSetups.log";

        /// <summary>
        /// Static constructor, no real body needed, just call init
        /// </summary>
        static SetupLog()
        {
            InitLogFile();
        }

        /// <summary>
        /// Set the default Log-file name for the Log file if not already deterined
        /// </summary>
        private static void InitLogFile()
        {
            try
            {
                if (String.IsNullOrEmpty(m_strLANRITORSetupEventLogFile))
                {
                    m_strLANRITORSetupEventLogFile = Path.Combine(GetLanritorSetupLogFileDir(), LOG_FILE_NAME);
                }

                if ( File.Exists(m_strLANRITORSetupEventLogFile) == false )
                {
                    File.Create(m_strLANRITORSetupEventLogFile).Close();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the log file name for the Service Log file
        /// </summary>
        public static string LanritorSetupLogFile
        {
            set
            {
                m_strLANRITORSetupEventLogFile = value;
            }
            get
            {
                return m_strLANRITORSetupEventLogFile;
            }
        }

        /// <summary>
        /// Appends the error message to the end of the Log Error file 
        /// </summary>
        /// <param name="strMessage"> strMessage: The Message to write or append to the error file</param>
        private static void Append(string strMessage, LogPriority level)
        {
            // No path means logging is silently disabled.
            if (String.IsNullOrEmpty(m_strLANRITORSetupEventLogFile))
            {
                return;
            }

            FileInfo mainLogFile = new FileInfo(m_strLANRITORSetupEventLogFile);

            // Rollover is checked before each write. The file is moved away, and File.AppendText
            // then creates a new file at the original path.
            if (mainLogFile.Exists)
            {
                RollOverLogsIfNecessary(mainLogFile);
            }

            StreamWriter sw = null;
            try
            {
                if ( String.IsNullOrEmpty(m_strLANRITORSetupEventLogFile) == false )
                {
                    sw = File.AppendText(m_strLANRITORSetupEventLogFile);
                }
            }
            catch
            {
                sw = null;
            }
            try
            {
                if (sw != null)
                {
                    strMessage = String.Format("{0}--{1}: {2}", level.ToString(), System.DateTime.Now.ToString(), strMessage);
                    // Locks on the path string. Callers are already serialized by fileLock, so
                    // this adds no further exclusion.
                    lock (m_strLANRITORSetupEventLogFile)
                    {
                        sw.WriteLine(strMessage);
                        sw.Flush();
                    }
                }
            }
            catch (Exception exc)
            {
                // A write failure is reported to the event log instead, but not again from within
                // that report. That path can throw from the event source check.
                if (!m_bInAppendFallback)
                {
                    m_bInAppendFallback = true;
                    try
                    {
                        Installer oSetup = new Installer();
                        oSetup.WriteLogEntry("SetupLog LANRITORSetup Append Exception: " + exc.ToString(), EventLogEntryType.Warning);
                    }
                    finally
                    {
                        m_bInAppendFallback = false;
                    }
                }
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Rolls the log file over when it grows past 1 MB
        /// </summary>
        /// <param name="mainLogFile"> FileInfo mainLogFile: The physical file we will be rolling over</param>
        private static void RollOverLogsIfNecessary(FileInfo mainLogFile)
        {
            // Integer kilobytes above 1024, so rollover starts only once the file reaches 1025 KB
            // (1,049,600 bytes).
            if (mainLogFile.Length / 1024 > 1024) //M1036 Need log size larger than 1 MB to handle 5k users on SC
            {
                try
                {
                    lock (m_strLANRITORSetupEventLogFile)
                    {
                        // Example: LanritorSetups.log becomes LanritorSetups_05-Mar 142210.log. The
                        // name has no year, and two rollovers in the same second collide. The
                        // catch then leaves the file in place and it keeps growing.
                        File.Move(mainLogFile.FullName, mainLogFile.Directory.FullName + "\\" + mainLogFile.Name.Replace(".log", "") + "_" + System.DateTime.Now.ToString("dd-MMM HHmmss") + ".log");
                    }
                }
                catch
                {
                    // the target file may already exist
                }
            }
        }


        /// <summary>
        /// Create the Log files Dir and return it
        /// </summary>
        /// <returns>string: The Directory path for the Error logs</returns>
        public static string GetLanritorSetupLogFileDir()
        {
            StringBuilder sb = new StringBuilder();
            
            try
            {
                // Built from SystemDrive rather than the Program Files folder, so it assumes the
                // English folder name "Program Files".
                string strSystemDrive = System.Environment.GetEnvironmentVariable("SystemDrive");
                strSystemDrive+="\\Program Files";
                String progFiles = strSystemDrive;
                sb.Append(progFiles);

                sb.Append("\\Fabrikam Systems");
                string strLevelPlatForms = sb.ToString();
                if (!Directory.Exists(strLevelPlatForms))
                {
                    Directory.CreateDirectory(strLevelPlatForms);
                }

                sb.Append("\\LANRITORSetupLogs");
                string strPath = sb.ToString();
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                return strPath;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes an informational message to the log file.  Writes the message with a timestamp immediately to the end of the log file.
        /// </summary>
        /// <param name="strMessage">string strMessage: The message to write</param>
        public static void Info(string strMessage)
        {
            // Every level goes through one lock, so writes from different threads are serialized
            // within this process only.
            lock (fileLock)
            {
                Append(strMessage, LogPriority.INFO);
            }
        }

        /// <summary>
        /// Writes an warning message to the log file.  Writes the message with a timestamp immediately to the end of the log file.
        /// </summary>
        /// <param name="strMessage">string strMessage: The message to write</param>
        public static void Warn(string strMessage)
        {
            lock (fileLock)
            {
                Append(strMessage, LogPriority.WARN);
            }
        }

        /// <summary>
        /// Writes an fatal error message to the log file.  Writes the message with a timestamp immediately to the end of the log file.
        /// </summary>
        /// <param name="strMessage">string strMessage: The message to write</param>
        public static void Fatal(string strMessage)
        {
            lock (fileLock)
            {
                Append(strMessage, LogPriority.FATAL);
            }
        }
    }
}
