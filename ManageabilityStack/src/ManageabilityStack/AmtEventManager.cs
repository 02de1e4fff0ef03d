/*
 * Manages the event features of one AMT system: the event log, sensors, PET event filters, SNMP
 * alert subscriptions, the alert community string and the log clock. Many operations take one of
 * two routes: WS-Management classes when parent.WsMan is set, and the EventManagerService calls
 * otherwise. parent.LimitedFeatures and the local flag short-circuit many calls to fixed results.
 * Most readers fill a private cache field on first use and return it until a writer or a Clear
 * method sets it back to null. Traps arrive through a handler attached to the shared
 * AmtTrapListener in the constructor and detached in Dispose; they are deduplicated by sequence
 * number into AlertList and passed on through OnAlert.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using Intel.Manageability;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Exceptions;
using Intel.Manageability.Logging;
using Intel.Manageability.VPro;
using Intel.Manageability.WSManagement;

namespace ManageabilityStack
{
    /// <summary>
    /// Callers should call Dispose when finished with an instance, because the constructor hooks it
    /// to a static event that otherwise keeps it reachable and keeps feeding it alerts.
    /// </summary>
    public class AmtEventManager
    {
        /// <summary>
        /// Service proxy used by every non-WS-Management branch and by the calls that have no
        /// WS-Management branch. Dispose sets it to null, and some paths of GetEventLog,
        /// GetAlertSubscriptions and GetEventFilters test for that and return an empty or null
        /// result instead of calling it.
        /// </summary>
        private EventManagerService service = null;
        /// <summary>
        /// Supplies the WsMan connection that picks the route, the LimitedFeatures flag, and the
        /// CoreVersion that chooses between general and older alert subscription calls. It is also
        /// handed to OnAlert handlers.
        /// </summary>
        private AmtSystem parent = null;
        /// <summary>
        /// When true, GetSensors, GetAlertSubscriptions and GetEventFilters return empty arrays
        /// without contacting the device, and IsCached asks only for the event log.
        /// </summary>
        private bool local = false;
        public bool LocalAccessOnly { get { return local; } }

        /// <summary>
        /// Filled only by the WS-Management branch of GetAlertCommunityString and emptied by
        /// SetAlertCommunityString; ClearCache leaves it alone.
        /// </summary>
        string AlertCommunityStringCache = null;
        /// <summary>
        /// Nothing in this class resets this after a successful read, so sensors are fetched once
        /// and then served from here. ClearCache leaves it in place.
        /// </summary>
        AmtEventSensor[] SensorsCache = null;
        /// <summary>
        /// Newest first when filled by the WS-Management route and in device order when filled by
        /// the service route. Null means the next GetEventLog call reads the device.
        /// </summary>
        AmtEvent[] EventLogCache = null;
        /// <summary>
        /// Null means the next GetAlertSubscriptions call enumerates the device again; the
        /// subscribe and cancel paths set it to null.
        /// </summary>
        AmtAlertSubscription[] SubscriptionsCache = null;
        /// <summary>
        /// Null means the service route of GetEventFilters must read again. AddEventFilter and
        /// RemoveEventFilter clear it before they act, so it is cleared even when the change fails.
        /// </summary>
        AmtEventFilter[] EventFiltersCache = null;

        /// <summary>
        /// Because the handler is attached here, alerts start to collect in AlertList as soon as
        /// the object exists, before any cache is fetched.
        /// </summary>
        public AmtEventManager(EventManagerService service, AmtSystem parent, bool local)
        {
            this.service = service;
            this.parent = parent;
            this.local = local;
            //  Subscribe to new alerts
            AmtTrapListener.TrapListener.AmtNetworkEvent += AmtNetworkEventSink;
        }

        /// <summary>
        /// Detaching the handler stops new alerts and lets the static listener release this object.
        /// Once service is null, any later call that reaches service without a null test throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribe to new alerts
            AmtTrapListener.TrapListener.AmtNetworkEvent -= AmtNetworkEventSink;
            service = null;
        }

        /// <summary>
        /// Drops only the log, subscription and filter caches. Sensors and the community string
        /// stay cached.
        /// </summary>
        public void ClearCache()
        {
            EventLogCache = null;
            SubscriptionsCache = null;
            EventFiltersCache = null;
        }

        /// <summary>
        /// Reports whether the data FetchCache loads is present. Subscriptions are not part of the
        /// test in either mode, so a true result does not mean GetAlertSubscriptions will skip the
        /// device.
        /// </summary>
        public bool IsCached()
        {
            // With limited features the object counts as cached even while every cache field is
            // null.
            if (parent.LimitedFeatures) return true;
            if (local)
            {
                // Local mode needs only the event log, since sensors, subscriptions and filters
                // are returned empty there.
                return (EventLogCache != null);
            }
            else
            {
                // Remote mode needs sensors, log and filters. After a WS-Management filter failure
                // the filter cache holds an empty array, which still counts as cached.
                return ((SensorsCache != null) && (EventLogCache != null) && (EventFiltersCache != null));
            }
        }

        /// <summary>
        /// Forces the next GetAlertSubscriptions call to enumerate the device again.
        /// </summary>
        public void ClearSubscriptionsCache()
        {
            SubscriptionsCache = null;
        }

        /// <summary>
        /// Only the service route of GetEventFilters reads this cache. On WS-Management, clearing
        /// it changes IsCached but not what GetEventFilters returns.
        /// </summary>
        public void ClearFiltersCache()
        {
            EventFiltersCache = null;
        }

        /// <summary>
        /// Loads the caches in this fixed order. An exception from one call skips the rest and is
        /// only logged here, so after a failure IsCached may stay false; callers can test it to
        /// decide whether to fetch again.
        /// </summary>
        public void FetchCache()
        {
            try
            {
                GetSensors();
                GetEventLog();
                GetAlertSubscriptions();
                GetEventFilters();
            }
            catch (Exception exception)
            {
                Debug.Print("EXCEPTION: {0} (type {1})", exception.Message, exception.GetType());
                Debug.Print("EXCEPTION STACK: {0}", exception.StackTrace);
                AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "Failure to retrieve the Event Manager data.", string.Format("{0}\r\n{1}", exception.Message, exception.StackTrace));
            }
        }

        // Event handler to deliver alert events from AmtTrapListener.cs
        public delegate void AmtNetworkEventHandler(AmtEventManager source, AmtSystem system, AmtAlert alert);
        /// <summary>
        /// Raised after the alert is stored and the lock is released, so handlers do not run while
        /// the list is locked.
        /// </summary>
        public event AmtNetworkEventHandler OnAlert;
        /// <summary>
        /// Holds received alerts newest first and doubles as the lock object for the sink,
        /// GetAlerts and ClearAlerts. Code that touches it directly should take the same lock.
        /// </summary>
        public ArrayList AlertList = new ArrayList();

        /// <summary>
        /// The endpoint argument is not examined, so this instance records each alert the listener
        /// raises. Duplicates are found by a linear scan of sequence numbers: with alerts 7 and 6
        /// stored, a second alert numbered 7 returns early and OnAlert does not fire.
        /// </summary>
        private void AmtNetworkEventSink(IPEndPoint endpoint, AmtAlert alert)
        {
            lock (AlertList)
            {
                foreach (AmtAlert iter in AlertList)
                {
                    if (iter.SequenceNumber == alert.SequenceNumber) return; // Alert already delivered on this object
                }
                // Inserting at index 0 keeps the newest alert first, which is the order GetAlerts
                // hands out.
                AlertList.Insert(0, alert);
            }
            if (OnAlert != null) OnAlert(this, parent, alert);
        }

        /// <summary>
        /// Returns a typed snapshot, newest first; later inserts do not change the returned array.
        /// </summary>
        public AmtAlert[] GetAlerts()
        {
            // The same lock as the sink is taken here, so a copy never overlaps an insertion.
            lock (AlertList)
            {
                return (AmtAlert[])AlertList.ToArray(typeof(AmtAlert));
            }
        }

        /// <summary>
        /// Once the list is cleared, an alert with a sequence number seen before is accepted and
        /// raised again.
        /// </summary>
        public void ClearAlerts()
        {
            lock (AlertList)
            {
                AlertList.Clear();
            }
        }

        #region Management Operations

        /// <summary>
        /// On WS-Management the cache is dropped before the call, so it is gone even if the clear
        /// fails. On the service route it is dropped only when the status is SUCCESS.
        /// </summary>
        public AmtCallStatus ClearLog()
        {
            if (parent.WsMan != null)
            {
                try
                {
                    EventLogCache = null;

                    AMT_MessageLog messageLog = new AMT_MessageLog(parent.WsMan);
                    // The CIM method's return code is cast straight to AmtCallStatus without any
                    // mapping.
                    return (AmtCallStatus)messageLog.ClearLog();
                }
                catch (Exception ex)
                {
                    // Each WS-Management failure handler in this class has this shape. Fault
                    // details from a WSManException or CimException are logged first, then the
                    // message and stack trace are logged as a failed call and printed to debug
                    // output. Only what happens after logging differs between methods.
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.ClearLog WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.ClearLog CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.ClearLog error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // The exception does not reach the caller; FAILED_WEB_CALL is the only sign of
                    // it.
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                AmtCallStatus status = (AmtCallStatus)service.ClearEventLog();
                if (status == AmtCallStatus.SUCCESS) EventLogCache = null;
                return status;
            }
        }

        /// <summary>
        /// With limited features nothing is written, yet SUCCESS is returned. The cached string is
        /// dropped before either route runs, so the next GetAlertCommunityString reads the device
        /// even if this write fails.
        /// </summary>
        public AmtCallStatus SetAlertCommunityString(String str)
        {
            if (parent.LimitedFeatures) return AmtCallStatus.SUCCESS;
            AlertCommunityStringCache = null;
            if (parent.WsMan != null)
            {
                try
                {
                    AMT_EventManagerService eventManagerService = new AMT_EventManagerService(parent.WsMan);
                    // On this route str is assigned unchanged, with no length limit. The service
                    // route below reads str.Length, so a null str throws there.
                    eventManagerService.DefaultCommunityString = str;
                    eventManagerService.Put();
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.SetAlertCommunityString WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.SetAlertCommunityString CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.SetAlertCommunityString error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                // The string is cut to 200 characters before encoding, so its UTF-8 length can
                // exceed 200 bytes. It is then shortened until it fits the byte length field.
                string trimmed = str.Length > 200 ? str.Substring(0, 200) : str;
                byte[] unicodeData = System.Text.Encoding.UTF8.GetBytes(trimmed);
                // Worked case: 200 characters that each take three UTF-8 bytes give 600 bytes. The
                // loop drops one character per pass, re-encoding each time, until 85 characters
                // remain at 255 bytes.
                while (unicodeData.Length > 255)
                {
                    // When the last character is the low half of a surrogate pair, both halves are
                    // removed together, so the encoder never sees a lone high surrogate at the
                    // end. The Length > 1 test keeps the two-character step from running past the
                    // start.
                    trimmed = trimmed.Substring(0, trimmed.Length - ((trimmed.Length > 1 && char.IsLowSurrogate(trimmed[trimmed.Length - 1])) ? 2 : 1));
                    unicodeData = System.Text.Encoding.UTF8.GetBytes(trimmed);
                }
                // 255 is the largest value the byte cast can hold, which is why the loop stops
                // there.
                return (AmtCallStatus)service.SetAlertCommunityString((byte)unicodeData.Length, unicodeData);
            }
        }

        /// <summary>
        /// With limited features the device is not asked and a fixed string is returned. A cached
        /// value from an earlier WS-Management read is returned before any other test.
        /// </summary>
        public string GetAlertCommunityString()
        {
            if (AlertCommunityStringCache != null) return AlertCommunityStringCache;
            if (parent.LimitedFeatures) return "public";
            byte maximumLength;
            byte[] unicodeData;
            if (parent.WsMan != null)
            {
                try
                {
                    AMT_EventManagerService eventManagerService = new AMT_EventManagerService(parent.WsMan);
                    eventManagerService.Get();
                    // Only this route stores the result in the cache.
                    AlertCommunityStringCache = eventManagerService.DefaultCommunityString;                    
                    return AlertCommunityStringCache;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetAlertCommunityString WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetAlertCommunityString CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.GetAlertCommunityString error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Unlike most methods here, a WS-Management failure is rethrown after logging,
                    // so callers must catch it.
                    throw;
                }
            }
            else
            {
                // This route does not fill the cache, so each call reaches the device. The bytes
                // are decoded as UTF-8, the same encoding SetAlertCommunityString uses to build
                // them.
                AmtCallStatus status = (AmtCallStatus)service.GetAlertCommunityString(out maximumLength, out unicodeData);
                return System.Text.Encoding.UTF8.GetString(unicodeData);
            }
        }

        /// <summary>
        /// Service route only: asks for handles from start index 0 and returns just the handle
        /// array, without the total and returned counts.
        /// </summary>
        public byte[] GetAlertPolicieHandles()
        {
            if (parent.LimitedFeatures) return new byte[0];
            UInt32 totalElementCount;
            UInt32 returnedElementCount;
            byte[] alertHandles;
            service.EnumerateAlertPolicies(0, out totalElementCount, out returnedElementCount, out alertHandles);
            return alertHandles;
        }

        public UInt32[] GetAlertSubscriptionHandles()
        {
            if (parent.LimitedFeatures) return new UInt32[0];
            UInt32 totalElementCount, returnedElementCount;
            UInt32[] alertSubscriptionHandles;
            service.EnumerateAlertSubscriptions(0, 0, false, out totalElementCount, out returnedElementCount, out alertSubscriptionHandles);
            return alertSubscriptionHandles;
        }

        /// <summary>
        /// Local and limited modes return a fresh empty array without caching it.
        /// </summary>
        public AmtEventSensor[] GetSensors()
        {
            if (local == true || parent.LimitedFeatures) return new AmtEventSensor[0];
            if (SensorsCache != null) return SensorsCache;
            if (parent.WsMan != null)
            {
                try
                {
                    // Each PET capability record is copied field by field into a
                    // SensorAttributesType, so both routes build AmtEventSensor from the same
                    // type.
                    System.Collections.ObjectModel.Collection<AMT_PETCapabilities> capabilities = AMT_PETCapabilities.Enumerate(parent.WsMan);
                    ArrayList retval = new ArrayList();
                    foreach (AMT_PETCapabilities cap in capabilities)
                    {
                        SensorAttributesType sat = new SensorAttributesType();
                        sat.Entity = cap.Entity;
                        sat.EntityInstance = cap.EntityInstance;
                        sat.EventOffset = cap.EventOffset;
                        sat.EventSensorType = cap.EventSensorType;
                        sat.EventSeverity = cap.EventSeverity;
                        sat.EventSourceType = cap.EventSourceType;
                        sat.EventType = cap.EventType;
                        sat.Index = cap.Index;
                        sat.SensorNumber = cap.SensorNumber;
                        sat.AssertionEvent = cap.AssertionEvent;
                        sat.DeassertionEvent = cap.DeassertionEvent;
                        sat.DeviceAddress = cap.DeviceAddress;
                        retval.Add(new AmtEventSensor(sat));
                    }
                    SensorsCache = (AmtEventSensor[])retval.ToArray(typeof(AmtEventSensor));
                    return SensorsCache;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetSensors WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetSensors CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.GetSensors error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Failure leaves the cache null and returns null, so callers must handle null,
                    // and the next call tries the device again.
                    SensorsCache = null;
                    return SensorsCache;
                }
            }
            else
            {
                UInt32 totalElementCount, returnedElementCount;
                UInt32[] sensorHandles;
                // A single EnumerateSensors call supplies the handles. Each sensor then costs one
                // GetSensorAttributes call, and the list keeps the handle order.
                service.EnumerateSensors(1, out totalElementCount, out returnedElementCount, out sensorHandles);
                AmtEventSensor[] sensorList = new AmtEventSensor[sensorHandles.Length];
                for (int i = 0; i < sensorHandles.Length; i++)
                {
                    SensorAttributesType sat;
                    service.GetSensorAttributes(sensorHandles[i], out sat);
                    sensorList[i] = new AmtEventSensor(sat);
                }
                SensorsCache = sensorList;
                return SensorsCache;
            }
        }

        /// <summary>
        /// There is no WS-Management branch: unless features are limited, the call goes to service.
        /// </summary>
        public AmtCallStatus FreezeEventLog(bool state)
        {
            if (parent.LimitedFeatures) return AmtCallStatus.SUCCESS;
            return (AmtCallStatus)service.FreezeEventLog(state);
        }

        /// <summary>
        /// Limited features answer SUCCESS with every output zero or false. Otherwise the service
        /// values pass through unchanged.
        /// </summary>
        public AmtCallStatus GetEventLogStatus(out UInt32 numberOfFreeRecords, out UInt32 numberOfRecords, out UInt32 time, out bool isFrozen)
        {
            if (parent.LimitedFeatures)
            {
                numberOfFreeRecords = 0;
                numberOfRecords = 0;
                time = 0;
                isFrozen = false;
                return AmtCallStatus.SUCCESS;
            }
            return (AmtCallStatus)service.GetEventLogStatus(out numberOfFreeRecords, out numberOfRecords, out time, out isFrozen);
        }

        /// <summary>
        /// Cached read; the overload below holds both routes.
        /// </summary>
        public AmtEvent[] GetEventLog()
        {
            return GetEventLog(false);
        }

        /// <summary>
        /// forceupdate skips the cache check; otherwise a non-null cache is returned without
        /// contacting the device. There is no LimitedFeatures test, so limited systems are read
        /// here too.
        /// </summary>
        public AmtEvent[] GetEventLog(bool forceupdate)
        {
            string positionId = null;
            string nextPositionId = null;
            if ((EventLogCache != null) && (forceupdate == false)) return EventLogCache;
            if (parent.WsMan != null)
            {
                try
                {
                    string[] logrecords = new string[0];
                    bool isEnd = false;
                    ArrayList retval = new ArrayList();

                    AMT_MessageLog messageLog = new AMT_MessageLog(parent.WsMan);
                    messageLog.Get();
                    // The current record count, or 0 when the device does not report one, is
                    // passed as the batch size for each GetRecords call.
                    UInt64 maxNum = messageLog.CurrentNumberOfRecordsExist ? (UInt64)messageLog.CurrentNumberOfRecords : 0;
                    messageLog.PositionToFirstRecord(ref positionId);
                    // A null position after PositionToFirstRecord skips reading, and an empty
                    // array is cached.
                    if (positionId != null)
                    {
                        while (isEnd == false)
                        {
                            // Each call returns the next batch and a cursor. The loop follows the
                            // cursor until isEnd comes back true.
                            messageLog.GetRecords(positionId, (uint)maxNum, ref nextPositionId, ref isEnd, ref logrecords);
                            foreach (string str in logrecords)
                            {
                                // Each record arrives as a Base64 string and is decoded to the raw
                                // bytes that AmtEvent parses.
                                byte[] logData = System.Convert.FromBase64String(str);
                                retval.Add(new AmtEvent(logData));
                            }
                            positionId = nextPositionId;
                        }
                    }

                    // Sorting newest first makes this route's order independent of device order;
                    // the service route below keeps device order.
                    retval.Sort(new AmtEventComparerClass());

                    EventLogCache = (AmtEvent[])retval.ToArray(typeof(AmtEvent));
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetEventLog WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetEventLog CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.GetEventLog error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Failure returns null and leaves the previous cache, if any, in place.
                    return null;
                }
            }
            else
            {
                UInt32 totalElementCount, returnedElementCount;
                // Positions are 1-based. Each pass moves forward by the number of records
                // returned, until the position passes the total.
                UInt32 positionToStart = 1;
                ArrayList retval = new ArrayList();
                do
                {
                    // Tested on every pass, so a disposed object yields an empty array.
                    if (service == null) return new AmtEvent[0];
                    try
                    {
                        service.ReadEventLogRecords(positionToStart, out totalElementCount, out returnedElementCount, out EventLogRecordType[] logrecords);
                        foreach (EventLogRecordType str in logrecords)
                        {
                            retval.Add(new AmtEvent(str));
                        }
                    }
                    catch (System.Net.WebException)
                    {
                        // Network and invalid-operation failures return an empty array. Records
                        // already read are discarded, and the cache is not updated.
                        return new AmtEvent[0];
                    }
                    catch (System.InvalidOperationException)
                    {
                        return new AmtEvent[0];
                    }
                    // Worked case with 250 records in batches of 100: the position runs 1, 101,
                    // 201, then 251 exceeds 250 and the loop ends. An empty log reports a total of
                    // 0, so after the first call 1 > 0 ends it.
                    positionToStart += returnedElementCount;
                }
                while (positionToStart <= totalElementCount);
                EventLogCache = (AmtEvent[])retval.ToArray(typeof(AmtEvent));
            }
            // Both routes end here; on the WS-Management route this is the freshly built array.
            return EventLogCache;
        }

        /// <summary>
        /// Service route only; Utils.ClockToDate turns the raw clock value into a DateTime.
        /// </summary>
        public DateTime GetClock()
        {
            uint clock;
            service.GetEventLogTimestampClock(out clock);
            return Utils.ClockToDate(clock);
        }

        /// <summary>
        /// Inverse of GetClock: Utils.DateToClock converts the time before the service call.
        /// </summary>
        public AmtCallStatus SetClock(DateTime time)
        {
            return (AmtCallStatus)service.SetEventLogTimestampClock(Utils.DateToClock(time));
        }

        /// <summary>
        /// With limited features the handle is 0 and SUCCESS is returned without a call. Cores 3.0
        /// and later pass the general subscription straight through. Older cores accept only an
        /// SNMP destination given as an IPv4 address and return CALL_SKIPPED for anything else.
        /// </summary>
        private AmtCallStatus SubscribeForAlert(AlertSubscriptionGeneralType subscription, out UInt32 subscriptionHandle)
        {
            subscriptionHandle = 0;
            if (parent.LimitedFeatures) return AmtCallStatus.SUCCESS;
            if (parent.CoreVersion >= 3.0)
            {
                return (AmtCallStatus)service.SubscribeForGeneralAlert(subscription, out subscriptionHandle);
            }
            else
            {
                AlertSubscriptionType alert = new AlertSubscriptionType();
                alert.AlertSubscriptionPolicyID = subscription.PolicyID;
                if (subscription.Item.GetType() != typeof(AlertSubscriptionSNMPType)) return AmtCallStatus.CALL_SKIPPED; // Can't handle non-SNMP subscriptions
                AlertSubscriptionSNMPType snmpDest = (AlertSubscriptionSNMPType)subscription.Item;
                if (snmpDest.Address.ItemElementName != EventItemChoiceType.IPv4Address) return AmtCallStatus.CALL_SKIPPED; // Can't handle non-IPv4 destinations
                // Parse throws FormatException if the text is not an IP address.
                IPAddress ip = System.Net.IPAddress.Parse(snmpDest.Address.Item);
                byte[] addr = ip.GetAddressBytes();
                alert.DestinationAddress = ((UInt32)addr[0] << 24) + ((UInt32)addr[1] << 16) + ((UInt32)addr[2] << 8) + addr[3];
                // Only the older route clears the subscription cache in this method.
                SubscriptionsCache = null;
                return (AmtCallStatus)service.SubscribeForAlert(alert, out subscriptionHandle);
            }
        }

        /// <summary>
        /// On WS-Management the handle is not used. Every subscription GetAlertSubscriptions
        /// returns is cancelled one by one, and true comes back once the loop ends, whatever each
        /// cancel returned. A null list, which GetAlertSubscriptions gives when service is null,
        /// returns false.
        /// </summary>
        public bool CancelAlertSubscription(UInt32 handle)
        {
            if (parent.LimitedFeatures) return true;
            if (parent.WsMan != null)
            {
                AmtAlertSubscription[] list = GetAlertSubscriptions();
                if (list == null) return false;
                foreach (AmtAlertSubscription subscription in list) CancelAlertSubscription(subscription);
                return true;
            }
            else
            {
                // The service route returns true regardless of the call's status.
                SubscriptionsCache = null;
                service.CancelAlertSubscription(handle);
                return true;
            }
        }

        /// <summary>
        /// hostname is parsed once up front. address stays null when hostname is not an IP literal,
        /// and each route handles that case differently.
        /// </summary>
        public AmtAlertSubscription SubscribeForAlerts(string hostname, byte policyId)
        {
            if (parent.LimitedFeatures) return null;

            IPAddress address = null;
            IPAddress.TryParse(hostname, out address);

            if (parent.WsMan != null)
            {
                try
                {
                    // Subscribe to CIM alerts
                    AMT_SNMPEventSubscriber sub = new AMT_SNMPEventSubscriber(parent.WsMan);
                    // The subscriber is created with a fixed community string and fixed class,
                    // system and display names; only the destination and policy ID vary.
                    sub.AccessInfo = hostname;
                    sub.CommunityString = "public";
                    sub.CreationClassName = "AMT_SNMPEventSubscriber";
                    sub.Name = "Intel(r) AMT PET Receiver";
                    sub.PolicyID = policyId;
                    sub.SystemCreationClassName = "CIM_ComputerSystem";
                    sub.SystemName = "Intel(r) AMT";
                    IPAddress ipaddress;
                    IPAddress.TryParse(hostname, out ipaddress);
                    // IPv6 literals set InfoFormat to 4; other destinations leave it unset.
                    if (ipaddress != null && ipaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) sub.InfoFormat = (ushort)4;
                    sub.Create();
                    SubscriptionsCache = null;
                    // The returned object is built locally with handle 0 rather than read back
                    // from the device. GetAlertSubscriptions is what attaches the subscriber
                    // resource that CancelAlertSubscription deletes.
                    if (address != null) return new AmtAlertSubscription(0, address, policyId);
                    return new AmtAlertSubscription(0, hostname, policyId);
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.SubscribeForAlerts WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.SubscribeForAlerts CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.SubscribeForAlerts error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Failure is logged and reported to the caller only as null.
                    return null;
                }
            }
            else
            {
                UInt32 subscriptionHandle;

                // Cores 3.0 and later take a general subscription that can name an IPv4 or IPv6
                // literal or a host name.
                if (parent.CoreVersion >= 3.0)
                {
                    AlertSubscriptionGeneralType sub = new AlertSubscriptionGeneralType();
                    sub.PolicyID = policyId;

                    AlertSubscriptionSNMPType snmp = new AlertSubscriptionSNMPType();
                    snmp.Address = new NodeAddressType();
                    if (address != null)
                    {
                        if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) snmp.Address.ItemElementName = EventItemChoiceType.IPv4Address;
                        if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) snmp.Address.ItemElementName = EventItemChoiceType.IPv6Address;
                        snmp.Address.Item = address.ToString();
                    }
                    else
                    {
                        // A host name that is not an IP literal is sent as is, and the returned
                        // subscription carries a null address.
                        snmp.Address.ItemElementName = EventItemChoiceType.HostName;
                        snmp.Address.Item = hostname;
                    }
                    snmp.CommunityString = "Public";
                    sub.Item = snmp;

                    AmtCallStatus retVal = (AmtCallStatus)service.SubscribeForGeneralAlert(sub, out subscriptionHandle);
                    // Any status other than SUCCESS yields null, and the cache stays as it was.
                    if (retVal != AmtCallStatus.SUCCESS) return null;
                    SubscriptionsCache = null;
                    return new AmtAlertSubscription(subscriptionHandle, address, policyId);
                }
                else
                {
                    AlertSubscriptionType alert = new AlertSubscriptionType();
                    alert.AlertSubscriptionPolicyID = policyId;
                    // Older cores need an IPv4 literal; a host name or an IPv6 address yields null
                    // before any device call.
                    if (address == null) return null;
                    byte[] addr = address.GetAddressBytes();
                    if (addr.Length != 4) return null; // Only IPv4 is supported 
                    // Same packing as in SubscribeForAlert, most significant byte first.
                    alert.DestinationAddress = ((UInt32)addr[0] << 24) + ((UInt32)addr[1] << 16) + ((UInt32)addr[2] << 8) + addr[3];
                    SubscriptionsCache = null;
                    AmtCallStatus retVal = (AmtCallStatus)service.SubscribeForAlert(alert, out subscriptionHandle);
                    if (retVal != AmtCallStatus.SUCCESS) return null;
                    SubscriptionsCache = null;
                    return new AmtAlertSubscription(subscriptionHandle, address, policyId);
                }
            }
        }

        /// <summary>
        /// The WS-Management route deletes the resource referenced by subscription.Wsman, which
        /// GetAlertSubscriptions attaches. The service route cancels by subscription.Handle
        /// instead. Limited features report SUCCESS without a call.
        /// </summary>
        public AmtCallStatus CancelAlertSubscription(AmtAlertSubscription subscription)
        {
            if (parent.LimitedFeatures) return AmtCallStatus.SUCCESS;

            if (parent.WsMan != null)
            {
                try
                {
                    parent.WsMan.Delete(subscription.Wsman.Reference);
                    // On this route the cache is dropped only after a successful delete; the
                    // service route drops it before calling.
                    SubscriptionsCache = null;
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.CancelAlertSubscription WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.CancelAlertSubscription CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.CancelAlertSubscription error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                SubscriptionsCache = null;
                return (AmtCallStatus)service.CancelAlertSubscription(subscription.Handle);
            }
        }

        /// <summary>
        /// The order of checks matters. Local and limited modes return empty, and a null service
        /// returns null even on the WS-Management route. Only after these is the cache consulted.
        /// </summary>
        public AmtAlertSubscription[] GetAlertSubscriptions()
        {
            if (local == true || parent.LimitedFeatures) return new AmtAlertSubscription[0];
            if (service == null) return null;
            if (SubscriptionsCache != null) return SubscriptionsCache;
            if (parent.WsMan != null)
            {
                try
                {
                    System.Collections.ObjectModel.Collection<AMT_SNMPEventSubscriber> subs = AMT_SNMPEventSubscriber.Enumerate(parent.WsMan);
                    // An empty enumeration returns a fresh empty array without caching it, so the
                    // next call asks the device again.
                    if (subs.Count == 0) return new AmtAlertSubscription[0];
                    ArrayList retval = new ArrayList();
                    foreach (AMT_SNMPEventSubscriber sub in subs)
                    {
                        IPAddress adr = null;
                        IPAddress.TryParse(sub.AccessInfo, out adr);
                        AmtAlertSubscription entry;
                        // AccessInfo that parses as an IP address is stored as one; anything else
                        // is kept as a host name. Every entry gets handle 0 and keeps its
                        // subscriber object so it can be deleted later.
                        if (adr != null) entry = new AmtAlertSubscription(0, adr, sub.PolicyID); else entry = new AmtAlertSubscription(0, sub.AccessInfo, sub.PolicyID);
                        entry.Wsman = sub;
                        retval.Add(entry);
                    }
                    SubscriptionsCache = (AmtAlertSubscription[])retval.ToArray(typeof(AmtAlertSubscription));
                    return SubscriptionsCache;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetAlertSubscriptions WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetAlertSubscriptions CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.GetAlertSubscriptions error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // A failure caches an empty array, so later calls return nothing until
                    // ClearCache or ClearSubscriptionsCache is called.
                    SubscriptionsCache = new AmtAlertSubscription[0];
                    return SubscriptionsCache;
                }
            }
            else
            {
                uint totalElementCount = 0;
                uint returnedElementCount = 0;
                uint[] subHandles = null;
                AmtCallStatus retVal;
                if (parent.CoreVersion >= 3.0)
                {
                    // The general enumeration reports no counts, so both are taken from the length
                    // of the handle array.
                    retVal = (AmtCallStatus)service.EnumerateGeneralAlertSubscriptions(0, false, out subHandles);
                    if (subHandles != null) totalElementCount = returnedElementCount = (UInt32)subHandles.Length;
                }
                else
                {
                    retVal = (AmtCallStatus)service.EnumerateAlertSubscriptions(1, 0, false, out totalElementCount, out returnedElementCount, out subHandles);
                }
                ArrayList subList = new ArrayList();
                foreach (uint handle in subHandles)
                {
                    if (parent.CoreVersion >= 3.0)
                    {
                        AlertSubscriptionGeneralType subscription;
                        service.GetGeneralAlertSubscription(handle, out subscription);
                        // General subscriptions whose destination is not SNMP are left out of the
                        // list.
                        if (subscription.Item.GetType() == typeof(AlertSubscriptionSNMPType))
                        {
                            AlertSubscriptionSNMPType i = (AlertSubscriptionSNMPType)subscription.Item;
                            if (i.Address.ItemElementName == EventItemChoiceType.IPv4Address || i.Address.ItemElementName == EventItemChoiceType.IPv6Address)
                            {
                                // IPv4 and IPv6 literals become IPAddress values; a host name is
                                // kept as a string.
                                subList.Add(new AmtAlertSubscription(handle, System.Net.IPAddress.Parse(i.Address.Item), subscription.PolicyID));
                            }
                            else
                            {
                                subList.Add(new AmtAlertSubscription(handle, i.Address.Item, subscription.PolicyID));
                            }
                        }
                    }
                    else
                    {
                        AlertSubscriptionType subscription;
                        service.GetAlertSubscription(handle, out subscription);
                        UInt32 subscriptionIP = subscription.DestinationAddress;
                        // Undoes the packing from SubscribeForAlert. On a little-endian host
                        // 0xC0A8010A becomes 0x0A01A8C0, which the IPAddress constructor reads low
                        // byte first as 192.168.1.10.
                        subscriptionIP = (UInt32)System.Net.IPAddress.NetworkToHostOrder((Int32)subscriptionIP);
                        subList.Add(new AmtAlertSubscription(handle, new System.Net.IPAddress(subscriptionIP), subscription.AlertSubscriptionPolicyID));
                    }
                }
                SubscriptionsCache = (AmtAlertSubscription[])subList.ToArray(typeof(AmtAlertSubscription));
                return SubscriptionsCache;
            }
        }

        /// <summary>
        /// Orders events by descending TimeStamp, newest first, by comparing y to x.
        /// </summary>
        class AmtEventComparerClass : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                var ar = (AmtEvent)x;
                var br = (AmtEvent)y;
                return br.TimeStamp.CompareTo(ar.TimeStamp);
            }
        }

        /// <summary>
        /// Orders filters by ascending AlertSubscriptionPolicyID.
        /// </summary>
        class AmtEventFilterComparerClass : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                var ar = (AmtEventFilter)x;
                var br = (AmtEventFilter)y;
                return ar.Filter.AlertSubscriptionPolicyID.CompareTo(br.Filter.AlertSubscriptionPolicyID);
            }
        }

        /// <summary>
        /// Local mode returns an empty array, and there is no LimitedFeatures test. The
        /// WS-Management route never reads the cache and enumerates again on every call, while the
        /// service route returns a cached array when one is present.
        /// </summary>
        public AmtEventFilter[] GetEventFilters()
        {
            if (local) return new AmtEventFilter[0];
            if (parent.WsMan != null)
            {
                try
                {
                    System.Collections.ObjectModel.Collection<AMT_PETFilterSetting> filters = AMT_PETFilterSetting.Enumerate(parent.WsMan);
                    ArrayList retlist = new ArrayList();
                    foreach (AMT_PETFilterSetting filter in filters)
                    {
                        // On this route the filter's policy ID is passed where the service route
                        // passes the device handle.
                        retlist.Add(new AmtEventFilter((UInt32)filter.PolicyID, filter));
                    }
                    // Sorting by policy ID makes the list order independent of enumeration order.
                    retlist.Sort(new AmtEventFilterComparerClass());
                    EventFiltersCache = (AmtEventFilter[])retlist.ToArray(typeof(AmtEventFilter));
                    return EventFiltersCache;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetEventFilters WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.GetEventFilters CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.GetEventFilters error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // As with subscriptions, a failure caches an empty array. Only IsCached and
                    // the service route read that cache, since this route fetches anew on each
                    // call.
                    EventFiltersCache = new AmtEventFilter[0];
                    return EventFiltersCache;
                }
            }
            else
            {
                if (EventFiltersCache != null) return EventFiltersCache;
                if (service == null) return new AmtEventFilter[0];
                UInt32 totalElementCount, returnedElementCount;
                UInt32[] filterHandles;
                // The result array is sized from returnedElementCount and filled in the order of
                // filterHandles.
                AmtCallStatus retVal = (AmtCallStatus)service.EnumerateEventFilters(1, 0, false, out totalElementCount, out returnedElementCount, out filterHandles);
                AmtEventFilter[] retval = new AmtEventFilter[returnedElementCount];
                int j = 0;
                foreach (uint handle in filterHandles)
                {
                    // Tested on every pass, so a disposed object yields an empty array partway
                    // through.
                    if (service == null) return new AmtEventFilter[0];
                    EventFilterType flt;
                    service.GetEventFilter(handle, out flt);
                    retval[j] = new AmtEventFilter(handle, flt);
                    j++;
                }
                EventFiltersCache = retval;
                return EventFiltersCache;
            }
        }

        /// <summary>
        /// The filter cache is dropped before either route runs, so it is fetched again next time
        /// even if the add fails. The service route does not return the new handle, only the
        /// status.
        /// </summary>
        public AmtCallStatus AddEventFilter(EventFilterType filter)
        {
            EventFiltersCache = null;
            if (parent.WsMan != null)
            {
                try
                {
                    AMT_PETFilterSetting newFilter = new AMT_PETFilterSetting(parent.WsMan);
                    newFilter.PolicyID = filter.AlertSubscriptionPolicyID;
                    newFilter.DeviceAddress = filter.DeviceAddress;
                    newFilter.Entity = filter.Entity;
                    newFilter.EntityInstance = filter.EntityInstance;
                    newFilter.EventOffset = filter.EventOffset;
                    newFilter.EventSensorType = filter.EventSensorType;
                    newFilter.EventSeverity = filter.EventSeverity;
                    newFilter.EventSourceType = filter.EventSourceType;
                    newFilter.EventType = filter.EventType;
                    // FilterAction and FilterConfiguration are bit fields mapped to booleans.
                    // Action bit 1 sets SendAlert and action bit 128 sets LogOnEvent;
                    // configuration bit 128 sets EnableFilter and configuration bit 64 sets
                    // OEMFilter. For example, an action of 129 turns on both SendAlert and
                    // LogOnEvent.
                    if ((filter.FilterAction & 1) != 0) { newFilter.SendAlert = true; } else { newFilter.SendAlert = false; }
                    if ((filter.FilterAction & 128) != 0) { newFilter.LogOnEvent = true; } else { newFilter.LogOnEvent = false; }
                    if ((filter.FilterConfiguration & 128) != 0) { newFilter.EnableFilter = true; } else { newFilter.EnableFilter = false; }
                    if ((filter.FilterConfiguration & 64) != 0) { newFilter.OEMFilter = true; } else { newFilter.OEMFilter = false; }
                    newFilter.SensorNumber = filter.SensorNumber;
                    // The element name is a fixed prefix plus the policy ID, and the instance ID
                    // is the policy ID alone. So policy 5 gives instance "5", and two filters with
                    // the same policy ID get the same instance ID.
                    newFilter.ElementName = "Intel(r) AMT PET Filter " + newFilter.PolicyID.ToString();
                    newFilter.InstanceID = newFilter.PolicyID.ToString();
                    newFilter.Create();
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.AddEventFilter WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.AddEventFilter CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.AddEventFilter error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                UInt32 newHandle;
                return (AmtCallStatus)service.AddEventFilter(filter, out newHandle);
            }
        }

        /// <summary>
        /// Clears the filter cache first. It then deletes the resource referenced by filter.Wsman
        /// on WS-Management, or removes the filter by filter.Handle through service. WS-Management
        /// failures are logged and returned as FAILED_WEB_CALL.
        /// </summary>
        public AmtCallStatus RemoveEventFilter(AmtEventFilter filter)
        {
            EventFiltersCache = null;
            if (parent.WsMan != null)
            {
                try
                {
                    parent.WsMan.Delete(filter.Wsman.Reference);
                    return AmtCallStatus.SUCCESS;
                }
                catch (Exception ex)
                {
                    WSManException wsexp = ex as WSManException;
                    if (wsexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.RemoveEventFilter WSMAN error",
                            string.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", wsexp.WSManFault.Code.Value, wsexp.WSManFault.Code.Subcode.Value, wsexp.WSManFault.Detail.Text, wsexp.WSManFault.Reason.Text));
                    }
                    CimException cimexp = ex as CimException;
                    if (cimexp != null)
                    {
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtEventManager.RemoveEventFilter CIM error",
                            string.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}", cimexp.CimFault.Code.Value, cimexp.CimFault.Code.Subcode.Value, cimexp.CimFault.Detail.Text, cimexp.CimFault.Reason.Text));
                    }
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtEventManager.RemoveEventFilter error", string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
            else
            {
                return (AmtCallStatus)service.RemoveEventFilter(filter.Handle);
            }
        }
        #endregion
    }
}
