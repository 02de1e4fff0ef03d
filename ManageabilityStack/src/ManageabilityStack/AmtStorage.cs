using System;
using Intel.Manageability;
using System.Xml.Serialization;
using System.Collections;
using AMTTypes;
using Wrapper;
namespace ManageabilityStack
{
	/// <summary>
	/// AmtStorage object
	/// 
	/// Exposes AMT Storage Administration services and provides collection of known Storage applications 
	/// 
	/// Owned by AmtSystem
	/// </summary>
	public class AmtStorage
	{
		// Reference to the system that owns us
		private AmtSystem		system;						

		// Reference to WSMAN Administration Proxy
		private StorageAdministrationService storageAdministrationService = null;

		/// <summary>
		/// Gets global storage attributes, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_GetGlobalStorageAttributes(out UInt32 TotalStorage, out UInt32 TotalAllocatedStorage, out UInt32 MaxPartnerStorage, out UInt32 TotalPartnerAllocatedStorage, out UInt32 MaxNonPartnerStorage, out UInt16 MaxFpaclEntries, out UInt16 MaxAslEntries, out UInt16 MaxEaclEntries, out UInt16 MaxGroupsPerBlock, out UInt16 MaxMembersPerGroup, out UInt32 MaxNonPartnerTotalAllocationSize)
		{
			TotalStorage = 0;
			TotalAllocatedStorage = 0;
			MaxPartnerStorage = 0;
			TotalPartnerAllocatedStorage = 0;
			MaxNonPartnerStorage = 0;
			MaxFpaclEntries = 0;
			MaxAslEntries = 0;
			MaxEaclEntries = 0;
			MaxGroupsPerBlock = 0;
			MaxMembersPerGroup = 0;
			MaxNonPartnerTotalAllocationSize = 0;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.GetGlobalStorageAttributes
					(
					out TotalStorage,
					out TotalAllocatedStorage,
					out MaxPartnerStorage,
					out TotalPartnerAllocatedStorage,
					out MaxNonPartnerStorage,
					out MaxFpaclEntries,
					out MaxAslEntries,
					out MaxEaclEntries,
					out MaxGroupsPerBlock,
					out MaxMembersPerGroup,
					out MaxNonPartnerTotalAllocationSize
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetGlobalStorageAttributes WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetGlobalStorageAttributes CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetGlobalStorageAttributes", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Sets global storage attributes, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_SetGlobalStorageAttributes(UInt32 MaxPartnerStorage, UInt16 MaxNonPartnerTotalAllocationSize)
		{
			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.SetGlobalStorageAttributes
					(
					MaxPartnerStorage, 
					MaxNonPartnerTotalAllocationSize
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_SetGlobalStorageAttributes WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_SetGlobalStorageAttributes CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_SetGlobalStorageAttributes", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Determines what applications are known to AMT, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_AdminGetRegisteredApplications(out UInt32[] ApplicationHandles)
		{
			ApplicationHandles = null;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.AdminGetRegisteredApplications(
					out ApplicationHandles
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminGetRegisteredApplications WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminGetRegisteredApplications CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminGetRegisteredApplications", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Retrieves the attributes of a specific application known to AMT, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_AdminGetApplicationAttributes(UInt32 Handle, out UInt32 AttrType, out Byte[] UUID, out String VendorName, out String ApplicationName, out String EnterpriseName, out UInt32 CurrentAllocationSize, out Boolean ActiveSession, out Boolean Partner)
		{
			UUID = null;
			AttrType = 0;
			VendorName = null;
			ApplicationName = null;
			EnterpriseName = null;
			CurrentAllocationSize = 0;
			ActiveSession = false;
			Partner = false;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.AdminGetApplicationAttributes
					(
					Handle,

					out AttrType, 
					out UUID, 
					out VendorName, 
					out ApplicationName, 
					out EnterpriseName, 
					out CurrentAllocationSize, 
					out ActiveSession, 
					out Partner
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminGetApplicationAttributes WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminGetApplicationAttributes CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminGetApplicationAttributes", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Removes an application from the list of known applications, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_AdminRemoveApplication(UInt32 Handle)
		{
			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.AdminRemoveApplication(Handle);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminRemoveApplication WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminRemoveApplication CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AdminRemoveApplication", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Adds an enterprise to the list of known enterprises, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_AddStorageEaclEntry(String EnterpriseName, out UInt32 Handle)
		{
			Handle = 0;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.AddStorageEaclEntry
					(
					EnterpriseName,
					out Handle
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AddStorageEaclEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AddStorageEaclEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AddStorageEaclEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Enumerates the list of known enterprises, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_EnumerateStorageEaclEntries(out UInt32[] Handles)
		{
			Handles = null;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.EnumerateStorageEaclEntries
					(
					out Handles
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_EnumerateStorageEaclEntries WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_EnumerateStorageEaclEntries CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_EnumerateStorageEaclEntries", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Gets a known enterprises, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_GetStorageEaclEntry(UInt32 Handle, out String EnterpriseName)
		{
			EnterpriseName = null;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.GetStorageEaclEntry
					(
					Handle,
					out EnterpriseName
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetStorageEaclEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetStorageEaclEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetStorageEaclEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}

		/// <summary>
		/// Removes an enterprise from the list of known enterprises, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_RemoveStorageEaclEntry(UInt32 Handle)
		{
			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.RemoveStorageEaclEntry(
					Handle
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_RemoveStorageEaclEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_RemoveStorageEaclEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_RemoveStorageEaclEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}		

		/// <summary>
		/// Adds an fpacl to the list of known authenticated partners, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_AddStorageFpaclEntry(UInt32 AttrType, String ApplicationName, String VendorName, Boolean IsPartner, UInt32 TotalAllocationSize, out UInt32 Handle)
		{
			Handle = 0;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.AddStorageFpaclEntry
					(
					AttrType,
					ApplicationName,
					VendorName,
					IsPartner,
					TotalAllocationSize,

					out Handle
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AddStorageFpaclEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AddStorageFpaclEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_AddStorageFpaclEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}
		
		/// <summary>
		/// Enumerates the complete list of known authenticated pairs, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_EnumerateStorageAllocEntries(out UInt32[] Handles)
		{
			Handles = null;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.EnumerateStorageAllocEntries
					(
					out Handles
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_EnumerateStorageAllocEntries WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_EnumerateStorageAllocEntries CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_EnumerateStorageAllocEntries", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}
		
		/// <summary>
		/// Gets a known authenticated pairs, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_GetStorageAllocEntry(UInt32 Handle, out UInt32 AttrType, out String ApplicationName, out String VendorName, out Boolean IsPartner, out UInt32 TotalAllocationSize)
		{
			AttrType = 0;
			ApplicationName = null;
			VendorName = null;
			IsPartner = false;
			TotalAllocationSize = 0;

			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.GetStorageAllocEntry
					(
					Handle,

					out AttrType, 
					out ApplicationName,
					out VendorName,
					out IsPartner,
					out TotalAllocationSize
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetStorageAllocEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetStorageAllocEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_GetStorageAllocEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}
		
		/// <summary>
		/// Updates an fpacl in the list of known authenticated partners, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_UpdateStorageFpaclEntry(UInt32 Handle, UInt32 NewAllocationSize)
		{
			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.UpdateStorageFpaclEntry
					(
					Handle,
					NewAllocationSize
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_UpdateStorageFpaclEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_UpdateStorageFpaclEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_UpdateStorageFpaclEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}
		
		/// <summary>
		/// Removes an fpacl in the list of known authenticated partners, using direct WSMAN; ignores throw-on-error
		/// </summary>
		private AmtCallStatus WSMAN_RemoveStorageFpaclEntry(UInt32 Handle)
		{
			// There must be a WSMAN object
			if (system == null || system.WsMan == null)
				return AmtCallStatus.NO_WSMAN;

			try
			{
				// Create typed wrapper around IWSManClient instance
				Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService amtStorageService = new Intel.Manageability.Cim.Typed.AMT_ThirdPartyDataStorageAdministrationService(system.WsMan);

				// INVOKE THE METHOD
				return (AmtCallStatus) amtStorageService.RemoveStorageFpaclEntry
					(
					Handle
					);
			}
			catch (Exception e)
			{
				Intel.Manageability.WSManagement.WSManException ex = e as Intel.Manageability.WSManagement.WSManException;
				if (ex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_RemoveStorageFpaclEntry WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", ex.WSManFault.Code.Value, ex.WSManFault.Code.Subcode.Value, ex.WSManFault.Detail.Text, ex.WSManFault.Reason.Text));
				}

				Intel.Manageability.Exceptions.CimException cex = e as Intel.Manageability.Exceptions.CimException;
				if (cex != null)
				{
					// On error, return the error detail
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_RemoveStorageFpaclEntry CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cex.CimFault.Code.Value, cex.CimFault.Code.Subcode.Value, cex.CimFault.Detail.Text, cex.CimFault.Reason.Text));
				}

				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtStorage.WSMAN_RemoveStorageFpaclEntry", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType().ToString());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
				return AmtCallStatus.FAILED_WEB_CALL;
			}
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public AmtStorage(
			AmtSystem system,						// our owning system
			StorageAdministrationService storageAdministrationService,	// communication proxy for Administration commands
			StorageService storageService)			// communication proxy for communication commands
		{
			this.system = system;
			this.storageAdministrationService = storageAdministrationService;
		}

		/// <summary>
		/// Releases resources held by this object
		/// </summary>
		public void Dispose()
		{
			// Each wrapper in the table is disposed, including singleWrapper, which was added to
			// the table when created. The table itself is not emptied.
			if (wrapperTable != null)
			{
				foreach (AmtStorageWrapper wrapper in wrapperTable.Values)
				{
					wrapper.Dispose();
				}
			}

			storageAdministrationService = null;
		}

		/// <summary>
		/// Clears the cached data
		/// 
		/// Causes another web call for each piece of information requested
		/// </summary>
		public void ClearCache()
		{
			// The per-handle caches are kept, so the next listing refetches handles but reuses
			// known entries.
			globalStorageAttributes = null;
			registeredApplications = null;
			enterpriseEntries = null;
			storageAllocations = null;
		}

		/// <summary>
		/// Clears just the global attribute cache
		/// </summary>
		public void ClearAttributesCache()
		{
			globalStorageAttributes = null;
		}

		/// <summary>
		/// Reads all the information the system needs to compose an XML document of the storage information.
		/// </summary>
		public void FetchCache()
		{
			try
			{
				// Read and cache the global attributes
				GetStorageAttributes();

				// Snag the known list of registered applications as this will not change.
				GetRegisteredApplications();

				// Snag the known list of enterprises as this will not change.
				GetEnterpriseEntries();

				// Snag the known storage allocations as this will not change.
				GetStorageAllocations();
			}
			catch (Exception e) 
			{
				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the Storage data.", String.Format("{0}\r\n{1}", e.Message, e.StackTrace));
				System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", e.Message, e.GetType());
				System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", e.StackTrace);
			}
		}

		/// <summary>
		/// GetRegisteredApplications
		/// Returns an array of AmtApplication, or null if there are none
		/// </summary>
		public AmtApplication[] GetRegisteredApplications()
		{
			// Use the cache if possible
			if (registeredApplications != null) 
				return registeredApplications;

			// AMT Spec states that in 3.0 or above, this is unreliable. Instead, perform
			// an explicit connect with the UUID for AFvAgent
			if (system.LimitedFeatures == true) {
				if (singleWrapper == null) {
					// A session is opened under a fixed enterprise, vendor, application and UUID,
					// and its handle is kept in singleWrapper for the life of this object. If the
					// connect fails nothing is cached, and the next call tries again.
					AmtStorageWrapper.AmtStorageStatus status = GetStorageWrapper("Intel", "Intel", "Agent Foundations", new Guid("31313131-3131-3131-3131-313131313131"), out singleWrapper);

					if (status != AmtStorageWrapper.AmtStorageStatus.SUCCESS) {
						singleWrapper = null;
						return null;
					}
				}


				AmtStorageApplication[] apps;
				if (singleWrapper.GetRegisteredApplications(out apps) == AmtStorageWrapper.AmtStorageStatus.SUCCESS) {
					System.Collections.ArrayList appsList = new System.Collections.ArrayList();
					foreach (AmtStorageApplication amtApp in apps) {
						StorageApplicationAttributesType appAttributes = new StorageApplicationAttributesType();
						appAttributes.ApplicationAttr = new StorageSnrpApplicationAttributeType();
						appAttributes.AttrType = 0;
						// Only the application whose handle matches the open session gets the
						// fixed session UUID. Every other application gets a second fixed UUID, so
						// callers can tell the connected one apart by UUID.
						if (singleWrapper.GetHandle() == amtApp.Handle) {
							appAttributes.ApplicationAttr.UUID = new System.Guid("31313131-3131-3131-3131-313131313131").ToByteArray();
						} else {
							appAttributes.ApplicationAttr.UUID = new System.Guid("00000000-0000-0000-3131-313131313131").ToByteArray();
						}
						appAttributes.ApplicationAttr.VendorName = amtApp.Vendor;
						appAttributes.ApplicationAttr.ApplicationName = amtApp.Application;
						appAttributes.ApplicationAttr.EnterpriseName = amtApp.Enterprise;
						// On limited systems each application reports the same preset size of
						// 196608, the figure also used by the preset attributes and allocation
						// below. Change all three together.
						appAttributes.CurrentAllocationSize = 196608;
						appAttributes.ActiveSession = false;
						appAttributes.Partner = true;
						appsList.Add(new AmtApplication(amtApp.Handle, appAttributes));
					}
					registeredApplications = (AmtApplication[])appsList.ToArray(typeof(AmtApplication));
				} else {
					// A failed listing on limited systems is cached as an empty array, so no retry
					// happens until ClearCache runs.
					registeredApplications = new AmtApplication[0];
				}

				return registeredApplications;
			} 
			else 
			{
				// Get list of handles from storage service
				uint							totalCount = 0;
				uint							countReturned = 0;
				uint[]							handles = null;
				AmtCallStatus					status = AmtCallStatus.FAILED_WEB_CALL;
				
				if (system.WsMan != null)
				{
					// WSMAN VIA HANDCRAFTED SOAP
					status = WSMAN_AdminGetRegisteredApplications(out handles);
					if (handles == null)
					{
						countReturned = 0;
					}
					else
					{
						countReturned = (uint)handles.Length;
					}
				}
				else
				{
					// WCF VIA INTERNAL WSMAN
					status = (AmtCallStatus)storageAdministrationService.AdminGetRegisteredApplications(1, out totalCount, out countReturned, out handles);
				}


				// On the WSMAN path the count comes from the handle array length, and on the WCF
				// path from countReturned. The loop below still walks handles.Length, so both must
				// agree.
				if (countReturned == 0)
				{
					registeredApplications = new AmtApplication[0];
					// Zero handles stores an empty array in the cache but returns null, so this
					// call yields null and later calls yield the cached empty array until the
					// cache is cleared. LocateApplication only guards against null, so it handles
					// both.
					return null;
				}


				// Cache the new list of application handles here
				Hashtable			newAmtApplicationCache = new Hashtable();


				// Now allocate the array that we will return
				AmtApplication[] apps = new AmtApplication[handles.Length];

				// Build the Amt.Application list based on the handles returned
				for (int i=0; i < handles.Length; i++)
				{
					// Need to allocate the class...
					AmtApplication app = (AmtApplication) AmtApplicationCache[handles[i]];
					if (app != null)
					{
						// Don't read it from the AMT again, just use what we have...
						apps[i] = app;
						// Hashtable.Add throws on a duplicate key, so a handle repeated in one
						// listing would throw out of this method.
						newAmtApplicationCache.Add(handles[i], app);
					}
					else
					{
						StorageApplicationAttributesType attributes;

						if (system.WsMan != null)
						{
							// WSMAN VIA HANDCRAFTED SOAP
							UInt32		AttrType;
							Byte[]		UUID;
							String		VendorName;
							String		ApplicationName;
							String		EnterpriseName;
							UInt32		CurrentAllocationSize;
							Boolean		ActiveSession;
							Boolean		Partner;

							// If the attributes call fails, the listing is abandoned, nothing is
							// cached and null is returned.
							status = WSMAN_AdminGetApplicationAttributes
								(
								handles[i],
								out AttrType,
								out UUID,
								out VendorName,
								out ApplicationName,
								out EnterpriseName,
								out CurrentAllocationSize,
								out ActiveSession,
								out Partner
								);
							
							// Convert individual values to the correct structure
							attributes = new StorageApplicationAttributesType();
							attributes.ApplicationAttr = new StorageSnrpApplicationAttributeType();
							attributes.AttrType = AttrType;
							attributes.ApplicationAttr.UUID = UUID;
							attributes.ApplicationAttr.VendorName = VendorName;
							attributes.ApplicationAttr.ApplicationName = ApplicationName;
							attributes.ApplicationAttr.EnterpriseName = EnterpriseName;
							attributes.CurrentAllocationSize = CurrentAllocationSize;
							attributes.ActiveSession = ActiveSession;
							attributes.Partner = Partner;
						}
						else
						{
							// WCF VIA INTERNAL WSMAN
							status = (AmtCallStatus)storageAdministrationService.AdminGetApplicationAttributes(handles[i], out attributes);
						}

						if (status != AmtCallStatus.SUCCESS)
							return null;

						apps[i] = new AmtApplication(handles[i], attributes);

						// Save this in the cache
						newAmtApplicationCache.Add(handles[i], apps[i]);
					}
				}

				// Update the data structure with this array of applications
				AmtApplicationCache			  = newAmtApplicationCache;
				registeredApplications = apps;

				return registeredApplications;
			}
		}

		/// <summary>
		/// Removes a registered application from AMT
		/// </summary>
		public AmtCallStatus RemoveApplication(AmtApplication application)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return AmtCallStatus.NOT_PERMITTED;

			// Removing an application changes the application list and the allocated totals, so
			// both caches are dropped before the call, whatever its outcome.
			registeredApplications = null;
			globalStorageAttributes = null;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				return WSMAN_AdminRemoveApplication(application.Handle);
			}
			else
			{
				return (AmtCallStatus)storageAdministrationService.AdminRemoveApplication(application.Handle);
			}
		}

		/// <summary>
		/// Finds a registered application by its enterprise, vendor and application name
		/// </summary>
		public AmtApplication LocateApplication(string enterprise, string vendor, string application)
		{
			// Work out the list of applications
			AmtApplication[] apps = GetRegisteredApplications();

			// If no applications Return null
			if (apps == null)
				return null;

			// Find it
			foreach(AmtApplication app in apps)
			{
				// A null name on any cached application would throw here. Comparison is
				// ordinal-culture CompareTo, exact and case-sensitive as the current culture
				// rules.
				if (app.EnterpriseName.CompareTo(enterprise) == 0 &&
					app.VendorName.CompareTo(vendor) == 0 &&
					app.ApplicationName.CompareTo(application) == 0)
					return app;
			}
			return null;
		}

		/// <summary>
		/// SetStorageAttributes
		/// Sets global storage attributes, including:
		///  - MaxPartnerStorage
		///  - MaxNonPartnerTotalAllocationSize
		/// All other attributes should be set to 0
		/// </summary>
		public AmtCallStatus SetStorageAttributes(UInt32 MaxPartnerStorage, UInt16 MaxNonPartnerTotalAllocationSize)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return AmtCallStatus.NOT_PERMITTED;

			// Clear the cache of info
			globalStorageAttributes = null;

			// Call the proxy
			if ( system.WsMan != null )
			{
				// WSMAN VIA HANDCRAFTED SOAP
				return WSMAN_SetGlobalStorageAttributes(MaxPartnerStorage, MaxNonPartnerTotalAllocationSize);
			}
			else
			{
				// The WCF call takes an explicit flag per value. A zero value is sent with its
				// flag false, so zero means leave unset rather than set to zero.
				return (AmtCallStatus)storageAdministrationService.SetGlobalStorageAttributes(
					(uint) MaxPartnerStorage, 
					MaxPartnerStorage != 0,
					MaxNonPartnerTotalAllocationSize,
					MaxNonPartnerTotalAllocationSize != 0);
			}
		}

		/// <summary>
		/// GetStorageAttributes
		/// Returns the Storage Attributes, or null on failure
		/// </summary>
		public GlobalStorageAttributesType GetStorageAttributes()
		{
			// Use the cached value if possible
			if (globalStorageAttributes != null)
				return globalStorageAttributes;

			// Fetch the structure and return it
			GlobalStorageAttributesType attrs;

			// AMT Spec states that in 3.0 or above, this is unreliable. Simply return some made-up attributes.
			if (system.LimitedFeatures)
			{
				// Preset figures for limited systems. Total, partner maximum and partner-allocated
				// are all 196608, so the partner area shows as fully used, with room for one entry
				// of each list type.
				attrs = new GlobalStorageAttributesType();
				attrs.TotalStorage = 196608;
				attrs.TotalAllocatedStorage = 0;
				attrs.MaxPartnerStorage = 196608;
				attrs.TotalPartnerAllocatedStorage = 196608;
				attrs.MaxNonPartnerStorage = 0;
				attrs.MaxFpaclEntries = 1;
				attrs.MaxAslEntries = 1;
				attrs.MaxEaclEntries = 1;
				attrs.MaxGroupsPerBlock = 2;
				attrs.MaxMembersPerGroup = 2;
				attrs.MaxNonPartnerTotalAllocationSize = 0;

				// Set it in the global variables
				globalStorageAttributes = attrs;

				// Return this now
				return globalStorageAttributes;
			} 
			else 
			{
				// Retrieve the attributes from the system
				AmtCallStatus status;

				if (system.WsMan != null)
				{
					// WSMAN VIA HANDCRAFTED SOAP
					UInt32 TotalStorage = 0;
					UInt32 TotalAllocatedStorage = 0;
					UInt32 MaxPartnerStorage = 0;
					UInt32 TotalPartnerAllocatedStorage = 0;
					UInt32 MaxNonPartnerStorage = 0;
					UInt16 MaxFpaclEntries = 0;
					UInt16 MaxAslEntries = 0;
					UInt16 MaxEaclEntries = 0;
					UInt16 MaxGroupsPerBlock = 0;
					UInt16 MaxMembersPerGroup = 0;
					UInt32 MaxNonPartnerTotalAllocationSize = 0;
					
					// On failure nothing is cached and null is returned.
					status = WSMAN_GetGlobalStorageAttributes
						(
						out TotalStorage,
						out TotalAllocatedStorage,
						out MaxPartnerStorage,
						out TotalPartnerAllocatedStorage,
						out MaxNonPartnerStorage,
						out MaxFpaclEntries,
						out MaxAslEntries,
						out MaxEaclEntries,
						out MaxGroupsPerBlock,
						out MaxMembersPerGroup,
						out MaxNonPartnerTotalAllocationSize									
						);

					attrs = new GlobalStorageAttributesType();
					attrs.TotalStorage = TotalStorage; 
					attrs.TotalAllocatedStorage = TotalAllocatedStorage; 
					attrs.MaxPartnerStorage = MaxPartnerStorage; 
					attrs.TotalPartnerAllocatedStorage = TotalPartnerAllocatedStorage; 
					attrs.MaxNonPartnerStorage = MaxNonPartnerStorage; 
					attrs.MaxFpaclEntries = MaxFpaclEntries; 
					attrs.MaxAslEntries = MaxAslEntries; 
					attrs.MaxEaclEntries = MaxEaclEntries; 
					attrs.MaxGroupsPerBlock = MaxGroupsPerBlock; 
					attrs.MaxMembersPerGroup = MaxMembersPerGroup; 
					attrs.MaxNonPartnerTotalAllocationSize = MaxNonPartnerTotalAllocationSize; 
				}
				else
				{
					// WCF VIA INTERNAL WSMAN
					status = (AmtCallStatus)storageAdministrationService.GetGlobalStorageAttributes(out attrs);
				}

				if (status != AmtCallStatus.SUCCESS)
					return null;


				// Set it in the global variables
				globalStorageAttributes = attrs;

				// Return this now
				return globalStorageAttributes;
			}
		}

		/// <summary>
		/// AddEnterpriseEntry
		/// Adds an entry to the Enterprise ACL.
		/// </summary>
		/// <param name="EnterpriseName">Name of enterprise</param>
		/// <returns>AmtEnterprise or null on failure</returns>
		public AmtEnterprise AddEnterpriseEntry(string EnterpriseName)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return null;


			// Clear the cache of info
			enterpriseEntries = null;

			// Prep the parameters
			StorageEaclEntryType eacl = new StorageEaclEntryType();
			eacl.EnterpriseName = EnterpriseName;

			// Get the new enterprise handle
			UInt32 newHandle;
			AmtCallStatus status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_AddStorageEaclEntry(EnterpriseName, out newHandle);
			}
			else
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.AddStorageEaclEntry(eacl, out newHandle);
			}

			if (status != AmtCallStatus.SUCCESS)
				return null;

			// Prepare the return structure
			AmtEnterprise newEnterprise = new AmtEnterprise();
			newEnterprise.Handle = newHandle;
			newEnterprise.Name = EnterpriseName;

			// Return the new enterprise record
			return newEnterprise;
		}

		/// <summary>
		/// RemoveEnterpriseEntry
		/// Removes an entry from the Enterprise ACL.
		/// </summary>
		/// <param name="enterprise">the AmtEnterprise to remove</param>
		/// <returns>a status</returns>
		public AmtCallStatus RemoveEnterpriseEntry(AmtEnterprise enterprise)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return AmtCallStatus.NOT_PERMITTED;

			// Clear the cache of info
			enterpriseEntries = null;

			AmtCallStatus status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_RemoveStorageEaclEntry(enterprise.Handle);
			}
			else
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.RemoveStorageEaclEntry(enterprise.Handle);
			}

			return status;
		}

		/// <summary>
		/// GetEnterpriseEntries
		/// Retrieves the array of AmtEnterprise or null on failure.
		/// </summary>
		public AmtEnterprise[] GetEnterpriseEntries()
		{
			// Use cached version if possible
			if (enterpriseEntries != null)
				return enterpriseEntries;

			// AMT Spec does not guarantee reliability for this until AMT 3.0. Return unknown - or Intel - values.
			if (system.LimitedFeatures)
			{
				// Add in the Intel enterprise
				AmtEnterprise ent = new AmtEnterprise();
				ent.Name = "Intel";
				// The preset enterprise carries handle 0. Removal is refused on limited systems,
				// so this handle is never sent to the device from here.
				ent.Handle = 0;

				enterpriseEntries = new AmtEnterprise[1];
				enterpriseEntries[0] = ent;
				return enterpriseEntries;
			}

			// Get list of handles
			UInt16				totalCount = 0;
			UInt16				countReturned = 0;
			uint[]				handles = null;
			AmtCallStatus		status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_EnumerateStorageEaclEntries(out handles);
				if (handles == null)
				{
					countReturned = 0;
				}
				else
				{
					// The cast to UInt16 truncates above 65535 handles, and the array below is
					// sized from the truncated count. The loop then walks all handles, so such a
					// count would overrun the array.
					countReturned = (UInt16)handles.Length;
				}
			} 
			else 
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.EnumerateStorageEaclEntries(1, out totalCount, out countReturned, out handles);
			}

			if (countReturned == 0)
			{
				enterpriseEntries = new AmtEnterprise[0];
				return enterpriseEntries;
			}

			// The array length and the loop both depend on countReturned matching handles.Length.
			AmtEnterprise[]		ents = new AmtEnterprise[countReturned];
			Hashtable			newEnterpriseCache = new Hashtable(); 
            

			int j = 0;
			foreach(uint handle in handles)
			{
				// A handle seen in an earlier listing reuses its cached name with no device call.
				AmtEnterprise	ent = (AmtEnterprise) enterpriseCache[handle];
				
				if (ent != null)
				{
					ents[j] = ent;
					// Add throws if the same handle appears twice in one listing.
					newEnterpriseCache.Add(handle, ent);
				}
				else
				{
					StorageEaclEntryType eacl;

					if (system.WsMan != null)
					{
						// WSMAN VIA HANDCRAFTED SOAP
						String EnterpriseName;
						// A failure abandons the listing, caches nothing and returns null.
						status = WSMAN_GetStorageEaclEntry(handle, out EnterpriseName);

						eacl = new StorageEaclEntryType();
						eacl.EnterpriseName = EnterpriseName;
					}
					else
					{
						// WCF VIA INTERNAL WSMAN
						status = (AmtCallStatus)storageAdministrationService.GetStorageEaclEntry(handle, out eacl);
					}

					if (status != AmtCallStatus.SUCCESS)
						return null;

					ents[j] = new AmtEnterprise();
					ents[j].Name = eacl.EnterpriseName;
					ents[j].Handle = handle;

					newEnterpriseCache.Add(handle, ents[j]);
				}

				j++;
			}

			// Save this in the cache
			enterpriseCache = newEnterpriseCache;
			enterpriseEntries = ents;

			return enterpriseEntries;
		}

		/// <summary>
		/// GetStorageAllocations
		/// Retrieves the array of storage allocations or null on failure
		/// </summary>
		/// <returns>The array of storage allocations or null on failure</returns>
		public AmtStorageAlloc[] GetStorageAllocations()
		{
			// Use cached allocations if possible
			if (storageAllocations != null)
				return storageAllocations;

			// AMT Spec does not guarantee reliability for this until AMT 3.0. Fake entries for the LimitedFeatures flag.
			if (system.LimitedFeatures) 
			{
				// A preset single allocation for limited systems, matching the fixed application
				// and the 196608 size used above.
				storageAllocations = new AmtStorageAlloc[1];
				storageAllocations[0] = new AmtStorageAlloc();
				storageAllocations[0].Attribute = 0;
				storageAllocations[0].SnrpEntryApplicationName = "Agent Foundations";
				storageAllocations[0].SnrpEntryVendorName = "Intel";
				storageAllocations[0].TotalAllocationSize = 196608;
				storageAllocations[0].IsPartner = true;

				return storageAllocations;
			}

			// Get number of allocated storage areas
			UInt16					totalCount = 0;
			UInt16					countReturned = 0;
			uint[]					handles;
			AmtCallStatus			status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_EnumerateStorageAllocEntries(out handles);
				if (handles == null)
				{
					countReturned = 0;
				}
				else
				{
					// The same UInt16 truncation and array-size dependence apply here as in
					// GetEnterpriseEntries.
					countReturned = (UInt16)handles.Length;
				}
			}
			else
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.EnumerateStorageAllocEntries(1, out totalCount, out countReturned, out handles);
			}


			if (countReturned == 0)
			{
				storageAllocations = new AmtStorageAlloc[0];
				return storageAllocations;
			}

			// Get the info about this storage area
			AmtStorageAlloc[]	ents = new AmtStorageAlloc[countReturned];
			Hashtable			newStorageAllocationsCache = new Hashtable(); 

			int j = 0;
			foreach(uint handle in handles)
			{
				AmtStorageAlloc	ent = (AmtStorageAlloc) storageAllocationsCache[handle];
				
				if (ent != null)
				{
					ents[j] = ent;
					// The indexer is used instead of Add, so a duplicate handle overwrites rather
					// than throws.
					newStorageAllocationsCache[handle] = ent;
				}
				else
				{
					StorageAllocEntryType entry;

					if (system.WsMan != null)
					{
						// WSMAN VIA HANDCRAFTED SOAP
						UInt32		AttrType;
						String		ApplicationName;
						String		VendorName;
						Boolean		IsPartner;
						UInt32		TotalAllocationSize;

						// A failure abandons the listing, caches nothing and returns null.
						status = WSMAN_GetStorageAllocEntry(handle, out AttrType, out ApplicationName, out VendorName, out IsPartner, out TotalAllocationSize);

						// Convert individual values to the correct structure
						entry = new StorageAllocEntryType();
						entry.StorageAllocSnrpEntry = new StorageAllocSnrpEntryType();
						entry.AttrType = AttrType;
						entry.StorageAllocSnrpEntry.ApplicationName = ApplicationName;
						entry.StorageAllocSnrpEntry.VendorName = VendorName;
						entry.IsPartner = IsPartner;
						entry.TotalAllocationSize = TotalAllocationSize;
					}
					else
					{
						// WCF VIA INTERNAL WSMAN
						status = (AmtCallStatus)storageAdministrationService.GetStorageAllocEntry(handle, out entry);
					}

					if (status != AmtCallStatus.SUCCESS)
						return null;

					ents[j] = new AmtStorageAlloc(handle, entry);

					newStorageAllocationsCache[handle] = ents[j];
				}

				j++;
			}

			// Save this in the cache
			storageAllocationsCache = newStorageAllocationsCache;
			storageAllocations = ents;

			return storageAllocations;
		}

		/// <summary>
		/// AddStorageFpaclEntry
		/// Adds a database entry to the list of known globally-accessable data blocks
		/// </summary>
		/// <param name="VendorName">The name of the vendor</param>
		/// <param name="AppName">The name of the application</param>
		/// <param name="AllocSize">The maximum storage requested for this entry</param>
		/// <returns>The newly created storage area, or null if the entry could not be created.</returns>
		public AmtStorageAlloc AddStorageFpaclEntry(string VendorName, string AppName, uint AllocSize)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return null;

			// Clear the cache of info
			storageAllocations = null;

			// Set the parameters
			AmtStorageAlloc sa = new AmtStorageAlloc();
			sa.IsPartner = true;
			sa.SnrpEntryVendorName = VendorName;
			sa.SnrpEntryApplicationName = AppName;
			sa.TotalAllocationSize = AllocSize;
			// The attribute 1 marks the allocation as global and is passed to the device as
			// AttrType.
			sa.Attribute = 1; // Global

			// Get back the new database entry
			UInt32 newHandle;
			AmtCallStatus status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_AddStorageFpaclEntry(sa.Attribute, sa.SnrpEntryApplicationName, sa.SnrpEntryVendorName, sa.IsPartner, sa.TotalAllocationSize, out newHandle);
			}
			else
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.AddStorageFpaclEntry(sa.storageEntryType, out newHandle);
			}

			// A failed add returns null.
			if (status != AmtCallStatus.SUCCESS)
				return null;

			sa.Handle = newHandle;

			return sa;
		}

		/// <summary>
		/// UpdateStorageFpaclEntry
		/// Updates the length of an existing database entry.
		/// </summary>
		/// <param name="entry">The entry that needs to be modified.</param>
		/// <param name="newSize">The new length for the database.</param>
		/// <returns>The modified database entry, or null if the entry could not be updated.</returns>
		public AmtStorageAlloc UpdateStorageFpaclEntry(AmtStorageAlloc entry, uint newSize)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return null;

			// Clear the cache of info
			storageAllocations = null;

			// Change the size
			AmtCallStatus status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_UpdateStorageFpaclEntry(entry.Handle, newSize);
			}
			else
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.UpdateStorageFpaclEntry(entry.Handle, newSize);
			}

			if (status != AmtCallStatus.SUCCESS)
				return null;

			// On success the local size is updated, and the per-handle cache is rewritten
			// with it. The next listing then reuses this entry without asking the device.
			entry.TotalAllocationSize = newSize;

			// Update the cache to reflect this
			storageAllocationsCache[entry.Handle] = entry;

			return entry;
		}

