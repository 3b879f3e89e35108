namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Models;
	using Zenmezo.Installer.UI.Services;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the ExecuteProgress event in the bootstrapper application.
	/// </summary>
	public class ExecuteProgressHandler
	{
		readonly LockService lockService;
		readonly ProgressMonitor progressMonitor;
		readonly Environment environment;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExecuteProgressHandler"/> class.
		/// </summary>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="progressMonitor">The progress monitor.</param>
		/// <param name="environment">The environment information to use.</param>
		public ExecuteProgressHandler(LockService lockService, ProgressMonitor progressMonitor, Environment environment)
		{
			this.lockService = lockService;
			this.progressMonitor = progressMonitor;
			this.environment = environment;
		}

		/// <summary>
		/// Handles the event arguments for ExecuteProgress.
		/// </summary>
		/// <param name="e">The event arguments for ExecuteProgress.</param>
		public void Handle(ExecuteProgressEventArgs e)
		{
			this.lockService.Lock(() =>
			{
				this.progressMonitor.Progress = e.ProgressPercentage;

				// Progress is updated even when the user has cancelled, while the engine is told
				// to stop.
				e.Result = this.environment.InstallationCancelled
					? Result.Cancel
					: Result.Ok;
			});
		}
	}
}
