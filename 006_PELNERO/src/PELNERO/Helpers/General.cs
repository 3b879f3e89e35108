using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Zenmezo.Installer.UI;
using Zenmezo.Installer.UI.Helpers;
using Zenmezo.Installer.UI.Services;

namespace PELNERO.Helpers
{
    /// <summary>
    /// Folder and file helpers of the setup; where the other installer UI already does the same, its
    /// classes do the work.
    /// </summary>
    public static class General
    {
        public static string RetrieveInstallationFolder()
        {
            return new RegistryService().RetrieveInstallationPath();
        }

        public static string GetDefaultDirectory()
        {
            return Constants.DefaultInstallationDirectory;
        }

        public static bool IsDirectoryEmpty(string path)
        {
            return DirectoryHelper.IsDirectoryEmpty(path);
        }

        /// <summary>
        /// Adds an access rule for all users of the machine to the file, so every user can write the
        /// shared settings file.
        /// </summary>
        public static void AddFilePermission(string path, FileSystemRights rights, AccessControlType type)
        {
            var security = File.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), rights, type));
            File.SetAccessControl(path, security);
        }
    }
}
