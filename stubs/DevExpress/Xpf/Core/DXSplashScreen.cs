// Stand-in for DevExpress.Xpf.Core.DXSplashScreen / ISplashScreen (DevExpress WPF): like the original, the splash
// window runs on a thread of its own, so it stays responsive while the program starts; progress and closing are
// handed on to the window's ISplashScreen members on that thread.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Xpf.Core
{
    public interface ISplashScreen
    {
        void Progress(double value);
        void CloseSplashScreen();
        void SetProgressState(bool isIndeterminate);
    }

    public enum SplashScreenClosingMode
    {
        Default,
        OnParentClosed,
        ManualOnly
    }

    public static class DXSplashScreen
    {
        static Window splashScreen;

        public static bool IsActive
        {
            get { return splashScreen != null; }
        }

        /// <summary>
        /// owner and closingMode are ignored here, so the splash never closes together with a
        /// parent window; in DevExpress OnParentClosed closes it when its owner closes.
        /// </summary>
        public static void Show<T>(WindowStartupLocation startupLocation = WindowStartupLocation.CenterScreen, object owner = null, SplashScreenClosingMode closingMode = SplashScreenClosingMode.Default)
            where T : Window, new()
        {
            if (IsActive)
                return;
            using (var shown = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    var window = new T { WindowStartupLocation = startupLocation };
                    window.Closed += (sender, e) => window.Dispatcher.InvokeShutdown();
                    splashScreen = window;
                    window.Show();
                    shown.Set();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                shown.Wait();
            }
        }

        public static void Progress(double value, double maxValue = 100d)
        {
            Invoke(splash => splash.Progress(value * 100d / maxValue));
        }

        public static void Close()
        {
            Invoke(splash => splash.CloseSplashScreen());
            splashScreen = null;
        }

        static void Invoke(Action<ISplashScreen> action)
        {
            var window = splashScreen;
            if (window is ISplashScreen splash)
                window.Dispatcher.BeginInvoke(action, splash);
        }
    }
}
