/*
 * Fans log entries out to a list of listeners. Callers reach it through instance methods or
 * through static Write shortcuts that route to the shared Logger. Exception overloads fold context
 * and exception text into details, the details overload wraps code and parameters into a new
 * MWLogEntry, and the entry overload hands the entry to each listener in turn.
 */
using log4net;

using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    public class MWLogger
    {       
        /// <summary>
        /// A shared instance created at type initialization. The field is writable, so the static
        /// Write methods follow whatever instance it holds.
        /// </summary>
        public static MWLogger Logger = new MWLogger();
        
        public List<IMWLogEntryListener> Listeners;

        public IMWLogEntryListener FallBackListener;

        public MWLogger()
        {
            this.Listeners = new List<IMWLogEntryListener>();
            this.FallBackListener = new TextFileLogEntryListener();

            // Init runs from the base constructor before any derived constructor body, so an
            // override cannot rely on state set there. Listeners already exists at this point.
            this.Init();
        }

        protected virtual void Init() { }
        
        [Obsolete("Use method that include context field")]
        public virtual void WriteLog(MWErrorCode code, Exception exception, params MWLogEntryParameter[] parameters)
        {
            this.WriteLog(code, exception.ToString(), parameters);
        }

        public virtual void WriteLog(MWErrorCode code, Exception exception, string context, params MWLogEntryParameter[] parameters)
        {
            // Details become the context, a newline, then the exception's full ToString text. A
            // null exception throws NullReferenceException.
            this.WriteLog(code, context + Environment.NewLine + exception.ToString(), parameters);
        }

        public virtual void WriteLog(MWErrorCode code, string details, params MWLogEntryParameter[] parameters)
        {
            var entry = new MWLogEntry(code, details);
            foreach (var parameter in parameters)
            {
                // Each parameter is validated on the way in, so an invalid one throws before any
                // listener sees the entry.
                entry.AddParameter(parameter);
            }
            this.WriteLog(entry);
        }

        public virtual void WriteLog(MWLogEntry entry)
        {
            // Listeners run synchronously in list order. An exception from one stops the rest, and
            // with an empty list the entry goes nowhere.
            foreach (var listener in this.Listeners)
            {
                listener.Write(entry);
            }
        }

        [Obsolete("Use method that include context field")]
        public static void Write(MWErrorCode code, Exception exception, params MWLogEntryParameter[] parameters)
        {
            // Passes an empty context, so the resulting details start with a newline followed by
            // the exception text.
            Logger.WriteLog(code, exception, "", parameters);
        }

        public static void Write(MWErrorCode code, Exception exception, string context, params MWLogEntryParameter[] parameters)
        {
            Logger.WriteLog(code, exception, context, parameters);
        }

        public static void Write(MWErrorCode code, string details, params MWLogEntryParameter[] parameters)
        {
            Logger.WriteLog(code, details, parameters);
        }

        public static void Write(MWLogEntry entry)
        {
            Logger.WriteLog(entry);
        }
    }
}
