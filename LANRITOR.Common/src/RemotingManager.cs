using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using log4net;
using System.Reflection;


namespace LANRITOR.Common
{
    /// <summary>
    /// This class can be used to setup remoting on any object.
    /// It will setup remoting on the specified port and if that port is already in use 
    /// it will trya range of 10 ports. The first port that works will be used
    /// </summary>
    public class RemotingManager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        TcpServerChannel m_channelTcp = null;
        Uri m_objectUri = null;

        public Uri ObjectUri
        {
            get { return m_objectUri; }
        }

        public bool StartRemoting(Type objectType, Int32 port, out string result)
        {
            return StartRemoting(objectType, objectType.Name, port, out result);
        }

        public bool StartRemoting(Type objectType, string objectName, Int32 port, out string result)
        {
            int portEnd = port + 10;
            result = "Remoting initialization failed";

            //------------------------------
            //Setup the binary formatter that is used to serialize/deserialize messages transmitted accross the boundaries.
            BinaryServerFormatterSinkProvider lBinaryServerFormatterSinkProvider = new BinaryServerFormatterSinkProvider();
            //The type filter level stays 'low': the remote calls pass only serializable values by value,
            //no callbacks, so callers cannot have the server build arbitrary types
            lBinaryServerFormatterSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;
            //------------------------------

            // set up the channel properties            
            Dictionary<string, string> lChannelProperties = new Dictionary<string, string>();
            lChannelProperties.Add("port", port.ToString());
            lChannelProperties.Add("name", Guid.NewGuid().ToString());
            while (port <= portEnd)
            {
                try
                {
                    m_channelTcp = new TcpServerChannel(lChannelProperties, lBinaryServerFormatterSinkProvider);

                    //-----------------------------
                    //Register the channel
                    ChannelServices.RegisterChannel(m_channelTcp, false);
                    //-----------------------------
                    //register the service that is going to provide some functions to the client
                    RemotingConfiguration.RegisterWellKnownServiceType(objectType, objectName, WellKnownObjectMode.Singleton);

                    m_objectUri = new Uri("tcp://" + System.Net.Dns.GetHostName() + ":" + lChannelProperties["port"] + "/" + objectName);
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    port++;
                    lChannelProperties["port"] = port.ToString();
                    lChannelProperties["name"] = Guid.NewGuid().ToString();
                    System.Threading.Thread.Sleep(1000); //give time to resolve things
                    continue;
                }
                result = "OK";
                break;
            }

            try
            {
                if (RemotingConfiguration.CustomErrorsMode != CustomErrorsModes.Off)
                {
                    RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
                }
            }
            catch (Exception ex)
            {
                logger.Info("Custom Errors Mode could not be set to 'Off'. Current value is: " + RemotingConfiguration.CustomErrorsMode.ToString());
                logger.Info(ex.ToString());
            }

            return (result == "OK");
        }


        public void StopRemoting()
        {
            if (m_channelTcp != null)
            {
                try
                {
                    m_channelTcp.StopListening(null);
                    ChannelServices.UnregisterChannel(m_channelTcp);
                    m_channelTcp = null;
                }
                catch { }
            }

        }

        public static string GetObjectUri(string hostName, int port, string objectName)
        {
            StringBuilder lObjectUri = new StringBuilder("tcp://");
            lObjectUri.Append(hostName);
            lObjectUri.Append(":");
            lObjectUri.Append(port);
            lObjectUri.Append("/");
            lObjectUri.Append(objectName);

            return lObjectUri.ToString();
        }
    }
}
