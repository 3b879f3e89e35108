using System;
using System.IO;

namespace Zenmezo.Updater.Models
{
    /// <summary>
    /// Represents the information needed to update an application, including version, release date, download link,
    /// change log and checksum of the update.
    /// </summary>
    public class UpdateInfo
    {

        // Versionsnummer der zu aktualisierenden Datei
        private System.Version _version;

        // Veröffentlichungsdatum der zu aktualisierenden Datei
        private DateTime _releaseDate;

        // Die URL / DOWNLOAD Link, um die Updates herunterzuladen
        private string _url;

        //ChangeLog, welche die neue Version enthält
        private string _changeLog;

        /// <summary>
        /// Stored alongside the other release data; this class never computes or checks it.
        /// </summary>
        private string _checksum;

        public UpdateInfo()
        {

        }

        public System.Version Version { get => _version; set => _version = value; }
        public DateTime ReleaseDate { get => _releaseDate; set => _releaseDate = value; }
        public string Url { get => _url; set => _url = value; }
        public string ChangeLog { get => _changeLog; set => _changeLog = value; }
        public string Checksum { get => _checksum; set => _checksum = value; }
        public string SizeInBytes { get; set; }
        // Pfad zur Datei, die im Updates-Ordner gespeichert werden soll
        public string LocalFilePath => Url == null ? null : Path.Combine(DataAccess.Paths.UpdatesTemporaryDirectory, Path.GetFileName(Url));




    }
}
