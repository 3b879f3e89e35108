using System.Configuration;
using System.IO;

namespace Zenmezo.Configuration.Services
{
    /// <summary>
    /// Start-up settings: creates the program's data directories, then loads the application
    /// settings and the user settings stored in the database.
    /// </summary>
    public static class SettingsService
    {
        private static ApplicationSettingsBase applicationSettings;

        public static void WithDefaultUserDirectories(string[] directories)
        {
            foreach (string directory in directories)
                Directory.CreateDirectory(directory);
        }

        public static void Initialize(ApplicationSettingsBase settings)
        {
            applicationSettings = settings;
        }

        public static void Load()
        {
            applicationSettings?.Reload();
            UserSettings.Default = UserSettingsService.GetUserSettings();
        }
    }
}
