/**
DesktopReporter maintains a direct connection with OM's Desktop applicaton(s) to provide information such
as: Get user consent; send status; and request patch and reboot permissions. Note this class uses
Windows Communcation Foundation technology to connect to the desktop application of each user session.
**/
using System;
using System.Diagnostics;
using LANRITOR.OM.DesktopReporter.OMDesktopService;
using System.ServiceModel;
using System.ServiceModel.Description; // for IEndpointBehavior
using System.Threading; // for thread sleeping
using System.Timers;
using System.Security.Principal;  // for WindowsIdentity
using System.Data;
using System.IO;
using LANRITOR.Common.Configuration;
using Microsoft.Win32;
using log4net;
using System.Collections.Generic;  // for Dictionary

namespace LANRITOR.OM.Desktop
{
	public class DesktopReporter
	{
        const int MAXUSERCONSENTDELAY = 60000;  // one minute
        const int HEARTHBEAT = 180000; // three minuntes for checking for new desktop sessions
        const int FASTHEARTHBEAT = 60000; // one minute for checking for new desktop sessions during startup

        System.Timers.Timer m_timer; // for HeartBeat
        Process[] m_desktopProcs;
        int m_sessionChangeEvent;

        bool m_isServer;
        string m_wcfBinding;
        bool m_useServerRule;
        bool m_selfTestMode;
        bool m_hasInfo;
        bool m_userconsentFeature;
        int m_userconsentDelay;
        bool m_notifyiconFeature;
        bool m_notificationFeature;

		public int SessionChangeEvent
		{
			set { Interlocked.Exchange(ref m_sessionChangeEvent, value); }
		}

		public bool IsServer
		{
			get { return m_isServer; }
			set { m_isServer = value; }
		}

		public string WcfBinding
		{	
			get { return m_wcfBinding; }
			set { m_wcfBinding = value; }
		}

		public bool UseServerRule
		{	
			get { return m_useServerRule; }
			set { m_useServerRule = value; }
		}

		public bool SelfTestMode
		{	
			get { return m_selfTestMode; }
			set { m_selfTestMode = value; }
		}

		public bool HasInfo
		{	
			get { return m_hasInfo; }
		}

		public bool UserconsentFeature
		{
			get { return m_userconsentFeature; }
		}

		public int UserconsentDelay
		{
			get { return m_userconsentDelay; }
		}

		public bool NotifyiconFeature
		{
			get { return m_notifyiconFeature; }
		}

		public bool NotificationFeature
		{
			get { return m_notificationFeature; }
		}

		private static readonly ILog logger =
			LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		static volatile DesktopReporter m_instance = new DesktopReporter();

		private object m_syncLock = new Object();
        private int m_basePort = 6000; // base port number for OM desktop servers
		Dictionary<int, OMDesktopServiceClient> m_omdesktopServers = new Dictionary<int, OMDesktopServiceClient>(); // collection of open communciation with each active desktop

		private DesktopReporter()
		{
			if (logger.IsDebugEnabled)
            	logger.Debug("OMLStatusReport");

			Initialize();
		}

		public static DesktopReporter Instance
		{
			get
			{
				return m_instance;
			}
		}
        private void Initialize()
        {
			if (logger.IsDebugEnabled)
				logger.Debug("Initialize");

            WcfBinding = "netTcpBinding";
            SelfTestMode = false;
            m_userconsentDelay = MAXUSERCONSENTDELAY;

            m_timer = new System.Timers.Timer();

            if (GetConfigurationInfoFromXml())
            {
                m_hasInfo = true;
            }

            VerifyIsServer();
        }

