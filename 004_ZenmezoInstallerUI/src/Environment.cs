/*
 * Holds the shared, bindable state of one installer run: detection results, progress type, install
 * directory and version, license and cancellation flags. App registers it as a singleton, so every
 * view, view model and handler that receives it shares one instance. A few read-only properties
 * instead read Burn engine variables on each access.
 */
using System;
using Zenmezo.Installer.UI.Enums;
using Zenmezo.Installer.UI.Properties;
using Cyterix.Wpf.Mvvm;

namespace Zenmezo.Installer.UI
{
  public class Environment : BindableBase
  {
    public ProgressType ProgressType
    {
      get => Get<ProgressType>();
      // Also raises a change for ProgressTitle, because that property is computed from
      // ProgressType and has no setter of its own to notify bindings.
      set
      {
        Set(value);
        RaisePropertyChanged(nameof(ProgressTitle));
      }
    }

    /// <summary>
    /// Maps each of the four progress types to its resource text; any other value yields null.
    /// </summary>
    public string ProgressTitle =>
        ProgressType switch
        {
          ProgressType.Installing => Resources.Text_Installing,
          ProgressType.Repairing => Resources.Text_Repairing,
          ProgressType.Uninstalling => Resources.Text_Unistalling,
          ProgressType.Upgrading => Resources.Text_Updating,
          _ => null
        };

    public bool IsUpgrade
    {
      get => Get<bool>();
      set => Set(value);
    }

    /// <summary>
    /// Whether or not there is a Zenmezo MSI package installed already
    /// </summary>
    public bool IsRelatedMsiPackageFound
    {
      get => Get<bool>();
      set => Set(value);
    }

    public bool RelatedBundleFound
    {
      get => Get<bool>();
      set => Set(value);
    }

    public IntPtr RootViewHandle
    {
      get => Get<IntPtr>();
      set => Set(value);
    }

    public bool IsDowngrade
    {
      get => Get<bool>();
      set => Set(value);
    }

    public InstallationState PreApplyInstallationState
    {
      get => Get<InstallationState>();
      set => Set(value);
    }

    public InstallationState InstallationState
    {
      get => Get<InstallationState>();
      set => Set(value);
    }

    public string InstallDirectory
    {
      get => Get<string>();
      set => Set(value);
    }

    public Version InstalledVersion
    {
      get => Get<Version>();
      set => Set(value);
    }

    public string InstalledVersionDisplay => InstalledVersion?.ToString(3);

    public bool InstallationCancelled
    {
      get => Get<bool>();
      set => Set(value);
    }
    public bool LicenseAccepted
    {
      get => Get<bool>();
      set => Set(value);
    }

    public UninstallOrRepairMode UninstallOrRepairMode
    {
      get => Get<UninstallOrRepairMode>();
      set => Set(value);
    }

    /// <summary>
    /// This property and the next are plain auto-properties, so unlike the rest they raise no
    /// change notification when set.
    /// </summary>
    public bool IsPortableInstallation { get; set; }

    public bool CancelConfirmShown { get; set; } = true;

    /// <summary>
    /// Read from the Burn engine's string variables on every access rather than stored. This needs
    /// App.Current, which App.Run sets first.
    /// </summary>
    public string WixBundleProviderKey => App.Current.Engine.StringVariables["WixBundleProviderKey"];

    public string MsiProductId => App.Current.Engine.StringVariables["MsiProductId"];

    public string WixBundleVersion => App.Current.Engine.StringVariables["WixBundleVersion"];
  }
}
