namespace Zenmezo.Installer.UI.Services.Handlers
{
	using Zenmezo.Installer.UI.Events;
	using Zenmezo.Installer.UI.Services;
	using System.Threading;
	using Zenmezo.Installer.UI.Views;
	using Cyterix.Wpf.Mvvm.MessengerService;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
	using Zenmezo.Installer.UI.Enums;

	/// <summary>
	/// Handles the ApplyBegin event in the bootstrapper application.
	/// </summary>
	public class ApplyBeginHandler
	{
		readonly NavigationService navigation;
		readonly IMessenger messenger;

		/// <summary>
		/// Initializes a new instance of the <see cref="ApplyBeginHandler"/> class.
		/// </summary>
		/// <param name="navigation">The <see cref="NavigationService"/> to use for navigating to other pages.</param>
		/// <param name="messenger">The <see cref="IMessenger"/> to use for sending messages within the application.</param>
		public ApplyBeginHandler(NavigationService navigation, IMessenger messenger)
		{
			this.navigation = navigation;
			this.messenger = messenger;
		}

		/// <summary>
		/// Handles the event arguments for ApplyBegin.
		/// </summary>
		/// <param name="e">The event arguments for ApplyBegin.</param>
		public void Handle(ApplyBeginEventArgs e)
		{
			this.messenger.Send(new ApplyBeginEvent());
			// The progress page is shown before the engine starts applying, so progress messages
			// have a page to show in.
			this.navigation.ShowProgress(TransitionType.SlideAndZoom);

			// This blocks the engine's callback thread for a second before the apply proceeds.
			Thread.Sleep(1000);
		}
	}
}