        private Boolean GetConfigurationInfoFromXml()
        {
            try
            {
				if (logger.IsDebugEnabled)
					logger.Debug("GetConfigurationInfoFromXml");

	            Configurator configurator = new Configurator();
	            m_basePort = Convert.ToInt32(configurator.GetKey("MW/General", "DesktopReporterBasePort"));


                DataSet ds = new DataSet();

                string appPath = GetLANRITORDirectory();
                if(String.IsNullOrEmpty(appPath))
				{
					m_hasInfo = false;
					logger.Error("GetConfigurationInfoFromXml: %LPIMWOMRoot% not defined, can't load configuration");
                    return false;
                }
                ds.ReadXmlSchema(appPath + @"\omdesktop.xsd");
                ds.ReadXml(appPath + @"\omdesktop.xml");

                DataRowCollection drc;

                drc = ds.Tables["features"].Rows;
                if(drc.Count > 0)
                {
                    drc = ds.Tables["feature"].Rows;
                    foreach(DataRow dr in drc)
                    {
						switch((string) dr["featurename"])
						{
							case "userconsent":
								m_userconsentFeature = (bool) dr["featuresupport"];
								break;
							case "notifyicon":
								m_notifyiconFeature = (bool) dr["featuresupport"];
								break;
							case "notifyications":
								m_notificationFeature = (bool) dr["featuresupport"];
								break;
							default:
								break;
						}

                    }
					if (logger.IsDebugEnabled)
						logger.DebugFormat("GetConfigurationInfoFromXml - features: userconsent({0}) notifyicon({1}) notifications({2})", m_userconsentFeature, m_notifyiconFeature, m_notificationFeature);
                }

                drc = ds.Tables["userconsent"].Rows;
                if(drc.Count == 1)
                {
                    m_userconsentDelay = (int) drc[0]["ucdelay"];
					if (logger.IsDebugEnabled)
						logger.DebugFormat("GetConfigurationInfoFromXml - user consent: delay({0})", m_userconsentDelay);
                }
                else
                {
                    m_userconsentFeature =  false;
                }

                
            }
			catch (FileNotFoundException fex)
			{	
				logger.ErrorFormat("GetConfigurationFromXml: fex({0})", fex.Message);
                return false;
			}
			catch (DirectoryNotFoundException dex)
			{	
				logger.ErrorFormat("GetConfigurationFromXml: dex({0})", dex.Message);
                return false;
			}
			catch (Exception ex)
			{	
				logger.ErrorFormat("GetConfigurationFromXml: ex({0})", ex);
                return false;
			}

            m_hasInfo = true;
            return true;
        }

        // get the LANRITOR directory
        private string GetLANRITORDirectory()
        {
            string dir = null;

            dir = (string) Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Level Platforms\Managed Workplace\Onsite Manager\Install", @"Path", null); // .NET 2.0 style            
			if (string.IsNullOrEmpty(dir))
			{
				logger.Warn("GetLANRITORDirectory:  can't find LANRITOR bin directory in registry");
    			dir = Environment.ExpandEnvironmentVariables("%LPIMWOMRoot%");
				if (string.IsNullOrEmpty(dir) || dir.Equals("%LPIMWOMRoot%"))
				{
					logger.Error("GetLANRITORDirectory: can't find LANRITOR bin directory");
					return null;
				}
			}
			else
			{
				dir += @"bin\";
			}

			if (logger.IsDebugEnabled)
				logger.DebugFormat("GetLANRITORDirectory: application directory({0})", dir);

			return dir;

        }

