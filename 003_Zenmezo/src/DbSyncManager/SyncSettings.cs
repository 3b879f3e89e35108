/*
 * Holds the synchronisation options as a bindable view model that is saved and loaded as JSON.
 * Each option setter ignores an unchanged value. Otherwise it stores the value, sets HasChanged
 * and raises a change notification, so a caller can tell when the settings need saving. HasChanged
 * is left out of the JSON. Deserialize resets it to false because the setters run while the JSON
 * is read and would leave it true.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data.SQLite;

namespace Zenmezo.DbSyncManager
{
	[JsonObject]
	public class SyncSettings : ViewModelBase
	{
		#region Private fields

		private string m_syncPassword;
		private bool m_autoCloseProgressWindow;
		private bool m_syncOnClose;
		private bool m_syncOnStart;
		private bool m_hasChanged;
		private string m_directoryPath;

		#endregion

		#region Public members

		public SyncSettings() { }

		public string SyncPassword
		{
			get => m_syncPassword;
			set
			{
				if (m_syncPassword == value) return;

				m_syncPassword = value;
				this.HasChanged = true;
                RaisePropertyChanged(() => SyncPassword);
			}
		}
		public bool AutoCloseProgressWindow
		{
			get => m_autoCloseProgressWindow;
			set
			{
				if (m_autoCloseProgressWindow == value) return;

				m_autoCloseProgressWindow = value;
				this.HasChanged = true;
                RaisePropertyChanged(() => AutoCloseProgressWindow);
			}
		}
		public bool SyncOnClose
		{
			get => m_syncOnClose;
			set
			{
				if (m_syncOnClose == value) return;

				m_syncOnClose = value;
				this.HasChanged = true;
                RaisePropertyChanged(() => SyncOnClose);
			}
		}
		public bool SyncOnStart
		{
			get => m_syncOnStart;
			set
			{
				if (m_syncOnStart == value) return;

				m_syncOnStart = value;
				this.HasChanged = true;
                RaisePropertyChanged(() => SyncOnStart);
			}
		}
		/// <summary>
		/// Sync counts as enabled only when DirectoryPath is neither null nor empty. Having no
		/// setter, this property is not read back from JSON, and it raises no notification when
		/// DirectoryPath changes.
		/// </summary>
		public bool IsSyncEnabled => !string.IsNullOrEmpty(this.DirectoryPath);

		[JsonIgnore]
		public bool HasChanged
		{
			get => this.m_hasChanged;
			set
			{
				if (this.m_hasChanged == value) return;

				this.m_hasChanged = value;
                RaisePropertyChanged(() => HasChanged);
			}
		}

		public string DirectoryPath
		{
			get => this.m_directoryPath;
			set
			{
				if (this.m_directoryPath == value) return;

				this.m_directoryPath = value;
				this.HasChanged = true;
                RaisePropertyChanged(() => DirectoryPath);
			}
		}

		/// <summary>
		/// How many backups of the local database the synchronisation keeps in Paths.SyncBackupDirectory.
		/// </summary>
		public int CountStoredBackups { get; set; } = 5;

		/// <summary>
		/// Builds a new instance on each read, and its setters mark HasChanged true, so a default
		/// set counts as unsaved.
		/// </summary>
		public static SyncSettings Default
		{
			get
			{
				var defaultSettings = new SyncSettings();
				
				defaultSettings.AutoCloseProgressWindow = true;
				defaultSettings.SyncOnStart = true;
				
				return defaultSettings;
			}
		}

		public static SyncSettings Deserialize(string str)
		{
			var settings = JsonConvert.DeserializeObject<SyncSettings>(str);
			settings.HasChanged = false;
			return settings;
		}

		/// <summary>
		/// Writes every public property except HasChanged, including the read-only IsSyncEnabled
		/// and the password as given.
		/// </summary>
		public static string Serialize(SyncSettings settings) => JsonConvert.SerializeObject(settings);

		#endregion
	}
}
