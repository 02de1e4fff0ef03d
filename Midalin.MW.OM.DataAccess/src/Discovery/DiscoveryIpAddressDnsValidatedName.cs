/*
 * Has the same shape as DiscoveryIpAddressDnsReverseLookupName, an address and a name both marked
 * PkMember with Address also ParentTablePkMember, but as a separate type the two sets of names are
 * never mixed in one list.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryIpAddressDnsValidatedName
	{
		#region Constructors

		/// <summary>
		/// Leaves both strings null until set.
		/// </summary>
		public DiscoveryIpAddressDnsValidatedName() { }

		public static DiscoveryIpAddressDnsValidatedName CreateDiscoveryIpAddressDnsValidatedName(string address, string name)
		{
        
	        var discoveryIpAddressDnsValidatedName = new DiscoveryIpAddressDnsValidatedName();
            discoveryIpAddressDnsValidatedName.Address = address;
            discoveryIpAddressDnsValidatedName.Name = name;
            
    
	    	return discoveryIpAddressDnsValidatedName;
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
