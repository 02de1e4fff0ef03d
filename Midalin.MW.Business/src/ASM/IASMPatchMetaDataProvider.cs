using System.Collections.Generic;

namespace Midalin.MW.Business.ASM
{
	/// <summary>
	/// None also stands for a severity that was missing or could not be parsed.
	/// </summary>
	public enum PatchSeverityType
	{
		None = 0,
		Critical = 1,
		Important = 2,
		Moderate = 3,
		Low = 4
	}

	public interface IASMPatchMetaDataProvider
	{
		/// <summary>
		/// Retrieve bulletin and Patch UID meta data from Sqlite DB. 
		/// </summary>
		/// <returns>(BulletinId, severity) pair</returns>
		Dictionary<string, List<ASMPatchMetaDataItem>> GetBulletinIdAndPatchUIDMetaData(List<System.Guid> patchUIDs, OSType osType);
	}
}
