namespace Zenmezo.Installer.UI.Services
{
	using Zenmezo.Installer.UI.Helpers;
	using System.IO;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles operations that should be done after the installation has completed.
	/// </summary>
	public class PortableInstallationPostProcessor
	{
		readonly BootstrapperApplication bootstrapper;
		readonly RegistryService registryService;
		readonly Environment environment;

		/// <summary>
		/// Initializes a new instance of the <see cref="PortableInstallationPostProcessor"/> class
		/// </summary>
		/// <param name="registryService">The service used to remove registry entries.</param>
		/// <param name="environment">The environment for the current installation.</param>
		public PortableInstallationPostProcessor(RegistryService registryService,
			Environment environment)
		{
			this.bootstrapper = App.Current;
            this.registryService = registryService;
			this.environment = environment;
		}

		/// <summary>
		/// Triggered after a successful installation has been completed.
		/// </summary>
		public void OnSuccessfulInstallation()
		{
			// Every cleanup step swallows its failures, so a cleanup that fails never turns a
			// successful portable install into an error for the user.
			try
			{
				// The MSI entries are removed first, then the bundle's; if the MSI step throws,
				// the bundle entries are left in place.
				this.RemoveMsiEntries();
				this.RemoveBundleEntries();
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Removes any entries from the MSI, like cache or registry entries.
		/// </summary>
		private void RemoveMsiEntries()
		{
			this.RemoveMsiCache();
			this.RemoveMsiRegistryEntries();
		}

		/// <summary>
		/// Removes the MSI cache.
		/// </summary>
		private void RemoveMsiCache()
		{
			// The cache folder name is the MSI product id, a "v", then the bundle version, so
			// product "X" at bundle version 1.2.0 gives the folder "Xv1.2.0" under the package
			// cache.
			var msiFolderName = $"{this.environment.MsiProductId}v{environment.WixBundleVersion}";
			var msiCacheDirectory = Path.Combine(Constants.PackageCacheDirectory, msiFolderName);

			if (Directory.Exists(msiCacheDirectory))
			{
				try
				{
					// The delete is recursive, so it removes the whole cached package folder, not
					// just an empty directory.
					Directory.Delete(msiCacheDirectory, true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Removes the MSI registry entries.
		/// </summary>
		private void RemoveMsiRegistryEntries()
		{
			this.registryService.RemoveInstallerDependencies(this.environment.MsiProductId);
		}

		/// <summary>
		/// Removes any entries from the bundle, like cache or registry entries.
		/// </summary>
		private void RemoveBundleEntries()
		{
			this.RemoveBundleCache();
			this.RemoveBundleRegistryEntries();
		}

		/// <summary>
		/// Removes the bundle cache.
		/// </summary>
		private void RemoveBundleCache()
		{
			// The bundle cache folder is named by the bundle provider key alone, with no version.
			var bundleCacheDirectory = Path.Combine(Constants.PackageCacheDirectory, this.environment.WixBundleProviderKey);

			if (Directory.Exists(bundleCacheDirectory))
			{
				try
				{
					Directory.Delete(bundleCacheDirectory, true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Removes the bundle registry entries.
		/// </summary>
		private void RemoveBundleRegistryEntries()
		{
			// Both the dependency key and the uninstall key are removed, and each removal swallows
			// its own errors, so a failure in one does not stop the other.
			this.registryService.RemoveInstallerDependencies(this.environment.WixBundleProviderKey);
			this.registryService.RemoveInstallerUninstallKeys(this.environment.WixBundleProviderKey);
		}
	}
}