        private void GetDesktopServers()
        {
			if (logger.IsDebugEnabled)
				logger.Debug("GetDesktopServers");

            lock (m_syncLock)
	        {
                OMDesktopServiceClient proxy = null;  // WCF proxy to each desktop
                Dictionary<int, OMDesktopServiceClient> activeProxies = new Dictionary<int, OMDesktopServiceClient>();
                Dictionary<int, OMDesktopServiceClient> staleProxies = new Dictionary<int, OMDesktopServiceClient>(m_omdesktopServers);
                
                Interlocked.Exchange(ref m_sessionChangeEvent, 0); // don't process anymore Sessions Change events

                // Obtain all instances of the OMDesktop process
                // as there could be one for each user who is logged on
                if (m_desktopProcs != null)
                {
                    foreach (Process oldProc in m_desktopProcs)
                    {
                        if (oldProc != null)
                            oldProc.Dispose();
                    }
                }
                m_desktopProcs = Process.GetProcessesByName("OMDesktop");

                foreach (Process desktopProc in m_desktopProcs)
                {
                    if (desktopProc != null && !desktopProc.HasExited)
                    {
                        if (staleProxies.TryGetValue(desktopProc.SessionId, out proxy))  // already have one already connected
                        {	
                            staleProxies.Remove(desktopProc.SessionId);
                            if (proxy.State == CommunicationState.Opened) //  still attached save it
                            {
                                activeProxies.Add(desktopProc.SessionId, proxy);
								if (logger.IsDebugEnabled)
									logger.DebugFormat("ConnectToDesktop: saved active session({0})", desktopProc.SessionId);
                            }
                            else // closed or faulted, re-open communication
                            {
                                proxy = null;
                                if (OpenConnectionToDesktop(desktopProc.SessionId, out proxy))
                                {
                                    activeProxies.Add(desktopProc.SessionId, proxy);
									if (logger.IsDebugEnabled)
										logger.DebugFormat("ConnectToDesktop: reconnected session({0})", desktopProc.SessionId);
                                }
                                else
                                {
									Interlocked.Exchange(ref m_sessionChangeEvent, 1);  // Recall, something went wrong, re-try on next SendStatus
									logger.ErrorFormat("ConnectToDesktop: failed to re-connect to session ({0})", desktopProc.SessionId);
                                }
                            }
                        }
                        else
                        {
                            proxy = null;
                            if (OpenConnectionToDesktop(desktopProc.SessionId, out proxy))
                            {
                                activeProxies.Add(desktopProc.SessionId, proxy);  // first time we seen this desktop session
								if (logger.IsDebugEnabled)
									logger.DebugFormat("ConnectToDesktop: new session({0})", desktopProc.SessionId);
                            }
                            else
                            {
								Interlocked.Exchange(ref m_sessionChangeEvent, 1);  // Recall, something went wrong, re-try on next SendStatus
								logger.ErrorFormat("ConnectToDesktop: failed to open new session({0})", desktopProc.SessionId);
                            }
                        }
                    }
                }

                // cleanup stale references

				foreach (KeyValuePair<int, OMDesktopServiceClient> kvp in staleProxies)
				{
					if (kvp.Value != null)
					{
						try
						{
							kvp.Value.Abort();
						}
						catch (Exception ex)
						{
							logger.ErrorFormat("Error closing channel user session. status({0}) error({1})", kvp.Value.State, ex);
						}
					}
				} 

                staleProxies.Clear();  // remove all entries
                m_omdesktopServers = activeProxies;   // we are the winner!
            }
        }

        private void CloseAllConnectionsToDesktop()
        {
			if (logger.IsDebugEnabled)
				logger.Debug("CloseAllConnectionsToDesktop");
            
            lock (m_syncLock)
            {
				foreach (KeyValuePair<int, OMDesktopServiceClient> kvp in m_omdesktopServers)
				{
					if (kvp.Value != null)
					{
						CloseConnectionToDesktop(kvp.Key);
					}
				}
			} 
        }

        private void CloseConnectionToDesktop(Int32 sessionId)
        {
			if (logger.IsDebugEnabled)
				logger.DebugFormat("CloseConnectionToDesktop:  disconnect session({0})", sessionId);

			OMDesktopServiceClient proxy = null;
			m_omdesktopServers.TryGetValue(sessionId, out proxy);

			if (proxy != null)
			{
				try
				{
					proxy.Abort();
				}
				catch (Exception ex)
				{
					logger.ErrorFormat("CloseConnectionToDesktop:  session({0}) status({1}) ex({2})", sessionId, proxy.State, ex);	
				}
			}
			else
			{
				logger.Error("CloseConnectionToDesktop: WCF proxy should never be null");
			}

        }

