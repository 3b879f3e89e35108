/*
 * Provides the main window's print and export menu commands and sends each one to the current
 * workspace, but only when that workspace is a CourseViewModel. Each command is built on first
 * access and then cached. Its enable predicate looks at the course's Pupils list, its
 * SelectedPupils list, or whether ZenmezoService lists a subject for the course. The print methods
 * either hand the work to the course or pupil view model, or build a print context around a modal
 * PrintWindow that calls back into the context to produce the report. The teacher overview is the
 * exception: it reads CourseItemsViewModels and prints through a ReportEngine with no course
 * check. CurrentWorkspaceViewModel, CurrentCourseIdPupilSelection and the static
 * TaskControl.LoadTasksAsync flag are the state these methods share.
 */
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Zenmezo.Dialogs;
using Zenmezo.Reports;
using Zenmezo.Theme;
using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Marks;
using System.Linq;
using log4net;
using DevExpress.XtraPrinting;
using DevExpress.Charts.ChartDebugUtils;
using System.Collections.Generic;
using System.Windows;
using System.Collections;
using Zenmezo.Views;
using Zenmezo.DataAccess.Entities;
using System.Windows.Controls;
using Singletons;

namespace Zenmezo.ViewModels
{
    public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
    {
        #region Menu Commands


        /// <summary>
        /// Backing field for the lazily created command; it stays null until the property is first
        /// read.
        /// </summary>
        DelegateCommand<IWorkspaceView> printCertificationReportCardCommand;
        public DelegateCommand<IWorkspaceView> PrintCertificationReportCardCommand
        {
            get
            {
                if (printCertificationReportCardCommand == null)
                {
                    // Reuses the mark subject overview predicate, so report cards are enabled
                    // under the same rule: the course has a subject in ZenmezoService and at least
                    // one pupil.
                    printCertificationReportCardCommand = new DelegateCommand<IWorkspaceView>(PrintCertificationReportCards, CanPrintMarkSubjectOverview);
                }
                return printCertificationReportCardCommand;
            }
        }

        /// <summary>
        /// Typed as ICommand rather than DelegateCommand&lt;IWorkspaceView&gt;, because the command
        /// takes no view parameter.
        /// </summary>
        ICommand printTeacherOverviewCommand;
        public ICommand PrintTeacherOverviewCommand
        {
            get
            {
                if (printTeacherOverviewCommand == null)
                {
                    // No can-execute predicate is given, so this command is enabled whatever
                    // workspace is shown.
                    printTeacherOverviewCommand = new DelegateCommand(PrintTeacherOverview);
                }
                return printTeacherOverviewCommand;
            }
        }

        /// <summary>
        /// Prints across all course items rather than the current course, so it needs no
        /// CourseViewModel in the workspace.
        /// </summary>
        void PrintTeacherOverview()
        {
            // Start and end log messages come from StringPool entries and bracket the report run.
            logger.Info(StringPool.ReadInternedString(4500));
            ReportEngine engine = new ReportEngine();
            IEnumerable<CourseItemViewModel> courseItems = CourseItemsViewModels;
            // Keeps only the course items that CommandActions.Instance.IsCourseItemFlagMatch
            // accepts; an empty result still reaches the report.
            IEnumerable<CourseItemViewModel> items = courseItems.Where(CommandActions.Instance.IsCourseItemFlagMatch);
            // Sorts descending by the description key and breaks ties ascending by the notes key.
            // For example, two items with the same description come out in the ascending order of
            // their notes key.
            TeacherOverviewReport report = new TeacherOverviewReport(items.OrderByDescending(CommandActions.Instance.GetCourseItemDescription).ThenBy(CommandActions.Instance.GetCourseItemNotes));
            // The second Print argument is true exactly when the stored constant is non-zero.
            engine.Print(report, ConstantPool.ReadInt32(4780) != 0);
            logger.Info(StringPool.ReadInternedString(4541));
        }

        DelegateCommand<IWorkspaceView> printMarkSubjectOverviewCommand;
        public DelegateCommand<IWorkspaceView> PrintMarkSubjectOverviewCommand
        {
            get
            {
                if (printMarkSubjectOverviewCommand == null)
                {
                    // The overview and the certification report below share
                    // CanPrintMarkSubjectOverview with the report-card command, so all three are
                    // enabled or disabled together.
                    printMarkSubjectOverviewCommand = new DelegateCommand<IWorkspaceView>(PrintMarkSubjectOverview, CanPrintMarkSubjectOverview);
                }
                return printMarkSubjectOverviewCommand;
            }
        }
        DelegateCommand<IWorkspaceView> printMarkSubjectCertReportCommand;
        public DelegateCommand<IWorkspaceView> PrintMarkSubjectCertReportCommand
        {
            get
            {
                if (printMarkSubjectCertReportCommand == null)
                {
                    printMarkSubjectCertReportCommand = new DelegateCommand<IWorkspaceView>(PrintMarkSubjectCertReport, CanPrintMarkSubjectOverview);
                }
                return printMarkSubjectCertReportCommand;
            }
        }

        DelegateCommand<IWorkspaceView> printPupilProfileCommand;
        public DelegateCommand<IWorkspaceView> PrintPupilProfileCommand
        {
            get
            {
                if (printPupilProfileCommand == null)
                {
                    // Pupil profiles, absences, absence details, tasks and notes all use
                    // CanPrintCoursePupils, which needs only a course view with a non-empty Pupils
                    // list.
                    printPupilProfileCommand = new DelegateCommand<IWorkspaceView>(PrintPupilProfiles, CanPrintCoursePupils);
                }
                return printPupilProfileCommand;
            }
        }

        DelegateCommand<IWorkspaceView> exportListOfPupilsCommand;
        public DelegateCommand<IWorkspaceView> ExportListOfPupilsCommand
        {
            get
            {
                if (exportListOfPupilsCommand == null)
                {
                    // Pupil and guardian exports each have their own predicate even though both
                    // currently call HasCoursePupils, so either rule can change without touching
                    // the other.
                    exportListOfPupilsCommand = new DelegateCommand<IWorkspaceView>(ExportListOfPupils, CanExportListOfPupils);
                }
                return exportListOfPupilsCommand;
            }
        }
        DelegateCommand<IWorkspaceView> exportListOfGuardiansCommand;
        public DelegateCommand<IWorkspaceView> ExportListOfGuardiansCommand
        {
            get
            {
                if (exportListOfGuardiansCommand == null)
                {
                    exportListOfGuardiansCommand = new DelegateCommand<IWorkspaceView>(ExportListOfGuardians, CanExportListOfGuardians);
                }
                return exportListOfGuardiansCommand;
            }
        }

        DelegateCommand<IWorkspaceView> printAbsenceCommand;
        public DelegateCommand<IWorkspaceView> PrintAbsenceCommand
        {
            get
            {
                if (printAbsenceCommand == null)
                {
                    printAbsenceCommand = new DelegateCommand<IWorkspaceView>(PrintAbsence,CanPrintCoursePupils);
                }
                return printAbsenceCommand;
            }
        }

        DelegateCommand<IWorkspaceView> printAbsenceDetailsCommand;
        public DelegateCommand<IWorkspaceView> PrintAbsenceDetailsCommand
        {
            get
            {
                if (printAbsenceDetailsCommand == null)
                {
                    printAbsenceDetailsCommand = new DelegateCommand<IWorkspaceView>(PrintAbsenceDetails, CanPrintCoursePupils);
                }
                return printAbsenceDetailsCommand;
            }
        }
        DelegateCommand<IWorkspaceView> printTaskCommand;
        public DelegateCommand<IWorkspaceView> PrintTaskCommand
        {
            get
            {
                if (printTaskCommand == null)
                {
                    printTaskCommand = new DelegateCommand<IWorkspaceView>(PrintTask, CanPrintCoursePupils);
                }
                return printTaskCommand;
            }
        }

        DelegateCommand<IWorkspaceView> printNoteCommand;
        public DelegateCommand<IWorkspaceView> PrintNoteCommand
        {
            get
            {
                if (printNoteCommand == null)
                {
                    printNoteCommand = new DelegateCommand<IWorkspaceView>(PrintNote, CanPrintCoursePupils);
                }
                return printNoteCommand;
            }
        }


        /// <summary>
        /// Enabled by SelectedPupils rather than Pupils, so a course can allow template printing while
        /// the pupil-based commands stay disabled, or the other way round.
        /// </summary>
        DelegateCommand<IWorkspaceView> printTemplateGeneralChecklistCommand;
        /// <summary>
        /// Command to print a general checklist
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintTemplateGeneralChecklistCommand
        {
            get
            {
                if (printTemplateGeneralChecklistCommand == null)
                {
                    // The 20- and 31-column templates below share CanPrintTemplateWithPupils with
                    // this command.
                    printTemplateGeneralChecklistCommand = new DelegateCommand<IWorkspaceView>(PrintTemplateGeneralChecklist, CanPrintTemplateWithPupils);
                }
                return printTemplateGeneralChecklistCommand;
            }
        }
        /// <summary>
        /// Command to print a general checklist
        /// </summary>
        public ICommand PrintTemplateGeneralChecklistWithImagesCommand
        {
            get
            {
                // A new command is built on every read and none is cached. It has no predicate, so
                // it is always enabled.
                return new DelegateCommand(PrintTemplateGeneralChecklistWithImages);
            }
        }

        DelegateCommand<IWorkspaceView> printTemplateMultiFunctionColumn20Command;
        public DelegateCommand<IWorkspaceView> PrintTemplateMultiFunctionColumn20Command
        {
            get
            {
                if (printTemplateMultiFunctionColumn20Command == null)
                {
                    printTemplateMultiFunctionColumn20Command = new DelegateCommand<IWorkspaceView>(PrintColumnTemplate20, CanPrintTemplateWithPupils);
                }
                return printTemplateMultiFunctionColumn20Command;
            }
        }
        DelegateCommand<IWorkspaceView> printTemplateMultiFunctionColumn31Command;
        public DelegateCommand<IWorkspaceView> PrintTemplateMultiFunctionColumn31Command
        {
            get
            {
                if (printTemplateMultiFunctionColumn31Command == null)
                {
                    printTemplateMultiFunctionColumn31Command = new DelegateCommand<IWorkspaceView>(PrintColumnTemplate31, CanPrintTemplateWithPupils);
                }
                return printTemplateMultiFunctionColumn31Command;
            }
        }



        bool CanExportListOfPupils(IWorkspaceView baseView)
        {            
            return HasCoursePupils();
        }
        bool CanExportListOfGuardians(IWorkspaceView baseView)
        {
            return HasCoursePupils();
        }
        bool CanPrintCoursePupils(IWorkspaceView baseView)
        {
            return HasCoursePupils();
        }

        /// <summary>
        /// Gives false for a non-course workspace, a null Pupils list or an empty one. For example,
        /// a course view holding three pupils gives true, and one holding none gives false.
        /// </summary>
        bool HasCoursePupils()
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if(currentCourse != null)
            {
                if(currentCourse.Pupils != null)
                {
                    return currentCourse.Pupils.Any();
                }
            }

            return false;
        }

