/*
 * Device update status: the device Guid, the VpsVersion and whether it is current, and the program
 * version, its release text and whether it is current. It also says whether a restart is required.
 * DataMember gives the camelCase wire names.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaStatus : ISyberaResponse
	{
		[DataMember(Name = "deviceId")]
		public Guid DeviceId { get; set; }

		[DataMember(Name = "vpsVersionUpToDate")]
		public bool VpsVersionUpToDate { get; set; }

		[DataMember(Name = "vpsVersion")]
		public string VpsVersion { get; set; }

		[DataMember(Name = "programVersion")]
		public string ProgramVersion { get; set; }

		[DataMember(Name = "programVersionReleased")]
		public string ProgramVersionReleased { get; set; }

		[DataMember(Name = "programVersionUpToDate")]
		public bool ProgramVersionUpToDate { get; set; }

		[DataMember(Name = "restartIsRequired")]
		public bool RestartIsRequired { get; set; }
	}
}