        private Boolean OpenConnectionToDesktop(Int32 sessionId, out OMDesktopServiceClient proxy)
        {
			if (logger.IsDebugEnabled)
				logger.DebugFormat("OpenConnectionToDesktop:  session({0})", sessionId);

            proxy = null;
			String desktopProxy = null;

			try
			{
                if(String.Equals(WcfBinding, "netTcpBinding"))
                {
                    desktopProxy = String.Format("{0}:{1}/OMDesktopService", "net.tcp://127.0.0.1", (m_basePort + sessionId));

					proxy = new OMDesktopServiceClient(new System.ServiceModel.NetTcpBinding("NetTcpBinding_IOMDesktopService"), new EndpointAddress(desktopProxy));
                }
                else if(String.Equals(WcfBinding, "netPipeBinding"))
                {
                    desktopProxy = String.Format("{0}-{1}", "net.pipe://127.0.0.1/A1762291-2A34-440A-A6D3-F8663332865D", sessionId.ToString());

					proxy = new OMDesktopServiceClient(new System.ServiceModel.NetNamedPipeBinding(), new EndpointAddress(desktopProxy));
                }
                else
                {
					logger.ErrorFormat("{0} binding is not supported", WcfBinding);
                    return false;
                }

	            if (logger.IsDebugEnabled)
			    {
    				logger.DebugFormat("OpenConnectionToDesktop:  name({0}) address({1})", proxy.Endpoint.Name, proxy.Endpoint.Address.Uri.ToString());
				    // Iterate over the endpoint behaviors and display their types.
				    logger.Debug("List all behaviors:");
				    foreach (IEndpointBehavior behavior in proxy.Endpoint.Behaviors)
				    {
					    logger.DebugFormat("\tBehavior: {0}", behavior.ToString());
				    }
			    }

				if (proxy.IsOnline())
				{
	                if (logger.IsInfoEnabled)
		                logger.InfoFormat("OpenConnectionToDesktop - session({0}) is online", sessionId); // still connected
				}
				else
				{
	                if (logger.IsInfoEnabled)
		                logger.InfoFormat("OpenConnectionToDesktop - session({0}) is not online", sessionId);
				}

            }
			catch (System.TimeoutException tex)
			{
				logger.WarnFormat("OpenConnectionToDesktop : status({0}) TimeoutException({1})", proxy.State.ToString(), tex.Message);
			}
			catch (System.ServiceModel.FaultException fex)
			{
				logger.ErrorFormat("OpenConnectionToDesktop : status({0}) FaultException({1})", proxy.State.ToString(), fex.Message);
			}
			catch (System.ServiceModel.EndpointNotFoundException enfex)
			{
				logger.ErrorFormat("OpenConnectionToDesktop : status({0}) EndpointNotFoundException({1})", proxy.State.ToString(), enfex);
			}
			catch (System.ServiceModel.CommunicationException cex)
			{
				logger.ErrorFormat("OpenConnectionToDesktop : status({0}) CommunicationException({1})", proxy.State.ToString(), cex); 
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("OpenConnectionToDesktop : exception({0})", ex); 
			}
            finally
            {
                if(proxy != null && proxy.State == CommunicationState.Faulted)
                {
                    proxy.Abort(); // close channel and never retry
                    proxy = null;
                }
            }

            if (proxy != null && proxy.State == CommunicationState.Opened)
            {
                return true;
            }

            return false;   // all retry attempts failed
        }

/**
	@fn	 Boolean VerifyIsServer()
	@brief	check if this computer is Windows server product type.
	@return	BOOLEAN true: is server
**/
		private Boolean VerifyIsServer()
		{
            IsServer = false;

            // Get product type (workstation or server)
            string strProductType = (string) Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", null);
            if (strProductType.Equals("ServerNT") || strProductType.Equals("LanmanNT"))  // for NT group is all servers products, but for 2000 its serverNT
            {
                IsServer = true;
            }

			if (logger.IsDebugEnabled)
				logger.DebugFormat("CheckIServer:  server({0})", IsServer.ToString());

            return IsServer;
        }

