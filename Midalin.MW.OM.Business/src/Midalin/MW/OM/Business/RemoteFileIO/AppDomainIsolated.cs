/*
 * Creates an instance of T inside a newly created application domain and exposes the cross-domain
 * proxy through Value, so the object's code runs in that domain until Dispose unloads it. The new
 * domain reuses the current domain's setup information, and its name gets a fresh Guid so each
 * instance has its own domain.
 */
using System;

namespace Midalin.MW.OM.Business.RemoteFileIO
{
    public sealed class AppDomainIsolated<T> : IDisposable where T : MarshalByRefObject
    {
        private AppDomain _domain;
        private T _value;

        public AppDomainIsolated()
        {
            //create the app domain
            _domain = AppDomain.CreateDomain(
                "Isolated:" + Guid.NewGuid(),
                null,
                AppDomain.CurrentDomain.SetupInformation);

            //Create an instance of our class in the new application domain
            Type type = typeof(T);
            try
            {
                _value = (T)_domain.CreateInstanceAndUnwrap(
                    type.Assembly.FullName,
                    type.FullName);
            }
            catch
            {
                // If the type cannot be created in the new domain, the domain is unloaded before
                // the exception is rethrown, so a failed constructor leaves no domain behind.
                AppDomain.Unload(_domain);
                _domain = null;
                throw;
            }
        }

        /// <summary>
        /// Value is not cleared by Dispose, so it still returns the proxy after the domain is
        /// unloaded.
        /// </summary>
        public T Value
        {
            get
            {
                return _value;
            }
        }

        public void Dispose()
        {
            // Setting _domain to null makes a second Dispose call do nothing.
            if (_domain != null)
            {
                AppDomain.Unload(_domain);
                _domain = null;
            }
        }
    }
}
