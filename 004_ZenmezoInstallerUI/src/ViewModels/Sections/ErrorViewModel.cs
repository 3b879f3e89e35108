/*
 * Shows the message and optional retry carried by the latest ErrorEvent. The subscription is made
 * in the constructor, so only events sent after this view model exists reach it. Each event
 * replaces both the message and the retry action; Retry runs that action and close sends
 * CloseInstallerRequestedEvent.
 */
#region using directives

using System;
using System.Windows.Input;
using Zenmezo.Installer.UI.Events;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Cyterix.Wpf.Mvvm.MessengerService;

#endregion

namespace Zenmezo.Installer.UI.ViewModels.Sections
{
  public class ErrorViewModel : SectionViewModel
  {
    #region Dependencies
    private readonly IMessenger messenger;
    #endregion

    #region Properties & Indexers
    public string ErrorMessage
    {
      get => Get<string>();
      private set => Set(value);
    }

    protected Action RetryAction
    {
      get => Get<Action>();
      private set
      {
        if (!Set(value))
          return;

        // A null action, as sent for the already-running error, turns the retry button off.
        IsRetryEnabled = value != null;
      }
    }

    public bool IsRetryEnabled
    {
      get => Get<bool>();
      set => Set(value);
    }
    #endregion

    #region Commands
    public ICommand RetryCommand => GetCommand(Retry);
    public ICommand CloseInstallerCommand => GetCommand(CloseInstaller);
    #endregion

    #region Constructors
    public ErrorViewModel(IMessenger messenger)
    {
      this.messenger = messenger;
      RegisterEvents();
    }
    #endregion

    #region Methods
    private void RegisterEvents()
    {
      this.messenger.Register<ErrorEvent>(this, OnError);
    }

    private void OnError(ErrorEvent @event)
    {
      ErrorMessage = @event.ErrorMessage;
      RetryAction = @event.RetryAction;
    }

    private void Retry()
    {
      // With no action set, Retry does nothing.
      RetryAction?.Invoke();
    }

    private void CloseInstaller()
    {
      this.messenger.Send(new CloseInstallerRequestedEvent());
    }
    #endregion
  }
}
