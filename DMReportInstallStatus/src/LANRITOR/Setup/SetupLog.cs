/*
 * Appends timestamped lines to LanritorSetups.log in a LANRITORSetupLogs folder under Program
 * Files on the system drive, and echoes them to the console when EnableConsole is set. The static
 * constructor resolves the path and creates the file once. Info, Warn and Fatal each take fileLock
 * and call Append, which opens the file for appending, writes one line and closes it. Before
 * opening, Append first renames an oversized file aside. When a write fails, Append reports
 * through Installer.WriteLogEntry, which writes to the event log and then calls back into
 * SetupLog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using LANRITOR.Setup;

namespace LANRITOR.Setup
{
    public enum LogPriority
    {
        INFO,
        WARN,
        FATAL,
        OFF
    }

    public class SetupLog
    {
        private static readonly Object fileLock;
        private static string m_strLANRITORSetupEventLogFile;
        /// <summary>
        /// Guards the event-log fallback in Append against re-entering itself through Installer's
        /// call back into SetupLog.
        /// </summary>
        private static bool m_bInAppendFallback;
        private const string LOG_FILE_NAME = "LanritorSetups.log";
        public static bool EnableConsole;

        #region Constructor
        /// <summary>
        /// Runs once before first use; a failure to create the folder or file is swallowed, so it
        /// never surfaces in a logging call.
        /// </summary>
        static SetupLog()
        {
            fileLock = new Object();
            EnableConsole = false;

            InitLogFile();
        }

        private static void InitLogFile()
        {
            try
            {
                if (string.IsNullOrEmpty(m_strLANRITORSetupEventLogFile))
                {
                    m_strLANRITORSetupEventLogFile = Path.Combine(GetLanritorSetupLogFileDir(), LOG_FILE_NAME);
                }

                // The file is created empty and its handle closed at once, leaving it free for
                // Append to open.
                if (!File.Exists(m_strLANRITORSetupEventLogFile))
                {
                    File.Create(m_strLANRITORSetupEventLogFile).Close();
                }
            }
            catch (Exception)
            {
                //still proceed.
            }
        }
        #endregion Constructor

        /// <summary>
        /// Setting this redirects later writes; the new file is not created in advance, since
        /// AppendText creates it on the first write.
        /// </summary>
        public static string LanritorSetupLogFile
        {
            get
            {
                return m_strLANRITORSetupEventLogFile;
            }
            set
            {
                m_strLANRITORSetupEventLogFile = value;
            }
        }

        #region File Append
        private static void Append(string strMessage, LogPriority level)
        {
            // The path is null when the log directory could not be set up; nothing is written then.
            if (string.IsNullOrEmpty(m_strLANRITORSetupEventLogFile))
            {
                return;
            }
            // Rollover is decided from the size the file has at this moment, before it is opened.
            System.IO.FileInfo eventInfo = new System.IO.FileInfo(m_strLANRITORSetupEventLogFile);
            if (eventInfo.Exists)
            {
                // Roll over our logs if necessary.
                RollOverLogsIfNecessary(eventInfo);
            }

            //Write to file...
            System.IO.StreamWriter w = null;

            try
            {
                if (!string.IsNullOrEmpty(m_strLANRITORSetupEventLogFile))
                {
                    w = System.IO.File.AppendText(m_strLANRITORSetupEventLogFile);
                }
            }
            catch (Exception oFileEx)
            {
                w = null;
            }

            try
            {
                if (w != null)
                {
                    // Each line looks like FATAL--<DateTime.Now in the current culture's format>:
                    // message.
                    strMessage = string.Format("{0}--{1}: {2}",
                        level.ToString(),
                        System.DateTime.Now.ToString(),
                        strMessage);

                    lock (m_strLANRITORSetupEventLogFile)
                    {
                        w.WriteLine(strMessage);
                        w.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                // The fallback writes to the event log and then back into SetupLog; a second
                // failure here does not fall back again.
                if (!m_bInAppendFallback)
                {
                    m_bInAppendFallback = true;
                    try
                    {
                        Installer NewInstaller = new Installer();
                        NewInstaller.WriteLogEntry("SetupLog LANRITORSetup Append Exception: " + ex.ToString(), EventLogEntryType.Warning);
                    }
                    finally
                    {
                        m_bInAppendFallback = false;
                    }
                }
            }
            finally
            {
                if (w != null)
                {
                    w.Close();
                }
            }
        }

        /// <summary>
        /// Integer division sets the threshold at 1025 KB. A 1,049,599-byte file gives 1024 and
        /// stays; a 1,049,600-byte file gives 1025 and is renamed to LanritorSetups_&lt;dd-MMM
        /// HHmmss&gt;.log in the same folder. The next AppendText then starts a fresh main file. A
        /// failed rename, such as a name clash within the same second, is ignored.
        /// </summary>
        private static void RollOverLogsIfNecessary(FileInfo mainLogFile)
        {
            // Only roll the log file over if it is larger than 1 MB (roughly).
            if (((mainLogFile.Length / 1024) > 1024))
            {
                // Rename all log files to the next sequence number.
                try
                {
                    lock (m_strLANRITORSetupEventLogFile)
                    {
                        System.IO.File.Move(mainLogFile.FullName, mainLogFile.Directory.FullName + "\\" + mainLogFile.Name.Replace(".log", "") + "_" + System.DateTime.Now.ToString("dd-MMM HHmmss") + ".log");
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion File Append

        #region Logging
        /// <summary>
        /// Builds SystemDrive followed by \Program Files\Level Platforms\LANRITORSetupLogs, for
        /// example C:\Program Files\Level Platforms\LANRITORSetupLogs, creating each missing
        /// folder. An exception while creating them propagates to the caller.
        /// </summary>
        public static string GetLanritorSetupLogFileDir()
        {
            string absoluteDIR = System.Environment.GetEnvironmentVariable("SystemDrive");
            absoluteDIR += @"\Program Files";
            absoluteDIR = Path.Combine(absoluteDIR, "Level Platforms");

            if (!Directory.Exists(absoluteDIR))
            {
                Directory.CreateDirectory(absoluteDIR);
            }
            absoluteDIR = Path.Combine(absoluteDIR, "LANRITORSetupLogs");
            if (!Directory.Exists(absoluteDIR))
            {
                Directory.CreateDirectory(absoluteDIR);
            }
            return absoluteDIR;
        }

        private static void WriteToConsole(LogPriority level, string msg)
        {
            if (EnableConsole)
            {
                Console.WriteLine(level.ToString() + ": " + msg);
            }
        }

        /// <summary>
        /// Info, Warn and Fatal differ only in the level they pass on; the console echo happens
        /// outside fileLock and the file write inside it.
        /// </summary>
        public static void Info(string strMessage)
        {
            WriteToConsole(LogPriority.INFO, strMessage);
            lock (fileLock)
            {
                Append(strMessage, LogPriority.INFO);
            }
        }
        public static void Warn(string strMessage)
        {
            WriteToConsole(LogPriority.WARN, strMessage);
            lock (fileLock)
            {
                Append(strMessage, LogPriority.WARN);
            }
        }
        public static void Fatal(string strMessage)
        {
            WriteToConsole(LogPriority.FATAL, strMessage);
            lock (fileLock)
            {
                Append(strMessage, LogPriority.FATAL);
            }
        }

        #endregion
    }
}
