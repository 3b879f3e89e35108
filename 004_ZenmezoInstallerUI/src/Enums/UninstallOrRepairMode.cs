// ReSharper disable once CheckNamespace

namespace Zenmezo.Installer.UI.Enums
{
    public enum UninstallOrRepairMode
    {
        /// <summary>
        /// Repair is first, so it is the default value.
        /// </summary>
        Repair,
        Uninstall
    }
}
