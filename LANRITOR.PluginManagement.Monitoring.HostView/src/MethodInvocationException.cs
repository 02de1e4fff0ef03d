/*
 * Application exception that records a method name and builds its message from a fixed prefix
 * naming that method, optionally followed by a colon and detail text.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[System.Serializable]
	public class MethodInvocationException : ApplicationException
	{
		private const string PREFIX = "An exception occured while attempting to execute the '{0}' method";

		public string MethodName { get; set; }

		/// <summary>
		/// The one-argument form uses the formatted prefix alone as the message.
		/// </summary>
		public MethodInvocationException(string methodName) : base(string.Format(PREFIX, methodName))
		{
			MethodName = methodName;
		}

		/// <summary>
		/// For example, method "Poll" with message "timeout" gives the prefix with Poll inserted,
		/// followed by ": timeout".
		/// </summary>
		public MethodInvocationException(string methodName, string message)
			: base(string.Format(PREFIX, methodName) + ": " + message)
		{
			MethodName = methodName;
		}

		/// <summary>
		/// This constructor reads nothing into MethodName, so it stays null after deserialization.
		/// </summary>
		public MethodInvocationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
