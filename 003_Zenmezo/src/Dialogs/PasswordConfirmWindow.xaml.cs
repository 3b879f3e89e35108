/*
 * A modal password prompt. Failed tells the view whether an earlier attempt was rejected, and the
 * caller reads Password after OK.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Zenmezo.Dialogs
{
    /// <summary>
    ///     Interaction logic for PasswordConfirmWindow.xaml
    /// </summary>
    public partial class PasswordConfirmWindow : DXWindow
    {
        public PasswordConfirmWindow(bool failedOnce)
        {
            // DataContext and Failed are set before InitializeComponent, so bindings to Failed see
            // the value as the XAML loads.
            DataContext = this;
            Failed = failedOnce;
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public bool Failed { get; set; }

        public string Password
        {
            // The password is read straight from the control because PasswordBox.Password does not
            // support data binding.
            get { return passwordBox.Password; }
        }

        private void LoginWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            passwordBox.Focus();
        }
    }
}
