/*
 * Records an IP address string with the time it was last discovered, as a plain data object whose
 * only PkMember-marked property is IpAddress.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryDiscoveredIpAddress
	{
		#region Constructors

		/// <summary>
		/// Leaves TimeLastDiscovered at DateTime.MinValue and IpAddress null until set.
		/// </summary>
		public DiscoveryDiscoveredIpAddress() { }

		/// <summary>
		/// The DateTime is stored as passed, so its Kind, UTC or local, is whatever the caller
		/// supplies.
		/// </summary>
		public static DiscoveryDiscoveredIpAddress CreateDiscoveryDiscoveredIpAddress(string ipAddress, System.DateTime timeLastDiscovered)
		{
        
	        var discoveryDiscoveredIpAddress = new DiscoveryDiscoveredIpAddress();
            discoveryDiscoveredIpAddress.IpAddress = ipAddress;
            discoveryDiscoveredIpAddress.TimeLastDiscovered = timeLastDiscovered;
            
    
	    	return discoveryDiscoveredIpAddress;
		}
		#endregion

		#region Properties
			
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _IpAddress;

			[PkMember]
			public string IpAddress
			{
				get { return _IpAddress; }
				set { _IpAddress = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.DateTime _TimeLastDiscovered;

			public System.DateTime TimeLastDiscovered
			{
				get { return _TimeLastDiscovered; }
				set { _TimeLastDiscovered = value; }
			}
		
		#endregion
	}
}
