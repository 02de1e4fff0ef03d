/*
 * Submits support tickets and fetches a device-overview link through a WCF ticket service, using
 * one static channel factory and one static channel that every connect attempt replaces.
 * ConnectToTicketService trims the messaging URL, applies proxy and TLS settings, and builds a
 * binary-encoded HTTP or HTTPS binding from CreateNetHttpBinding. It then opens a channel and
 * probes it with IsOnline. SubmitTicket and GetDeviceOverviewDeepLinkUrl each try the configured
 * URL first, then fall back to a URL looked up by customer GUID through SCLocatorUtil, make one
 * service call and close the channel. The static fields are shared by all callers, so each public
 * call leaves them pointing at its own channel.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;
using System.IO;


// Logger
using log4net;

// Resource Strings

using System.Reflection;
using System.Net.Security;
using System.Net;

using System.Windows.Forms; // for MessageBox

using LANRITOR.PSAFramework; // for WSDualHttpbindings
using LANRITOR.Common;

namespace LANRITOR.OM.Desktop.Wcf
{
    public class TicketProxy
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Channel from the latest CreateChannel; it stays assigned after a failed open or a false
        /// IsOnline, so callers check its state before reuse.
        /// </summary>
        private static ITicketService proxy = null;

        /// <summary>
        /// Factory behind proxy; the previous one is aborted before a new one is built, so only one
        /// is held at a time.
        /// </summary>
        private static ChannelFactory<ITicketService> channelFactory = null;

        /// <summary>
        /// Returns true only when the channel opened and IsOnline reported true; exceptions inside
        /// the try are logged and give false, but a null URL throws from UriBuilder before the try
        /// and reaches the caller.
        /// </summary>
        private static bool ConnectToTicketService(Uri scMessagingUrl)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ConnectToTicketService: scMessagingUrl({0})", scMessagingUrl);
            }
            bool result = false;

            // Trim ".asmx" off the URI likely provided by config manager.
            UriBuilder builder = new UriBuilder(scMessagingUrl);
            // The match is case-sensitive, so a path ending in ".ASMX" is left untouched; when it
            // matches, the last path segment is dropped and the service is looked for in the
            // folder above it.
            if (builder.Path.EndsWith(".asmx"))
            {
                builder.Path = Path.GetDirectoryName(builder.Path);
                scMessagingUrl = builder.Uri;
            }

            // Use default proxy settings.
            ProxyConfiguration proxyConfig = new ProxyConfiguration();
            proxyConfig.LoadSettings();
            // This replaces the process-wide default proxy, which the binding picks up through
            // UseDefaultWebProxy.
            WebRequest.DefaultWebProxy = proxyConfig.BuildDefaultWebProxy();

            // Only the scheme "https" selects the HTTPS transport; any other scheme, including
            // http, gets plain HTTP.
            CustomBinding newBinding = CreateNetHttpBinding(builder.Scheme.Equals("https"));
            bool useSsl = builder.Scheme.Equals("https");

            if (useSsl)
            {
                // Validate the server certificate.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                WebTools webTools = new WebTools();
                // When setting TLS 1.2 fails, the connection still goes ahead with the system
                // default protocol, and only warnings are logged.
                if (!webTools.TrySetSecurityProtocolForScMessaging(scMessagingUrl, SecurityProtocolType.Tls12))
                {
                    logger.Warn(string.Format("ConnectToTicketService(). Unable to set the security protocol {0}", SecurityProtocolType.Tls12));
                    logger.Warn(string.Format("ConnectToTicketService(). System default security protocol \"{0}\" will be used.", ServicePointManager.SecurityProtocol));
                }
            }

            // Build the endpoint address.
            string endpointAddress = string.Format("{0}/{1}", scMessagingUrl.AbsoluteUri, "TicketManagement.svc");
            EndpointAddress remoteAddress = new EndpointAddress(endpointAddress);

            // Aborting tears down the old factory and its channels at once, so a proxy left from
            // an earlier call is no longer usable.
            if (channelFactory != null)
            {
                channelFactory.Abort();
            }
            // The factory is stored before the try, so it is kept and aborted on the next connect
            // even when opening the channel fails here.
            ChannelFactory<ITicketService> factory = new ChannelFactory<ITicketService>(newBinding, remoteAddress);
            channelFactory = factory;

            try
            {
                // Setup channel and test connection.
                proxy = factory.CreateChannel();
                ((ICommunicationObject)proxy).Open();
                // An open channel that answers false still yields false and stays open for the
                // caller to abort.
                result = proxy.IsOnline();
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("ConnectToTicketService: succeeded endpoint({0})", endpointAddress);
                }
            }
            catch (TimeoutException e1)
            {
                logger.WarnFormat("ConnectToTicketService : TimeoutException({0})", e1.Message);
            }
            catch (FaultException e2)
            {
                logger.ErrorFormat("ConnectToTicketService : FaultException({0})", e2.Message);
            }
            catch (EndpointNotFoundException e3)
            {
                logger.ErrorFormat("ConnectToTicketService : EndpointNotFoundException({0})", e3);
            }
            catch (CommunicationException e4)
            {
                logger.ErrorFormat("ConnectToTicketService : CommunicationException({0})", e4);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("ConnectToTicketService : exception({0})", e);
            }

            return result;
        }

        /// <summary>
        /// Creates a new binding to be used for the WCF proxy.
        /// </summary>
        /// <param name="usingSSL"></param>
        /// <returns></returns>
        public static CustomBinding CreateNetHttpBinding(bool usingSSL)
        {
            CustomBinding result;
            BinaryMessageEncodingBindingElement encodingElement = new BinaryMessageEncodingBindingElement();

            if (usingSSL)
            {
                HttpsTransportBindingElement transport = new HttpsTransportBindingElement();
                transport.MaxBufferSize = int.MaxValue;
                transport.MaxReceivedMessageSize = int.MaxValue;
                transport.UseDefaultWebProxy = true;
                result = new CustomBinding(encodingElement, transport);
            }
            else
            {
                HttpTransportBindingElement transport = new HttpTransportBindingElement();
                transport.MaxBufferSize = int.MaxValue;
                transport.MaxReceivedMessageSize = int.MaxValue;
                transport.UseDefaultWebProxy = true;
                result = new CustomBinding(encodingElement, transport);
            }

            return result;
        }

        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accept only certificates without policy errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Does nothing when no channel exists; WCF allows Abort on a channel that is already
        /// closed or faulted.
        /// </summary>
        private static void AbortProxy()
        {
            ICommunicationObject channel = proxy as ICommunicationObject;
            if (channel != null)
            {
                channel.Abort();
            }
        }

        /// <summary>
        /// SubmitTicket
        /// </summary>
        /// <returns></returns>
        public static int SubmitTicket(MWTicket ticket, string confirmText)
        {
            if (logger.IsDebugEnabled)
            {
                // A null ticket throws here, outside the try, and the exception reaches the
                // caller.
                logger.DebugFormat("SubmitTicket: ticket({0}) confirmtext({1})", ticket.ToString(), confirmText);
            }

            int ticketId = -1;

            Uri scMessagingUrl = ConfigurationManager.Instance.ScMessagingUrl;
            if (scMessagingUrl == null)
            {
                return -1;
            }

            System.Resources.ResourceManager rm =
                new System.Resources.ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource",
                                                     System.Reflection.Assembly.GetExecutingAssembly());
            try
            {
                if (!ConnectToTicketService(scMessagingUrl))
                {
                    // The failed channel is aborted so that the fallback connect starts clean.
                    if (((ICommunicationObject)proxy).State != CommunicationState.Closed)
                    {
                        ((ICommunicationObject)proxy).Abort();
                    }
                    // try looking up URL. We don't have a URL in the config file. Look it up using SC Locator Service
                    scMessagingUrl = SCLocatorUtil.GetScMessagingUrl(ConfigurationManager.Instance.CustomerGuid);
                    if (scMessagingUrl == null)
                    {
                        return -1;
                    }

                    if (!ConnectToTicketService(scMessagingUrl))
                    {
                        return -1;
                    }
                    else
                    {
                        // Even after a true result, the channel is aborted unless it is still
                        // Opened.
                        if (((ICommunicationObject)proxy).State != CommunicationState.Opened)
                        {
                            ((ICommunicationObject)proxy).Abort();
                            return -1;
                        }
                    }
                }

                // Reached only after either the configured URL or the fallback connected and
                // reported online.
                ticketId = proxy.CreateTicket(ticket);
                // Should invoke this dispose when done with it.
                ((ICommunicationObject)proxy).Close();

                // Zero counts as a valid id; only negative ids are reported as failure.
                if (ticketId > -1)
                {
                    // Example: confirmText "Sent" and id 42 give "Sent", a line break, the success
                    // resource text, a space, then 42.
                    string message = string.Format("{0}{1}{2} {3}", confirmText, Environment.NewLine, rm.GetString("omTicketConfirmSuccessStr"), ticketId);
                    MessageBox.Show(message,
                                    rm.GetString("omTicketConfirmTitleStr"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
                else
                {
                    // str failed to submit
                    MessageBox.Show(rm.GetString("omTicketConfirmFailureStr"),
                                    rm.GetString("omTicketConfirmTitleStr"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

                    logger.ErrorFormat("SubmitTicket : failed to submit ticket");
                }
            }
            catch (FaultException fe)
            {
                // If CreateTicket succeeded but Close threw, ticketId already holds the real id.
                // The user then sees the failure box, yet that id is returned.
                MessageBox.Show(rm.GetString("omTicketConfirmFailureStr"),
                                rm.GetString("omTicketConfirmTitleStr"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                AbortProxy();
                logger.ErrorFormat("SubmitTicket : fex({0})", fe.Message);
                return ticketId;
            }
            catch (Exception e)
            {
                MessageBox.Show(rm.GetString("omTicketConfirmFailureStr"),
                                rm.GetString("omTicketConfirmTitleStr"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                AbortProxy();
                logger.ErrorFormat("SubmitTicket : ex({0})", e);
                return ticketId;
            }

            return ticketId;
        }


        /// <summary>
        /// Follows the same connect-then-fallback sequence as SubmitTicket, but returns null on
        /// every failure and shows nothing to the user. Exceptions are logged and swallowed,
        /// including the one ConnectToTicketService throws for a null configured URL. In that case
        /// the method returns null without trying the locator.
        /// </summary>
        public static Uri GetDeviceOverviewDeepLinkUrl()
        {
            Uri result = null;
            try
            {
                Uri scMessagingUrl = ConfigurationManager.Instance.ScMessagingUrl;

                if (!ConnectToTicketService(scMessagingUrl))
                {
                    ICommunicationObject clientProxy = proxy as ICommunicationObject;
                    // Returns null before the locator lookup when no channel has ever been
                    // created.
                    if (proxy == null)
                    {
                        return null;
                    }
                    if (clientProxy.State != CommunicationState.Closed)
                    {
                        clientProxy.Abort();
                    }
                    // look up URL. We don't have a URL in the config file. Look it up using SC Locator.
                    scMessagingUrl = SCLocatorUtil.GetScMessagingUrl(ConfigurationManager.Instance.CustomerGuid);
                    if (scMessagingUrl == null)
                    {
                        return null;
                    }

                    if (!ConnectToTicketService(scMessagingUrl))
                    {
                        return null;
                    }
                    else
                    {
                        // proxy now holds the channel created by the second connect, so it is
                        // fetched again.
                        clientProxy = proxy as ICommunicationObject;
                        if (clientProxy.State != CommunicationState.Opened)
                        {
                            clientProxy.Abort();
                            return null;
                        }
                    }
                }

                // A null or malformed string from the service makes the Uri constructor throw, and
                // the catch turns that into a null result.
                result = new Uri(proxy.GetDeviceOverviewDeepLinkUrl(ConfigurationManager.Instance.CustomerGuid,
                                                                  ConfigurationManager.Instance.GetDeviceGuid()));
                ((ICommunicationObject)proxy).Close();

            }
            catch (Exception e)
            {
                AbortProxy();
                logger.Error(e);

            }

            return result;
        }
    }
}
