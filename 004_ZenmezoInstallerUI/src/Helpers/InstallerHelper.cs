namespace Zenmezo.Installer.UI.Helpers;

public static class InstallerHelper
{
    /// <summary>
    /// An engine status is an HRESULT: zero or more is success.
    /// </summary>
    public static bool IsSuccessful(int status) => status >= 0;
}