		/// <summary>
		/// RemoveStorageFpaclEntry
		/// Removes a database from the list of known entries.
		/// </summary>
		/// <param name="entry">The database entry to remove.</param>
		/// <returns>A status</returns>
		public AmtCallStatus RemoveStorageFpaclEntry(AmtStorageAlloc entry)
		{
			// Return not permitted
			if (system.LimitedFeatures)
				return AmtCallStatus.NOT_PERMITTED;

			// Clear the cache of info
			storageAllocations = null;

			
			AmtCallStatus status;

			if (system.WsMan != null)
			{
				// WSMAN VIA HANDCRAFTED SOAP
				status = WSMAN_RemoveStorageFpaclEntry(entry.Handle);
			}
			else
			{
				// WCF VIA INTERNAL WSMAN
				status = (AmtCallStatus)storageAdministrationService.RemoveStorageFpaclEntry(entry.Handle);
			}

			return status;
		}


		// Reference to the Wrapper
		Hashtable wrapperTable = new Hashtable();
        private AmtStorageWrapper singleWrapper = null;

		// Cache of already retrieved applications
		private Hashtable		 AmtApplicationCache = new Hashtable();

		// Cached list of registered applications
		private AmtApplication[]		 registeredApplications = null;

		// Cached attributes
		private GlobalStorageAttributesType globalStorageAttributes = null;

