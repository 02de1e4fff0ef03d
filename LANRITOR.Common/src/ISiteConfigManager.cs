/*
 * Contract for pushing site settings such as the messaging URL, MBSA schedule, connectivity URLs,
 * discovery intervals and stale-device lifetime; TriggerMBSAScan is OneWay, so the caller gets no
 * reply.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace LANRITOR.Common
{
	public interface ISiteConfigManager
	{
		bool UpdateSCMessagingUrl(string scMessagingURL);
		bool UpdateMBSASettings(String mbsaInstallPath, string mbsaDayOfScan, DateTime mbsaTimeOfScan);
		bool UpdateSiteConnectivityURLs(string[] urls);
		bool UpdateNetworkDiscoverySettings(TimeSpan deviceDiscoveryFrequency, TimeSpan assetDiscoveryFrequency);
		bool UpdateStaleDeviceLifeTime(int staleDeviceLifeTimeInDays);
		[OneWay]
		void TriggerMBSAScan();
	}
}
