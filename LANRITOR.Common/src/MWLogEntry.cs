/*
 * Describes one log record: a new GUID, the UTC time, an error code, details text, the application
 * and process names, the file version of this class's assembly, and a list of validated name/value
 * parameters. A static constructor captures the application and process names once per process and
 * falls back to Unknown on any failure, and each new entry copies those values. ToString renders
 * the record as labeled lines for text logs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Configuration;

namespace LANRITOR.Common
{
    [Serializable]
    public class MWLogEntry
    {
        /// <summary>
        /// This field is public, static and writable. Only entries created after a change pick up
        /// the new value.
        /// </summary>
        public static MWApplication CurrentApplication;
        public static string CurrentProcessName;
        public const string paramID = "Description";

        static Assembly AssemblyInfo;

        static MWLogEntry()
        {
            AssemblyInfo = Assembly.GetExecutingAssembly();

            try
            {
                // A missing "Logging" section makes GetSection return null, so reading Application
                // throws, as does an unparsable application name. The catch below turns both cases
                // into Unknown.
                var section = (LoggingConfigurationSection)ConfigurationManager.GetSection("Logging");
                CurrentApplication = section.Application;
            }
            catch
            {
                CurrentApplication = MWApplication.Unknown;
            }

            try
            {
                // If the process lookup fails, the name becomes "Unknown" instead of failing type
                // initialization.
                CurrentProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            }

            catch (Exception)
            {
                CurrentProcessName = "Unknown";
            }
        }

        private string mwRelease;

        public string MWRelease
        {
            get { return mwRelease; }
            set { mwRelease = value; }
        }

        private Guid mwLogEntryID;

        public Guid MWLogEntryID
        {
            get { return mwLogEntryID; }
            set { mwLogEntryID = value; }
        }
        
        private DateTime timeOfEntry;

        public DateTime TimeOfEntry
        {
            get { return timeOfEntry; }
            set { timeOfEntry = value; }
        }
       

        private MWErrorCode errorCode;

        public MWErrorCode ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }
        
        private string details;

        public string Details
        {
            get { return details; }
            set { details = value; }
        }

        private MWApplication application;

        public MWApplication Application
        {
            get { return application; }
            set { application = value; }
        }

        private string process;

        public string Process
        {
            get { return process; }
            set { process = value; }
        }
        
        /// <summary>
        /// Never null after construction. GetParameters hands out this same list.
        /// </summary>
        private List<MWLogEntryParameter> parameters;

        public MWLogEntry(MWErrorCode errorCode, string details)
        {
            this.mwLogEntryID = Guid.NewGuid();
            // Stored in UTC. ToString converts it to local time for display only.
            this.timeOfEntry = DateTime.UtcNow;
            this.errorCode = errorCode;
            this.details = details;
            this.application = CurrentApplication;
            this.process = CurrentProcessName;
            // Read from the assembly file on disk each time an entry is constructed, not cached.
            this.mwRelease = FileVersionInfo.GetVersionInfo(AssemblyInfo.Location).FileVersion;
            
            this.parameters = new List<MWLogEntryParameter>();
        }

        /// <summary>
        /// The parameterless form uses code E10006 with empty details.
        /// </summary>
        public MWLogEntry()
            : this(MWErrorCode.E10006, "") { }

        public void AddParameter(string id, object value)
        {
            AddParameter(new MWLogEntryParameter(id, value));
        }

        /// <summary>
        /// Validation runs before the add, so an invalid parameter throws and leaves the list
        /// unchanged. Duplicate IDs are accepted.
        /// </summary>
        public void AddParameter(MWLogEntryParameter parameter)
        {
            MWLogEntryParameter.ValidateMWLogEntryParameter(parameter);
            this.parameters.Add(parameter);
        }

        /// <summary>
        /// Returns the live list, so items a caller adds to it directly skip validation.
        /// </summary>
        public List<MWLogEntryParameter> GetParameters()
        {
            return this.parameters;
        }

        /// <summary>
        /// Output order is ID, local time, error code, application and release. Then comes one "ID:
        /// value" line per parameter in insertion order, then "Details:" with the text on the
        /// following line. Process is not printed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Log Entry ID: ");
            sb.Append(MWLogEntryID.ToString());
            sb.Append(Environment.NewLine);

            sb.Append("Time of Entry: ");
            sb.Append(TimeOfEntry.ToLocalTime().ToString());
            sb.Append(Environment.NewLine);

            sb.Append("Error Code: ");
            sb.Append(ErrorCode.ToString());
            sb.Append(Environment.NewLine);
            sb.Append("Application: ");
            sb.Append(Application.ToString());
            sb.Append(Environment.NewLine);
            sb.Append("MW Release: ");
            sb.Append(MWRelease);
            sb.Append(Environment.NewLine);
            

            foreach (MWLogEntryParameter parameter in GetParameters())
            {
                sb.Append(parameter.ID + ": ");
                sb.Append(parameter.Value);
                sb.Append(Environment.NewLine);
            }


            sb.Append("Details: ");
            sb.Append(Environment.NewLine);
            sb.Append(this.Details);
            sb.Append(Environment.NewLine);

            return sb.ToString();
        }
    }
}
