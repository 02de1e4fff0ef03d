using LANRITOR.NetworkTools;
using System;

namespace LANRITOR.NetworkTools.RemoteCommand
{
	/// <summary>
	/// This exception implies all kind of generic errors in the remote shell command execution.
	/// </summary>
	public class RemoteCommandGenericException : ApplicationException
	{
		#region Properties
		public string TargetIP { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Base exception for any remote command failure that is not an authentication failure,
		/// tagged with the target address.
		/// </summary>
		public RemoteCommandGenericException(string targetIP, string message)
			: base(message)
		{
			this.TargetIP = targetIP;
		}
		#endregion
	}

	/// <summary>
	/// This exception implies the remote command authentication fail error
	/// </summary>
	public class RemoteCommandAuthenticationFailException : ApplicationException
	{
		#region Properties
		public string TargetIP { get; set; }
		public string UserName { get; set; }
		#endregion

		#region Constructor

        /// <summary>
        /// Raised when SSH authentication is refused. Carries the user name but never the password.
        /// </summary>
        public RemoteCommandAuthenticationFailException(string targetIP, string userName, string message)
			: base(message)
		{
			this.TargetIP = targetIP;
			this.UserName = userName;
		}
		#endregion
	}

	/// <summary>
	/// This exception implies the remote command connection rejection errors due to enhanced system security
	/// </summary>
	public class RemoteCommandConnectionRejectException : ApplicationException
	{
		#region Properties
        public string TargetIP { get; set; }
        public string UserName { get; set; }
		#endregion

		#region Constructor

		/// <summary>
		/// Raised for connection-level failures such as a refused or dropped connection.
		/// </summary>
		public RemoteCommandConnectionRejectException(string targetIP, string userName, string message)
			: base(message)
		{
			this.TargetIP = targetIP;
            this.UserName = userName;
		}
		#endregion
	}
}
