/*
 * After a successful install, starts Zenmezo.exe from the install directory and then requests that
 * the installer close. If the executable is missing, it shows the error section instead and the
 * installer stays open.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Zenmezo.Installer.UI.Events;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Cyterix.Wpf.Mvvm.MessengerService;
using Zenmezo.Installer.UI.Properties;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class SuccessViewModel : SectionViewModel
{
    private readonly Environment environment;
    private readonly NavigationService navigation;
    private readonly IMessenger messenger;

    public ICommand LaunchApplicationCommand => GetCommand(LaunchApplication);

    public SuccessViewModel(Environment environment, NavigationService navigation, IMessenger messenger)
    {
        this.environment = environment;
        this.navigation = navigation;
        this.messenger = messenger;
    }

    private void LaunchApplication()
    {
        // Example: an install directory of C:\Apps\Zenmezo gives C:\Apps\Zenmezo\Zenmezo.exe.
        string executablePath = Path.Combine(environment.InstallDirectory, "Zenmezo.exe");

        if (!File.Exists(executablePath))
        {
            navigation.ShowError(Resources.Text_Executable_Not_Found);
            return;
        }

        // Exceptions from Process.Start are not caught here, so a failed start also skips the
        // close request.
        Process.Start(executablePath);

        messenger.Send(new CloseInstallerRequestedEvent());
    }
}
