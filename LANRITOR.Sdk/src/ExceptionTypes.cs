using System;

namespace LANRITOR.Sdk
{
    /// <summary>
    /// Thrown when a critical internal error has occurred in the service center
    /// </summary>
    public class InternalServiceCenterException : Exception
    {
        internal InternalServiceCenterException(Exception inner
            )
            : base("Internal Error in Service Center", inner)
        {
        }
    }

    /// <summary>
    /// Thrown when the command times out
    /// </summary>
    public class CommandTimeoutException : TimeoutException
    {
        internal CommandTimeoutException()
            : base("The command timed-out")
        {
        }
    }

    /// <summary>
    /// Thrown when the onsite manager is unavailable
    /// </summary>
    public class OnsiteManagerUnavailableException : Exception
    {
        internal OnsiteManagerUnavailableException()
            : base("The onsite manager is unavailable")
        {
        }
    }
}
