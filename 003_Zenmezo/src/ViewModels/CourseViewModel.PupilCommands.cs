/*
 * A course workspace view model's pupil commands, its saving and its workspace members. Each
 * command is built on its first get, cached in a field and paired with a can-execute predicate.
 * Save writes the absences, the seating planner, the course, the teachers and the current pupil,
 * in that order. Pupils are added by hand, by clipboard import or by the insert dialog. Each of
 * these paths ends by sending ZenmezoServicePupilsChanged and ZenmezoServiceActiveItemsChanged, so
 * that other listeners can reload.
 */
namespace Zenmezo.ViewModels
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using DevExpress.Mvvm;
	using Zenmezo.Dialogs;
	using Zenmezo.Dialogs.Options;
	using Zenmezo.Views;
	using System.Collections.Generic;
	using DataAccess;
	using ViewModels.Absences;
	using DataAccess.Entities;
	using log4net;
	using System.Windows.Threading;
	using Messages;
	using System.Collections;
	using Cyterix.Wpf.Mvvm.ViewModels;
	using System.Collections.Concurrent;
	using Extensions;
	using Singletons;

	public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
	{
		public string Title => Course.Name;

		/// <summary>
		/// The pack URI points into the application's resources, and every get builds a new Uri.
		/// </summary>
		public Uri Icon => new Uri("pack://application:,,,/Icons/student-gray-stroke.ico", UriKind.Absolute);

		public ICommand CloseCommand { get => closeCommand; private set => closeCommand = value; }

		public DelegateCommand<IWorkspaceView> PrintCommand => null;

		/// <summary>
		/// The command is built on the first get and cached in saveCommand, so every later get
		/// returns the same instance.
		/// </summary>
		public ICommand SaveCommand
		{
			get
			{
				if (saveCommand == null)
					saveCommand = new DelegateCommand(Save);
				return saveCommand;
			}
		}

		public override void Save()
		{
			// Only one absence set is written. While the absence view is hidden, the current
			// pupil's absences are saved; otherwise the course-wide ones are. Null view models are
			// skipped.
			if (!IsAbsenceViewVisible)
			{
				PupilViewModel pupilViewModel = CurrentPupilViewModel;
				pupilViewModel?.AbsencesViewModel?.SaveModifiedAbsences();
			}
			else
			{
				CourseAbsencesViewModel absencesViewModel = AbsencesVM;
				absencesViewModel?.SaveModifiedAbsences();
			}
			SeatingPlannerVM?.SaveSeatingPlanner();

			// The course is written only when it is dirty and has a non-empty name.
			// IsModified = false runs only on that path, so otherwise the view model stays dirty.
			if (IsModified)
			{
				if (!string.IsNullOrEmpty(Course.Name))
				{
					if (IsModified)
					{
						using (UnitOfWork unitOfWork = new UnitOfWork())
						{
							unitOfWork.CourseRepository.Update(Course);
							IsModified = false;
						}
					}
				}
			}

			using (UnitOfWork unitOfWork = new UnitOfWork())
			{
				// The statistics notifications are raised only when a main window view model can
				// be found.
				if (MainWindowViewModel.TryToGetGlobalMainWindowViewModel() != null)
					UpdateStatistics();
			}

			foreach (TeacherViewModel teacher in Teachers)
				teacher.Save();

			if (CurrentPupilViewModel != null)
				CurrentPupilViewModel.Save();
		}

		public override void RefreshItem()
		{
			// FirstOrDefault leaves Entity null when no stored course has this Id.
			using (UnitOfWork unitOfWork = new UnitOfWork())
				Entity = unitOfWork.CourseRepository.GetAll().FirstOrDefault(o => o.Id == Course.Id);
		}

		public bool Closed { get => closed; set => closed = value; }

		public IWorkspaceView CurrentView
		{
			get => globalCourseView;
			// The "as" cast stores null for any view that is not a GlobalCourseView.
			set => globalCourseView = value as GlobalCourseView;
		}

		/// <summary>
		/// Nothing is recomputed here. The three change notifications only make bindings read those
		/// properties again.
		/// </summary>
		public void UpdateStatistics()
		{
			RaisePropertyChanged(nameof(GenderItemList));
			RaisePropertyChanged(nameof(NewPupilGenderItem));
			RaisePropertyChanged(nameof(NewPupilLastName));
		}

		private void AddPupil()
		{
			// Adding a pupil is refused while the licence restricts new items. The user gets a
			// RestrictedActionMessage instead, and nothing is stored.
			if (ZenmezoService.Instance.IsRestricted)
			{
				Messenger.Default.Send(
					new RestrictedActionMessage(Properties.Resources.RestrictionMessage_AddPupil_You_are_not_allowed_to_insert_additional_pupils_));
				return;
			}

			// Only the first name is required, and the last name may stay empty. An empty first
			// name sends EmptyReportContext and stores nothing.
			if (string.IsNullOrEmpty(NewPupilName))
			{
				if (string.IsNullOrEmpty(NewPupilName))
				{
					Messenger.Default.Send(new EmptyReportContext());
					return;
				}
			}

			Pupil pupil;
			CourseToPupil courseToPupil;

			// The pupil and its CourseToPupil link are saved in one unit of work, with the pupil
			// first, because the link is built from it.
			using (UnitOfWork unitOfWork = new UnitOfWork())
			{
				pupil = new Pupil();
				pupil.Name = NewPupilName;
				pupil.LastName = NewPupilLastName;
				// The gender comes from the selected GenderItem's Gender.
				pupil.Gender = NewPupilGenderItem.Gender;
				unitOfWork.PupilRepository.Save(pupil);

				courseToPupil = new CourseToPupil(Course, pupil);
				unitOfWork.CourseToPupilRepository.Save(courseToPupil);
			}
			// These notifications are sent after the unit of work has been disposed.
			Messenger.Default.Send(new ZenmezoServicePupilsChanged());
			Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());

			// The new view model gets this course as its back-reference and is appended to Pupils.
			PupilViewModel pupilViewModel = new PupilViewModel(pupil) { CurrentCourseViewModel = this };
			Pupils.Add(pupilViewModel);

			// Eingabefelder zurücksetzen & Messages
			NewPupilName = string.Empty;
			NewPupilLastName = string.Empty;

			Messenger.Default.Send(new EmptyReportContext());
			pupilViewModel.Save();

			Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());
		}

		/// <summary>
		/// The gender choices come from the ZenmezoService singleton.
		/// </summary>
		public IEnumerable<GenderItem> GenderItemList => ZenmezoService.Instance.GenderItemList;

		public string NewPupilLastName
		{
			get => newPupilLastName;
			// Setting an equal value returns early. Any real change sets IsModified, so the next
			// Save writes the course. For example, typing "A" and then clearing it marks the view
			// model dirty twice.
			set
			{
				if (newPupilLastName == value)
					return;

				IsModified = true;
				newPupilLastName = value;
				RaisePropertyChanged(() => NewPupilLastName);
			}
		}

		public string NewPupilName
		{
			get => newPupilName;
			set
			{
				if (newPupilName == value)
					return;

				IsModified = true;
				newPupilName = value;
				RaisePropertyChanged(() => NewPupilName);
			}
		}

		public GenderItem NewPupilGenderItem
		{
			// Single throws when no item, or more than one item, in GenderItemList has the stored
			// gender.
			get => GenderItemList.Single(o => o.Gender == defaultGender);
			set
			{
				// The value must not be null. Items are compared by Gender only, so a different
				// GenderItem with the same gender changes nothing.
				if (defaultGender == value.Gender)
					return;

				IsModified = true;
				defaultGender = value.Gender;
				RaisePropertyChanged("NewPupilGenderItem");
			}
		}

		public ICommand ImportPupilsFromClipboardCommand
		{
			get
			{
				if (importPupilsFromClipboardCommand == null)
					importPupilsFromClipboardCommand = new DelegateCommand(ImportPupilsFromClipboard, IsDisplayModeOne);
				return importPupilsFromClipboardCommand;
			}
		}

		private void ImportPupilsFromClipboard()
		{
			// The current pupil is saved before the dialog opens.
			if (CurrentPupilViewModel != null)
				CurrentPupilViewModel.Save();

			ImportPupilsWindow window = new ImportPupilsWindow(this);
			window.Owner = Application.Current.MainWindow;
			window.ShowDialog();
			// Pupils are reloaded only if the dialog reports an import. ResetPupils runs between
			// the two messages.
			if (window.ArePupilsImported)
			{
				Messenger.Default.Send(new ZenmezoServicePupilsChanged());
				ResetPupils();
				Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());
			}
		}

		public ICommand AddPupilCommand
		{
			get
			{
				if (addPupilCommand == null)
					addPupilCommand = new DelegateCommand(AddPupil, IsDisplayModeTwo);
				return addPupilCommand;
			}
		}

		public ICommand InsertPupilsCommand
		{
			get
			{
				if (insertPupilsCommand == null)
					insertPupilsCommand = new DelegateCommand(InsertPupils, IsDisplayModeThree);
				return insertPupilsCommand;
			}
		}

		private void InsertPupils()
		{
			InsertPupilsWindow window = new InsertPupilsWindow(SeatingPlannerVM, Course, Pupils);
			window.Owner = Application.Current.MainWindow;
			bool? saved = window.ShowDialog();
			// ShowDialog returns false or null on cancel or close, and then nothing is refreshed.
			if (saved == true)
			{
				Messenger.Default.Send(new ZenmezoServicePupilsChanged());
				ResetPupils();
				Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());
			}
		}

		public DelegateCommand EditMarkOptionsCommand
		{
			get
			{
				if (editMarkOptionsCommand == null)
					editMarkOptionsCommand = new DelegateCommand(EditMarkOptions, IsDisplayModeFour);
				return editMarkOptionsCommand;
			}
		}

		/// <summary>
		/// The options dialog opens on its Marks category. RefreshMessage is sent whatever the
		/// dialog's result.
		/// </summary>
		private void EditMarkOptions()
		{
			OptionsWindow window = new OptionsWindow();
			window.Owner = Application.Current.MainWindow;
			window.ShowDialog(OptionsWindow.OptionCategory.Marks);
			Messenger.Default.Send(new RefreshMessage(this));
		}

		public ICommand OpenCourseInfoCommand
		{
			get
			{
				if (openCourseInfoCommand == null)
					openCourseInfoCommand = new DelegateCommand(ShowCourseInfo, IsDetailView);
				return openCourseInfoCommand;
			}
		}

		private void ShowCourseInfo()
		{
			var courseInfoWindow = new CourseInfoWindow { Owner = Application.Current.MainWindow };
			// The course info view model gets the course Id and a copy of Pupils made by ToList.
			courseInfoWindow.DataContext = new CourseInfoViewModel(Course.Id, Pupils.ToList()) { View = courseInfoWindow };
			// NotifyCourseChanged runs only when the dialog returns true.
			if (courseInfoWindow.ShowDialog() == true)
				NotifyCourseChanged();
		}

		private bool IsDetailView() => IsNormalView;

		public ICommand ShowPupilInputPanelCommand
		{
			get
			{
				if (showPupilInputPanelCommand == null)
					showPupilInputPanelCommand = new DelegateCommand(SetIsEditing, IsEditingAllowed);
				return showPupilInputPanelCommand;
			}
		}

		public ICommand SelectAllPupilsCommand
		{
			get
			{
				if (selectAllPupilsCommand == null)
					selectAllPupilsCommand = new DelegateCommand(ApplyBusyState, HasPupils);
				return selectAllPupilsCommand;
			}
		}

		/// <summary>
		/// Every pupil's IsChecked is set to the given value. A null Pupils does nothing.
		/// </summary>
		private void SetAllPupilsSelected(bool value)
		{
			if (Pupils != null)
				foreach (PupilViewModel viewModel in Pupils)
					viewModel.IsChecked = value;
		}

		public DelegateCommand UndoArchivePupilsCommand
		{
			get
			{
				if (undoArchivePupilsCommand == null)
					undoArchivePupilsCommand = new DelegateCommand(UndoArchivePupils, CanUndoArchivePupils);
				return undoArchivePupilsCommand;
			}
		}

		private void UndoArchivePupils()
		{
			if (Pupils == null)
				return;

			// The wait text depends on the count of all pupils: exactly 1 chooses the singular
			// text, and 0 or 2 or more choose the plural one.
			string messageText = Pupils.Count == 1 ? MessagesResources.PleaseWaitActionSingular : MessagesResources.PleaseWaitActionPlural;
			Messenger.Default.Send(new WaitingMessageContext(messageText));

			BackgroundWorker backgroundWorker = new BackgroundWorker();
			// The handlers are attached and Save runs synchronously before RunWorkerAsync starts
			// the background work.
			backgroundWorker.DoWork += UndoArchivePupilsInBackground;
			backgroundWorker.RunWorkerCompleted += OnUndoArchivePupilsCompleted;
			Save();
			backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Returns false for a null or empty list. Otherwise it returns true as soon as any pupil
		/// is checked.
		/// </summary>
		private bool CanUndoArchivePupils()
		{
			if (Pupils == null || Pupils.Count == 0)
				return false;

			return Pupils.Any(o => o.IsChecked);
		}

		/// <summary>
		/// The archive and undo/delete flags are opposites, all derived from IsAllCourse.
		/// </summary>
		public bool CanDoArchiveCourse => Course.IsAllCourse == false;
		public bool CanUndoArchiveCourse => Course.IsAllCourse;
		public bool CanDeleteArchivedCourse => Course.IsAllCourse;

		public DelegateCommand ArchivePupilsCommand
		{
			get
			{
				// The command is enabled through IsPupilAssignmentAllowed.
				if (archivePupilsCommand == null)
					archivePupilsCommand = new DelegateCommand(ArchivePupils, IsPupilAssignmentAllowed);
				return archivePupilsCommand;
			}
		}
	}
}
