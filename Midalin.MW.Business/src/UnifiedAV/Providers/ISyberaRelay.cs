/*
 * WCF service contract for relayed Sybera operations. Every call except IsOnline takes the AV
 * config as key-value pairs plus a Sybera account or setting ID. The calls cover install links,
 * setting assignment, device listing, deletion, enable state, virus chest pages and device and
 * shield status. GetInstallUrl's config_param defaults to EMBEDDED.
 */
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using System.Collections.Generic;
using System.ServiceModel;

namespace Midalin.MW.Business.UnifiedAV.Providers
{
	[ServiceContract]
	public interface ISyberaRelay
	{
		[OperationContract]
		bool IsOnline();

		[OperationContract]
		SyberaInstall GetInstallUrl(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId, string settingsId, bool? isServer, bool full, string config_param = "EMBEDDED");

		[OperationContract]
		string AssignDeviceSetting(List<KeyValuePair<string, string>> avmConfig, string syberaSettingId, SyberaProvider.Request.SyberaSettingAssignDevice deviceData);

		[OperationContract]
		SyberaAccountDevices GetAllDevices(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId);

		[OperationContract]
		bool DeleteDevice(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId, string agentUuid);

		[OperationContract]
		bool UpdateDeviceStatus(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId, string agentUuid, bool enabled);

		/// <summary>
		/// Paging defaults to 10 items on page 1 when the caller omits limit and page.
		/// </summary>
		[OperationContract]
		SyberaVirusChest GetVirusChest(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId, string deviceId, int limit = 10, int page = 1);

		[OperationContract]
		SyberaStatus GetDeviceStatus(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId, string deviceGuid);

		[OperationContract]
		SyberaShieldsStatus GetShieldsStatus(List<KeyValuePair<string, string>> avmConfig, string syberaAccountId, string deviceGuid);
	}
}
