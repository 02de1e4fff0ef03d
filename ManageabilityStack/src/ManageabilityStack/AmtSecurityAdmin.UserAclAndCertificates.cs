using System;
using System.Collections;
using System.Diagnostics;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Security.Cryptography;
#if ! TRUSTPOLICY
using System.Security.Policy;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
#endif

namespace ManageabilityStack
{
	/// <summary>
	/// The main class to do Security and Access control interaction with AMT
	/// </summary>
	public partial class AmtSecurityAdmin
	{
		public enum AmtUserAclRealm {
			InvalidRealm = 0,
			Realm1 = 1,
			RedirectionRealm = 2,
			PTAdministrationRealm = 3,
			HardwareAssetRealm = 4,
			RemoteControlRealm = 5,
			StorageRealm = 6,
			EventManagerRealm = 7,
			StorageAdminRealm = 8,
			AgentPresenceLocalRealm = 9,
			AgentPresenceRemoteRealm = 10,
			CircuitBreakerRealm = 11,
			NetworkTimeRealm = 12,
			GeneralInfoRealm = 13,
			FirmwareUpdateRealm = 14,
			Realm15 = 15,
			LocalUN = 16,
			EndpointAccessControlRealm = 17,
			EndpointAccessControlAdminRealm = 18,
			Realm19 = 19,
			Realm20 = 20,
			Realm21 = 21,
			Realm22 = 22,
			Realm23 = 23,
		}

		public enum AmtUserAclType {
			Unknown = 0,
			Digest = 1,
			Kerberos = 2,
		}

		[Serializable]
		public class AmtUserAcl
		{
			public AccessPermissionType AccessPermission;
			public AmtUserAclType Type;
			public byte[] KerberosSid;
			public String Username;
			public String Password;
			public byte[] PasswordDigest;
			public AmtUserAclRealm[] Realms;
			public uint Handle;
			public bool HandleSet = false;
			public AmtUserAcl(String username, String password, AccessPermissionType accessPermission, AmtUserAclRealm[] realms)
			{
				Type = AmtUserAclType.Digest;
				Username = username;
				Password = password;
				AccessPermission = accessPermission;
				Realms = realms;
			}
			public AmtUserAcl(byte[] SID, AccessPermissionType accessPermission, AmtUserAclRealm[] realms)
			{
				Type = AmtUserAclType.Kerberos;
				KerberosSid = SID;
				AccessPermission = accessPermission;
				Realms = realms;
			}
			public AmtUserAcl(uint handle, UserAclEntryExType entry)
			{
				Handle = handle;
				HandleSet = true;
				AccessPermission = entry.AccessPermission;
				ArrayList realmArray = new ArrayList();
				foreach (uint realm in entry.Realms) realmArray.Add((AmtUserAclRealm)realm);
				Realms = (AmtUserAclRealm[])realmArray.ToArray(typeof(AmtUserAclRealm));
				Type = AmtUserAclType.Unknown;
				if (entry.Item.GetType() == typeof(UserEntryDigestType)) {
					Type = AmtUserAclType.Digest;
					UserEntryDigestType digestCredentials = (UserEntryDigestType)entry.Item;
					Username = digestCredentials.Username;
					PasswordDigest = digestCredentials.DigestPassword;
				} else if (entry.Item.GetType() == typeof(UserEntryKerberosType)) {
					Type = AmtUserAclType.Kerberos;
					UserEntryKerberosType kerberosCredentials = (UserEntryKerberosType)entry.Item;
					KerberosSid = kerberosCredentials.Sid;
				}
			}
			public AmtUserAcl(uint handle, String username, byte[] passwordDigest, uint accessPermission, uint[] realms)
			{
				Handle = handle;
				HandleSet = true;
				AccessPermission = (AccessPermissionType)accessPermission;
				ArrayList realmArray = new ArrayList();
				if (realms != null) foreach (uint realm in realms) realmArray.Add((AmtUserAclRealm)realm);
				Realms = (AmtUserAclRealm[])realmArray.ToArray(typeof(AmtUserAclRealm));
				Type = AmtUserAclType.Digest;
				Username = username;
				PasswordDigest = passwordDigest;
			}
			public AmtUserAcl(uint handle, byte[] kerberosSid, uint accessPermission, uint[] realms)
			{
				Handle = handle;
				HandleSet = true;
				AccessPermission = (AccessPermissionType)accessPermission;
				ArrayList realmArray = new ArrayList();
				if (realms != null) foreach (uint realm in realms) realmArray.Add((AmtUserAclRealm)realm);
				Realms = (AmtUserAclRealm[])realmArray.ToArray(typeof(AmtUserAclRealm));
				Type = AmtUserAclType.Kerberos;
				KerberosSid = kerberosSid;
			}
			public UserAclEntryExType GetUserAclEntryEx(AmtSecurityAdmin secAdmin)
			{
				UserAclEntryExType entry = new UserAclEntryExType();
				entry.AccessPermission = AccessPermission;
				ArrayList realmArray = new ArrayList();
				foreach (AmtUserAclRealm realm in Realms) realmArray.Add((uint)realm);
				entry.Realms = (uint[])realmArray.ToArray(typeof(uint));
				entry.Item = null;
				if (Type == AmtUserAclType.Digest) {
					UserEntryDigestType digestCredentials = new UserEntryDigestType();
					digestCredentials.Username = Username;
					if (PasswordDigest == null) PasswordDigest = secAdmin.ComputerPasswordDigest(Username, Password);
					digestCredentials.DigestPassword = PasswordDigest;
					entry.Item = digestCredentials;
				} else if (Type == AmtUserAclType.Kerberos) {
					UserEntryKerberosType kerberosCredentials = new UserEntryKerberosType();
					kerberosCredentials.Sid = KerberosSid;
					entry.Item = kerberosCredentials;
				}
				if (entry.Realms == null) entry.Realms = new uint[0];
				return entry;
			}
		}
		public class CertHashEntry
		{
			public uint Handle;
			public CertHashEntryType Entry;
			public CertHashEntry(uint handle, CertHashEntryType entry)
			{
				Handle = handle;
				Entry = entry;
			}
		}


