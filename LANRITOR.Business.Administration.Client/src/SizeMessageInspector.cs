/*
 * Logs the serialized size in bytes of WCF messages at Info level. On the client it covers
 * outgoing requests and incoming replies; on the service it covers incoming requests and outgoing
 * replies. All four hooks follow the same steps: make a buffered copy, write it to a memory stream
 * to count the bytes, log, then replace the message with a new one created from the buffer.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.IO;
using System.Reflection;
using log4net;

namespace LANRITOR.Business.Administration.Client
{
    public class SizeMessageInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region IClientMessageInspector Members

        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
            // Creating a buffered copy consumes the original message, which is why reply is
            // reassigned from the buffer afterwards. The int.MaxValue limit lets a message of any
            // size be buffered.
            MessageBuffer buffer = reply.CreateBufferedCopy(int.MaxValue);
            using (MemoryStream stream = new MemoryStream())
            {
                buffer.WriteMessage(stream);
                stream.Position = 0;
                var bytes = stream.ToArray();

                logger.InfoFormat("Message {0} received: {1} bytes", reply.Headers.Action, bytes.Length);
            }
            reply = buffer.CreateMessage();
            buffer.Close();
        }

        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel)
        {
            MessageBuffer buffer = request.CreateBufferedCopy(int.MaxValue);

            using (MemoryStream stream = new MemoryStream())
            {
                buffer.WriteMessage(stream);
                stream.Position = 0;
                var bytes = stream.ToArray();

                // channel.RemoteAddress is the endpoint the request is headed to, so each log line
                // names its target URL.
                logger.InfoFormat("Message {0} sent to {1}: {2} bytes", request.Headers.Action, channel.RemoteAddress.Uri.ToString(), bytes.Length);
            }
            request = buffer.CreateMessage();
            buffer.Close();

            return null;
        }

        #endregion

        #region IDispatchMessageInspector Members

        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            MessageBuffer buffer = request.CreateBufferedCopy(int.MaxValue);

            using (MemoryStream stream = new MemoryStream())
            {
                buffer.WriteMessage(stream);
                stream.Position = 0;
                var bytes = stream.ToArray();
                // The remote address is read from the RemoteEndpointMessageProperty in the message
                // properties. If that lookup or cast fails, the exception is logged as Fatal and
                // the request still proceeds with its buffered copy.
                try
                {
                    logger.InfoFormat("Message {0} received from {1}: {2} bytes", request.Headers.Action, ((System.ServiceModel.Channels.RemoteEndpointMessageProperty)request.Properties["System.ServiceModel.Channels.RemoteEndpointMessageProperty"]).Address, bytes.Length);
                }
                catch (Exception ex)
                {
                    logger.Fatal(ex.ToString());
                }
            }
            request = buffer.CreateMessage();
            buffer.Close();

            // The channel is returned as correlation state; BeforeSendReply receives it but does
            // not use it.
            return channel;
        }

        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
            MessageBuffer buffer = reply.CreateBufferedCopy(int.MaxValue);
            using (MemoryStream stream = new MemoryStream())
            {
                buffer.WriteMessage(stream);
                stream.Position = 0;
                var bytes = stream.ToArray();

                logger.InfoFormat("Message reply sent: {0} bytes", bytes.Length);
            }
            reply = buffer.CreateMessage();
            buffer.Close();
        }


        #endregion
    }
}
