/*
 * A WPF dialog that imports data from an older SQL Server Compact file into the application's
 * SQLite store. The user picks a file and enters its password. The import button then checks the
 * file name, the stored password and one schema-history row. Only if all three pass does the
 * dialog close and start an asynchronous conversion behind a modal progress window, after which
 * the main view model reloads. The month combo box holds the names read from the month config
 * file, and the chosen entry's one-based position is passed to the converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows.Forms;
using Zenmezo.Converters;
using Zenmezo.Theme.ProgressWindow;
using Zenmezo.ViewModels;
using log4net;
using Application = System.Windows.Application;

namespace Zenmezo.Dialogs
{
    /// <summary>
    ///     Interaction logic for ImportLegacyCoursesWindow.xaml
    /// </summary>
    public partial class ImportLegacyCoursesWindow : DXWindow, INotifyPropertyChanged
    {
        readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private MainWindowViewModel _mainWindowViewModel;
        /// <summary>
        /// Month names in config-file order; both the combo box source and the lookup in
        /// GetSelectedMonthInConfigFile use this list, so a name's index here fixes the month
        /// number sent to the converter.
        /// </summary>
        private List<string> _selectableMonths;


        public ImportLegacyCoursesWindow(MainWindowViewModel mainWindowViewModel)
        {
            InitializeComponent();
            _mainWindowViewModel = mainWindowViewModel;
            _selectableMonths = Month.GetStringNamesOfMonths(Month.ReadConfigFromFile());
            monthComboBox.ItemsSource = _selectableMonths;
            // Preselects the entry at index 18 of the month list.
            monthComboBox.SelectedIndex = 18;
        }

        #region Notification Boilerplate

        /// <summary>
        /// The `new` keyword hides an inherited member with the same name, so notifications from
        /// the properties below go only through this event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // reference even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
                return;
            handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Public Properties

        private string _backupFilePath;

        public string BackupFilePath
        {
            get { return _backupFilePath; }
            set
            {
                // A null assignment is ignored, so a binding cannot clear the path with null;
                // PathIsValidLegacyFile clears it by writing the field directly.
                if (value == null) return;
                _backupFilePath = value;
                RaisePropertyChanged(nameof(BackupFilePath));
            }
        }

        private string _sqlCePassword;

        public string SqlCePassword
        {
            get { return _sqlCePassword; }
            set
            {
                _sqlCePassword = value;
                RaisePropertyChanged(nameof(SqlCePassword));
            }
        }

        private string _selectedMonth;

        public string SelectedMonth
        {
            get { return _selectedMonth ; }
            set { _selectedMonth = value ;
                RaisePropertyChanged(nameof(SelectedMonth));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Check whether or not a valid pathname.
        /// </summary>
        /// <param name="path">Path Name</param>
        /// <returns>Whether or not a valid pathname.</returns>
        private bool PathIsValidPathName(string path)
        {
            var valid = false;

            // A null path is reported as invalid; a non-null path only has to be free of the
            // characters Path.GetInvalidPathChars returns.
            if (path != null)
            {
                valid = path.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            }

            return valid;
        }

        /// <summary>
        ///     Check whether or not a valid sql ce filename.
        /// </summary>
        /// <param name="path">Path Name of Sql Compact File</param>
        /// <returns>Whether or not a valid file name that is a sql compact file.</returns>
        private bool PathIsValidLegacyFile(string path)
        {
            var valid = true;

            // A file passes only if it exists and its name ends with "legacy.sdf" in any letter
            // case, so "C:\data\MyLegacy.SDF" passes and "C:\data\other.sdf" does not.
            if (!PathIsValidPathName(path) || !File.Exists(path) || !BackupFilePath.EndsWith("legacy.sdf", StringComparison.OrdinalIgnoreCase))
            {
                // On failure the path is set to empty through the field, because the property
                // setter would keep the value and the bound text must clear.
                _backupFilePath = string.Empty;
                RaisePropertyChanged(nameof(BackupFilePath));
                valid = false;
            }

            return valid;
        }

        /// <summary>
        ///     Validate the entered password for the legacy database.
        /// </summary>
        /// <returns>Whether or not the legacy database password is valid.</returns>
        private bool ValidateSqlCeDatabasePassword()
        {
            var valid = true;

            // The connection is released in the finally block rather than a using block, so it is
            // disposed even if opening or reading throws.
            var connection = new SqlCeConnection(SqlCeString.GetSqlCeString());

            try
            {
                connection.Open();

                // 4. Pass the connection to a command object.
                var cmd = connection.CreateCommand();

                // 5. Use the connection
                cmd.CommandText = @"SELECT SQLServerSpecificRecoveryPassword FROM dbo.SQLServerSpecificRecoveryConfiguration";
                SqlCeDataReader reader = cmd.ExecuteReader();

                string lastValue = string.Empty;

                // If the table holds several rows, the last one read wins; if it holds none,
                // lastValue stays empty.
                while (reader.Read())
                {
                    lastValue = (string)reader["SQLServerSpecificRecoveryPassword"];
                }

                // The entered password is trimmed before comparing, so " abc " matches a stored
                // "abc". A null entry never matches, even when no row was read.
                valid = lastValue == SqlCePassword?.Trim();

                // 6. always close the reader AND connection
                reader.Close();
                connection.Close();
            }
            finally
            {
                connection?.Dispose();
            }

            return valid;
        }

        /// <summary>
        ///     Validate whether the version of the legacy schema matches the version expected by this version of the application.
        /// </summary>
        /// <returns>Whether or not the schema of the legacy application matches.</returns>
        private bool ValidateSchemaVersion()
        {
            var valid = true;

            // The password check must pass first, so this connection is only opened once the
            // password has been accepted.
            using (var connection = new SqlCeConnection(SqlCeString.GetSqlCeString()))
            {
                connection.Open();

                // 4. Pass the connection to a command object.
                var cmd = connection.CreateCommand();

                // 5. Use the connection
                cmd.CommandText =
                    @"SELECT [version] FROM __MigrationHistory where [MigrationId] = '201407111324008_cleaner_translation_code_organization'";
                SqlCeDataReader reader = cmd.ExecuteReader();

                decimal lastValue = 0;

                while (reader.Read())
                {
                    // If no history row has that MigrationId, lastValue stays 0 and the check
                    // fails; a row with a null version makes the cast throw, which the caller
                    // reports as an invalid file.
                    lastValue = (decimal)reader["version"];
                }

                // The version must equal this exact constant; any other value rejects the file.
                valid = lastValue == 6030929m;

                // 6. always close the reader AND connection
                reader.Close();
                connection.Close();
            }
            return valid;
        }

        #endregion

        #region Events

        private async void ImportButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The file check runs first so that no database connection is opened for a missing or
            // wrongly named file.
            if (!PathIsValidLegacyFile(BackupFilePath))
            {
                DXMessageBox.Show(Zenmezo.Strings.ReportDialog_FileDoesNotHaveValidSdfFormat_Text, Zenmezo.Strings.Common_Error_TitleText,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            SqlCeToSqliteConverter.BackupFilePath = BackupFilePath;
            try
            {
                if (!ValidateSqlCeDatabasePassword())
                {
                    DXMessageBox.Show(Zenmezo.Strings.LoginWindow_PasswordDoesNotMatchWarning_Text,
                        Zenmezo.Strings.Common_Warning_TitleText, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                if (!ValidateSchemaVersion())
                {
                    DXMessageBox.Show(
                        Zenmezo.Strings.LoginWindow_DatabaseVersionIsIncompatible_ConfirmCreationOfBackup_Text,
                        Zenmezo.Strings.Common_Warning_TitleText, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    return;
                }
            }
            catch (Exception exc)
            {
                _log.Error(exc.Message);
                DXMessageBox.Show(Zenmezo.Strings.ReportDialog_FileDoesNotHaveValidSdfFormat_Text, Zenmezo.Strings.Common_Error_TitleText,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The dialog closes before converting, so a later failure is shown in the progress window.
            Close();

            // The converter receives the one-based month position; an unmatched name gives 0.
            SqlCeToSqliteConverter sqlCeToSqliteConverter = SqlCeToSqliteConverter.CreateWithSelectedMonth(GetSelectedMonthInConfigFile(SelectedMonth));

            try
            {
                // create dialog for progress update
                var progressWindow = new ProgressWindow(false, 0, 100);
                progressWindow.Title = Zenmezo.Strings.ReportDialog_Backup_Text;
                progressWindow.Header = Zenmezo.Strings.ProgressWindow_InstallingNewDatabase_Text;
                progressWindow.Owner = Application.Current.MainWindow;
                var progress = new Progress<ProgressMessage>(progressWindow.UpdateProgressWindow);

                // run conversion
                Task<bool> task = sqlCeToSqliteConverter.ConvertExportAsync(progress);

                progressWindow.ShowDialog();

                // The task is awaited only after the progress window closes; the main view model
                // is refreshed only when the conversion reports success.
                if (await task)
                {
                    _mainWindowViewModel.RefreshEverything(true);
                }
            }
            catch (Exception exc)
            {
                // Conversion errors are only logged here, because this dialog is already closed.
                _log.Error(exc.Message);
            }


        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window that was opened with ShowDialog.
            DialogResult = false;
        }

        private void HelpButton_OnClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(PrivacyNoticeFile.HelpOnlineUrl);
        }

        private void OpenDirectoryBrowserButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new
                    System.Windows.Forms.OpenFileDialog();

                DialogResult results = dialog.ShowDialog();
                // If the user cancels the file dialog, the current path is left unchanged.
                if (results == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = dialog.FileName; ;
                    BackupFilePath = filename;
                }
            }
            catch (Exception exc)
            {
                _log.Error(exc.Message);
            }
        }

        #endregion

        private int GetSelectedMonthInConfigFile(string month)
        {
            // IndexOf returns -1 for a name not in the list, so the result is 0 in that case; the
            // first month gives 1.
            return this._selectableMonths.IndexOf(month) + 1;
        }
    }
}
