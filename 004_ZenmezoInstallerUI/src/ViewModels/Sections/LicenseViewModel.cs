/*
 * Backs the license section: it exposes the shared Environment for binding and has one command
 * that goes back through NavigationService.
 */
#region using directives

using System.Windows.Input;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;

#endregion

namespace Zenmezo.Installer.UI.ViewModels.Sections
{
  public class LicenseViewModel : SectionViewModel
  {
    #region Dependencies
    private readonly NavigationService navigationService;
    #endregion

    #region Properties & Indexers
    /// <summary>
    /// Bound by the view to read installation data from Environment.
    /// </summary>
    public Environment Environment
    {
      get => Get<Environment>();
      set => Set(value);
    }
    #endregion

    #region Commands
    public ICommand BackCommand => GetCommand(NavigateBack);
    #endregion

    #region Constructors
    public LicenseViewModel(Environment environment,
      NavigationService navigationService)
    {
      this.navigationService = navigationService;
      Environment = environment;
    }
    #endregion

    #region Methods
    private void NavigateBack()
    {
      this.navigationService.ShowPrevious();
    }
    #endregion
  }
}