        /**
        @brief Refresh connections to Active desktop servers
        **/
		public void ReFreshActiveServers()
		{
			if (logger.IsDebugEnabled)
				logger.Debug("ReFreshActiveServers");

			m_timer.Stop();
            
            GetConfigurationInfoFromXml(); // OM may be installed 
            Interlocked.Exchange(ref m_sessionChangeEvent, 1);

            m_timer.Interval = FASTHEARTHBEAT; // short to force refresh WCF proxies quickly
            m_timer.Start();
		}

		public void StartReporting()
		{
			if (logger.IsDebugEnabled)
				logger.Debug("StartReporting");

            m_timer.Interval = HEARTHBEAT; 
            m_timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            m_timer.Start();

            Interlocked.Exchange(ref m_sessionChangeEvent, 1); // current Sessions haven't been processed
            SendStatus(OMLSTATUS.OML_STARTED);
		}

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
			if (logger.IsDebugEnabled)
				logger.Debug("OnTimedEven");
            
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = "DesktopReporterOnTimedEvent";
            if (m_timer.Interval == FASTHEARTHBEAT)
            {
                m_timer.Interval = HEARTHBEAT;
            }

            if (!SelfTestMode)
            {
                SendStatus(OMLSTATUS.OML_RUNNING);
            }
        }

        /**
        When a StopReporting is issued, it means OM is shutting down or the Reporting channel is bad.
        **/
        public void StopReporting()
        {
			if (logger.IsDebugEnabled)
				logger.Debug("StopReporting");

            m_timer.Stop();
            m_timer.Elapsed -= new ElapsedEventHandler(OnTimedEvent);

            SendStatus(OMLSTATUS.OML_STOPPED);
            CloseAllConnectionsToDesktop();
        }

        public AllowDenyResult GetUserConsent()
        {
            return GetUserConsent(new UserConsentCredentials());
        }

        /**
        @brief Ask the active desktop sessions for user consent.
        @returns No by default; Yes when no one is logged on or the server rule applies.
        **/
        public AllowDenyResult GetUserConsent(UserConsentCredentials ucc)
        {
            AllowDenyResult resultOut;  // default action is to deny
			resultOut = AllowDenyResult.No;  // default action is to deny

			if (logger.IsDebugEnabled)
				logger.Debug("GetUserConsent");

            if (IsServer && UseServerRule)
            {
                return AllowDenyResult.Yes; 
            }

			try
			{
		        // we don't refresh all servers here as those could be mixed with long lived process
		        // besides, on patching, we we want to give a chance other processes to shutdown
				// must be done on the first call due to server starts desktop exe on startup
				if (m_sessionChangeEvent == 1)
				{
					GetDesktopServers(); // some desktops may have opened/closed a session
				}

				if (m_desktopProcs.Length == 0)
				{
					if (logger.IsDebugEnabled)
						logger.Debug("GetUserConsent: no user sessisons logged on");

					Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
					return AllowDenyResult.Yes; // no one logged on, don't block when we can't ask
				}

				foreach (KeyValuePair<int, OMDesktopServiceClient> kvp in m_omdesktopServers)
				{
					if (kvp.Value.State == CommunicationState.Opened)
					{
						try
						{
							if (logger.IsDebugEnabled)
								logger.DebugFormat("GetUserConsent issued:  endpoint({0})", kvp.Value.Endpoint.Address.Uri.ToString());

							resultOut = kvp.Value.GetUserConsent(ucc);

			                if (logger.IsDebugEnabled)
				                logger.DebugFormat("GetUserConsent results: result({0})", resultOut.ToString());


							// if we have a definitive answer, send this back and exit multiple session loop
							// otherwise wait to hear back from the other sessions.
							if (resultOut == AllowDenyResult.No || resultOut == AllowDenyResult.Yes)
							{
								break;
							}
						}
						catch (System.TimeoutException tex)
						{
							logger.WarnFormat("GetUserConsent : TimeoutException({0})", tex.Message); 
						}
						catch (System.ServiceModel.FaultException fex)
						{
							logger.ErrorFormat("GetUserConsent :FaultException({0})", fex.Message); 
						}
						catch (System.ServiceModel.EndpointNotFoundException enfex)
						{
							Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
							logger.ErrorFormat("GetUserConsent : EndpointNotFoundException({0})", enfex.Message); 
						}
						catch (System.ServiceModel.CommunicationException cex)
						{
							if (logger.IsDebugEnabled)
								logger.DebugFormat("GetUserConsent : CommunicationException({0})", cex.Message); 
						}
						catch (Exception ex)
						{
							logger.ErrorFormat("GetUserConsent : exception({0})", ex.Message); 
						}
						finally
						{
							if(kvp.Value != null && kvp.Value.State != CommunicationState.Opened)
							{
								if(kvp.Value.State != CommunicationState.Closed)
								{
									logger.InfoFormat("GetUserConsent: closing faulted channel");
									kvp.Value.Abort(); // close channel and never retry
								}

								Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
							}
						}
					}
					else
					{
						Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
					}
				}
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("GetUserConsent : unexpected exception({0})", ex.Message); 
				resultOut = AllowDenyResult.CommunicationError;
			}
		       
            return resultOut;
        }

