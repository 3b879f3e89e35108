using Cyterix.Wpf.Mvvm;

namespace Zenmezo.Installer.UI.Models;

/// <summary>
/// The options the advanced options page edits.
/// </summary>
public class AdvancedOptions : BindableBase
{
    public string InstallDirectory
    {
        get => Get<string>();
        set => Set(value);
    }

    public bool IsPortableInstallation
    {
        get => Get<bool>();
        set => Set(value);
    }

    /// <summary>
    /// A copy, so edits to it leave the source unchanged.
    /// </summary>
    public static AdvancedOptions From(AdvancedOptions options) =>
        new AdvancedOptions { InstallDirectory = options.InstallDirectory, IsPortableInstallation = options.IsPortableInstallation };
}
