/*
 * Groups the properties returned for one ZeroConf service on one device as a plain data object.
 * DeviceGuid carries ParentTablePkMember and PkMember, while ServiceName carries only PkMember.
 * The Properties list holds DiscoveryDeviceZeroConfProperty objects whose own DeviceGuid and
 * ServiceName are set independently of this object's.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryDeviceZeroConfResponse
	{
		#region Constructors

		/// <summary>
		/// Leaves Properties null, unlike the factory, and DeviceGuid as Guid.Empty.
		/// </summary>
		public DiscoveryDeviceZeroConfResponse() { }

		public static DiscoveryDeviceZeroConfResponse CreateDiscoveryDeviceZeroConfResponse(System.Guid deviceGuid, string serviceName)
		{
        
	        var discoveryDeviceZeroConfResponse = new DiscoveryDeviceZeroConfResponse();
            discoveryDeviceZeroConfResponse.DeviceGuid = deviceGuid;
            discoveryDeviceZeroConfResponse.ServiceName = serviceName;
            // An empty list lets callers add entries at once; each entry still needs its
            // DeviceGuid and ServiceName set to these same values by whoever creates it.
            discoveryDeviceZeroConfResponse.Properties = new System.Collections.Generic.List<DiscoveryDeviceZeroConfProperty>();
            
    
	    	return discoveryDeviceZeroConfResponse;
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
			private string _ServiceName;

			[PkMember]
			public string ServiceName
			{
				get { return _ServiceName; }
				set { _ServiceName = value; }
			}

		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Collections.Generic.List<DiscoveryDeviceZeroConfProperty> _Properties;

			public System.Collections.Generic.List<DiscoveryDeviceZeroConfProperty> Properties
			{
				get { return _Properties; }
				set { _Properties = value; }
			}
		
		#endregion
	}
}
