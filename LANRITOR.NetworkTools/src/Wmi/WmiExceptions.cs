using System;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// A WMI call that failed on a session; Query names the query or operation that was run.
    /// </summary>
    public class WmiException : ApplicationException
    {
        public WmiSession Session { get; set; }
        public string Query { get; set; }

        public WmiException(WmiSession session, Exception innerException)
            : base(innerException == null ? "A WMI exception has occurred" : innerException.Message, innerException)
        {
            Session = session;
        }

        public WmiException(WmiSession session, string message)
            : base(message)
        {
            Session = session;
        }
    }

    public class WmiTimeoutException : WmiException
    {
        public WmiTimeoutException(WmiSession session, Exception innerException) : base(session, innerException) { }
    }

    public class InvalidClassException : WmiException
    {
        public InvalidClassException(WmiSession session, Exception innerException) : base(session, innerException) { }
    }

    public class InvalidQueryException : WmiException
    {
        public InvalidQueryException(WmiSession session, Exception innerException) : base(session, innerException) { }
    }

    /// <summary>The performance counter class has no instance of the name asked for.</summary>
    public class CounterInstanceNotFoundException : Exception
    {
        public CounterInstanceNotFoundException() : base("The performance counter instance was not found") { }
    }
}
