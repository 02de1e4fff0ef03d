/*
 * Pairs a device GUID with one MAC address as a plain data object; both properties are marked
 * PkMember, and DeviceGuid is also marked ParentTablePkMember, matching the PkMember-marked
 * DeviceGuid of DiscoveryDeviceWmiData.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryDeviceWmiNetworkAdapter
	{
		#region Constructors

		/// <summary>
		/// Leaves DeviceGuid as Guid.Empty and MacAddress null until set.
		/// </summary>
		public DiscoveryDeviceWmiNetworkAdapter() { }

		/// <summary>
		/// Sets both PkMember-marked values, so an object built here has every marked member
		/// filled; the MAC string is stored as given, with no format check.
		/// </summary>
		public static DiscoveryDeviceWmiNetworkAdapter CreateDiscoveryDeviceWmiNetworkAdapter(System.Guid deviceGuid, string macAddress)
		{
        
	        var discoveryDeviceWmiNetworkAdapter = new DiscoveryDeviceWmiNetworkAdapter();
            discoveryDeviceWmiNetworkAdapter.DeviceGuid = deviceGuid;
            discoveryDeviceWmiNetworkAdapter.MacAddress = macAddress;
            
    
	    	return discoveryDeviceWmiNetworkAdapter;
		}
		#endregion

		#region Properties
			
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Guid _DeviceGuid;

			[ParentTablePkMember]
			[PkMember]
			public System.Guid DeviceGuid
			{
				get { return _DeviceGuid; }
				set { _DeviceGuid = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _MacAddress;

			[PkMember]
			public string MacAddress
			{
				get { return _MacAddress; }
				set { _MacAddress = value; }
			}
		
		#endregion
	}
}
