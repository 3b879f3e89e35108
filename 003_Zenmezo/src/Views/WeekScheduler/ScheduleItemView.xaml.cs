/*
 * Hosts one schedule item together with its context menu and edit-mode keys. On load, the item's
 * view model moves to the inner mainContent element, and the control's own DataContext becomes a
 * ScheduleItemViewDataContext, so the control's bindings reach the week-scheduler commands through
 * the item. Menu clicks pass mainContent's DataContext to command properties that the parent sets.
 * Enter and Escape run the save and cancel commands, and closing the edit popup commits through
 * the item's AcceptCommand. The control watches the item's IsEditing to switch between the view
 * and edit templates.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Helpers;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.WeekScheduler;
using DevExpress.Mvvm;

namespace Zenmezo.Views.WeekScheduler
{

	public partial class ScheduleItemView : UserControl
	{
		public ScheduleItemView()
		{
			InitializeComponent();
			// Loaded can fire again when the control re-enters the visual tree, so everything done
			// in OnThisLoaded has to tolerate repeated calls.
			Loaded += OnThisLoaded;
		}
		/// <summary>
		/// Backing field for OriginalDataContext; it keeps the item view model after DataContext is
		/// replaced.
		/// </summary>
		private ScheduleItemViewModel _OriginalDataContext = null;
		/// <summary>
		/// A null result is not cached and is retried on the next read. After load, DataContext no
		/// longer holds the item, so the first non-null read must happen before that replacement,
		/// as OnThisLoaded ensures.
		/// </summary>
		public ScheduleItemViewModel OriginalDataContext => _OriginalDataContext ?? (_OriginalDataContext = (this.DataContext is ScheduleItemViewModel
												 ? this.DataContext as ScheduleItemViewModel
												 : null));

		/// <summary>
		/// Collections the parent can bind in; both ItemCourses and ItemSchoolSubjects default to
		/// null.
		/// </summary>
		public static readonly DependencyProperty ItemCoursesProperty =
			DependencyProperty.Register("ItemCourses",
										typeof(IEnumerable), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		public static readonly DependencyProperty ItemSchoolSubjectsProperty =
			DependencyProperty.Register("ItemSchoolSubjects",
										typeof(IEnumerable), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		/// <summary>
		/// Commands set by the parent. Each defaults to null, and the click and key handlers check
		/// for null, so an unset command simply does nothing.
		/// </summary>
		public static readonly DependencyProperty CopyCommandProperty =
			DependencyProperty.Register("CopyCommand",
										typeof(ICommand), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		public static readonly DependencyProperty CutCommandProperty =
			DependencyProperty.Register("CutCommand",
										typeof(ICommand), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		public static readonly DependencyProperty DeleteCommandProperty =
			DependencyProperty.Register("DeleteCommand",
										typeof(ICommand), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		public static readonly DependencyProperty CancelEditCommandProperty =
			DependencyProperty.Register("CancelEditCommand",
										typeof(ICommand), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		public static readonly DependencyProperty SaveEditCommandProperty =
			DependencyProperty.Register("SaveEditCommand",
										typeof(ICommand), typeof(ScheduleItemView),
										new UIPropertyMetadata(null));

		/// <summary>
		/// These four properties share their names with the ones on ScheduleItemViewDataContext,
		/// which read the same commands from the item's WeekSchedulerViewModel.
		/// </summary>
		public static readonly DependencyProperty DeleteWeekschedulerCommandProperty = DependencyProperty.Register(
				"DeleteWeekschedulerCommand", typeof(ICommand), typeof(ScheduleItemView), new PropertyMetadata(default(ICommand)));

		public static readonly DependencyProperty CopyWeekschedulerCommandProperty = DependencyProperty.Register(
				"CopyWeekschedulerCommand", typeof(ICommand), typeof(ScheduleItemView), new PropertyMetadata(default(ICommand)));

		public static readonly DependencyProperty PasteWeekschedulerCommandProperty = DependencyProperty.Register(
				"PasteWeekschedulerCommand", typeof(ICommand), typeof(ScheduleItemView), new PropertyMetadata(default(ICommand)));

		public static readonly DependencyProperty PasteWeekschedulerOnlyWithCaptionCommandProperty = DependencyProperty.Register(
				"PasteWeekschedulerOnlyWithCaptionCommand", typeof(ICommand), typeof(ScheduleItemView), new PropertyMetadata(default(ICommand)));

		public IEnumerable ItemCourses
		{
			get { return (IEnumerable)GetValue(ItemCoursesProperty); }
			set { SetValue(ItemCoursesProperty, value); }
		}

		public IEnumerable ItemSchoolSubjects
		{
			get { return (IEnumerable)GetValue(ItemSchoolSubjectsProperty); }
			set { SetValue(ItemSchoolSubjectsProperty, value); }
		}

		public ICommand CopyCommand
		{
			get { return (ICommand)GetValue(CopyCommandProperty); }
			set { SetValue(CopyCommandProperty, value); }
		}

		public ICommand CutCommand
		{
			get { return (ICommand)GetValue(CutCommandProperty); }
			set { SetValue(CutCommandProperty, value); }
		}

		public ICommand DeleteCommand
		{
			get { return (ICommand)GetValue(DeleteCommandProperty); }
			set { SetValue(DeleteCommandProperty, value); }
		}

		public ICommand CancelEditCommand
		{
			get { return (ICommand)GetValue(CancelEditCommandProperty); }
			set { SetValue(CancelEditCommandProperty, value); }
		}

		public ICommand SaveEditCommand
		{
			get { return (ICommand)GetValue(SaveEditCommandProperty); }
			set { SetValue(SaveEditCommandProperty, value); }
		}

		public ICommand DeleteWeekschedulerCommand
		{
			get => (ICommand)GetValue(DeleteWeekschedulerCommandProperty);
			set => SetValue(DeleteWeekschedulerCommandProperty, value);
		}


		public ICommand CopyWeekschedulerCommand
		{
			get => (ICommand)GetValue(CopyWeekschedulerCommandProperty);
			set => SetValue(CopyWeekschedulerCommandProperty, value);
		}

		public ICommand PasteWeekschedulerCommand
		{
			get => (ICommand)GetValue(PasteWeekschedulerCommandProperty);
			set => SetValue(PasteWeekschedulerCommandProperty, value);
		}

		public ICommand PasteWeekschedulerOnlyWithCaptionCommand
		{
			get => (ICommand)GetValue(PasteWeekschedulerOnlyWithCaptionCommandProperty);
			set => SetValue(PasteWeekschedulerOnlyWithCaptionCommandProperty, value);
		}

		/// <summary>
		/// A non-null EditValue must be a Subject, because any other type makes the cast throw. A
		/// blank or whitespace name leaves Handled false, so the editor keeps its own text.
		/// </summary>
		private void edit_CustomDisplayText(object sender, DevExpress.Xpf.Editors.CustomDisplayTextEventArgs e)
		{
			if (e.EditValue == null) return;

			var textToDisplay = (Subject)e.EditValue;

			if (!string.IsNullOrWhiteSpace(textToDisplay.Name))
			{
				e.DisplayText = textToDisplay.Name;
				e.Handled = true;
			}
		}

		/// <summary>
		/// The order matters: OriginalDataContext is read, and so cached, while DataContext still
		/// holds the item, and only then is DataContext replaced.
		/// </summary>
		private void OnThisLoaded(object sender, RoutedEventArgs e)
		{
			mainContent.DataContext = OriginalDataContext;
			this.DataContext = new ScheduleItemViewDataContext(this);
			SubscribeToViewModelPropertyChanged();
		}

		/// <summary>
		/// "Go to course" is offered only for an item that belongs to a course.
		/// </summary>
		private void ContextMenu_Opening(object sender, ContextMenuEventArgs e)
		{
			// Both the menu item and its separator are hidden together, so no lone separator is
			// left behind.
			GoToCourseItem.Visibility = GoToCourseSeparator.Visibility = OriginalDataContext?.CourseId != null ? Visibility.Visible : Visibility.Collapsed;
		}

		private void SetCutCopyCommandsBindings()
		{
		}

		/// <summary>
		/// The template selector runs only when the content changes, so the template is picked
		/// again whenever the item enters or leaves editing.
		/// </summary>
		private void SubscribeToViewModelPropertyChanged()
		{
			// Removing the handler before adding it means repeated Loaded events still leave
			// exactly one subscription.
			if (OriginalDataContext == null) return;
			OriginalDataContext.PropertyChanged -= OnItemPropertyChanged;
			OriginalDataContext.PropertyChanged += OnItemPropertyChanged;
		}

		private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// ContentTemplateSelector has to be set on mainContent, because this line calls it
			// directly.
			if (e.PropertyName == "IsEditing")
				mainContent.ContentTemplate = mainContent.ContentTemplateSelector.SelectTemplate(OriginalDataContext, mainContent);
		}

		private void CopyMenuItemClick(object sender, RoutedEventArgs e)
		{
			// Copy, Cut and Delete all receive the item view model held by mainContent, not this
			// control's replaced DataContext.
			if (CopyCommand != null) CopyCommand.Execute(mainContent.DataContext);
		}

		private void CutMenuItemClick(object sender, RoutedEventArgs e)
		{
			if (CutCommand != null) CutCommand.Execute(mainContent.DataContext);
		}

		private void DeleteMenuItemClick(object sender, RoutedEventArgs e)
		{
			if (DeleteCommand != null) DeleteCommand.Execute(mainContent.DataContext);
		}

		private void ExecuteCancelEditCommand()
		{
			if (CancelEditCommand != null)
			{
				// Cancel runs only when the command allows it for this item, and the save method
				// below follows the same check.
				if (CancelEditCommand.CanExecute(mainContent.DataContext))
					CancelEditCommand.Execute(mainContent.DataContext);
			}
		}

		private void ExecuteSaveEditCommand()
		{
			if (SaveEditCommand != null)
			{
				if (SaveEditCommand.CanExecute(mainContent.DataContext))
					SaveEditCommand.Execute(mainContent.DataContext);
			}
		}

		/// <summary>
		/// Enter pressed inside a TextBox stays with the text box and does not save. Escape cancels
		/// no matter which element has focus.
		/// </summary>
		private void EditMode_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
				if (!(e.OriginalSource is TextBox))
					ExecuteSaveEditCommand();

			if (e.Key == Key.Escape)
				ExecuteCancelEditCommand();
		}

		private void PrintMenuItem_OnClick(object sender, RoutedEventArgs e)
		{
            // Broadcasts a PrintReportMessage with no data on the default DevExpress messenger,
            // and whatever code has registered for it handles the printing.
            DevExpress.Mvvm.Messenger.Default.Send(new PrintReportMessage());
		}

		private void GoToCourseMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// A CourseItemViewModel is built for every course before the match on Course.Id, and
			// the first match wins.
			var main = MainWindowViewModel.TryToGetGlobalMainWindowViewModel();
			// When no course matches the item's CourseId, SelectedCourseItem is set to null.
			var course = ZenmezoService.Instance.AllCourses.Select(x => new CourseItemViewModel(x)).FirstOrDefault(x => x.Course.Id == OriginalDataContext.CourseId);
			main.SelectedCourseItem = (course);
		}

		private void EditPopup_Closed(object sender, EventArgs e)
		{
			// Any close of the popup, however it happens, commits the item through AcceptCommand,
			// and CanExecute is not consulted first.
			OriginalDataContext.AcceptCommand.Execute(null);
		}
	}

	/// <summary>
	/// Placed as this control's DataContext after load so bindings reach the parent's
	/// week-scheduler commands. It reads them on every access through OriginalDataContext.WeekSchedulerViewModel,
	/// which must not be null.
	/// </summary>
	public class ScheduleItemViewDataContext
	{
		/// <summary>
		/// Keeps only the view, and the commands below are looked up through it each time they are
		/// read.
		/// </summary>
		public ScheduleItemViewDataContext(ScheduleItemView scheduleItemView)
		{
			ScheduleItemView = scheduleItemView;

		}

		private ScheduleItemView _ScheduleItemView = null;

		public ScheduleItemView ScheduleItemView
		{
			get { return _ScheduleItemView; }
			private set { _ScheduleItemView = value; }
		}

		/// <summary>
		/// No change notification is raised here, so a binding picks up a replaced command only if
		/// the binding is evaluated again.
		/// </summary>
		public ICommand DeleteWeekschedulerCommand => ScheduleItemView.OriginalDataContext.WeekSchedulerViewModel.DeleteWeekSchedulerCommand;
		public ICommand CopyWeekschedulerCommand => ScheduleItemView.OriginalDataContext.WeekSchedulerViewModel.CopyWeekSchedulerCommand;
		public ICommand PasteWeekschedulerCommand => ScheduleItemView.OriginalDataContext.WeekSchedulerViewModel.PasteWeekSchedulerCommand;
		public ICommand PasteWeekschedulerOnlyWithCaptionCommand => ScheduleItemView.OriginalDataContext.WeekSchedulerViewModel.PasteWeekSchedulerOnlyWithCaptionsCommand;
	}
}
