/*
 * Runs one database synchronization on a worker thread and exposes its state to a WPF view.
 * SyncAsync stores the progress reporter and starts ProcessSynchronization. That method checks the
 * clock and backs up the local database. It then points the remote connection at the sync folder
 * and either copies the local database there or calls Synchronize and backs up again. Failures set
 * Error and IsFailed, and the finally block then copies the last backup back and shows a message
 * on the UI thread. When the sync file has no remote database, a chain of dialog methods asks for
 * passwords and may re-key that file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Dialogs;
using Zenmezo.Theme.ProgressWindow;
using Zenmezo.ViewModels;
using log4net;

namespace Zenmezo.DbSyncManager
{
    public class SyncViewModel : ViewModelBase
    {
        /// <summary>
        /// One logger for the class, named after the declaring type.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Path of the database file inside the sync directory, assigned in ProcessSynchronization;
        /// CanLocalDatabaseOpenWithoutUpdate and SetNewPasswordForLocalDatabase read it, so they
        /// only work after that assignment.
        /// </summary>
        private string _localDatabasePath;
        /// <summary>
        /// Shared with the main window: this class replaces its Logs, sets IsSyncing and
        /// ShowGoToSyncSettingsPageButton, and reads SelectedCourseItem.
        /// </summary>
        private MainWindowViewModel _mainWindowViewModel;

        private string _error;

        private bool _isFailed;

        private bool _isProcessing;

        /// <summary>
        /// Set by SyncAsync and used by ProcessSynchronization without a null check, so SyncAsync
        /// has to be the entry point for a run.
        /// </summary>
        private IProgress<ProgressMessage> _progressReporter;

        /// <summary>
        /// Static, so every instance shares it: CreateLocalBackup sets it, each run clears it
        /// first, and RestoreLastBackupFile reads it.
        /// </summary>
        internal static string LastBackupFilePath { get; set; }

        public string Error
        {
            get { return _error; }
            set
            {
                if (_error == value) return;
                _error = value;
                RaisePropertyChanged(() => Error);
            }
        }

        /// <summary>
        /// Title, Headline and IsCompleted are computed from this flag, so they are re-raised here
        /// for bindings to refresh.
        /// </summary>
        public bool IsFailed
        {
            get { return _isFailed; }
            set
            {
                if (_isFailed == value) return;
                _isFailed = value;
                RaisePropertyChanged(() => IsFailed);
                RaisePropertyChanged(() => IsCompleted);
                RaisePropertyChanged(() => Title);
                RaisePropertyChanged(() => Headline);
            }
        }

        /// <summary>
        /// Raises the same derived properties as IsFailed, since all three depend on both flags.
        /// </summary>
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set
            {
                if (_isProcessing == value) return;
                _isProcessing = value;
                RaisePropertyChanged(() => IsProcessing);
                RaisePropertyChanged(() => IsCompleted);
                RaisePropertyChanged(() => Title);
                RaisePropertyChanged(() => Headline);
            }
        }

        /// <summary>
        /// True whenever neither flag is set, which includes a fresh instance that has not run yet.
        /// </summary>
        public bool IsCompleted => IsProcessing == false && IsFailed == false;
        public SyncSettings SyncSettings { get; set; }

        public string Title
        {
            get
            {
                // Processing takes priority, so a run still in progress never shows the failed or
                // completed title even if IsFailed is already set.
                if (IsProcessing) return MessagesResources.Synchronizing;
                return IsFailed ? MessagesResources.SynchronizationFailed : MessagesResources.SynchronizationCompleted;
            }
        }

        public string Headline
        {
            get
            {
                if (IsProcessing) return MessagesResources.TitleIsSyncing;
                return IsFailed ? MessagesResources.TitleSynchronizationFailed : MessagesResources.TitleSynchronizationSucceeded;
            }
        }

        private Guid SelectedCourseId { get; set; }

        /// <summary>
        /// Starts a new empty Logs collection on the main window, so entries from an earlier run
        /// are dropped; without explicit settings they are loaded from the service.
        /// </summary>
        public SyncViewModel(MainWindowViewModel vm, SyncSettings settings = null)
        {
            _mainWindowViewModel = vm;
            _mainWindowViewModel.Logs = new ObservableCollection<SyncLog>();
            if (settings != null)
            {
                SyncSettings = settings;
            }
            else
            {
                SyncSettings = ZenmezoService.Instance.GetSyncSettings();
            }
        }

        /// <summary>
        /// Writes a timestamped backup into the backup directory, records its path, then prunes the
        /// directory to CountStoredBackups. A successful run calls it twice, before and after
        /// Synchronize.
        /// </summary>
        private void CreateLocalBackup()
        {
            using (var uow = new UnitOfWork())
            {
                var backupLocation = Path.Combine(Paths.SyncBackupDirectory, GenerateBackupName());
                uow.DoBackup(backupLocation);

                // Assigned only after DoBackup returns, so a backup that throws leaves the value
                // unchanged.
                LastBackupFilePath = backupLocation;
            }

            DeleteOldestBackup(SyncSettings.CountStoredBackups);
        }
        
        /// <summary>
        /// Each entry gets the current time; only General entries are also broadcast as an
        /// InfoMessage. It is called from the worker thread during a sync as well.
        /// </summary>
        public void Log(string message, LogType type = LogType.General)
        {
            var log = new SyncLog();
            log.Message = message;
            log.Type = type;
            log.Date = DateTime.Now;
            if (type == LogType.General)
            {
                Messenger.Default.Send(new InfoMessage(message));
            }

            _mainWindowViewModel.Logs.Add(log);
        }

        /// <summary>
        /// The whole run executes on a thread-pool thread; work that must touch UI objects inside
        /// it goes through Dispatcher.Invoke.
        /// </summary>
        public async Task SyncAsync(IProgress<ProgressMessage> progressReporter)
        {
            _progressReporter = progressReporter;
            await Task.Run(() => ProcessSynchronization());
        }

        private void ProcessSynchronization()
        {
            // Marshalled to the UI thread because this method runs on the worker thread.
            Application.Current.Dispatcher.Invoke(() => _mainWindowViewModel.IsSyncing = true);
            IsProcessing = true;
            // The course id is taken only when both the item and its course exist; otherwise
            // SelectedCourseId keeps its previous value, which ShowFailureMessage later formats.
            if (_mainWindowViewModel.SelectedCourseItem != null)
            {
                if (_mainWindowViewModel.SelectedCourseItem.Course != null)
                {
                    SelectedCourseId = _mainWindowViewModel.SelectedCourseItem.Course.Id;
                }
            }
            // A run that fails before its own backup restores nothing, not an earlier run's file.
            LastBackupFilePath = null;
            try
            {
                // Blocks while the server is reporting, then aborts when the clock can be checked
                // and is wrong; the general catch turns the message into Error.
                UnitOfWork.WaitIfReportingOnServer();
                if (UnitOfWork.CouldTimeBeChecked && !UnitOfWork.IsSystemTimeCorrect)
                    throw new Exception(Zenmezo.DbSyncManager.Localization.SynchronizationResources.TheSystemClockIsSetTooFar);

                // Set when the sync folder had no database and the local one was copied there,
                // which skips Synchronize below.
                var noChangesSinceLastSync = false;
                Log(Zenmezo.DbSyncManager.Localization.SynchronizationResources.RemoteDatabaseFile);
                _progressReporter.Report(new ProgressMessage
                {
                    Description = Zenmezo.DbSyncManager.Localization.SynchronizationResources.RemoteDatabaseFile
                });
                // The backup comes before any sync work, so a failure in the steps below can be
                // rolled back to this state. If this call throws before the file is written,
                // LastBackupFilePath stays null and nothing is restored.
                CreateLocalBackup();

                Log(MessagesResources.LocalDatabaseFile);
                _progressReporter.Report(new ProgressMessage
                {
                    Description = MessagesResources.LocalDatabaseFile
                });

                // The file lives in the sync directory, built from SyncSettings.DirectoryPath and
                // the database name.
                _localDatabasePath = Path.Combine(SyncSettings.DirectoryPath, Paths.DatabaseName);
                // Configures the connection with the UI password; HasRemoteDatabase further down
                // depends on this configuration.
                UnitOfWork.ConfigureRemoteDatabaseConnection(SyncSettings.DirectoryPath, _localDatabasePath, UnitOfWork.UiDatabasePassword);
                // First sync into an empty folder: the local database is copied over and the
                // progress window is told the run has finished.
                if (!File.Exists(_localDatabasePath))
                {
                    _progressReporter.Report(new ProgressMessage
                    {
                        Description = Zenmezo.DbSyncManager.Localization.SynchronizationResources.UnexpectedErrorOccured
                    });
                    // Copies without overwrite, which relies on the existence check just above.
                    File.Copy(Paths.DatabasePath, _localDatabasePath);
                    noChangesSinceLastSync = true;

                    _progressReporter.Report(new ProgressMessage { Progress = 10 });
                    _progressReporter.Report(new ProgressMessage
                        {Description = Zenmezo.DbSyncManager.Localization.SynchronizationResources.SynchronizationCompleted});
                    _progressReporter.Report(new ProgressMessage { IsFinished = true });
                }

                if (noChangesSinceLastSync == false)
                {
                    using (var context = new UnitOfWork())
                    {
                        var isConfirmed = true;
                        // With no remote database found, the user is asked on the UI thread;
                        // Invoke blocks, so isConfirmed is written back before it is read.
                        if (!context.HasRemoteDatabase())
                        {
                            Application.Current.Dispatcher.Invoke(() => isConfirmed = CanLocalDatabaseOpenWithoutUpdate());
                        }

                        if (isConfirmed)
                        {
                            // The second backup captures the synced state, so LastBackupFilePath
                            // then points to it and a later failure restores that copy.
                            context.Synchronize(_progressReporter);
                            CreateLocalBackup();
                        }
                        else
                        {
                            // Declining fails the run without an exception, so the finally block
                            // still restores the backup and shows the failure message.
                            Error = Zenmezo.DbSyncManager.Localization.SynchronizationResources.SynchronizationCanceled;
                            IsFailed = true;
                        }
                    }
                }

            }
            catch (SQLiteException sqLiteException)
            {
                // The SQLite message is followed by a blank line and a hint to update the sync
                // path.
                var sb = new StringBuilder();
                sb.Append(sqLiteException.Message);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(MessagesResources.TryToUpdateSnycPath);

                Error = sb.ToString();
                IsFailed = true;
            }
            catch (DirectoryNotFoundException)
            {
                var errorMessage = MessagesResources.DirectoryNotFound;

                Error = errorMessage;
                IsFailed = true;
            }
            catch (Exception exception)
            {
                Error = exception.Message;
                IsFailed = true;
            }
            finally
            {
                // Clearing IsProcessing first switches Title and Headline to the final state. On
                // failure the backup is restored, closing is allowed and the message is shown. On
                // success the window closes only if AutoCloseProgressWindow is set.
                IsProcessing = false;
                Log(MessagesResources.FinishTheSynchronization);
                if (IsFailed)
                {
                    RestoreLastBackupFile();
                    _progressReporter.Report(new ProgressMessage { CanClose = true });
                    Application.Current.Dispatcher.Invoke(() => ShowFailureMessage());
                }
                else
                {
                    if (SyncSettings.AutoCloseProgressWindow)
                    {
                        _progressReporter.Report(new ProgressMessage { CanClose = true });
                    }
                    _mainWindowViewModel.ShowGoToSyncSettingsPageButton = true;
                }
            }
        }

        /// <summary>
        /// File.Exists returns false for a null path, so nothing is restored when this run made no
        /// backup. Otherwise the backup overwrites the working database, and a failed copy is
        /// reported in an error dialog.
        /// </summary>
        private void RestoreLastBackupFile()
        {
            if (File.Exists(LastBackupFilePath))
            {
                try
                {
                    File.Copy(LastBackupFilePath, Paths.DatabasePath, true);
                }
                catch (Exception exception)
                {
                    DXMessageBox.Show(string.Format(MessagesResources.YourDatabaseIsLockedLongformat, Environment.NewLine, exception.Message),
                        MessagesResources.ErrorRestoringBackup, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Returns whether a new UnitOfWork reports a remote database under the current connection
        /// configuration, logging when it does not.
        /// </summary>
        private static bool OpenDatabase()
        {
            var isDatabaseOpen = true;
            using (var uow = new UnitOfWork())
            {
                if (uow.HasRemoteDatabase())
                {
                    isDatabaseOpen = true;
                }
                else
                {
                    Logger.Info("No sync database! Change to local database.");
                    isDatabaseOpen = false;
                }
            }
            return isDatabaseOpen;
        }

        /// <summary>
        /// Sets OpenLocalDbFromSyncFile while probing the sync file. If the file exists but cannot
        /// be opened, the user enters its password. A wrong password shows a message and repeats
        /// the whole method until it opens or the dialog is cancelled. After a successful open the
        /// flag is cleared and the file is re-keyed to the UI password.
        /// </summary>
        private bool CanLocalDatabaseOpenWithoutUpdate()
        {
            UnitOfWork.OpenLocalDbFromSyncFile.SetValue(true);
            Logger.Info("New LOCAL db! This db does not exist in LOCAL path, but inside sync file. So we stoped to open REMOTE db and try to open LOCAL db");

            // A missing sync file, or one that opens with the current configuration, falls through
            // to return true.
            if(File.Exists(_localDatabasePath))
            {
                if (!OpenDatabase())
                {
                    Logger.Info("IsSystemPasswordCorrect Could not open remote.");

                    var passwordDialog = new LoginWindow();
                    passwordDialog.Title = MessagesResources.EnterDatabasePassword;
                    passwordDialog.logoImage.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Logo.png", UriKind.RelativeOrAbsolute));
                    var dialogResult = passwordDialog.ShowDialog();
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        UnitOfWork.ConfigureRemoteDatabaseConnection(SyncSettings.DirectoryPath, _localDatabasePath, passwordDialog.Password);
                        if (!OpenDatabase())
                        {
                            DXMessageBox.Show(Zenmezo.DbSyncManager.Localization.SynchronizationResources.DatabaseIsUpdating,
                                MessagesResources.Attention, MessageBoxButton.OK, MessageBoxImage.Information);
                            // Recursion repeats the whole prompt, so each wrong password costs one
                            // extra stack frame.
                            return CanLocalDatabaseOpenWithoutUpdate();
                        }

                        UnitOfWork.OpenLocalDbFromSyncFile.SetValue(false);
                        // The entered password opened the file; the user is now asked for manager
                        // access to switch it to the UI password.
                        return UpdatLocalDatabasePassword(UnitOfWork.UiDatabasePassword);
                    }
                    return false;
                }
            }
            
            Logger.Info("IsSystemPasswordCorrect Local database does exist.");
            UnitOfWork.OpenLocalDbFromSyncFile.SetValue(false);
            return true;
        }

        /// <summary>
        /// Opens the sync file with its own connection string and reconfigures the remote
        /// connection with newPassword. It then calls ChangePassword with RemoteDatabasePassword,
        /// read after that call so it reflects the new configuration.
        /// </summary>
        private void SetNewPasswordForLocalDatabase(string newPassword)
        {
            var localDatabase = new SQLiteConnection(Paths.ConnectionStringForSyncFile);
            localDatabase.Open();

            UnitOfWork.ConfigureRemoteDatabaseConnection(SyncSettings.DirectoryPath, _localDatabasePath, newPassword);
            localDatabase.ChangePassword(UnitOfWork.RemoteDatabasePassword);

            localDatabase.Close();
        }

        /// <summary>
        /// The entered password must equal the UI password. A mismatch shows a message and asks
        /// again recursively, and cancelling returns false.
        /// </summary>
        private bool UserUpdateLocalDatabasePassword(string newPassword)
        {
            var passwordDialog = new LoginWindow();
            passwordDialog.Title = MessagesResources.ValidateManagerAccess;
            var result = passwordDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                if (passwordDialog.Password == UnitOfWork.UiDatabasePassword)
                {
                    SetNewPasswordForLocalDatabase(newPassword);
                    return true;
                }
                else
                {
                    DXMessageBox.Show(MessagesResources.WrongPasswordIsEntered, MessagesResources.Attention, 
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return UserUpdateLocalDatabasePassword(newPassword);
                }
            }
            return false;
        }

        /// <summary>
        /// Cancel is the default button; only OK leads to the manager check.
        /// </summary>
        private bool UpdatLocalDatabasePassword(string newPassword)
        {
            var pwChangeResult = DXMessageBox.Show(MessagesResources.ManagerAccessRequiredToChangePassword,
                MessagesResources.ChangesInProgress, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
            if (pwChangeResult == MessageBoxResult.OK)
            {
                return UserUpdateLocalDatabasePassword(newPassword);
            }
            return false;
        }

        /// <summary>
        /// Orders every file in the backup directory by creation time and deletes the oldest
        /// surplus. For example, 7 files and keepThisAmount 5 give difference 2, so the two oldest
        /// go; with no surplus nothing is deleted.
        /// </summary>
        private void DeleteOldestBackup(int keepThisAmount)
        {
            var dir = new DirectoryInfo(Paths.SyncBackupDirectory);
            var files = dir.GetFiles();
            var fileList = new List<FileInfo>();
            fileList = files.OrderBy(f => f.CreationTimeUtc).ToList();
            var difference = files.Length - keepThisAmount;
            if (difference > 0)
            {
                for (var i = 0; i < difference; i += 1)
                {
                    fileList[i].Delete();
                }
            }
        }

        /// <summary>
        /// Name is the formatted timestamp, then the database name, then ".backup.sqlite", with no
        /// separators between them.
        /// </summary>
        private string GenerateBackupName()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(DateTime.Now.ToString("YYYY.MM.dd_HH.mm.ss"));
            stringBuilder.Append(Paths.DatabaseName);
            stringBuilder.Append(".backup");
            stringBuilder.Append(".sqlite");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Owned by the main window, so it must run on the UI thread and is called through
        /// Dispatcher.Invoke; the message is formatted with SelectedCourseId.
        /// </summary>
        private void ShowFailureMessage()
        {
            DXMessageBox.Show(Application.Current.MainWindow, string.Format(MessagesResources.SyncSuccesful, SelectedCourseId),
                MessagesResources.BackupRestored, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
