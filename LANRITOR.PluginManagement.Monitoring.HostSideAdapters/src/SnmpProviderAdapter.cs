/*
 * Presents the host's SNMP provider to add-ins as the ISnmpProvider contract. Queries are
 * forwarded to the host view, and returned data sets are copied into new contract MwDataSet
 * objects. Exceptions are mapped the same way as in MonitoringContextAdapter:
 * InternalMonitoringError is rewrapped, and anything else becomes a MethodInvocationException
 * named after the member.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Data;
using LANRITOR.PluginManagement.Monitoring.Contracts;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    public class SnmpProviderAdapter : ContractBase, ISnmpProvider
    {
        private HostView.ISnmpProvider _view;

        public SnmpProviderAdapter(HostView.ISnmpProvider view)
        {
            this._view = view;
        }

        internal HostView.ISnmpProvider GetSourceView() 
        {
            return _view; 
        }
        
        public MwDataSet GetTable(Guid deviceGuid, string[] oids)
        {
            try
            {
                HostView.MwDataSet snmpData = this._view.GetTable(deviceGuid, oids);

                // A null result from the host is passed on as null rather than as an empty data
                // set.
                if (snmpData == null)
                {
                    return null;
                }

                // DataSet.Copy duplicates both structure and rows, so the add-in gets its own
                // DataSet instead of the host's instance. GetOids below follows the same steps.
                return new MwDataSet { DataSet = snmpData.DataSet.Copy() };
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetTable", ex.Message);
            }
        }

        public MwDataSet GetOids(Guid deviceGuid, string[] oids)
        {
            try
            {
                HostView.MwDataSet snmpData = this._view.GetOids(deviceGuid, oids);

                if (snmpData == null)
                {
                    return null;
                }

                return new MwDataSet { DataSet = snmpData.DataSet.Copy() };
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("GetOids", ex.Message);
            }
        }

        public bool SnmpEnabled(Guid deviceGuid)
        {
            try
            {
                // Its result is passed back without change; only exceptions are translated.
                return this._view.SnmpEnable(deviceGuid);
            }
            catch (HostView.InternalMonitoringError ex)
            {
                throw new InternalMonitoringError(ex);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("SnmpEnabled", ex.Message);
            }
        }
    }
}
