/*
 * Configuration section that ApplicationContext reads, exposing the provider entries stored under
 * the "Providers" key.
 */
using System.Configuration;

namespace LANRITOR.PluginManagement.Facade
{
	public class FacadeSettingsSection : ConfigurationSection
	{
		[ConfigurationProperty("Providers", IsDefaultCollection = false)]
		public ProviderConfigurationCollection Providers
		{
			get
			{
				return (ProviderConfigurationCollection)base["Providers"];
			}
		}

	}
}
