/*
 * Downloads a file from the automation file provider over HTTP, either in one request or as
 * parallel byte-range fragments that are merged afterwards. A caller passes a file type, id and
 * hash, which become a relative URL; a HEAD request gives the size, and the per-request size limit
 * comes from the provider status for the current base address. Files no larger than that limit are
 * copied straight to a stream or a path. Larger ones are split into inclusive ranges, each saved
 * as a numbered .tmp file in a per-job temp folder, concatenated in numeric order and moved to the
 * destination. Every request goes through the static AfpHttpClient.Instance, so it must be set
 * before any download starts.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Midalin.MW.Business.Automation.AFP
{
    public class AfpFileDownloader : IAfpFileDownloader
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared root under the user temp directory; each large download works in its own
        /// subfolder named by its job GUID, so jobs with different GUIDs never touch each other's
        /// fragment files.
        /// </summary>
        private readonly string tempFolderPath = Path.Combine(Path.GetTempPath(), "AFPDownloadTemp");

        public AfpFileDownloader()
        {
        }

        /// <summary>
        /// Validates the arguments, builds the relative URL and returns the Content-Length from a
        /// HEAD request. It returns -1 when the file answers 404, when no successful response
        /// arrives after retries, or when the length header is absent.
        /// </summary>
        public async Task<long> GetFileSizeAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash)
        {
            if (string.IsNullOrEmpty(afpAccessToken))
            {
                throw new ArgumentNullException(nameof(afpAccessToken));
            }
            if (fileID <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(fileID));
            }
            if (string.IsNullOrEmpty(fileHash))
            {
                throw new ArgumentNullException(nameof(fileHash));
            }

            string fileUrl = AfpHelper.GetFileUrl((int)fileType, fileID, fileHash);
            return await this.GetFileSizeAsync(afpAccessToken, fileUrl).ConfigureAwait(false);
        }

        /// <summary>
        /// Small files go to the stream when one is given, otherwise to savedFilePath; large files
        /// always go to savedFilePath, and each call gets a fresh job GUID.
        /// </summary>
        public Task<DownloadResult> DownloadFileAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash, string savedFilePath, Stream smallFileOutputStream)
        {
            return InternalDownloadFileAsync(afpAccessToken, fileType, fileID, fileHash, savedFilePath, smallFileOutputStream, null);
        }

        /// <summary>
        /// The caller picks the job GUID that names the temp fragment folder; small files can only
        /// be written to savedFilePath here.
        /// </summary>
        public Task<DownloadResult> DownloadFileAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash, string savedFilePath, Guid downloadJobGuid)
        {
            return InternalDownloadFileAsync(afpAccessToken, fileType, fileID, fileHash, savedFilePath, null, downloadJobGuid);
        }

        /// <summary>
        /// Argument errors and an unknown file size throw. A missing size limit, or a failure on
        /// the small or large path, returns DownloadFailed instead.
        /// </summary>
        private async Task<DownloadResult> InternalDownloadFileAsync(string afpAccessToken, ScriptFileType fileType, int fileID, string fileHash, string savedFilePath, Stream smallFileOutputStream, Guid? downloadJobGuid)
        {
            if (string.IsNullOrEmpty(afpAccessToken))
            {
                throw new ArgumentNullException(nameof(afpAccessToken));
            }
            if (fileID <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(fileID));
            }
            if (string.IsNullOrEmpty(fileHash))
            {
                throw new ArgumentNullException(nameof(fileHash));
            }
            if (string.IsNullOrEmpty(savedFilePath) && smallFileOutputStream == null)
            {
                // Either destination is enough; when both are given, a small file goes to the
                // stream and savedFilePath is ignored.
                throw new ArgumentNullException("savedFilePath and smallFileOutputStream cannot both be null");
            }

            DownloadResult result = DownloadResult.DownloadFailed;

            string fileUrl = AfpHelper.GetFileUrl((int)fileType, fileID, fileHash);

            // A null instance or status leaves maxSizePerRequest null, and the download stops as
            // failed before any request is sent.
            int? maxSizePerRequest = AfpStatusChecker.GetAfpStatus(AfpHttpClient.Instance?.AfpBaseAddress)?.AfpDownloadMaxSizePerRequestBytes;
            if (maxSizePerRequest != null)
            {
                logger.Debug($"DownloadFileAsync(): Got AFPDownloadMaxSizePerRequest {maxSizePerRequest}");
            }
            else
            {
                logger.Error("$DownloadFileAsync(): Cannot get AFPDownloadMaxSizePerRequest. Exit.");
                return result;
            }

            // Determine the file size of the file to be downloaded.
            long fileSize = await this.GetFileSizeAsync(afpAccessToken, fileUrl).ConfigureAwait(false);
            // A -1 here covers a 404, no response after retries, or a missing Content-Length.
            if (fileSize < 0)
            {
                throw new InvalidOperationException($"Could not get size for {fileUrl}");
            }

            // If the file size is less than or equal than the AFPDownloadMaxSizePerRequest config value, directly download it from AFP.
            // Otherwise, retrieve the file fragments from AFP and merge them.
            if (fileSize <= maxSizePerRequest.Value)
            {
                // The size check is inclusive: with a limit of 1000, a 1000-byte file comes here
                // in one GET, while a 1001-byte file takes the fragment path.
                logger.Debug($"DownloadFileAsync(): The {fileUrl} is a small file, just download it from AFP in one request");
                if (await DownloadSmallFileAsync(afpAccessToken, fileUrl, savedFilePath, smallFileOutputStream).ConfigureAwait(false))
                {
                    result = DownloadResult.SmallFileDownloaded;
                }
                logger.Debug($"DownloadFileAsync(): Downloaded {fileUrl} from AFP in one request");
            }
            else
            {
                logger.Debug($"DownloadFileAsync(): The {fileUrl} is too large. Download file fragments instead.");
                // A new GUID is used when the caller supplied none, so every call gets a distinct
                // temp folder.
                Guid guid = downloadJobGuid ?? Guid.NewGuid();
                if (await DownloadLargeFileWithFragmentsAsync(afpAccessToken, fileUrl, savedFilePath, fileSize, maxSizePerRequest.Value, guid).ConfigureAwait(false))
                {
                    result = DownloadResult.LargeFileDownloaded;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when every fragment downloads, merges and moves. Any exception is
        /// logged and becomes false, and the job folder is deleted in both cases.
        /// </summary>
        private async Task<bool> DownloadLargeFileWithFragmentsAsync(string afpAccessToken, string fileUrl, string savedFilePath, long fileSize, int maxSizePerRequest, Guid downloadJobGuid)
        {
            // How many requests are required.
            int fragments = (int)Math.Ceiling((decimal)fileSize / (decimal)maxSizePerRequest);
            // Decimal division keeps the last partial fragment. Example: fileSize 2500, limit 1000
            // gives ceil(2.5) = 3 ranges, 0-999, 1000-1999 and 2000-2999, with the last clamped to
            // 2000-2499.
            var fragmentBoundaries = new List<Tuple<long, long>>();
            for (int i = 0; i < fragments; i++)
            {
                // Casting to long before multiplying keeps offsets for large files from
                // overflowing int.
                long startIndex = (long)i * maxSizePerRequest;
                long endIndex = startIndex + maxSizePerRequest - 1;
                // Clamps the last range to fileSize - 1, as range ends are inclusive; a range
                // ending at or past fileSize is clamped to the last byte of the file.
                if (endIndex >= fileSize)  // For the last fragment, its end boundary should be end of the file.
                {
                    endIndex = fileSize - 1;
                }
                fragmentBoundaries.Add(new Tuple<long, long>(startIndex, endIndex));
            }

            logger.Debug($"DownloadFileWithFragmentsAsync(): There are {fragments} fragments for file {fileUrl}");

            // Generate a temp directory to store all the small byte files.
            string jobFolderPath = Path.Combine(tempFolderPath, downloadJobGuid.ToString());

            // Cancel other ongoing tasks if there is an error in any task
            var s_cts = new CancellationTokenSource();
            try
            {
                logger.Debug($"DownloadFileWithFragmentsAsync(): Generated a download job {downloadJobGuid} for downloading file {fileUrl}");

                // Download small file fragments
                int fragmentCounter = 1;
                // Every fragment request is started at once, and the client's semaphore caps how
                // many are in flight. Task.WhenAll enumerates the Select in order, so
                // fragmentCounter hands out 1.tmp, 2.tmp and so on in the same order as the byte
                // ranges; the merge depends on this.
                await Task.WhenAll(fragmentBoundaries.Select(f => DownloadFileFragment(afpAccessToken, fileUrl, f.Item1, f.Item2, s_cts.Token,
                    Path.Combine(jobFolderPath, $"{fragmentCounter++}.tmp")))).ConfigureAwait(false);

                // Merge the file fragments
                string tempDownloadedFilePath = Path.Combine(jobFolderPath, $"{downloadJobGuid.ToString()}_output");
                // The merged output has no .tmp extension, so the "*.tmp" pattern never picks it
                // up as an input.
                this.CombineMultipleFilesIntoSingleFile(jobFolderPath, "*.tmp", tempDownloadedFilePath);

                logger.Debug($"DownloadFileWithFragmentsAsync(): Job {downloadJobGuid} - Generated the output file {tempDownloadedFilePath}");

                // Move the output file
                this.MoveLargeFileToDestination(tempDownloadedFilePath, savedFilePath);

                logger.Debug($"DownloadFileWithFragmentsAsync(): Job {downloadJobGuid} - Downloaded the file {savedFilePath}");

                return true;
            }
            catch (Exception e)
            {
                logger.Error($"DownloadFileWithFragmentsAsync(): Job {downloadJobGuid} - Error in dowloading large file fragments", e);
                s_cts.Cancel();
            }
            finally
            {
                // Delete the temp files
                if (Directory.Exists(jobFolderPath))
                {
                    // The recursive delete removes the fragments and, if the move did not happen,
                    // the merged output as well.
                    Directory.Delete(jobFolderPath, true);
                    logger.Debug($"DownloadFileWithFragmentsAsync(): Job {downloadJobGuid} - Deleted the download job folder {jobFolderPath}");
                }
            }

            return false;
        }

        /// <summary>
        /// Sends a GET with an inclusive Range header and writes the body to its own file. A null
        /// response means every retry failed; the throw faults Task.WhenAll and makes the whole job
        /// return false.
        /// </summary>
        private async Task DownloadFileFragment(string afpAccessToken, string fileUrl, long startIndex, long endIndex, CancellationToken token, string fragmentSavedPath)
        {
            HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, fileUrl);
            requestMessage.Headers.Range = new RangeHeaderValue(startIndex, endIndex);
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", afpAccessToken);
            using (HttpResponseMessage response = await AfpHttpClient.Instance.SendRequestWithRetryAsync(requestMessage, token).ConfigureAwait(false))
            {
                if (response == null)
                {
                    throw new Exception("Failed to get a file fragment for " + fileUrl + ". The fragment file is not created at " + fragmentSavedPath + ".");
                }

                using (Stream resStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    // Creating a folder that already exists does nothing, so concurrent fragments
                    // can all run this line.
                    new FileInfo(fragmentSavedPath).Directory.Create();
                    // File.OpenWrite does not truncate, so this relies on the fragment file not
                    // existing yet in the job folder.
                    using (Stream fragmentFileStream = File.OpenWrite(fragmentSavedPath))
                    {
                        await resStream.CopyToAsync(fragmentFileStream).ConfigureAwait(false);
                        logger.Debug($"DownloadFileFragment(): Saved a file fragment for {fileUrl} to {fragmentSavedPath}");
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when no successful response arrives. Once content is read, it writes
        /// to the stream when one is given, otherwise to savedFilePath.
        /// </summary>
        private async Task<bool> DownloadSmallFileAsync(string afpAccessToken, string fileUrl, string savedFilePath, Stream smallFileOutputStream)
        {
            HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, fileUrl);
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", afpAccessToken);
            var cts = new CancellationTokenSource();
            using (HttpResponseMessage response = await AfpHttpClient.Instance.SendRequestWithRetryAsync(requestMessage, cts.Token).ConfigureAwait(false))
            {
                if (response == null)
                {
                    return false;
                }

                using (Stream resStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    if (smallFileOutputStream != null)
                    {
                        await resStream.CopyToAsync(smallFileOutputStream).ConfigureAwait(false);
                        // The stream is rewound so the caller can read the content from the start;
                        // a non-seekable stream is left at its end.
                        if (smallFileOutputStream.CanSeek)
                        {
                            smallFileOutputStream.Seek(0, SeekOrigin.Begin);
                        }
                        logger.Debug("DownloadSmallFileAsync(): Saved the download job output small file to output stream");
                    }
                    else if (!string.IsNullOrEmpty(savedFilePath))
                    {
                        // If the directory doesn't exist, create it.
                        new FileInfo(savedFilePath).Directory.Create();
                        // If the file already exists, delete it.
                        if (File.Exists(savedFilePath))
                        {
                            // The file is deleted first because File.OpenWrite does not truncate,
                            // and a longer old file would otherwise keep its trailing bytes.
                            File.Delete(savedFilePath);
                        }

                        using (FileStream fs = File.OpenWrite(savedFilePath))
                        {
                            await resStream.CopyToAsync(fs).ConfigureAwait(false);
                        }

                        logger.Debug("DownloadSmallFileAsync(): Saved the download job output small file to " + savedFilePath);
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// NotFound is passed as an expected status, so a missing file comes back as a 404 response
        /// on the first attempt, with no retries, and maps to -1.
        /// </summary>
        private async Task<long> GetFileSizeAsync(string afpAccessToken, string fileUrl)
        {
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Head, fileUrl);
            req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", afpAccessToken);

            var cts = new CancellationTokenSource();
            using (HttpResponseMessage res = await AfpHttpClient.Instance.SendRequestWithRetryAsync(req, cts.Token, HttpStatusCode.NotFound).ConfigureAwait(false))
            {
                if (res == null || res.StatusCode == HttpStatusCode.NotFound)
                {
                    return -1;
                }

                // The size is read from the HEAD response's Content-Length, since no body is sent.
                return res.Content.Headers.ContentLength ?? -1;
            }
        }

        /// <summary>
        /// Does nothing when savedFilePath is empty, which leaves the merged file for the
        /// job-folder cleanup to delete.
        /// </summary>
        private void MoveLargeFileToDestination(string tempDownloadedFilePath, string savedFilePath)
        {
            if (!string.IsNullOrEmpty(savedFilePath))
            {
                // If the directory doesn't exist, create it.
                new FileInfo(savedFilePath).Directory.Create();
                // If the file already exists, delete it.
                if (File.Exists(savedFilePath))
                {
                    // File.Move throws if the destination exists, so an existing file is removed
                    // first.
                    File.Delete(savedFilePath);
                }

                File.Move(tempDownloadedFilePath, savedFilePath);

                logger.Debug($"MoveFileToDestination(): Moved the download job output file to {savedFilePath}");
            }
        }

        /// <summary>
        /// Fragment names are sorted as numbers, not text, so 10.tmp comes after 9.tmp rather than
        /// after 1.tmp. A matching file whose name is not an integer makes Convert.ToInt32 throw.
        /// </summary>
        private void CombineMultipleFilesIntoSingleFile(string inputDirectoryPath, string inputFileNamePattern, string outputFilePath)
        {
            // Sort the file fragments in ascending order by the file name
            string[] inputFilePaths = Directory.GetFiles(inputDirectoryPath, inputFileNamePattern).OrderBy(f => Convert.ToInt32(Path.GetFileNameWithoutExtension(f))).ToArray();

            logger.DebugFormat("Number of files: {0}.", inputFilePaths.Length);

            // File.Create truncates any existing output, so the merge always starts from an empty
            // file.
            using (var outputStream = File.Create(outputFilePath))
            {
                foreach (var inputFilePath in inputFilePaths)
                {
                    using (var inputFileStream = File.OpenRead(inputFilePath))
                    {
                        inputFileStream.CopyTo(outputStream);
                    }
                    logger.DebugFormat("The file {0} has been processed.", inputFilePath);
                }
            }
        }
    }
}
