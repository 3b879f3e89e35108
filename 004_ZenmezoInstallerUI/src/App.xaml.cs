/*
 * Runs the installer's UI as a WiX Burn bootstrapper application. Run first builds a Unity
 * container of singleton services, section view models and engine event handlers, then has the
 * command-line processor and navigation service do their work before deciding whether the run is
 * silent. Non-silent runs wait up to one second for a shared named mutex; if another instance
 * holds it, they flag the installer as already running but still go on. ShowMainView resolves the
 * window and its view model, shows the window only when not silent, and blocks in the dispatcher
 * loop until shutdown. Run then passes ExitCode to Engine.Quit and releases the mutex if it was
 * taken.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.Services.Handlers;
using Zenmezo.Installer.UI.ViewModels;
using Zenmezo.Installer.UI.ViewModels.Sections;
using Zenmezo.Installer.UI.Views;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Cyterix.Wpf.Mvvm.MessengerService;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Resources = Zenmezo.Installer.UI.Properties.Resources;
using EventManager = Zenmezo.Installer.UI.Services.EventManager;

namespace Zenmezo.Installer.UI
{
  /// <summary>
  /// Static members give the rest of the UI access to the single running instance, its dispatcher
  /// and the flags that apply to the whole run.
  /// </summary>
  public class App : BootstrapperApplication
  {
    /// <summary>
    /// Built once in InitializeContainer. Every registration is a singleton, so each Resolve of a
    /// type returns the same instance for the whole run.
    /// </summary>
    private static IUnityContainer container;

    public MainWindow MainWindow { get; private set; }

    /// <summary>
    /// Set in Run when another non-silent instance holds the mutex; the main view is still shown
    /// afterwards.
    /// </summary>
    public static bool IsAlreadyRunning { get; set; }

    public static App Current { get; private set; }

    /// <summary>
    /// Captured on the thread that runs ShowMainView and stays null until then.
    /// </summary>
    public static Dispatcher Dispatcher { get; private set; }

    /// <summary>
    /// True for any display mode other than Full or Passive. Silent runs neither take the mutex nor
    /// show the window.
    /// </summary>
    public static bool IsSilent { get; set; }

    /// <summary>
    /// The status of the last plan or apply, handed to Engine.Quit as the setup's exit code.
    /// </summary>
    public static int ExitCode { get; set; }

    /// <summary>
    /// Records that the wait timed out, so the finally block does not release a mutex this thread
    /// does not own, which would make ReleaseMutex throw.
    /// </summary>
    private static bool MutexFailed { get; set; }

    protected override void Run()
    {
      // Must be set before anything is resolved, because members such as Environment's
      // engine-variable properties reach the engine through App.Current.
      Current = this;
      InitializeContainer();

      // Command-line processing and section loading both run before the window exists, so they
      // also take effect in silent runs.
      ProcessCommandLineOptions();
      LoadSections();

      IsSilent = Command.Display != Display.Full && Command.Display != Display.Passive;
      try
      {
        // A false result means the one-second timeout expired while another instance held the
        // mutex.
        if (!IsSilent && !Constants.Mutex.WaitOne(TimeSpan.FromSeconds(1), false))
        {
          IsAlreadyRunning = true;
          MutexFailed = true;
        }

        ShowMainView();
        // Reached only after the dispatcher loop in ShowMainView has ended.
        Engine.Quit(ExitCode);
      }
      finally
      {
        // Only a mutex that WaitOne actually acquired is released: silent runs never waited, and a
        // timed-out wait owns nothing. The release also happens on the acquiring thread, as Mutex
        // requires.
        if (!IsSilent && !MutexFailed)
        {
          Constants.Mutex.ReleaseMutex();
        }
      }
    }

    private void SetCulture()
    {
      var culture = new CultureInfo("de-DE");
      Thread.CurrentThread.CurrentCulture = culture;
      Thread.CurrentThread.CurrentUICulture = culture;
    }

    private void InitializeContainer()
    {
      container = new UnityContainer();
      RegisterServices();
      RegisterSections();
      RegisterHandlers();
    }

    /// <summary>
    /// The empty InjectionConstructor makes Unity build Messenger through its parameterless
    /// constructor.
    /// </summary>
    private void RegisterServices() =>
        container
            .RegisterSingleton<IMessenger, Messenger>(new InjectionConstructor())
            .RegisterSingleton<SectionGenerator>()
            .RegisterSingleton<EventManager>()
            .RegisterSingleton<DirectoryAccessService>()
            .RegisterSingleton<NavigationService>()
            .RegisterSingleton<LockService>()
            .RegisterSingleton<Environment>()
            .RegisterSingleton<ProgressMonitor>()
            .RegisterSingleton<RegistryService>()
            .RegisterSingleton<CommandLineOptions>()
            .RegisterSingleton<CommandLineProcessor>()
            .RegisterSingleton<PortableInstallationPostProcessor>()
            .RegisterSingleton<LocalizationService>();

    private void RegisterSections() =>
        container
            .RegisterSingleton<MainWindow>()
            .RegisterSingleton<MainViewModel>()
            .RegisterSingleton<AdvancedOptionsViewModel>()
            .RegisterSingleton<CancelledViewModel>()
            .RegisterSingleton<ConfirmCancelViewModel>()
            .RegisterSingleton<ConfirmUninstallOrRepairViewModel>()
            .RegisterSingleton<ErrorViewModel>()
            .RegisterSingleton<LicenseViewModel>()
            .RegisterSingleton<MainInstallViewModel>()
            .RegisterSingleton<MainUpgradeViewModel>()
            .RegisterSingleton<PleaseWaitViewModel>()
            .RegisterSingleton<ProgressViewModel>()
            .RegisterSingleton<SuccessUninstallViewModel>()
            .RegisterSingleton<SuccessViewModel>()
            .RegisterSingleton<UninstallOrRepairViewModel>();

    private void RegisterHandlers() =>
        container
            .RegisterSingleton<ApplyBeginHandler>()
            .RegisterSingleton<ApplyCompleteHandler>()
            .RegisterSingleton<DetectPackageCompletedEventHandler>()
            .RegisterSingleton<DetectRelatedBundleHandler>()
            .RegisterSingleton<DetectRelatedMsiPackageHandler>()
            .RegisterSingleton<ExecuteErrorHandler>()
            .RegisterSingleton<ExecuteMsiMessageHandler>()
            .RegisterSingleton<ExecuteProgressHandler>()
            .RegisterSingleton<PlanCompleteHandler>()
            .RegisterSingleton<PlanPackageBeginHandler>();

    private void ProcessCommandLineOptions() => container.Resolve<CommandLineProcessor>().ProcessCommandLineOptions();

    private void LoadSections() => container.Resolve<NavigationService>().LoadSections();

    private void ShowMainView()
    {
      // Taken before the try so that the catch block can shut down the same loop that is started
      // below.
      Dispatcher = Dispatcher.CurrentDispatcher;

      try
      {
        MainWindow = container.Resolve<MainWindow>();
        MainWindow.DataContext = container.Resolve<MainViewModel>();

        if (!IsSilent)
        {
          MainWindow.Show();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show($"The Zenmezo setup application has encountered an error.{System.Environment.NewLine}{System.Environment.NewLine}{ex}");
        // BeginInvokeShutdown only queues the shutdown. It takes effect once Dispatcher.Run
        // starts, so the loop exits at once instead of blocking with no window.
        Dispatcher?.BeginInvokeShutdown(DispatcherPriority.Normal);
      }

      // Blocks until the dispatcher shuts down, as MainWindow's Closed handler makes it do.
      Dispatcher.Run();
    }
  }
}
