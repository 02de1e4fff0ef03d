using System.Collections.Generic;
using LANRITOR.Common;
using Microsoft.Win32;
using Midalin.MW.Business.UnifiedAV.Providers;

namespace Midalin.MW.Business.DataProvider.UAV
{
	/// <summary>
	/// The AV console settings that SyberaProvider reads (AvmUrl, AvmCertPath, AvmCertPass,
	/// AvmSecure), kept as string values under the Onsite Manager's UAV registry key.
	/// </summary>
	public class UavConfigDataProvider : IUavConfigDataProvider
	{
		public const string UavConfigKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\UAV";

		public bool GetBoolValue(string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(GetUavConfigValue(key), out value) ? value : defaultValue;
		}

		public List<KeyValuePair<string, string>> GetAllUavConfig()
		{
			var result = new List<KeyValuePair<string, string>>();
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(UavConfigKey), false))
			{
				if (key != null)
				{
					foreach (string name in key.GetValueNames())
					{
						result.Add(new KeyValuePair<string, string>(name, key.GetValue(name)?.ToString()));
					}
				}
			}
			return result;
		}

		public string GetUavConfigValue(string key)
		{
			return Utils.ReadRegistryValue(UavConfigKey, key);
		}

		public void SetUavConfigValue(string key, string value)
		{
			Utils.WriteRegistryValue(UavConfigKey, key, value);
		}
	}
}
