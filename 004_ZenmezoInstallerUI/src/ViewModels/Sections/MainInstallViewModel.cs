/*
 * Backs the main install section. Its commands open the licence or advanced options sections, and
 * Install is enabled only after the licence is accepted. Install passes the chosen folder to the
 * engine, records it in the registry unless the installation is portable, and asks the engine to
 * plan an install.
 */
using System.Windows;
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class MainInstallViewModel : SectionViewModel
{
    private readonly BootstrapperApplication bootstrapper;
    private readonly DirectoryAccessService directoryAccessService;
    private readonly NavigationService navigationService;
    private readonly RegistryService registryService;
    private readonly AdvancedOptions advancedOptions;

    public Environment Environment { get => Get<Environment>(); set => Set(value); }

    public ICommand ShowLicenseCommand => GetCommand(ShowLicense);
    /// <summary>
    /// Install is offered only once the licence has been accepted.
    /// </summary>
    public ICommand InstallCommand => GetCommand(Install, () => Environment.LicenseAccepted);
    public ICommand ShowAdvancedOptionsCommand => GetCommand(ShowAdvancedOptions);

    public MainInstallViewModel(Environment environment, DirectoryAccessService directoryAccessService, NavigationService navigationService, RegistryService registryService, AdvancedOptions advancedOptions)
    {
        bootstrapper = App.Current;
        Environment = environment;
        this.directoryAccessService = directoryAccessService;
        this.navigationService = navigationService;
        this.registryService = registryService;
        this.advancedOptions = advancedOptions;
    }

    private void Install()
    {
        // The engine variable is written first, but if the registry save then fails the method
        // returns without planning.
        bootstrapper.Engine.StringVariables["InstallFolder"] = Environment.InstallDirectory;

        // Portable installations skip the registry write entirely; `&&` short-circuits before
        // SaveInstallationPath.
        if (!Environment.IsPortableInstallation && !registryService.SaveInstallationPath(Environment.InstallDirectory))
        {
            MessageBox.Show("Failed to save the installation path to the registry.");
            return;
        }

        // ProgressType is set before Plan so that progress handling already sees Installing.
        Environment.ProgressType = ProgressType.Installing;
        bootstrapper.Engine.Plan(LaunchAction.Install);
    }

    private void ShowAdvancedOptions()
    {
        navigationService.ShowAdvancedOptions();
    }

    private void ShowLicense()
    {
        navigationService.ShowLicense();
    }
}
