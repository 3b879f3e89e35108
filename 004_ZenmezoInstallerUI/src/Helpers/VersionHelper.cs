using System;
using System.Diagnostics;

namespace Zenmezo.Installer.UI.Helpers;

public static class VersionHelper
{
    /// <summary>
    /// The four-part file version of the file.
    /// </summary>
    public static Version GetFileVersion(string path)
    {
        FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
        return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
    }
}
