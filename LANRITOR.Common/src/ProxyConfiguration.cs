/*
 * Holds proxy settings for outgoing HTTP traffic and loads and saves them under a machine-wide
 * registry key, storing the password encrypted. It turns those settings into a WebProxy.
 * BuildDefaultWebProxy builds a process-wide proxy once and caches it in a static property that
 * Test also uses, while BuildWebProxy builds a fresh proxy on every call. LoadSettings or the
 * setters must run before either builder, since both read the instance fields.
 */
using log4net;
using IXTADOR.Common.Encryption;
using System;
using System.Net;
using System.Reflection;
using Microsoft.Win32;

namespace LANRITOR.Common
{
	public class ProxyConfiguration
	{
		private bool m_enableProxy;
		private string m_serverAddress;
		private AuthenticationSchemes m_authenticationType;
		private string m_userName;
		private string m_password;
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Set once under cacheLock. After that, every instance's BuildDefaultWebProxy returns the
		/// first proxy built, whatever that instance's own settings are.
		/// </summary>
		private static bool hasCachedProxyBeenBuilt = false;
		private static object cacheLock = new object();

		/// <summary>
		/// Target of the connection test, resolved on each read.
		/// </summary>
		public string TEST_SERVER_URL
		{
			get
			{
				return SCLocatorHelper.GetSCLocatorURL();
			}
		}

		public bool EnableProxy
		{
			get { return m_enableProxy; }
			set { m_enableProxy = value; }
		}

		public string ServerAddress
		{
			get { return m_serverAddress; }
			set { m_serverAddress = value; }
		}

		public AuthenticationSchemes AuthenticationType
		{
			get { return m_authenticationType; }
			set { m_authenticationType = value; }
		}

		public string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}

		public string Password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		public static IWebProxy CachedProxy { get; private set; }

		public ProxyConfiguration() { }

		/// <summary>
		/// Throws when the key is missing, since it must be opened for writing. When the proxy is
		/// disabled only UseProxyServer is written, so earlier server and credential values stay in
		/// place.
		/// </summary>
		public void PersistSettings()
		{
			RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode("Software\\Level Platforms\\Managed Workplace"), true);

