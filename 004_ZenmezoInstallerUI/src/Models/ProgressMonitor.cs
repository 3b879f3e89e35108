using Cyterix.Wpf.Mvvm;

namespace Zenmezo.Installer.UI.Models;

/// <summary>
/// The engine's progress, shared by the progress handlers and the progress page.
/// </summary>
public class ProgressMonitor : BindableBase
{
    /// <summary>
    /// Percent done, 0 to 100.
    /// </summary>
    public int Progress
    {
        get => Get<int>();
        set => Set(value);
    }

    /// <summary>
    /// "MSI_" followed by the name of the MSI action running.
    /// </summary>
    public string LocalizedMsiActionName
    {
        get => Get<string>();
        set => Set(value);
    }
}
