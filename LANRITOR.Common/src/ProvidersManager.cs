/*
 * Maps interface names to implementation type names, read once from the "MwProvidersConfiguration"
 * section, and creates providers on request. GetProvider looks up T's full name and resolves the
 * type through Type.GetType, or by loading a DLL from the application base directory. It returns a
 * new instance made with the parameterless constructor, and an unmapped T gives default(T).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Configuration;

namespace LANRITOR.Common
{
    public class ProvidersManager
    {
        public static ProvidersManager Current = new ProvidersManager();

        Dictionary<string, string> providerTypes;

        public ProvidersManager()
        {
            this.providerTypes = new Dictionary<string, string>();

            MwProvidersSettingsSection mwProviderSettings = (MwProvidersSettingsSection)ConfigurationManager.GetSection("MwProvidersConfiguration");
            
            if (mwProviderSettings != null && mwProviderSettings.MwProviders != null)
            {
                foreach (MwProviderConfigurationElement item in mwProviderSettings.MwProviders)
                {
                    // A duplicate interface name makes Add throw. For the static Current instance,
                    // that surfaces as a type initialization failure.
                    providerTypes.Add(item.Interface, item.Type);
                }
            }
        }

        public T GetProvider<T>()
        {
            string providerTypeDef;
            if(providerTypes.TryGetValue(typeof(T).FullName, out providerTypeDef))
            {
                Type providerType = Type.GetType(providerTypeDef);
                if (providerType == null)
                {
                    // Expects "TypeName, AssemblyName". For example, "My.Impl, MyLib" loads
                    // MyLib.dll from the base directory and then looks up "My.Impl". A value with
                    // no comma throws IndexOutOfRangeException.
                    Assembly providerAssembly = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, providerTypeDef.Split(',')[1].Trim() + ".dll"));
                    providerType = providerAssembly.GetType(providerTypeDef.Split(',')[0].Trim());

                    if (providerType == null)
                    {
                        throw new ApplicationException(string.Format("Could not find type '{0}'", providerTypeDef));
                    }
                }
                // Each call creates a new instance. The cast throws if the type does not implement
                // T.
                return (T)Activator.CreateInstance(providerType);
            }
            else
            {
                return default(T);
            }
        }
    }
}
