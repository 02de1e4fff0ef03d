using System.Collections.Generic;

namespace LANRITOR.Sdk.Monitoring
{
    /// <summary>
    /// A monitoring extension.
    /// </summary>
    public abstract class MonitoringExtensionBase
    {
        /// <summary>
        /// Create a new instance of a <see cref="MonitoringExtensionBase"/>.
        /// </summary>
        protected MonitoringExtensionBase()
        {}
        
        /// <summary>
        /// Poll the provided context for data, using either the named method or event registration.
        /// </summary>
        /// <param name="context"><see cref="IMonitoringContext"/> providing access to Device and SDK functions.</param>
        /// <param name="type">The type of poll to execute.</param>
        public virtual void Poll(IMonitoringContext context, string type)
        {}

        /// <summary>
        /// Poll the provided context for data, using either the named method or event registration.
        /// </summary>
        /// <param name="context"><see cref="IMonitoringContext"/> providing access to Device and SDK functions.</param>
        /// <param name="type">The type of the poll to execute.</param>
        /// <param name="monitorAttributes"><see cref="Dictionary{TKey,TValue}"/> of attributes about the poll request.</param>
        public virtual void Poll(IMonitoringContext context, string type, Dictionary<string, object> monitorAttributes)
        {
            Poll(context, type);
        }

        /// <summary>
        /// Execution extension point for ad-hoc tasks configured by the user
        /// and executed on a device.
        /// <para>
        /// This method is considered deprecated and obsolete, this method is
        /// expected to be removed in future releases, please ensure that you
        /// implement <see cref="ExecuteCommand(IMonitoringContext, Command)"/>.
        /// </para>
        /// <para>
        /// This method will only be called on monitoring extensions if the
        /// monitoring extension has not implemented
        /// <see cref="ExecuteCommand(IMonitoringContext, Command)"/>
        /// </para>
        /// </summary>
        /// <param name="context">Context allowing access to device information 
        /// and SDK functions.</param>
        /// <param name="command">Name of the command to execute.</param>
        /// <param name="args">Additional name value pairs of arguments needed
        /// to successfully execute the command.</param>
        /// <returns>The exit code of the task executed.</returns>
        [System.Obsolete(
            "ExecuteCommand(IMonitoringContext, Command)",
            false)]
        public virtual int ExecuteCommand(
            IMonitoringContext context,
            string command,
            Dictionary<string, string> args)
        {
            return int.MinValue;
        }

        /// <summary>
        /// Execution extension point for ad-hoc tasks configured by the user
        /// and executed on a device.
        /// <para>
        /// This method is the new preferred way to respond to commands, and if implemented,
        /// <see cref="ExecuteCommand(IMonitoringContext, String, System.Collections.Generic.Dictionary{System.String,System.String})"/>
        /// will NOT be called, so you must fully implement both methods if you haven't already.
        /// </para>
        /// </summary>
        /// <param name="context">Context allowing access to device information 
        /// and SDK functions.</param>
        /// <param name="command">Commands that are needed to be executed on the
        /// device.
        /// </param>
        /// <returns>The exit code of the task executed.</returns>
        public virtual int ExecuteCommand(IMonitoringContext context, Command command)
        {
            return ExecuteCommand(context, command.CommandName, command.Arguments);
        }

        /// <summary>
        /// Execution extension point, by the Managed Workplace solution
        /// whenever configuration changes to the site that may affect
        /// custom objects used by the extension.
        /// </summary>
        /// <param name="context">
        /// Context allowing access to site-specific information and SDK
        /// functions.
        /// </param>
        /// <param name="policy">
        /// Configuration information supplied by the uses for new or 
        /// existing policies.
        /// </param>
        public virtual void ApplyPolicy(ISiteContext context, List<Policy> policy)
        {
        }

        /// <summary>
        /// Enables any custom logic required when uninstalling the extension.
        /// </summary>
        /// <param name="site">
        /// Context allowing access to site-specific information and SDK
        /// functions.
        /// </param>
        /// <param name="serviceModuleOnly">
        /// True to clear only the service module; otherwise, false.
        /// </param>
        /// <remarks>
        /// See the MW Administration Guide for more information on the custom
        /// logic used when disabling a team-supplied monitoring extension.
        /// </remarks>
        public virtual void Uninstall(ISiteContext context, bool serviceModuleOnly = false)
        {
        }

        /// <summary>
        /// Enables any custom logic required when manually deleting a collection
        /// of device instances from Monitoring Data Collection policies.  When 
        /// this is called, deleting the devices automatically is not possible 
        /// because the auto-delete task could interface with the device.
        /// </summary>
        /// <param name="site"></param>
        /// <param name="devicesToDelete">Specifies the devices that are being deleted
        /// from the MW service.</param>
        /// <remarks>Authors should call this method from ApplyPolicy passing the list
        /// exactly as received to properly and fully service this feature.</remarks>
        public virtual void DeleteDevices(ISiteContext context, List<DeviceIdentifier> devicesToDelete)
        {
        }
    }
}
