namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Services;
	using System.Threading;
	using Zenmezo.Installer.UI.Enums;

	/// <summary>
	/// Handles the Error event in the bootstrapper application.
	/// </summary>
	public class ExecuteErrorHandler
	{
		readonly NavigationService navigation;
		readonly LockService lockService;
		readonly Environment environment;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExecuteErrorHandler"/> class.
		/// </summary>
		/// <param name="navigation">The <see cref="NavigationService"/> to use for navigating to other pages.</param>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="environment">The environment information to use.</param>
		public ExecuteErrorHandler(NavigationService navigation, LockService lockService, Environment environment)
		{
			this.navigation = navigation;
			this.lockService = lockService;
			this.environment = environment;
		}

		/// <summary>
		/// Handles the event arguments for ExecuteError.
		/// </summary>
		/// <param name="e">The event arguments for ExecuteError.</param>
		public void Handle(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
		{
			this.lockService.Lock(() =>
			{
				// Once the user has cancelled, errors are answered with Cancel and no page change,
				// so the cancelled page stays.
				if (!this.environment.InstallationCancelled)
				{
					this.environment.InstallationState = InstallationState.Failed;

					// Error code 1602 is shown as the cancelled page, not as an error page.
					if (e.ErrorCode == 1602)
					{
						this.navigation.ShowCancelled();
					}
					else
					{
						this.navigation.ShowError(e.ErrorMessage);
					}
				}
				else
				{
					e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
				}
			});
		}
	}
}
