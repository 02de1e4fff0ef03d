/*
 * Presents the host's WMI and remote registry access to add-ins as the IWmiProvider contract.
 * Every public member sends its host view call through CallMethod, which maps host exceptions to
 * contract exceptions in one place. Registry and enumeration results are returned as the host
 * gives them. WMI query results are copied into a new contract MwDataSet.
 */
using System;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using System.Data;
using LANRITOR.PluginManagement.Monitoring.Contracts;
using Microsoft.Win32;

namespace LANRITOR.PluginManagement.Monitoring.HostSideAdapters
{
    public class WmiProviderAdapter : ContractBase, IWmiProvider
    {
        private HostView.IWmiProvider _view;

        public WmiProviderAdapter(HostView.IWmiProvider view)
        {
            this._view = view;
        }

        internal HostView.IWmiProvider GetSourceView() 
        { 
            return _view; 
        }

        public uint? GetDWORDRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname)
        {
            return this.CallMethod<uint?>(() => this._view.GetDWORDRegistryValue(deviceGuid, hive, regkeypath, regkeyname));
        }

        public string GetSZRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname)
        {
            return this.CallMethod<string>(() => this._view.GetSZRegistryValue(deviceGuid, hive, regkeypath, regkeyname));
        }
        
        public byte[] GetBINARYRegistryValue(Guid deviceGuid, RegistryHive hive, string regkeypath, string regkeyname)
        {
            return this.CallMethod<byte[]>(() => this._view.GetBINARYRegistryValue(deviceGuid, hive, regkeypath, regkeyname));
        }
        
        public string[] EnumRegistryKeys(Guid deviceGuid, RegistryHive hive, string path)
        {
            return this.CallMethod<string[]>(() => this._view.EnumRegistryKeys(deviceGuid, hive, path));
        }

        public string[] EnumRegistryValues(Guid deviceGuid, RegistryHive hive, string path)
        {
            return this.CallMethod<string[]>(() => this._view.EnumRegistryValues(deviceGuid, hive, path));
        }

        public MwDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiQuery)
        {
            // The two-argument overload passes a null namespace, which leaves the choice of
            // namespace to the host view.
            return ExecuteWmiQuery(deviceGuid, null, wmiQuery);
        }

        public MwDataSet ExecuteWmiQuery(Guid deviceGuid, string wmiNamespace, string wmiQuery)
        {
            return this.CallMethod<MwDataSet>(() =>
            {
                // The DataSet is copied with its structure and rows, so the add-in holds a
                // separate instance from the host's.
                HostView.MwDataSet mwDataSet = this._view.ExecuteWmiQuery(deviceGuid, wmiNamespace, wmiQuery);
                return new MwDataSet
                {
                    DataSet = mwDataSet.DataSet.Copy()
                };
            });
        }

        public bool IsWmiEnabled(Guid deviceGuid)
        {
            return this.CallMethod<bool>(() => this._view.IsWmiEnabled(deviceGuid));
        }

        public bool CheckWmi(Guid deviceGuid)
        {
            return this.CallMethod<bool>(() => this._view.CheckWmi(deviceGuid));
        }

        /// <summary>
        /// Order of catches matters. A host MethodInvocationException keeps its own method name and
        /// message, and InternalMonitoringError is rewrapped. Any other exception gets the fixed
        /// name "WmiProviderAdapter.*" because this helper does not know which member called it.
        /// </summary>
        private T CallMethod<T>(Func<T> method)
        {
            try
            {
                return method();
            }
            catch (HostView.MethodInvocationException mie)
            {
                throw new MethodInvocationException(mie.MethodName, mie.Message);
            }
            catch (HostView.InternalMonitoringError ime)
            {
                throw new InternalMonitoringError(ime);
            }
            catch (Exception ex)
            {
                throw new MethodInvocationException("WmiProviderAdapter.*",ex.Message);
            }
        }
    }
}
