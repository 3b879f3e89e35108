using System;

namespace Zenmezo.Installer.UI.Models;

/// <summary>
/// The version this bundle installs.
/// </summary>
public static class VersionInfo
{
    public static Version Version => App.Current.Engine.VersionVariables["WixBundleVersion"];

    public static string DisplayVersion => Version.ToString(3);
}
