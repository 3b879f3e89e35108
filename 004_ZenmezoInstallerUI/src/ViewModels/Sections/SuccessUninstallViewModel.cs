/*
 * View model for the section shown after a successful uninstall. Its one command broadcasts
 * CloseInstallerRequestedEvent, leaving the actual closing to the messenger's subscribers.
 */
using System.Windows.Input;
using Zenmezo.Installer.UI.Events;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Cyterix.Wpf.Mvvm.MessengerService;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class SuccessUninstallViewModel : SectionViewModel
{
    private readonly IMessenger messenger;

    public ICommand CloseInstallerCommand => GetCommand(CloseInstaller);

    public SuccessUninstallViewModel(IMessenger messenger)
    {
        this.messenger = messenger;
    }

    private void CloseInstaller()
    {
        messenger.Send(new CloseInstallerRequestedEvent());
    }
}
