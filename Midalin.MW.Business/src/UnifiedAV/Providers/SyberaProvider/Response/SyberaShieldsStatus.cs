/*
 * Per-device shield state, with DeviceID parsed as a Guid. The payload nests twice under the same
 * key: a shieldStatuses object holds a shieldStatuses array, so each FeatureStatus sits at
 * shieldStatuses.shieldStatuses[i]. Each entry records a feature name and five flags: activated,
 * installable, install, enabled and state.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaShieldsStatus
	{
		[DataMember(Name = "deviceId")]
		public Guid DeviceID { get; set; }

		[DataMember(Name = "shieldStatuses")]
		public ShieldStatuses ShieldStatuses { get; set; }
	}

	[DataContract]
	public class ShieldStatuses
	{

		[DataMember(Name = "shieldStatuses")]
		public FeatureStatus[] Statuses { get; set; }
	}

	public class FeatureStatus
	{
		[DataMember(Name = "feature")]
		public string Feature { get; set; }

		[DataMember(Name = "activated")]
		public bool Activated { get; set; }

		[DataMember(Name = "installable")]
		public bool Installable { get; set; }

		[DataMember(Name = "install")]
		public bool Install { get; set; }

		[DataMember(Name = "enabled")]
		public bool Enabled { get; set; }

		[DataMember(Name = "state")]
		public bool State { get; set; }
	}
}
