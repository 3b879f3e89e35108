/*
 * Drives the installer window as a view model over a WiX Burn bootstrapper engine: it subscribes
 * to engine events, chooses which page to show, and turns user commands into plan and apply calls.
 * Control runs from the constructor through a check for a running Zenmezo process into Initialize,
 * which subscribes handlers and starts detection. The detect handlers fill InstalledVersion,
 * RelatedBundleFound, IsUpgrade and IsDowngrade, and DetectPackageCompleted uses them to pick the
 * first interactive page. A command then calls UX.Plan, PlanComplete starts Engine.Apply, and the
 * execute and apply handlers report progress, pass cancellation back to the engine and show the
 * final page. Engine handlers take the static Sync lock and route page changes through
 * UX.Dispatcher.Invoke, while the install folder itself lives on UX.Model.
 */
using Zenmezo.Installer.UI.Enums;
using PELNERO.Helpers;
using PELNERO.Models;
using PELNERO.Properties;
using PELNERO.Utils;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using io = System.IO.Path;
using Forms = System.Windows.Forms;
namespace PELNERO
{
  public class ViewModel : NotificationObject
  {
    // Fields
    internal static string AlreadyInstallingError = Properties.Resources.Text_Already_Running;
    /// <summary>
    /// Static lock shared by every instance; it serialises the engine event handlers and the
    /// cancel-confirmation check in CloseWindowCommand.
    /// </summary>
    private static object Sync = new object();
    private InstallationState _State;
    private ProgressType _ProgressType;
    internal static Stack<string> History = new Stack<string>();
    /// <summary>
    /// Name of the INI key under which a successful fresh install records the terminal-server flag
    /// in GlobalSettingsFile.
    /// </summary>
    internal const string GlobalTerminalServerKey = "IsTerminalServer";
    private bool _IsTerminalServer;
    private bool _IsIndeterminate;
    /// <summary>
    /// Settings file under the common application data folder. ApplyComplete writes it after a
    /// successful install and deletes it after a successful uninstall.
    /// </summary>
    internal static string GlobalSettingsFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Zenmezo.global";
    private string _ErrorMessage;
    private string _PleaseWaitMessage;
    private string _CurrentAction;
    private bool _InstallCancelled;
    private double _ProgressValue;
    private bool _AvailableSpaceError;
    private bool _NoFolderSelected;
    private bool _IsRepair;
    private bool _IsUpgrade;
    private bool _LicenseAccepted;
    private string _InstalledVersion;
    private ICommand _RetryCommand;
    /// <summary>
    /// Starts true, so the close button shows no confirmation page until DetectPackageCompleted has
    /// chosen the first page and reset it. ShowPrevious also resets it.
    /// </summary>
    internal bool CancelConfirmShown = true;
    /// <summary>
    /// Show commands for ShowWindow; HideConsoleWindow and ShowConsoleWindow pass the same values
    /// as literals.
    /// </summary>
    private const int SW_HIDE = 0;
    private const int SW_SHOW = 5;

