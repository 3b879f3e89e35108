/*
 * A borderless splash window with a one-second fade-out on close. On close it clears the static
 * SplashContainer reference and shuts down its own dispatcher, which ends the thread that
 * SynSplashScreen started.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Cyterix.Wpf.Controls.Windows;

namespace Cyterix.Wpf.Controls.SplashScreen
{
	public class SynSplashScreenWindow : SynWindow
	{
		public DoubleAnimation Animation { get;  private set; }

		public SynSplashScreenWindow()
		{
			Closed += SynSplashScreenWindow_Closed;
		}

		private void SynSplashScreenWindow_Closed( object sender, System.EventArgs e )
		{
			SynSplashScreen.SplashContainer = null;
			// Shutting down the dispatcher makes Dispatcher.Run return, so the splash thread
			// finishes.
			Dispatcher?.InvokeShutdown();
		}

		void CreateStoryboard()
		{
			Animation = new DoubleAnimation { From = 1, To = 0, Duration = TimeSpan.FromMilliseconds( 1000 ) };
			Animation.Completed += OnAnimationCompleted;
		}

		private void OnAnimationCompleted( object sender , EventArgs e )
		{
			Animation.Completed -= OnAnimationCompleted;
			// Focus goes back to the application's main window on the application's own
			// dispatcher, not the splash thread's.
			Application.Current?.Dispatcher?.Invoke( () => Application.Current?.MainWindow?.Activate() );
			Close();
		}

		public void CloseSplash( bool animated )
		{
			Dispatcher.Invoke( () =>
			{
				if ( animated )
				{
					CreateStoryboard();
					// The window closes only when the fade completes, through
					// OnAnimationCompleted. Until then it stays open.
					BeginAnimation( OpacityProperty , Animation );
					return;
				}
				Close();
			} );
		}

		protected override void OnPreviewKeyDown( KeyEventArgs e )
		{
			// Alt+F4 arrives as Key.System with SystemKey F4, and marking it handled stops the
			// user from closing the splash.
			if ( e.Key == Key.System && e.SystemKey == Key.F4 )
				e.Handled = true;
		}
	}
}
