namespace Zenmezo.Installer.UI.Services.Handlers
{
	using System.Threading;
	using Zenmezo.Installer.UI.Enums;
	using Zenmezo.Installer.UI.Helpers;
	using Zenmezo.Installer.UI.Properties;
	using Zenmezo.Installer.UI.Services;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the PlanComplete event in the bootstrapper application.
	/// </summary>
	public class PlanCompleteHandler
	{
		readonly BootstrapperApplication bootstrapper;
		readonly LockService lockService;
		readonly Environment environment;
		readonly NavigationService navigation;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlanCompleteHandler"/> class.
		/// </summary>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="environment">The environment information to use.</param>
		/// <param name="navigation">The <see cref="NavigationService"/> to use for navigating to other pages.</param>
		public PlanCompleteHandler(LockService lockService, Environment environment, NavigationService navigation)
		{
			this.bootstrapper = App.Current;
			this.lockService = lockService;
			this.environment = environment;
			this.navigation = navigation;
		}

		/// <summary>
		/// Handles the event arguments for PlanComplete.
		/// </summary>
		/// <param name="e">The event arguments for PlanComplete.</param>
		public void Handle(PlanCompleteEventArgs e)
		{
			this.lockService.Lock(() =>
			{
				if (InstallerHelper.IsSuccessful(e.Status))
				{
					// The state before the apply is saved so that ApplyComplete can tell whether
					// the apply changed it.
					this.environment.PreApplyInstallationState = this.environment.InstallationState;
					this.environment.InstallationState = InstallationState.Applying;

					// The apply starts only after a plan that succeeded, and it uses the root
					// window handle as its parent.
					this.bootstrapper.Engine.Apply(this.environment.RootViewHandle);
				}
				else
				{
					App.ExitCode = e.Status;
					this.navigation.ShowError(Resources.Text_Installation_Failed);
					this.environment.InstallationState = InstallationState.Failed;
				}
			});
		}
	}
}
