namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Models;
	using Zenmezo.Installer.UI.Services;
	using System.Threading;
	using Cyterix.Wpf.Mvvm.MessengerService;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the DetectRelatedBundle event in the bootstrapper application.
	/// </summary>
	public class DetectRelatedBundleHandler
	{
		readonly Environment environment;
		readonly IMessenger messenger;
		readonly LockService lockService;

		/// <summary>
		/// Initializes a new instance of the <see cref="DetectRelatedBundleHandler"/> class.
		/// </summary>
		/// <param name="environment">The environment information to use.</param>
		/// <param name="messenger">The <see cref="IMessenger"/> to use for sending messages within the application.</param>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		public DetectRelatedBundleHandler(
			Environment environment,
			IMessenger messenger,
			LockService lockService)
		{
			this.environment = environment;
			this.messenger = messenger;
			this.lockService = lockService;
		}

		/// <summary>
		/// Handles the event arguments for DetectRelatedBundle.
		/// </summary>
		/// <param name="e">The event arguments for DetectRelatedBundle.</param>
		public void Handle(DetectRelatedBundleEventArgs e)
		{
			// This is set outside the lock, unlike the flag below, and the last related bundle
			// detected wins.
			this.environment.InstalledVersion = e.Version;

			this.lockService.Lock(() =>
			{
				// Only a bundle with this exact tag counts as related; other bundles only update
				// the version.
				if (!string.IsNullOrWhiteSpace(e.BundleTag) && e.BundleTag == "Zenmezo_Installer_Bundle")
				{
					this.environment.RelatedBundleFound = true;
				}
			});
		}
	}
}
