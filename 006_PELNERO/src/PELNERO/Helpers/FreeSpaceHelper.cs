using Zenmezo.Installer.UI;
using Zenmezo.Installer.UI.Helpers;

namespace PELNERO.Helpers
{
    public static class FreeSpaceHelper
    {
        /// <summary>
        /// True when the drive with this root has the space the installation needs.
        /// </summary>
        public static bool IsEnoughSpace(string driveRoot)
        {
            return DirectoryHelper.HasEnoughFreeSpace(driveRoot, Constants.RequiredSizeInMB);
        }
    }
}
