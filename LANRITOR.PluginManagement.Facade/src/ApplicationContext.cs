/*
 * Reads the "FacadeSettings" configuration section once, in the static constructor, and creates
 * the type named by each provider whose Interface is IApplicationContext; Current returns that
 * instance. With several matches the last one wins, and with none Current stays null.
 */
using System;
using System.Configuration;

namespace LANRITOR.PluginManagement.Facade
{
	public static class ApplicationContext
	{
		static IApplicationContext applicationContext;

		static ApplicationContext()
		{
            FacadeSettingsSection fs = (FacadeSettingsSection)ConfigurationManager.GetSection("FacadeSettings");

            foreach (ProviderConfigurationElement pce in fs.Providers)
            {
                if (pce.Interface == "LANRITOR.PluginManagement.Facade.IApplicationContext")
                {
                    applicationContext = (IApplicationContext)Activator.CreateInstance(Type.GetType(pce.Type));
                }
            }
		}

		public static IApplicationContext Current
		{
			get
			{
				return applicationContext;
			}
		}

	}
}
