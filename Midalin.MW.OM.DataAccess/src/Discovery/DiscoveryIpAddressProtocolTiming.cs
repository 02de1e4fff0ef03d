/*
 * Records how long one protocol took against one address in one run, as a plain data object.
 * RunID, Address and ProtocolName are all marked PkMember, so each run, address and protocol
 * combination has its own duration. Unlike the other address classes, Address here carries no
 * ParentTablePkMember mark.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryIpAddressProtocolTiming
	{
		#region Constructors

		public DiscoveryIpAddressProtocolTiming() { }

		/// <summary>
		/// Sets all four properties; DurationInMilliseconds is an int, so a duration above
		/// int.MaxValue, 2,147,483,647 ms or about 24.8 days, cannot be held.
		/// </summary>
		public static DiscoveryIpAddressProtocolTiming CreateDiscoveryIpAddressProtocolTiming(int runID, string address, string protocolName, int durationInMilliseconds)
		{
        
	        var discoveryIpAddressProtocolTiming = new DiscoveryIpAddressProtocolTiming();
            discoveryIpAddressProtocolTiming.RunID = runID;
            discoveryIpAddressProtocolTiming.Address = address;
            discoveryIpAddressProtocolTiming.ProtocolName = protocolName;
            discoveryIpAddressProtocolTiming.DurationInMilliseconds = durationInMilliseconds;
            
    
	    	return discoveryIpAddressProtocolTiming;
		}
		#endregion

		#region Properties
			
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _RunID;

			[PkMember]
			public int RunID
			{
				get { return _RunID; }
				set { _RunID = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Address;

			[PkMember]
			public string Address
			{
				get { return _Address; }
				set { _Address = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _ProtocolName;

			[PkMember]
			public string ProtocolName
			{
				get { return _ProtocolName; }
				set { _ProtocolName = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _DurationInMilliseconds;

			/// <summary>
			/// Defaults to 0 for objects built with the parameterless constructor, which reads the
			/// same as a zero-length duration.
			/// </summary>
			public int DurationInMilliseconds
			{
				get { return _DurationInMilliseconds; }
				set { _DurationInMilliseconds = value; }
			}
		
		#endregion
	}
}
