/*
 * Keeps a table of agent presence watchdogs keyed by agent GUID and sends their registrations,
 * heartbeats and shutdowns to the platform firmware. Each call goes through WS-Management when
 * system.WsMan is set, and otherwise through the local AgentWatchdogLocalService. AddWatchdog
 * stores a watchdog and tries to register it at once. Start launches a background thread that,
 * every two seconds, copies the table, heartbeats each due registered watchdog, retries
 * registration for unregistered ones and reports each outcome through WatchdogHeartbeat. The table
 * is shared between callers and that thread and is locked while copied or changed. Dispose stops
 * the thread first, then shuts down registered watchdogs and disposes the service.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using Intel.Manageability.IMP;
using Intel.Manageability.Cim.Typed;

namespace ManageabilityStack
{
    public class AmtWatchdogLocal
    {
        /// <summary>
        /// Per-agent state that the heartbeat thread reads and updates: Registered decides whether
        /// a due pass heartbeats or re-registers, nextBeat says when the next call is due, and the
        /// session sequence number advances after each heartbeat.
        /// </summary>
        public class AmtWatchdog
        {
            public Guid agentID;
            public string name;
            /// <summary>
            /// Filled by registration and sent with each heartbeat; the thread adds one after every
            /// heartbeat attempt, and RemoveWatchdog resets it to 0.
            /// </summary>
            public uint sessionSequenceNumber = 0;
            public ushort agentHeartbeatTime = 10;// default value - 10 seconds. This value is returned from AMT in registration.
            /// <summary>
            /// When set, the watchdog is contacted only while some running process has a
            /// ProcessName that compares equal to this string; otherwise the thread reports
            /// NO_PROCESS.
            /// </summary>
            public string processCondition;
            /// <summary>
            /// When false, the thread makes no call and reports CALL_SKIPPED on every pass.
            /// </summary>
            public bool beat;
            public bool Registered;
            public AmtCallStatus lastState;
            public DateTime nextBeat;

            /// <summary>
            /// beat starts true and nextBeat at DateTime.MinValue, so a newly added watchdog is
            /// already due on the thread's next pass.
            /// </summary>
            public AmtWatchdog(string agentname, Guid agentID)
            {
                this.agentID = agentID;
                this.name = agentname;
                this.beat = true;
                this.Registered = false;
                this.nextBeat = DateTime.MinValue;
                this.agentHeartbeatTime = 10;
            }

            public override string ToString()
            {
                return this.name;
            }
        }

        /// <summary>
        /// Raised on the heartbeat thread with the call status, or with NO_PROCESS or CALL_SKIPPED
        /// when no call was made.
        /// </summary>
        public delegate void WatchdogHeartbeatHandler(AmtSystem system, AmtWatchdogLocal localAgent, AmtWatchdog watchdog, uint sequenceNumber, AmtCallStatus result);
        public event WatchdogHeartbeatHandler WatchdogHeartbeat;
        /// <summary>
        /// Raised only for the WatchdogNotificationGuid watchdog when it re-registers successfully
        /// after a failed or invalid-handle state; notificationCode carries its new heartbeat time
        /// in seconds.
        /// </summary>
        public delegate void NotificationHandler(AmtSystem system, int notificationCode);
        public event NotificationHandler Notification;

        /// <summary>
        /// Seconds subtracted from the heartbeat time when scheduling the next beat: a 10-second
        /// timer is beaten 5 seconds after the last one, plus up to the 2-second loop sleep. A
        /// timer of 5 seconds or less makes the watchdog due on every pass.
        /// </summary>
        const int HeartBeatLeadTime = 5;
        /// <summary>
        /// Maps agent GUID to AmtWatchdog; the non-generic Hashtable returns null for a missing
        /// key, which RemoveWatchdog(Guid) and GetWatchdog rely on.
        /// </summary>
        private Hashtable watchdogs = new Hashtable();
        /// <summary>
        /// The running heartbeat thread, or null; the thread keeps looping only while this field
        /// refers to it.
        /// </summary>
        private Thread timerThread = null;
        private AgentWatchdogLocalService agentWatchdogLocalService;
        /// <summary>
        /// Agent IDs of internal watchdogs that GetWatchdogs leaves out; the CPU-usage one is never
        /// contacted unless it has a process condition.
        /// </summary>
        private Guid OutpostAgentGuid = new Guid("C0770F68-9174-479b-87A5-A821FDFEF3C6");
        private Guid WatchdogNotificationGuid = new Guid("C0770F68-9174-479b-87A5-A821FDFEF3C7");
        private Guid CpuUsageNotificationGuid = new Guid("C0770F68-9174-479b-87A5-A821FDFEF3C8");
        /// <summary>
        /// Its WsMan property is checked anew on each call to choose the transport.
        /// </summary>
        private AmtSystem system;

        /// <summary>
        /// Create the handler for the agent watchdogs on the platform
        /// </summary>
        public AmtWatchdogLocal(AmtSystem system, AgentWatchdogLocalService service)
        {
            this.system = system;
            this.agentWatchdogLocalService = service;
        }

        /// <summary>
        /// Close connection to the agent on the platform
        /// </summary>
        public void Dispose()
        {
            // Stopping first keeps the thread from heartbeating or re-registering watchdogs while
            // they are being shut down.
            this.Stop();

            ArrayList localwatchdogs;
            lock (this.watchdogs)
            {
                // Copy under the lock so the shutdown calls below run without holding it.
                localwatchdogs = new ArrayList(this.watchdogs.Values);
            }
            foreach (AmtWatchdog watchdog in localwatchdogs)
            {
                // Only registered watchdogs hold a session sequence number from a successful
                // registration; the others get no shutdown call.
                if (watchdog.Registered)
                    this.AgentWatchdogShutdown(watchdog.agentID, watchdog.sessionSequenceNumber);
            }
            this.watchdogs.Clear();
            // With the service nulled, any later call that takes the local path throws inside its
            // try and returns FAILED_WEB_CALL.
            this.agentWatchdogLocalService.Dispose();
            this.agentWatchdogLocalService = null;
        }

        #region Watchdog handling

        /// <summary>
        /// Add a watchdog on AMT platform and register it
        /// </summary>
        public void AddWatchdog(AmtWatchdog watchDog)
        {
            lock (watchdogs)
            {
                // Indexer assignment replaces any watchdog already stored under the same agent ID
                // instead of throwing.
                watchdogs[watchDog.agentID] = watchDog;
            }
            ushort heartbeatTime;
            // Registration runs outside the lock; on failure the watchdog stays in the table
            // unregistered, and the heartbeat thread retries it on a later due pass.
            AmtCallStatus ret = AgentWatchdogRegister(watchDog.agentID, out watchDog.sessionSequenceNumber, out heartbeatTime);
            if (ret == AmtCallStatus.SUCCESS)
            {
                watchDog.agentHeartbeatTime = heartbeatTime;
                watchDog.Registered = true;
            }
        }

        /// <summary>
        /// Drops the watchdog from the table first, so the thread's re-registration check skips it.
        /// It then asserts shutdown whatever the Registered state, and clears the session state.
        /// </summary>
        public void RemoveWatchdog(AmtWatchdog watchDog)
        {
            lock (watchdogs)
            {
                watchdogs.Remove(watchDog.agentID);
            }
            this.AgentWatchdogShutdown(watchDog.agentID, watchDog.sessionSequenceNumber);
            watchDog.sessionSequenceNumber = 0;
            watchDog.Registered = false;
        }

        public void RemoveWatchdog(Guid watchdogId)
        {
            // An unknown ID returns without doing anything.
            AmtWatchdog watchdog = (AmtWatchdog)watchdogs[watchdogId];
            if (watchdog != null)
                this.RemoveWatchdog(watchdog);
        }

        public AmtWatchdog GetWatchdog(Guid watchdogId)
        {
            // Returns null for an unknown ID, and can return the internal watchdogs too, unlike
            // GetWatchdogs.
            return (AmtWatchdog)watchdogs[watchdogId];
        }
        /// <summary>
        /// Get a list of existing watchdogs
        /// </summary>
        public AmtWatchdog[] GetWatchdogs()
        {
            // The returned array is a new list of references; adding or removing entries in it
            // leaves the table untouched.
            ArrayList watchdogsArray = new ArrayList(watchdogs.Values);
            AmtWatchdog oppos = null;
            AmtWatchdog wdogNotify = null;
            AmtWatchdog cpuUsageNotify = null;
            foreach (AmtWatchdog wd in watchdogsArray)
            {
                if (wd.agentID.Equals(OutpostAgentGuid))
                    oppos = wd;
                if (wd.agentID.Equals(WatchdogNotificationGuid))
                    wdogNotify = wd;
                if (wd.agentID.Equals(CpuUsageNotificationGuid))
                    cpuUsageNotify = wd;
            }
            // do not send internal watchdogs
            if (oppos != null)
                watchdogsArray.Remove(oppos);
            if (wdogNotify != null)
                watchdogsArray.Remove(wdogNotify);
            if (cpuUsageNotify != null)
                watchdogsArray.Remove(cpuUsageNotify);
            return (AmtWatchdog[])watchdogsArray.ToArray(typeof(AmtWatchdog));
        }

        /// <summary>
        /// Because it works from GetWatchdogs, the internal watchdogs stay in the table.
        /// </summary>
        public void RemoveAllWatchdogs()
        {
            AmtWatchdog[] localwatchdogs = GetWatchdogs();
            foreach (AmtWatchdog watchdog in localwatchdogs)
            {
                RemoveWatchdog(watchdog);
            }
        }

        #endregion

        /// <summary>
        /// Heart beat is the call generating event in the agent
        ///     This call asserts presence of the requester agent.
        /// </summary>
        /// <returns>status of the call</returns>
        public AmtCallStatus AgentWatchdogHeartbeat(Guid agentID, uint sessionSequenceNumber)
        {
            // Each call builds a fresh AMT_AgentPresenceWatchdog on the WS-Management connection
            // and addresses it by DeviceID, the Base64 text of the GUID's 16 bytes in ToByteArray
            // order.
            if (system.WsMan != null)
                try
                {
                    AMT_AgentPresenceWatchdog watchdog = new AMT_AgentPresenceWatchdog(system.WsMan);
                    watchdog.DeviceID = Convert.ToBase64String(agentID.ToByteArray());
                    // The firmware's return value is cast straight to AmtCallStatus, so its codes
                    // are read as that enum's members.
                    return (AmtCallStatus)watchdog.AssertPresence((UInt32)sessionSequenceNumber);
                }
                catch (Exception ex)
                {
                    // Fault details are logged for WS-Management and CIM exceptions before the
                    // generic entry; the method then returns FAILED_WEB_CALL instead of
                    // rethrowing.
                    if (ex is Intel.Manageability.WSManagement.WSManException)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWatchdogLocal.AgentWatchdogHeartbeat WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Code.Value,
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Code.Subcode.Value,
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Detail.Text,
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Reason.Text));

                    if (ex is Intel.Manageability.Exceptions.CimException)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWatchdogLocal.AgentWatchdogHeartbeat CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Code.Value,
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Code.Subcode.Value,
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Detail.Text,
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Reason.Text));

                    //there was a serious unhandled exception
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtWatchdogLocal.AgentWatchdogHeartbeat", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            else
            {
                try
                {
                    // Local path: the raw 16 GUID bytes go to the service, and an exception
                    // becomes FAILED_WEB_CALL with no logging.
                    return (AmtCallStatus)agentWatchdogLocalService.AgentWatchdogHeartbeat(agentID.ToByteArray(), sessionSequenceNumber);
                }
                catch (Exception)
                {
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
        }

        /// <summary>
        /// Registers a software agent that is to perform periodic heartbeat calls
        /// </summary>
        /// <param name="AgentID">Contains caller-provided software agent ID of up to 128 bits</param>
        /// <param name="SessionSequenceNumber">Contains returned session sequence number. Used for subsequent heartbeat calls.</param>
        /// <param name="AgentHeartbeatTime">Contains agent watchdog timer in seconds that the software agent is to use when sending heartbeat packets. Warrior packet or reset resets the watchdog timers to the values held by this parameter</param>
        /// <returns>AMT_AGENT_WD_STATUS_ENUM</returns>
        public AmtCallStatus AgentWatchdogRegister(Guid agentID, out uint sessionSequenceNumber, out ushort agentHeartbeatTime)
        {
            // Same transport choice and DeviceID addressing as the heartbeat; the call hands back
            // the session sequence number and the heartbeat time in seconds.
            if (system.WsMan != null)
                try
                {
                    AMT_AgentPresenceWatchdog watchdog = new AMT_AgentPresenceWatchdog(system.WsMan);
                    watchdog.DeviceID = Convert.ToBase64String(agentID.ToByteArray());
                    return (AmtCallStatus)watchdog.RegisterAgent(out sessionSequenceNumber, out agentHeartbeatTime);
                }
                catch (Exception ex)
                {
                    if (ex is Intel.Manageability.WSManagement.WSManException)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWatchdogLocal.AgentWatchdogRegister WSMAN error", String.Format("WSMAN Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Code.Value,
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Code.Subcode.Value,
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Detail.Text,
                            ((Intel.Manageability.WSManagement.WSManException)ex).WSManFault.Reason.Text));

                    if (ex is Intel.Manageability.Exceptions.CimException)
                        AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.Error, "AmtWatchdogLocal.AgentWatchdogRegister CIM error", String.Format("CIM Fault\r\nCode: {0} (subcode: {1})\r\nDetail: {2}\r\nReason: {3}",
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Code.Value,
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Code.Subcode.Value,
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Detail.Text,
                            ((Intel.Manageability.Exceptions.CimException)ex).CimFault.Reason.Text));

                    //there was a serious unhandled exception
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtWatchdogLocal.AgentWatchdogRegister", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    // Callers pass their watchdog's own field as sessionSequenceNumber, so a
                    // failure sets it to 0; the zero heartbeat time is only copied by callers on
                    // SUCCESS.
                    sessionSequenceNumber = 0;
                    agentHeartbeatTime = 0;
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            else
            {
                try
                {
                    AmtCallStatus ret = (AmtCallStatus)agentWatchdogLocalService.AgentWatchdogRegister(agentID.ToByteArray(), out sessionSequenceNumber, out agentHeartbeatTime);
                    return ret;
                }
                catch (Exception)
                {
                    sessionSequenceNumber = 0;
                    agentHeartbeatTime = 0;
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
        }

        /// <summary>
        /// Asserts that the requesting software agent is shutting down
        /// </summary>
        /// <returns>status of the call</returns>
        public AmtCallStatus AgentWatchdogShutdown(Guid agentID, uint sessionSequenceNumber)
        {
            // Unlike registration and heartbeat, failures here get only the generic log entry,
            // without WS-Management or CIM fault details.
            if (system.WsMan != null)
                try
                {
                    AMT_AgentPresenceWatchdog watchdog = new AMT_AgentPresenceWatchdog(system.WsMan);
                    watchdog.DeviceID = Convert.ToBase64String(agentID.ToByteArray());
                    return (AmtCallStatus)watchdog.AssertShutdown((UInt32)sessionSequenceNumber);
                }
                catch (Exception ex)
                {
                    AmtDebugForm.LogEvent(this, AmtDebugForm.EventType.CallFailed, "AmtWatchdogLocal.AgentWatchdogShutdown", String.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                    System.Diagnostics.Debug.Print("EXCEPTION: {0} (type {1})", ex.Message, ex.GetType().ToString());
                    System.Diagnostics.Debug.Print("EXCEPTION STACK: {0}", ex.StackTrace);
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            else
            {
                try
                {
                    return (AmtCallStatus)agentWatchdogLocalService.AgentWatchdogShutdown(agentID.ToByteArray(), sessionSequenceNumber);
                }
                catch (Exception)
                {
                    return AmtCallStatus.FAILED_WEB_CALL;
                }
            }
        }

        /// <summary>
        /// Start the beat thread
        /// </summary>
        public void Start()
        {
            // Stopping any previous thread first means repeated Start calls replace the thread
            // instead of adding a second one.
            this.Stop();
            timerThread = new Thread(new ThreadStart(this.TimerThread));
            timerThread.Start();
        }

        /// <summary>
        /// Stop the beat thread
        /// </summary>
        public void Stop()
        {
            if (timerThread != null)
            {
                // Interrupt wakes the thread from its Sleep; the thread exits when timerThread no
                // longer refers to it or it catches ThreadInterruptedException.
                Thread oldThread = timerThread;
                timerThread = null;
                oldThread.Interrupt();
                // Join is skipped when Stop runs on the heartbeat thread itself, for example from
                // a WatchdogHeartbeat handler, since waiting on itself would never return.
                if (oldThread != Thread.CurrentThread)
                    oldThread.Join();
            }
        }

        /// <summary>
        /// Watchdog heartbeat thread
        /// </summary>
        private void TimerThread()
        {
            bool conditionMet;
            System.Collections.ArrayList localwatchdogs;
            ushort heartbeatTime;
            try
            {
                // The loop keeps running only while timerThread refers to this thread; Stop clears it.
                while (timerThread == Thread.CurrentThread)
                {
                    // The process list is taken once per pass and shared by every process
                    // condition checked in it.
                    System.Diagnostics.Process[] Processes = System.Diagnostics.Process.GetProcesses();

                    lock (this.watchdogs)
                    {
                        // Working on a copy lets calls and event handlers run without the lock
                        // held, while AddWatchdog or RemoveWatchdog change the table.
                        localwatchdogs = new ArrayList(this.watchdogs.Values);
                    }

                    foreach (AmtWatchdog w in localwatchdogs)
                    {
                        if (w.beat)
                        {
                            // Due when nextBeat is now or earlier.
                            if (w.nextBeat.CompareTo(DateTime.Now) <= 0)
                            {
                                conditionMet = false;
                                if (w.processCondition != null)
                                {
                                    foreach (System.Diagnostics.Process p in Processes)
                                    {
                                        if (p.ProcessName.CompareTo(w.processCondition) == 0)
                                        {
                                            conditionMet = true;
                                            break;
                                        }
                                    }
                                }
                                // The firmware is contacted when there is no process condition,
                                // except for the CPU-usage watchdog, or when the named process was
                                // found.
                                if ((w.processCondition == null && w.agentID != CpuUsageNotificationGuid) || conditionMet)
                                {
                                    if (w.Registered)
                                    {
                                        AmtCallStatus ret = AgentWatchdogHeartbeat(w.agentID, w.sessionSequenceNumber);
                                        w.lastState = ret;
                                        if (WatchdogHeartbeat != null)
                                            WatchdogHeartbeat(system, this, w, w.sessionSequenceNumber, ret);
                                        // On INVALID_HANDLE the watchdog is marked unregistered
                                        // and falls back to the 10-second default, so its next due
                                        // pass, about 5 seconds later, re-registers it.
                                        if (ret == AmtCallStatus.INVALID_HANDLE)
                                        {
                                            w.Registered = false;
                                            w.agentHeartbeatTime = 10;
                                        }
                                        // Advances after every heartbeat attempt whatever its
                                        // result, counting on from the number registration
                                        // returned.
                                        w.sessionSequenceNumber += 1;
                                        // send every agent watchdog lead time seconds
                                        w.nextBeat = DateTime.Now.AddSeconds(w.agentHeartbeatTime - HeartBeatLeadTime);
                                    }
                                    else
                                    {
                                        AmtCallStatus ret;
                                        lock (this.watchdogs)
                                        {
                                            // Skip a watchdog removed or replaced since the copy
                                            // was taken; the check and the registration share the
                                            // lock, so a concurrent RemoveWatchdog waits until the
                                            // new session number is stored.
                                            if (this.watchdogs[w.agentID] != w)
                                                continue;
                                            ret = AgentWatchdogRegister(w.agentID, out w.sessionSequenceNumber, out heartbeatTime);
                                        }
                                        // On failure agentHeartbeatTime keeps its previous value,
                                        // and the retry below is scheduled from it.
                                        if (ret == AmtCallStatus.SUCCESS)
                                            w.agentHeartbeatTime = heartbeatTime;
                                        // The notification watchdog raises Notification instead of
                                        // WatchdogHeartbeat, and only on recovery: a lastState of
                                        // FAILED_WEB_CALL followed by a successful registration
                                        // fires it once with the new heartbeat time.
                                        if (w.agentID.Equals(WatchdogNotificationGuid))
                                        {
                                            if ((w.lastState == AmtCallStatus.INVALID_HANDLE || w.lastState == AmtCallStatus.FAILED_WEB_CALL) && ret == AmtCallStatus.SUCCESS)
                                            {
                                                if (this.Notification != null)
                                                    this.Notification(this.system, w.agentHeartbeatTime);
                                            }
                                            w.lastState = ret;
                                            if (ret == AmtCallStatus.SUCCESS)
                                                w.Registered = true;
                                        }
                                        else
                                        {
                                            w.lastState = ret;
                                            if (WatchdogHeartbeat != null)
                                                WatchdogHeartbeat(system, this, w, w.sessionSequenceNumber, ret);
                                            if (ret == AmtCallStatus.SUCCESS)
                                                w.Registered = true;
                                        }
                                        // set the value for next beat
                                        // send every agent watchdog lead time seconds
                                        w.nextBeat = DateTime.Now.AddSeconds(w.agentHeartbeatTime - HeartBeatLeadTime);
                                    }
                                }
                                // Reported on every due pass while the process is missing;
                                // nextBeat is not advanced here, so the watchdog stays due and is
                                // checked again on each 2-second pass.
                                if (w.processCondition != null && !conditionMet)
                                {
                                    w.lastState = AmtCallStatus.NO_PROCESS;
                                    if (WatchdogHeartbeat != null)
                                        WatchdogHeartbeat(system, this, w, w.sessionSequenceNumber, AmtCallStatus.NO_PROCESS);
                                }
                            }
                        }
                        else
                        {
                            // A watchdog with beat off reports CALL_SKIPPED on every 2-second
                            // pass, whatever its nextBeat.
                            w.lastState = AmtCallStatus.CALL_SKIPPED;
                            if (this.WatchdogHeartbeat != null)
                                this.WatchdogHeartbeat(system, this, w, w.sessionSequenceNumber, AmtCallStatus.CALL_SKIPPED);
                        }
                    }
                    // Two-second pass interval; Interrupt from Stop ends this sleep with
                    // ThreadInterruptedException.
                    Thread.Sleep(1000 * 2);
                }
            }
            catch (ThreadInterruptedException)
            {
            }

            // Clears timerThread only if it still refers to this thread, so a thread started by a
            // newer Start is kept.
            Interlocked.CompareExchange(ref timerThread, null, Thread.CurrentThread);
        }
    }
}