    // Methods
    [DllImport("kernel32.dll", SetLastError=true)]
    private static extern bool AllocConsole();
    /// <summary>
    /// When UX.AlreadyRunning is already set, only the error page is shown: no events are
    /// subscribed and detection never starts. IsIndeterminate starts true and is switched off by
    /// the first positive ProgressValue.
    /// </summary>
    public ViewModel(Main _RootView)
    {
      this.IsIndeterminate = true;
      this.RootView = _RootView;
      if (UX.AlreadyRunning)
      {
        this.ErrorMessage = AlreadyInstallingError;
        this.ShowError();
      }
      else
      {
        this.CheckZenmezo();
      }
    }
    /// <summary>
    /// While any Zenmezo process exists, the error page offers a RetryCommand that reruns this same
    /// check, which also makes CanRetry true. Once none is found, the retry is cleared and
    /// Initialize runs exactly once.
    /// </summary>
    private void CheckZenmezo()
    {
      if (this.IsZenmezoRunning())
      {
        this.ErrorMessage = Resources.Text_Close_Zenmezo;
        this.RetryCommand = new DelegateCommand(new Action(this.CheckZenmezo), null);
        this.ShowError();
      }
      else
      {
        this.RetryCommand = null;
        this.Initialize();
      }
    }
    /// <summary>
    /// IsRepair defaults to true until the user picks uninstall. The please-wait page is shown
    /// before detection starts, so the window has content while the engine works.
    /// </summary>
    private void Initialize()
    {
      this.IsRepair = true;
      this.ShowPleaseWait();
      this.SetupEvents();
      // Handlers are attached in SetupEvents before Detect is called, so no detect callback is
      // missed.
      UX.Model.Engine.Detect();
      // EnsureHandle creates the native window handle even if the window is not yet shown;
      // PlanComplete passes it to Engine.Apply as the parent window.
      this.RootViewHandle = new WindowInteropHelper(this.RootView).EnsureHandle();
    }
    [DllImport("kernel32.dll")]
    private static extern IntPtr GetConsoleWindow();
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    /// <summary>
    /// Hides the process's console window by calling ShowWindow with the hide command (0).
    /// </summary>
    public static void HideConsoleWindow()
    {
      ShowWindow(GetConsoleWindow(), 0);
    }
    /// <summary>
    /// Each call adds every handler again, so calling it a second time would make each event run
    /// twice. Initialize is its only caller.
    /// </summary>
    private void SetupEvents()
    {
      UX.Model.Bootstrapper.DetectRelatedBundle += new EventHandler<DetectRelatedBundleEventArgs>(this.Bootstrapper_DetectRelatedBundle);
      UX.Model.Bootstrapper.DetectRelatedMsiPackage += new EventHandler<DetectRelatedMsiPackageEventArgs>(this.Bootstrapper_DetectRelatedMsiPackage);
      UX.Model.Bootstrapper.PlanPackageBegin += new EventHandler<PlanPackageBeginEventArgs>(this.PlanPackageBegin);
      UX.Model.Bootstrapper.PlanComplete += new EventHandler<PlanCompleteEventArgs>(this.PlanComplete);
      UX.Model.Bootstrapper.ApplyBegin += new EventHandler<ApplyBeginEventArgs>(this.ApplyBegin);
      UX.Model.Bootstrapper.ExecuteMsiMessage += new EventHandler<ExecuteMsiMessageEventArgs>(this.Bootstrapper_ExecuteMsiMessage);
      UX.Model.Bootstrapper.Error += new EventHandler<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs>(this.ExecuteError);
      UX.Model.Bootstrapper.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(this.ApplyComplete);
      UX.Model.Bootstrapper.DetectPackageComplete += new EventHandler<DetectPackageCompleteEventArgs>(this.DetectPackageCompleted);
      UX.Model.Bootstrapper.ExecuteProgress += new EventHandler<ExecuteProgressEventArgs>(this.Bootstrapper_ExecuteProgress);
    }
    /// <summary>
    /// The version is recorded before the lock and without checking the tag.
    /// </summary>
    private void Bootstrapper_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
    {
      this.InstalledVersion = e.Version.ToString();
      lock (Sync)
      {
        // Only a related bundle whose tag is exactly "Zenmezo_Setup_Bundle" counts; an empty,
        // whitespace or different tag leaves RelatedBundleFound untouched. InstalledVersion is
        // still overwritten by any related bundle, even one with a foreign tag.
        if (!(string.IsNullOrWhiteSpace(e.BundleTag) || !(e.BundleTag == "Zenmezo_Setup_Bundle")))
        {
          this.RelatedBundleFound = true;
        }
      }
    }
    private bool IsZenmezoRunning()
    {
      // This matches any process named "Zenmezo", including one run by another user session. It
      // also sets UX.AlreadyRunning, which CloseWindowCommand uses to close at once.
      Process[] source = Process.GetProcessesByName("Zenmezo");
      // An empty result means no process named Zenmezo exists; the flag is then cleared so
      // CloseWindowCommand no longer closes at once.
      if (source == null || (source.Count<Process>() == 0))
      {
        UX.AlreadyRunning = false;
        return false;
      }
      UX.AlreadyRunning = true;
      return true;
    }
    /// <summary>
    /// Any related MSI package overwrites InstalledVersion. A major upgrade of the package
    /// "ZenmezoPackageID" marks an upgrade and sets the progress title. A downgrade outside an
    /// uninstall marks IsDowngrade, which makes DetectPackageCompleted skip its page choice, and
    /// shows the newer-version error.
    /// </summary>
    private void Bootstrapper_DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
    {
      lock (Sync)
      {
        this.InstalledVersion = e.Version.ToString();
        if ((e.PackageId == "ZenmezoPackageID") && (e.Operation == RelatedOperation.MajorUpgrade))
        {
          this.IsUpgrade = true;
          this.ProgressType = ProgressType.Upgrading;
        }
        else
        {
          bool flag = e.Operation == RelatedOperation.Downgrade;
          if (flag && (UX.Model.Command.Action != LaunchAction.Uninstall))
          {
            this.IsDowngrade = true;
            // Invoke blocks this handler, still holding Sync, until the UI thread has shown the
            // error page.
            UX.Dispatcher.Invoke(new Action(delegate
            {
              this.ErrorMessage = Resources.Text_Newer_Version_Found;
              this.ShowError();
            }), new object[0]);
          }
        }
      }
    }
    /// <summary>
    /// Only ActionStart messages with at least two data fields change the text; field 1 carries the
    /// action description shown on the progress page. Every message waits 50 ms first.
    /// </summary>
    private void Bootstrapper_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
    {
      Thread.Sleep(50);
      lock (Sync)
      {
        if ((e.MessageType == InstallMessage.ActionStart) && (e.Data != null) && (e.Data.Count > 1) && !string.IsNullOrWhiteSpace(e.Data[1]))
        {
          string message = e.Data[1];
          // The two German phrases for removing backup files are shown as the localized
          // upgrading-components text instead.
          if (message.Contains("Sicherheitsdateien werden entfernt") || message.Contains("Sicherungsdateien werden entfernt"))
          {
            message = Resources.Text_Upgrading_Components;
          }
          this.CurrentAction = message;
        }
        // Answering Cancel is how a user cancellation reaches the running MSI; once
        // InstallCancelled is set, every later message gets Cancel.
        e.Result = this.InstallCancelled ? Result.Cancel : Result.Ok;
      }
    }
    /// <summary>
    /// The engine's percentage is copied straight into ProgressValue. The first value above zero
    /// also turns off the indeterminate bar, and the reply carries cancellation just as MSI
    /// messages do.
    /// </summary>
    private void Bootstrapper_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
    {
      lock (Sync)
      {
        this.ProgressValue = e.ProgressPercentage;
        e.Result = this.InstallCancelled ? Result.Cancel : Result.Ok;
      }
    }
    /// <summary>
    /// Ignores the .NET Framework prerequisite packages and does nothing once a downgrade was
    /// detected. A silent uninstall plans immediately without showing a page. Otherwise, after a
    /// two-second wait, it picks the first page from the package state and the earlier detect
    /// results.
    /// </summary>
    private void DetectPackageCompleted(object sender, DetectPackageCompleteEventArgs e)
    {
      if (!(((e.PackageId == "NetFx40Web") || (e.PackageId == "NetFx40Redist")) || this.IsDowngrade))
      {
        if (UX.IsSilent && (UX.Model.Command.Action == LaunchAction.Uninstall))
        {
          this.ProgressType = ProgressType.Uninstalling;
          UX.Plan(LaunchAction.Uninstall);
        }
        else
        {
          Thread.Sleep(2000);
          lock (Sync)
          {
            // The state comes from the package that just finished detection. Each qualifying
            // package re-runs the page choice, and the last one wins.
            this.State = (e.State == PackageState.Present) ? InstallationState.DetectedPresent : InstallationState.DetectedAbsent;
            UX.Dispatcher.Invoke(new Action(delegate
            {
              // The branches are checked in order. For example, a present package with no tagged
              // related bundle opens uninstall/repair. A tagged bundle whose version equals
              // ProductVersion gives the already-installed error. A major upgrade opens the
              // upgrade page with the existing folder, and anything else opens the install page
              // with the default folder.
              if ((this.State == InstallationState.DetectedPresent) && !this.RelatedBundleFound)
              {
                this.InstallDirectory = General.RetrieveInstallationFolder();
                this.ShowUninstallRepair(TransitionType.SlideAndZoom);
              }
              else if (this.IsSameVersion)
              {
                this.ErrorMessage = Resources.Text_Already_Installed;
                this.ShowError();
              }
              else if (this.IsUpgrade)
              {
                this.InstallDirectory = General.RetrieveInstallationFolder();
                this.ShowUpgrade();
              }
              else
              {
                this.InstallDirectory = General.GetDefaultDirectory();
                this.ShowInstall();
              }
              // From here on, the close button asks for confirmation before cancelling.
              this.CancelConfirmShown = false;
            }), new object[0]);
          }
        }
      }
    }
    /// <summary>
    /// Sets the request state to None for packages that must not be planned. During a repair, both
    /// .NET Framework packages are skipped.
    /// </summary>
    private void PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
    {
      lock (Sync)
      {
        if (this.ProgressType == ProgressType.Repairing)
        {
          if ((e.PackageId == "NetFx40Web") || (e.PackageId == "NetFx40Redist"))
          {
            e.State = RequestState.None;
          }
        }
        // The package named by the engine variable MbaNetfxPackageId, when that variable exists,
        // is never planned in any action; the ID match is exact and case-sensitive.
        if (UX.Model.Engine.StringVariables.Contains("MbaNetfxPackageId") && e.PackageId.Equals(UX.Model.Engine.StringVariables["MbaNetfxPackageId"], StringComparison.Ordinal))
        {
          e.State = RequestState.None;
        }
      }
    }
    /// <summary>
    /// On success, the current state is saved in PreApplyState for ApplyComplete to compare
    /// against, State becomes Applying, and apply starts with the main window as parent. On
    /// failure, the HRESULT is kept in UX.Model.Result, the failure page is shown and State becomes
    /// Failed.
    /// </summary>
    private void PlanComplete(object sender, PlanCompleteEventArgs e)
    {
      lock (Sync)
      {
        if (Hresult.Succeeded(e.Status))
        {
          this.PreApplyState = this.State;
          this.State = InstallationState.Applying;
          UX.Model.Engine.Apply(this.RootViewHandle);
        }
        else
        {
          UX.Model.Result = e.Status;
          UX.Dispatcher.Invoke(new Action(delegate
          {
            this.ErrorMessage = Resources.Text_Installation_Failed;
            this.ShowError();
          }), new object[0]);
          this.State = InstallationState.Failed;
        }
      }
    }
    /// <summary>
    /// The progress page is requested from a separate thread that waits on the dispatcher. This
    /// handler then blocks the engine for one second (0x3e8 ms) before returning.
    /// </summary>
    private void ApplyBegin(object sender, ApplyBeginEventArgs e)
    {
      new Thread(new ThreadStart(delegate
          {
              UX.Dispatcher.Invoke(new Action(delegate
              {
                  this.ShowProgress(TransitionType.SlideAndZoom);
              }), new object[0]);
          })).Start();
      Thread.Sleep(0x3e8);
    }
    /// <summary>
    /// Before any cancellation, an error marks the run as failed. Error 1602, the Windows Installer
    /// code for a user-cancelled install, shows the cancelled page; any other error shows the
    /// engine's message. After the user has cancelled, errors are only answered with Cancel.
    /// </summary>
    private void ExecuteError(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
    {
      lock (Sync)
      {
        if (!this.InstallCancelled)
        {
          this.State = InstallationState.Failed;
          if (e.ErrorCode == 1602)
          {
            UX.Dispatcher.Invoke(new Action(delegate
            {
              this.ShowCancelled();
            }), new object[0]);
          }
          else
          {
            UX.Dispatcher.Invoke(new Action(delegate
            {
              this.ErrorMessage = e.ErrorMessage;
              this.ShowError();
            }), new object[0]);
          }
        }
        else
        {
          e.Result = Result.Cancel;
        }
      }
    }
    /// <summary>
    /// Results answered with Cancel end here with no page change.
    /// </summary>
    private void ApplyComplete(object sender, ApplyCompleteEventArgs e)
    {
      // The apply's status is what Run hands to Engine.Quit.
      UX.Model.Result = e.Status;
      if (e.Result != Result.Cancel)
      {
        if (Hresult.Succeeded(e.Status))
        {
          lock (Sync)
          {
            // PlanComplete set State to Applying, so it differs from the saved pre-apply state and
            // becomes Applied here; a cancellation that already set Applied leaves it Applied.
            if (this.State != this.PreApplyState)
            {
              this.State = Hresult.Succeeded(e.Status) ? InstallationState.Applied : InstallationState.Failed;
            }
            if (this.State == InstallationState.Applied)
            {
              // Waits one second before deciding the final page.
              Thread.Sleep(0x3e8);
              if (this.ProgressType == ProgressType.Uninstalling)
              {
                // A successful uninstall removes the settings file, if present.
                if (File.Exists(GlobalSettingsFile))
                {
                  File.Delete(GlobalSettingsFile);
                }
                // A silent uninstall closes the window directly instead of showing the
                // uninstall-success page.
                if (UX.IsSilent)
                {
                  UX.Dispatcher.Invoke(new Action(delegate
                  {
                    this.RootView.Close();
                  }), new object[0]);
                }
                else
                {
                  UX.Dispatcher.Invoke(new Action(delegate
                  {
                    this.ShowUninstallSuccess();
                  }), new object[0]);
                }
              }
              else
              {
                // Only a fresh install writes the terminal-server flag; upgrades and repairs keep
                // the existing file. The file is then given a FullControl allow entry through
                // General.AddFilePermission.
                if (this.ProgressType == ProgressType.Installing)
                {
                  IniHelper.IniWriteValue(GlobalSettingsFile, "IsTerminalServer", this.IsTerminalServer.ToString());
                  General.AddFilePermission(GlobalSettingsFile, FileSystemRights.FullControl, AccessControlType.Allow);
                }
                UX.Dispatcher.Invoke(new Action(delegate
                {
                  this.ShowSuccess();
                }), new object[0]);
              }
            }
          }
        }
        else
        {
          // A failed apply is reported to the user as missing administrator rights, whatever the
          // actual HRESULT was; an apply the user cancelled ends on the cancelled page.
          this.ErrorMessage = Resources.Text_Admin_Rights_Required;
          UX.Dispatcher.Invoke(new Action(delegate
          {
            if (this.InstallCancelled)
            {
              this.CancelInstallation();
            }
            else
            {
              this.State = InstallationState.Failed;
              this.ShowError();
            }
          }), new object[0]);
        }
      }
    }
    /// <summary>
    /// Each Show method creates its page on first use and keeps it in a private property, so later
    /// visits reuse the same instance with its state. The page is then shown through the root
    /// view's transition control with a fixed effect.
    /// </summary>
    private void ShowLicense()
    {
      if (this.ScreenLicense == null)
      {
        this.ScreenLicense = new LicenseView();
      }
      this.RootView.Transition.ShowPage(this.ScreenLicense, TransitionType.SlideAndZoom);
    }
    private void ShowPleaseWait()
    {
      if (this.ScreenPleaseWait == null)
      {
        this.ScreenPleaseWait = new PleaseWaitView();
      }
      this.RootView.Transition.ShowPage(this.ScreenPleaseWait, TransitionType.Fade);
    }
    private void ShowInstall()
    {
      if (this.ScreenInstall == null)
      {
        this.ScreenInstall = new MainViewInstall();
      }
      this.RootView.Transition.ShowPage(this.ScreenInstall, TransitionType.MotionBlurredZoom);
    }
    private void ShowUpgrade()
    {
      if (this.ScreenUpgrade == null)
      {
        this.ScreenUpgrade = new MainViewUpgrade();
      }
      this.RootView.Transition.ShowPage(this.ScreenUpgrade, TransitionType.SlideAndZoom);
    }
    private void ShowError()
    {
      if (this.ScreenError == null)
      {
        this.ScreenError = new ErrorView();
      }
      this.RootView.Transition.ShowPage(this.ScreenError, TransitionType.Fade);
    }

    /// <summary>
    /// The transition effect is chosen by the caller: SlideAndZoom when apply begins, Fade when
    /// resuming from the cancel confirmation.
    /// </summary>
    private void ShowProgress(TransitionType _Type)
    {
      if (this.ScreenProgress == null)
      {
        this.ScreenProgress = new ProgressView();
      }
      this.RootView.Transition.ShowPage(this.ScreenProgress, _Type);
    }

    private void ShowConfirmCancellation()
    {
      if (this.ScreenConfirmCancel == null)
      {
        this.ScreenConfirmCancel = new ConfirmCancelView();
      }
      this.RootView.Transition.ShowPage(this.ScreenConfirmCancel, TransitionType.PerspectiveRotation);
    }

    private void ShowCancelled()
    {
      if (this.ScreenCancelled == null)
      {
        this.ScreenCancelled = new CancelledView();
      }
      this.RootView.Transition.ShowPage(this.ScreenCancelled, TransitionType.Fade);
    }

    private void ShowSuccess()
    {
      if (this.ScreenSuccess == null)
      {
        this.ScreenSuccess = new SuccessView();
      }
      this.RootView.Transition.ShowPage(this.ScreenSuccess, TransitionType.Fade);
    }

    /// <summary>
    /// One confirmation page serves both uninstall and repair; IsRepair, set by the command that
    /// opened it, tells which one is meant.
    /// </summary>
    private void ShowUninstalConfirm()
    {
      if (this.ScreenConfirmUninstallOrRepair == null)
      {
        this.ScreenConfirmUninstallOrRepair = new ConfirmUninstallOrRepair();
      }
      this.RootView.Transition.ShowPage(this.ScreenConfirmUninstallOrRepair, TransitionType.PerspectiveRotation);
    }

    /// <summary>
    /// Also the page reached after detection when the product is present without a related bundle.
    /// </summary>
    private void ShowUninstallRepair(TransitionType _Type)
    {
      if (this.ScreenUninstallOrRepair == null)
      {
        this.ScreenUninstallOrRepair = new UninstallOrRepairView();
      }
      this.RootView.Transition.ShowPage(this.ScreenUninstallOrRepair, _Type);
    }

    private void ShowUninstallSuccess()
    {
      if (this.ScreenSuccessUninstall == null)
      {
        this.ScreenSuccessUninstall = new SuccessUninstallView();
      }
      this.RootView.Transition.ShowPage(this.ScreenSuccessUninstall, TransitionType.Fade);
    }

    /// <summary>
    /// Returns to the page before the current one, or re-shows the current page if there is none.
    /// Either way, the close button asks again before cancelling.
    /// </summary>
    private void ShowPrevious()
    {
      this.CancelConfirmShown = false;
      if (this.RootView.Transition.PreviousPage != null)
      {
        this.RootView.Transition.ShowPage(this.RootView.Transition.PreviousPage, TransitionType.Fade);
      }
      else if (this.RootView.Transition.CurrentPage != null)
      {
        this.RootView.Transition.ShowPage(this.RootView.Transition.CurrentPage, TransitionType.Fade);
      }
    }
    /// <summary>
    /// The chosen folder is copied into the engine variable InstallFolder before planning. The
    /// upgrade runs as an Install action, and only ProgressType tells it apart from a fresh install
    /// in ApplyComplete.
    /// </summary>
    private void Upgrade()
    {
      this.ProgressType = ProgressType.Upgrading;
      UX.Model.Engine.StringVariables["InstallFolder"] = UX.Model.InstallDirectory;
      UX.Plan(LaunchAction.Install);
    }
    /// <summary>
    /// If the dialog is cancelled, nothing changes. Otherwise the folder is taken, the no-folder
    /// flag is cleared, and free space is re-checked for the new drive.
    /// </summary>
    private void PerformSelectDirectory()
    {
      Forms.FolderBrowserDialog dialog = new Forms.FolderBrowserDialog();

      if (!(dialog.ShowDialog() == Forms.DialogResult.OK))
      {
        return;
      }

      string SelectedFolder = dialog.SelectedPath;
      
      this.NoFolderSelected = false;
      
      // A folder that is not empty gets a "Zenmezo" subfolder, so files are never mixed into
      // existing content. For example, choosing D:\Tools with files in it gives D:\Tools\Zenmezo.
      if (!General.IsDirectoryEmpty(SelectedFolder))
      {
        SelectedFolder = SelectedFolder + "\\" + "Zenmezo";
      }
     
      this.InstallDirectory = SelectedFolder;
      this.RetrySpace();
    }
    /// <summary>
    /// ProgressType Installing is what later makes ApplyComplete write the settings file.
    /// </summary>
    private void Install()
    {
      this.ProgressType = ProgressType.Installing;
      UX.Model.Engine.StringVariables["InstallFolder"] = UX.Model.InstallDirectory;
      UX.Plan(LaunchAction.Install);
    }
    /// <summary>
    /// Install is allowed only with the license accepted and a folder selected; either one missing
    /// disables InstallCommand.
    /// </summary>
    private bool CanInstall()
    {
      return
       (this.LicenseAccepted && !this.NoFolderSelected);
    }
    /// <summary>
    /// Setting InstallCancelled makes later MSI messages, progress reports and errors answer Cancel
    /// to the engine. State Applied lets CloseWindowCommand close without another confirmation.
    /// </summary>
    private void CancelInstallation()
    {
      this.InstallCancelled = true;
      this.State = InstallationState.Applied;
      this.ShowCancelled();
    }
    /// <summary>
    /// Used when the user declines to cancel. While apply is running, or when there is no previous
    /// page, it goes back to the progress page; otherwise it returns to the previous page.
    /// </summary>
    private void ResumeInstallation()
    {
      if ((this.State == InstallationState.Applying) || (this.RootView.Transition.PreviousPage == null))
      {
        this.ShowProgress(TransitionType.Fade);
      }
      else
      {
        this.ShowPrevious();
      }
    }
    /// <summary>
    /// A missing executable shows an error page and keeps the installer open; otherwise the program
    /// is started and the window fades out.
    /// </summary>
    private void LaunchApplication()
    {
      if (!File.Exists(UX.Model.ExecutablePath))
      {
        this.ErrorMessage = Resources.Text_Executable_Not_Found;
        this.ShowError();
      }
      else
      {
        Process.Start(UX.Model.ExecutablePath);
        this.CloseInstaller();
      }
    }
    /// <summary>
    /// Only the drive root of the install folder is checked; for example, D:\Tools\Zenmezo is
    /// checked as D:\. Any exception while checking counts as not enough space.
    /// </summary>
    private void RetrySpace()
    {
      try
      {
        bool flag = FreeSpaceHelper.IsEnoughSpace(io.GetPathRoot(this.InstallDirectory));
        this.AvailableSpaceError = !flag;
      }
      catch
      {
        this.AvailableSpaceError = true;
      }
    }
    /// <summary>
    /// Queued at Send priority, the highest dispatcher priority, so the fade starts ahead of other
    /// pending UI work.
    /// </summary>
    private void CloseInstaller()
    {
      UX.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(this.AnimateCloseWindow), new object[0]);
    }
    /// <summary>
    /// Fades the main window's opacity from 1 to 0 over 500 ms; the Completed handler then closes
    /// it.
    /// </summary>
    private void AnimateCloseWindow()
    {
      DoubleAnimation animation = new DoubleAnimation
      {
        From = 1.0,
        To = 0.0,
        Duration = TimeSpan.FromMilliseconds(500.0)
      };
      animation.Completed += new EventHandler(this.CloseWindowAnimation_Completed);
      Storyboard.SetTarget(animation, this.RootView);
      Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));
      Storyboard storyboard = new Storyboard
      {
        Children = { animation }
      };
      storyboard.Begin();
    }
    private void CloseWindowAnimation_Completed(object sender, EventArgs e)
    {
      UX.Dispatcher.Invoke(new Action(delegate
      {
        this.RootView.Close();
      }), new object[0]);
    }
    private void ViewLicenseTerms()
    {
      new LicenseWindow().ShowDialog();
    }
    public static void ShowConsoleWindow()
    {
      IntPtr handle = GetConsoleWindow();
      if (handle == IntPtr.Zero)
      {
        AllocConsole();
      }
      else
      {
        ShowWindow(handle, 5);
      }
    }

    /// <summary>
    /// Like the other notifying properties below, the setter raises a change only when the value
    /// actually differs.
    /// </summary>
    public InstallationState State
    {
        get
        {
            return this._State;
        }
        set
        {
            if (this._State == value)
            {
                return;
            }
            this._State = value;
            this.RaisePropertyChanged(() => this.State);
        }
    }

    /// <summary>
    /// ProgressTitle is derived from this value, so its change is raised as well.
    /// </summary>
    public ProgressType ProgressType
    {
        get
        {
            return this._ProgressType;
        }
        set
        {
            if (this._ProgressType == value)
            {
                return;
            }
            this._ProgressType = value;
            this.RaisePropertyChanged(() => this.ProgressType);
            this.RaisePropertyChanged(() => this.ProgressTitle);
        }
    }

    /// <summary>
    /// Maps the operation to its localized title; any other value gives null.
    /// </summary>
    public string ProgressTitle
    {
        get
        {
            switch (this.ProgressType)
            {
                case ProgressType.Installing:
                    return Resources.Text_Installing;
                case ProgressType.Repairing:
                    return Resources.Text_Repairing;
                case ProgressType.Uninstalling:
                    return Resources.Text_Unistalling;
                case ProgressType.Upgrading:
                    return Resources.Text_Updating;
                default:
                    return null;
            }
        }
    }

    public bool IsTerminalServer
    {
        get
        {
            return this._IsTerminalServer;
        }
        set
        {
            if (this._IsTerminalServer == value)
            {
                return;
            }
            this._IsTerminalServer = value;
            this.RaisePropertyChanged(() => this.IsTerminalServer);
        }
    }

    public bool IsIndeterminate
    {
        get
        {
            return this._IsIndeterminate;
        }
        set
        {
            if (this._IsIndeterminate == value)
            {
                return;
            }
            this._IsIndeterminate = value;
            this.RaisePropertyChanged(() => this.IsIndeterminate);
        }
    }

    /// <summary>
    /// Set by DetectRelatedBundle only for the tagged Zenmezo bundle, and read by
    /// DetectPackageCompleted to tell a plain present install from an upgrade or same-version case.
    /// </summary>
    public bool RelatedBundleFound { get; set; }

    public bool Started { get; set; }

    public bool IsSameVersion
    {
        get
        {
            if (string.IsNullOrWhiteSpace(this.DisplayVersion) || string.IsNullOrWhiteSpace(this.InstalledVersion))
            {
                return false;
            }

            return (this.DisplayVersion == this.InstalledVersion);
        }
    }

    /// <summary>
    /// Read from the engine variable ProductVersion on every access, so it is never cached here.
    /// </summary>
    public string DisplayVersion
    {
        get
        {
            return UX.Model.Engine.StringVariables["ProductVersion"];
        }
    }

    /// <summary>
    /// Stored on UX.Model, where Install and Upgrade read it into the engine's InstallFolder. A
    /// change also notifies ExecutablePath, which depends on the folder.
    /// </summary>
    public string InstallDirectory
    {
        get
        {
            return UX.Model.InstallDirectory;
        }
        set
        {
            if (UX.Model.InstallDirectory == value)
            {
                return;
            }
            UX.Model.InstallDirectory = value;
            this.RaisePropertyChanged(() => this.InstallDirectory);
            this.RaisePropertyChanged(() => UX.Model.ExecutablePath);
        }
    }

    public string ErrorMessage
    {
        get
        {
            return this._ErrorMessage;
        }
        set
        {
            if (this._ErrorMessage == value)
            {
                return;
            }
            this._ErrorMessage = value;
            this.RaisePropertyChanged(() => this.ErrorMessage);
        }
    }

    /// <summary>
    /// Only null falls back to the initializing text, whereas CurrentAction also falls back on
    /// whitespace.
    /// </summary>
    public string PleaseWaitMessage
    {
        get
        {
            return (this._PleaseWaitMessage == null) ? Resources.Text_Initializing : this._PleaseWaitMessage;
        }
        set
        {
            if (this._PleaseWaitMessage == value)
            {
                return;
            }
            this._PleaseWaitMessage = value;
            this.RaisePropertyChanged(() => this.PleaseWaitMessage);
        }
    }


    public string CurrentAction
    {
        get
        {
            // Until the first ActionStart message arrives, the progress page shows the
            // initializing text.
            return string.IsNullOrWhiteSpace(this._CurrentAction) ? Resources.Text_Initializing : this._CurrentAction;
        }
        set
        {
            if (this._CurrentAction == value)
            {
                return;
            }
            this._CurrentAction = value;
            this.RaisePropertyChanged(() => this.CurrentAction);
        }
    }

    public bool InstallCancelled
    {
        get
        {
            return this._InstallCancelled;
        }
        set
        {
            if (this._InstallCancelled == value)
            {
                return;
            }
            this._InstallCancelled = value;
            this.RaisePropertyChanged(() => this.InstallCancelled);
        }
    }

    /// <summary>
    /// The bar switches from indeterminate to determinate at the first value above zero and never
    /// switches back. For example, 0 keeps it indeterminate, but 3 turns it off.
    /// </summary>
    public double ProgressValue
    {
        get
        {
            return this._ProgressValue;
        }
        set
        {
            if (this._ProgressValue == value)
            {
                return;
            }
            this._ProgressValue = value;
            if (this.IsIndeterminate && (this._ProgressValue > 0.0))
            {
                this.IsIndeterminate = false;
            }
            this.RaisePropertyChanged(() => this.ProgressValue);
        }
    }

    public bool AvailableSpaceError
    {
        get
        {
            return this._AvailableSpaceError;
        }
        set
        {
            if (this._AvailableSpaceError == value)
            {
                return;
            }
            this._AvailableSpaceError = value;
            this.RaisePropertyChanged(() => this.AvailableSpaceError);
        }
    }

    public bool NoFolderSelected
    {
        get
        {
            return this._NoFolderSelected;
        }
        set
        {
            if (this._NoFolderSelected == value)
            {
                return;
            }
            this._NoFolderSelected = value;
            this.RaisePropertyChanged(() => this.NoFolderSelected);
        }
    }   

    public bool IsRepair
    {
        get
        {
            return this._IsRepair;
        }
        set
        {
            if (this._IsRepair == value)
            {
                return;
            }
            this._IsRepair = value;
            this.RaisePropertyChanged(() => this.IsRepair);
        }
    }

    public bool IsUpgrade
    {
        get
        {
            return this._IsUpgrade;
        }
        set
        {
            if (this._IsUpgrade == value)
            {
                return;
            }
            this._IsUpgrade = value;
            this.RaisePropertyChanged(() => this.IsUpgrade);
        }
    }

    public bool LicenseAccepted
    {
        get
        {
            return this._LicenseAccepted;
        }
        set
        {
            if (this._LicenseAccepted == value)
            {
                return;
            }
            this._LicenseAccepted = value;
            this.RaisePropertyChanged(() => this.LicenseAccepted);
        }
    }

    /// <summary>
    /// IsSameVersion depends on this value, so its change is raised as well.
    /// </summary>
    public string InstalledVersion
    {
        get
        {
            return this._InstalledVersion;
        }
        set
        {
            if (this._InstalledVersion == value)
            {
                return;
            }
            this._InstalledVersion = value;
            this.RaisePropertyChanged(() => this.InstalledVersion);
            this.RaisePropertyChanged(() => this.IsSameVersion);
        }
    }
       
    private LicenseView ScreenLicense { get; set; }
    private CancelledView ScreenCancelled { get; set; }
    private ConfirmCancelView ScreenConfirmCancel { get; set; }
    private ConfirmUninstallOrRepair ScreenConfirmUninstallOrRepair { get; set; }
    private ErrorView ScreenError { get; set; }
    private MainViewInstall ScreenInstall { get; set; }
    private MainViewUpgrade ScreenUpgrade { get; set; }
    private ProgressView ScreenProgress { get; set; }
    private SuccessUninstallView ScreenSuccessUninstall { get; set; }
    private SuccessView ScreenSuccess { get; set; }
    private UninstallOrRepairView ScreenUninstallOrRepair { get; set; }
    private PleaseWaitView ScreenPleaseWait { get; set; }
    /// <summary>
    /// Set when a newer version is detected; DetectPackageCompleted then shows no page of its own.
    /// </summary>
    internal bool IsDowngrade { get; set; }
    /// <summary>
    /// Each command getter builds a new command object on every read.
    /// </summary>
    public ICommand SelectDirectoryCommand
    {
        get
        {
            return new DelegateCommand(() => { this.PerformSelectDirectory(); }, null);
        }
    }

    /// <summary>
    /// The wrapped command uses CanInstall as its can-execute test, so the install button follows
    /// the license and folder state.
    /// </summary>
    public ICommand InstallCommand
    {
        get
        {
            return new AutoCanExecuteCommandWrapper(
                new DelegateCommand(
                   this.Install, this.CanInstall)
                );
        }
    }
    public ICommand ResumeInstallationCommand
    {
        get
        {
            return new DelegateCommand(this.ResumeInstallation, null);
        }
    }

    public ICommand CancelInstallationCommand
    {
        get
        {
            return new DelegateCommand(this.CancelInstallation, null);
        }
    }

    public ICommand ShowLicenseCommand
    {
        get
        {
            return new DelegateCommand(() => { this.ShowLicense(); }, null);
        }
    }
    /// <summary>
    /// Both confirm commands open the same page and differ only in the IsRepair value they set
    /// first.
    /// </summary>
    public ICommand ConfirmUninstallCommand
    {
        get
        {
            return new DelegateCommand(() => { this.IsRepair = false; this.ShowUninstalConfirm(); }, null);
        }
    }

    public ICommand ConfirmRepairCommand
    {
        get
        {
            return new DelegateCommand(() => { this.IsRepair = true; this.ShowUninstalConfirm(); }, null);
        }
    }

    public ICommand LaunchCommand
    {
        get
        {
            return new DelegateCommand(() => { this.LaunchApplication(); }, null);
        }
    }
    /// <summary>
    /// ProgressType is set before planning because PlanPackageBegin and ApplyComplete branch on it.
    /// </summary>
    public ICommand UninstallCommand
    {
        get
        {
            return new DelegateCommand(() => { this.ProgressType = ProgressType.Uninstalling; UX.Plan(LaunchAction.Uninstall); }, null);
        }
    }

    public ICommand RepairCommand
    {
        get
        {
            // During this repair plan, PlanPackageBegin skips the .NET Framework packages.
            return new DelegateCommand(() => { this.ProgressType = ProgressType.Repairing; UX.Plan(LaunchAction.Repair); }, null);
        }
    }
    public ICommand ViewLicenseTermsCommand
    {
        get
        {
            return new DelegateCommand(this.ViewLicenseTerms, null);
        }
    }



    public ICommand ConfirmCancelCommand
    {
        get
        {
            return new DelegateCommand(this.ShowConfirmCancellation, null);
        }
    }
    
    public ICommand RetrySpaceCommand
    {
        get
        {
            return new DelegateCommand(this.RetrySpace, null);
        }
    }
    public ICommand UpgradeCommand
    {
        get
        {
            return new DelegateCommand(this.Upgrade, null);
        }
    }
    
    /// <summary>
    /// Non-null only while the error page offers a retry (set in CheckZenmezo); CanRetry is derived
    /// from it and notified together.
    /// </summary>
    public ICommand RetryCommand
    {
        get
        {
            return this._RetryCommand;
        }
        set
        {
            if (this._RetryCommand == value)
            {
                return;
            }
            this._RetryCommand = value;
            this.RaisePropertyChanged(() => this.RetryCommand);
            this.RaisePropertyChanged(() => this.CanRetry);
        }
    }

    public bool CanRetry
    {
        get
        {
            return (this.RetryCommand != null);
        }
    }
    public ICommand CloseDirectlyCommand
    {
        get
        {
            return new DelegateCommand(() => { this.CloseInstaller(); }, null);
        }
    }

    /// <summary>
    /// Closes at once when another instance or a Zenmezo process was found, or the run has finished
    /// or failed. Otherwise it shows the cancel confirmation only once, until ShowPrevious or
    /// detection resets the flag; taking the lock keeps two quick clicks from both showing it.
    /// </summary>
    public ICommand CloseWindowCommand
    {
        get
        {
            return new DelegateCommand(() =>
            {
                if ((UX.AlreadyRunning || (this.State == InstallationState.Applied))
                    || (this.State == InstallationState.Failed))
                {
                    this.CloseInstaller();
                }
                else
                {
                    lock (Sync)
                    {                       
                        if (!this.CancelConfirmShown)
                        {
                            this.CancelConfirmShown = true;
                            this.ShowConfirmCancellation();
                        }
                    }
                }
            }, null);
        }
    }
    /// <summary>
    /// The state saved just before apply starts, which ApplyComplete compares with the current
    /// state.
    /// </summary>
    public InstallationState PreApplyState { get; set; }
    public Main RootView { get; set; }
    /// <summary>
    /// Native handle of the main window, obtained in Initialize and passed as the parent window to
    /// Engine.Apply.
    /// </summary>
    public IntPtr RootViewHandle { get; set; }

 }
}
