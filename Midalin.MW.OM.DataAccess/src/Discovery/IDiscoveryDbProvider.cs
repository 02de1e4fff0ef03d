/*
 * Declares the storage contract for network-discovery results: devices keyed by Guid, IP addresses
 * keyed by their string address, scan runs, and per-protocol data such as SSH, DNS, ZeroConf, AD
 * computer entries, AFP, NetBIOS, ports, SMB, SNMP and WMI. Device-level data is fetched by device
 * Guid and address-level data by address string. Where a device or address owns a collection, the
 * owner key is passed separately from the list. The contract fixes only signatures, so how
 * duplicates, missing rows or empty lists are handled is left to each implementation.
 */
using System;
using System.Collections.Generic;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    /// <summary>
    /// The provider extends IDisposable, so whoever creates one should dispose it when finished,
    /// typically with a using block.
    /// </summary>
    public interface IDiscoveryDbProvider : IDisposable
    {
        List<DiscoveryDevice> GetDiscoveryDevices();
        void InsertDiscoveryDevice(DiscoveryDevice discoveryDevice);
        /// <summary>
        /// Returns an int where the insert counterpart returns nothing. The interface does not
        /// define what the value counts.
        /// </summary>
        int UpdateDiscoveryDevice(DiscoveryDevice discoveryDevice);
        DiscoveryDevice GetDiscoveryDeviceByDeviceGuid(Guid deviceGuid);
        void DeleteDiscoveryDeviceByDeviceGuid(Guid deviceGuid);

        List<DiscoveryIpAddress> GetDiscoveryIpAddresses();
        void InsertDiscoveryIpAddress(DiscoveryIpAddress discoveryIpAddress);
        int UpdateDiscoveryIpAddress(DiscoveryIpAddress discoveryIpAddress);
        void DeleteDiscoveryIpAddressByDeviceGuid(Guid deviceGuid);
        void DeleteDiscoveryIpAddressByAddress(string address);

        /// <summary>
        /// Nullable return lets an implementation report that there is no run ID at all, for
        /// example before any scan result exists. Callers must handle null before deriving a next
        /// ID.
        /// </summary>
        int? GetMaxRunID();
        void InsertDiscoveryScanResult(DiscoveryScanResult discoveryScanResult);
        void InsertDiscoveryIpAddressProtocolTiming(DiscoveryIpAddressProtocolTiming discoveryIpAddressProtocolTiming);

        List<DiscoveryDiscoveredIpAddress> GetDiscoveryDiscoveredIpAddresses();
        DiscoveryDiscoveredIpAddress GetDiscoveryDiscoveredIpAddressByAddress(string address);
        void InsertDiscoveryDiscoveredIpAddress(DiscoveryDiscoveredIpAddress discoveryDiscoveredIpAddress);

        /// <summary>
        /// Takes a cutoff time rather than keys, so one call can remove many discovered-address
        /// rows at once.
        /// </summary>
        void DeleteDiscoveryDiscoveredIpAddressOlderThan(DateTime timeLastDiscovered);

        void SaveDiscoveryDeviceSshData(DiscoveryDeviceSshData sshData);
        DiscoveryDeviceSshData GetDiscoveryDeviceSshData(Guid deviceGuid);

        /// <summary>
        /// The owning device Guid is passed alongside the whole list, so saving works per device
        /// rather than per DNS entry.
        /// </summary>
        void SaveDiscoveryDeviceDnsDatas(Guid guid, List<DiscoveryDeviceDnsData> dnss);
        List<DiscoveryDeviceDnsData> GetDiscoveryDeviceDnsDatas(Guid deviceGuid);

        /// <summary>
        /// Validated names and reverse-lookup names are saved through separate calls, each with its
        /// own list for the same address.
        /// </summary>
        void SaveDiscoveryIpAddressDnsValidatedNames(string address, List<DiscoveryIpAddressDnsValidatedName> validatedNames);
        void SaveDiscoveryIpAddressDnsReverseLookupNames(string address, List<DiscoveryIpAddressDnsReverseLookupName> reverseLookupNames);
        List<DiscoveryIpAddressDnsValidatedName> GetDiscoveryIpAddressDnsValidatedNames(string address);
        List<DiscoveryIpAddressDnsReverseLookupName> GetDiscoveryIpAddressDnsReverseLookupNames(string address);

        void SaveDiscoveryIpAddressSshResponse(DiscoveryIpAddressSshResponse sshResponse);
        void SaveDiscoveryIpAddressZeroConfResponses(string address, List<DiscoveryIpAddressZeroConfResponse> zeroconfResponses);

        void SaveDiscoveryDeviceADComputerEntry(DiscoveryDeviceADComputerEntry adComputerEntry);
        DiscoveryDeviceADComputerEntry GetDiscoveryDeviceADComputerEntry(Guid deviceGuid);

        void SaveDiscoveryDeviceAfpResponse(DiscoveryDeviceAfpResponse afpResponse);
        DiscoveryDeviceAfpResponse GetDiscoveryDeviceAfpResponse(Guid deviceGuid);

        void SaveDiscoveryDeviceNetbiosData(DiscoveryDeviceNetbiosData netbiosData);
        DiscoveryDeviceNetbiosData GetDiscoveryDeviceNetbiosData(Guid deviceGuid);

        void SaveDiscoveryDevicePortInfoList(Guid deviceGuid, List<DiscoveryDevicePortInfo> portInfoList);
        List<DiscoveryDevicePortInfo> GetDiscoveryDevicePortInfoList(Guid deviceGuid);

        void SaveDiscoveryDeviceSmbData(DiscoveryDeviceSmbData smbData);
        DiscoveryDeviceSmbData GetDiscoveryDeviceSmbData(Guid deviceGuid);

        void SaveDiscoveryDeviceSnmpData(DiscoveryDeviceSnmpData snmpData);
        DiscoveryDeviceSnmpData GetDiscoveryDeviceSnmpData(Guid deviceGuid);

        void SaveDiscoveryDeviceZeroConfResponses(Guid deviceGuid, List<DiscoveryDeviceZeroConfResponse> zeroconfResponses);
        List<DiscoveryDeviceZeroConfResponse> GetDiscoveryDeviceZeroConfResponses(Guid deviceGuid);

        void SaveDiscoveryDeviceWmiData(DiscoveryDeviceWmiData wmiData);
        DiscoveryDeviceWmiData GetDiscoveryDiscoveryDeviceWmiData(Guid deviceGuid);
    }
}
