/*
 * Keeps track of whether a newer version of the application is available and lets the user check
 * for it and install it. When it is built, it subscribes to NewVersionAvailableMessage and starts
 * a first check. UpdateInfo is set only from those messages, and IsNewVersionAvailable is true
 * whenever UpdateInfo is non-null. The _isCheckingForUpdates flag means only one check runs at a
 * time.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.Common;
using Zenmezo.Messages;
using Zenmezo.Updater.Models;
using Zenmezo.Updater.Services;
using log4net;

namespace Zenmezo.ViewModels
{
    public class UpdateViewModel : ViewModelBase
    {
        private readonly UpdateManager _updateManager;
        private readonly UpdateLauncher _updateLauncher;

        private bool _isCheckingForUpdates;

        public UpdateViewModel(UpdateManager updateManager, UpdateLauncher updateLauncher)
        {
            _updateManager = updateManager;
            _updateLauncher = updateLauncher;
            // Subscribing before the first check means a message that arrives while that check
            // runs is still handled.
            Messenger.Default.Register<NewVersionAvailableMessage>(this, OnNewVersionAvailable);
            CheckForUpdates();
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool IsNewVersionAvailable => UpdateInfo != null;

        private ICommand _checkForUpdateCommand;
        private static readonly object SyncLock = new Object();
        public ICommand InstallUpdateCommand => _installUpdateCommand ?? (_installUpdateCommand = new DelegateCommand(() =>
        {
            var result = DXMessageBox.Show(string.Format(Constants.FormatUpdateWillBeInstalledMessage,
                Constants.AppName, UpdateInfo.Version.ToString(UpdateInfo.Version.Build < 0 ? 2 : 3), Environment.NewLine), Constants.InstallUpdatesTitle,
                MessageBoxButton.OKCancel, MessageBoxImage.Question);

            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // If the installer file is missing, the user is told and a new check starts, which can
            // set UpdateInfo again.
            if (System.IO.File.Exists(UpdateInfo.LocalFilePath))
            {
                _updateLauncher.StartUpdateProcess(UpdateInfo.LocalFilePath);
            }
            else
            {
                DXMessageBox.Show(string.Format(Constants.FormatUpdateDownloadDialogMessageFormat, Environment.NewLine, Constants.AppName));
                CheckForUpdates();
            }
        }));

        private ICommand _installUpdateCommand;

        public ICommand CheckForUpdateCommand => _checkForUpdateCommand ?? (_checkForUpdateCommand = new DelegateCommand(() =>
        {
            var result = DXMessageBox.Show(string.Format(Constants.FormatAppUpToDateMessage, Constants.AppName, Environment.NewLine),
                Constants.NoUpdatesAvailableTitle, MessageBoxButton.OK, MessageBoxImage.Information);

            // No second check is started while one is running. CheckForUpdates also makes this
            // test itself.
            if (!_isCheckingForUpdates)
            {
                CheckForUpdates();
            }
        }));

        public UpdateInfo UpdateInfo
        {
            get => GetProperty(() => UpdateInfo);
            set
            {
                // SetProperty returns true only when the value actually changed, so the derived
                // IsNewVersionAvailable is only raised on real changes.
                if (SetProperty(() => UpdateInfo, value))
                {
                    RaisePropertyChanged(nameof (IsNewVersionAvailable));
                }
            }
        }

        /// <summary>
        /// The flag is cleared in finally, so a check that throws does not block every later check.
        /// </summary>
        public async void CheckForUpdates()
        {
            if (!TryBeginUpdateCheck())
            {
                return;
            }

            try
            {
                Log.Info("Checking for updates");
                await _updateManager.CheckForUpdates();
            }
            finally
            {
                EndUpdateCheck();
            }
        }

        private void OnNewVersionAvailable(NewVersionAvailableMessage message)
        {
            UpdateInfo = message.UpdateInfo;
        }

        private bool TryBeginUpdateCheck()
        {
            // Returns false while a check is in progress; otherwise it marks a check as started.
            if (_isCheckingForUpdates)
            {
                return false;
            }

            _isCheckingForUpdates = true;
            return true;
        }

        private void EndUpdateCheck()
        {
            _isCheckingForUpdates = false;
        }
    }
}
