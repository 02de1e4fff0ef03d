/*
 * Holds configuration attribute names for the net HTTP binding as compile-time string constants.
 * Because the class is internal, they are visible only inside this assembly.
 */
using System;

namespace LANRITOR.Communication.Wcf
{
	internal class NetHttpConfigurationStrings
	{
		internal const String BypassProxyOnLocal = "bypassProxyOnLocal";
		internal const String UseDefaultWebProxy = "useDefaultWebProxy";
		internal const String ProxyAuthenticationScheme = "proxyAuthentication";
		internal const String ProxyAddress = "proxyAddress";
		internal const String HostNameComparisonMode = "hostNameComparisonMode";
		internal const String MaxBufferSize = "maxBufferSize";
		internal const String MaxBufferPoolSize = "maxBufferPoolSize";
		internal const String MaxReceivedMessageSize = "maxReceivedMessageSize";
		internal const String SecurityMode = "securityMode";
		internal const String TransferMode = "transferMode";
		internal const String ReaderQuotas = "readerQuotas";
		internal const String MaxArrayLength = "maxArrayLength";
		internal const String ReceiveTimeout = "receiveTimeout";
		internal const String SendTimeout = "sendTimeout";

		/// <summary>
		/// The constructor is empty; the constants are reached through the type name, so no
		/// instance is needed.
		/// </summary>
		public NetHttpConfigurationStrings()
		{
		}
	}
}
