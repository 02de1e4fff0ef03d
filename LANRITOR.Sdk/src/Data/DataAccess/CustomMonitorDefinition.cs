namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// CustomMonitorDefinition: Defines the definition of a monitor;.  
    /// </summary>
    public sealed class CustomMonitorDefinition
    {
        private string name;
        private CustomAlertDefinition alertDefinition;

        /// <summary>
        /// Gets the name of this object definition.
        /// </summary>
        public string Name { get => this.name; }

        /// <summary>
        /// Gets the alert definition associated with this monitor
        /// </summary>
        public CustomAlertDefinition AlertDefinition { get => this.alertDefinition; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMonitorDefinition"/> class.
        /// </summary>
        /// <param name="name">Name of the monitor</param>
        public CustomMonitorDefinition(string name)
        {
            // The name is stored as given, with no validation, so a null or empty name is accepted
            // here.
            this.name = name;
        }

        /// <summary>
        /// Sets the alert definition.
        /// </summary>
        /// <param name="alertDefinition">The alert definition.</param>
        public void AddCustomerAlertDefinition(CustomAlertDefinition alertDefinition)
        {
            // A null argument is ignored, so an alert definition set earlier is kept and cannot be
            // cleared through this method.
            if (alertDefinition == null)
            {
                return;
            }

            // Only one alert definition is held; a later call replaces the earlier one.
            this.alertDefinition = alertDefinition;
        }
    }
}
