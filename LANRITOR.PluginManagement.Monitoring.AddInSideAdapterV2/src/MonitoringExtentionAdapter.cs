/*
 * Exposes an add-in's SDK monitoring extension to the host as the contract IMonitoringExtention.
 * The host calls contract methods, and MonitoringExtentionAdapter turns a contract device into an
 * SDK Device carrying only its GUID. It then asks the view for a polling monitor and wraps the
 * result in PollingMonitorAdapter. On each Poll, that adapter wraps the host's context in a
 * MonitoringContextAdapter, so the add-in's calls during polling flow back through the context
 * contract.
 */
using System;
using System.Collections.Generic;

using System.AddIn.Pipeline;

namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapterV2
{
	/// <summary>
	/// The AddInAdapter attribute lets the System.AddIn pipeline discover this class as the
	/// add-in-side adapter. ContractBase supplies the contract's lifetime handling.
	/// </summary>
	[AddInAdapter]
	public class MonitoringExtentionAdapter : System.AddIn.Pipeline.ContractBase, Contracts.IMonitoringExtention
	{
		/// <summary>
		/// Nice imutable reference to the AddIn view.
		/// </summary>
		[Obsolete]
		private LANRITOR.Sdk.Monitoring.IMonitoringExtention _view;

		/// <summary>
		/// Plain vanilla constructor
		/// </summary>
		[Obsolete]
		internal MonitoringExtentionAdapter(LANRITOR.Sdk.Monitoring.IMonitoringExtention view)
		{
            _view = view;
		}

        public virtual void Initialize(LANRITOR.PluginManagement.Monitoring.Contracts.IMonitoringContext context)
        {
        }

		/// <summary>
		/// Nice mutable gettor.
		/// </summary>
		[Obsolete]
		internal LANRITOR.Sdk.Monitoring.IMonitoringExtention GetSourceView()
		{
			return _view;
		}

		public Contracts.IPollingMonitor CreatePollingMonitorForDevice( LANRITOR.PluginManagement.Monitoring.Contracts.Device device, string monitorType)
		{
			// Only DeviceGuid is copied into the new SDK Device before the view is asked for a
			// monitor.
			return new PollingMonitorAdapter( _view.CreatePollingMonitorForDevice( new LANRITOR.Sdk.Monitoring.Device() {_deviceGuid = device.DeviceGuid}, monitorType ));
		}

        public void SetLogger(Contracts.ILogger logger)
        {
            // Hands a LoggerAdapter over the host's logger to LogProvider.SetLogger, so SDK
            // logging is routed to the host contract.
            LANRITOR.Sdk.Monitoring.Diagnostics.LogProvider.SetLogger(new LoggerAdapter(logger));
        }
    }

	internal class PollingMonitorAdapter : System.AddIn.Pipeline.ContractBase, Contracts.IPollingMonitor
	{
		/// <summary>
		/// Nice imutable reference to the AddIn view.
		/// </summary>
		[Obsolete]
		private LANRITOR.Sdk.Monitoring.PollingMonitor _view;

		/// <summary>
		/// Plain vanilla constructor
		/// </summary>
		[Obsolete]
		public PollingMonitorAdapter(LANRITOR.Sdk.Monitoring.PollingMonitor view)
		{
            _view = view;
		}

        /// <summary>
        /// Called to poll the monitor for data
        /// </summary>
		[Obsolete]
        public virtual void Poll( Contracts.IMonitoringContext monitoringContext)
        {
			try
			{
				// A fresh MonitoringContextAdapter is built around the host's context on each
				// poll.
				_view.Poll(new MonitoringContextAdapter(monitoringContext));
			}
			catch (LANRITOR.Sdk.Monitoring.InternalMonitoringError mwEx)
			{
				throw new Contracts.InternalMonitoringError(mwEx.InnerException);
			}
			catch (Exception ex)
			{
				// Any other exception is logged in full at Error level. It is then rethrown as a
				// plain Exception carrying only the message, so its type and stack trace do not
				// reach the host.
				Sdk.Monitoring.Diagnostics.LogProvider.GetLogger().Log(Sdk.Monitoring.Diagnostics.LogLevel.Error, "Exception Unhandled by AddIn on Poll", ex);
				throw new Exception(ex.Message);
			}
        }

		/// <summary>
		/// Nice mutable gettor.
		/// </summary>
		[Obsolete]
		internal LANRITOR.Sdk.Monitoring.PollingMonitor GetSourceView()
		{
			return _view;
		}

        /// <summary>
        /// Update the monitor with context
        /// </summary>
		[Obsolete]
        public void Update(Dictionary<string, object> keyValuePairs)
        {
            try
            {
                _view.Update(keyValuePairs);
            }
            catch (LANRITOR.Sdk.Monitoring.InternalMonitoringError mwEx)
            {
                // Only InternalMonitoringError is translated here; other exceptions from Update
                // propagate unchanged.
                throw new Contracts.InternalMonitoringError(mwEx.InnerException);
            }
        }
    }
}
