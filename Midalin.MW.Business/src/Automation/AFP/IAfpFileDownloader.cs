using System;
using System.Threading.Tasks;

namespace Midalin.MW.Business.Automation.AFP
{
	public enum ScriptFileType
	{
		/// <summary>
		/// The numbers are sent with download requests, so they must stay as they are.
		/// </summary>
		ScriptFile = 1,
		AutomatedTaskParameterFile = 2
	}

	public enum DownloadResult
	{
		/// <summary>
		/// Small and large downloads are separate successes; Empty is separate from DownloadFailed.
		/// </summary>
		SmallFileDownloaded = 0,
		LargeFileDownloaded = 1,
		DownloadFailed = 2,
		Empty = 3
	}

	public interface IAfpFileDownloader
	{
		/// <summary>
		/// Get file size by HTTP request.
		/// </summary>
		Task<long> GetFileSizeAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash);

		/// <summary>
		/// Download file directly into local file.
		/// </summary>
		Task<DownloadResult> DownloadFileAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash, string savedFilePath, System.IO.Stream smallFileOutputStream);

		/// <summary>
		/// Split file into batches
		/// </summary>
		Task<DownloadResult> DownloadFileAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash, string savedFilePath, Guid downloadJobGuid);
	}
}