		// Cache of already retrieved enterprises
		private Hashtable			    enterpriseCache = new Hashtable();

		// Cached list of enterprises
		private AmtEnterprise[]			enterpriseEntries = null;

		// Cache of storage allocations
		private Hashtable		 storageAllocationsCache = new Hashtable();

		// Cache of storage allocations
		private AmtStorageAlloc[] storageAllocations = null;

		private AmtStorageWrapper GetStorageWrapper(AmtApplication app)
		{
			AmtStorageWrapper wrapper;

			// Wrappers opened here are keyed by application handle, and those from the other
			// overload by session handle. Both share one table, so the two key kinds could
			// collide.
			wrapper = (AmtStorageWrapper)wrapperTable[app.Handle];
			if (wrapper != null)
				return wrapper;

			string storageServiceURL = storageAdministrationService.Url.Replace("/StorageAdministrationService", "/StorageService");

			// Only limited systems connect with the application's UUID. Otherwise the connection
			// uses Guid.Empty.
			if (system.LimitedFeatures) 
			{
				// Open normally
				wrapper = new AmtStorageWrapper(system, app.EnterpriseName, app.VendorName, app.ApplicationName, app.UUID);
			} 
			else 
			{
				// Attempt to open anonymously
				wrapper = new AmtStorageWrapper(system, app.EnterpriseName, app.VendorName, app.ApplicationName, Guid.Empty);
			}

			// Attempt to connect
			AmtStorageWrapper.AmtStorageStatus status = wrapper.Connect();
			// A failed connect is not cached, so every later call retries the connection.
			if(status != AmtStorageWrapper.AmtStorageStatus.SUCCESS)
			{
				 AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Event, "Failed to connect to 3PDS: " + status.ToString());
				return null;
			}

