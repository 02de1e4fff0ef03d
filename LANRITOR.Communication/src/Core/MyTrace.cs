/*
 * Writes indented trace lines through a log4net logger named "ReliableCommunication" and, on a
 * separate path, inserts timing rows into the CommunicationPerformanceEntry table. Two static
 * switches, read once from application settings, turn each output on or off. Each instance keeps
 * an indent depth per thread: IncrementIndent and DecrementIndent adjust it, and WriteLine turns
 * it into leading tabs. Every public method swallows its own exceptions, so a tracing failure
 * never reaches the caller.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlClient;
using LANRITOR.DataAccess.Sql;
using System.Threading;
using System.Configuration;
using System.Data;
using log4net;

namespace LANRITOR.Communication.Core
{
    /// <summary>
    /// Provides methods that allow tracing output.
    /// </summary>
    public class MyTrace
    {
        /// <summary>
        /// Keeps track of the current indent count for each thread.
        /// </summary>
        private Dictionary<Thread, int> indents = new Dictionary<Thread, int>();

        /// <summary>
        /// Read by every instance. When false, WriteLine and both indent methods return at once, so
        /// no indent depth is tracked while tracing is off.
        /// </summary>
        public static bool EnableTracing;

        /// <summary>
        /// When false, InsertPerformanceEntry returns before it builds any parameters or touches
        /// the database.
        /// </summary>
        public static bool EnabledPerformanceTracing;

        private static readonly log4net.ILog logger = LogManager.GetLogger("ReliableCommunication");

        /// <summary>
        /// Initializes a new instance of the MyTrace class.
        /// </summary>
        public MyTrace()
        {
        }



        /// <summary>
        /// Runs once before the class is first used and sets both switches. Each setting is read in
        /// its own try, so a failure on one leaves the other unaffected.
        /// </summary>
        static MyTrace()
        {

            try
            {
                if (ConfigurationManager.AppSettings["EnableCommunicationTracing"] == null)
                {
                    MyTrace.EnableTracing = true;

                }
                else
                {
                    // If the setting is present but cannot be parsed, such as "yes", TryParse
                    // writes false, so tracing ends up off rather than on.
                    bool.TryParse(ConfigurationManager.AppSettings["EnableCommunicationTracing"], out MyTrace.EnableTracing);
                }
            }
            catch
            {
                // A failure reading configuration leaves tracing on, the same result as an absent
                // setting.
                MyTrace.EnableTracing = true;
            }


            try
            {
                if (ConfigurationManager.AppSettings["EnableCommunicationPerformanceTracing"] == null)
                {
                    MyTrace.EnabledPerformanceTracing = false;
                }
                else
                {
                    bool.TryParse(ConfigurationManager.AppSettings["EnableCommunicationPerformanceTracing"], out MyTrace.EnabledPerformanceTracing);
                }
            }
            catch
            {
                // A failure reading configuration leaves performance rows off, the same result as
                // an absent setting.
                MyTrace.EnabledPerformanceTracing = false;
            }

        }


        /// <summary>
        /// Writes a new line of text to the trace file.
        /// </summary>
        /// <param name="text">The text that should be traced.</param>
        public void WriteLine(string text)
        {

            try
            {
                if (!MyTrace.EnableTracing)
                {
                    return;
                }
                // The prefix comes from the calling thread's own depth. Nested calls on one thread
                // indent further, while other threads keep their own level.
                text = this.GetIndentString() + text;

                logger.Info(text);
            }
            catch
            {
                
            }

        }

        /// <summary>
        /// Increments the indent to the number of tabs.
        /// </summary>
        public void IncrementIndent()
        {
            try
            {
                if (!MyTrace.EnableTracing)
                {
                    return;
                }
                // The dictionary is not thread-safe, so every read and write of it locks this
                // instance.
                lock (this)
                {
                    if (this.indents.ContainsKey(Thread.CurrentThread))
                    {
                        this.indents[Thread.CurrentThread]++;
                    }
                    else
                    {
                        // The first increment for a thread starts its depth at 1.
                        this.indents.Add(Thread.CurrentThread, 1);
                    }
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Decrements the indent, which is at least zero.
        /// </summary>
        public void DecrementIndent()
        {
            try
            {
                if (!MyTrace.EnableTracing)
                {
                    return;
                }
                lock (this)
                {
                    if (this.indents.ContainsKey(Thread.CurrentThread))
                    {
                        int i = this.indents[Thread.CurrentThread];
                        // A thread with no entry, or with depth already at zero, is left
                        // unchanged, so extra decrements never drive the depth negative.
                        if (i > 0)
                        {
                            i--;
                            if (i == 0)
                            {
                                // Removing the entry when the depth reaches zero means the
                                // dictionary only ever holds threads with a positive depth.
                                this.indents.Remove(Thread.CurrentThread);
                            }
                            else
                            {
                                this.indents[Thread.CurrentThread] = i;
                            }
                        }
                    }
                }

            }
            catch
            {

            }


        }

        /// <summary>
        /// Retrieves an indent string for tracing.
        /// </summary>
        /// <returns>Returns a string containing tabs.</returns>
        private string GetIndentString()
        {
            lock (this)
            {
                int count = 0;
                if (this.indents.ContainsKey(Thread.CurrentThread))
                {
                    count = this.indents[Thread.CurrentThread];
                }
                string returnValue = "";
                // Appends one tab per level. For example, a depth of 3 yields three tab
                // characters, and a thread with no entry gets an empty string.
                for (int index = 0; index < count; index++)
                {
                    returnValue += "\t";
                }
                return returnValue;
            }
        }

        public void InsertPerformanceEntry(Guid omGuid, int packageID, string commandName, TimeSpan timeToRunRunBeforeTransaction, TimeSpan timeToRunCommandRun, TimeSpan timeToAcknowledgeProcessComplete, TimeSpan timeToRunRunAfterTransaction, TimeSpan timeToCommitTransaction, int sizeInBytes, TimeSpan timeToDeserializeData)
        {
            try
            {
                if (!MyTrace.EnabledPerformanceTracing)
                {
                    return;
                }
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@OMGuid", omGuid));
                parameters.Add(new SqlParameter("@PackageID", packageID));
                parameters.Add(new SqlParameter("@CommandName", commandName));
                // Convert.ToInt32 rounds fractional milliseconds to the nearest whole number, and
                // halves go to the even number: 12.5 ms becomes 12 and 13.5 ms becomes 14. A span
                // beyond the Int32 range throws, and the catch below then drops the whole row.
                parameters.Add(new SqlParameter("@TimeToRunRunBeforeTransaction", Convert.ToInt32(timeToRunRunBeforeTransaction.TotalMilliseconds)));
                parameters.Add(new SqlParameter("@TimeToRunCommandRun", Convert.ToInt32(timeToRunCommandRun.TotalMilliseconds)));
                parameters.Add(new SqlParameter("@TimeToAcknowledgeProcessComplete", Convert.ToInt32(timeToAcknowledgeProcessComplete.TotalMilliseconds)));
                parameters.Add(new SqlParameter("@TimeToRunRunAfterTransaction", Convert.ToInt32(timeToRunRunAfterTransaction.TotalMilliseconds)));
                parameters.Add(new SqlParameter("@TimeToCommitTransaction", Convert.ToInt32(timeToCommitTransaction.TotalMilliseconds)));

                parameters.Add(new SqlParameter("@TimeToDeserializeData", Convert.ToInt32(timeToDeserializeData.TotalMilliseconds)));
                parameters.Add(new SqlParameter("@SizeInBytes", sizeInBytes));


                // Values reach the statement only through the named parameters above. The column
                // list and the VALUES list must stay in the same order.
                string strCmd = @"INSERT INTO [CommunicationPerformanceEntry]
           (OMGuid
           ,[PackageID]
           ,[CommandName]
           ,[TimeToRunRunBeforeTransaction]
           ,[TimeToRunCommandRun]
           ,[TimeToAcknowledgeProcessComplete]
           ,[TimeToRunRunAfterTransaction]
           ,[TimeToCommitTransaction]
            ,[TimeToDeserializeData]
            ,[SizeInBytes])
     VALUES
           (@OMGuid,
            @PackageID
           ,@CommandName
           ,@TimeToRunRunBeforeTransaction
           ,@TimeToRunCommandRun
           ,@TimeToAcknowledgeProcessComplete
           ,@TimeToRunRunAfterTransaction
           ,@TimeToCommitTransaction
            ,@TimeToDeserializeData
            ,@SizeInBytes)";
                // A new provider is created on each call. Any connection or SQL failure is
                // swallowed, so a lost row is never reported.
                SqlDataProvider dp = new SqlDataProvider();
                dp.ExecuteNonQuery(CommandType.Text, strCmd, parameters.ToArray());
            }
            catch
            {
            }

        }


    }
}
