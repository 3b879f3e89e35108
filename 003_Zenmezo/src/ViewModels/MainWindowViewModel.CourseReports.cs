/*
 * Runs the main window's course reports and print actions, and wires up the ribbon commands, info
 * messages, sync on close or start, and a global refresh. Each course action first resolves the
 * selected workspace tab through GetSelectedTab and does nothing unless it is a CourseViewModel
 * with the pupil state that action checks. When nothing is selected, the current pupil is printed
 * directly through the pupil view model. A non-empty SelectedPupils list instead opens a modal
 * PrintWindow whose Print delegate points at a printer object holding the course, the window and a
 * fresh ReportEngine. RefreshEverything calls the refresh helpers at the end in a fixed sequence.
 */
#nullable enable
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Dialogs;
using Zenmezo.Messages;
using Zenmezo.Models;
using Zenmezo.Reports;
using Zenmezo.Reports.ExcelReports;
using Zenmezo.Theme;
using Zenmezo.ViewModels.WeekScheduler;
using Zenmezo.Views;
using DevExpress.Mvvm;
using System;
using System.Linq;

namespace Zenmezo.ViewModels
{
    public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
    {
        #region Commands

        /// <summary>
        /// Exports every entry of the course's Pupils collection that is a PupilViewModel, not only
        /// the selected pupils. The null checks on CurrentPupilViewModel and SelectedPupils only
        /// decide whether the export runs at all. Exceptions from building the report are caught
        /// and shown to the user as an error box with their message.
        /// </summary>
        private void ExportListOfPupils(IWorkspaceView view)
        {

            if (GetSelectedTab() is CourseViewModel courseViewModel)
            {
                if (courseViewModel.CurrentPupilViewModel is not null && courseViewModel.SelectedPupils is not null)
                {
                    try
                    {
                        new ListOfPupilsExcelReport(courseViewModel.Pupils.OfType<PupilViewModel>().ToList()).CreateExcelReport();
                    }
                    catch (Exception ex)
                    {
                        _ = DXMessageBox.Show("Fehler beim Erstellen des Berichtes: " + ex.Message, "Zenmezo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }
            }

        }

        private void ExportListOfGuardians(IWorkspaceView view)
        {
            if (GetSelectedTab() is CourseViewModel courseViewModel)
            {

                if (courseViewModel.CurrentPupilViewModel is not null && courseViewModel.SelectedPupils is not null)
                {
                    try
                    {
                        // Same pupils as ExportListOfPupils, exported as the list of their guardians.
                        new ListOfGuardiansExcelReport(courseViewModel.Pupils.OfType<PupilViewModel>().ToList()).CreateExcelReport();
                    }
                    catch (Exception ex)
                    {
                        _ = DXMessageBox.Show("Fehler beim Erstellen des Berichtes: " + ex.Message, "Zenmezo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// With an empty selection, the current pupil's profile is printed directly. With one or
        /// more selected pupils, a modal print window lists them and hands the printing to
        /// PrintContext. A failed null check returns early, so nothing is printed and no message is
        /// shown.
        /// </summary>
        private void PrintPupilProfiles(IWorkspaceView view)
        {
            if (GetSelectedTab() is CourseViewModel courseViewModel)
            {
                if (courseViewModel.CurrentPupilViewModel is null)
                    return;

                if (courseViewModel.SelectedPupils is null)
                    return;

                if (courseViewModel.SelectedPupils.Count == 0)
                {
                    courseViewModel.CurrentPupilViewModel.PrintPupilProfile();
                    return;
                }

                // printContext carries the window, the current pupil and the engine that its
                // PrintPupilProfile callback works with, so all three are set before the dialog
                // opens.
                var printContext = new PrintContext();

                var dlg = new PrintWindow()
                {
                    Owner = System.Windows.Application.Current.MainWindow
                };

                printContext.Window = dlg;
                printContext.Pupil = courseViewModel.CurrentPupilViewModel;
                printContext.Engine = new ReportEngine();

                                printContext.Window.ItemsToPrint = courseViewModel.SelectedPupils.Cast<object>().ToList();
                printContext.Window.Print = printContext.PrintPupilProfile;
                // ShowDialog blocks this method until the window closes, and setting Owner to the
                // main window keeps the dialog in front of it.
                _ = printContext.Window.ShowDialog();

            }

        }

        /// <summary>
        /// When no pupil is current, the first pupil of the sorted view is made current before
        /// printing, and that assignment stays on the course afterwards. With an empty course,
        /// MoveCurrentToFirst finds nothing, CurrentItem is null, and the null-conditional call
        /// prints nothing.
        /// </summary>
        private void PrintMarkGeneralOverview(IWorkspaceView view)
        {

            if (GetSelectedTab() is CourseViewModel courseViewModel)
            {
                if (courseViewModel.CurrentPupilViewModel is null)
                {
                    var pupils = courseViewModel.SortedPupils;
                    _ = pupils.MoveCurrentToFirst();
                    courseViewModel.CurrentPupilViewModel = pupils.CurrentItem as PupilViewModel;
                }
                courseViewModel.CurrentPupilViewModel?.PrintMarksGeneral();
            }
        }

        /// <summary>
        /// Builds the report from the course view model and the subject selected in the current
        /// pupil's marks view. It differs from PrintMarkSubjectCertReport only in the ReportTypes
        /// value passed. Without a selected subject, nothing is printed.
        /// </summary>
        private void PrintMarkSubjectOverview(IWorkspaceView view)
        {
            if (GetSelectedTab() is CourseViewModel courseViewModel)
            {
                if (courseViewModel.CurrentPupilViewModel is not null && courseViewModel.SelectedPupils is not null)
                {
                    if (courseViewModel.CurrentPupilViewModel.PupilMarksViewModel is not null)
                    {
                        if (courseViewModel.CurrentPupilViewModel.PupilMarksViewModel.SelectedSubject != null)
                        {
                            var reportEngine = new ReportEngine();
                            var report = new MarksSubjectReport(courseViewModel, courseViewModel.CurrentPupilViewModel.PupilMarksViewModel.SelectedSubject, false, ReportTypes.MarksSubjectReport);
                            reportEngine.Print(report, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The nested checks are the same conditions as in PrintMarkSubjectOverview, and any
        /// failing one exits silently.
        /// </summary>
        private void PrintMarkSubjectCertReport(IWorkspaceView view)
        {
            if (GetSelectedTab() is CourseViewModel courseViewModel)
            {
                if (courseViewModel.CurrentPupilViewModel is not null)
                {
                    if (courseViewModel.SelectedPupils is not null)
                    {
                        if (courseViewModel.CurrentPupilViewModel.PupilMarksViewModel is not null)
                        {
                            if (courseViewModel.CurrentPupilViewModel.PupilMarksViewModel.SelectedSubject != null)
                            {
                                var reportEngine = new ReportEngine();
                                var report = new MarksSubjectReport(courseViewModel, courseViewModel.CurrentPupilViewModel.PupilMarksViewModel.SelectedSubject, false, ReportTypes.MarksSubjectCertReport);
                                reportEngine.Print(report, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MarksPrinter is created before the tab check. The as cast leaves Course null when the
        /// selected tab is not a course, and the method then exits without printing. Otherwise it
        /// follows PrintPupilProfiles: an empty selection prints the current pupil's marks
        /// directly, and selected pupils go to a modal print window that calls back into
        /// PrintMarks.
        /// </summary>
        private void PrintMarkPupilOverview(IWorkspaceView view)
        {
            var marksPrinter = new MarksPrinter();
            marksPrinter.Course = GetSelectedTab() as CourseViewModel;

            if (marksPrinter.Course is not null && marksPrinter.Course.CurrentPupilViewModel is not null)
            {
                if (marksPrinter.Course.SelectedPupils is null)
                    return;

                if (marksPrinter.Course.SelectedPupils.Count == 0)
                {
                    marksPrinter.Course.CurrentPupilViewModel.PrintMarksPupil();
                    return;
                }

                var dlg = new PrintWindow()
                {
                    Owner = System.Windows.Application.Current.MainWindow
                };

                marksPrinter.Window = dlg;
                marksPrinter.Engine = new ReportEngine();

                marksPrinter.Window.ItemsToPrint = marksPrinter.Course.SelectedPupils.Cast<object>().ToList();
                marksPrinter.Window.Print = marksPrinter.PrintMarks;
                _ = marksPrinter.Window.ShowDialog();

            }
        }

        /// <summary>
        /// Follows the same flow as PrintMarkPupilOverview, but for certification report cards. A
        /// null CurrentPupilViewModel or SelectedPupils ends the method with nothing printed.
        /// </summary>
        private void PrintCertificationReportCards(IWorkspaceView view)
        {
            var certificationCardPrinter = new CertificationCardPrinter();
            certificationCardPrinter.Course = GetSelectedTab() as CourseViewModel;

            if (certificationCardPrinter.Course is not null)
            {
                if (certificationCardPrinter.Course.CurrentPupilViewModel is not null && certificationCardPrinter.Course.SelectedPupils is not null)
                {
                    if (certificationCardPrinter.Course.SelectedPupils.Count == 0)
                    {
                        certificationCardPrinter.Course.CurrentPupilViewModel.PrintCertificationReportCard();
                        return;
                    }

                    var dlg = new PrintWindow()
                    {
                        Owner = System.Windows.Application.Current.MainWindow
                    };

                    certificationCardPrinter.Window = dlg;
                    certificationCardPrinter.Engine = new ReportEngine();

                    // ToList builds a new list, so later changes to SelectedPupils do not change
                    // what the dialog was given.
                    certificationCardPrinter.Window.ItemsToPrint = certificationCardPrinter.Course.SelectedPupils.Cast<object>().ToList();
                    certificationCardPrinter.Window.Print = certificationCardPrinter.PrintCertificationCard;
                    _ = certificationCardPrinter.Window.ShowDialog();

                }
            }
        }

        /// <summary>
        /// The current workspace view model is treated as the selected tab, and the course actions
        /// type-test it against CourseViewModel.
        /// </summary>
        private IWorkspaceViewModel? GetSelectedTab() => CurrentWorkspaceViewModel;

        /// <summary>
        /// The check is made against CurrentWorkspaceView, not the view parameter.
        /// </summary>
        private bool CanExecuteCourseCommand(IWorkspaceView view)
        {
            // The selected tab's print command decides whether course commands are enabled. With no
            // tab selected they are always disabled.
            return GetSelectedTab() is not null
                ? GetSelectedTab()!.PrintCommand?.CanExecute(CurrentWorkspaceView) == true
                : false;
        }

        /// <summary>
        /// The bool parameter is not read, and the result matches CanExecuteCourseCommand,
        /// following the selected tab's print command.
        /// </summary>
        private bool CanExecuteCourseToggle(bool parameter)
        {
            return GetSelectedTab() is not null
                ? GetSelectedTab()!.PrintCommand?.CanExecute(CurrentWorkspaceView) == true
                : false;
        }

        /// <summary>
        /// Forwards to the tab's own print command with CurrentWorkspaceView rather than the view
        /// passed in. A tab without a print command does nothing.
        /// </summary>
        private void ExecuteCourseCommand(IWorkspaceView view)
        {
            if (GetSelectedTab() is not null)
            {
                GetSelectedTab()!.PrintCommand?.Execute(CurrentWorkspaceView);
            }
        }


        private bool CanExecuteWeekCommand(IWorkspaceView view)
        {
            // Availability follows the individual print command only, and the week-individual
            // print command shares it.
            return WeekSchedulerViewModel is not null
                ? WeekSchedulerViewModel.PrintIndividualCommand.CanExecute(view)
                : false;
        }

        /// <summary>
        /// Does nothing when no week scheduler exists; otherwise the view is passed unchanged to
        /// the individual print command.
        /// </summary>
        private void ExecuteWeekCommand(IWorkspaceView view)
        {
            if (WeekSchedulerViewModel is not null)
                WeekSchedulerViewModel.PrintIndividualCommand.Execute(view);
        }

        /// <summary>
        /// Prints the individual week planning, while ExecuteWeekCommand prints the individual planner.
        /// </summary>
        private void ExecuteWeekSecondaryCommand(IWorkspaceView view)
        {
            if (WeekSchedulerViewModel is not null)
                WeekSchedulerViewModel.PrintWeekIndividualCommand.Execute(view);
        }

        #endregion

        #region Recevied Messages

        /// <summary>
        /// BeginInvoke queues the update on the UI thread, so the message can arrive from any
        /// thread and InfoMessage is set asynchronously. When Dispatcher is null, the message is
        /// dropped.
        /// </summary>
        private void ShowInfoMessage(Zenmezo.DataAccess.Messages.InfoMessage message)
        {
            System.Windows.Application.Current.Dispatcher?.BeginInvoke(new Action(() => InfoMessage = message.Message));
        }

        #endregion


        /// <summary>
        /// Created on first access and cached in closeApplicationCommand; executing it calls
        /// SendCloseWindowMessage.
        /// </summary>
        public System.Windows.Input.ICommand CloseApplicationCommand => closeApplicationCommand ??= new DelegateCommand(SendCloseWindowMessage);

        /// <summary>
        /// The command is built once on first access and then reused.
        /// </summary>
        public System.Windows.Input.ICommand OnClosingMainWindowCommand => closingMainWindowCommand ??= new DelegateCommand(HandleClosingMainWindow);

        /// <summary>
        /// Comparing SyncOnClose with true treats missing SyncSettings like a disabled flag, so
        /// sync runs only when settings exist and the flag is set.
        /// </summary>
        private void HandleClosingMainWindow()
        {
            if (SyncSettings?.SyncOnClose == true)
            {
                PerformSync();
            }
        }

        /// <summary>
        /// Runs when the main window has loaded; sync happens only when the user has enabled sync
        /// on start.
        /// </summary>
        private void ConfirmClosingMainWindow()
        {
            // Uses the same null handling as HandleClosingMainWindow, applied to SyncOnStart.
            if (SyncSettings?.SyncOnStart == true)
            {
                PerformSync();
            }
        }
        public System.Windows.Input.ICommand HelpCommand => new DelegateCommand(() => { });

        /// <summary>
        /// Unlike the cached commands, this getter builds a new DelegateCommand on every access,
        /// each calling the shared CommandActions instance.
        /// </summary>
        public System.Windows.Input.ICommand LaunchRustdeskCommand => new DelegateCommand(CommandActions.Instance.LaunchRemoteDesktop);


        /// <summary>
        /// The order matters. The course selector
        /// is rebuilt before the current course is reloaded.
        /// </summary>
        public void RefreshEverything(bool switchToCockpit)
        {
            // ShowCockpit runs only when asked, and it runs before any data refresh.
            if (switchToCockpit) ShowCockpit();
            RefreshGlobalTasks();
            RefreshGlobalNotes();
            SendRefreshMessage();
            RefreshWeekScheduler();
            // Raising the change for RibbonCourseItems makes bound controls re-read that property.
            RaisePropertyChanged(() => RibbonCourseItems);
            ReloadCurrentCourse();
        }

        private void RefreshGlobalTasks()
        {
            // The property is read once into a local, so the null test and the call use the same
            // instance. The notes and week scheduler helpers follow the same pattern.
            var globalTasksViewModel = GlobalTasksViewModel;
            if (globalTasksViewModel is null)
                return;
            globalTasksViewModel.RefreshCommand.Execute(null);
        }

        private void RefreshGlobalNotes()
        {
            var globalNotesViewModel = GlobalNotesViewModel;
            if (globalNotesViewModel is null)
                return;
            globalNotesViewModel.RefreshDataCommand.Execute(null);
        }

        private void SendRefreshMessage()
        {
            if (CockpitViewModel is null)
                return;

            // The cockpit date is reset to today before the message goes out, so recipients of
            // RefreshMessage get a cockpit already set to today's date.
            CockpitViewModel.SelectedDate = DateTime.Today;
            Messenger.Default.Send(new RefreshMessage(CockpitViewModel));
        }

        private void RefreshWeekScheduler()
        {
            var weekSchedulerViewModel = WeekSchedulerViewModel;
            if (weekSchedulerViewModel is null)
                return;
            weekSchedulerViewModel.RefreshData();
        }
    }
}
