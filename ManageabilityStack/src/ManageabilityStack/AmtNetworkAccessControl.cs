using System;
using System.Diagnostics;

namespace ManageabilityStack
{
    /// <summary>
    /// Wrapper class to expose the AMT Network Access Control Web APIs
    /// from the AMT Device.
    /// </summary>
    public class AmtNetworkAccessControl
    {
        private AmtSystem system;
        private EndpointAccessControlService EAC;

        public AmtNetworkAccessControl(AmtSystem system, EndpointAccessControlService service)
        {
            this.EAC = service;
            this.system = system;
        }

        /// <summary>
        /// After this, any call that misses a cache throws on the null service, while cached
        /// answers still return.
        /// </summary>
        public void Dispose()
        {
            this.EAC.Dispose();
            this.EAC = null;
        }

        #region Cache Logic
        /// <summary>
        /// Free the cached EAC status and posture.
        /// </summary>
        public void ClearCache()
        {
            // Status needs a separate flag because false is a valid cached value. Posture uses
            // null to mean not cached.
            this.GetEACStatusCached = false;
            this.GetPostureCache = null;
            this.GetPostureHashCache = null;
        }

        /// <summary>
        /// Begin fetching any items that can be cached from the stack.
        /// </summary>
        public void FetchCache()
        {
            // Warms both caches. Errors are logged and swallowed, and a status already cached is
            // kept if the posture call fails.
            try
            {
                bool _a;
                this.GetEACStatus(out _a);

                byte[] _b, _c;
                this.GetPosture(out _b, out _c);
            }
            catch (Exception ex)
            {
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the NAC data.", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType());
                Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
            }
        }
        #endregion

        #region NAC API

        /// <summary>
        /// Gets the current state of the Endpoint Access Control service.
        /// </summary>
        /// <param name="enabled">Is the service enabled?</param>
        /// <returns>AmtCallStatus</returns>
        public AmtCallStatus GetEACStatus(out bool enabled)
        {
            if (this.GetEACStatusCached == true)
            {
                enabled = this.GetEACStatusCache;
                return AmtCallStatus.SUCCESS;
            }

            AmtCallStatus result = (AmtCallStatus)(uint)this.EAC.GetEACStatus(out enabled);

            // Only success is cached, so a failed call is retried on the next request.
            if (result == AmtCallStatus.SUCCESS)
            {
                this.GetEACStatusCache = enabled;
                this.GetEACStatusCached = true;
            }

            return result;
        }

        private bool GetEACStatusCache = false;
        private bool GetEACStatusCached = false;

        /// <summary>
        /// Gets the current endpoint posture in its signed and unsigned state.
        /// </summary>
        /// <param name="signedPosture">Signed posture.</param>
        /// <param name="postureChangeHash">The hash (unsigned)</param>
        public AmtCallStatus GetPosture(out byte[] signedPosture, out byte[] postureChangeHash)
        {
            if (this.GetPostureCache != null)
            {
                signedPosture = (byte[])this.GetPostureCache[0];
                postureChangeHash = (byte[])this.GetPostureCache[1];
                return AmtCallStatus.SUCCESS;
            }

            // Always requests the full posture type, and the cache holds only that result.
            AmtCallStatus result = (AmtCallStatus)(uint)this.EAC.GetPosture(PostureTypeType.PostureAvpTypeFull, out signedPosture, out postureChangeHash);

            if (result == AmtCallStatus.SUCCESS)
                this.GetPostureCache = new object[] { signedPosture, postureChangeHash };

            return result;
        }

        private object[] GetPostureCache = null;

        /// <summary>
        /// Gets the hash of the current endpoint posture.
        /// </summary>
        /// <param name="postureChangeHash">The hash (unsigned)</param>
        public AmtCallStatus GetPostureHash(out byte[] postureChangeHash)
        {
            if (this.GetPostureHashCache != null)
            {
                postureChangeHash = this.GetPostureHashCache;
                return AmtCallStatus.SUCCESS;
            }

            AmtCallStatus result = (AmtCallStatus)(uint)this.EAC.GetPostureHash(PostureTypeType.PostureAvpTypeFull, out postureChangeHash);

            if (result == AmtCallStatus.SUCCESS)
                this.GetPostureHashCache = postureChangeHash;

            return result;
        }

        private byte[] GetPostureHashCache = null;
        #endregion
    }
}
