using System;
using System.Collections.Generic;
using LANRITOR.Common;

namespace LANRITOR.NetworkTools
{
    /// <summary>
    /// Repository of Provider Factories.  
    /// Admits registered factories and creates providers from them.
    /// </summary>
    public class ProtocolProviderFactoryRepository
    {
        public static ProtocolProviderFactoryRepository CurrentRepository = new ProtocolProviderFactoryRepository();
  
        private Dictionary<Type, IProtocolProviderFactory> factories;

        public ProtocolProviderFactoryRepository()
        {
            factories = new Dictionary<Type, IProtocolProviderFactory>();
        }

        public void AddFactory(Type interfaceType, IProtocolProviderFactory factory)
        {
            if (!factories.ContainsKey(interfaceType))
            {
                factories.Add(interfaceType, factory);
            }
        }

        private IProtocolProviderFactory GetFactory<T>() where T : IProtocolProvider
        {
            IProtocolProviderFactory providerFactory;

            if (!factories.TryGetValue(typeof(T), out providerFactory))
            {
                throw new Exception(string.Format("Factory Provider of type {0} has not been provided", typeof(T).FullName));
            }
            
            return providerFactory;
        }

        /// <summary>
        /// Returns the provider of the specified type held by the providers manager;
        /// if none is found, creates one from its registered factory.
        /// </summary>
        public T CreateProvider<T>() where T : IProtocolProvider
        {
            T provider = ProvidersManager.Current.GetProvider<T>();

            if (provider == null)
            {
                return (T) GetFactory<T>().CreateProvider();
            }
            
            return provider;
        }

        /// <summary>
        /// Clear all factories on the repository.
        /// </summary>
        public void ClearFactories()
        {
            factories.Clear();
        }
    }
}