        /**
        @brief send the status to each active desktop session
        **/
        public void SendStatus(OMLSTATUS status)
        {
			if (logger.IsDebugEnabled)
				logger.DebugFormat("SendStatus: status({0})", status.ToString());

            if(!m_notifyiconFeature)
            {
                return;
            }

			try
			{
				if (m_sessionChangeEvent == 1)
				{
					GetDesktopServers(); // some desktops may have opened/closed a session
				}
        
		        foreach (KeyValuePair<int, OMDesktopServiceClient> kvp in m_omdesktopServers)
		        {
			        if (kvp.Value.State == CommunicationState.Opened)
			        {
				        try
				        {
					        if (logger.IsDebugEnabled)
						        logger.DebugFormat("SendStatus:  status({0}) session({1})", status.ToString(), kvp.Value.Endpoint.Address.Uri.ToString());

                            
					        kvp.Value.OmStatus(status);
				        }
						catch (System.TimeoutException tex)
						{
							logger.WarnFormat("SendStatus : status({0}) TimeoutException({1})", status.ToString(), tex.Message); 
						}
						catch (System.ServiceModel.FaultException fex)
						{
							logger.ErrorFormat("SendStatus : status({0}) FaultException({1})", status.ToString(), fex.Message); 
						}
						catch (System.ServiceModel.EndpointNotFoundException enfex)
						{
							Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
							logger.ErrorFormat("SendStatus : status({0}) EndpointNotFoundException({1})", status.ToString(), enfex.Message); 
						}
						catch (System.ServiceModel.CommunicationException cex)
						{
							if (logger.IsDebugEnabled)
								logger.DebugFormat("SendStatus : status({0}) CommunicationException({1})", status.ToString(), cex.Message); 
						}
						catch (Exception ex)
						{
							logger.ErrorFormat("SendStatus : status({0}) exception({1})", status.ToString(), ex.Message); 
						}
						finally
						{
							if(kvp.Value != null && kvp.Value.State == CommunicationState.Faulted)
							{
								logger.InfoFormat("SendStatus: closing faulted channel");
								kvp.Value.Abort(); // close channel and never retry
								Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
							}
						}
					}
					else
					{
						Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
					}
				}
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("SendStatus : unexpected exception({0})", ex.Message); 
			}
        }

