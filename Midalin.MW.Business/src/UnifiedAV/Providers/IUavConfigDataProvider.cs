/*
 * Reads and writes UnifiedAV config as string key-value pairs; GetBoolValue takes a default value
 * for the caller to fall back on.
 */
using System.Collections.Generic;

namespace Midalin.MW.Business.UnifiedAV.Providers
{
	public interface IUavConfigDataProvider
	{		
		bool GetBoolValue(string key, bool defaultValue);

		List<KeyValuePair<string, string>> GetAllUavConfig();

		string GetUavConfigValue(string key);

		void SetUavConfigValue(string key, string value);
	}
}
