/*
 * Routes the course workspace's edit, remove and date-filter commands (today, this week, this
 * month) to whichever pupil tab is active. Each public command is a lazily built DevExpress
 * DelegateCommand that pairs an action with a predicate. The actions and the predicates defined
 * here switch on CurrentPupilViewModel.CurrentTabIndexAsEnum and forward to that tab's own
 * commands or filter methods. When there is no current pupil, and in some predicates also no
 * globalCourseView, the answer instead comes from an integer read from ConstantPool at a fixed
 * offset, taken as true when nonzero. The filter actions finish by calling RefreshCommandStates.
 */
using Zenmezo.Common;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.DataAccess.Entities;
using Singletons;
using System;
using System.Linq;

namespace Zenmezo.ViewModels 
{
    /// <summary>
    /// Wraps the Course entity class.
    /// </summary>
    public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
    {
        /// <summary>
        /// Without a pupil or view, the answer comes from a pooled flag.
        /// </summary>
        private bool CanEdit()
        {
            // Both references are needed because the task and note branches read panels through
            // globalCourseView.
            if (CurrentPupilViewModel == null || globalCourseView == null)
                return ConstantPool.ReadInt32(3720) != 0;

            // Each tab has its own source for the answer, and a tab value outside the four listed
            // throws a plain Exception.
            switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
            {
                case PupilViewModel.PupilTabIndex.TaskTab:
                    // The new-task rows are consulted only while the task panel is visible, and
                    // Any returns false when RowControls has no keys. A hidden panel falls back to
                    // the pooled flag.
                    if (globalCourseView.PupilViewControl.TaskPanel.IsVisible)
                        return NewTaskRowViewModel.RowControls.Keys.Any(model => model.CanAddTask());
                    return ConstantPool.ReadInt32(3724) != 0;
                case PupilViewModel.PupilTabIndex.NoteTab:
                    // Mirrors the task branch, using the note panel and the keys of
                    // NewNoteRowViewModel.Instances.
                    if (globalCourseView.PupilViewControl.NotePanel.IsVisible)
                        return NewNoteRowViewModel.Instances.Keys.Any(model => model.CanAddNote());
                    return ConstantPool.ReadInt32(3728) != 0;
                case PupilViewModel.PupilTabIndex.AbsenceTab:
                    // Editability on this tab follows the absences view model's RemoveCommand
                    // predicate, so it matches what removal would allow.
                    if (CurrentPupilViewModel.AbsencesViewModel != null) return CurrentPupilViewModel.AbsencesViewModel.RemoveCommand.CanExecute(null);
                    else return ConstantPool.ReadInt32(3732) != 0;
                case PupilViewModel.PupilTabIndex.MarksTab:
                    // Uses the same predicate that Edit checks before executing on this tab.
                    return CurrentPupilViewModel.PupilMarksViewModel.EditCourseTestSetCommand.CanExecute(null);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Created on first read and cached in editCommand, so every binding receives the same
        /// instance. Edit runs on execution, and CanEditCourse answers CanExecute.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand 
            EditCommand
        {
            get
            {
                return editCommand ?? (editCommand = 
                    new DevExpress.Mvvm.DelegateCommand(Edit, CanEditCourse));
                
            }
        }

        /// <summary>
        /// Only the marks tab leads to any action. The other three listed tabs break without doing
        /// anything, and an unlisted value throws.
        /// </summary>
        private void Edit()
        {
            switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
            {
                case PupilViewModel.PupilTabIndex.TaskTab:
                    break;
                case PupilViewModel.PupilTabIndex.NoteTab:
                    break;
                case PupilViewModel.PupilTabIndex.AbsenceTab:
                    break;
                case PupilViewModel.PupilTabIndex.MarksTab:
                    // CanExecute is checked again at run time, so an enabled state that has gone
                    // stale cannot run the test-set command.
                    if (CurrentPupilViewModel.PupilMarksViewModel.EditCourseTestSetCommand.CanExecute(null))
                        CurrentPupilViewModel.PupilMarksViewModel.EditCourseTestSetCommand.Execute(null);
                    break;
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Unlike CanEdit, this never inspects panels or rows. Three tabs answer from fixed pooled
        /// flags, and only the marks tab asks a live command.
        /// </summary>
        private bool CanEditCurrentTab()
        {
            if (CurrentPupilViewModel == null || globalCourseView == null)
                return ConstantPool.ReadInt32(3740) != 0;

            switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
            {
                case PupilViewModel.PupilTabIndex.TaskTab:
                    return ConstantPool.ReadInt32(3744) != 0;
                case PupilViewModel.PupilTabIndex.NoteTab:
                    return ConstantPool.ReadInt32(3748) != 0;
                case PupilViewModel.PupilTabIndex.AbsenceTab:
                    return ConstantPool.ReadInt32(3752) != 0;
                case PupilViewModel.PupilTabIndex.MarksTab:
                    return CurrentPupilViewModel.PupilMarksViewModel.EditCourseTestSetCommand.CanExecute(null);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Built lazily and cached in removeCommand in the same way as EditCommand, with
        /// CanDeleteCourse as its predicate.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand 
            RemoveCommand
        {
            get
            {
                return removeCommand ?? (removeCommand =
                    new DevExpress.Mvvm.DelegateCommand(Remove, CanDeleteCourse));
            }
        }

        /// <summary>
        /// Removal is forwarded to the command behind the active tab, and each step is guarded by that command's CanExecute.
        /// </summary>
        private void Remove()
        {
            // There is no default branch, so an unlisted tab value does nothing here instead of
            // throwing as Edit does.
            switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
            {
                case PupilViewModel.PupilTabIndex.TaskTab:
                    if (CurrentPupilViewModel.RemoveTaskCommand.CanExecute(null))
                        CurrentPupilViewModel.RemoveTaskCommand.Execute(null);
                    break;
                case PupilViewModel.PupilTabIndex.NoteTab:
                    if (CurrentPupilViewModel.RemoveNoteCommand.CanExecute(null))
                        CurrentPupilViewModel.RemoveNoteCommand.Execute(null);
                    break;
                case PupilViewModel.PupilTabIndex.AbsenceTab:
                    // When the absences view model is null, the branch removes nothing and only
                    // breaks.
                    if (CurrentPupilViewModel.AbsencesViewModel != null)
                        if (CurrentPupilViewModel.AbsencesViewModel.RemoveCommand.CanExecute(null))
                            CurrentPupilViewModel.AbsencesViewModel.RemoveCommand.Execute(null);
                    break;
                case PupilViewModel.PupilTabIndex.MarksTab:
                    if (CurrentPupilViewModel.PupilMarksViewModel.DeleteCourseTestSetCommand.CanExecute(null))
                        CurrentPupilViewModel.PupilMarksViewModel.DeleteCourseTestSetCommand.Execute(null);
                    break;
            }
        }

        /// <summary>
        /// Reports whether the command behind the active tab can remove something.
        /// </summary>
        private bool CanRemoveSelected()
        {
            // Answers branch for branch with the same CanExecute calls that Remove makes, so the
            // two agree as long as state does not change between the calls.
            if (CurrentPupilViewModel == null || globalCourseView == null)
                return ConstantPool.ReadInt32(3756) != 0;

            switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
            {
                case PupilViewModel.PupilTabIndex.TaskTab:
                    return CurrentPupilViewModel.RemoveTaskCommand.CanExecute(null);
                case PupilViewModel.PupilTabIndex.NoteTab:
                    return CurrentPupilViewModel.RemoveNoteCommand.CanExecute(null);
                case PupilViewModel.PupilTabIndex.AbsenceTab:
                    // The null check matches Remove; a missing absences view model is answered by
                    // the pooled flag instead.
                    if (CurrentPupilViewModel.AbsencesViewModel != null)
                        return CurrentPupilViewModel.AbsencesViewModel.RemoveCommand.CanExecute(null);
                    else return ConstantPool.ReadInt32(3760) != 0;
                case PupilViewModel.PupilTabIndex.MarksTab:
                    return CurrentPupilViewModel.PupilMarksViewModel.DeleteCourseTestSetCommand.CanExecute(null);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Lazily created and cached in todayCommand, so later reads return the same instance.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand 
            TodayCommand
        {
            get
            {
                return todayCommand ?? (todayCommand =
                    new DevExpress.Mvvm.DelegateCommand(Today, CanToday));
            }
        }

        private void Today()
        {
            // The finally block runs RefreshCommandStates even when a filter setter throws, and
            // the exception still propagates.
            try
            {
                // The marks tab and any other value match no case, so only the refresh in the
                // finally block happens.
                switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
                {
                    case PupilViewModel.PupilTabIndex.TaskTab:
                        CurrentPupilViewModel.SetTodayFilterForTasks();
                        break;
                    case PupilViewModel.PupilTabIndex.NoteTab:
                        CurrentPupilViewModel.SetTodayFilterForNotes();
                        break;
                    case PupilViewModel.PupilTabIndex.AbsenceTab:
                        PupilViewModel currentPupil = CurrentPupilViewModel;
                        // A null pupil leaves the case without setting a filter; the refresh still
                        // runs.
                        if (currentPupil == null) break;
                        currentPupil.AbsencesViewModel.SetTodayFilter();
                        break;
                }
            }
            finally
            {
                RefreshCommandStates();
            }
        }

        /// <summary>
        /// Reads the pooled values on every call and compares the tab as an int. Example: tab 0
        /// returns the flag at 3772; a tab equal to the value at 3768 returns true; any other tab
        /// returns false.
        /// </summary>
        private bool CanToday()
        {
            if (CurrentPupilViewModel == null)
                return ConstantPool.ReadInt32(3776) != 0;

            int tab = (int)CurrentPupilViewModel.CurrentTabIndexAsEnum;
            // This test runs first, so a tab that matches both it and the final comparison gets
            // the flag, not true.
            if (tab == 0 || tab == ConstantPool.ReadInt32(3764))
                return ConstantPool.ReadInt32(3772) != 0;

            return tab == ConstantPool.ReadInt32(3768);
        }

        /// <summary>
        /// Lazily created and cached in thisWeekCommand, paired with CanThisWeek.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand 
            ThisWeekCommand
        {
            get
            {
                return thisWeekCommand ?? (thisWeekCommand =
                    new DevExpress.Mvvm.DelegateCommand(ThisWeek, CanThisWeek));
            }
        }

        private void ThisWeek()
        {
            // As in Today, the refresh in finally runs whether or not the filter call succeeds.
            try
            {
                switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
                {
                    case PupilViewModel.PupilTabIndex.TaskTab:
                        CurrentPupilViewModel.SetThisWeekFilterForTasks(); break;
                    case PupilViewModel.PupilTabIndex.NoteTab:
                        CurrentPupilViewModel.SetThisWeekFilterForNotes(); break;
                    case PupilViewModel.PupilTabIndex.AbsenceTab:
                        PupilViewModel currentPupil = CurrentPupilViewModel;
                        if (currentPupil == null) break;
                        currentPupil.AbsencesViewModel.SetWeekFilter(); break;
                }
            }
            finally
            {
                RefreshCommandStates();
            }
        }

        /// <summary>
        /// Follows the same pattern as CanToday with its own offsets. Tab 0, or a tab equal to the
        /// value at 3784, returns the flag at 3792; otherwise the result is whether the tab equals
        /// the value at 3788.
        /// </summary>
        private bool CanThisWeek()
        {
            if (CurrentPupilViewModel == null)
                return ConstantPool.ReadInt32(3796) != 0;

            int tab = (int)CurrentPupilViewModel.CurrentTabIndexAsEnum;
            if (tab == 0 || tab == ConstantPool.ReadInt32(3784))
                return ConstantPool.ReadInt32(3792) != 0;

            return tab == ConstantPool.ReadInt32(3788);
        }

        /// <summary>
        /// Lazily created and cached in thisMonthCommand, paired with CanThisMonth.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand 
            ThisMonthCommand
        {
            get
            {
                return thisMonthCommand ?? (thisMonthCommand =
                    new DevExpress.Mvvm.DelegateCommand(ThisMonth, CanThisMonth));
            }
        }

        private void ThisMonth()
        {
            // Tabs other than tasks, notes and absences set no filter, but the finally block still
            // refreshes.
            try
            {
                switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
                {
                    case PupilViewModel.PupilTabIndex.TaskTab:
                        CurrentPupilViewModel.SetThisMonthFilterForTasks(); break;
                    case PupilViewModel.PupilTabIndex.NoteTab:
                        CurrentPupilViewModel.SetThisMonthFilterForNotes(); break;
                    case PupilViewModel.PupilTabIndex.AbsenceTab:
                        PupilViewModel currentPupil = CurrentPupilViewModel;
                        if (currentPupil == null) break;
                        currentPupil.AbsencesViewModel.SetMonthFilter(); break;
                }
            }
            finally
            {
                RefreshCommandStates();
            }
        }

        /// <summary>
        /// Follows the same pattern as CanToday. Tab 0, or a tab equal to the value at 3804,
        /// returns the flag at 3812; otherwise only a tab equal to the value at 3808 returns true.
        /// </summary>
        private bool CanThisMonth()
        {
            if (CurrentPupilViewModel == null)
                return ConstantPool.ReadInt32(3816) != 0;

            int tab = (int)CurrentPupilViewModel.CurrentTabIndexAsEnum;
            if (tab == 0 || tab == ConstantPool.ReadInt32(3804))
                return ConstantPool.ReadInt32(3812) != 0;

            return tab == ConstantPool.ReadInt32(3808);
        }
    }
}
