/*
 * Pairs an IP address with one name as a plain data object; both properties are marked PkMember,
 * and Address is also marked ParentTablePkMember, matching the PkMember-marked Address of
 * DiscoveryIpAddress.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryIpAddressDnsReverseLookupName
	{
		#region Constructors

		public DiscoveryIpAddressDnsReverseLookupName() { }

		/// <summary>
		/// Sets both PkMember-marked properties; an address with several names needs one object per
		/// name.
		/// </summary>
		public static DiscoveryIpAddressDnsReverseLookupName CreateDiscoveryIpAddressDnsReverseLookupName(string address, string name)
		{
        
	        var discoveryIpAddressDnsReverseLookupName = new DiscoveryIpAddressDnsReverseLookupName();
            discoveryIpAddressDnsReverseLookupName.Address = address;
            discoveryIpAddressDnsReverseLookupName.Name = name;
            
    
	    	return discoveryIpAddressDnsReverseLookupName;
		}
		#endregion

		#region Properties
			
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Address;

			[ParentTablePkMember]
			[PkMember]
			public string Address
			{
				get { return _Address; }
				set { _Address = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Name;

			[PkMember]
			public string Name
			{
				get { return _Name; }
				set { _Name = value; }
			}
		
		#endregion
	}
}
