/*
 * Offers uninstall or repair for an existing installation. Each choice records the matching
 * ProgressType in Environment and asks the bootstrapper engine to plan that launch action; the
 * engine's response is handled elsewhere. Resuming works as on the cancel confirmation, going to
 * progress during an apply or when there is no history, and back otherwise.
 */
#region using directives

using System.Windows;
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Properties;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

#endregion

namespace Zenmezo.Installer.UI.ViewModels.Sections
{
  public class ConfirmUninstallOrRepairViewModel : SectionViewModel
  {
    #region Dependencies
    private readonly Environment environment;
    private readonly NavigationService navigation;
    private readonly BootstrapperApplication bootstrapper;
    #endregion

    #region Commands
    public ICommand UninstallCommand => GetCommand(Uninstall);
    public ICommand RepairCommand => GetCommand(Repair);
    public ICommand ResumeInstallationCommand => GetCommand(ResumeInstallation);
    #endregion

    #region Constructors
    public ConfirmUninstallOrRepairViewModel(Environment environment, NavigationService navigation)
    {
      // Engine access goes through App.Current, the running bootstrapper application.
      this.bootstrapper = App.Current;
      this.environment = environment;
      this.navigation = navigation;
    }
    #endregion

    #region Methods
    private void Repair()
    {
      // The progress type is recorded before planning so it is already in Environment when the
      // engine starts reporting.
      this.environment.ProgressType = ProgressType.Repairing;
      this.bootstrapper.Engine.Plan(LaunchAction.Repair);
    }

    private void Uninstall()
    {
      this.environment.ProgressType = ProgressType.Uninstalling;
      this.bootstrapper.Engine.Plan(LaunchAction.Uninstall);
    }

    private void ResumeInstallation()
    {
      if (this.environment.InstallationState == InstallationState.Applying ||
          this.navigation.IsHistoryEmpty)
      {
        this.navigation.ShowProgress(TransitionType.Fade);
        return;
      }

      this.navigation.ShowPrevious();
    }
    
    public override void OnNavigatingTo()
    {
      // IsRepair is computed from Environment, not stored, so it is re-announced on each visit in
      // case UninstallOrRepairMode changed meanwhile.
      RaisePropertyChanged(nameof(IsRepair));
    }
    #endregion

    public bool IsRepair => environment.UninstallOrRepairMode == UninstallOrRepairMode.Repair;
  }
}
