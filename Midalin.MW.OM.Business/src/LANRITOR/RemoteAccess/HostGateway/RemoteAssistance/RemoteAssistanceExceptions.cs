/*
 * Defines three exception types that the Vista invitation generator throws when msra.exe is
 * missing, the ADMIN$ share cannot be connected, or the invitation script reports error code 1008.
 */
using System;

namespace LANRITOR.RemoteAccess.HostGateway.RemoteAssistance
{
    #region Exceptions
    public class RANotInstalledException : System.ApplicationException
    {
        public RANotInstalledException(string message) : base(message) { }
    }

    public class AdminShareNotAvailableException : System.ApplicationException
    {
        public AdminShareNotAvailableException(string message) : base(message) { }
    }

    public class NoUserLoggedOnException : System.ApplicationException
    {
        public NoUserLoggedOnException()
        {
        }
    }
    #endregion
}
