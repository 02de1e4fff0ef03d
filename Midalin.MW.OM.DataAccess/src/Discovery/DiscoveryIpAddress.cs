/*
 * Holds what was gathered about one IP address: its relation to the local network, ARP, DNS, ICMP
 * and NetBIOS results, an endpoint creator and two device GUIDs. It is a plain data object with
 * get/set properties over private fields and no logic. Address is the only PkMember-marked
 * property; DeviceGuid is marked ParentTablePkMember but, unlike in the other classes here, not
 * PkMember. The factory fills only the address, the three flags and DeviceGuid, and every other
 * property stays null until a later step assigns it.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryIpAddress
	{
		#region Constructors

		public DiscoveryIpAddress() { }

		/// <summary>
		/// The three booleans come in the order isLocalIP, isGatewareAddress, isInLocalSubnet;
		/// swapped positional arguments still compile because all three are Boolean, so named
		/// arguments guard against mixups.
		/// </summary>
		public static DiscoveryIpAddress CreateDiscoveryIpAddress(string address, System.Boolean isLocalIP, System.Boolean isGatewareAddress, System.Boolean isInLocalSubnet, System.Guid deviceGuid)
		{
        
	        var discoveryIpAddress = new DiscoveryIpAddress();
            discoveryIpAddress.Address = address;
            discoveryIpAddress.IsLocalIP = isLocalIP;
            discoveryIpAddress.IsGatewareAddress = isGatewareAddress;
            discoveryIpAddress.IsInLocalSubnet = isInLocalSubnet;
            discoveryIpAddress.DeviceGuid = deviceGuid;
            
    
	    	return discoveryIpAddress;
		}
		#endregion

		#region Properties
			
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Address;

			[PkMember]
			public string Address
			{
				get { return _Address; }
				set { _Address = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _IsLocalIP;

			public bool IsLocalIP
			{
				get { return _IsLocalIP; }
				set { _IsLocalIP = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _IsGatewareAddress;

			public bool IsGatewareAddress
			{
				get { return _IsGatewareAddress; }
				set { _IsGatewareAddress = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _IsInLocalSubnet;

			public bool IsInLocalSubnet
			{
				get { return _IsInLocalSubnet; }
				set { _IsInLocalSubnet = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Guid _DeviceGuid;

			/// <summary>
			/// Not nullable, so an address built with the parameterless constructor carries
			/// Guid.Empty here rather than null.
			/// </summary>
			[ParentTablePkMember]
			public System.Guid DeviceGuid
			{
				get { return _DeviceGuid; }
				set { _DeviceGuid = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _ArpMacAddress;

			public string ArpMacAddress
			{
				get { return _ArpMacAddress; }
				set { _ArpMacAddress = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _ArpType;

			public string ArpType
			{
				get { return _ArpType; }
				set { _ArpType = value; }
			}
		
			/// <summary>
			/// DnsException is a string, not an Exception, so only text is kept.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _DnsException;

			public string DnsException
			{
				get { return _DnsException; }
				set { _DnsException = value; }
			}
		
			/// <summary>
			/// The three ICMP properties are nullable, so null stays distinct from false or 0; a
			/// false IcmpStatus and a null one are different states.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool? _IcmpStatus;

			public bool? IcmpStatus
			{
				get { return _IcmpStatus; }
				set { _IcmpStatus = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int? _IcmpHopCount;

			public int? IcmpHopCount
			{
				get { return _IcmpHopCount; }
				set { _IcmpHopCount = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int? _IcmpMilliseconds;

			public int? IcmpMilliseconds
			{
				get { return _IcmpMilliseconds; }
				set { _IcmpMilliseconds = value; }
			}
		
			/// <summary>
			/// Nullable, unlike DeviceGuid, so this second device GUID can be absent while
			/// DeviceGuid still holds a value.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Guid? _MwDiscoveryDeviceGuid;

			public System.Guid? MwDiscoveryDeviceGuid
			{
				get { return _MwDiscoveryDeviceGuid; }
				set { _MwDiscoveryDeviceGuid = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _NetbiosName;

			public string NetbiosName
			{
				get { return _NetbiosName; }
				set { _NetbiosName = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _NetbiosGroup;

			public string NetbiosGroup
			{
				get { return _NetbiosGroup; }
				set { _NetbiosGroup = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _NetbiosMacAddress;

			public string NetbiosMacAddress
			{
				get { return _NetbiosMacAddress; }
				set { _NetbiosMacAddress = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _EndpointCreator;

			public string EndpointCreator
			{
				get { return _EndpointCreator; }
				set { _EndpointCreator = value; }
			}
		
		#endregion
	}
}
