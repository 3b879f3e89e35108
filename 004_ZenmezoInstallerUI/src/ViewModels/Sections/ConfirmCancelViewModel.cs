/*
 * Asks the user to confirm cancelling. Confirming marks the installation cancelled, sets the state
 * to Applied so MainViewModel.CloseWindow then closes without asking again, and shows the
 * cancelled section.
 */
#region using directives

using System.Windows;
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.ViewModels.Sections
{
  public class ConfirmCancelViewModel : SectionViewModel
  {
    #region Dependencies
    private readonly Environment environment;
    private readonly NavigationService navigation;
    #endregion

    #region Commands
    public ICommand CancelInstallationCommand => GetCommand(CancelInstallation);
    public ICommand ResumeInstallationCommand => GetCommand(ResumeInstallation);
    #endregion

    #region Constructors
    public ConfirmCancelViewModel(Environment environment, NavigationService navigation)
    {
      this.environment = environment;
      this.navigation = navigation;
    }
    #endregion

    #region Methods
    private void CancelInstallation()
    {
      this.environment.InstallationCancelled = true;
      this.environment.InstallationState = InstallationState.Applied;
      this.navigation.ShowCancelled();
    }

    private void ResumeInstallation()
    {
      // Resuming returns to the progress section while an apply is running or when there is no
      // history to go back to; otherwise it returns to the previous section.
      if (this.environment.InstallationState == InstallationState.Applying ||
          this.navigation.IsHistoryEmpty)
      {
        this.navigation.ShowProgress(TransitionType.Fade);
        return;
      }

      this.navigation.ShowPrevious();
    }
    #endregion
  }
}
