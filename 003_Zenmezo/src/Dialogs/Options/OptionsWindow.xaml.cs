using System.IO;
using System.Windows;
using DevExpress.Xpf.Core;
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
            marksOptionControl.DataContext = new MarksOptionViewModel { View = this };
            syncTab.DataContext = syncSettings;
        }

        private readonly SyncSettings syncSettings = ZenmezoService.Instance.GetSyncSettings();

        /// <summary>
        /// Selects the tab of the given category.
        /// </summary>
        public void OpenCathegory(OptionCategory category)
        {
            switch (category)
            {
                case OptionCategory.SecurityOptions: categoryTabs.SelectedItem = securityTab; break;
                case OptionCategory.Sync: categoryTabs.SelectedItem = syncTab; break;
                case OptionCategory.Subjects: categoryTabs.SelectedItem = subjectsTab; break;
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
            ((MarksOptionViewModel)marksOptionControl.DataContext).Save();
            DialogResult = true;
        }

        private void Subjects_Button_Click(object sender, RoutedEventArgs e)
        {
            new SubjectsOptionsWindow { Owner = this }.ShowDialog();
        }

        private void ImportSubjects_Button_Click(object sender, RoutedEventArgs e)
        {
            new ImportSubjectsWindow { Owner = this }.ShowDialog();
        }
    }
}
