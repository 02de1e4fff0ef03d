/*
 * Stores one named property value from a ZeroConf service response for a device, as a plain data
 * object. DeviceGuid and ServiceName carry both ParentTablePkMember and PkMember, matching the two
 * PkMember-marked properties of DiscoveryDeviceZeroConfResponse, and PropertyName is marked
 * PkMember as well. This type is the element type of DiscoveryDeviceZeroConfResponse.Properties.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryDeviceZeroConfProperty
	{
		#region Constructors

		public DiscoveryDeviceZeroConfProperty() { }

		/// <summary>
		/// Fills all four properties; the three PkMember-marked strings are stored as given, so
		/// null or empty names pass through unchecked.
		/// </summary>
		public static DiscoveryDeviceZeroConfProperty CreateDiscoveryDeviceZeroConfProperty(System.Guid deviceGuid, string serviceName, string propertyName, string propertyValue)
		{
        
	        var discoveryDeviceZeroConfProperty = new DiscoveryDeviceZeroConfProperty();
            discoveryDeviceZeroConfProperty.DeviceGuid = deviceGuid;
            discoveryDeviceZeroConfProperty.ServiceName = serviceName;
            discoveryDeviceZeroConfProperty.PropertyName = propertyName;
            discoveryDeviceZeroConfProperty.PropertyValue = propertyValue;
            
    
	    	return discoveryDeviceZeroConfProperty;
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

			/// <summary>
			/// Together with DeviceGuid this mirrors both PkMember-marked properties of
			/// DiscoveryDeviceZeroConfResponse, so both must be set to the owning response's
			/// values.
			/// </summary>
			[ParentTablePkMember]
			[PkMember]
			public string ServiceName
			{
				get { return _ServiceName; }
				set { _ServiceName = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _PropertyName;

			[PkMember]
			public string PropertyName
			{
				get { return _PropertyName; }
				set { _PropertyName = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _PropertyValue;

			/// <summary>
			/// PropertyValue is the only member not marked PkMember, so two entries with the same
			/// device, service and property name differ only here.
			/// </summary>
			public string PropertyValue
			{
				get { return _PropertyValue; }
				set { _PropertyValue = value; }
			}
		
		#endregion
	}
}
