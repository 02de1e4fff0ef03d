/*
 * Builds the GET request that fetches an installer for an account. The constructor fixes the
 * platform, silent mode, FULL or LIGHT installer type, setting id and optional feature list. Url
 * is recomputed from that state on every read, so assigning to it has no effect. packageType is
 * always EXE.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.InternalObjects;
using System.Collections.Generic;
using System.Linq;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	public class SyberaInstallRequest : ISyberaRequest
	{
		public string syberaAccountId { get; protected set; }
		public string settingId { get; protected set; }
		public string installerType { get; protected set; }
		public string packageType
		{
			get { return SyberaInstallPackageType.EXE.ToString(); }
		}

		public string platform { get; protected set; }

		public bool silent { get; protected set; }

		public string configEndpoint { get; set; }
		public List<string> services { get; protected set; }

		public string Url
		{
			get
			{
				string url;
				// A non-null settingId selects the policy install URL, otherwise the no-policy
				// one. Both get the same features suffix: services [a, b] appends "&features=a,b".
				if (settingId != null)
				{
					url = SyberaProvider.UrlGetAcountInstall(this);
					if (services != null && services.Any())
					{
						url += "&features=" + string.Join(",", services);
					}
				}
				else
				{
					url = SyberaProvider.UrlGetAcountInstallNoPolicy(this);
					if (services != null && services.Any())
					{
						url += "&features=" + string.Join(",", services);
					}
				}
				return url;
			}
			set
			{

			}
		}
		public string Data { get; set; }
		public HttpMethodType Method => HttpMethodType.GET;

		public SyberaInstallRequest(string _syberaAccountId, bool? _isServer, string _settingsId = null, bool full = true, List<string> _services = null)
		{
			syberaAccountId = _syberaAccountId;
			settingId = _settingsId;
			// Only true yields WIN_SERVER; false and null both give WIN.
			if (_isServer != null)
			{
				platform = (_isServer == true ? "WIN_SERVER" : "WIN");
			}
			else
			{
				platform = "WIN";
			}
			silent = true;
			installerType = full ? SyberaInstallType.FULL.ToString() : SyberaInstallType.LIGHT.ToString();
			// An empty list stays null, so Url adds no features parameter.
			if (_services != null && _services.Any())
			{
				services = _services;
			}
		}
	}
}
