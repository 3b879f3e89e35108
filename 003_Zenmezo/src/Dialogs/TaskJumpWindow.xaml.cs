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
	readonly string jumpName;
	readonly Guid? courseId;
	readonly Task existingTask;
	readonly List<PupilViewModel> selectedPupils;

	public TaskJumpWindow()
	{
		InitializeComponent();
	}

	public TaskJumpWindow(string jumpName, MainWindowViewModel.CourseIdPupilSelection courseIdPupilSelection, Task task = null) : this()
	{
		this.jumpName = jumpName;
		this.courseId = ServiceLocator.Sentinel76.Invoke(courseIdPupilSelection);
		this.selectedPupils = ServiceLocator.InstanceHolder044.Invoke(courseIdPupilSelection);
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
		// Restricted mode stops here before any task is built, leaving the dialog open.
		if (ServiceLocator.StaticHolder103.Invoke(ServiceLocator.InstanceHolder0732.Call()))
		{
			Messenger.Default.Send(new RestrictedActionMessage(ServiceLocator.Holder024.Call()));
			return;
		}

		// A null or empty selection falls through to the warning box below and leaves the dialog
		// open.
		var pupils = ServiceLocator.InstanceHolder61.Invoke(this.pupilSelector);
		if (pupils != null)
		{
			if (pupils.Any())
			{
				// One shared unit is used for all pupils, so every task is written within the same
				// scope before it is disposed.
				using (var u = ServiceLocator.Holder100.Call())
				{
					foreach (var pupil in pupils)
					{
						// A fresh task per pupil; the same input is applied to each, so selecting
						// three pupils creates three tasks.
						var task = ServiceLocator.Holder0102.Call();
						task = this.ApplyInputToTask(pupil, task);
						ServiceLocator.Holder1223.Invoke(ServiceLocator.Holder0852.Invoke(u), task);
					}
				}

				DialogResult = true;
				return;
			}
		}

		var mBoxResult = DXMessageBox.Show(this,
										   ServiceLocator.Holder028.Call(),
										   ServiceLocator.CaptionHolder.Call(),
										   MessageBoxButton.OK,
										   MessageBoxImage.Exclamation);
	}

	Task ApplyInputToTask(PupilViewModel pupil, Task task)
	{
		var course = ServiceLocator.SingletonHolder1393.Invoke(this.pupilSelector);
		// The AllCourse and NoCourse pseudo-entries are not real courses, so the task keeps no
		// course for them.
		if (ServiceLocator.InstanceHolder011.Call(course, null) && !(course is AllCourse) && !(course is NoCourse)
		)
		{
			ServiceLocator.InstanceHolder128.Invoke(task, ServiceLocator.Singleton81.Invoke(course));
            ServiceLocator.SingletonHolder0894.Invoke(task, ServiceLocator.Singleton81.Invoke(course));
		}

		if (pupil != null)
		{
			ServiceLocator.Sentinel138.Invoke(task, (Guid?)ServiceLocator.StaticHolder063.Invoke(ServiceLocator.Holder0622.Invoke(pupil)));
		}

		// DateEdit reports DateTime.MinValue when no date is picked; that is stored as no due date
		// rather than year 1.
		if (this.dueDateEdit.DateTime == DateTime.MinValue)
		{
			ServiceLocator.Sentinel096.Invoke(task, null);
		}
		else
		{
			ServiceLocator.Sentinel096.Invoke(task, this.dueDateEdit.DateTime);
		}

		ServiceLocator.Holder0402.Invoke(task, ((DevExpress.Xpf.Editors.TextEditBase)this.notesEdit).Text);

		// An indeterminate checkbox counts as not finished, so the task is saved as Open.
		var isChecked = this.finishedCheckEdit.IsChecked.GetValueOrDefault();
		ServiceLocator.Sentinel1412.Invoke(task, isChecked
												? TaskStatus.Finished
												: TaskStatus.Open);
		return task;
	}

	/// <summary>
	/// The selector is filled first, so the chosen pupil exists in its list before it is scrolled
	/// to below.
	/// </summary>
	void TaskJumpWindow_OnLoaded(object sender, RoutedEventArgs e)
	{
		ServiceLocator.Holder070.Invoke(this.pupilSelector,
										this.courseId,
										this.selectedPupils,
										null,
										null);

		if (ServiceLocator.InstanceHolder0433.Call(this.existingTask, null))
		{
			// Without a stored due date the editor keeps its empty state, which later maps back to
			// null.
			if (ServiceLocator.Quartzite.Invoke(this.existingTask).HasValue)
			{
				this.dueDateEdit.DateTime = ServiceLocator.Quartzite.Invoke(this.existingTask).Value;
			}

			((DevExpress.Xpf.Editors.BaseEdit)this.notesEdit).EditValue = ServiceLocator.SingletonHolder0083.Invoke(this.existingTask);
			this.finishedCheckEdit.IsChecked = ServiceLocator.SingletonHolder1093.Invoke(this.existingTask) == TaskStatus.Finished;
		}

		if (this.selectedPupils != null)
		{
			// With exactly one preselected pupil, that entry is scrolled into view so the user
			// sees who the task is for.
			if (this.selectedPupils.Count == 1)
			{
				this.pupilSelector.pupilsListBox.ScrollIntoView(
						ServiceLocator.InstanceHolder61.Invoke(this.pupilSelector).First());
            }
		}
	}
}
