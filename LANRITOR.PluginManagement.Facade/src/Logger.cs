using System;

namespace LANRITOR.PluginManagement.Facade
{
	/// <summary>
	/// Contains methods for logging to the ManagedWorkplace.log file.
	/// </summary>
	/// <remarks>The common log uses verbosity to tell how important a log message is 
	/// and depending on configuration, it will ignore unimportant log messages. It depends
	/// on the logging implementation which verbosity settings that are available, but these 
	/// methods are available below :
	/// <list type="bullet">
	/// <item>IsDebugEnabled()</item>
	/// <item>Debug()</item>
	/// <item>DebugFormat()</item>
	/// <item>Info()</item>
	/// <item>InfoFormat()</item>
	/// <item>Warn()</item>
	/// <item>WarnFormat()</item>
	/// <item>Error()</item>
	/// <item>Error(Exception ex)</item>
	/// <item>ErrorFormat()</item>
	/// </list>
	/// </remarks>
	/// <example>
	///	A very common way to create a new logger is to create a static readonly log variable in
	///	each class that needs to log. 
	///	<code>
	///	private readonly static LANRITOR.PluginManagement.Facade.Logger log = new LANRITOR.PluginManagement.Facade.Logger(typeof(ClassName));
	///	</code>
	///	ClassName is the name of the class where we need to do logging.
	///	<p/>
	///	Then simply use the method corresponding to the severity of the log entry.
	///	<code>
	///	log.Error("You got it wrong!")
	///	</code>
	///	</example>
	public class Logger
	{
		/// <summary>
		/// Taken from ApplicationContext.Current when the logger is built. If that is null, every
		/// logging call here throws NullReferenceException.
		/// </summary>
		private IApplicationContext applicationContext;
		public Type LoggerType{get;set;}

        /// <summary>
        /// The type is passed to every log call so the host can tag entries and set the verbosity
        /// for each class.
        /// </summary>
        public Logger(Type type)
        {
            applicationContext = ApplicationContext.Current;
            this.LoggerType = type;
        }

		/// <summary>
		/// Writes an informational entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		public void Info(string message)
		{
			// All methods forward to the host context. The logger keeps no state apart from the
			// type.
			applicationContext.LogInfo(LoggerType,message);
        }

		/// <summary>
		/// Writes an informational entry to the log.
		/// </summary>
		public void InfoFormat(string message, params object[] arguments)
		{
            // The arguments are passed on unformatted, and the host does the formatting.
            applicationContext.LogInfoFormat(LoggerType,message, arguments);
		}

        /// <summary>
		/// Writes a Warn entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		public void Warn(string message)
		{
			applicationContext.LogWarning(LoggerType,message);
        }

		/// <summary>
		/// Writes a Warn entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		/// <param name="arguments">Parameters to insert into the message.</param>
		public void WarnFormat(string message, params object[] arguments)
		{
			applicationContext.LogWarningFormat(LoggerType,message,arguments);
		}

		/// <summary>
		/// Writes an Error entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		public void Error(string message)
		{
            applicationContext.LogError(LoggerType,message);
        }

        /// <summary>
        /// Writes an Error entry to the log.
        /// </summary>
        /// <param name="ex">The exception to put into the log.</param>
        public void Error(Exception ex)
        {
            // The exception is passed as an object so the host can record details beyond the
            // message.
            applicationContext.LogError(LoggerType, ex);
        }


		/// <summary>
		/// Writes an Error entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		/// <param name="arguments">Parameters to insert into the message.</param>
		public void ErrorFormat(string message, params object[] arguments)
		{
            applicationContext.LogErrorFormat(LoggerType,message,arguments);
		}

		/// <summary>
		/// Gets whether Debug entries are written to the log.
		/// </summary>
		public bool IsDebugEnabled
        {
            // Check this before building costly debug messages. The host decides it for each
            // LoggerType.
            get
            {
                return applicationContext.LogIsDebugEnabled(LoggerType);
            }
		}

		/// <summary>
		/// Writes a Debug entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		public void Debug(string message)
		{
			// Whether the entry is written depends on the host's debug setting for LoggerType.
			applicationContext.LogDebug(LoggerType,message);
        }

		/// <summary>
		/// Writes a Debug entry to the log.
		/// </summary>
		/// <param name="message">The message to put into the log.</param>
		/// <param name="arguments">Parameters to insert into the message.</param>
		public void DebugFormat(string message, params object[] arguments)
		{
			applicationContext.LogDebugFormat(LoggerType,message,arguments);
		}
	}
}
