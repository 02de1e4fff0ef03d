/*
 * Presents the host's WMI provider contract to an add-in as a view. The result of a WMI query is
 * copied into a new view data set. The three registry reads are forwarded, and any exception they
 * raise is replaced by a fallback value instead of reaching the add-in.
 */
namespace LANRITOR.PluginManagement.Monitoring.AddInSideAdapters
{
    using AddInView;
    using Contracts;
    using System;
    using System.Runtime.Remoting;
    using System.AddIn.Pipeline;

    public class WmiProviderContractToViewAddInAdapter : AddInView.IWmiProvider
    {
        private Contracts.IWmiProvider _contract;
        private ContractHandle _handle;

        static WmiProviderContractToViewAddInAdapter()
        {

        }

        public WmiProviderContractToViewAddInAdapter(
            Contracts.IWmiProvider contract)
        {
            _contract = contract;
            _handle = new ContractHandle(contract);
        }

        internal Contracts.IWmiProvider GetSourceContract()
        {
            return _contract;
        }

        public AddInView.LANRITORDataSet ExecuteWmiQuery(
            Guid deviceGuid, 
            string wmiQuery)
        {
            MwDataSet mwDataSet = _contract.ExecuteWmiQuery(
                deviceGuid,
                wmiQuery);
            // DataSet.Copy duplicates both the schema and the rows, so the returned view holds its
            // own data set rather than the one the contract returned.
            return new LANRITORDataSet
            {
                DataSetData = mwDataSet.DataSet.Copy()
            };
        }

        public uint GetDWORDRegistryValue(
            Guid deviceGuid,
            Microsoft.Win32.RegistryHive hive, 
            string regkeypath, 
            string regkeyname)
        {
            try
            {
                return _contract.GetDWORDRegistryValue(deviceGuid, hive, regkeypath, regkeyname).Value;
            }
            catch(Exception)
            {
                // Any failure, including one raised while reading Value, gives uint.MaxValue
                // (4294967295). A stored DWORD of that value therefore reads the same as a
                // failure.
                return uint.MaxValue;
            }
        }

        public string GetSZRegistryValue(
            Guid deviceGuid,
            Microsoft.Win32.RegistryHive hive, 
            string regkeypath, 
            string regkeyname)
        {
            try
            {
                return _contract.GetSZRegistryValue(deviceGuid, hive, regkeypath, regkeyname);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string[] EnumRegistryKeys(Guid deviceGuid, Microsoft.Win32.RegistryHive hive, string path)
        {
            try
            {
                return _contract.EnumRegistryKeys(deviceGuid, hive, path);
            }
            catch (Exception)
            {
                // As in GetSZRegistryValue, any failure returns null rather than an empty array.
                return null;
            }
        }
    }
}
