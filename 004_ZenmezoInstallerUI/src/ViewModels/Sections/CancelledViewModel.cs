/*
 * Backs the section shown after a cancelled installation; its one command sends
 * CloseInstallerRequestedEvent through the messenger so the installer can be shut down by whoever
 * handles that event.
 */
#region using directives

using System.Windows.Input;
using Zenmezo.Installer.UI.Events;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Cyterix.Wpf.Mvvm.MessengerService;

#endregion

namespace Zenmezo.Installer.UI.ViewModels.Sections
{
  public class CancelledViewModel : SectionViewModel
  {
    #region Dependencies
    private readonly IMessenger messenger;
    #endregion

    #region Commands
    public ICommand CloseInstallerCommand => GetCommand(CloseInstaller);
    #endregion

    #region Constructors
    public CancelledViewModel(IMessenger messenger)
    {
      this.messenger = messenger;
    }
    #endregion

    #region Methods
    private void CloseInstaller()
    {
      this.messenger.Send(new CloseInstallerRequestedEvent());
    }
    #endregion
  }
}
