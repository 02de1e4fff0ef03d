using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single server operating system.
    /// </summary>
    [Serializable]
    public class OperatingSystem
    {
        internal string name;
        internal Version version;
        internal Version servicePack;

        /// <summary>
        /// Operating System name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Version of this operating system.
        /// </summary>
        public Version Version
        {
            get
            {
                return version;
            }
        }

        /// <summary>
        /// Version of the current service pack.
        /// </summary>
        public Version ServicePack
        {
            get
            {
                return servicePack;
            }
        }
    }
}
