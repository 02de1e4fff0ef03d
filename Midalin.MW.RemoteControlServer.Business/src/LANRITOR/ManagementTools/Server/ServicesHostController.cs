/*
 * Uses MEF composition in the constructor to find every IToolServiceHost and exactly one
 * IServiceAddressResolver exported by matching assemblies in the executing assembly's folder.
 * StartAllServers reads the port from the resolver and starts each host with its own basic HTTP
 * binding that authenticates clients with Windows credentials. StopAllServers stops the hosts
 * again. If composition fails, the error is logged and rethrown, so the constructor fails and no
 * instance exists to start.
 */
using LANRITOR.ManagementTools.Server.Common;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace LANRITOR.ManagementTools.Server
{
    /// <summary>
    /// This class is a simple http binding based example of hosting
    /// WCF services. Note that it has no knowledge of the actual
    /// services other than a handle to them.
    /// </summary>
    public class ServicesHostController
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Filled by ComposeParts; each export found becomes one host that StartAllServers and
        /// StopAllServers iterate over.
        /// </summary>
        [ImportMany]
        IEnumerable<IToolServiceHost> servers;

        /// <summary>
        /// A single Import requires exactly one matching export, so composition throws when none or
        /// several are found.
        /// </summary>
        [Import]
        LANRITOR.ManagementTools.Server.Common.IServiceAddressResolver serviceLocator;

        public ServicesHostController()
        {
            Compose();
        }

        void Compose()
        {
            try
            {
                // Scans the folder of the running assembly for files matching the name pattern, so
                // a host implementation is picked up by placing its assembly there.
                var catalog = new DirectoryCatalog(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Midalin.MW.RemoteControlServer.Business.*");

                var container = new CompositionContainer(catalog);

                container.ComposeParts(this);
            }
            catch (ReflectionTypeLoadException ex)
            {
                logger.Error("Reflection error loading RMT services.", ex);
                logger.Error("The following are the loader exceptions:");
                // LoaderExceptions lists why individual types failed to load, detail that the
                // outer exception message does not show.
                foreach (var exception in ex.LoaderExceptions)
                {
                    logger.Error("Loader exception: ", exception);
                }
                // A bare throw keeps the original stack trace and lets the failure escape the
                // constructor.
                throw;
            }
            catch (Exception ex)
            {
                logger.Error("General error loading RMT services.", ex);
                throw;
            }
        }

        public Binding CreateBinding()
        {
            // A new binding is returned on each call. Message and buffer limits are set to
            // Int32.MaxValue, and reader quotas to their maxima. Send and receive time out after
            // two minutes. The host name in request URIs must match exactly. Clients authenticate
            // with Windows credentials at the HTTP level without SSL.
            return new BasicHttpBinding()
            {
                MaxBufferSize = Int32.MaxValue,
                MaxReceivedMessageSize = 2147483647,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                SendTimeout = new System.TimeSpan(0, 2, 0),     // Set this value equal to application  server's maximum execuction time)
                ReceiveTimeout = new System.TimeSpan(0, 2, 0),  // Set this value equal to application server's maximum execuction time)
                HostNameComparisonMode = HostNameComparisonMode.Exact,
                Security = { Mode = BasicHttpSecurityMode.TransportCredentialOnly, Transport = { ClientCredentialType = HttpClientCredentialType.Windows } }
            };
        }

        public void StartAllServers()
        {

            // The port is read once and the same value is handed to every host.
            int port = serviceLocator.ServicesPort;

            logger.Info("Service Port: " + port);

            // Start service hosts.
            foreach (var server in this.servers)
            {
                // Create binding of your choice.
                server.Start(CreateBinding(), port);
            }
        }

        public void StopAllServers()
        {
            // Calls Stop on every host that composition discovered, in enumeration order.
            foreach (var server in this.servers)
            {
                server.Stop();
            }
        }

    }
}
