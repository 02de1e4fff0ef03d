using System;
using System.Collections.Generic;
using System.Reflection;
using LANRITOR.PluginManagement.Monitoring.HostSideAdapters;
using AddInSideAdapterV2 = LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2;
using Contracts = LANRITOR.PluginManagement.Monitoring.Contracts;
using HostView = LANRITOR.PluginManagement.Monitoring.HostView;
using Xunit;

namespace LANRITOR.Tests.Plugins
{
    /// <summary>
    /// The monitoring add-in pipeline as the service runs it: the plug-in and its add-in side adapter (043) live in
    /// their own AppDomain, the host holds the host side adapter (045) over the contract (036) and talks to it
    /// through the host view (032).
    /// </summary>
    public class PluginPipelineTests : IDisposable
    {
        private readonly AppDomain _addInDomain;
        private readonly Guid _device = Guid.NewGuid();
        private readonly HostContext _context = new HostContext();
        private readonly HostLogger _logger = new HostLogger();
        private readonly HostView.IPollingMonitor _monitor;

        public PluginPipelineTests()
        {
            _addInDomain = AppDomain.CreateDomain("SamplePlugin", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            var activator = (AddInActivator)_addInDomain.CreateInstanceAndUnwrap(
                typeof(AddInActivator).Assembly.FullName, typeof(AddInActivator).FullName);
            HostView.IMonitoringExtention plugin = new MonitoringExtentionAdapter(
                activator.Activate("LANRITOR.Tests.Plugins.SampleMonitoringPlugin"));
            plugin.SetLogger(_logger);
            _monitor = plugin.CreatePollingMonitorForDevice(new HostView.Device { DeviceGuid = _device }, "SampleValue");
        }

        public void Dispose()
        {
            AppDomain.Unload(_addInDomain);
        }

        [Fact]
        public void PolledPluginReportsItsValueAndLogToTheHost()
        {
            _monitor.Update(new Dictionary<string, object> { { "Threshold", 7 } });
            _monitor.Poll(_context);

            var reported = Assert.Single(_context.Events);
            Assert.Equal(_device + " SampleValue", reported.Key);
            Assert.Equal(7, reported.Value["Threshold"]);
            Assert.Equal("SamplePlugin", reported.Value["Domain"]);
            Assert.Equal(new[] { "Info reported SampleValue 7" }, _logger.Lines);
        }

        [Fact]
        public void HostFailureDuringPollReachesTheHostAndIsLogged()
        {
            _context.Failure = new InvalidOperationException("database offline");

            var ex = Assert.ThrowsAny<Exception>(() => _monitor.Poll(_context));

            Assert.Contains("database offline", ex.Message);
            Assert.Contains(_logger.Lines, l => l.StartsWith("Error Exception Unhandled by AddIn on Poll") && l.Contains("database offline"));
        }

        [Fact]
        public void HostInternalErrorComesBackAsTheHostsOwnError()
        {
            _context.Failure = new HostView.InternalMonitoringError(new InvalidOperationException("database offline"));

            var ex = Assert.Throws<HostView.InternalMonitoringError>(() => _monitor.Poll(_context));

            var own = Assert.IsType<HostView.InternalMonitoringError>(ex.InnerException);
            Assert.Equal("database offline", own.InnerException.Message);
        }

        /// <summary>
        /// Runs in the add-in's AppDomain: creates the plug-in's view and wraps it in the add-in side adapter,
        /// whose constructor is internal as the pipeline's activation expects.
        /// </summary>
        public class AddInActivator : MarshalByRefObject
        {
            public Contracts.IMonitoringExtention Activate(string pluginTypeName)
            {
                object view = Activator.CreateInstance(Type.GetType(pluginTypeName, true));
                return (Contracts.IMonitoringExtention)Activator.CreateInstance(
                    typeof(AddInSideAdapterV2.MonitoringExtentionAdapter),
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { view }, null);
            }
        }

        private class HostContext : HostView.IMonitoringContext
        {
            public Exception Failure;
            public readonly Dictionary<string, Dictionary<string, object>> Events = new Dictionary<string, Dictionary<string, object>>();

            public bool IsDeviceUp(Guid deviceGuid)
            {
                if (Failure != null)
                    throw Failure;
                return true;
            }

            public void CreateEvent(Guid deviceGuid, string eventName, Dictionary<string, object> properties, DateTime utcTimeStamp)
            {
                Events[deviceGuid + " " + eventName] = properties;
            }

            public HostView.DeviceInfo GetDeviceInfo(HostView.Device device) { throw new NotSupportedException(); }
            public void SyncronizeManagedElements(Guid managedElementTypeGuid, Guid deviceGuid, List<HostView.ManagedElement> managedElements) { throw new NotSupportedException(); }
            public HostView.IWmiProvider GetWmiProvider() { throw new NotSupportedException(); }
            public HostView.ISnmpProvider GetSnmpProvider() { throw new NotSupportedException(); }
            public HostView.ILogger GetLogger() { throw new NotSupportedException(); }
            public void InsertManagedElementType(Guid managedElementTypeGuid, string typeName, int isSingleInstance) { throw new NotSupportedException(); }
            public void InsertManagedElementAttributeType(Guid managedElementAttributeTypeGuid, Guid managedElementTypeGuid, string attributeName, int isKey, int isMonitored, string dataType, int isArray, string sqlDataType) { throw new NotSupportedException(); }
            public List<HostView.CustomObject> GetCustomObject(Guid deviceGuid, string objectName) { throw new NotSupportedException(); }
            public void SynchronizeCustomObjects(Guid deviceGuid, string customObjectName, List<HostView.CustomObject> customObjects) { throw new NotSupportedException(); }
            public void ExecuteScript(Guid deviceGuid, string script, HostView.ScriptType type, out int returnCode, out string stdout, out string stderr, params string[] args) { throw new NotSupportedException(); }
        }

        private class HostLogger : HostView.ILogger
        {
            public readonly List<string> Lines = new List<string>();

            public void Log(HostView.LogLevel level, string message)
            {
                Lines.Add(level + " " + message);
            }

            public void Log(HostView.LogLevel level, string message, string exMessage, string stackTrace)
            {
                Lines.Add(level + " " + message + " " + exMessage);
            }
        }
    }
}
