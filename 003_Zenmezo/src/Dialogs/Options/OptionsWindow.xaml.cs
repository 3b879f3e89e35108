using System.Windows;
using DevExpress.Xpf.Core;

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
        }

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
