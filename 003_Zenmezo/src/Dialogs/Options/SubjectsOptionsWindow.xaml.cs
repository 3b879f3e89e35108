/*
 * Dialog shell whose buttons only set DialogResult, and that closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace Zenmezo.Dialogs.Options
{
    public partial class SubjectsOptionsWindow : DXWindow
    {
        public SubjectsOptionsWindow()
        {
            InitializeComponent();
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // Returns true to the ShowDialog caller, so it accepts the edits.
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
