/*
 * Bootstrapper entry point. Run sets the culture, builds the shared Model and decides whether the
 * run is silent. For an interactive run it also takes a named mutex. It then creates the main
 * window, blocks in the dispatcher loop until shutdown and passes Model.Result to the engine.
 */
using Zenmezo.Installer.UI.Enums;
using UX.Model;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace PELNERO
{
    public class UX : BootstrapperApplication
    {
        public static bool AlreadyRunning { get; set; }

        public static Model Model { get; private set; }

        public static Dispatcher Dispatcher { get; private set; }

        public static Mutex mutex = new Mutex(false, "{99BA7FA2-7D84-4402-B2B0-E8170A704E74}");

        public static Main View { get; private set; }

        /// <summary>
        /// Stores the action on the shared model and then has the engine plan it; Model must
        /// already have been set by Run.
        /// </summary>
        public static void Plan(LaunchAction action)
        {
            Model.PlannedAction = action;
            Model.Engine.Plan(Model.PlannedAction);
        }

        public static bool IsSilent { get; set; }

        private static bool MutexFailed { get; set; }

        protected override void Run()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");

            Model = new Model(this);

            // Only the Full and Passive display modes count as interactive; any other mode skips
            // both the mutex and showing the window.
            IsSilent = Model.Command.Display != Display.Full && Model.Command.Display != Display.Passive;

            try
            {
                // If the one-second wait fails, the run is marked as already running, and
                // MutexFailed stops the finally block from releasing a mutex this thread does not
                // hold.
                if (!IsSilent && !mutex.WaitOne(TimeSpan.FromSeconds(1), false))
                {
                    AlreadyRunning = true;
                    MutexFailed = true;
                }

                Dispatcher = Dispatcher.CurrentDispatcher;

                try
                {
                    View = new Main();

                    if (!IsSilent)
                    {
                        View.Show();
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(string.Format("The Zenmezo setup application has encountered an error.{0}{0}{1}", Environment.NewLine, exception.Message));
                    Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                }

                Dispatcher.Run();

                Engine.Quit(Model.Result);
            }
            finally
            {
                if (!IsSilent && !MutexFailed)
                {
                    mutex.ReleaseMutex();
                }
            }
        }
    }
}