			// Cache this wrapper
			wrapperTable.Add(app.Handle, wrapper);

			// Return the wrapper
			return wrapper; 
		}

		private AmtStorageWrapper.AmtStorageStatus GetStorageWrapper(string enterprise, string vendor, string application, Guid UUID, out AmtStorageWrapper wrapper)
		{
			// Any existing wrapper matching all four identity values is reused, including
			// singleWrapper once it is stored. The comparisons are exact and case-sensitive.
			foreach (AmtStorageWrapper e in wrapperTable.Values) {
				if (e.ApplicationGuid.Equals(UUID) && e.AppName.Equals(application) && e.VendorName.Equals(vendor) && e.EnterpriseName.Equals(enterprise)) {
					wrapper = e;
					return AmtStorageWrapper.AmtStorageStatus.SUCCESS;
				}
			}

			string storageServiceURL = storageAdministrationService.Url.Replace("/StorageAdministrationService", "/StorageService");

			wrapper = new AmtStorageWrapper(system, enterprise, vendor, application, UUID);

			// Attempt to connect
			AmtStorageWrapper.AmtStorageStatus status = wrapper.Connect();
			if(status != AmtStorageWrapper.AmtStorageStatus.SUCCESS)
			{
				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Event, "Failed to connect to 3PDS: " + status.ToString());
				return status;
			}

