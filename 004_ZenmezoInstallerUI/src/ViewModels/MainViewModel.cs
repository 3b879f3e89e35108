/*
 * Drives the installer's main window. It mirrors the section and transition held by
 * NavigationService, tracks whether an apply is running from messenger events, and owns language
 * selection. Construction sets the language and subscribes to events, then either shows an error
 * when another installer instance is running or starts initialization. Initialization shows the
 * wait section and calls EventManager.Initialize once no process named Constants.ProcessName
 * remains; while one exists, a background thread polls for about ten seconds before offering a
 * retry. Closing the window either requests shutdown directly or goes through LockService to a
 * single cancel confirmation.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Events;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Properties;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.Views.Sections.Base;
using Cyterix.Wpf.Mvvm.MessengerService;
using Cyterix.Wpf.Mvvm.ViewModels;

#endregion

namespace Zenmezo.Installer.UI.ViewModels
{
  public class MainViewModel : ViewModelBase
  {
    #region Dependencies
    private readonly IMessenger messenger;
    private readonly NavigationService navigationService;
    private readonly EventManager eventManager;
    private readonly LockService lockService;
    private readonly LocalizationService localizationService;
    #endregion

    #region Properties & Indexers
    /// <summary>
    /// Set only from OnSectionChanged, so the window shows whatever NavigationService last
    /// reported.
    /// </summary>
    public SectionView CurrentSection
    {
      get => Get<SectionView>();
      private set => Set(value);
    }

    public string CurrentVersion => VersionInfo.DisplayVersion;

    public TransitionType CurrentTransition
    {
      get => Get<TransitionType>();
      set => Set(value);
    }

    /// <summary>
    /// True between ApplyBeginEvent and ApplyCompletedEvent; while it is true, CloseWindowCommand
    /// cannot execute.
    /// </summary>
    public bool IsApplying
    {
      get => Get<bool>();
      set => Set(value);
    }

    public Environment Environment
    {
      get => Get<Environment>();
      set => Set(value);
    }

    public List<Language> Languages => this.localizationService.Languages;

    public Language SelectedLanguage
    {
      get => Get<Language>();
      set
      {
        // Set returns false for an unchanged value, so picking the same language again does not
        // refresh every section.
        if (!Set(value))
          return;

        OnSelectedLanguageChanged(value);
      }
    }
    #endregion

    #region Commands
    public ICommand CloseWindowCommand => GetCommand(CloseWindow, () => !IsApplying);
    #endregion

    #region Constructors
    public MainViewModel(IMessenger messenger, NavigationService navigationService,
      EventManager eventManager, Environment environment, LockService lockService,
      LocalizationService localizationService)
    {
      this.messenger = messenger;
      this.navigationService = navigationService;
      this.eventManager = eventManager;
      this.lockService = lockService;
      this.localizationService = localizationService;

      Environment = environment;

      // The language is set before ShowError or Initialize shows the first section.
      InitializeLanguage();
      RegisterEvents();

      // A second running instance skips Initialize entirely and only gets an error with no retry
      // action.
      if (IsInstallerAlreadyRunning())
      {
        OnInstallerAlreadyRunning();
        return;
      }

      Initialize();
    }
    #endregion

    #region Methods
    private void RegisterEvents()
    {
      this.messenger.Register<SectionChangedEvent>(this, message => { OnSectionChanged(); });
      this.messenger.Register<ApplyBeginEvent>(this, message => { IsApplying = true; });
      this.messenger.Register<ApplyCompletedEvent>(this, message => { IsApplying = false; });
    }

    private void InitializeLanguage()
    {
      var language = this.localizationService.GetCurrentLanguage();
      SelectedLanguage = language;
    }

    private void OnSectionChanged()
    {
      // The transition is assigned first so it is already current when the CurrentSection change
      // notification fires.
      CurrentTransition = this.navigationService.CurrentTransition;
      CurrentSection = this.navigationService.CurrentSection;
    }

    private void Initialize()
    {
      this.navigationService.ShowPleaseWait();

      if (IsZenmezoClosed())
      {
        OnInitialized();
      }
      else
      {
        // The wait runs off the UI thread so the wait section stays responsive; IsBackground lets
        // the process exit without joining it.
        new Thread(WaitForZenmezoToClose) {IsBackground = true}.Start();
      }
    }

    private void WaitForZenmezoToClose()
    {
      var seconds = 10;

      // One check per second for seconds = 10 gives the process about ten seconds to exit; success
      // is marshalled back to the UI thread through the dispatcher.
      for (var i = 0; i < seconds; i++)
      {
        if (IsZenmezoClosed())
        {
          App.Dispatcher.Invoke(OnInitialized);
          return;
        }

        Thread.Sleep(1000);
      }

      // Passing Initialize as the retry action restarts the whole wait-and-poll cycle when the
      // user retries.
      this.navigationService.ShowError(Resources.Text_Close_Zenmezo, Initialize);
    }

    private void OnInitialized()
    {
      this.eventManager.Initialize();
    }

    private static bool IsInstallerAlreadyRunning()
    {
      return App.IsAlreadyRunning;
    }

    private static bool IsZenmezoClosed()
    {
      return !Process.GetProcessesByName(Constants.ProcessName).Any();
    }

    private void OnInstallerAlreadyRunning()
    {
      this.navigationService.ShowError(Resources.Text_Already_Running, null);
    }

    private void CloseWindow()
    {
      // With the install finished or failed, another instance running, or an error section
      // showing, the window asks to close at once instead of confirming.
      if (Environment.InstallationState == InstallationState.Applied
          || Environment.InstallationState == InstallationState.Failed
          || App.IsAlreadyRunning
          || CurrentSection?.SectionType == SectionType.Error)
      {
        this.messenger.Send(new CloseInstallerRequestedEvent());
        return;
      }

      // Otherwise the confirm-cancel section is shown at most once per Environment, tracked by
      // CancelConfirmShown inside the lock.
      this.lockService.Lock(
        () =>
        {
          if (Environment.CancelConfirmShown)
            return;

          Environment.CancelConfirmShown = true;

          this.navigationService.ShowConfirmCancel();
        });
    }

    private void OnSelectedLanguageChanged(Language value)
    {
      this.localizationService.OnSelectedLanguageChanged(value);

      // Each section view reloads its "Resources" provider so bound text switches to the new
      // culture.
      this.navigationService.Sections.ToList().ForEach(x => x.RefreshCulture());
    }
    #endregion
  }
}
