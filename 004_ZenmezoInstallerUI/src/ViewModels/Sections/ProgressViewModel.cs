/*
 * Exposes the shared Environment and ProgressMonitor for the progress section to bind to. Its
 * command opens the cancel confirmation section rather than cancelling directly.
 */
using System.Windows.Input;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Models;
using Zenmezo.Installer.UI.Services;
using Zenmezo.Installer.UI.ViewModels.Sections.Base;

namespace Zenmezo.Installer.UI.ViewModels.Sections;

public class ProgressViewModel : SectionViewModel
{
    private readonly NavigationService navigation;

    public Environment Environment { get => Get<Environment>(); set => Set(value); }
    public ProgressMonitor ProgressMonitor { get => Get<ProgressMonitor>(); set => Set(value); }
    public ICommand ConfirmCancelCommand => GetCommand(ConfirmCancel);

    public ProgressViewModel(Environment environment, ProgressMonitor progressMonitor, NavigationService navigation)
    {
        this.navigation = navigation;
        Environment = environment;
        ProgressMonitor = progressMonitor;
    }

    private void ConfirmCancel()
    {
        // Navigating away pushes Progress onto the history, so ShowPrevious can return here.
        navigation.ShowConfirmCancel();
    }
}
