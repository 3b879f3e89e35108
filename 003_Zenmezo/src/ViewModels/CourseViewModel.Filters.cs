/*
 * Routes the course screen's filter commands either to the course-level absences view or to the
 * current pupil's active tab, and refreshes command states after every attempt. Both commands are
 * created on first access and cached, and their CanExecute checks follow the same order as the
 * actions: course absence view first, then the case with no pupil, then the tab index. The file
 * also reloads course data on the UI thread, prints absences for all pupils, saves notes and tasks
 * sent through messages for this course and its current pupil, and undoes pupil archiving as a
 * background-work and completion handler pair.
 */
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs;
using Zenmezo.Messages;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.Utils.Marks;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using Singletons;

namespace Zenmezo.ViewModels
{
    public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
    {
        #region public API

        // school year
        public DelegateCommand SchoolYearCommand
        {
            get
            {
                // The command is built once and kept in schoolYearCommand, so every binding gets
                // the same instance and its CanExecute is queried again after
                // RefreshCommandStates.
                return schoolYearCommand ??
                    (schoolYearCommand = new DelegateCommand(SetSchoolYearFilter, CanSetSchoolYearFilter));
            }
        }

        void SetSchoolYearFilter()
        {
            try
            {
                // If the absence view is visible but AbsencesVM is null, the call falls through to
                // the pupil-tab routing below.
                if (IsAbsenceViewVisible && AbsencesVM != null)
                {
                    AbsencesVM.SetSchoolYearFilter();
                    // Returning inside the try still runs the finally block, so command states are
                    // refreshed on this path too.
                    return;
                }

                // The active tab of the selected pupil decides which list gets the school-year
                // filter. Any tab other than the three below does nothing.
                switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
                {
                    default:
                        break;
                    case PupilViewModel.PupilTabIndex.TaskTab:
                        CurrentPupilViewModel.SetSchoolYearFilterForTasks();
                        break;
                    case PupilViewModel.PupilTabIndex.NoteTab:
                        CurrentPupilViewModel.SetSchoolYearFilterForNotes();
                        break;
                    case PupilViewModel.PupilTabIndex.AbsenceTab:
                        var currentPupil = CurrentPupilViewModel;

                        if (currentPupil == null)
                            return;

                        currentPupil.AbsencesViewModel.SetSchoolYearFilter();
                        break;
                }
            }
            finally
            {
                // This runs on every exit, including early returns and exceptions, so buttons
                // re-query CanSetSchoolYearFilter after any change to a filter.
                RefreshCommandStates();
            }
        }

        /// <summary>
        /// Checks run in the same order as SetSchoolYearFilter routes the call. Each result comes
        /// from a constant-pool value read as a boolean (non-zero is true), except the final tab
        /// comparison.
        /// </summary>
        bool CanSetSchoolYearFilter()
        {
            if (IsAbsenceViewVisible)
                return ConstantPool.ReadInt32(3840) != 0;

            if (CurrentPupilViewModel == null)
                return ConstantPool.ReadInt32(3836) != 0;

            var tabIndex = CurrentPupilViewModel.CurrentTabIndex;

            // Tab index 0, and the index equal to the first pool value, reach the last return. Any
            // other index is enabled only when it equals the second pool value.
            if (tabIndex != 0 && tabIndex != ConstantPool.ReadInt32(3824))
                return tabIndex == ConstantPool.ReadInt32(3828);

            return ConstantPool.ReadInt32(3832) != 0;
        }

        #region Clear/Delete command

        public DelegateCommand ClearCommand
        {
            get
            {
                // Cached like schoolYearCommand, so the same command object stays bound for the
                // life of this view model.
                return clearCommand ??
                       (clearCommand = new DelegateCommand(ClearFilters, CanClearFilters));
            }
        }

        private void ClearFilters()
        {
            try
            {
                // Same precedence as the school-year command. In course-absence mode the course's
                // filters are cleared, not the pupil's.
                if (IsAbsenceViewVisible && AbsencesVM != null)
                {
                    AbsencesVM.ClearFiltersCommand.Execute(null);
                    return;
                }

                switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
                {
                    // Tabs without filters leave the method here. The finally block still
                    // refreshes command states.
                    default:
                        return;
                    case PupilViewModel.PupilTabIndex.TaskTab:
                        CurrentPupilViewModel.ClearTaskFilterCommand.Execute(null);
                        break;
                    case PupilViewModel.PupilTabIndex.NoteTab:
                        CurrentPupilViewModel.ClearNoteFilterCommand.Execute(null);
                        break;
                    case PupilViewModel.PupilTabIndex.AbsenceTab:
                        var currentPupil = CurrentPupilViewModel;

                        if (currentPupil == null)
                            return;

                        currentPupil.AbsencesViewModel.ClearFiltersCommand.Execute(null);
                        break;
                }
            }
            finally
            {
                RefreshCommandStates();
            }
        }

        /// <summary>
        /// Same structure as CanSetSchoolYearFilter, reading from a separate set of pool keys, so
        /// the two commands can be enabled independently.
        /// </summary>
        bool CanClearFilters()
        {
            if (IsAbsenceViewVisible)
                return ConstantPool.ReadInt32(3860) != 0;

            if (CurrentPupilViewModel == null)
                return ConstantPool.ReadInt32(3856) != 0;

            var tabIndex = CurrentPupilViewModel.CurrentTabIndex;

            if (tabIndex != 0 && tabIndex != ConstantPool.ReadInt32(3844))
                return tabIndex == ConstantPool.ReadInt32(3848);

            return ConstantPool.ReadInt32(3852) != 0;
        }

        #endregion

        public void RefreshData()
        {
            // Both cached lists are cleared on the calling thread before the dispatcher call, so
            // the reset that follows does not see the earlier lists.
            pupils = null;
            teachers = null;
            // Dispatcher.Invoke runs ResetPupilsAndFilters on the UI thread and blocks until it
            // finishes. This lets RefreshData be called from a non-UI thread.
            Application.Current.Dispatcher.Invoke(ResetPupilsAndFilters);
        }

        public void RefreshCourseAbsences()
        {
            #region refresh the course absences
            // Course-level absences are refreshed only when that view model exists. The current
            // pupil's absences are refreshed afterwards, if there is a current pupil.
            AbsencesVM?.RefreshAbsences();
            #endregion

            var vm = CurrentPupilViewModel;

            if (vm == null)
            {
                return;
            }

            #region call RefreshPupilAbsences
            vm.RefreshAbsences();
            #endregion
        }

        #region print absences batch

        public void PrintBatchAbsencesDetails()
        {
            // Setting Owner to the main window keeps the dialog above it and ties the dialog to
            // it. ShowDialog below blocks until the window closes.
            var printBatchAbsenceDetails = new PrintWindow { Owner = Application.Current.MainWindow };
            var printData = new AbsencesPrintContext { Course = this, Engine = new Reports.ReportEngine(), Window = printBatchAbsenceDetails };

            // ToList takes a snapshot of the pupils at this moment, in list order, so later
            // changes to Pupils do not alter the dialog's items.
            printBatchAbsenceDetails.ItemsToPrint = Pupils.Select(x => x.Pupil).Cast<object>().ToList();

            // The print callback is bound to a context that holds this course, a new report engine
            // and the dialog itself.
            printBatchAbsenceDetails.Print = printData.PrintAbsences;

            printBatchAbsenceDetails.ShowDialog();
        }

        #endregion

        #endregion

        #region private API

        public bool IsReadOnly { get; set; }

        public bool IsSaveEnabled { get; set; }

        /// <summary>
        /// Sets both flags from pool values first. Absences are then initialized only for a current
        /// pupil that has no absences view model yet, so repeated calls do not rebuild an existing
        /// one.
        /// </summary>
        void UpdatePupilAbsences()
        {
            IsReadOnly = ConstantPool.ReadInt32(3864) != 0;
            IsSaveEnabled = ConstantPool.ReadInt32(3868) != 0;

            var pupilAbsence = CurrentPupilViewModel?.AbsencesViewModel;

            if (pupilAbsence != null)
                return;

            var pupil = CurrentPupilViewModel;

            if (pupil == null)
                return;

            pupil.InitializeAbsences();
        }

        void OnNoteMessage(NotePupilCourseContext message)
        {
            // Reference equality is used, so a message aimed at a different view model instance is
            // ignored even if it shows the same course.
            if (message.Course == null || !ReferenceEquals(message.Course, this))
                return;

            if (message.Pupil == null || !ReferenceEquals(message.Pupil, CurrentPupilViewModel))
                return;

            var notesVm = message.Note;

            // The ids come from this view model, not from the message. CourseId and
            // OriginalCourseId both get the current course id.
            notesVm.PupilId = CurrentPupilViewModel.Pupil.Id;
            notesVm.CourseId = Course.Id;
            notesVm.OriginalCourseId = Course.Id;

            // The unit of work spans only the save and is disposed afterwards, even if Save
            // throws.
            using (new UnitOfWork())
            {
                notesVm.Save();
            }
        }

        void OnTaskMessage(TaskPupilCourseContext message)
        {
            if (message.Course == null || !ReferenceEquals(message.Course, this))
                return;

            if (message.Pupil == null || !ReferenceEquals(message.Pupil, CurrentPupilViewModel))
                return;

            var tasksVm = message.Task;

            // Pupil and Course are assigned only when they are non-null. Otherwise the task keeps
            // whatever values it already had.
            if (CurrentPupilViewModel.Pupil != null)
                tasksVm.Pupil = CurrentPupilViewModel.Pupil;

            if (Course != null)
            {
                tasksVm.Course = Course;
                tasksVm.CourseId = Course.Id;
            }

            using (new UnitOfWork())
            {
                tasksVm.Save();
            }
        }

        bool IsMarkSystemMatch(MarkSystemBase markSystem)
        {
            return markSystem.MarkSystemTypeId == MarkSystemConfig.MarkSystemTypeId;
        }

        PupilViewModel CreatePupilViewModel(Pupil pupil)
        {
            var pupilVm = new PupilViewModel(pupil);
            pupilVm.CurrentCourseViewModel = this;
            return pupilVm;
        }

        /// <summary>
        /// Compares the teacher's nullable CourseId with this course's id. For example, CourseId 7
        /// on course 7 gives true, and CourseId 8 on course 7 gives false.
        /// </summary>
        bool IsCourseTeacher(Teacher teacher)
        {
            var userId = teacher.CourseId;
            var courseUserId = Course.Id;

            // A teacher with no course id does not take part in the id comparison and gets a fixed
            // result.
            if (userId == null)
                return ConstantPool.ReadInt32(3872) != 0;

            return userId.Value == courseUserId;
        }

        bool IsSameCourse(Course course)
        {
            return course.Id == Entity.Id;
        }

        bool IsSelectedGender(GenderItem genderType)
        {
            return genderType.Gender == defaultGender;
        }

        /// <summary>
        /// IsAllCourse is mapped to 1 or 0 and compared with a pool value. The four display-mode
        /// checks differ only in the key they read.
        /// </summary>
        bool IsDisplayModeOne()
        {
            return (Entity.IsAllCourse ? 1 : 0) == ConstantPool.ReadInt32(3880);
        }

        bool IsDisplayModeTwo()
        {
            return (Entity.IsAllCourse ? 1 : 0) == ConstantPool.ReadInt32(3884);
        }

        bool IsDisplayModeThree()
        {
            return (Entity.IsAllCourse ? 1 : 0) == ConstantPool.ReadInt32(3888);
        }

        bool IsDisplayModeFour()
        {
            return (Entity.IsAllCourse ? 1 : 0) == ConstantPool.ReadInt32(3892);
        }

        void SetIsEditing()
        {
            IsPupilInputPanelVisible = ConstantPool.ReadInt32(3896) != 0;
        }

        /// <summary>
        /// While the input panel is visible, the result depends on IsAllCourse. Otherwise it is a
        /// fixed pool value.
        /// </summary>
        bool IsEditingAllowed()
        {
            if (IsPupilInputPanelVisible)
                return (Entity.IsAllCourse ? 1 : 0) == ConstantPool.ReadInt32(3900);

            return ConstantPool.ReadInt32(3904) != 0;
        }

        void ApplyBusyState()
        {
            SetAllPupilsSelected(ConstantPool.ReadInt32(3908) != 0);
        }

        bool HasPupils()
        {
            // True for an empty list as well. Only a null Pupils counts as having no pupils.
            return Pupils != null;
        }

        /// <summary>
        /// Runs as a DoWork handler on a worker thread. A single unit of work covers every selected
        /// pupil.
        /// </summary>
        void UndoArchivePupilsInBackground(object data, DoWorkEventArgs e)
        {
            using (var uow = new UnitOfWork())
            {
                foreach (var pupil in SelectedPupils)
                {
                    uow.PupilRepository.UndoArchivePupilFromCourse(pupil.Pupil, Course);
                    // ToList materializes the matching enrolments from the shared service
                    // collection before their ArchiveDate is cleared.
                    var enrolments =
                        ZenmezoService.Instance.AllCoursesToPupils.Where(x => x.PupilId == pupil.Pupil.Id && x.CourseId == Course.Id).ToList();
                    enrolments.ForEach(x => x.ArchiveDate = null);
                    // Each pupil is refreshed after its enrolment dates are updated, so its archive
                    // state is read again.
                    pupil.RaiseIsArchivedChanged();
                }
            }
        }

        void OnUndoArchivePupilsCompleted(object data, RunWorkerCompletedEventArgs e)
        {
            // The completion handler runs after all pupils are processed. It reloads the pupil
            // list first, then ends the waiting state and announces that the active items changed.
            ResetPupils();

            Messenger.Default.Send(new EndWaitingContext());
            Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());
        }
        #endregion
    }
}
