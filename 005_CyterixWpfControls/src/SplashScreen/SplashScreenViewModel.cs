/*
 * A bindable view model that holds the splash screen's progress, its bar state, its message and a
 * version string, with change notifications raised through SetProperty.
 */
using Cyterix.Wpf.Mvvm;
using System.Reflection;

namespace Cyterix.Wpf.Controls.SplashScreen
{
	public class SplashScreenViewModel : BindableBase
	{
		double _Progress;
		double _MaxProgress;
		bool _IsIndeterminate;
		string _Message;
		string _AppVersion;

		public double Progress
		{
			get { return _Progress; }
			set { SetProperty( ref _Progress , value ); }
		}

		public double MaxProgress
		{
			get { return _MaxProgress; }
			set { SetProperty( ref _MaxProgress , value ); }
		}

		public bool IsIndeterminate
		{
			get { return _IsIndeterminate; }
			set { SetProperty( ref _IsIndeterminate , value ); }
		}

		public string Message
		{
			get { return _Message; }
			set { SetProperty( ref _Message , value ); }
		}

		public string AppVersion
		{
			// While no version has been set, this reports the version of the assembly that holds
			// this code, which is this controls library.
			get { return _AppVersion ?? Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
			set { SetProperty( ref _AppVersion , value ); }
		}
	}
}
