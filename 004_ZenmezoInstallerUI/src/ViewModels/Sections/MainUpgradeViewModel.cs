/*
 * Backs the upgrade section: it shows the current display version and links to the licence.
 * Upgrade marks progress as upgrading, hands the current install directory to the engine, and
 * plans an install action. Unlike the install section, UpgradeCommand has no can-execute
 * condition, so it works without licence acceptance.
 */
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.Properties;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class MainUpgradeViewModel : SectionViewModel
{
    private readonly NavigationService navigationService;
    private readonly BootstrapperApplication bootstrapper;

    public ICommand UpgradeCommand => GetCommand(Upgrade);
    public ICommand ShowLicenseCommand => GetCommand(ShowLicense);
    public string CurrentVersion => VersionInfo.DisplayVersion;
    public Environment Environment { get => Get<Environment>(); set => Set(value); }

    public MainUpgradeViewModel(Environment environment, NavigationService navigationService)
    {
        this.navigationService = navigationService;
        bootstrapper = App.Current;
        Environment = environment;
    }

    private void Upgrade()
    {
        // Set before planning so progress handling sees Upgrading.
        Environment.ProgressType = ProgressType.Upgrading;
        // No registry write happens here, unlike a fresh install.
        bootstrapper.Engine.StringVariables["InstallFolder"] = Environment.InstallDirectory;
        bootstrapper.Engine.Plan(LaunchAction.Install);
    }

    private void ShowLicense()
    {
        navigationService.ShowLicense();
    }
}
