/*
 * Dialog that adds the same task for each pupil selected in its pupil selector. The constructor
 * stores the course, the preselected pupils and an optional existing task. On load, the selector
 * is initialised and the editors are prefilled from that task. On OK, a restriction check runs
 * first, then a new task per pupil is built from the editors and saved, and the dialog closes with
 * true. With no pupil selected, a message appears and the dialog stays open.
 */
namespace Zenmezo.Dialogs;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Singletons;

using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Task = Zenmezo.DataAccess.Entities.Task;


/// <summary>
/// Interaction logic for TaskJumpWindow.xaml
/// </summary>
public partial class TaskJumpWindow : DXWindow
{
	/// <summary>
	/// Used only for the window title.
	/// </summary>
	readonly string jumpName;
	readonly Guid? courseId;
	/// <summary>
	/// Only prefills the editors; OK always saves new tasks and never updates this one.
	/// </summary>
	readonly Task existingTask;
	readonly List<PupilViewModel> selectedPupils;

	public TaskJumpWindow()
	{
		InitializeComponent();
	}

	public TaskJumpWindow(string jumpName, MainWindowViewModel.CourseIdPupilSelection courseIdPupilSelection, Task task = null) : this()
	{
		this.jumpName = jumpName;
		this.courseId = courseIdPupilSelection.CourseId;
		this.selectedPupils = courseIdPupilSelection.Pupils;
		this.existingTask = task;
		this.Title = "Aufgabe zu " + jumpName;
		this.existingTask = task;
	}

	void CancelButton_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = false;
	}

	void OkButton_OnClick(object sender, RoutedEventArgs e)
	{
		UploaderAction();
	}

	void UploaderAction()
	{
		// Restricted users get a message and the dialog stays open without saving anything.
		if (ZenmezoService.Instance.IsRestricted)
		{
			Messenger.Default.Send(new RestrictedActionMessage(Properties.Resources.RestrictionMessage_AddTask_You_are_not_allowed_to_insert_additional_tasks_));
			return;
		}

		var pupils = this.pupilSelector.CurrentSelectedPupils;
		if (pupils != null)
		{
			if (pupils.Any())
			{
				// One unit of work spans the whole loop, with one Save call per pupil before it is
				// disposed.
				using (var u = new UnitOfWork())
				{
					foreach (var pupil in pupils)
					{
						var task = new Task();
						task = this.ApplyInputToTask(pupil, task);
						u.TaskRepository.Save(task);
					}
				}

				DialogResult = true;
				return;
			}
		}

		// Reached when the selection is null or empty.
		DXMessageBox.Show(this,
										   Properties.Resources.JumpMessage_No_pupils_selected,
										   Properties.Resources.JumpMessage_Caption_No_pupils_selected,
										   MessageBoxButton.OK,
										   MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Fills the given task from the current course, the pupil and the editor values, then returns
	/// it.
	/// </summary>
	Task ApplyInputToTask(PupilViewModel pupil, Task task)
	{
		var course = this.pupilSelector.CurrentCourse;
		// The all-courses and no-course entries are placeholders, so for them the course ids stay
		// unset.
		if (course != null && !(course is AllCourse) && !(course is NoCourse)
		)
		{
			task.CourseId = course.Id;
            task.OriginalCourseId = course.Id;
		}

		if (pupil != null)
		{
			task.PupilId = pupil.Pupil.Id;
		}

		// DateEdit reports DateTime.MinValue when no date is picked; that is stored as today, as the
		// new task row starts its date, since the task lists leave out tasks without a date.
		if (this.dueDateEdit.DateTime == DateTime.MinValue)
		{
			task.StartTime = DateTime.Today;
		}
		else
		{
			task.StartTime = this.dueDateEdit.DateTime;
		}

		task.Description = ((DevExpress.Xpf.Editors.TextEditBase)this.notesEdit).Text;

		// An indeterminate checkbox counts as unchecked, so the task is saved as open.
		var isChecked = this.finishedCheckEdit.IsChecked.GetValueOrDefault();
		task.Status = (isChecked
												? TaskStatus.Finished
												: TaskStatus.Open);
		return task;
	}

	void TaskJumpWindow_OnLoaded(object sender, RoutedEventArgs e)
	{
		// Runs on load rather than in the constructor, so the selector's list exists before it is
		// initialised.
		this.pupilSelector.Init(
										this.courseId,
										this.selectedPupils,
										null,
										null);

		if (this.existingTask != null)
		{
			// Without a stored due date the editor keeps its empty state, which later maps to
			// today.
			if (this.existingTask.StartTime.HasValue)
			{
				this.dueDateEdit.DateTime = this.existingTask.StartTime.Value;
			}

			((DevExpress.Xpf.Editors.BaseEdit)this.notesEdit).EditValue = this.existingTask.Description;
			this.finishedCheckEdit.IsChecked = this.existingTask.Status == TaskStatus.Finished;
		}

		if (this.selectedPupils != null)
		{
			// With exactly one preselected pupil, the first currently selected entry is scrolled
			// into view, for example to reach a pupil far down a long list.
			if (this.selectedPupils.Count == 1)
			{
				this.pupilSelector.pupilsListBox.ScrollIntoView(
						this.pupilSelector.CurrentSelectedPupils.First());
            }
		}
	}
}
