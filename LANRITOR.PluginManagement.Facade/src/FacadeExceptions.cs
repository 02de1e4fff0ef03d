using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Thrown when the Site Manager does not support the a particular method, 
    /// most likely because the Site Manager is not running.
    /// </summary>
    public class FacadeSCNotSupportedMethodException : ApplicationException
    {
        /// <summary>
        /// Carries no message or inner exception. The type itself is the signal.
        /// </summary>
        public FacadeSCNotSupportedMethodException()
        { 
        }
    }

    /// <summary>
    /// Thrown when the OM does not support particular method.
    /// </summary>
    public class FacadeOMNotSupportedMethodException : ApplicationException
    {
        /// <summary>
        /// Same pattern as the Site Manager exception, but for the OM side.
        /// </summary>
        public FacadeOMNotSupportedMethodException()
        {

        }
    }

    /// <summary>
    /// Thrown when the OM is not compatible with the plugin. This is usually
    /// because the OM does not support a particular service module.
    /// </summary>
    public class OMVersionNotSupportedException : ApplicationException
    {
        /// <summary>
        /// Both versions are kept as given and may be null.
        /// </summary>
        private Version managedWorkplaceVersionFound = null;
        private Version minManagedWorkplaceVersionRequired = null;

        /// <summary>
        /// The parameter order is required version first, then the version found, which is the
        /// reverse of the field order.
        /// </summary>
        public OMVersionNotSupportedException(Version minManagedWorkplaceVersionRequired, Version managedWorkplaceVersionFound)
        {
            this.managedWorkplaceVersionFound = managedWorkplaceVersionFound;
            this.minManagedWorkplaceVersionRequired = minManagedWorkplaceVersionRequired;
        }

        public Version ManagedWorkplaceVersionFound
        {
            get
            {
                return managedWorkplaceVersionFound;
            }
        }

        public Version MinManagedWorkplaceVersionRequired
        {
            get
            {
                return minManagedWorkplaceVersionRequired;
            }
        }
    }
}
