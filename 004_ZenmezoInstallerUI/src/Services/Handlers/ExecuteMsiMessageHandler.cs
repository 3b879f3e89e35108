namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Models;
	using System.Threading;
    using Cyterix.Wpf.Mvvm.MessengerService;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	/// <summary>
	/// Handles the ExecuteMsiMessage event in the bootstrapper application.
	/// </summary>
	public class ExecuteMsiMessageHandler
	{
		readonly LockService lockService;
		readonly IMessenger messenger;
		readonly Environment environment;
		readonly ProgressMonitor progressMonitor;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExecuteMsiMessageHandler"/> class.
		/// </summary>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="messenger">The <see cref="IMessenger"/> to use for sending messages within the application.</param>
		/// <param name="environment">The environment information to use.</param>
		/// <param name="progressMonitor">The progress monitor.</param>
		public ExecuteMsiMessageHandler(
			LockService lockService,
			IMessenger messenger,
			Environment environment,
			ProgressMonitor progressMonitor)
		{
			this.lockService = lockService;
			this.messenger = messenger;
			this.environment = environment;
			this.progressMonitor = progressMonitor;
		}

		/// <summary>
		/// Handles the event arguments for ExecuteMsiMessage.
		/// </summary>
		/// <param name="e">The event arguments for ExecuteMsiMessage.</param>
		public void Handle(ExecuteMsiMessageEventArgs e)
		{
			// This short pause runs on every MSI message, before the lock is taken.
			Thread.Sleep(50);

			this.lockService.Lock(() =>
			{
				// The action name is only taken from messages that carry at least two fields, with
				// a non-blank second field.
				if (e.MessageType == InstallMessage.ActionStart
					&& e.Data != null
					&& e.Data.Count > 1
					&& !string.IsNullOrWhiteSpace(e.Data[1]))
				{
					// The "MSI_" prefix forms a key, presumably for looking up a localized action
					// name.
					this.progressMonitor.LocalizedMsiActionName = $"MSI_{e.Data[0]}";
				}

				// Answering Cancel here is how a user's cancel reaches the running MSI.
				e.Result = this.environment.InstallationCancelled
					? Result.Cancel
					: Result.Ok;
			});
		}
	}
}
