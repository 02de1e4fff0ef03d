/*
 * Reads and changes the redirection settings of one managed system: the IDER session log, and
 * whether the redirection listener is enabled. Each call picks a transport from the system it was
 * given. When system.WsMan is set, it fetches an AMT_RedirectionService instance with Get, and
 * with Put for writes. Otherwise it calls the RedirectionService SOAP proxy passed to the
 * constructor. Revision 1 systems return at once. Results are kept in private cache fields so
 * repeat calls skip the network: FetchCache fills both, and ClearCache invalidates them.
 * AmtRedirectEvent turns each log entry, whether a text line or a structured record, into a
 * timestamp and a console endpoint.
 */
using System;
using System.Globalization;
using System.Diagnostics;
using Intel.Manageability;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Exceptions;
using Intel.Manageability.WSManagement;

namespace ManageabilityStack
{
    public class AmtRedirect
    {
        private RedirectionService service;
        private AmtSystem system;

        // These are cached settings
        private bool cached = false;
        public bool IsCached() { return cached; }
        /// <summary>
        /// A null value means the log has not been read yet, while an empty array means it was read
        /// and held no entries.
        /// </summary>
        private AmtRedirectEvent[] IderSessionLogCache = null;
        /// <summary>
        /// This flag alone says whether RedirectionListenerStateCacheValue is valid; ClearCache and
        /// SetRedirectionListenerState reset only the flag and leave the old value, which is
        /// ignored until the next successful read.
        /// </summary>
        private bool RedirectionListenerStateCache = false;
        private bool RedirectionListenerStateCacheValue = false;

        public AmtRedirect(RedirectionService service, AmtSystem system)
        {
            this.service = service;
            this.system = system;
        }

        /// <summary>
        /// Only the SOAP proxy reference is released; the system reference and all cached values
        /// stay as they were.
        /// </summary>
        public void Dispose()
        {
            this.service = null;
        }

        /// <summary>
        /// After this, the next getter calls go back to the device instead of returning stored
        /// results.
        /// </summary>
        public void ClearCache()
        {
            cached = false;
            IderSessionLogCache = null;
            RedirectionListenerStateCache = false;
        }

        /// <summary>
        /// The cached flag is set only when both getters return without throwing. The WS-MAN
        /// branches of both getters catch their own errors, so on that transport a failed read
        /// still marks the cache as filled, with whatever values the getters left behind.
        /// </summary>
        public void FetchCache()
        {
            try
            {
                GetIderSessionLog();
                GetRedirectionListenerState();
                cached = true;
            }
            catch (Exception Error)
            {
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the Redirection data.", Error.Message + "\r\n" + Error.StackTrace);
                Debug.Print("EXCEPTION: {0} (type {1})", Error.Message, Error.GetType());
                Debug.Print("EXCEPTION STACK: {0}", Error.StackTrace);
            }
        }

        /// <summary>
        /// This overload returns the stored log when one exists.
        /// </summary>
        public AmtRedirectEvent[] GetIderSessionLog() { return GetIderSessionLog(false); }

