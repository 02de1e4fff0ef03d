/*
 * Gathers what a guest operating system reports about itself into settable properties keyed by
 * MachineGuid: OS name, version parts, edition, architecture, domain name, network and remote
 * desktop addresses, and integration services version.
 */
namespace LANRITOR.NetworkTools.WSMan {
    using System;

    public class VmGuestProperties {
        public Guid MachineGuid { get; set; }
        public String CSDVersion { get; set; }
        public String FullyQualifiedDomainName { get; set; }
        public String IntegrationServicesVersion { get; set; }
        public String NetworkAddressIPv4 { get; set; }
        public String NetworkAddressIPv6 { get; set; }
        public String OSBuildNumber { get; set; }
        public String OSEditionId { get; set; }
        public String OSName { get; set; }
        public String OSMajorVersion { get; set; }
        public String OSMinorVersion { get; set; }
        public String OSPlatformId { get; set; }
        /// <summary>
        /// OSVersion is the only member typed as System.Version; the separate major, minor and
        /// build number members are plain strings, and nothing here keeps the two forms in
        /// agreement.
        /// </summary>
        public Version OSVersion { get; set; }
        public String ProcessorArchitecture { get; set; }
        public String ProductType { get; set; }
        public String RDPAddressIPv4 { get; set; }
        public String RDPAddressIPv6 { get; set; }
        public String ServicePackMajor { get; set; }
        public String ServicePackMinor { get; set; }
        public String SuiteMask { get; set; }
        /// <summary>
        /// ToString prints only six members: the id, domain name, integration services version,
        /// IPv4 address, OS name and IPv6 address. Null strings appear as empty parentheses.
        /// </summary>
        public override string ToString() {
            return string.Format(
                "MachineGuid({0}) FullyQualifiedDomainName({1}) IntegrationServicesVersion({2}) NetworkAddressIPv4({3}) OSName({4}) NetworkAddressIPv6({5})  ", 
                MachineGuid, FullyQualifiedDomainName, IntegrationServicesVersion, NetworkAddressIPv4, OSName, NetworkAddressIPv6);
        }
    } // class VmGuestProperties
}
