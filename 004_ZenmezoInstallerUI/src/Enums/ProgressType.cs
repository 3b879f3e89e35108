namespace Zenmezo.Installer.UI.Enums
{
    /// <summary>
    /// Names the kind of operation being shown as progress.
    /// </summary>
    public enum ProgressType
    {
        Installing,
        Repairing,
        Upgrading,
        Uninstalling
    }
}
