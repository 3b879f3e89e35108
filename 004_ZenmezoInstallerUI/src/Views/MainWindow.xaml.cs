/*
 * Hosts the installer's main window. Once loaded it closes the Burn splash screen, and it refuses
 * to close while the installation state is Applying. After it closes it shuts down the dispatcher,
 * which ends App's dispatcher loop. A close requested through the messenger first fades the
 * window's opacity from 1 to 0 over half a second, then closes it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Events;
using Cyterix.Wpf.Mvvm.MessengerService;

namespace Zenmezo.Installer.UI.Views
{
  public partial class MainWindow : Window
  {
    private readonly Environment environment;
    private readonly IMessenger messenger;

    public MainWindow(Environment environment, IMessenger messenger)
    {
      this.environment = environment;
      this.messenger = messenger;

      Loaded += OnLoaded;
      Closing += OnClosing;
      Closed += OnClosed;

      InitializeComponent();

      RegisterEvents();
    }

    private void RegisterEvents()
    {
      messenger.Register(this, (CloseInstallerRequestedEvent message) =>
      {
        CloseAnimated();
      });
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      App.Current.Engine.CloseSplashScreen();
    }

    private void OnClosing(object sender, CancelEventArgs e)
    {
      // This blocks every close while applying, including the one CloseAnimated starts after its
      // fade.
      if (environment.InstallationState == InstallationState.Applying)
      {
        e.Cancel = true;
        return;
      }
    }

    private void OnClosed(object sender, EventArgs e)
    {
      // Ends Dispatcher.Run in App.ShowMainView, which lets App.Run continue to Engine.Quit.
      Dispatcher.InvokeShutdown();
    }

    private void Container_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.LeftButton != MouseButtonState.Pressed)
      {
        return;
      }

      // DragMove throws unless the left button is down, hence the early return above.
      DragMove();
    }

    private void Image_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
      Process.Start("http://product.example/");
    }

    private void CloseAnimated()
    {
      var animation = new DoubleAnimation()
      {
        From = 1,
        To = 0,
        Duration = TimeSpan.FromMilliseconds(500)
      };
      animation.Completed += CloseWindowAnimation_Completed;

      Storyboard.SetTarget(animation, this);
      Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));

      // Begin starts the fade on this window; the Completed handler attached above then closes it.
      new Storyboard() { Children = { animation } }.Begin();
    }

    /// <summary>
    /// Dispatcher.Invoke runs Close on the window's own thread.
    /// </summary>
    private void CloseWindowAnimation_Completed(object sender, EventArgs e) => Dispatcher.Invoke(Close);
  }
}
