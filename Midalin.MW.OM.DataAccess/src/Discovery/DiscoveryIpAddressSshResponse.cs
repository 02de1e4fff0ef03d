/*
 * Holds the outcome of an SSH probe of one address as a plain data object: availability, reported
 * OS version, machine name and model, last boot time and an exception message. Address is the only
 * PkMember-marked property and the only one the factory sets; every other property is nullable or
 * a string and stays null until assigned.
 */
namespace Midalin.MW.OM.DataAccess.Discovery
{
	using System;
	using System.Diagnostics;
	
    using LANRITOR.Common.DbMetadata;
		
	
	[AllowsSelectStar]
	public class DiscoveryIpAddressSshResponse
	{
		#region Constructors

		public DiscoveryIpAddressSshResponse() { }

		public static DiscoveryIpAddressSshResponse CreateDiscoveryIpAddressSshResponse(string address)
		{
        
	        var discoveryIpAddressSshResponse = new DiscoveryIpAddressSshResponse();
            discoveryIpAddressSshResponse.Address = address;
            
    
	    	return discoveryIpAddressSshResponse;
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
			private bool? _SshAvailable;

			/// <summary>
			/// Nullable, so null stays distinct from false; a factory-built object has null here
			/// until a result is written.
			/// </summary>
			public bool? SshAvailable
			{
				get { return _SshAvailable; }
				set { _SshAvailable = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _osVersion;

			public string osVersion
			{
				get { return _osVersion; }
				set { _osVersion = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _MachineName;

			public string MachineName
			{
				get { return _MachineName; }
				set { _MachineName = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _MachineModel;

			public string MachineModel
			{
				get { return _MachineModel; }
				set { _MachineModel = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.DateTime? _LastBoot;

			/// <summary>
			/// Nullable, unlike TimeLastDiscovered in DiscoveryDiscoveredIpAddress, so a missing
			/// boot time stays null rather than DateTime.MinValue.
			/// </summary>
			public System.DateTime? LastBoot
			{
				get { return _LastBoot; }
				set { _LastBoot = value; }
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _ExceptionMessage;

			/// <summary>
			/// Kept as text beside the other results, so an error message and partial results can
			/// sit in the same object.
			/// </summary>
			public string ExceptionMessage
			{
				get { return _ExceptionMessage; }
				set { _ExceptionMessage = value; }
			}
		
		#endregion
	}
}
