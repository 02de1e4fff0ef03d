/*
 * Holds one device's details as a plain data object with get/set properties over private fields
 * and no logic of its own: machine name, OS and chassis codes, manufacturer, model, domain and
 * domain role, OS name and version, serial number, and the IsWmiEnabled and IsWSManEnabled flags.
 * An instance comes either from the parameterless constructor, which leaves every field at its
 * default, or from CreateDiscoveryDeviceWmiData, which fills the device GUID, the two flags and an
 * empty adapter list. Each DiscoveryDeviceWmiNetworkAdapter in NetworkAdapters carries its own
 * DeviceGuid, and nothing here checks that it matches this object's DeviceGuid.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryDeviceWmiData
	{
		#region Constructors

		/// <summary>
		/// Leaves NetworkAdapters null, DeviceGuid as Guid.Empty and both flags false, so a caller
		/// using this constructor must assign the list before adding to it.
		/// </summary>
		public DiscoveryDeviceWmiData() { }

		public static DiscoveryDeviceWmiData CreateDiscoveryDeviceWmiData(System.Guid deviceGuid, System.Boolean isWmiEnabled, System.Boolean isWSManEnabled)
		{
        
	        var discoveryDeviceWmiData = new DiscoveryDeviceWmiData();
            discoveryDeviceWmiData.DeviceGuid = deviceGuid;
            discoveryDeviceWmiData.IsWmiEnabled = isWmiEnabled;
            discoveryDeviceWmiData.IsWSManEnabled = isWSManEnabled;
            // Starting with an empty list rather than null lets callers Add adapters at once; the
            // adapters' own DeviceGuid values are not set from this GUID and must be assigned
            // separately.
            discoveryDeviceWmiData.NetworkAdapters = new System.Collections.Generic.List<DiscoveryDeviceWmiNetworkAdapter>();
            
    
	    	return discoveryDeviceWmiData;
		}
		#endregion

		#region Properties
			
			/// <summary>
			/// DebuggerBrowsable Never hides each backing field in the debugger, so only the
			/// property shows for each value.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Guid _DeviceGuid;

			/// <summary>
			/// DeviceGuid is the only member of this class marked PkMember.
			/// </summary>
			[PkMember]
			public System.Guid DeviceGuid
			{
				get { return _DeviceGuid; }
				set { _DeviceGuid = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _MachineName;

			public string MachineName
			{
				get { return _MachineName; }
				set { _MachineName = value; }
			}
		
			/// <summary>
			/// Nullable ints keep a missing value distinct from a numeric value of 0; OSType and
			/// PrimaryChassisType stay null unless assigned, since the factory never sets them.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int? _OSType;

			public int? OSType
			{
				get { return _OSType; }
				set { _OSType = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int? _PrimaryChassisType;

			public int? PrimaryChassisType
			{
				get { return _PrimaryChassisType; }
				set { _PrimaryChassisType = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Manufacturer;

			public string Manufacturer
			{
				get { return _Manufacturer; }
				set { _Manufacturer = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Model;

			public string Model
			{
				get { return _Model; }
				set { _Model = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Domain;

			public string Domain
			{
				get { return _Domain; }
				set { _Domain = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private byte? _DomainRole;

			/// <summary>
			/// Nullable byte, so a missing role is null rather than 0, and any assigned value must
			/// fit in 0 to 255.
			/// </summary>
			public byte? DomainRole
			{
				get { return _DomainRole; }
				set { _DomainRole = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _OperatingSystemName;

			public string OperatingSystemName
			{
				get { return _OperatingSystemName; }
				set { _OperatingSystemName = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _OperatingSystemVersion;

			public string OperatingSystemVersion
			{
				get { return _OperatingSystemVersion; }
				set { _OperatingSystemVersion = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _IsWmiEnabled;

			public bool IsWmiEnabled
			{
				get { return _IsWmiEnabled; }
				set { _IsWmiEnabled = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool _IsWSManEnabled;

			public bool IsWSManEnabled
			{
				get { return _IsWSManEnabled; }
				set { _IsWSManEnabled = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _SerialNumber;

			public string SerialNumber
			{
				get { return _SerialNumber; }
				set { _SerialNumber = value; }
			}

		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Collections.Generic.List<DiscoveryDeviceWmiNetworkAdapter> _NetworkAdapters;

			/// <summary>
			/// The setter replaces the whole list reference, so an assigned list is shared with the
			/// caller and null can be stored here.
			/// </summary>
			public System.Collections.Generic.List<DiscoveryDeviceWmiNetworkAdapter> NetworkAdapters
			{
				get { return _NetworkAdapters; }
				set { _NetworkAdapters = value; }
			}
		
		#endregion
	}
}
