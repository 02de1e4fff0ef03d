using System;

namespace LANRITOR.Sdk
{
    public class ServiceModuleInfo
    {
        private string _name;
        private Version _version;
        
        /// <summary>
        /// Gets the module name.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Gets the version of this module.
        /// </summary>
        public Version Version { get { return _version; } }

        public string Description { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceModuleInfo"/> class.
        /// </summary>
        /// <param name="name">The module name.</param>
        /// <param name="version">The version of the module.</param>
        public ServiceModuleInfo(string name, Version version)
        {
            if (string.IsNullOrEmpty(name)) { throw new ArgumentNullException("name"); }
            if (version == null) { throw new ArgumentNullException("version"); }

            this._name = name;
            this._version = version;
        }
    }
}
