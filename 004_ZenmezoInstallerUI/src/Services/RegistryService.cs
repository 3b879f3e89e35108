namespace Zenmezo.Installer.UI.Services
{
	using System.IO;
	using Microsoft.Win32;

	/// <summary>
	/// Handles various operations pertaining to registry editing.
	/// </summary>
	public class RegistryService
	{
		/// <summary>
		/// Saves the installation path to the well-known registry key.
		/// </summary>
		/// <param name="installationPath">The path where the application is installed.</param>
		/// <returns>True if the path was saved to registry, otherwise False.</returns>
		public bool SaveInstallationPath(string installationPath)
		{
			try
			{
				var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
				// The subkey is opened for writing, and created if it is missing, so the first
				// save also works on a machine with no key yet.
				var subKey = baseKey.OpenSubKey(Constants.RegistryZenmezoPath, true) ?? baseKey.CreateSubKey(Constants.RegistryZenmezoPath);

				if (subKey != null)
				{
					// This value name must match the one read by RetrieveInstallationPath and
					// deleted by RemoveInstallationPath.
					subKey.SetValue("ZenmezoInstallDirectory", installationPath);

					return true;
				}

				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the installation path from the well-known registry key.
		/// </summary>
		public void RemoveInstallationPath()
		{
			try
			{
				var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                var subKey = baseKey.OpenSubKey(Constants.RegistryZenmezoPath, true);

				if (subKey == null)
				{
					return;
				}

				// DeleteValue throws when the value is missing, and the empty catch swallows that,
				// so removing twice is harmless.
				subKey.DeleteValue("ZenmezoInstallDirectory");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Retrieves the location where the application was installed from the registry.
		/// </summary>
		public string RetrieveInstallationPath()
		{
			try
			{
				var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                var subKey = baseKey.OpenSubKey(Constants.RegistryZenmezoPath, false);

				if (subKey != null)
				{
					var path = (string)subKey.GetValue("ZenmezoInstallDirectory");

					if (!string.IsNullOrWhiteSpace(path))
					{
						return path;
					}
				}
			}
			catch
			{
			}

            // A missing key, a missing or blank value, or any error gives the default directory,
            // so callers never get null or an empty string.
            return Constants.DefaultInstallationDirectory;
		}

		/// <summary>
		/// Removes the specified installer dependencies from the registry. Primarily intended to be used for module and bundle removal.
		/// </summary>
		/// <param name="guid">The GUID of the module or bundle that should be removed.</param>
		public void RemoveInstallerDependencies(string guid)
		{
			try
			{
				var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                // Path.Combine joins registry key names with a backslash here, which is also the
                // registry's path separator.
                var registryPath = Path.Combine(Constants.RegistryInstallerDependenciesPath, guid);

				// The existence check keeps DeleteSubKeyTree from throwing when the key is absent.
				if (baseKey.OpenSubKey(registryPath) != null)
				{
					baseKey.DeleteSubKeyTree(registryPath);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Removes the uninstall directories in the registry.
		/// </summary>
		/// <param name="guid">The GUID for the bundle that has been installed.</param>
		public void RemoveInstallerUninstallKeys(string guid)
		{
			try
			{
                var hkcu = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                var uninstallKey = Path.Combine(Constants.RegistryCurrentVersionUninstallPath, guid);
                if (hkcu.OpenSubKey(uninstallKey) != null)
				{
					hkcu.DeleteSubKeyTree(uninstallKey);
				}
			}
			catch
			{
			}
		}
	}
}