			// Cache this wrapper
			wrapperTable.Add(wrapper.SessionHandle, wrapper);

			// Return the wrapper
			return status; 
		}

		public AmtStorageBlock[] GetStorageBlocks(AmtApplication app)
		{
			AmtStorageWrapper wrapper;

			// Once the session in singleWrapper exists, it serves block lists for every
			// application, and the per-application wrapper is never opened.
			if (singleWrapper != null)
				wrapper = singleWrapper;
			else
				wrapper = GetStorageWrapper(app);

			if (wrapper == null)
				return null;

			return wrapper.GetBlockList(app.Handle);
		}

		public AmtStorageWrapper.AmtStorageStatus AllocateBlock(AmtApplication app, string name, uint size, out AmtStorageBlock block)
		{
			block = null;
			AmtStorageWrapper wrapper = GetStorageWrapper(app);

			if (wrapper == null)
				return AmtStorageWrapper.AmtStorageStatus.INTERNAL_ERROR;

			// Clear the cache of info
			registeredApplications = null;
			globalStorageAttributes = null;

			return wrapper.AllocateBlock(name, size, out block);
		}

		public AmtStorageWrapper.AmtStorageStatus AllocateBlock(string enterprise, string vendor, string application, Guid UUID, string name, uint size, out AmtStorageBlock block)
		{
			AmtApplication app = LocateApplication(enterprise, vendor, application);
			block = null;
			// A known application goes through the per-application wrapper, and the UUID passed in
			// is then unused.
			if (app != null)
				return AllocateBlock(app, name, size, out block);

			AmtStorageWrapper wrapper;
			// For an unknown application a session is opened with the given identity. The device
			// registers the application on first allocation, which is why the caches are cleared
			// next.
			AmtStorageWrapper.AmtStorageStatus status = GetStorageWrapper(enterprise, vendor, application, UUID, out wrapper);

			if (status != AmtStorageWrapper.AmtStorageStatus.SUCCESS)
				return status;

			// Clear the cache of info
			registeredApplications = null;
			globalStorageAttributes = null;

			status =  wrapper.AllocateBlock(name, size, out block);

			return status;
		}
	}
}
