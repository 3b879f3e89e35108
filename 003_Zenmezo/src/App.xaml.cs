/*
 * Starts the WPF application and runs its start-up sequence. It sets up networking and the theme,
 * prepares the user directories and a Unity container, and warns about a wrong system time. It
 * then opens the local SQLite database, checks its version, migrates it, loads settings, and
 * offers test data when the database is new. After a splash screen and the licence setup, it
 * builds the main window and its view model and shows the window modally. When that window closes,
 * the workspace view state and the user settings are saved. The shutdown mode stays explicit until
 * the main window is about to show, so closing the earlier dialogs doesn't end the process.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Services.TestData;
using Zenmezo.Configuration.Services;
using Zenmezo.Dialogs;
using Zenmezo.Messages;
using Zenmezo.Services.Absences;
using Zenmezo.Updater.Services;
using Zenmezo.ViewModels;
using Zenmezo.Views;
using Microsoft.Win32;
using Newtonsoft.Json;
using CyvaTec;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows;
using Unity;
using Zenmezo.DataAccess.Services.Absences;


namespace Zenmezo
{
   /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Container for our dependency injection logic
        /// </summary>
        internal static IUnityContainer Container;

        internal static string LocalFileSettingsProvider;
        internal static string DataPath;
        internal static string ExecutionPath;
        internal static string ExecutablePath;
        internal static string ZenmezoDataPath;
        internal static string ProductName;

        /// <summary>
        /// Set in ShowMainWindowUnsafe and read by SaveCachedViewStates; it stays null if building
        /// the main window fails before the assignment.
        /// </summary>
        MainWindowViewModel MainViewModel;
        /// <summary>
        /// Fixed value mixed into the hash that GetAppFolderName builds.
        /// </summary>
        private static readonly Guid AppGuid = new Guid("30ee7942-11e8-80bb-49b2-349511124307");

        internal static bool IsTerminalServer { get; set; }
        /// <summary>
        /// Reads the activation state straight from LicenseCheck, which ConfigureLicenseService
        /// sets up during start-up.
        /// </summary>
        internal bool IsActivated => LicenseCheck.IsActivated;

        private void RegisterTheme()
        {
            // The theme is named Office2010Silver and loaded from the Zenmezo.Theme assembly;
            // OnStartup registers it before it creates any window.
            DevExpress.Xpf.Core.Theme regularTheme = new DevExpress.Xpf.Core.Theme("Office2010Silver") { AssemblyName = "Zenmezo.Theme" };
            DevExpress.Xpf.Core.Theme.RegisterTheme(regularTheme);
        }
        #region Constructors

        /// <summary>
        /// Constructs the <see cref="App"/>.
        /// </summary>
        public App()
        {
            // Marking exceptions handled in this handler keeps the dispatcher running instead of
            // ending the process.
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            // With explicit shutdown, closing the login window or a message box before the main
            // window exists doesn't end the application; ShowMainWindowUnsafe later switches this
            // to OnMainWindowClose.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            if (e != null)
            {
                if (e.Exception != null)
                {
                    if (e.Exception.InnerException != null)
                    {
                        // The inner exception's full type name is upper-cased so the match ignores
                        // case; for example, a type name ending in "CourseReportError" becomes
                        // "...COURSEREPORTERROR" and matches "COURSEREPORT", which triggers the
                        // message about the unavailable PDF generator.
                        string typeString = e.Exception.InnerException.GetType().ToString().ToUpperInvariant();
                        if (typeString.Contains("COURSEREPORT") || typeString.Contains("TEACHINGDIARY"))
                        {
                            if (MainWindow is MainWindow mainWindow)
                            {
                                mainWindow.ShowPdfGeneratorNotAvailableMessage();
                            }
                        }
                    }
                }

                Logger.Fatal("Unhandled exception");
                Logger.Fatal(e.Exception);
                // The exception is logged in both cases, but only a non-null argument can be
                // marked handled.
                e.Handled = true;
            }
            else
            {
                Logger.Fatal("Unhandled exception catched.  Exception object null.");
            }
        }

        /// <summary>
        /// Trims the name, then replaces each run of characters other than ASCII letters, digits,
        /// underscore, dot and the German umlauts with one hyphen; "  My Report: 2/3 " becomes
        /// "My-Report-2-3". A null name throws at Trim.
        /// </summary>
        protected string GetValidFileName(string fileName)
        {
            return System.Text.RegularExpressions.Regex.Replace(fileName.Trim(), "[^a-zA-Z0-9_öäüÖÄÜ.]+", "-");
        }
        #endregion

        /// <summary>
        /// Hashes the GUID, the current Windows user name and the configured version, so each user
        /// and each version gets its own name. If reading the identity or hashing fails, the name
        /// is hashed again without the user name.
        /// </summary>
        private string GetAppFolderName()
        {
            Console.WriteLine("GetAppFolderName");
            try
            {
                string ident = WindowsIdentity.GetCurrent().Name;
                string result = Hasher.Hash(this, AppGuid.ToString() + ident + Zenmezo.Properties.Settings.Default.Version);
                Logger.Info("App folder name = " + result);
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in GetAppFolderName(): {0}", ex);
                string result = Hasher.Hash(this, AppGuid.ToString() + Zenmezo.Properties.Settings.Default.Version);
                Logger.Error("App folder name is \"{result}\".", ex);
                return result;
            }
        }
        /// <summary>
        /// Opens a unit of work without validation. It returns false when the connection test fails
        /// or when the database version is greater than this build's version. With an application
        /// version of 4, a database of version 5 gives false, while version 3 or 4 gives true.
        /// </summary>
        private static bool CheckVersion()
        {
            bool isStable = true;
            using (var uow = UowFactory.CreateNoValidation())
            {
                // A database the configured password can't open fails the connection test and takes
                // the login path too.
                if (!uow.TestLocalConnection() || uow.GetDatabaseVersion() > Zenmezo.Properties.Settings.Default.Version)
                {
                    isStable = false;
                }
                else
                {
                    Logger.Info("DB version < local version");
                }
            }
            return isStable;
        }

        private bool CheckDatabaseFile()
        {
            // Pooled SQLite connections are dropped before the check and again on each successful
            // exit, so no pooled connection opened with an earlier path or password is reused.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Logger.Info("CheckDatabaseFile()...");
            // A missing file counts as a pass; MigrateDatabase creates it afterwards.
            if (File.Exists(Paths.DatabasePath))
            {
                // CheckVersion reports false when the database can't be opened or its version is
                // newer than this build, so an older database passes here and is left for MigrateDatabase.
                if (!CheckVersion())
                {
                    Logger.Info("Version check failed.  Asking for new dir.");
                    // The login window is prefilled with the rejected path so the user can correct
                    // it or pick another database.
                    LoginWindow logInWindow = new LoginWindow();
                    logInWindow.dataBaseLocationEdit.Text = Paths.DatabasePath;
                    bool? result = logInWindow.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        // The chosen location and password are configured so that the next
                        // CheckVersion opens the database at that location.
                        UnitOfWork.ConfigureDatabaseConnection(logInWindow.DataBaseLocation, logInWindow.Password);
                        if (!CheckVersion())
                        {
                            // After this message the whole check starts again from the top, so the
                            // login window comes back for as long as the chosen database still
                            // fails.
                            DXMessageBox.Show(Zenmezo.Properties.Resources.NoSuchFileSoCreateIt, Zenmezo.Properties.Resources.Title_LostDatabase, MessageBoxButton.YesNo, MessageBoxImage.Error);
                            return CheckDatabaseFile();
                        }
                        System.Data.SQLite.SQLiteConnection.ClearAllPools();
                        return true;
                    }
                    // Cancelling the login window leads here; the false result makes OnStartup
                    // shut down with exit code 2.
                    DXMessageBox.Show(Zenmezo.Properties.Resources.Mes_DatabaseLostData, Zenmezo.Properties.Resources.Title_LostDatabase, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            else
            {
                Logger.Info($"Database not existing under {Paths.DatabasePath}");
            }
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            return true;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // These ServicePointManager settings apply process-wide, so later HTTP connections,
            // the licence server included, use TLS 1.2.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            RegisterTheme();

            // The user directories are configured and the container is built before anything below
            // needs them.
            ConfigureSettingsService();
            RegisterDependencies();

            MessageBoxResult messageBoxResult = MessageBoxResult.OK;

            // CheckSystemTime sets CouldTimeBeChecked and IsSystemTimeCorrect; if the time
            // couldn't be checked, no warning appears.
            UnitOfWork.CheckSystemTime();

            if (UnitOfWork.CouldTimeBeChecked)
            {
                if (!UnitOfWork.IsSystemTimeCorrect)
                {
                    messageBoxResult = DXMessageBox.Show(Zenmezo.Properties.Resources.App_ContinueWithWrongTimeSettings,
                                                         Zenmezo.Properties.Resources.Attention,
                                                         MessageBoxButton.OK,
                                                         MessageBoxImage.Warning);
                }
            }

            if (messageBoxResult == MessageBoxResult.Cancel)
            {
                Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                Current.Shutdown(0);
                return;
            }

            // The database at its default location is opened unless the login window picks another.
            UnitOfWork.ConfigureDatabaseConnection(Paths.DatabasePath, null);
            // Exit code 2 marks a database that was rejected or lost during start-up;
            // MigrateDatabase uses the same code.
            if (!CheckDatabaseFile())
            {
                Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                Current.Shutdown(2);
                return;
            }

            MigrateDatabase(out bool isNewDatabase);

            // Settings and the language are loaded only after the schema is migrated, and the
            // first-run prompt appears only for a database created during this start.
            LoadSettings();
            if (isNewDatabase)
            {
                FeatureWarning();
            }

            DXSplashScreen.Show<SplashScreenWindow>(WindowStartupLocation.CenterScreen, null, SplashScreenClosingMode.Default);

            DXSplashScreen.Progress(0, 100);

            InitializeTestDataVersion();
            ConfigureLicenseService();
            // The splash screen is shown again if something between the first Show and this point
            // closed it, so the progress updates below have a window to reach.
            if (!DXSplashScreen.IsActive)
            {
                DXSplashScreen.Show<SplashScreenWindow>(WindowStartupLocation.CenterScreen, null, SplashScreenClosingMode.Default);
            }

            DXSplashScreen.Progress(10, 100);
            using (var uow = UowFactory.CreateNoValidation())
            {
                uow.TestLocalConnection();
            }
            ShowMainWindow();
        }

        /// <summary>
        /// Collects the data, backup, sync-backup, log and temporary directories and hands them to
        /// SettingsService as the default user directories.
        /// </summary>
        private void ConfigureSettingsService()
        {
            Logger.Info("ConfigureSettingsService()");
            string[] directories = new[]
            {
                Paths.DataDirectory,
                Paths.BackupDirectory,
                Paths.SyncBackupDirectory,
                Paths.LogsDirectory,
                Paths.TemporaryDirectory,
                Paths.ReportsTemporaryDirectory,
                Paths.UpdatesTemporaryDirectory
            };

            SettingsService.WithDefaultUserDirectories(directories);
        }

        private void MigrateDatabase(out bool isNewDatabase)
        {
            Logger.Info("MigrateDatabase()");
            // This is read before the migrator runs, which creates the database file.
            isNewDatabase = !File.Exists(Paths.DatabasePath);
            // The migrator works on the local database type; disposing it in the using block runs
            // on both success and failure.
            using (Migrator migrator = new Migrator(DatabaseType.Local))
            {
                try
                {
                    migrator.Perform(null);
                }
                catch (Exception)
                {
                    // A failed migration ends start-up, as a rejected database does, instead of
                    // opening the half-migrated schema; the handler logs the rethrown error.
                    Current.Shutdown(2);
                    throw;
                }
            }
        }

        /// <summary>
        /// Shows the licence text with Yes, No and Cancel, defaulting to No. Only Yes generates
        /// test data; No and Cancel continue with an empty database.
        /// </summary>
        private static void FeatureWarning()
        {
            if (DXMessageBox.Show(Zenmezo.Properties.Resources.EULA, Zenmezo.Properties.Resources.FirstInstallationStep, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                TestCreateData();
            }
        }

        /// <summary>
        /// Resolves TestDataGenerator from the container; Unity can build a concrete class even
        /// when it isn't registered. The data covers the school year that starts in the current
        /// calendar year Y, ending the day before the school year of Y+1 starts. The three messages
        /// then tell listeners to reload courses and open the cockpit.
        /// </summary>
        private static void TestCreateData()
        {
            Logger.Info("TestCreateData()");
            Unity.UnityContainerExtensions.Resolve<TestDataGenerator>(Container).Generate(ZenmezoService.Instance.GetStartOfSchoolYear(DateTime.Today.Year), ZenmezoService.Instance.GetStartOfSchoolYear(DateTime.Today.Year + 1).AddDays(-1));

            DXMessageBox.Show(Zenmezo.Properties.Resources.AppStartsNow, Zenmezo.Properties.Resources.FirstInstallationStep, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            Messenger.Default.Send(new ZenmezoServiceCoursesChanged());
            Messenger.Default.Send(new CoursesChangedMessage());
            Messenger.Default.Send(new OpenCockpitMessage());
        }

        private void RegisterDependencies()
        {
            Logger.Info("RegisterDependencies()");

            // Each call replaces the static container, so every singleton below is created at most
            // once per container.
            Container = new UnityContainer();

            Container.RegisterSingleton<UpdateManager>()
                     .RegisterSingleton<UpdateFileParser>()
                     .RegisterSingleton<UpdateFileHandler>()
                     .RegisterSingleton<UpdateLauncher>()
                     .RegisterSingleton<AbsenceDataService>()
                     .RegisterSingleton<AbsenceReasonDataService>()
                     .RegisterSingleton<AbsencesPrintingService>();
                    
        }

        private void LoadSettings()
        {
            Logger.Info("LoadSettings()");
            SettingsService.Initialize(Zenmezo.DataAccess.Properties.Settings.Default);
            SettingsService.Load();
            // The language stored in the database; the main view model's language list reads it.
            Localization.Services.LocalizationService.SetInitialApplicationLanguage();
        }

        private void ConfigureLicenseService()
        {
            Logger.Info("ConfigureLicenseService()");
            // Leftover temporary licence files are deleted before the licence path, the entry
            // assembly's version, the project key and the project name are handed to LicenseCheck.
            LicenseCheck.SetLicenseServers(new List<string> { "https://license.example/server/license.asmx" });
            if (File.Exists(Paths.LicenseTemporaryFilePath))
            {
                File.Delete(Paths.LicenseTemporaryFilePath);
            }
            LicenseCheck.LicensePath = Paths.LicenseFilePath;
            LicenseCheck.ProgramVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            LicenseCheck.ProjectKey = "YOUR_PROJECT_KEY";
            LicenseCheck.ProjectName = "Zenmezo";
        }

        private void InitializeTestDataVersion()
        {
            Logger.Info("InitializeTestDataVersion");
            // Copies the latest test data version from the content assembly into the data-access
            // settings before any test data can be generated.
            Zenmezo.DataAccess.Properties.Settings.Default.LatestTestDataVersion = Zenmezo.Content.TestDataVersion.LatestTestDataVersion;
        }

        /// <summary>
        /// ShowDialog in ShowMainWindowUnsafe blocks until the main window closes, so the finally
        /// block saves state at the end of the session, not during start-up.
        /// </summary>
        private void ShowMainWindow()
        {
            try
            {
                // Failures while building or showing the main window are only logged. The finally
                // block still saves the view state of the active workspace, if there is one, and
                // the user settings.
                ShowMainWindowUnsafe();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                SaveCachedViewStates();
                Configuration.UserSettings.Save();
            }
        }

        /// <summary>
        /// Null until ShowMainWindowUnsafe creates the main window.
        /// </summary>
        public static LicenseManager LicenseManager { get; private set; }

        private void ShowMainWindowUnsafe()
        {
            DXSplashScreen.Progress(20, 100);
            Logger.Info("Going to open MainWindow");
            MainWindow mainWindow = new MainWindow();
            // The licence log bridge: licence events reach log4net from here on.
            LicenseManager = new LicenseManager(mainWindow);
            Logger.Info("MainWindow created.  Now assigning VM.");

            DXSplashScreen.Progress(40, 100);

            // The view model is stored in the field and in the application resources;
            // Resources.Add throws if the "mainViewModel" key already exists, so this method is
            // expected to run once.
            MainViewModel = MainWindowViewModel.GetGlobalMainWindowViewModel(mainWindow);
            mainWindow.DataContext = MainViewModel;
            Application.Current.Resources.Add("mainViewModel", MainViewModel);
            Logger.Info("VM assigned.  Now show it.");

            // From here on, closing the application's main window ends the application, replacing
            // the explicit mode that the constructor set.
            Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;


            DXSplashScreen.Progress(60, 100);


            // Blocks OnStartup until the window closes; the splash progress never goes past 60 in
            // this code.
            mainWindow.ShowDialog();
        }

        /// <summary>
        /// The default exit code is 0; callers pass other codes to report why the process ended.
        /// </summary>
        public static void DoExitApplication(int exitCode = 0)
        {
            // Environment.Exit ends the process without raising OnExit, so the shutdown signal
            // is sent here first.
            UnitOfWork.SignalStopThreadsOnExit = true;
            Environment.Exit(exitCode);
        }

        /// <summary>
        /// Does nothing when no view model was created or no workspace is active; otherwise only
        /// the active workspace is saved.
        /// </summary>
        private void SaveCachedViewStates()
        {
            IWorkspaceViewModel current = MainViewModel?.CurrentWorkspaceViewModel;
            if (current == null)
            {
                return;
            }

            current.Save();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The stop signal is set before the base OnExit runs, which raises the Exit event.
            UnitOfWork.SignalStopThreadsOnExit = true;
            base.OnExit(e);
        }
    }
}