        // Additional function to explicity read from hardware if required
        public AmtRedirectEvent[] GetIderSessionLog(bool nocache)
        {
            // Revision 1 returns null rather than an empty array, and nothing is cached, so
            // callers must handle null separately.
            if (system.AmtRev == 1) return null;
            // Passing nocache as true skips the stored log and overwrites it with a fresh read.
            if ((IderSessionLogCache != null) && (nocache == false)) return IderSessionLogCache;

            if (system.WsMan != null)
            {
                // New WS-MAN implementation
                AMT_RedirectionService cimrs = null;

                // Pull data from the hardware
                try
                {
                    cimrs = new AMT_RedirectionService(system.WsMan);
                    cimrs.Get();
                }
                catch (Exception Error)
                {
					// A fault is logged in up to three forms: WS-MAN fault fields, then CIM fault
					// fields, then the generic message and stack, whichever apply.
					WSManException Error2 = Error as WSManException;
					if (Error2 != null)
					{
						AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtRedirect.GetIderSessionLog WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", Error2.WSManFault.Code.Value, Error2.WSManFault.Code.Subcode.Value, Error2.WSManFault.Detail.Text, Error2.WSManFault.Reason.Text));
					}
                    Intel.Manageability.Exceptions.CimException Error3 = Error as Intel.Manageability.Exceptions.CimException;
                    if (Error3 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtRedirect.GetIderSessionLog CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", Error3.CimFault.Code.Value, Error3.CimFault.Code.Subcode.Value, Error3.CimFault.Detail.Text, Error3.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRedirect.GetIderSessionLog", Error.Message + "\r\n" + Error.StackTrace);
                    Debug.Print("EXCEPTION: {0} (type {1})", Error.Message, Error.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", Error.StackTrace);
                    // On failure the previous cache is returned unchanged, which is null if the
                    // log was never read.
                    return IderSessionLogCache;
                }

                // A missing access log is stored as an empty array, so later calls return it from
                // cache without contacting the device.
                if ((cimrs == null) || (cimrs.AccessLogExist == false)) { IderSessionLogCache = new AmtRedirectEvent[0]; return IderSessionLogCache; }
                IderSessionLogCache = new AmtRedirectEvent[cimrs.AccessLog.Length];
                for (int i = 0; i < cimrs.AccessLog.Length; i++)
                {
                    // An entry whose text does not parse is left null, so the array keeps the same
                    // length as AccessLog, and callers iterating it must skip null elements.
                    try { IderSessionLogCache[i] = new AmtRedirectEvent(cimrs.AccessLog[i]); }
                    catch (Exception) { IderSessionLogCache[i] = null; }  // Not sure why this would happen, but it sometimes does. Just ignore the error
                }
                return IderSessionLogCache;
            }
            else
            {
                // Original implementation
                IderSessionLogEntryType[] data;
                // The returned status is not checked; only a null data array is treated as "no
                // entries".
                AmtCallStatus Status = (AmtCallStatus)service.GetIderSessionLog(out data);
                if (data == null) { IderSessionLogCache = new AmtRedirectEvent[0]; return IderSessionLogCache; }
                IderSessionLogCache = new AmtRedirectEvent[data.Length];
                for (int i = 0; i < data.Length; i++) { IderSessionLogCache[i] = new AmtRedirectEvent(data[i]); }
                return IderSessionLogCache;
            }
        }

        public bool GetRedirectionListenerState()
        {
            // Revision 1 or lower reports the listener as enabled without contacting the device
            // and without caching.
            if (system.AmtRev <= 1) return true;
            if (RedirectionListenerStateCache) return RedirectionListenerStateCacheValue;

            if (system.WsMan != null)
            {
                // New WS-MAN implementation
                try
                {
                    AMT_RedirectionService cimrs = new AMT_RedirectionService(system.WsMan);
                    cimrs.Get();
                    // The value and its valid flag are set together, only after Get succeeded.
                    RedirectionListenerStateCacheValue = cimrs.ListenerEnabled;
                    RedirectionListenerStateCache = true;
                    return RedirectionListenerStateCacheValue;
                }
                catch (Exception Error)
                {
					WSManException Error2 = Error as WSManException;
					if (Error2 != null)
					{
						AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtRedirect.GetRedirectionListenerState WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", Error2.WSManFault.Code.Value, Error2.WSManFault.Code.Subcode.Value, Error2.WSManFault.Detail.Text, Error2.WSManFault.Reason.Text));
					}
                    Intel.Manageability.Exceptions.CimException Error3 = Error as Intel.Manageability.Exceptions.CimException;
                    if (Error3 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtRedirect.GetRedirectionListenerState CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", Error3.CimFault.Code.Value, Error3.CimFault.Code.Subcode.Value, Error3.CimFault.Detail.Text, Error3.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRedirect.GetRedirectionListenerState", Error.Message + "\r\n" + Error.StackTrace);
                    Debug.Print("EXCEPTION: {0} (type {1})", Error.Message, Error.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", Error.StackTrace);
                    // The flag is left cleared, so this false result is not cached and the next
                    // call retries the device.
                    RedirectionListenerStateCacheValue = false;
                    RedirectionListenerStateCache = false;
                    return RedirectionListenerStateCacheValue;
                }
            }
            else
            {
                // Original implementation
                try
                {
                    // The out argument writes straight into the cached value field.
                    AmtCallStatus Status = (AmtCallStatus)service.GetRedirectionListenerState(out RedirectionListenerStateCacheValue);
                }
                catch (System.Net.WebException)
                {
                    // After a WebException the system is disconnected. The flag below is still
                    // set, so whatever the field then holds is returned from cache until
                    // ClearCache or a Set call resets it.
                    system.Disconnect();
                }
                RedirectionListenerStateCache = true;
                return RedirectionListenerStateCacheValue;
            }
        }
        /// <summary>
        /// The cache is invalidated before the write. Because of this, the next read goes back to
        /// the device even if the write throws. The WS-MAN path reads the whole instance, changes
        /// only ListenerEnabled and puts it back, so the other properties are sent back as read.
        /// Unlike the getters, a WS-MAN failure here is logged and rethrown. Revision 1 or lower
        /// reports SUCCESS without writing anything.
        /// </summary>
        public AmtCallStatus SetRedirectionListenerState(bool enabled)
        {
            if (system.AmtRev <= 1) return AmtCallStatus.SUCCESS;
            RedirectionListenerStateCache = false;

            if (system.WsMan != null)
            {
                // New WS-MAN implementation
                try
                {
                    AMT_RedirectionService cimrs = new AMT_RedirectionService(system.WsMan);
                    cimrs.Get();
                    cimrs.ListenerEnabled = enabled;
                    cimrs.Put();
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception Error)
                {
                    Intel.Manageability.WSManagement.WSManException Error2 = Error as Intel.Manageability.WSManagement.WSManException;
                    if (Error2 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtRedirect.SetRedirectionListenerState WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", Error2.WSManFault.Code.Value, Error2.WSManFault.Code.Subcode.Value, Error2.WSManFault.Detail.Text, Error2.WSManFault.Reason.Text));
                    }
                    Intel.Manageability.Exceptions.CimException Error3 = Error as Intel.Manageability.Exceptions.CimException;
                    if (Error3 != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtRedirect.SetRedirectionListenerState CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", Error3.CimFault.Code.Value, Error3.CimFault.Code.Subcode.Value, Error3.CimFault.Detail.Text, Error3.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtRedirect.SetRedirectionListenerState", Error.Message + "\r\n" + Error.StackTrace);
                    Debug.Print("EXCEPTION: {0} (type {1})", Error.Message, Error.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", Error.StackTrace);
                    throw;
                }
            }
            else
            {
                // Original implementation
                return (AmtCallStatus)service.SetRedirectionListenerState(enabled);
            }
        }
    }

    /// <summary>
    /// Holds one redirection log entry as the console's IP endpoint and the session time; either
    /// field stays at its default when the source text lacks it.
    /// </summary>
    public class AmtRedirectEvent
    {
        /// <summary>
        /// Parsing uses a fixed en-US culture, so timestamps do not depend on the machine's
        /// regional settings.
        /// </summary>
        private static System.Globalization.CultureInfo EnglishCultureInfo = new System.Globalization.CultureInfo("en-US", true);
        public System.Net.IPEndPoint ConsoleAddress;
        public DateTime TimeStamp;

        public AmtRedirectEvent(string logentry)
        {
            int p1 = logentry.IndexOf(", ", 12);
            if (p1 >= 0)
            {
                string tStamp = logentry.Substring(0, p1);
                this.TimeStamp = DateTime.ParseExact(tStamp, "MM/dd/yyyy, HH:mm:ss", EnglishCultureInfo);
                logentry = logentry.Substring(p1 + 2);
                int p2 = logentry.LastIndexOf(":");
                if (p2 >= 0)
                {
                    System.Net.IPAddress IpAddr = System.Net.IPAddress.Parse(logentry.Substring(0, p2));
                    int port = int.Parse(logentry.Substring(p2 + 1));
                    this.ConsoleAddress = new System.Net.IPEndPoint(IpAddr, port);
                }
            }
        }

        /// <summary>
        /// Builds the entry from a structured SOAP record; the port is cast to int and the device
        /// time value is converted by Utils.ClockToDate.
        /// </summary>
        public AmtRedirectEvent(IderSessionLogEntryType logentry)
        {
            this.ConsoleAddress = new System.Net.IPEndPoint(logentry.ConsoleAddress, (int)logentry.Port);
            this.TimeStamp = Utils.ClockToDate(logentry.TimeStamp);
        }

        public AmtRedirectEvent(GenInfoIderSessionLogEntryType logentry)
        {
            this.ConsoleAddress = new System.Net.IPEndPoint(logentry.ConsoleAddress, (int)logentry.Port);
            this.TimeStamp = Utils.ClockToDate(logentry.TimeStamp);
        }
    }
}
