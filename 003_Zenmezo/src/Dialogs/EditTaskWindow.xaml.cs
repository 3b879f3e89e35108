/*
 * Dialog that creates a new task or edits an existing one. The constructor stores the course id,
 * the pupil id, an optional task and a flag; the Loaded handler then copies these into the
 * course/pupil selector and the editors. OK builds the task from the editor values, saves it
 * through a unit of work and closes the dialog with DialogResult true. Cancel closes it with
 * false.
 */
#region

using System;
using System.Windows;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

#endregion

namespace Zenmezo.Dialogs
{
    /// <summary>
    ///     Interaction logic for EditTaskWindow.xaml
    /// </summary>
    public partial class EditTaskWindow
    {
        private Guid? courseId;
        private Guid? pupilId;
        private Task task;
        private readonly bool showCoursePupilSelection;

        public EditTaskWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor leaves showCoursePupilSelection false, which hides the
        /// selector row; this constructor shows it by default.
        /// </summary>
        public EditTaskWindow(Guid? courseId, Guid? pupilId, Task task = null, bool showCoursePupilSelection = true) : this()
        {
            this.courseId = courseId;
            this.pupilId = pupilId;
            this.task = task;
            this.showCoursePupilSelection = showCoursePupilSelection;
        }

        private void EditTaskWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            coursePupilSelection.CurrentCourseId = courseId;
            coursePupilSelection.CurrentPupilId = pupilId;

            if (task != null)
            {
                // A task without a StartTime leaves the due date editor unchanged.
                if (task.StartTime.HasValue)
                {
                    dueDateEdit.DateTime = task.StartTime.Value;
                }
                titleTextEdit.EditValue = task.Description;
                // Any status other than Finished shows as unchecked, and saving then writes Open.
                finishedCheckEdit.IsChecked = task.Status == TaskStatus.Finished;
            }

            if (!showCoursePupilSelection)
            {
                // A zero height only collapses the row, so CreateTask still reads CurrentCourse
                // and CurrentPupil from the hidden selector.
                pupilSelectionRow.Height = new GridLength(0);
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The task passed to the constructor is updated in place; otherwise a new Task is
            // filled. The unit of work is disposed before the dialog closes.
            using (var unitOfWork = new UnitOfWork())
            {
                var task = CreateTask(this.task ?? new Task());
                unitOfWork.TaskRepository.Save(task);
            }
            DialogResult = true;
        }

        private Task CreateTask(Task oldTask)
        {
            var course = coursePupilSelection.CurrentCourse;
            var pupil = coursePupilSelection.CurrentPupil;

            // AllCourse and NoCourse are treated like having no course selected, so both ids are
            // cleared.
            if (course == null || course is AllCourse || course is NoCourse)
            {
                oldTask.CourseId = null;
                oldTask.OriginalCourseId = null;
            }
            else
            {
                oldTask.CourseId = course.Id;
                // OriginalCourseId is kept equal to CourseId in every branch.
                oldTask.OriginalCourseId = course.Id;
            }

            if (pupil != null)
            {
                oldTask.PupilId = pupil.Id;
            }
            else
            {
                oldTask.PupilId = null;
            }

            // DateTime.MinValue is treated as no due date and is stored as a null StartTime.
            if (dueDateEdit.DateTime == DateTime.MinValue)
            {
                oldTask.StartTime = null;
            }
            else
            {
                oldTask.StartTime = dueDateEdit.DateTime;
            }
            oldTask.Description = titleTextEdit.Text;
            // An unset (null) check state counts as unchecked, which gives Open.
            var isFinished = finishedCheckEdit.IsChecked.GetValueOrDefault();
            oldTask.Status = isFinished ? TaskStatus.Finished : TaskStatus.Open;
            return oldTask;
        }
    }
}
