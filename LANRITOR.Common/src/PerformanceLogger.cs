/*
 * Records elapsed time and managed memory around code sections at two nesting levels, summary and
 * detail, and writes each sample as a record to log4net or to a SQL stored procedure. The level is
 * read lazily from app settings and cached in a static field. The destination is read once in the
 * static constructor of the record base class. A start call stores its sample in instance fields;
 * the matching stop pairs that value with a fresh sample and clears it. Each record is built and
 * written in the same call on the calling thread.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using System.Threading;

namespace LANRITOR.Common
{
	/// <summary>
	/// One instance tracks at most one open summary span and one open detail span. A new start at a
	/// level overwrites that level's stored value, and spans are matched by level only, never by
	/// description.
	/// </summary>
	public class PerformanceLogger
	{
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#region Logging Level
		/// <summary>
		/// Key of the app setting whose value is parsed, ignoring case, into a LoggingLevel name
		/// such as TimingAll.
		/// </summary>
		public static string PERFORMANCE_LOGGING = "PerformanceLogging";

		/// <summary>
		/// NotSet marks that the setting has not been read yet; the LogLevel getter replaces it on
		/// first access.
		/// </summary>
		private static LoggingLevel _logLevel = LoggingLevel.NotSet;

		/// <summary>
		/// Zero means no memory span is open at that level; a stop that finds zero logs only its
		/// start value.
		/// </summary>
		private long _startMemorySummary = 0;
		private long _startMemoryDetail = 0;

		private string _prefix = "";

		/// <summary>
		/// DateTime.MinValue plays the same role for timing: no span is open at that level.
		/// </summary>
		private DateTime _startTimeSummary = DateTime.MinValue;
		private DateTime _startTimeDetail = DateTime.MinValue;

		public PerformanceLogger()
		{ }

		#region Props

		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}


		/// <summary>
		/// Read once and kept in a static field, so every instance shares the level and later edits
		/// to the config file are not picked up.
		/// </summary>
		public static LoggingLevel LogLevel
		{
			get
			{
				if (_logLevel == LoggingLevel.NotSet)
				{
					// A missing key hands Enum.Parse a null, and an unknown name fails to parse;
					// both land in the catch and turn logging off.
					try
					{
						string strLogLevel = System.Configuration.ConfigurationManager.AppSettings[PERFORMANCE_LOGGING];
						_logLevel = (LoggingLevel)System.Enum.Parse(typeof(LoggingLevel), strLogLevel, true);
					}
					catch (System.Exception)
					{
						_logLevel = LoggingLevel.Off;
					}
					// _logLevel is already assigned here, so the LogLevel read inside WriteToLog
					// returns it instead of re-entering this branch. With Off, nothing is written.
					WriteToLog("Logging Level set to: " + _logLevel.ToString());
				}

				return _logLevel;
			}
		}


		#endregion //Props

		#endregion //Logging Level

		#region Setting/Getting
		protected DateTime StartTimeSummary
		{
			get { return _startTimeSummary; }
			set { _startTimeSummary = value; }
		}

		protected DateTime StartTimeDetail
		{
			get { return _startTimeDetail; }
			set { _startTimeDetail = value; }
		}

		protected long StartMemorySummary
		{
			get { return _startMemorySummary; }
			set { _startMemorySummary = value; }
		}

		protected long StartMemoryDetail
		{
			get { return _startMemoryDetail; }
			set { _startMemoryDetail = value; }
		}
		#endregion

		#region Memory Logging
		/// <summary>
		/// Memory is sampled with a forced garbage collection, so the value is the managed heap
		/// still reachable after collection, and taking the sample costs time. On any failure the
		/// open spans are dropped and no record is written.
		/// </summary>
		private void logInfoMemory(string descriptionOfDump, bool summaryLevel, bool endOfTracing)
		{
			MemoryLogRecord logRec = new MemoryLogRecord();
			logRec.LogDate = System.DateTime.Now;
			logRec.Tag = descriptionOfDump;
			logRec.Prefix = Prefix;

			long beginMemoryUsed;
			try
			{
				beginMemoryUsed = System.GC.GetTotalMemory(true);
			}
			catch (System.Exception ex)
			{
				PerformanceLogger.WriteToLog("Performance memory checks: " + ex.ToString());
				ResetCounters();
				return;
			}

			// A summary stop also clears the detail start, so a detail span left open inside a
			// summary span cannot pair with a later detail stop.
			if (endOfTracing)	//this is the end of one of the types of tracing
			{
				long startValue;
				if (summaryLevel)
				{
					startValue = StartMemorySummary;
					StartMemorySummary = 0;
					StartMemoryDetail = 0;
				}
				else
				{
					startValue = StartMemoryDetail;
					StartMemoryDetail = 0;
				}

				logRec.StartValue = startValue;
				// EndValue stays long.MinValue when no start was stored, which makes TotalUsed
				// report no total. For example, start 1,000,000 and stop 1,250,000 bytes give a
				// total of 250,000.
				if (startValue != 0)
					logRec.EndValue = beginMemoryUsed;
			}
			else
			{
				// Starting a summary span discards any open detail span first.
				if (summaryLevel)
				{
					StartMemoryDetail = 0;
					StartMemorySummary = beginMemoryUsed;
				}
				else  //detail flag - begin tracing
					StartMemoryDetail = beginMemoryUsed;

				logRec.StartValue = beginMemoryUsed;
			}

			logInfo(logRec);
		}
		#endregion

		#region Timing Logging
		/// <summary>
		/// Mirrors logInfoMemory, using DateTime.Now as the sample and DateTime.MinValue as the
		/// empty marker.
		/// </summary>
		private void logInfoTiming(string descriptionOfDump, bool summaryLevel, bool endOfTracing)
		{
			TimingLogRecord logRec = new TimingLogRecord();
			logRec.LogDate = System.DateTime.Now;
			logRec.Tag = descriptionOfDump;
			logRec.Prefix = Prefix;

			DateTime endTime = System.DateTime.Now;

			if (endOfTracing)	//this is the end of one of the types of tracing
			{
				DateTime startValue = DateTime.MinValue;
				if (summaryLevel)
				{
					startValue = StartTimeSummary;
					StartTimeSummary = DateTime.MinValue;
					StartTimeDetail = DateTime.MinValue;
				}
				else
				{
					startValue = StartTimeDetail;
					StartTimeDetail = DateTime.MinValue;
				}

				logRec.StartValue = startValue;
				// EndValue is always set, but TotalTime still reports nothing when the start was
				// MinValue. For example, start 10:00:00.000 and stop 10:00:01.250 give 1250 msecs.
				logRec.EndValue = endTime;
			}
			else
			{
				if (summaryLevel)
				{
					StartTimeDetail = DateTime.MinValue;
					StartTimeSummary = endTime;
				}
				else  //detail flag - begin tracing
					StartTimeDetail = endTime;

				logRec.StartValue = endTime;
			}

			logInfo(logRec);
		}
		#endregion

		#region Log
		/// <summary>
		/// A failed write discards every open start value, so later stops log without a total
		/// rather than pairing with stale data.
		/// </summary>
		private void logInfo(AbstractLogRecord logRec)
		{
			try
			{
				logRec.Write();
			}
			catch (System.Exception)
			{
				ResetCounters();
			}
		}

		/// <summary>
		/// Maps the configured level to the samples taken: the *Summary levels ignore detail calls,
		/// and All takes the memory sample before a timing start and after a timing stop so the
		/// memory collection does not count toward the time.
		/// </summary>
		private void logInfo(string descriptionOfDump, bool summaryLevel, bool endOfTracing)
		{
			switch (LogLevel)
			{
				case LoggingLevel.Off:
					return;
				// MemoryAll and TimingAll record both summary and detail calls; the Summary levels
				// return early on detail calls.
				case LoggingLevel.MemoryAll:
					logInfoMemory(descriptionOfDump, summaryLevel, endOfTracing);
					break;
				case LoggingLevel.MemorySummary:
					if (summaryLevel)
					{
						logInfoMemory(descriptionOfDump, summaryLevel, endOfTracing);
						break;
					}
					else
						return;
				case LoggingLevel.TimingAll:
					logInfoTiming(descriptionOfDump, summaryLevel, endOfTracing);
					break;
				case LoggingLevel.TimingSummary:
					if (summaryLevel)
					{
						logInfoTiming(descriptionOfDump, summaryLevel, endOfTracing);
						break;
					}
					else
						return;
				case LoggingLevel.All:
					if (!endOfTracing)
						logInfoMemory(descriptionOfDump, summaryLevel, endOfTracing);
					logInfoTiming(descriptionOfDump, summaryLevel, endOfTracing);
					if (endOfTracing)
						logInfoMemory(descriptionOfDump, summaryLevel, endOfTracing);
					break;
			}
		}

		/// <summary>
		/// Each line is stamped with the current time in the round-trip "o" format. Nothing is
		/// written when the level is Off.
		/// </summary>
		public static void WriteToLog(string text)
		{
			if (PerformanceLogger.LogLevel != LoggingLevel.Off)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(System.DateTime.Now.ToString("o"));
				sb.Append(": ");
				sb.Append(text);
				logger.Info(sb.ToString());
			}
		}

		/// <summary>
		/// Pair each start with a stop at the same summaryLevel. A stop without an earlier start is
		/// still logged, showing its start value and no total.
		/// </summary>
		public void LogInfoStart(string descriptionOfDump, bool summaryLevel)
		{
			if (PerformanceLogger.LogLevel != LoggingLevel.Off)
				logInfo(descriptionOfDump, summaryLevel, false);
		}

		public void LogInfoStop(string descriptionOfDump, bool summaryLevel)
		{
			if (PerformanceLogger.LogLevel != LoggingLevel.Off)
				logInfo(descriptionOfDump, summaryLevel, true);
		}

		public void LogSummaryInfoStart(string descriptionOfDump)
		{
			LogInfoStart(descriptionOfDump, true);
		}

		public void LogDetailInfoStart(string descriptionOfDump)
		{
			LogInfoStart(descriptionOfDump, false);
		}

		public void LogSummaryInfoStop(string descriptionOfDump)
		{
			LogInfoStop(descriptionOfDump, true);
		}

		public void LogDetailInfoStop(string descriptionOfDump)
		{
			LogInfoStop(descriptionOfDump, false);
		}

		/// <summary>
		/// Clears every open span at both levels; the class calls it after a failed sample or a
		/// failed write.
		/// </summary>
		public void ResetCounters()
		{
			StartTimeDetail = DateTime.MinValue;
			StartTimeSummary = DateTime.MinValue;
			StartMemorySummary = 0;
			StartMemoryDetail = 0;
		}
		#endregion //Log

		/// <summary>
		/// Names are matched case-insensitively against the PerformanceLoggingDestination setting.
		/// </summary>
		internal enum LoggingDestination
		{
			DB = 0,
			File 
		};

		/// <summary>
		/// ThreadID is read at write time, but writing happens in the same call that took the
		/// sample, so it names the sampling thread.
		/// </summary>
		internal abstract class AbstractLogRecord
		{
			public static string PERFORMANCE_LOGGING_DESTINATION = "PerformanceLoggingDestination";
			public static string PERFORMANCE_LOGGING_DB = "PerformanceLoggingDB";

			private static PerformanceLogger.LoggingDestination _logTo = PerformanceLogger.LoggingDestination.File;

			private static string _connectionString;

			private DateTime _logDate;
			private string _tag;
			private string _prefix;

			#region Testing Logging Destination

			public static PerformanceLogger.LoggingDestination LogTo
			{
				get { return _logTo; }
			}

			public static string ConnectionString
			{
				get { return _connectionString; }
				set { _connectionString = value; }
			}

			/// <summary>
			/// Runs once per process. The destination is parsed before the connection string is
			/// read, so a missing or invalid destination falls back to File and leaves
			/// ConnectionString unset.
			/// </summary>
			static AbstractLogRecord()
			{
				try
				{
					string strLogTo = System.Configuration.ConfigurationManager.AppSettings[PERFORMANCE_LOGGING_DESTINATION];
					_logTo = (PerformanceLogger.LoggingDestination)System.Enum.Parse(typeof(PerformanceLogger.LoggingDestination), strLogTo, true);
					ConnectionString = System.Configuration.ConfigurationManager.AppSettings[PERFORMANCE_LOGGING_DB];
				}
				catch (System.Exception)
				{
					_logTo = PerformanceLogger.LoggingDestination.File;
				}
			}
			#endregion

			#region Get/Set
			public DateTime LogDate
			{
				get { return _logDate; }
				set { _logDate = value; }
			}

			public int ThreadID
			{
				get { return System.Threading.Thread.CurrentThread.ManagedThreadId; }
			}

			public string Tag
			{
				get { return _tag; }
				set { _tag = value; }
			}

			public string Prefix
			{
				get { return _prefix; }
				set { _prefix = value; }
			}
			#endregion //Props

			#region Constructors
			protected AbstractLogRecord()
			{ }

			protected AbstractLogRecord(DateTime logDate, string tagName, string prefix)
			{
				LogDate = logDate;
				Tag = tagName;
				Prefix = prefix;
			}
			#endregion //Constructors

			#region Write Methods
			/// <summary>
			/// The default branch also catches numeric values outside the enum.
			/// </summary>
			public virtual void Write()
			{
				switch (LogTo)
				{
					case PerformanceLogger.LoggingDestination.DB:
						WriteToDB();
						break;
					case PerformanceLogger.LoggingDestination.File:
					default:
						WriteToFile();
						break;
				}
			}

			protected abstract void WriteToFile();

			protected abstract void WriteToDB();

			/// <summary>
			/// Any failure opening the connection or running the procedure falls back to
			/// WriteToFile, so the record still reaches log4net. The finally block closes the
			/// connection and disposes the command on both paths.
			/// </summary>
			protected virtual void WriteToDB(string storedProcName, SqlParameter[] sqlParameters)
			{
				SqlCommand cmd = null;
				SqlConnection conn = null;
				try
				{
					conn = new SqlConnection(ConnectionString);
					// Opening connexion
					conn.Open();

					cmd = new SqlCommand();
					cmd.Connection = conn;
					cmd.CommandType = CommandType.StoredProcedure;
					cmd.CommandText = storedProcName;
					cmd.Parameters.AddRange(sqlParameters);
					cmd.ExecuteNonQuery();
				}
				catch (System.Exception)
				{
					WriteToFile();
				}
				finally
				{
					if (conn != null)
					{
						conn.Close();
						conn.Dispose();
					}

					if (cmd != null)
					{
						cmd.Dispose();
					}
				}
			}


			#endregion //Write Methods
		}

		/// <summary>
		/// long.MinValue marks a value that was never set.
		/// </summary>
		internal class MemoryLogRecord : AbstractLogRecord
		{
			private long _startValue = long.MinValue;
			private long _endValue = long.MinValue;

			#region Public Properties

			public long StartValue
			{
				get { return _startValue; }
				set { _startValue = value; }
			}

			public long EndValue
			{
				get { return _endValue; }
				set { _endValue = value; }
			}

			/// <summary>
			/// Returns a difference only when both ends are set; otherwise it returns
			/// long.MinValue, which both writers treat as no total.
			/// </summary>
			public long TotalUsed
			{
				get
				{
					if ((EndValue != long.MinValue) && (StartValue != long.MinValue))
						return (EndValue - StartValue);
					else
						return long.MinValue;
				}
			}

			#endregion //Public Properties

			#region Constructors

			internal MemoryLogRecord()
			{ }

			internal MemoryLogRecord(DateTime logDate, string tagName, string prefix, long startValue, long endValue) :
				base(logDate, tagName, prefix)
			{
				StartValue = startValue;
				EndValue = endValue;
			}
			#endregion //Constructors

			#region Write MethodsMemory

			/// <summary>
			/// Start-only records print one value; closed spans print start, end and the difference
			/// in bytes.
			/// </summary>
			protected override void WriteToFile()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(this.LogDate.ToString("o"));
				sb.Append(": ");
				sb.AppendFormat(" THREAD ID: {0} ", this.ThreadID);

				if (Prefix != null)
					sb.Append(Prefix + " ");
				sb.Append("Performance Memory Stats: ");
				sb.Append(this.Tag);
				sb.Append(" ");

				if (TotalUsed != long.MinValue)
					sb.AppendFormat("Start Memory: {0} End Memory: {1} Total: {2} ", this.StartValue, this.EndValue, this.TotalUsed);
				else
					sb.AppendFormat("Start Memory: {0} ", this.StartValue);


				PerformanceLogger.logger.Info(sb.ToString());
			}

			/// <summary>
			/// Parameters sit in a fixed array of six. A record with no end value sends DBNull for
			/// both end and total.
			/// </summary>
			protected override void WriteToDB()
			{
				SqlParameter[] sqlParams = new SqlParameter[6];
				sqlParams[0] = new SqlParameter("@DateLogged", this.LogDate);
				sqlParams[1] = new SqlParameter("@ThreadID", this.ThreadID);
				sqlParams[2] = new SqlParameter("@Tag", this.Tag);
				sqlParams[3] = new SqlParameter("@StartValue", this.StartValue);
				if (EndValue == long.MinValue)
				{
					sqlParams[4] = new SqlParameter("@EndValue", DBNull.Value);
					sqlParams[5] = new SqlParameter("@TotalUsed", DBNull.Value);
				}
				else
				{
					sqlParams[4] = new SqlParameter("@EndValue", this.EndValue);
					sqlParams[5] = new SqlParameter("@TotalUsed", this.TotalUsed);
				}

				WriteToDB("dbo.PERF_AddMemoryProfileInfo", sqlParams);
			}
			#endregion //Write Methods
		}

		internal class TimingLogRecord : AbstractLogRecord
		{
			private DateTime _startValue = DateTime.MinValue;
			private DateTime _endValue = DateTime.MinValue;

			#region Public Properties

			public DateTime StartValue
			{
				get { return _startValue; }
				set { _startValue = value; }
			}

			public DateTime EndValue
			{
				get { return _endValue; }
				set { _endValue = value; }
			}

			/// <summary>
			/// Returns milliseconds as a double, or double.MinValue when either end is unset.
			/// </summary>
			public double TotalTime
			{
				get
				{
					if ((EndValue != DateTime.MinValue) && (StartValue != DateTime.MinValue))
					{
						TimeSpan totalTime = this.EndValue.Subtract(StartValue);
						return totalTime.TotalMilliseconds;
					}
					else
						return double.MinValue;
				}
			}

			#endregion //Public Properties

			#region Constructors

			internal TimingLogRecord()
			{ }

			internal TimingLogRecord(DateTime logDate, string tagName, string prefix, DateTime startValue, DateTime endValue) :
				base(logDate, tagName, prefix)
			{
				StartValue = startValue;
				EndValue = endValue;
			}
			#endregion //Constructors

			#region Write Methods

			protected override void WriteToFile()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(this.LogDate.ToString("o"));
				sb.Append(": ");
				sb.AppendFormat(" THREAD ID: {0} ", this.ThreadID);

				if (Prefix != null)
					sb.Append(Prefix + " ");
				sb.Append("Performance Timing Stats: ");
				sb.Append(this.Tag);
				sb.Append(" ");

				if (TotalTime != double.MinValue)
					sb.AppendFormat("Start Time: {0} End Time: {1} Total: {2} msecs ", this.StartValue, this.EndValue, this.TotalTime);
				else
					sb.AppendFormat("Start Time: {0} ", this.StartValue);

				PerformanceLogger.logger.Info(sb.ToString());
			}

			protected override void WriteToDB()
			{
				SqlParameter[] sqlParams = new SqlParameter[6];
				sqlParams[0] = new SqlParameter("@DateLogged", this.LogDate);
				sqlParams[1] = new SqlParameter("@ThreadID", this.ThreadID);
				sqlParams[2] = new SqlParameter("@Tag", this.Tag);
				sqlParams[3] = new SqlParameter("@StartValue", this.StartValue);
				if (EndValue == DateTime.MinValue)
				{
					sqlParams[4] = new SqlParameter("@EndValue", DBNull.Value);
					sqlParams[5] = new SqlParameter("@TotalUsed", DBNull.Value);
				}
				else
				{
					sqlParams[4] = new SqlParameter("@EndValue", this.EndValue);
					sqlParams[5] = new SqlParameter("@TotalUsed", this.TotalTime);
				}

				WriteToDB("dbo.PERF_AddPerformanceProfileInfo", sqlParams);
			}
			#endregion //Write Methods
		}
	}

}
