/*
 * Holds the fixed names, registry paths and package ids shared across the installer UI, plus one
 * named mutex used by every instance. The folder paths are built from the user's local application
 * data folder when the class is first used.
 */
using System;
using System.IO;
using System.Threading;

namespace Zenmezo.Installer.UI
{
	public static class Constants
	{
		public const string AppName = "Zenmezo Neo";

		public const string CompanyName = "Northwind Labs";

		public const string ExecutableFilename = "Zenmezo.exe";

		/// <summary>
		/// Derived from the executable name, so "Zenmezo" is the name used to look up its running
		/// process.
		/// </summary>
		public static string ProcessName { get; } = Path.GetFileNameWithoutExtension(ExecutableFilename);

		/// <summary>
		/// Static readonly rather than const, so the value is read at run time instead of being
		/// compiled into each caller.
		/// </summary>
		public static readonly string ExecutableConfigFilename = "Zenmezo.exe.config";

		public const int SecondsToWaitForZenmezoToClose = 10;

		public const double RequiredSizeInMB = 200;

		public const string NetFxPackageId = "NetFx452Redist";

		public const string NetFxWebPackageId = "NetFx452Web";

		public const string MbaNetfxPackageId = "MbaNetfxPackageId";

		/// <summary>
		/// Groups the three .NET Framework package ids declared just above.
		/// </summary>
		public static readonly string[] NetFxPackages = { NetFxPackageId, NetFxWebPackageId, MbaNetfxPackageId };

		public const string ZenmezoMsiPackageId = "Zenmezo_Package";

		public const string ZenmezoPortableMsiPackageId = "Zenmezo_Portable_Package";

		public const string ZenmezoBundleName = "Zenmezo_Installer_Bundle";

		public static readonly string LocalApplicationDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

		public static readonly string RegistryZenmezoPath = @"Software\Northwind Labs\Zenmezo Neo";

		public const string RegistryZenmezoInstallDirectoryName = "ZenmezoInstallDirectory";

		public const string RegistryZenmezoLanguageCode = "LanguageCode";

		public static readonly string RegistryInstallerDependenciesPath = @"Software\Classes\Installer\Dependencies";

		public static readonly string RegistryCurrentVersionUninstallPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

		/// <summary>
		/// Puts the product in company and product subfolders under the local application data
		/// folder, next to the package cache.
		/// </summary>
		public static readonly string DefaultInstallationDirectory = Path.Combine(LocalApplicationDataPath, "Northwind Labs", "Zenmezo Neo");

		public static readonly string PackageCacheDirectory = Path.Combine(LocalApplicationDataPath, "Package Cache");

		/// <summary>
		/// Created without initial ownership; App.Run acquires it with WaitOne and releases it.
		/// Because it is named, separate installer processes in the same session open the same
		/// mutex.
		/// </summary>
		public static readonly Mutex Mutex = new Mutex(false, "{C0B57243-6287-43DA-AFB7-ED0A2E99B878}");
	}
}
