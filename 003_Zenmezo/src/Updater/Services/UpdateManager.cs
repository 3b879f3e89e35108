/*
 * Fetches a remote update description, compares its version with the running assembly's version
 * and, when it is newer, makes sure the update file is present locally before announcing it.
 * CheckForUpdates drives the flow: GetUpdateInfoFromRemote reads text from UpdateInfoUrl and hands
 * it to the parser, IsNewerVersion compares the versions, DownloadAndPrepareUpdate uses the file
 * handler, and NotifyUpdateAvailable broadcasts a message. Exceptions raised inside this path are
 * logged and not rethrown.
 */
using Zenmezo.Messages;
using Zenmezo.Updater.Models;
using DevExpress.Mvvm;
using log4net;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows;

namespace Zenmezo.Updater.Services
{
    public class UpdateManager
    {
        private readonly UpdateFileHandler _updateFileHandler;
        private readonly UpdateFileParser _updateFileParser;

        public UpdateManager(UpdateFileHandler updateFileHandler, UpdateFileParser updateFileParser)
        {
            _updateFileHandler = updateFileHandler;
            _updateFileParser = updateFileParser;
        }

        /// <summary>
        /// Address of the update description; the setting UpdateServerUrl unless set here.
        /// </summary>
        public string UpdateInfoUrl
        {
            // Assigning null brings back the settings fallback.
            get => _updateInfoUrl ?? Properties.Settings.Default.UpdateServerUrl;
            set => _updateInfoUrl = value;
        }

        private string _updateInfoUrl;

        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public async Task CheckForUpdates()
        {
            try
            {
                UpdateInfo updateInfo = await GetUpdateInfoFromRemote();
                if (IsNewerVersion(updateInfo.Version))
                {
                    // ToString() logs every component the remote version defines.
                    _log.Info("Newer version findet! Remote: " + updateInfo.Version.ToString());
                    await DownloadAndPrepareUpdate(updateInfo);
                }
                else
                {
                    _log.Info("No update available.");
                }
            }
            catch (Exception ex)
            {
                // Network, parsing and file errors all end here, so a failed check only leaves a
                // log entry.
                _log.Error(ex);
            }
        }



        private async Task<UpdateInfo> GetUpdateInfoFromRemote()
        {
            using (var httpClient = new HttpClient())
            {
                var _url = UpdateInfoUrl;
                // GetStringAsync throws on a non-success status, which the catch in
                // CheckForUpdates records.
                var xmlContent = await httpClient.GetStringAsync(_url);


                if (string.IsNullOrWhiteSpace(xmlContent))
                {
                    throw new Exception("Die Remote-Datei ist leer oder konnte nicht gelesen werden.");
                }

                // XML in UpdateInfo umwandeln
                return _updateFileParser.Parse(xmlContent);
            }
        }


        private bool IsNewerVersion(System.Version remoteVersion)
        {
            return remoteVersion > typeof(UpdateManager).Assembly.GetName().Version;
        }

        private async Task DownloadAndPrepareUpdate(UpdateInfo updateInfo)
        {
            // A file already in the updates folder is reused, which skips the download.
            bool updateReady = _updateFileHandler.IsUpdateFileAvailableLocally(updateInfo);
            if (!updateReady)
                updateReady = await _updateFileHandler.DownloadUpdateFile(updateInfo) && _updateFileHandler.IsUpdateFileAvailableLocally(updateInfo);

            if (updateReady)
                NotifyUpdateAvailable(updateInfo);
        }


        private void NotifyUpdateAvailable(UpdateInfo updateInfo)
        {
            Messenger.Default.Send(new NewVersionAvailableMessage( updateInfo ));
        }
    }
}
