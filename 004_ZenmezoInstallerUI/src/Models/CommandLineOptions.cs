namespace Zenmezo.Installer.UI.Models;

/// <summary>
/// What CommandLineProcessor read from the setup's command line.
/// </summary>
public class CommandLineOptions
{
    /// <summary>
    /// The folder of the installation to upgrade, given as AppDirectory=&lt;folder&gt;.
    /// </summary>
    public string AppDirectory { get; set; }

    public bool IsUpgradeRequested { get; set; }
}