			//如果没有找到注册表
			if (rk == null)
			{
				throw new Exception("Error happens while opening the registry Software\\Level Platforms\\Managed Workplace");
			}
			try
			{
			if (EnableProxy)
			{
				String Auth = "";
				if (this.AuthenticationType == AuthenticationSchemes.Basic)
					Auth = "Basic";
				else if (this.AuthenticationType == AuthenticationSchemes.Digest)
					Auth = "Digest";
				else if (this.AuthenticationType == AuthenticationSchemes.Negotiate)
					Auth = "Negotiate";
				String strPassword = EncryptionUtil.AsymmetricEncryptString(Password, false, true);
				rk.SetValue("ProxyServer", ServerAddress.Split(':')[0] + ":" + ServerAddress.Split(':')[1]);
				rk.SetValue("ProxyServerPort", ServerAddress.Split(':')[2]);
				rk.SetValue("ProxyServerUsername", UserName);
				rk.SetValue("ProxyServerPassword", strPassword);
				rk.SetValue("AuthenticationType", Auth);
			}
			// Written as lowercase "true" or "false", which Boolean.Parse in LoadSettings reads
			// back.
			rk.SetValue("UseProxyServer", EnableProxy.ToString().ToLower());
			}
			finally
			{
				rk.Close();
			}
		}

		/// <summary>
		/// Sends one request through CachedProxy with a 10-second timeout and only logs the
		/// outcome; errors are logged and never thrown.
		/// </summary>
		public void Test()
		{
			try
			{
				String URL = TEST_SERVER_URL;
				logger.InfoFormat("Performing connection test to {0}.", URL);
				Uri sendTo = new Uri(URL);

				WebRequest connection = null;
				WebResponse response = null;
				connection = WebRequest.Create(URL);
				connection.Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;
				connection.Proxy = CachedProxy;
				if (CachedProxy != null)
				{
					Uri proxyForURI = CachedProxy.GetProxy
						(new Uri(TEST_SERVER_URL));
					Uri directUri = new Uri(TEST_SERVER_URL);
					// GetProxy returns the destination itself when the proxy is bypassed, so this
					// message appears only when a proxy is actually used.
					if (proxyForURI != directUri)
					{
						logger.InfoFormat("Using proxy {0} for HTTP/HTTPS communications.", proxyForURI);
					}
				}
				response = connection.GetResponse();
				response.Close();
			}
			catch (Exception ex)
			{
				logger.Error("Error performing connection test.", ex);
			}
		}

		/// <summary>
		/// A missing key, or UseProxyServer not set to true, disables the proxy and leaves the
		/// other fields at their current values. Server and port are rejoined with a colon, the
		/// reverse of PersistSettings.
		/// </summary>
		public void LoadSettings()
		{
			RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode("Software\\Level Platforms\\Managed Workplace"));
			if (rk == null)
			{
				EnableProxy = false;
				return;
			}
			if (Boolean.Parse(rk.GetValue("UseProxyServer", "false").ToString()))
			{
				EnableProxy = true;
				ServerAddress = rk.GetValue("ProxyServer", "")
					+ ":" + rk.GetValue("ProxyServerPort", "");
				UserName = rk.GetValue("ProxyServerUsername", "").ToString();
				Password = EncryptionUtil.AsymmetricDecryptString(rk.GetValue("ProxyServerPassword", "").ToString(), false, true);
				String Auth = rk.GetValue("AuthenticationType", "").ToString();
				// An unrecognised scheme name leaves AuthenticationType unchanged. On a new
				// instance that value is None, so no credentials get attached.
				if (Auth == "Basic")
					this.AuthenticationType = AuthenticationSchemes.Basic;
				else if (Auth == "Digest")
					this.AuthenticationType = AuthenticationSchemes.Digest;
				else if (Auth == "Negotiate")
					this.AuthenticationType = AuthenticationSchemes.Negotiate;
			}
			else
			{
				EnableProxy = false;
			}
			rk.Close();
		}

		/// <summary>
		/// Double-checked locking: the outer test skips the lock once the proxy is built, and the
		/// inner test stops two threads that both passed the outer one from building twice.
		/// </summary>
		public IWebProxy BuildDefaultWebProxy()
		{
			if (!hasCachedProxyBeenBuilt)	//no duplicates
			{
				lock (cacheLock)
				{					
					if (!hasCachedProxyBeenBuilt)	//no race condition
					{					
						IWebProxy wp;

						if (EnableProxy)
						{
							wp = new WebProxy(ServerAddress);
							if (this.AuthenticationType != AuthenticationSchemes.None)
							{
								NetworkCredential nc;
								if (UserName.Contains("\\") || UserName.Contains("/"))
								{
									nc = new NetworkCredential(UserName.Split('\\', '/')[1], Password, UserName.Split('\\', '/')[0]);
								}
								else
								{
									nc = new NetworkCredential(UserName, Password);
								}
								String auth = "";
								if (this.AuthenticationType == AuthenticationSchemes.Basic)
									auth = "Basic";
								else if (this.AuthenticationType == AuthenticationSchemes.Digest)
									auth = "Digest";
								else if (this.AuthenticationType == AuthenticationSchemes.Negotiate)
									auth = "Negotiate";

								CredentialCache cc = new CredentialCache();
								cc.Add(new Uri(ServerAddress), auth, nc);

								// The credential cache ties the credential to the mapped scheme
								// and is used only when a scheme name was found; otherwise the
								// bare credential is used.
								wp.Credentials = auth.Length > 0 ? (ICredentials)cc : nc;
							}
						}
						else
						{ 
							// When the proxy is disabled, the settings fall back to the system
							// default proxy.
							wp = System.Net.WebRequest.DefaultWebProxy;
						}

						CachedProxy = wp;
						hasCachedProxyBeenBuilt = true;

						// The test runs inside the lock, so when debug logging is on, other
						// callers wait for it to finish.
						if (logger.IsDebugEnabled)
						{
							Test();
						}
					}
				}
			}

			return CachedProxy;
		}

		/// <summary>
		/// Unlike BuildDefaultWebProxy, this caches nothing. Disabled settings give an empty
		/// WebProxy with no address rather than the system default.
		/// </summary>
		public WebProxy BuildWebProxy()
		{
			WebProxy useWP;
			if (EnableProxy)
			{
				useWP = new WebProxy(ServerAddress);
				if (this.AuthenticationType != AuthenticationSchemes.None)
				{
					NetworkCredential nc;
					if (UserName.Contains("\\") || UserName.Contains("/"))
					{
						nc = new NetworkCredential(UserName.Split('\\', '/')[1], Password, UserName.Split('\\', '/')[0]);
					}
					else
					{
						nc = new NetworkCredential(UserName, Password);
					}
					String auth = "";
					if (this.AuthenticationType == AuthenticationSchemes.Basic)
						auth = "Basic";
					else if (this.AuthenticationType == AuthenticationSchemes.Digest)
						auth = "Digest";
					else if (this.AuthenticationType == AuthenticationSchemes.Negotiate)
						auth = "Negotiate";

					CredentialCache cc = new CredentialCache();
					cc.Add(useWP.Address, auth, nc);

					useWP.Credentials = auth.Length > 0 ? (ICredentials)cc : nc;
				}
			}
			else
			{
				useWP = new WebProxy();
			}
			return useWP;
		}

	}
}
