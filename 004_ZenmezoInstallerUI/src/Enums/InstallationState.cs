// ReSharper disable once CheckNamespace

namespace Zenmezo.Installer.UI.Enums
{
    /// <summary>
    /// Installer lifecycle states; values follow declaration order, from Initializing at 0 to
    /// Failed at 6.
    /// </summary>
    public enum InstallationState
    {
        Initializing,
        DetectedAbsent,
        DetectedPresent,
        DetectedNewer,
        Applying,
        Applied,
        Failed
    }
}