        /// <summary>
        /// Same rule as HasCoursePupils, but applied to SelectedPupils: a non-course view, a null
        /// list, or an empty list gives false.
        /// </summary>
        bool CanPrintTemplateWithPupils(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.SelectedPupils != null)
                {
                    return currentCourse.SelectedPupils.Any();
                }
            }

            return false; 

        }
        /// <summary>
        /// Determines whether [can print pupil profile] [the specified base view].
        /// </summary>
        /// <param name="baseView">The base view.</param>
        /// <returns>
        ///   <c>true</c> if [can print pupil profile] [the specified base view]; otherwise, <c>false</c>.
        /// </returns>
        bool HasPupilsForSubject(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if(currentCourse != null)
            {
                if(currentCourse.Course != null)
                {
                    if(ZenmezoService.Instance.AllSubjects.Any(x => x.CourseId == currentCourse.Course.Id))
                    {
                        return currentCourse.Pupils.Any();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gives true as soon as any subject belongs to the current course; unlike
        /// HasPupilsForSubject it does not look at the pupil list.
        /// </summary>
        bool HasSubjectPupils(int subjectId)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.Course != null)
                {
                    if (ZenmezoService.Instance.AllSubjects.Any(x => x.CourseId == currentCourse.Course.Id)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Can print the MarkSubject Overview
        /// </summary>
        /// <param name="baseView">The base view.</param>
        /// <returns>
        ///   <c>true</c> if [can print the overview] [the specified base view]; otherwise, <c>false</c>.
        /// </returns>
        bool CanPrintMarkSubjectOverview(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.Course != null)
                {
                    if (ZenmezoService.Instance.AllSubjects.Any(s => s.CourseId == currentCourse.Course.Id))
                    {
                        return currentCourse.Pupils.Any();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Both column templates print in portrait and differ only in the number they pass to
        /// PrintTemplateMultiFunctionColumn.
        /// </summary>
        void PrintColumnTemplate20(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                // A non-course workspace makes this a silent no-op, which matches the predicate
                // disabling the command in that case.
                currentCourse.PrintTemplateMultiFunctionColumn(20, Zenmezo.Reports.PageOrientation.Portrait);
            }
        }
        void PrintColumnTemplate31(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                currentCourse.PrintTemplateMultiFunctionColumn(31, Zenmezo.Reports.PageOrientation.Portrait);
            }
        }

        /// <summary>
        /// printImages defaults to false, so callers that pass only the view get the checklist
        /// without images.
        /// </summary>
        void PrintGeneralChecklist(IWorkspaceView baseView, bool printImages = false)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                // The images flag is passed through unchanged; the course view model decides what
                // the checklist contains.
                currentCourse.PrintTemplateGeneralCheckList(printImages);
            }
        }

        /// <summary>
        /// Does nothing unless there is a course view, CurrentPupilViewModel is non-null
        /// for it, and the pupil list is non-null.
        /// </summary>
        void PrintNote(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.CurrentPupilViewModel != null)
                {
                    if (currentCourse.Pupils != null)
                    {
                        // Pupils.Count is compared with a stored constant. When they are equal,
                        // the notes of the current pupil are printed directly and no dialog is
                        // shown.
                        if (currentCourse.Pupils.Count == ConstantPool.ReadInt32(4820))
                        {
                            currentCourse.CurrentPupilViewModel.PrintNotes();
                            return;
                        }
                        // The context bundles the dialog, the current pupil, a fresh ReportEngine
                        // and a NoteControl grid, so the dialog's callback has everything it needs
                        // to render.
                        NotesPrintContext context = new NotesPrintContext();
                        PrintWindow dialog = new PrintWindow();
                        dialog.Owner = Application.Current.MainWindow;
                        context.Printer = dialog;
                        context.Pupil = currentCourse.CurrentPupilViewModel;
                        context.Reporter = new ReportEngine();
                        context.NotesGrid = new NoteControl();
                        // The items offered for printing come from CurrentCourseIdPupilSelection,
                        // not from currentCourse.Pupils; the two lists can differ.
                        context.Printer.ItemsToPrint = CurrentCourseIdPupilSelection.Pupils.Cast<object>().ToList();
                        // The dialog calls back into context.PrintNotesReport to print, so the
                        // context must be filled in before ShowDialog.
                        context.Printer.Print = context.PrintNotesReport;
                        // ShowDialog is modal and returns only when the dialog is closed; all
                        // printing happens inside that call.
                        context.Printer.ShowDialog();
                    }
                }
            }
        }

        void PrintTask(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.CurrentPupilViewModel != null)
                {
                    if (currentCourse.Pupils != null)
                    {
                        // Same split as PrintNote: when the count matches its own stored constant,
                        // the current pupil's tasks are printed without a dialog.
                        if (currentCourse.Pupils.Count == ConstantPool.ReadInt32(4824))
                        {
                            currentCourse.CurrentPupilViewModel.PrintTasks();
                            return;
                        }
                        // Same context pattern as notes, but it carries a TaskControl grid and
                        // calls PrintTasksReport.
                        PrintSessionWithDialog context = new PrintSessionWithDialog();
                        PrintWindow dialog = new PrintWindow();
                        dialog.Owner = Application.Current.MainWindow;
                        context.Printer = dialog;
                        context.Pupil = currentCourse.CurrentPupilViewModel;
                        context.Reporter = new ReportEngine();
                        context.TasksGrid = new TaskControl();
                        // LoadTasksAsync is static, so the value set here applies to every
                        // TaskControl that loads while the dialog is open, not just this grid.
                        TaskControl.LoadTasksAsync = ConstantPool.ReadInt32(4828) != 0;
                        context.Printer.ItemsToPrint = CurrentCourseIdPupilSelection.Pupils.Cast<object>().ToList();
                        context.Printer.Print = context.PrintTasksReport;
                        context.Printer.ShowDialog();
                        // Because ShowDialog blocks, this assignment runs only after the dialog
                        // closes. It sets the flag from a second stored constant, so later task
                        // grids load under that setting.
                        TaskControl.LoadTasksAsync = ConstantPool.ReadInt32(4832) != 0;
                    }
                }
            }
        }

        void PrintAbsence(IWorkspaceView baseView)
        {
        }
        /// <summary>
        /// Uses the same guards as PrintNote. When the pupil count matches the stored constant it
        /// takes the alternative path; otherwise it prints the absence details of the course's pupils.
        /// </summary>
        void PrintAbsenceDetails(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.CurrentPupilViewModel != null)
                {
                    if (currentCourse.Pupils != null)
                    {
                        // The count check uses its own stored constant. The batch path goes
                        // through the course view model, and unlike PrintNote and PrintTask no
                        // dialog is built here.
                        if (currentCourse.Pupils.Count == ConstantPool.ReadInt32(4836))
                        {
                            currentCourse.CurrentPupilViewModel.PrintAbsencesDetails();
                            return;
                        }
                        currentCourse.PrintBatchAbsencesDetails();
                    }
                }
            }
        }
        #endregion

    }
}
