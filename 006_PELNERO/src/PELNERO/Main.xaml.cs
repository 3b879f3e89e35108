/*
 * Main installer window. It closes the splash screen once it has loaded and ends the dispatcher
 * loop once it has closed. It binds to a ViewModel that is built with the window itself.
 */
using Zenmezo.Installer.UI.Enums;
using UX.Model;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace PELNERO
{
    public partial class Main
    {
        private ViewModel VM { get; set; }

        public Main()
        {
            Loaded += (sender, e) => UX.Model.Engine.CloseSplashScreen();
            // Shutting down the dispatcher lets Dispatcher.Run in UX.Run return, so the engine can
            // be told to quit.
            Closed += (sender, e) => Dispatcher.InvokeShutdown();
            Closing += GetClosing;

            InitializeComponent();

            VM = new ViewModel(this);

            DataContext = VM;
        }

        private void GetClosing(object sender, CancelEventArgs e)
        {
            // Cancelling here keeps the window open while the installation is still applying
            // changes.
            if (VM.State == InstallationState.Applying)
            {
                e.Cancel = true;
            }
        }

        private void Container_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            DragMove();
        }

        private void Image_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://zenmezo.example/");
        }
    }
}