		public WUANotifierResult_SelectedPatches RequestPermission(WUANotificationInfo info)
		{
			WUANotifierResult_SelectedPatches ucResult = new WUANotifierResult_SelectedPatches();
			ucResult.wuaNotifierResult = WUANotifierResult.Error; // default if something when wrong!

			if (logger.IsDebugEnabled)
				logger.Debug("RequestPermission: starting");

			GetDesktopServers(); // some desktops may have opened/closed a session

			if (m_desktopProcs.Length == 0)
			{
				if (logger.IsDebugEnabled)
					logger.Debug("RequestPermission: no one logged on");

				ucResult.wuaNotifierResult = WUANotifierResult.Error;
				return ucResult;
			}

			if (m_omdesktopServers.Count == 0)
			{
				if (logger.IsDebugEnabled)
					logger.Debug("RequestPermission: no active servers");
			}

            var workers = new List<PermissionWorker>();
            var handles = new List<ManualResetEvent>();

            foreach (var item in m_omdesktopServers)
            {
                try
                {
                    var callbackWorker = new PermissionWorker(item.Value, info);
                    callbackWorker.Start();
                    workers.Add(callbackWorker);
                    handles.Add(callbackWorker.AsyncWaitHandle); // once all have hit then we can stop on the first one that hits
                }
                catch (Exception ex)
                {
                    logger.Error("RequestPermission: error", ex);
                }
            }

            if (workers.Count > 0)
            {
                var handlesToWaitFor = handles.ToArray();
                WaitHandle.WaitAny(handlesToWaitFor, TimeSpan.FromMinutes(55));

                foreach (var worker in workers)
                {
                    if (worker.Result.HasValue)
                        ucResult = worker.selectedResult;
                    worker.Cancel();
                }
            }
            CancelPatchNotifications(); // some desktops may have opened/closed a session

			return ucResult;
		}       

		public void CancelPatchNotifications()
		{
            OMDesktopServiceClient proxy = null;  // WCF proxy to each desktop

            GetDesktopServers(); // some desktops may have opened/closed a session

            foreach (KeyValuePair<int, OMDesktopServiceClient> kvp in m_omdesktopServers)
            {
                proxy = kvp.Value;

                if (proxy.State == CommunicationState.Opened)
                {
	                try
	                {
                        proxy.CancelPatchNotifications(); 
	                }
					catch (System.TimeoutException tex)
					{
						logger.WarnFormat("CancelPatchNotifications : TimeoutException({0})", tex.Message); 
					}
					catch (System.ServiceModel.FaultException fex)
					{
						logger.ErrorFormat("CancelPatchNotifications : FaultException({0})", fex.Message); 
					}
					catch (System.ServiceModel.EndpointNotFoundException enfex)
					{
						Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
						logger.ErrorFormat("CancelPatchNotifications : EndpointNotFoundException({0})", enfex.Message); 
					}
					catch (System.ServiceModel.CommunicationException cex)
					{
						if (logger.IsDebugEnabled)
							logger.DebugFormat("CancelPatchNotifications : CommunicationException({0})", cex.Message); 
					}
				}
				else
				{
					Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
				}
			}

		}  

		public WUANotifierResult NotifyRebootRequired()
		{
            WUANotifierResult ucResult = WUANotifierResult.Error; // default if something when wrong!

			if (logger.IsDebugEnabled)
				logger.Debug("NotifyRebootRequired: starting");

			GetDesktopServers(); // some desktops may have opened/closed a session

			if (m_desktopProcs.Length == 0)
			{
				if (logger.IsDebugEnabled)
					logger.Debug("NotifyRebootRequired: no one logged on");

                ucResult = WUANotifierResult.Ok;
				return ucResult;
			}

			if (m_omdesktopServers.Count == 0)
			{
				if (logger.IsDebugEnabled)
					logger.Debug("NotifyRebootRequired: no active servers");
			}

            var workers = new List<PoliteRebootWorker>();
            var handles = new List<ManualResetEvent>();

            foreach (var item in m_omdesktopServers)
            {
                try
                {
                    var callbackWorker = new PoliteRebootWorker(item.Value);
                    callbackWorker.Start();
                    workers.Add(callbackWorker);
                    handles.Add(callbackWorker.AsyncWaitHandle); // once all have hit then we can stop on the first one that hits
                }
                catch (Exception ex)
                {
                    logger.Error("NotifyRebootRequired: error", ex);
                }
            }

            if (workers.Count > 0)
            {
                var handlesToWaitFor = handles.ToArray();
                WaitHandle.WaitAny(handlesToWaitFor, TimeSpan.FromMinutes(55));

                foreach (var worker in workers)
                {
                    if (worker.Result.HasValue)
                        ucResult = worker.Result.Value;
                    worker.Cancel();
                }
            }
            CancelPatchNotifications(); // some desktops may have opened/closed a session

			return ucResult;
		}

