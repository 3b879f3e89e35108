/*
 * Lets the user turn the installation into a portable copy on a removable drive or turn an
 * existing portable copy back off. On load, the create button is enabled only when a removable
 * drive is present and the database is not portable, the remove button only when it is. Creating
 * asks for a folder on a removable drive, optionally confirms updating an existing copy, and then
 * runs PortableManager.MakeZenmezoPortable on a BackgroundWorker; removing confirms and runs
 * PortableManager.UnmakeZenmezoPortable the same way. Both completion handlers report the outcome
 * and exit the application on success. StartWaiting and EndWaiting block input and show an
 * animation, and closing the window is cancelled while that animation is visible.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using DevExpress.Xpf.Core;
using Zenmezo.Properties;
using Zenmezo.Utils;
using log4net;
using MessageBox = System.Windows.MessageBox;
using MessageBoxOptions = System.Windows.MessageBoxOptions;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Path = System.IO.Path;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Interaction logic for PortableManagerWindow.xaml
    /// </summary>
    public partial class PortableManagerWindow : DXWindow
    {
        /// <summary>
        /// Logger named after this class, shared by all instances.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PortableManagerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Neither button is enabled here when no removable drive is available.
        /// </summary>
        private void OnWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (PortableManager.IsRemoveableDriveAvailable())
            {
                if (PortableManager.IsPortableDatabase)
                {
                    RemovePortableVersionButton.IsEnabled = true;
                }
                else
                {
                    CreatePortableVersionButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Closes the dialog as cancelled.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Repeats the folder dialog until the chosen folder lies on a removable drive or the user
        /// cancels; returns the folder, or null after a cancel.
        /// </summary>
        private string FolderDialog(string description, bool ShowNewFolderButton = false)
        {
            bool OK = false;
            string result = null;
            do
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = description;
                    dialog.ShowNewFolderButton = ShowNewFolderButton;
                    dialog.RootFolder = Environment.SpecialFolder.MyComputer;

                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string newPath = dialog.SelectedPath;
                        // Only the drive root is checked, for example "E:\Tools" is tested as
                        // "E:\".
                        if (PortableManager.IsRemoveableDrive(Path.GetPathRoot(newPath)))
                        {
                                OK = true;
                                result = newPath;
                        }
                        else
                        {
                            DXMessageBox.Show(this,
                                "Das Verzeichnis befindet sich nicht auf einem USB-Stick.\n\nBitte wählen Sie ein anderes Verzeichnis.",
                                "Zenmezo",
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk,
                                MessageBoxResult.OK,
                                MessageBoxOptions.None,
                                FloatingMode.Adorner);
                            // Jumps to the loop condition; OK is still false, so the folder dialog
                            // opens again.
                            continue;

                        }
                    }
                    else
                    {
                        DXMessageBox.Show(this,
                            "Der Vorgang wurde abgebrochen.",
                            "Zenmezo Portable",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning,
                            MessageBoxResult.OK,
                            MessageBoxOptions.None,
                            FloatingMode.Adorner);
                        // Cancelling ends the waiting state here, so callers that get null do not
                        // need to call EndWaiting themselves.
                        EndWaiting();
                        OK = true;
                    }
                }
            }
            while (!OK);
            return result;
        }
        private void CreatePortableVersionButton_OnClick(object sender, RoutedEventArgs e)
        {
            string rootPath;
            try
            {
                Logger.Info("Creating Zenmezo portable");
                // Waiting state starts before any check; every exit path below must call
                // EndWaiting, directly or through FolderDialog or MakeFinishing.
                StartWaiting(Properties.Resources.PortableManagerWindow_CreatePortableVersionButton_OnClick_preparing_USB_Stick____);

                // With no removable drive at all, the user is warned and nothing is created.
                if (PortableManager.GetRemovableDrives().Length == 0)
                {
                    DXMessageBox.Show(this,
                        "Bitte legen Sie einen USB-Stick ein \n\n" +
                        "und versuchen es erneut.",
                        "USB-Stick nicht gefunden",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning,
                        MessageBoxResult.OK,
                        MessageBoxOptions.None,
                        FloatingMode.Adorner);
                    EndWaiting();
                    return;
                }
                // The loop repeats only when the user declines to update an existing copy; in that
                // case retry becomes false and the folder is asked for again.
                bool retry = true;
                bool overwrite = false;
                do
                {
                    // Reset each round so a No from a previous round does not stick.
                    retry = true;
                    rootPath = FolderDialog(
                        "Bitte wählen Sie auf dem USB-Stick das Installationsverzeichnis aus.",
                        true);
                    // A null path means the folder dialog was cancelled; retry stays true, the
                    // loop ends and the null check after it skips the work.
                    if (rootPath != null)
                    {
                        // Appends a fixed subfolder unless the user already picked one with that
                        // name. For example, "E:\Tools" becomes "E:\Tools\ZenmezoPortable", while
                        // "E:\ZenmezoPortable" is kept as is.
                        if (Path.GetFileName(rootPath) != "ZenmezoPortable")
                        {
                            rootPath = Path.Combine(rootPath,
                                "ZenmezoPortable");
                        }
                        PortableManager.SetRemoveableRootPath(rootPath);
                        // The update question is asked only when a database already exists at that
                        // path and is not locked; in every other case the copy is created without
                        // asking.
                        if (PortableManager.ExistsDatabase(rootPath) && !PortableManager.IsRemoveableDatabaseLocked())
                        {
                            if (MessageBox.Show(this, String.Format("Zenmezo Portable wurde bereits auf diesem USB-Stick in '{0}' im Zustand 'In Benutzung' vorgefunden.\n\nMöchten Sie diese Zenmezo Portable Version aktualisieren?\n\nAchtung für diesen Fall gilt:\n- Es werden keine Daten am USB-Stick überschrieben.\n- Die Lizenz bleibt auf dem USB-Stick bestehen.", rootPath), "Zenmezo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                retry = true;
                                // Overwrite selects the update call in the worker below.
                                overwrite = true;
                            }
                            else
                            {
                                retry = false;
                            }
                        }
                    }
                } while (!retry);
                if (rootPath != null)
                {
                    // Creates the target folder, and any missing parents, if it does not exist
                    // yet.
                    Directory.CreateDirectory(rootPath);
                    Logger.Info("Got path to create usb stick " + rootPath);
                    PortableManager.SetRemoveableRootPath(rootPath);
                    // The copy runs off the UI thread; the window stays in its waiting state until
                    // MakeFinishing calls EndWaiting.
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += (_, __) =>
                        {
                            // The argument is the array built below, holding the root path at
                            // index 0 and the overwrite flag at index 1.
                            var args = __.Argument as object[];
                            string localRootPath = (string) args[0];

                            // Overwrite true passes false as the second argument, a fresh creation
                            // passes true; the remaining arguments are the same in both cases.
                            if ((bool) args[1])
                            {
                                PortableManager.MakeZenmezoPortable(localRootPath, false, true, false);
                            }
                            else
                            {
                                PortableManager.MakeZenmezoPortable(localRootPath, true, true, false);
                            }
                        };
                    // The completion handler captures rootPath for its success message and
                    // Explorer call.
                    bw.RunWorkerCompleted += (o, args) => MakeFinishing(o, args, rootPath);
                    object[] args1 = new object[] { rootPath, overwrite };
                    bw.RunWorkerAsync(args1);
                }
            }
            catch (Exception exc)
            {
                // Handles only failures before the worker starts; errors thrown inside DoWork
                // arrive in MakeFinishing as e.Error.
                DXMessageBox.Show(this,
                    "Es ist ein Fehler beim Erzeugen von Zenmezo Portable aufgetreten.",
                    "Fehler aufgetreten",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK,
                    MessageBoxOptions.None,
                    FloatingMode.Adorner);

                Logger.Error("Failed to create usb-stick", exc);
                EndWaiting();
            }
        }

        /// <summary>
        /// Runs when the worker finishes; since the worker was started from the UI thread, it can
        /// show dialogs directly.
        /// </summary>
        private void MakeFinishing(object sender, RunWorkerCompletedEventArgs e, string path)
        {
            // Waiting ends first so the window can be closed again whatever the outcome.
            EndWaiting();
            if (e.Error != null)
            {
                DXMessageBox.Show(this,
                    "Es ist ein Fehler beim Erzeugen von Zenmezo Portable aufgetreten.",
                    "Fehler aufgetreten",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK,
                    MessageBoxOptions.None,
                    FloatingMode.Adorner);
                Logger.Error("Failed to create usb-stick", e.Error);
            }
            else
            {
                Logger.Info("Usb stick creation was successful");
                DXMessageBox.Show(this,
                    String.Format("Zenmezo Portable wurde erfolgreich auf '{0}' erzeugt.\n\nZenmezo wird nun beendet.",
                        path),
                    "Zenmezo",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK,
                    MessageBoxOptions.None,
                    FloatingMode.Adorner);
                // On success the target folder is opened in Explorer and the application exits.
                PortableManager.Explorer(path);
                App.DoExitApplication();
            }
        }

        /// <summary>
        /// Mirrors the create flow but with a single Yes/No confirmation and a root path read from
        /// PortableManager instead of a folder dialog.
        /// </summary>
        private void RemovePortableVersionButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Logger.Info("Removing Zenmezo portable");

                StartWaiting(Properties.Resources.PortableManagerWindow_RemovePortableVersionButton_OnClick_deaktivating_USB_Stick____);
                string rootPath = null;
                // The dialog defaults to No, and answering No restores the window without changes.
                if (DXMessageBox.Show(this,
                    "Zenmezo Portable wird deaktiviert.\n\nMöchten Sie fortfahren?",
                    "Zenmezo",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.No,
                    MessageBoxOptions.None,
                    FloatingMode.Adorner) == MessageBoxResult.No)
                {
                    EndWaiting();
                    return;
                }
                // Nothing is started when no root path is returned.
                rootPath = PortableManager.GetRemoveableRootPath(false);
                if (rootPath != null)
                {
                    PortableManager.SetRemoveableRootPath(rootPath);
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += (_, __) =>
                        {
                            string localRootPath = (string) __.Argument;
                            // The worker is started without an argument, so the captured rootPath
                            // is what gets passed to UnmakeZenmezoPortable.
                            PortableManager.UnmakeZenmezoPortable(rootPath, true);
                        };
                    // The completion handler gets the same root path for its report.
                    bw.RunWorkerCompleted += (o, args) => UnmakeFinishing(o, args, rootPath);
                    // Started without an argument, so only the captured rootPath reaches the
                    // worker.
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception exc)
            {
                // Covers only failures before the worker starts; worker errors reach
                // UnmakeFinishing as e.Error.
                DXMessageBox.Show(this,
                    "Bei der Datenübernahme von Zenmezo Portable ist ein Fehler aufgetreten.",
                    "Fehler",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK,
                    MessageBoxOptions.None,
                    FloatingMode.Adorner);
                Logger.Error("Failed to apply zenmezo portable data", exc);
                EndWaiting();
            }
        }

        /// <summary>
        /// Ends waiting, then reports an error or, on success, exits the application.
        /// </summary>
        private void UnmakeFinishing(object sender, RunWorkerCompletedEventArgs e, string path)
        {
            EndWaiting();
            if (e.Error != null)
            {
                DXMessageBox.Show(this,
                    String.Format("Bei der Datenübernahme von Zenmezo Portable ist ein Fehler aufgetreten."),
                    "Fehler",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK,
                    MessageBoxOptions.None,
                    FloatingMode.Adorner);
                Logger.Error("Failed to apply zenmezo portable data", e.Error);
            }
            else
            {
                Logger.Info("Applying usb stick data was successful");
                DXMessageBox.Show(this,
                    "Zenmezo Portable wurde erfolgreich deaktiviert und die Daten übernommen.\n\nZenmezo wird nun beendet.",
                    "Zenmezo", MessageBoxButton.OK, MessageBoxImage.Information,
                    MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                App.DoExitApplication();
            }
        }

        /// <summary>
        /// Disables hit testing on the main area so clicks cannot start a second operation while
        /// one runs.
        /// </summary>
        private void StartWaiting(string message)
        {
            MainWindowArea.IsHitTestVisible = false;
            WaitingMessageTextBlock.Text = message;
            LoadingAnimation.Visibility = Visibility.Visible;
        }

        private void EndWaiting()
        {
            MainWindowArea.IsHitTestVisible = true;
            WaitingMessageTextBlock.Text = string.Empty;
            // Hidden rather than Visible makes IsWorking false again, which allows the window to
            // close.
            LoadingAnimation.Visibility = Visibility.Hidden;
        }

        private bool IsWorking
        {
            get { return LoadingAnimation.Visibility == Visibility.Visible; }
        }

        /// <summary>
        /// Closing is refused while the animation is visible, which keeps the window open until a
        /// running worker has reported back.
        /// </summary>
        private void PortableManagerWindow_OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = IsWorking;
        }
    }
}
