namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Events;
	using Zenmezo.Installer.UI.Services;
	using System.Threading;
	using Zenmezo.Installer.UI.Models;
    using Cyterix.Wpf.Mvvm.MessengerService;
    using Views;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
	using Zenmezo.Installer.UI.Enums;
	using Zenmezo.Installer.UI.Helpers;

	/// <summary>
	/// Handles the ApplyComplete event in the bootstrapper application.
	/// </summary>
	public class ApplyCompleteHandler
	{
		readonly LockService lockService;
		readonly Environment environment;
		readonly NavigationService navigation;
		readonly RegistryService registryService;
		readonly PortableInstallationPostProcessor portableInstallationPostProcessor;
        readonly IMessenger messenger;

        /// <summary>
		/// Initializes a new instance of the <see cref="ApplyCompleteHandler"/> class.
		/// </summary>
		/// <param name="lockService">The <see cref="LockService"/> to use for concurrency.</param>
		/// <param name="environment">The environment information to use.</param>
		/// <param name="navigation">The <see cref="NavigationService"/> to use for navigating to other pages.</param>
		/// <param name="registryService">The registry service to use for reg operations.</param>
        /// <param name="portableInstallationPostProcessor">The service to use for post-portable installation operations like cache cleanup.</param>
        /// <param name="messenger">The <see cref="IMessenger"/> to use for sending messages within the application.</param>
		public ApplyCompleteHandler(
			LockService lockService,
			Environment environment,
			NavigationService navigation,
			RegistryService registryService,
			PortableInstallationPostProcessor portableInstallationPostProcessor,
			IMessenger messenger)
		{
			this.lockService = lockService;
			this.environment = environment;
			this.navigation = navigation;
			this.registryService = registryService;
			this.portableInstallationPostProcessor = portableInstallationPostProcessor;
			this.messenger = messenger;
		}

		/// <summary>
		/// Handles the event arguments for ApplyComplete.
		/// </summary>
		/// <param name="e">The event arguments for ApplyComplete.</param>
		public void Handle(ApplyCompleteEventArgs e)
		{
			// The completion event is sent even when the user cancelled, so listeners always learn
			// that the apply has ended.
			this.messenger.Send(new ApplyCompletedEvent());
			// The engine's status becomes the setup's exit code.
			App.ExitCode = e.Status;

            if (e.Result == Result.Cancel)
            {
                return;
            }

			// A failed status is shown as the cancelled page, not as an error page.
			if (InstallerHelper.IsSuccessful(e.Status))
			{
				this.lockService.Lock(() =>
				{
					// The state is only rewritten when it differs from the state saved before the
					// apply; inside this branch the status is always successful, so it becomes
					// Applied.
					if (this.environment.InstallationState != this.environment.PreApplyInstallationState)
					{
						this.environment.InstallationState = InstallerHelper.IsSuccessful(e.Status)
							? InstallationState.Applied
							: InstallationState.Failed;
					}

					if (this.environment.InstallationState == InstallationState.Applied)
					{
						//Need to let the user know installation is complete.
						Thread.Sleep(1000);

						if (this.environment.ProgressType == ProgressType.Uninstalling)
						{
							// The saved folder is cleared on uninstall, so a later install starts
							// from the default directory.
							this.registryService.RemoveInstallationPath();

                            if (!App.IsSilent)
							{
								navigation.ShowSuccessUninstall();
							}
							else
							{
                                // In silent mode there is no one to read a page, so the window is
                                // closed on the UI thread instead.
                                App.Dispatcher.Invoke(() => App.Current.MainWindow.Close());
							}
						}
						else
						{
							if (this.environment.IsPortableInstallation)
							{
								// Portable cleanup runs before the success page is shown, and it
								// swallows its own errors.
								this.portableInstallationPostProcessor.OnSuccessfulInstallation();
							}

							if (!App.IsSilent)
							{
								this.navigation.ShowSuccess();
							}
							else
							{
								// As after a silent uninstall: no page to read, so the run ends.
								App.Dispatcher.Invoke(() => App.Current.MainWindow.Close());
							}
						}
					}
				});
			}
			else
			{
				this.CancelInstallation();
			}
		}

		/// <summary>
		/// Cancels the installation and navigates to the cancelled page, or ends a silent run.
		/// </summary>
		private void CancelInstallation()
		{
			this.environment.InstallationCancelled = true;
			// The state is set to Applied so that other handlers no longer treat the install as
			// running.
			this.environment.InstallationState = InstallationState.Applied;

			if (!App.IsSilent)
			{
				this.navigation.ShowCancelled();
			}
			else
			{
				// As after a silent uninstall: no page to read, so the run ends.
				App.Dispatcher.Invoke(() => App.Current.MainWindow.Close());
			}
		}
	}
}
