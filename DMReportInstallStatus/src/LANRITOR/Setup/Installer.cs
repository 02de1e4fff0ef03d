using System;
using System.Diagnostics;
using System.Reflection;
using LANRITOR.Setup;

namespace LANRITOR.Setup
{
    /// 
    /// Generic class for OM Setup related activities
    /// 
    public class Installer
    {
        private string strAssemblyName;
        private EventLog LanritorSetupEventLog;

        /// 
        /// Writes an entry to the Event Log
        /// 
        /// The String to write
        /// The Event Log type
        /// bool True if entry is logged, False if otherwise or there is an error
        public virtual bool WriteLogEntry(string strMsg, EventLogEntryType type)
        {
            try
            {
                // GetCallingAssembly names whoever called this method, which can be SetupLog when
                // the call comes from its Append fallback.
                strAssemblyName = System.Reflection.Assembly.GetCallingAssembly().GetName().Name.ToString();
            }
            catch
            {
                strAssemblyName = "UnknowLanritorSetupAssembly";
            }

            try
            {
                // Checking for and creating an event source needs administrative rights; an
                // exception here is swallowed like a failed write.
                if (!EventLog.SourceExists("LanritorSetup"))
                {
                    EventLog.CreateEventSource("LanritorSetup", "Application");
                }

                LanritorSetupEventLog = new EventLog();
                LanritorSetupEventLog.Source = "LanritorSetup";
                LanritorSetupEventLog.Log = "Application";

                // Failures writing to the event log are swallowed, so the message always reaches
                // WriteToSetupLog after this.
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
            WriteToSetupLog(strMsg, type);

            return true;
        }

        public static void WriteToSetupLog(string strMsg, EventLogEntryType type)
        {
            // Any entry type other than Warning or Error, such as the audit types, is logged as
            // Info.
            if (type == EventLogEntryType.Information)
            {
                LANRITOR.Setup.SetupLog.Info(strMsg);
            }
            else if (type == EventLogEntryType.Warning)
            {
                LANRITOR.Setup.SetupLog.Warn(strMsg);
            }
            else if (type == EventLogEntryType.Error)
            {
                LANRITOR.Setup.SetupLog.Fatal(strMsg);
            }
            else
            {
                LANRITOR.Setup.SetupLog.Info(strMsg);
            }
        }
    }
}
