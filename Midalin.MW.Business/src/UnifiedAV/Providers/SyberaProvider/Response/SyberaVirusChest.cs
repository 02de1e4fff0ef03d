/*
 * Virus chest contents for a device: totals, a count and an item array. Each item gives the id,
 * file name, location, virus name, added time, status and status change time as strings.
 */
using Midalin.MW.Business.UnifiedAV.InternalObjects;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaVirusChest : ISyberaResponse
	{
		/// <summary>
		/// It has no DataMember, so data-contract serialization leaves it at 0. It gets a value
		/// only by assignment, not from the payload.
		/// </summary>
		public int DeviceId { get; set; }
		/// <summary>
		/// Total All Virus 
		/// </summary>
		[DataMember(Name = "realTotal")]
		public int RealTotal { get; set; }
		[DataMember(Name = "availableTotal")]
		public int AvailableTotal { get; set; }
		[DataMember(Name = "count")]
		public int Count { get; set; }
		[DataMember(Name = "items")]
		public SyberaVirusChestItem[] Items { get; set; }
	}

	public class SyberaVirusChestItem
  {
		/// <summary>
		/// Eg:5429012e-79d1-53fb-b58d-fea725f4c6d8
		/// </summary>
		[DataMember(Name = "id")]
		public string Id { get; set; }
		/// <summary>
		/// Eg:AavMails9V1N8WA981U.eml
		/// </summary>
		[DataMember(Name = "fileName")]
		public string FileName { get; set; }

		/// <summary>
		/// file path. 
		/// Eg:C:\\Users\\test\\Desktop\\Sources\\AavMails9V1N8WA981U
		/// </summary>
		[DataMember(Name = "location")]
		public string Location { get; set; }

		/// <summary>
		/// Eg: MSIL:Mount-[Esm]
		/// </summary>
		[DataMember(Name = "virusName")]
		public string VirusName { get; set; }

		/// <summary>
		///Eg: 2020-12-21 09:41:44
		/// </summary>
		[DataMember(Name = "addedTime")]
		public string AddedTime { get; set; }

		/// <summary>
		/// DELETED
		/// RESTORED
		/// PENDING
		/// </summary>
		[DataMember(Name = "status")]
		public string Status { get; set; }
		[DataMember(Name = "statusChangedTime")]
		public string StatusChangedTime { get; set; }

		/// <summary>
		/// Unlike its neighbours, it is not tied to a payload key by DataMember. It is a DateTime,
		/// while AddedTime stays the raw string.
		/// </summary>
		public DateTime AddedDateTime { get; set; }
	}
}
