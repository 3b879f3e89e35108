using System.IO;
using System.Windows;
using DevExpress.Xpf.Core;
using Zenmezo.Configuration;
using Zenmezo.DbSyncManager;
using Zenmezo.ViewModels;

namespace Zenmezo.Dialogs.Options
{
    /// <summary>
    /// The options window; each category is one tab hosting the option pages that exist.
    /// </summary>
    public partial class OptionsWindow : DXWindow
    {
        public enum OptionCategory
        {
            General,
            SecurityOptions,
            Sync,
            Subjects,
            Marks,
            MarkOptions
        }

        public OptionsWindow()
        {
            InitializeComponent();
            marksOptionControl.DataContext = marksOptions = new MarksOptionViewModel { View = this };
            // The tab control unloads the marks page (which clears its DataContext) whenever another tab is chosen.
            marksOptionControl.Loaded += (sender, e) => marksOptionControl.DataContext = marksOptions;
            generalTab.DataContext = UserSettings.Default;
            // The General pickers write straight into the user settings, so a window closed without OK puts them back.
            var (pupilFullNamePattern, pupilNumeration) = (UserSettings.Default.PupilFullNamePattern, UserSettings.Default.PupilNumeration);
            Closed += (sender, e) => { if (DialogResult != true) (UserSettings.Default.PupilFullNamePattern, UserSettings.Default.PupilNumeration) = (pupilFullNamePattern, pupilNumeration); };
            syncTab.DataContext = syncSettings;
        }

        private readonly SyncSettings syncSettings = ZenmezoService.Instance.GetSyncSettings();

        private readonly MarksOptionViewModel marksOptions;

        /// <summary>
        /// Selects the tab of the given category.
        /// </summary>
        public void OpenCathegory(OptionCategory category)
        {
            switch (category)
            {
                case OptionCategory.Sync: categoryTabs.SelectedItem = syncTab; break;
                // Subjects are added and imported on the marks page.
                case OptionCategory.Subjects:
                case OptionCategory.Marks:
                case OptionCategory.MarkOptions: categoryTabs.SelectedItem = marksTab; break;
                default: categoryTabs.SelectedItem = generalTab; break;
            }
        }

        public bool? ShowDialog(OptionCategory category)
        {
            OpenCathegory(category);
            return ShowDialog();
        }

        public bool? ShowOptionsDialog(OptionCategory category) => ShowDialog(category);

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            if (syncSettings.HasChanged)
            {
                if (syncSettings.IsSyncEnabled && !Directory.Exists(syncSettings.DirectoryPath))
                {
                    DXMessageBox.Show(Properties.Resources.OptionsWindow_SyncDirectoryInvalid, Properties.Resources.OptionsWindow_SyncDirectoryInvalidCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                ZenmezoService.Instance.SaveSyncSettings(SyncSettings.Serialize(syncSettings));
                // Sync on start and on close read the main view model's settings.
                var main = MainWindowViewModel.TryToGetGlobalMainWindowViewModel();
                if (main != null) main.SyncSettings = syncSettings;
            }
            marksOptions.Save();
            DialogResult = true;
        }
    }
}
