/*
 * Lets the user choose repair or uninstall. Each command records the choice in the shared
 * Environment's UninstallOrRepairMode, then opens the one confirmation section that both choices
 * share.
 */
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class UninstallOrRepairViewModel : SectionViewModel
{
    private readonly Environment environment;
    private readonly NavigationService navigation;

    public ICommand ConfirmRepairCommand => GetCommand(ConfirmRepair);
    public ICommand ConfirmUninstallCommand => GetCommand(ConfirmUninstall);

    public UninstallOrRepairViewModel(Environment environment, NavigationService navigation)
    {
        this.environment = environment;
        this.navigation = navigation;
    }

    private void ConfirmRepair()
    {
        // The mode is written before navigating because ChangeSection calls the confirm view
        // model's OnNavigatingTo during the switch.
        environment.UninstallOrRepairMode = UninstallOrRepairMode.Repair;
        navigation.ShowConfirmUninstallOrRepair();
    }

    private void ConfirmUninstall()
    {
        // Same confirmation section as repair; only the recorded mode differs.
        environment.UninstallOrRepairMode = UninstallOrRepairMode.Uninstall;
        navigation.ShowConfirmUninstallOrRepair();
    }
}
