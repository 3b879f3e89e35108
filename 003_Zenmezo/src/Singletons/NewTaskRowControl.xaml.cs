/*
 * Holds the state of one entry row for a new task: its date, comment, course, pupil and finished
 * flag, and turns that state into a task when its add command runs. Each instance registers itself
 * in a static map, so FindAddableRow can commit the first row that has text in it. The course and
 * pupil pickers are kept consistent: choosing a course clears a pupil who is not linked to it, and
 * PupilList narrows to that course's pupils. AddTask either saves the task inside a unit of work
 * or sends it by message along with the current course workspace, then refocuses the control and
 * sends an EmptySettingsContext message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Zenmezo;
using Zenmezo.Views;
using Task = Zenmezo.DataAccess.Entities.Task;

namespace Singletons
{
    internal class NewTaskRowViewModel : ViewModelBase
    {
        private readonly NewTaskRowControl _control;
        private DateTime? _date;
        private string _comment;
        private Course _course;
        private Pupil _pupil;
        private bool _status;
        private DelegateCommand _addTaskCommand;

        public NewTaskRowViewModel(NewTaskRowControl control)
        {
            _control = control;
            Comment = string.Empty;

            // When the service reports that its active items changed, both lists are raised again
            // so that bound pickers read them afresh from ZenmezoService.Instance.
            Messenger.Default.Register<ZenmezoServiceActiveItemsChanged>(this, message =>
            {
                RaisePropertyChanged(() => CourseList);
                RaisePropertyChanged(() => PupilList);
            });
            // Registering the row here is what makes it visible to FindAddableRow.
            RowControls.Add(this, control);
        }

        #region Notify Properties

        public NewTaskRowControl Control => _control;

        public static readonly Dictionary<NewTaskRowViewModel, NewTaskRowControl> RowControls =
            new Dictionary<NewTaskRowViewModel, NewTaskRowControl>();

        public DateTime? Date
        {
            // An unset or null date reads as the current UTC time and is stored on first read, so
            // that first read fixes the default.
            get { return _date ?? (_date = DateTime.UtcNow); }
            set
            {
                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        public string Comment
        {
            // A null comment reads as an empty string, so CanAddTask and the new task never see
            // null.
            get { return _comment ?? (_comment = ""); }
            set
            {
                if (_comment == value)
                    return;
                _comment = value;
                RaisePropertyChanged("Comment");
            }
        }

        public Course Course
        {
            get { return _course ?? (_course = null); ; }
            set
            {
                if (_course == value)
                    return;
                _course = value;

                // For example, choosing course Id 3 while pupil Id 7 is selected clears the pupil
                // through its setter when no AllCoursesToPupils link with CourseId 3 and PupilId 7
                // exists. The check runs only when both are set.
                if (!Equals(_pupil, null) && !Equals(_course, null))
                {
                    var messEditableCoursesPupil = ZenmezoService.Instance.AllCoursesToPupils
                        .Any(pp => pp.CourseId == _course.Id && pp.PupilId == _pupil.Id);
                    if (!messEditableCoursesPupil)
                    {
                        Pupil = null;
                    }
                }

                RaisePropertyChanged("Course");
                // Pupil is raised even when it did not change, so the pupil picker refreshes after
                // every course change.
                RaisePropertyChanged("Pupil");
            }
        }

        public Pupil Pupil
        {
            get { return _pupil ?? (_pupil = null); }
            set
            {
                if (_pupil == value)
                    return;
                _pupil = value;
                RaisePropertyChanged("Pupil");
                // CourseList is raised again on each pupil change, yet it always returns the full
                // service list.
                RaisePropertyChanged("CourseList");
            }
        }

        public bool Status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        #endregion Notify Properties

        #region Commands

        #region AddTaskCommand

        /// <summary>
        /// The full course list from the service, not filtered by the chosen pupil.
        /// </summary>
        public List<Course> CourseList => ZenmezoService.Instance.AllCourses;

        public List<Pupil> PupilList
        {
            get
            {
                // With no course, or with the NoCourse marker, there is no filter and every pupil
                // is offered.
                if (_course == null || _course is NoCourse)
                    return ZenmezoService.Instance.AllPupils;

                // Otherwise each link whose CourseId matches the chosen course is turned into the
                // pupil with the same Id, in link order.
                return ZenmezoService.Instance.AllCoursesToPupils.Where(ctp => ctp.CourseId == _course.Id)
                    .Select(ctp => ZenmezoService.Instance.AllPupils.FirstOrDefault(p => p.Id == ctp.PupilId))
                    .ToList();
            }
        }

        /// <summary>
        /// Built once on first use. Executing it calls AddTask with refocusGridMain true, so the
        /// input is cleared after each add. It is enabled only while CanAddTask returns true.
        /// </summary>
        public ICommand AddTaskCommand => _addTaskCommand ??
                                            (_addTaskCommand =
                                                new DelegateCommand(
                                                    () => AddTask(),
                                                    CanAddTask));

        public bool CanAddTask()
        {
            // A comment that is not blank is the only requirement; a comment of only whitespace
            // counts as blank, and course, pupil and date may all be empty.
            return !string.IsNullOrWhiteSpace(Comment);
        }

        /// <summary>
        /// Přidání/modifikace úkolu
        /// </summary>
        public void AddTask(bool refocusGridMain = true)
        {
            // Restricted sessions may not create tasks; they get a message and nothing is saved.
            if (ZenmezoService.Instance.IsRestricted)
            {
                Messenger.Default.Send(new RestrictedActionMessage(Zenmezo.Properties.Resources.RestrictionMessage_AddTask_You_are_not_allowed_to_insert_additional_tasks_));
                return;
            }
            // A checked Status maps to Finished and an unchecked one to Open; StartTime comes
            // through the Date getter, so it is UTC now if the date was never set.
            var task = new Task
            {
                Status = Status ? TaskStatus.Finished : TaskStatus.Open,
                StartTime = Date,
                Description = Comment
            };

            // The wrapper is marked modified before it is saved or handed off.
            var taskListed = new TaskViewModel(task) { IsModified = true };

            // The AllCourse and NoCourse markers are not real courses, so they leave CourseId
            // unset.
            if (_course is Course && !(_course is AllCourse) && !(_course is NoCourse))
            {
                taskListed.CourseId = _course.Id;
            }

            // This test is false only when no pupil is chosen.
            if (_pupil is Pupil)
            {
                taskListed.Pupil = _pupil;
            }

            // With neither pupil nor course chosen on a row without pupil and course pickers (a
            // pupil's tab), the task is handed to the selected course and pupil by message; a row
            // with the pickers saves it here, as the note row does.
            if (_pupil == null && _course == null && !_control.PupilAndCourse &&
                !System.ComponentModel.DesignerProperties.GetIsInDesignMode(_control))
            {
                // If the current workspace is not a course view, the message carries a null course
                // and a null pupil.
                var currentCourse = MainWindowViewModel.TryToGetGlobalMainWindowViewModel().CurrentWorkspaceViewModel as CourseViewModel;
                PupilViewModel currentPupil = null;
                if (currentCourse != null)
                {
                    currentPupil = currentCourse.CurrentPupilViewModel;
                    // With no pupil selected, or on the all-courses view, the start time is
                    // replaced by today's local date at midnight.
                    if (currentPupil == null || currentCourse.Course is AllCourse)
                    {
                        taskListed.Task.StartTime = DateTime.Today;
                    }
                }

                Messenger.Default.Send(new TaskPupilCourseContext
                {
                    Task = taskListed,
                    Pupil = currentPupil,
                    Course = currentCourse
                });
            }
            else
            {
                // Saved inside its own unit of work.
                using (new UnitOfWork())
                {
                    taskListed.Save();
                }
            }

            // FindAddableRow passes false here and calls ResetInput itself afterwards.
            if (refocusGridMain)
            {
                ResetInput();
            }

            // Focus and the EmptySettingsContext message follow every path that is not restricted,
            // whether the task was saved or sent on.
            DataControlFocusHelper.Focus(_control);
            Messenger.Default.Send(new EmptySettingsContext());
        }

        /// <summary>
        /// Vyčištění pole pro zadání nového úkolu
        /// </summary>
        public void ResetInput()
        {
            // Pupil is cleared before Course, so the Course setter skips its enrollment check;
            // Date is reset to local time here, unlike the UTC default in the getter.
            Comment = string.Empty;
            Date = DateTime.Now;
            Pupil = null;
            Course = null;
            Status = false;
        }

        /// <summary>
        /// Commits the first registered row whose comment is not blank, in the dictionary's
        /// enumeration order, and returns HidingNewRow.Save. It returns HidingNewRow.Null when no
        /// row qualifies.
        /// </summary>
        public static HidingNewRow FindAddableRow()
        {
            var row = RowControls.Keys.FirstOrDefault(model => model.CanAddTask());
            if (Equals(row, null))
                return HidingNewRow.Null;

            row.AddTask(false);
            row.ResetInput();
            return HidingNewRow.Save;
        }

        #endregion AddTaskCommand

        #endregion Commands
    }
}
