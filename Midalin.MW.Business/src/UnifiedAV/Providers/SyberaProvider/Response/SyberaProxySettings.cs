/*
 * Proxy configuration: type and authentication kind as enums, then server, port as a string, user
 * name and password.
 */
using System;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	public class SyberaProxySettings
	{
		public ProxyType Type { get; set; }
		public ProxyAuthType AuthType { get; set; }
		public string Server { get; set; }
		public string Port { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
	}
}
