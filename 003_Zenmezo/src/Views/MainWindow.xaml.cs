using System;
using System.Linq;
using System.Windows.Input;
using Zenmezo.DataAccess;
using Zenmezo.Common;
using Zenmezo.Localization.Models;
using Zenmezo.Messages;
using Singletons;
using log4net;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Charts;
using System.Reflection;
using System.Windows;

namespace Zenmezo.Views
{
    public partial class MainWindow : DXRibbonWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            Messenger.Default.Register<NoteFilterContext>(this, message => RootWindow.Focus());
            Messenger.Default.Register<TaskFilterContext>(this, message => RootWindow.Focus( ));
            Messenger.Default.Register<CloseWindowMessage>(this, message =>
            {
                // Other windows can share this messenger, so the window closes only for its own
                // view model.
                if (DataContext == message.ViewModel)
                    Close();
            });
            // Sync on close, offered on the options page, runs while the window closes.
            Closing += (sender, e) => (DataContext as ViewModels.MainWindowViewModel)?.OnClosingMainWindowCommand.Execute(null);

            if (Properties.Settings.Default.MainWindowMaximized)
                WindowState = WindowState.Maximized;
        }
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void HandleDatabaseException()
        {
            bool canAccessDataSource;
            // The unit of work is disposed before any dialog is shown.
            using (var unitOfWork = new UnitOfWork())
                canAccessDataSource = unitOfWork.TestLocalConnection();

            if (!canAccessDataSource)
            {
                MessageBoxResult result =
                    DXMessageBox.Show(Localization.Texts.DatabaseAccessError, "Database Problem",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);

                // This message is sent whenever access fails, whatever button the user pressed.
                Messenger.Default.Send(new UnhandledDatabaseExceptionDetectedMessage { CloseApplicationOnOk = result == MessageBoxResult.Yes });
            }
        }

        /// <summary>
        /// Shown when a report could not be made because the PDF generator is missing.
        /// </summary>
        public void ShowPdfGeneratorNotAvailableMessage()
        {
            DXMessageBox.Show(this, "The PDF generator is not available.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The splash screen is closed before activation so it does not stay in front of the
            // main window.
            DXSplashScreen.Progress(1, 2);
            DXSplashScreen.Close();
            Activate();
            // Synchronisation starts only after the window has loaded and been activated.
            Messenger.Default.Send(new StartSyncMessage());
        }

        private void DateNavigator_OnSelectedDatesChanged(object sender, EventArgs e)
        {
            // Picking a date moves the week scheduler to it and closes the calendar popup.
            var dates = ((DevExpress.Xpf.Editors.DateNavigator)sender).SelectedDates;
            if (dates.Count > 0 && DataContext is ViewModels.MainWindowViewModel viewModel)
                viewModel.WeekSchedulerViewModel.CurrentDay = dates[0];
            CalendarPopupContainer.ClosePopup();
        }

        private void LanguageItemCheck_OnLoaded(object sender, RoutedEventArgs e)
        {
            // need to register to LinkControlLoaded of the item link,
            // link control is created when the item is added to submenu
            var barCheckItem = sender as BarItem;
            if (barCheckItem == null)
                return;

            // The link control exists only once the item is added to the submenu, so handlers are
            // attached when it loads. First() throws if the item has no links.
            barCheckItem.Links.First().LinkControlLoaded+=LanguageItemLinkControlLoaded;
        }

        private void LanguageItemLinkControlLoaded(object sender, DevExpress.Xpf.Bars.BarItemLinkControlLoadedEventArgs e)
        {
            // register to the mouse down events of the link control
            var linkControl = (BarCheckItemLinkControl)e.LinkControl;
            linkControl.PreviewMouseDown += LanguageOnPreviewMouseDown;
            linkControl.PreviewMouseUp += LanguageOnPreviewMouseDown;
            // Unloaded removes the mouse handlers so the link control does not stay referenced.
            linkControl.Unloaded += LanguageItemLinkControlUnloaded;
        }

        private void LanguageItemLinkControlUnloaded(object sender, RoutedEventArgs e)
        {
            // unregister to avoid memory leaks
            var linkControl = (BarCheckItemLinkControl) sender;
            linkControl.PreviewMouseDown -= LanguageOnPreviewMouseDown;
            linkControl.PreviewMouseUp -= LanguageOnPreviewMouseDown;
        }

        private void LanguageOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // there is a bug in the DX menu:
            // when you press the option for a language more than one time, or drag left or right while pressing the mouse,
            // the item command is executed more than one time.
            //
            // the fix is simple:
            // register to the PreviewMouseDown and PreviewMouseUp events of the link control.
            // when the DataContext, which is the language of the item, is null, the command was already executed, so nothing is done;
            // otherwise the events are marked as handled (Handled = true) and the change is confirmed by the user

            var linkControl = (BarCheckItemLinkControl) sender;
            // A null DataContext means the language command has already run for this link control,
            // so the event is left to the menu untouched.
            var language = (Language) linkControl.DataContext;

            if (language == null)
                return;

            // Marking both the down and the up event handled keeps the menu from running the item
            // command itself. The command then runs at most once, through the confirmation below.
            e.Handled = true;

            var result = DXMessageBox.Show(Localization.Texts.ChangeLanguageWarning + Constants.AppName + "." + Environment.NewLine + Environment.NewLine + "To change the language now, press 'Yes' and restart the application.", Localization.Texts.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                // The command runs only when the user answers Yes. The text asks for a restart, so
                // the new language is not expected to apply at once.
                Localization.Services.LocalizationService.ChangeApplicationLanguage(language);
            }

        }
    }
}
