/*
 * Wraps an endpoint access control admin service and caches two reads: the EAC enabled flag and
 * the posture signer. A cached value is kept only after a successful call and is served until
 * ClearCache runs or a successful EnableEAC or SetPostureSigner drops it. FetchCache fills both
 * caches, logging any exception instead of throwing.
 */
using System;
using System.Diagnostics;

namespace ManageabilityStack
{
	/// <summary>
	/// The main class to do Network Access Control interaction with AMT
	/// </summary>
	public class AmtNetworkAccessControlAdmin
	{
		private AmtSystem system;
		private EndpointAccessControlAdminService EACA;
		public AmtNetworkAccessControlAdmin(AmtSystem system, EndpointAccessControlAdminService eaca)
		{
			this.system = system;
			EACA = eaca;
		}
		public void Dispose()
		{
			if (EACA != null) EACA.Dispose();
			// Nulling EACA keeps a second Dispose call from disposing the service again.
			EACA = null;
		}

		/// <summary>
		/// Both the EAC status and the cached posture signer are reset here, so the next
		/// fetch queries the device again.
		/// </summary>
		public void ClearCache() {
			GetEACStatusCached = false;
			GetPostureCache = null;
		}
		public void FetchCache() {
			try {
				bool enabled;
				// The out values are discarded here; both calls exist only to fill their caches.
				GetEACStatus(out enabled);
				uint signCertificateHandle;
				bool signCertificateHandleSpecified;
				GetPosture(out signCertificateHandle, out signCertificateHandleSpecified);
			} catch (Exception ex) {
				AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the NAC Administration data.", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
				Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType());
				Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
			}
		}

		/*
		 * Endpoint Access Control methods
		 */
		private bool GetEACStatusCache = false;
		/// <summary>
		/// A separate flag is needed because false is a valid cached status and cannot mark "not
		/// cached".
		/// </summary>
		private bool GetEACStatusCached = false;
		public AmtCallStatus GetEACStatus(out bool enabled)
		{
			if (GetEACStatusCached) { enabled = GetEACStatusCache; return AmtCallStatus.SUCCESS; }
			AmtCallStatus status = (AmtCallStatus)EACA.GetEACStatus(out enabled);
			if (status == AmtCallStatus.SUCCESS) { GetEACStatusCache = enabled; GetEACStatusCached = true; }
			return status;
		}
		public AmtCallStatus EnableEAC(bool enabled)
		{
			AmtCallStatus status = (AmtCallStatus)EACA.EnableEAC(enabled);
			// The new value is not stored; the cache is only invalidated, so the next GetEACStatus
			// asks the device.
			if (status == AmtCallStatus.SUCCESS) GetEACStatusCached = false;
			return status;
		}
		public AmtCallStatus UpdatePostureState(PostureUpdateType postureUpdate)
		{
			// Posture updates leave both caches untouched.
			return (AmtCallStatus)EACA.UpdatePostureState(postureUpdate);
		}


		/*
		 * Endpoint Access Control methods
		 */
		private object[] GetPostureCache = null;
		public AmtCallStatus GetPosture(out uint signCertificateHandle, out bool signCertificateHandleSpecified)
		{
			// Null means nothing is cached; otherwise slot 0 holds the boxed uint handle and slot
			// 1 the bool flag, matching how they are stored below.
			if (GetPostureCache != null) { signCertificateHandle = (uint)GetPostureCache[0]; signCertificateHandleSpecified = (bool)GetPostureCache[1]; return AmtCallStatus.SUCCESS; }
			AmtCallStatus status = (AmtCallStatus)EACA.GetPostureSigner(out signCertificateHandle, out signCertificateHandleSpecified);
			if (status == AmtCallStatus.SUCCESS) { GetPostureCache = new object[] { signCertificateHandle, signCertificateHandleSpecified }; }
			return status;
		}

		public AmtCallStatus SetPostureSigner(uint signCertificateHandle, bool signCertificateHandleSpecified) {
			AmtCallStatus status = (AmtCallStatus)EACA.SetPostureSigner(signCertificateHandle, signCertificateHandleSpecified);
			// Dropping the cache forces the next GetPosture to read the signer back from the
			// device.
			if (status == AmtCallStatus.SUCCESS) GetPostureCache = null;
			return status;
		}


	}
}
