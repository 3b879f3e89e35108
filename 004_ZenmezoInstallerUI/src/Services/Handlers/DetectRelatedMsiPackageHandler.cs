namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Properties;
	using Zenmezo.Installer.UI.Services;
	using Zenmezo.Installer.UI.Enums;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the DetectRelatedMsiPackage event in the bootstrapper application.
	/// </summary>
	public class DetectRelatedMsiPackageHandler
	{
		readonly BootstrapperApplication bootstrapper;
		readonly Environment environment;
		readonly LockService lockService;
		readonly NavigationService navigation;

		/// <summary>
		/// Initializes a new instance of the <see cref="DetectRelatedMsiPackageHandler"/> class.
		/// </summary>
		/// <param name="environment">The environment information to use.</param>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="navigation">The <see cref="NavigationService"/> to use for navigating to other pages.</param>
		public DetectRelatedMsiPackageHandler(Environment environment, LockService lockService, NavigationService navigation)
		{
			this.bootstrapper = App.Current;
			this.environment = environment;
			this.lockService = lockService;
			this.navigation = navigation;
		}

		/// <summary>
		/// Handles the event arguments for DetectRelatedMsiPackage.
		/// </summary>
		/// <param name="e">The event arguments for DetectRelatedMsiPackage.</param>
		public void Handle(DetectRelatedMsiPackageEventArgs e)
		{
			this.lockService.Lock(() =>
			{
				// The version is recorded for every related package, whatever its operation.
				this.environment.InstalledVersion = e.Version;

				if (e.PackageId == "Zenmezo_Package" && e.Operation == RelatedOperation.MajorUpgrade)
				{
					this.environment.IsRelatedMsiPackageFound = true;
					this.environment.IsUpgrade = true;
					this.environment.ProgressType = ProgressType.Upgrading;
				}
				else if (e.Operation == RelatedOperation.Downgrade && this.bootstrapper.Command.Action != LaunchAction.Uninstall)
				{
					this.environment.IsDowngrade = true;
					this.navigation.ShowError(Resources.Text_Newer_Version_Found);
				}
			});
		}
	}
}
