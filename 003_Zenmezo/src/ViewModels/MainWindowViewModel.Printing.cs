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
        /// Created on first access and cached, so every binding shares one instance. It is enabled
        /// only when CanPrintMarkSubjectOverview passes for the current course.
        /// </summary>
        DelegateCommand<IWorkspaceView> focusWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintCertificationReportCardCommand
        {
            get
            {
                if (focusWorkspaceCommand == null)
                {
                    focusWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintCourseSheet, CanPrintMarkSubjectOverview);
                }
                return focusWorkspaceCommand;
            }
        }

        ICommand refreshCommand;
        public ICommand PrintTeacherOverviewCommand
        {
            get
            {
                if (refreshCommand == null)
                {
                    refreshCommand = new DelegateCommand(PrintTeacherOverview);
                }
                return refreshCommand;
            }
        }

        /// <summary>
        /// Builds the teacher overview from the course items that pass the flag filter and sends it
        /// to the report engine. It logs once before the work and once after it.
        /// </summary>
        void PrintTeacherOverview()
        {
            logger.Info(StringPool.ReadInternedString(4500));
            ReportEngine engine = new ReportEngine();
            IEnumerable<CourseItemViewModel> courseItems = CourseItemsViewModels;
            // Only course items for which IsCourseItemFlagMatch returns true reach the report.
            IEnumerable<CourseItemViewModel> items = courseItems.Where(CommandActions.Instance.IsCourseItemFlagMatch);
            // Items are sorted by description in descending order, and items with the same
            // description are then sorted by notes in ascending order. For example, descriptions
            // B, A, B give B, B, A, and the two B items are ordered by their notes.
            TeacherOverviewReport report = new TeacherOverviewReport(items.OrderByDescending(CommandActions.Instance.GetCourseItemDescription).ThenBy(CommandActions.Instance.GetCourseItemNotes));
            // The flag is true only when the stored constant is non-zero.
            engine.Print(report, ConstantPool.ReadInt32(4780) != 0);
            logger.Info(StringPool.ReadInternedString(4541));
        }

        /// <summary>
        /// Cached like the other commands, and enabled by the same mark-subject check as
        /// PrintCertificationReportCardCommand.
        /// </summary>
        DelegateCommand<IWorkspaceView> pinWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintMarkSubjectOverviewCommand
        {
            get
            {
                if (pinWorkspaceCommand == null)
                {
                    pinWorkspaceCommand = new DelegateCommand<IWorkspaceView>(ShowMarksReport, CanPrintMarkSubjectOverview);
                }
                return pinWorkspaceCommand;
            }
        }
        DelegateCommand<IWorkspaceView> showWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintMarkSubjectCertReportCommand
        {
            get
            {
                if (showWorkspaceCommand == null)
                {
                    showWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PreviewMarksReport, CanPrintMarkSubjectOverview);
                }
                return showWorkspaceCommand;
            }
        }

        /// <summary>
        /// The pupil-based commands below share HasCoursePupils. Their enabled state therefore
        /// changes together whenever the current view or its pupil list changes.
        /// </summary>
        DelegateCommand<IWorkspaceView> showCourseCommand;
        public DelegateCommand<IWorkspaceView> PrintPupilProfileCommand
        {
            get
            {
                if (showCourseCommand == null)
                {
                    showCourseCommand = new DelegateCommand<IWorkspaceView>(PrintCourse, CanPrintCoursePupils);
                }
                return showCourseCommand;
            }
        }

        DelegateCommand<IWorkspaceView> showScheduleCommand;
        public DelegateCommand<IWorkspaceView> ExportListOfPupilsCommand
        {
            get
            {
                if (showScheduleCommand == null)
                {
                    showScheduleCommand = new DelegateCommand<IWorkspaceView>(SavePupils, CanExportListOfPupils);
                }
                return showScheduleCommand;
            }
        }
        DelegateCommand<IWorkspaceView> closeWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> ExportListOfGuardiansCommand
        {
            get
            {
                if (closeWorkspaceCommand == null)
                {
                    closeWorkspaceCommand = new DelegateCommand<IWorkspaceView>(SavePupilsAlt, CanExportListOfGuardians);
                }
                return closeWorkspaceCommand;
            }
        }

        DelegateCommand<IWorkspaceView> openWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintAbsenceCommand
        {
            get
            {
                if (openWorkspaceCommand == null)
                {
                    openWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintAbsence,CanPrintCoursePupils);
                }
                return openWorkspaceCommand;
            }
        }

        DelegateCommand<IWorkspaceView> refreshWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintAbsenceDetailsCommand
        {
            get
            {
                if (refreshWorkspaceCommand == null)
                {
                    refreshWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintAbsenceDetails, CanPrintCoursePupils);
                }
                return refreshWorkspaceCommand;
            }
        }
        DelegateCommand<IWorkspaceView> duplicateWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintTaskCommand
        {
            get
            {
                if (duplicateWorkspaceCommand == null)
                {
                    duplicateWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintTask, CanPrintCoursePupils);
                }
                return duplicateWorkspaceCommand;
            }
        }

        DelegateCommand<IWorkspaceView> saveWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintNoteCommand
        {
            get
            {
                if (saveWorkspaceCommand == null)
                {
                    saveWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintNote, CanPrintCoursePupils);
                }
                return saveWorkspaceCommand;
            }
        }


        /// <summary>
        /// Enabled by SelectedPupils rather than Pupils, so a course can allow template printing while
        /// the pupil-based commands stay disabled, or the other way round.
        /// </summary>
        DelegateCommand<IWorkspaceView> printWorkspaceCommand;
        /// <summary>
        /// Command to print a general checklist
        /// </summary>
        public DelegateCommand<IWorkspaceView> PrintTemplateGeneralChecklistCommand
        {
            get
            {
                if (printWorkspaceCommand == null)
                {
                    printWorkspaceCommand = new DelegateCommand<IWorkspaceView>(CloseWorkspaceView, CanPrintTemplateWithPupils);
                }
                return printWorkspaceCommand;
            }
        }
        /// <summary>
        /// Command to print a general checklist
        /// </summary>
        public ICommand PrintTemplateGeneralChecklistWithImagesCommand
        {
            // A new command is built on every get, unlike the cached commands around it. A binding
            // that reads the property twice gets two different instances.
            get
            {
                return new DelegateCommand(CloseActiveWorkspace);
            }
        }

        DelegateCommand<IWorkspaceView> exportWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintTemplateMultiFunctionColumn20Command
        {
            get
            {
                if (exportWorkspaceCommand == null)
                {
                    exportWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintColumnTemplate20, CanPrintTemplateWithPupils);
                }
                return exportWorkspaceCommand;
            }
        }
        DelegateCommand<IWorkspaceView> renameWorkspaceCommand;
        public DelegateCommand<IWorkspaceView> PrintTemplateMultiFunctionColumn31Command
        {
            get
            {
                if (renameWorkspaceCommand == null)
                {
                    renameWorkspaceCommand = new DelegateCommand<IWorkspaceView>(PrintColumnTemplate31, CanPrintTemplateWithPupils);
                }
                return renameWorkspaceCommand;
            }
        }



        /// <summary>
        /// Both export checks depend only on the course's pupils, and the view argument is ignored.
        /// </summary>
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
        /// Returns true only when the current view is a CourseViewModel and its Pupils list is
        /// non-null and has at least one entry. Any other kind of view, a null list, or an empty
        /// list gives false.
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
                    // The course's subject must match, by ColumnId, some subject in the local
                    // repository before the pupils are looked at.
                    if(ZenmezoService.Instance.AllSubjects.Any(x => x.CourseId == currentCourse.Course.Id))
                    {
                        return currentCourse.Pupils.Any();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The result depends only on whether a subject with this id exists locally and the current
        /// course has a subject. The course's pupils are not looked at.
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
        /// Exports the 20-column template in portrait for the current course. It does nothing when
        /// the current view is not a course.
        /// </summary>
        void PrintColumnTemplate20(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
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
        /// The flag defaults to false, so callers that pass only the view get the false behaviour.
        /// </summary>
        void ApplyCourseChange(IWorkspaceView baseView, bool flag = false)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                currentCourse.PrintTemplateGeneralCheckList(flag);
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
                        // When the pupil count equals the stored constant, the export call
                        // replaces the print dialog and the method returns early.
                        if (currentCourse.Pupils.Count == ConstantPool.ReadInt32(4820))
                        {
                            currentCourse.CurrentPupilViewModel.PrintNotes();
                            return;
                        }
                        NotesPrintContext context = new NotesPrintContext();
                        PrintWindow dialog = new PrintWindow();
                        // Owning the dialog by the main window keeps it modal on top of the
                        // application window.
                        dialog.Owner = Application.Current.MainWindow;
                        context.Printer = dialog;
                        context.Pupil = currentCourse.CurrentPupilViewModel;
                        context.Reporter = new ReportEngine();
                        context.NotesGrid = new NoteControl();
                        // Materialised with ToList, so the dialog works on a snapshot of the items
                        // taken before it opens.
                        context.Printer.ItemsToPrint = CurrentCourseIdPupilSelection.Pupils.Cast<object>().ToList();
                        // The print action is bound to this context, so pressing Print in the
                        // dialog runs PrintNotesReport with the pupil, reporter and grid set
                        // above.
                        context.Printer.Print = context.PrintNotesReport;
                        context.Printer.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same guards and early return as PrintNote, but prints tasks.
        /// </summary>
        void PrintTask(IWorkspaceView baseView)
        {
            CourseViewModel currentCourse = CurrentWorkspaceViewModel as CourseViewModel;
            if (currentCourse != null)
            {
                if (currentCourse.CurrentPupilViewModel != null)
                {
                    if (currentCourse.Pupils != null)
                    {
                        if (currentCourse.Pupils.Count == ConstantPool.ReadInt32(4824))
                        {
                            currentCourse.CurrentPupilViewModel.PrintTasks();
                            return;
                        }
                        PrintSessionWithDialog context = new PrintSessionWithDialog();
                        PrintWindow dialog = new PrintWindow();
                        dialog.Owner = Application.Current.MainWindow;
                        context.Printer = dialog;
                        context.Pupil = currentCourse.CurrentPupilViewModel;
                        context.Reporter = new ReportEngine();
                        context.TasksGrid = new TaskControl();
                        // Set before the dialog opens and set again after ShowDialog returns.
                        // Because ShowDialog blocks, the second value applies only once the dialog
                        // is closed.
                        TaskControl.LoadTasksAsync = ConstantPool.ReadInt32(4828) != 0;
                        context.Printer.ItemsToPrint = CurrentCourseIdPupilSelection.Pupils.Cast<object>().ToList();
                        context.Printer.Print = context.PrintTasksReport;
                        context.Printer.ShowDialog();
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
