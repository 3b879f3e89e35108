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

        public bool IsUpdateFileAvailableLocally(UpdateInfo info)
        {
            if (!File.Exists(info.TempPath))
                return false;

            var fileVerificationHash = SeaweedHelper.ComputeMD5Checksum(info.TempPath);
            if (fileVerificationHash == null || info.MD5 != fileVerificationHash)
            {
                File.Delete(info.TempPath);
                return false;
            }

            return true;
        }

        public async Task<bool> DownloadUpdateFile(UpdateInfo info)
        {
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(info.Url);
                response.EnsureSuccessStatusCode();

                var stream = await response.Content.ReadAsStreamAsync();
                using var file = File.Create(info.TempPath);
                stream.CopyTo(file);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error($"Error at downloading update file | UpdateInfo.Url ({info.Url}) | UpdateInfo.TempPath ({info.TempPath})", ex);
                throw;
            }
        }
    }
}