        public WUANotifierResult NotifyRebootRequired(RebootInfo rebootInfo)
        {
            WUANotifierResult ucResult = WUANotifierResult.Error; // default if something when wrong!

			if (logger.IsDebugEnabled)
				logger.Debug("NotifyRebootRequiredWithInfo: starting");

			GetDesktopServers(); // some desktops may have opened/closed a session

			if (m_desktopProcs.Length == 0)
			{
				if (logger.IsDebugEnabled)
					logger.Debug("NotifyRebootRequiredWithInfo: no one logged on");

                ucResult = WUANotifierResult.Ok;
				return ucResult;
			}

			if (m_omdesktopServers.Count == 0)
			{
				if (logger.IsDebugEnabled)
					logger.Debug("NotifyRebootRequiredWithInfo: no active servers");
			}

            var workers = new List<ForcedRebootWorker>();
            var handles = new List<ManualResetEvent>();

            foreach (var item in m_omdesktopServers)
            {
                try
                {
                    // note a seperate instance needed for each Session
                    var callbackWorker = new ForcedRebootWorker(item.Value, rebootInfo);
                    callbackWorker.Start();
                    workers.Add(callbackWorker);
                    handles.Add(callbackWorker.AsyncWaitHandle); // once all have hit then we can stop on the first one that hits
                }
                catch (Exception ex)
                {
                    logger.Error("NotifyRebootRequiredWithInfo: error", ex);
                }
            }

            if (workers.Count > 0)
            {
                var handlesToWaitFor = handles.ToArray();
                WaitHandle.WaitAny(handlesToWaitFor, TimeSpan.FromMinutes(55));

                foreach (var worker in workers)
                {
                    if (worker.Result.HasValue)
                        ucResult = worker.Result.Value;
                    worker.Cancel();
                }
            }
            GetDesktopServers(); // some desktops may have opened/closed a session

            foreach (var item in m_omdesktopServers)
            {
                if (item.Value.State == CommunicationState.Opened)
                {
	                try
	                {
                        item.Value.CancelPatchNotifications(); 
	                }
					catch (System.TimeoutException tex)
					{
						logger.WarnFormat("NotifyRebootRequired : TimeoutException({0})", tex.Message); 
					}
					catch (System.ServiceModel.FaultException fex)
					{
						logger.ErrorFormat("NotifyRebootRequired : FaultException({0})", fex.Message); 
					}
					catch (System.ServiceModel.EndpointNotFoundException enfex)
					{
						Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
						logger.ErrorFormat("NotifyRebootRequired : EndpointNotFoundException({0})", enfex.Message); 
					}
					catch (System.ServiceModel.CommunicationException cex)
					{
						if (logger.IsDebugEnabled)
							logger.DebugFormat("NotifyRebootRequired : CommunicationException({0})", cex.Message); 
					}
				}
				else
				{
					Interlocked.Exchange(ref m_sessionChangeEvent, 1); // Recall, something went wrong, re-try on next SendStatus
				}
			}

			return ucResult;
		}

        public void SubmitProgress(WUAProgressInfo info)
		{
		}
	} // end of class
} // end of namespace
