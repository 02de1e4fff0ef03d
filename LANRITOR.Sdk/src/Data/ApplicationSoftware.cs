using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single application/software installation.
    /// </summary>
    public class ApplicationSoftware
    {
        internal string _name;
        internal Version _version;
        internal string _vendor;
        internal DateTime? _installDate;
        internal string _owner;
        internal string _company;

        /// <summary>
        /// Name of the application.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Version of the application.
        /// </summary>
        public Version Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Application Vendor
        /// </summary>
        public string Vendor
        {
            get
            {
                return _vendor;
            }
        }

        /// <summary>
        /// Date the software was installed, or Nullable if that information is not known.
        /// </summary>
        public DateTime? InstallDate
        {
            get
            {
                return _installDate;
            }
        }

        /// <summary>
        /// Name of the install owner.
        /// </summary>
        public string Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Name of the owner's company.
        /// </summary>
        public string Company
        {
            get
            {
                return _company;
            }
        }

        internal ApplicationSoftware()
        {
        }
    }
}
