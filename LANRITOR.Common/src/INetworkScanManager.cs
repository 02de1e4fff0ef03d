/*
 * Scan control contract: StartScann is OneWay, so callers don't wait; progress is polled by
 * percentage.
 */
using System.Data;
using System.Runtime.Remoting.Messaging;

namespace LANRITOR.Common
{
	public interface INetworkScanManager
	{
		bool IsScanInProgress();
		[OneWay]
		void StartScann();
		int GetPercentageComplete();
		bool UpdateScanSettings(DataSet dsScanSettings);
		bool UpdateDeviceExclusionRules(DataTable dtDeviceExclusionRules);
	}
}