		/*
		 * Stored AMT certificates and keys
		 */
		public class AmtStoredCert
		{
			public uint Handle;
			public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate;
			public Intel.Manageability.Cim.CimReference Endpoint;
			public AmtStoredCert(uint handle, X509Certificate2 certificate)
			{
				Handle = handle;
				Certificate = certificate;
			}
			public override string ToString()
			{
				return CertificateOperations.GetCertificateLongString(Certificate);
			}
		}


		public enum ProvisioningMode {
			Unknown = -1,
			Current = 0,
			Enterprise = 1,
			SmallBusiness = 2
		}

		// Add a trusted AMT root certificate
		public AmtCallStatus CertStoreAddTrustedRootCertificate(X509Certificate2 cert)
		{
			if (system.WsMan != null)
			{
				try
				{
					Intel.Manageability.Cim.Typed.AMT_PublicKeyManagementService s = new Intel.Manageability.Cim.Typed.AMT_PublicKeyManagementService(system.WsMan);
					Intel.Manageability.Cim.CimReference createdCertificate = null;
					AmtCallStatus status = (AmtCallStatus)s.AddTrustedRootCertificate(cert.GetRawCertData(), ref createdCertificate);
					if (status == AmtCallStatus.SUCCESS) CertStoreGetTrustedCertificatesCache = null;
					return status;
				}
				catch (Exception ex)
				{
					Intel.Manageability.WSManagement.WSManException wsException = ex as Intel.Manageability.WSManagement.WSManException;
					if (wsException != null) AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreAddTrustedRootCertificate WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsException.WSManFault.Code.Value, wsException.WSManFault.Code.Subcode.Value, wsException.WSManFault.Detail.Text, wsException.WSManFault.Reason.Text));
					Intel.Manageability.Exceptions.CimException cimException = ex as Intel.Manageability.Exceptions.CimException;
					if (cimException != null) AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreAddTrustedRootCertificate CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimException.CimFault.Code.Value, cimException.CimFault.Code.Subcode.Value, cimException.CimFault.Detail.Text, cimException.CimFault.Reason.Text));
					AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtSecurityAdmin.CertStoreAddTrustedRootCertificate", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
					Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
					Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
					return AmtCallStatus.FAILED_WEB_CALL;
				}
			}
			// Build parameter
			CertificateType addTrustedRootCertificateParams = new CertificateType();
			addTrustedRootCertificateParams.X509cert = cert.GetRawCertData();
			uint returnedCertHandle;
			AmtCallStatus status2 = (AmtCallStatus)service.AddTrustedRootCertificate(addTrustedRootCertificateParams, out returnedCertHandle);
			if (status2 == AmtCallStatus.SUCCESS) CertStoreGetTrustedCertificatesCache = null;
			return status2;
		}

		/*
		 * Get/Set the AMT CRL
		 */
		public AmtCallStatus GetCRL(out CrlType[] crl)
		{
			crl = null;
			if (system.AmtRev < 2) return AmtCallStatus.NOT_PERMITTED; // Not supported in versions prior to AMT2
			if (system.WsMan != null) { crl = new CrlType[0]; return AmtCallStatus.SUCCESS; }
			AmtCallStatus status = (AmtCallStatus)service.GetCRL(out crl);
			if (status == AmtCallStatus.SUCCESS) GetCrlCache = crl;
			return status;
		}
		public AmtCallStatus SetCRL(CrlType[] crl)
		{
			if (system.AmtRev < 2) return AmtCallStatus.NOT_PERMITTED; // Not supported in versions prior to AMT2
			AmtCallStatus status = (AmtCallStatus)service.SetCRL(crl);
			if (status == AmtCallStatus.SUCCESS) GetCrlCache = null;
			return status;
		}

		private static uint GetHandleFromString(String str)
		{
			int i = str.IndexOf(':');
			while (i >= 0) { str = str.Substring(i + 1); i = str.IndexOf(':'); }
			i = str.IndexOf(' ');
			while (i >= 0) { str = str.Substring(i + 1); i = str.IndexOf(' '); }
			return uint.Parse(str);
		}

		public AmtCallStatus GetAuditors(out AmtUserAcl[] accounts)
		{
			accounts = null;
			ArrayList au = new ArrayList();
			AmtUserAcl[] acls;
			AmtCallStatus status = this.GetUserAclEntries(out acls);
			if (status != AmtCallStatus.SUCCESS) { accounts = null; return status; }
			if (acls != null) {
				foreach (AmtUserAcl acl in acls) {
					foreach (AmtUserAclRealm realm in acl.Realms) {
						if (realm == AmtUserAclRealm.Realm20) { //auditor...
							au.Add(acl);
							break;
						}
					}
				}
				accounts = (AmtUserAcl[])au.ToArray(typeof(AmtUserAcl));
			}
			return AmtCallStatus.SUCCESS;
		}

		[Serializable]
		public class EnabledInterfaces
		{
			public bool WebUI = false;
			public bool SerialOverLAN = false;
			public bool IdeRedirection = false;
		}



		/*
		 * ABA configuration
		 */

		public class AmtPowerPackage
		{
			public Guid id;
			public String name;
			public uint handle;
			public Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme wsman;
			public AmtPowerPackage(Guid id, String name)
			{
				this.id = id;
				this.name = name;
			}
		}
		private class AmtPowerPackageComparerClass : IComparer {
			int IComparer.Compare( Object x, Object y )  {
				Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme xx = (Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme)x, yy = (Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme)y;
				return xx.InstanceID.CompareTo(yy.InstanceID);
			}
		}



	}
}
