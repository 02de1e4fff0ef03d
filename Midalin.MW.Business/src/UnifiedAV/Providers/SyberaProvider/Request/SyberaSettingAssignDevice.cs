using Midalin.MW.Business.UnifiedAV.Enums;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	/// <summary>
	/// Body for assigning devices to a setting, as SyberaDeviceBase.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SyberaSettingAssignDevice : SyberaDeviceBase
	{
	}
}
