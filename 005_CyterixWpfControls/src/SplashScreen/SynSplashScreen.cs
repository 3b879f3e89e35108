/*
 * Shows a splash window on its own STA thread with its own dispatcher loop, and lets the calling
 * thread report progress and close it. Show or Show<T> builds the window and a fresh
 * SplashScreenViewModel on that thread, and blocks the caller until both exist. SetProgress writes
 * to that shared view model. Close, or reaching MaxProgress under SplashClosingMode.MaxProgress,
 * starts the window's close. The window's Closed handler then clears SplashContainer and ends the
 * thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Cyterix.Wpf.Controls.SplashScreen
{
	public static class SynSplashScreen
	{
		internal static SynSplashScreenWindow SplashContainer { get; set; }
		static SplashScreenViewModel VM                       { get; set; }
		static SplashClosingMode ClosingMode                  { get; set; }

		public static bool IsActive => ( SplashContainer != null );
		public static double MaxProgress => VM?.MaxProgress ?? 0;

		/// <summary>
		/// This runs the action synchronously on the splash thread, and it needs an active splash.
		/// </summary>
		public static void Invoke( Action action )
		{
			SplashContainer.Dispatcher.Invoke( action );
		}

		public static void Show( Func<SynSplashScreenWindow> createWindow , double maxProgress , SplashClosingMode closingMode = SplashClosingMode.Explicit , string appVersion = null )
		{
			// The lambda runs on the new thread, so the window is owned by that thread's
			// dispatcher.
			Initialize( () => { SplashContainer = createWindow(); Show( maxProgress , closingMode , appVersion ); } );
		}


		public static void Show<T>( double maxProgress , SplashClosingMode closingMode = SplashClosingMode.Explicit , string appVersion = null )
		{
			Initialize( () => { SplashContainer = ( SynSplashScreenWindow )Activator.CreateInstance( typeof( T ) ); Show( maxProgress , closingMode , appVersion ); } );
		}

		public static void Close( bool animated = true )
		{
			if ( !IsActive ) return;
			SplashContainer.CloseSplash( animated );
			// The field is cleared at once, even though an animated close finishes about a second
			// later.
			SplashContainer = null;
		}

		public static void SetProgress( double progress , string message )
		{
			VM.Progress = progress;
			VM.Message = message;
			// Exact equality is needed here, so a progress of 9.99 against a maximum of 10 does
			// not auto-close.
			if ( progress == VM.MaxProgress && ClosingMode == SplashClosingMode.MaxProgress )
				Close();
			// This blocks the calling thread for 200 ms on every call, including the call that
			// closes the splash.
			Thread.Sleep( 200 );
		}

		public static void Hide()
		{
			// This only makes the window transparent. It stays open and active.
			SplashContainer.Dispatcher.Invoke( () => SplashContainer.Opacity = 0 );
		}

		public static void Show()
		{
			SplashContainer.Dispatcher.Invoke( () => SplashContainer.Opacity = 1 );
		}

		public static void RunActionAndClose( Action action )
		{
			Hide();
			action.Invoke();
			Close();
		}

		static void Show( double maxProgress , SplashClosingMode closingMode , string appVersion = null )
		{
			ClosingMode = closingMode;
			ApplyContainerProperties( maxProgress , appVersion );
			SplashContainer.Show();
			Mouse.OverrideCursor = Cursors.Arrow;
		}

		static void ApplyContainerProperties( double maxProgress , string appVersion )
		{
			VM = new SplashScreenViewModel { MaxProgress = maxProgress, AppVersion = appVersion };
			SplashContainer.DataContext = VM;
			SplashContainer.AllowsTransparency = true;
			SplashContainer.WindowStyle = WindowStyle.None;
			SplashContainer.ShowInTaskbar = false;
			SplashContainer.ResizeMode = ResizeMode.NoResize;
			SplashContainer.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		}

		static void Initialize( Action action )
		{
			// Dispatcher.Run keeps this thread pumping messages for the window until the
			// dispatcher is shut down.
			var thread = new Thread( () => { action(); Dispatcher.Run(); } );
			thread.SetApartmentState( ApartmentState.STA );
			thread.IsBackground = true;
			thread.Start();
			// The caller polls every 100 ms until the window exists, is initialized and has its
			// view model.
			do
				Thread.Sleep( 100 );
			while ( SplashContainer == null || !SplashContainer.IsInitialized || VM == null );
		}
	}
}
