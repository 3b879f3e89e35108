using System.IO;
using System.Linq;

namespace Zenmezo.Installer.UI.Helpers;

public static class DirectoryHelper
{
    /// <summary>
    /// True when the folder holds no file and no subfolder.
    /// </summary>
    public static bool IsDirectoryEmpty(string path) => !Directory.EnumerateFileSystemEntries(path).Any();

    /// <summary>
    /// True when the drive with this root has at least the given megabytes free.
    /// </summary>
    public static bool HasEnoughFreeSpace(string driveRoot, double requiredMegabytes) =>
        new DriveInfo(driveRoot).AvailableFreeSpace >= requiredMegabytes * 1024 * 1024;
}
