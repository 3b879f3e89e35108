/*
 * Checks whether an update file already on disk matches its expected MD5 checksum, and deletes it
 * when it does not; it can also download the file from its URL to that same local path.
 * IsUpdateFileAvailableLocally relies on ComputeMD5Checksum returning null instead of throwing, so
 * an unreadable file counts as a mismatch and is removed.
 */
namespace Zenmezo.Updater.Services
{
    using Zenmezo.Updater.Models;
    using log4net;
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Reflection;
    using System.Threading.Tasks;

    public class UpdateFileHandler
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns true only when the file exists and its hash equals info.Checksum in an exact,
        /// case-sensitive string comparison, so the expected checksum must be lower-case hex
        /// without separators.
        /// </summary>
        public bool IsUpdateFileAvailableLocally(UpdateInfo info)
        {
            if (!File.Exists(info.LocalFilePath))
                return false;

            var fileVerificationHash = ComputeMD5Checksum(info.LocalFilePath);
            if (fileVerificationHash == null || info.Checksum != fileVerificationHash)
            {
                // The stale or corrupt file is removed so that a later download to the same path
                // starts fresh.
                File.Delete(info.LocalFilePath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true on success; on any failure it logs and rethrows, so it never returns false.
        /// </summary>
        public async Task<bool> DownloadUpdateFile(UpdateInfo info)
        {
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(info.Url);
                // Throws on a non-success status before the target file is created, so a failed
                // request leaves no empty file behind.
                response.EnsureSuccessStatusCode();

                var stream = await response.Content.ReadAsStreamAsync();
                // File.Create overwrites any existing file at the local path.
                using var file = File.Create(info.LocalFilePath);
                stream.CopyTo(file);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error at downloading update file | UpdateInfo.Url ({info.Url}) | UpdateInfo.TempPath ({info.LocalFilePath})", ex);
                throw;
            }
        }

        /// <summary>
        /// MD5 of the file as lower-case hex, or null when it cannot be read.
        /// </summary>
        private static string ComputeMD5Checksum(string path)
        {
            try
            {
                using var md5 = System.Security.Cryptography.MD5.Create();
                using var stream = File.OpenRead(path);
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
            catch (Exception ex)
            {
                Logger.Error($"Error at computing the checksum of {path}", ex);
                return null;
            }
        }
    }
}
