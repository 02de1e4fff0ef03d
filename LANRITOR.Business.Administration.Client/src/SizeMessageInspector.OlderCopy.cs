using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.IO;

namespace LANRITOR.Business.Administration.Client
{
	/// <summary>
	/// This class is used to log the sizes of incoming and outgoing messages
	/// on a ServiceClient, allowing us to properly diagnose performance
	/// problems we have to due large message bodies.
	/// </summary>
	public class SizeMessageInspector : IClientMessageInspector, IDispatchMessageInspector
	{
		/// <summary>
		/// One shared logger for all instances, named after this class.
		/// </summary>
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Called after receiving a reply on a ChannelService, this method copies the message, determines the
		/// length of the message body and logs the result. Yes, it's a bit convoluted, but to copy a message body
		/// to determine it's length we have to copy off and reassign the message...
		/// </summary>
		/// <param name="reply"> </param>
		/// <param name="correlationState"> </param>
		public void AfterReceiveReply(ref Message reply, object correlationState)
		{
			// Buffering reads the original message, so it can no longer be used and must be
			// replaced by a copy from the buffer.
			MessageBuffer messageBuffer = reply.CreateBufferedCopy(int.MaxValue);
			using (MemoryStream stream = new MemoryStream())
			{
				messageBuffer.WriteMessage(stream);
				stream.Position = 0;
				// The size logged is the length of the whole serialized message, envelope
				// included, not just the body.
				byte[] buff = stream.ToArray();
				logger.InfoFormat("Message {0} received: {1} bytes", reply.Headers.Action, buff.Length);
			}

			// Create a new copy because the old one is consumed when we do the above
			reply = messageBuffer.CreateMessage();
			messageBuffer.Close();
		}

		/// <summary>
		/// Logs the size of the outgoing request and swaps in a fresh copy of it.
		/// </summary>
		public object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			MessageBuffer messageBuffer = request.CreateBufferedCopy(int.MaxValue);
			using (MemoryStream stream = new MemoryStream())
			{
				messageBuffer.WriteMessage(stream);
				stream.Position = 0;
				byte[] buff = stream.ToArray();
				// The remote address comes from the channel, which is only available on the client
				// side.
				logger.InfoFormat("Message {0} sent to {1}: {2} bytes", request.Headers.Action, channel.RemoteAddress.Uri.ToString(), buff.Length);
			}

			request = messageBuffer.CreateMessage();
			messageBuffer.Close();
			return null;
		}

		// This is for inbound messages. We unpack the buffer, inspect the size of the message body,
		// log the result and repackage into a new message to return from this method.
		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
		{
			MessageBuffer messageBuffer = request.CreateBufferedCopy(int.MaxValue);
			using (MemoryStream stream = new MemoryStream())
			{
				messageBuffer.WriteMessage(stream);
				stream.Position = 0;
				byte[] buff = stream.ToArray();

				try
				{
					// The remote endpoint property may be missing, so a failure here is only
					// logged and the message still passes through.
					logger.InfoFormat("Message {0} received from {1}: {2} bytes", request.Headers.Action, ((System.ServiceModel.Channels.RemoteEndpointMessageProperty)(request.Properties["System.ServiceModel.Channels.RemoteEndpointMessageProperty"])).Address, buff.Length);
				}
				catch (System.Exception ex)
				{
					logger.Fatal(ex.ToString());
				}
			}

			// Create a new copy because the old one is consumed when we do the above
			request = messageBuffer.CreateMessage();
			messageBuffer.Close();
			// The returned channel is handed to BeforeSendReply as correlation state, where it is
			// ignored.
			return channel;
		}

		/// <summary>
		/// Logs the reply size on the service side and replaces the reply with a copy.
		/// </summary>
		public void BeforeSendReply(ref Message reply, object correlationState)
		{
			MessageBuffer messageBuffer = reply.CreateBufferedCopy(int.MaxValue);
			using (MemoryStream stream = new MemoryStream())
			{
				messageBuffer.WriteMessage(stream);
				stream.Position = 0;
				byte[] buff = stream.ToArray();
				logger.InfoFormat("Message reply sent: {0} bytes", buff.Length);
			}

			reply = messageBuffer.CreateMessage();
			messageBuffer.Close();
		}
	}
}
