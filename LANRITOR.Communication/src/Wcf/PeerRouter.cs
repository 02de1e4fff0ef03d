/*
 * Keeps one cached channel per Guid for forwarding to peers. Each channel is created through the
 * subclass's GetPeerChannel on first request, and all of them are closed together on demand.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Configuration;

namespace LANRITOR.Communication.Wcf
{
	public abstract class PeerRouter<TChannel>
	{
		IDictionary<Guid, TChannel> peerChannels;
		IDictionary<Guid, ChannelFactory<TChannel>> channelFactories;
		protected string serviceName;

		protected abstract TChannel GetPeerChannel(Guid channelID);

		public PeerRouter(string serviceName)
		{
			this.serviceName = serviceName;
			this.peerChannels = new Dictionary<Guid, TChannel>();
			this.channelFactories = new Dictionary<Guid, ChannelFactory<TChannel>>();
		}

		/// <summary>
		/// Only the first request for a Guid calls GetPeerChannel; later calls return the same
		/// cached instance.
		/// </summary>
		public TChannel GetForwardingChannel(Guid channelID)
		{
			if(!peerChannels.ContainsKey(channelID))
			{
				peerChannels.Add(channelID,GetPeerChannel(channelID));
			}
			return peerChannels[channelID];
		}

		/// <summary>
		/// Close all the peer channels.
		/// </summary>
		public void  CloseAllChannels()
		{
            foreach (ChannelFactory<TChannel> peerChannel in this.channelFactories.Values)
            {
                try
                {
                    peerChannel.Close();
                }
                catch { }
            }
            // Entries that do not implement ICommunicationObject are skipped, and close failures
            // are swallowed so one failing channel does not stop the rest.
            foreach (object peerChannel in this.peerChannels.Values)
            {
                ICommunicationObject channel = peerChannel as ICommunicationObject;
                try
                {
                    if (channel != null)
                        channel.Close();
                }
                catch { }
            }
            // Clearing the cache makes the next GetForwardingChannel build fresh channels.
            this.peerChannels.Clear();
        }
    }
}
