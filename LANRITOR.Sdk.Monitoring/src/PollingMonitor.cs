namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// Implements a polling monitor.
    /// </summary>
    /// <remarks>See the MW Administration Guide for more information on polling monitors.</remarks>
    [System.Obsolete("This class is no longer supported.  Use MonitoringExtensionBase", true)]
    public abstract class PollingMonitor
    {
        /// <summary>
        /// The device being monitored.
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Creates a new instance of the <see cref="PollingMonitor"/>
        /// class.
        /// </summary>
        /// <param name="device">The device being monitored.</param>
        public PollingMonitor(Device device)
        {
            this.Device = device;
        }

        /// <summary>
        /// Polls for data.
        /// </summary>
        /// <param name="monitoringContext">Context allowing access to internal
        /// actions.</param>
        public abstract void Poll(IMonitoringContext monitoringContext);

        /// <summary>
        /// Updates attributes.
        /// </summary>
        /// <param name="keyValuePairs">Specifies the list of key/value pairs.</param>
        /// <remarks>See the MW Administration Guide for more information on
        /// monitoring extension attributes.</remarks>
        public abstract void Update(System.Collections.Generic.Dictionary<string, object> keyValuePairs);
    }
}
