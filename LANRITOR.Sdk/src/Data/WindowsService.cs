/*
 * Read-only description of one Windows service: its name, description and start mode, set directly
 * within this assembly after the internal constructor.
 */
namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single Windows service.
    /// </summary>
    public class WindowsService
    {
        /// <summary>
        /// Backed by short, so casting a short outside 0 to 2 yields an unnamed start mode without
        /// error.
        /// </summary>
        public enum ServiceStartMode : short
        {
            Disabled = 0,
            Manual = 1,
            Automatic = 2
        }

        internal string _name;
        internal string _description;
        internal ServiceStartMode _startMode;
        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public ServiceStartMode StartMode
        {
            get
            {
                return _startMode;
            }
        }

        internal WindowsService()
        {
        }
    }
}
