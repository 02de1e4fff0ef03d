using System.Diagnostics;
using System.Reflection;

namespace LANRITOR.Setup
{
	/// <summary>
	/// Used by the setup for installing COM+ controls, Service and various other implementations.
	/// This class logs setup messages to the Windows event log under the “Application logs” section
	/// of Event viewer with event source as "LanritorSetup".
	/// </summary>
	public class Installer
	{
        private string strAssemblyName;
        private EventLog LanritorSetupEventLog;

        /// <summary>
        /// Writes message to LanritorSetupLogs
        /// </summary>
        /// <param name="strMsg">string strMsg:The message to log</param>
        /// <param name="type">EventLogEntryType type:The message type for the application log</param>
        public virtual bool WriteLogEntry(string strMsg, EventLogEntryType type)
        {
            // Check to see if the calling assembly is alive and well
            //this is status tracking purpose
            try
            {
                // This records the assembly that called WriteLogEntry. Its name is used as a
                // prefix on every event log entry.
                strAssemblyName = Assembly.GetCallingAssembly().GetName().Name.ToString();
            }
            catch
            {
                strAssemblyName = "UnknowLanritorSetupAssembly";
            }

            try
            {
                // Create an event log source to log event messages to the Application Log
                if (!EventLog.SourceExists("LanritorSetup"))
                {
                    EventLog.CreateEventSource("LanritorSetup", "Application");
                }

                // Now write to the event log
                LanritorSetupEventLog = new EventLog();
                LanritorSetupEventLog.Source = "LanritorSetup";
                LanritorSetupEventLog.Log = "Application";
                LanritorSetupEventLog.WriteEntry(strAssemblyName + " : " + strMsg, type, 669);
            }
            catch
            {
            }
            finally
            {
                if (LanritorSetupEventLog != null)
                {
                    LanritorSetupEventLog.Dispose();
                }
            }

            
            // also write to setup log
            WriteToSetupLog(strMsg, type);

            // finished writing to the event log
            return true;
        }

        /// <summary>
        /// Maps event types onto log levels. Error becomes FATAL, and unmapped types such as audit
        /// entries are written as INFO.
        /// </summary>
        public static void WriteToSetupLog(string strMsg, EventLogEntryType type)
        {
            if (type == EventLogEntryType.Information)
            {
                SetupLog.Info(strMsg);
            }
            else if (type == EventLogEntryType.Warning)
            {
                SetupLog.Warn(strMsg);
            }
            else if (type == EventLogEntryType.Error)
            {
                SetupLog.Fatal(strMsg);
            }
            else
            {
                SetupLog.Info(strMsg);
            }
        }
	}
}
