namespace Zenmezo.Installer.UI.Services.Handlers
{
	using System.IO;
	using System.Threading;
	using System.Windows;
	using Zenmezo.Installer.UI.Enums;
	using Zenmezo.Installer.UI.Helpers;
	using Zenmezo.Installer.UI.Models;
	using Zenmezo.Installer.UI.Properties;
	using Zenmezo.Installer.UI.Services;
    using Zenmezo.Installer.UI.Views;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the DetectPackageCompleted event in the bootstrapper application.
	/// </summary>
	public class DetectPackageCompletedEventHandler
	{
		readonly BootstrapperApplication bootstrapper;
		readonly Environment environment;
		readonly LockService lockService;
		readonly NavigationService navigation;
		readonly RegistryService registryService;
		readonly CommandLineOptions commandLineOptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="DetectPackageCompletedEventHandler"/> class.
		/// </summary>
		/// <param name="environment">The environment information to use.</param>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="navigation">The <see cref="NavigationService"/> to use for navigating to other pages.</param>
		/// <param name="registryService">The registry service to use for reg operations.</param>
		/// <param name="commandLineOptions">The command line options.</param>
		public DetectPackageCompletedEventHandler(
			Environment environment,
			LockService lockService,
			NavigationService navigation,
			RegistryService registryService,
			CommandLineOptions commandLineOptions)
		{
			this.bootstrapper = App.Current;
			this.environment = environment;
			this.lockService = lockService;
			this.navigation = navigation;
			this.registryService = registryService;
			this.commandLineOptions = commandLineOptions;
		}

		/// <summary>
		/// Handles the event arguments for DetectPackageCompleted.
		/// </summary>
		/// <param name="e">The event arguments for DetectPackageCompleted.</param>
		public void Handle(DetectPackageCompleteEventArgs e)
		{
			// Only the main package's detection drives the page choice, and nothing is shown when
			// a downgrade was already reported.
			if (e.PackageId != "Zenmezo_Package" || this.environment.IsDowngrade)
			{
				return;
			}

			//Need to let the user know we are checking the machine for dependent installations.
			Thread.Sleep(2000);

			if (this.commandLineOptions.IsUpgradeRequested)
			{
				this.OnUpgradeRequested();
			}
			else if (App.IsSilent && this.bootstrapper.Command.Action == LaunchAction.Uninstall)
            {
				this.ProcessUninstall();
			}
			else
            {
				this.HandleZenmezoPackageState(e);
			}
		}

		private void HandleZenmezoPackageState(DetectPackageCompleteEventArgs e)
        {
			this.lockService.Lock(() =>
			{
				this.environment.InstallationState = e.State == PackageState.Present
					? InstallationState.DetectedPresent
					: InstallationState.DetectedAbsent;

				// A present package without the related bundle is offered as uninstall or repair,
				// using the folder saved earlier.
				if (this.environment.InstallationState == InstallationState.DetectedPresent && !this.environment.RelatedBundleFound)
				{
                    this.environment.InstallDirectory = this.registryService.RetrieveInstallationPath();
                    this.navigation.ShowUninstallOrRepair(TransitionType.SlideAndZoom);
				}
				else if (this.IsCurrentVersionInstalled())
				{
					this.navigation.ShowError(Resources.Text_Already_Installed);
				}
				else if (environment.IsUpgrade)
				{
					//Set installation directory to the existing installation
					this.environment.InstallDirectory = this.registryService.RetrieveInstallationPath();
					//Show upgrade
					this.navigation.ShowUpgrade();
				}
				else
				{
					this.environment.InstallDirectory = Constants.DefaultInstallationDirectory;
					this.navigation.ShowInstall();
				}

				// The cancel confirmation is reset so it can be shown again on the newly chosen
				// page.
				this.environment.CancelConfirmShown = false;
			});

		}

		/// <summary>
		/// Determines what to do when an upgrade has been requested.
		/// </summary>
		private void OnUpgradeRequested()
		{
			try
			{
				if (this.CanProceedWithUpgrade())
				{
					this.ProcessUpgrade();
				}
			}
			catch (System.Exception ex)
			{
				// Any failure, such as a missing executable, is shown as an error page and nothing
				// is planned.
				this.navigation.ShowError(ex.Message);
			}
		}

		/// <summary>
		/// Determines if the installation can proceed based on the provided version.
		/// </summary>
		/// <returns>Boolean.</returns>
		private bool CanProceedWithUpgrade()
		{
			var executableVersion = this.GetCurrentExecutableVersion();
			var currentVersion = VersionInfo.Version;

			// If the installed copy is the same version or newer, the upgrade is refused; only an
			// older installed copy may be upgraded.
			if (executableVersion == currentVersion)
			{
				this.navigation.ShowError(Resources.Text_Already_Installed);

				return false;
			}
			else if (executableVersion > currentVersion)
			{
				this.navigation.ShowError(Resources.Text_Newer_Version_Found);

				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Retrieves the version of the current installation using it's executable.
		/// </summary>
		/// <returns>The current installation version.</returns>
		private System.Version GetCurrentExecutableVersion()
		{
			var existingFile = Path.Combine(this.commandLineOptions.AppDirectory, "Zenmezo.exe");

			if (!File.Exists(existingFile))
			{
				throw new System.Exception($"The executable file '{existingFile}' could not be found");
			}

			return VersionHelper.GetFileVersion(existingFile);
		}

		/// <summary>
		/// Processes the upgrade.
		/// </summary>
		private void ProcessUpgrade()
		{
			// An upgrade counts as portable when no related MSI package was found.
			this.environment.IsPortableInstallation = !this.environment.IsRelatedMsiPackageFound;
			this.environment.InstallDirectory = this.commandLineOptions.AppDirectory;
			this.environment.ProgressType = ProgressType.Upgrading;
			// The chosen folder is passed to the engine before Plan is called, so the plan uses
			// it.
			this.bootstrapper.Engine.StringVariables["InstallFolder"] = this.environment.InstallDirectory;
			this.bootstrapper.Engine.Plan(LaunchAction.Install);
		}

		/// <summary>
		/// Processes the uninstall.
		/// </summary>
		private void ProcessUninstall()
		{
			this.environment.ProgressType = ProgressType.Uninstalling;
			this.bootstrapper.Engine.Plan(LaunchAction.Uninstall);
		}

		/// <summary>
		/// Checks if the same version that is being installed is already present.
		/// </summary>
		/// <returns>True if the same version is present.</returns>
		private bool IsCurrentVersionInstalled()
		{
			// No version was detected, so this counts as not installed.
			if (this.environment.InstalledVersion == null)
            {
				return false;
            }

			return VersionInfo.Version == this.environment.InstalledVersion;
		}
	}
}
