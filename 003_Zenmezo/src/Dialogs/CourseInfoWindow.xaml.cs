/*
 * Code-behind for a dialog that, once loaded, moves keyboard focus to its text input so the user
 * can start typing straight away.
 */
#region

using System.Windows;

#endregion

namespace Zenmezo.Dialogs
{
    /// <summary>
    ///     Interaction logic for CourseInfoWindow.xaml
    /// </summary>
    public partial class CourseInfoWindow
    {
        public CourseInfoWindow()
        {
            InitializeComponent();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            inputTextEdit.Focus();
        }
    }
}
