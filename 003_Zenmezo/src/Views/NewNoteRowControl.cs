/*
 * Provides the editor row for entering a new note, backed by a NewNoteRowViewModel that the
 * control creates itself and uses as its DataContext. PupilAndCourse sizes two layout columns, and
 * CurrentEvaluation is passed on to the view model. Hiding the row clears the view model's values,
 * and showing it focuses the note text box. A PupilCourseVisibility message replays the reveal
 * storyboard.
 */
namespace Zenmezo.Views {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using DevExpress.Mvvm;
	using Zenmezo.DataAccess.Entities;
	using DevExpress.Xpf.Grid;
	using Zenmezo.Properties;
	using System.Windows.Threading;
	using Singletons;
	using Zenmezo.ViewModels;

	/// <summary>
	/// Interaction logic for NewNoteRowControl.xaml
	/// </summary>
	public partial class NewNoteRowControl {
		private readonly NewNoteRowViewModel _vm;
		/// <summary>
		/// The change callback runs only when the value moves away from this default of true, so
		/// the constructor applies the matching column widths itself.
		/// </summary>
		public static readonly DependencyProperty PupilAndCourseProperty =
			DependencyProperty.Register("PupilAndCourse", typeof(bool), typeof(NewNoteRowControl),	new UIPropertyMetadata(true, OnShowPupilAndCourse));
		public static readonly DependencyProperty CurrentEvaluationProperty =
			DependencyProperty.Register("CurrentEvaluation", typeof(Zenmezo.ViewModels.Wrappers.EvaluationItem), typeof(NewNoteRowControl),	new UIPropertyMetadata(null, OnCurrentEvaluation));
		public NewNoteRowControl() {
			// DataContext is set before InitializeComponent, so the view model is already in place
			// when the XAML loads.
			_vm = new NewNoteRowViewModel(this);
			DataContext = _vm;
			InitializeComponent();
			// Unless the row is told to hide them, the Pupil and Course columns share the width.
			if (PupilAndCourse) {
				FirstColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
				SecondColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
			}
			// The message content is unused, and each PupilCourseVisibility message restarts the
			// reveal animation on this control.
			Messenger.Default.Register<PupilCourseVisibility>(this, visibility => RevealStoryboard.Begin(this));
		}
		private void NewNoteRowControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// Hiding clears the view model so the row starts empty when it is shown again.
			if (!IsVisible) {
				_vm.ClearValues();
				return;
			}
			SetFocus();
		}
		public void SetFocus() {
			// We need to use beginInvoke for the focus to work.
			var action = Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
				NoteTextEdit.Focus();
				Keyboard.Focus(NoteTextEdit);
			}));
		}
		private Storyboard RevealStoryboard => (Storyboard)Resources["RevealStoryboard"];
		public bool PupilAndCourse {
			get { return (bool)GetValue(PupilAndCourseProperty); }
			set {SetValue(PupilAndCourseProperty, value);}
		}
		private static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var noteControl = d as NewNoteRowControl;
			if (noteControl == null) {
				return;
			}
			// True gives both columns the star widths of the constructor again and false collapses
			// them to 0.
			if ((bool)e.NewValue) {
				noteControl.FirstColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
				noteControl.SecondColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
			} else {
				noteControl.FirstColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(0));
				noteControl.SecondColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(0));
			}
		}
		private static void OnCurrentEvaluation(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var noteControl = d as NewNoteRowControl;
			if (noteControl == null) {
				return;
			}
			// A null value, or one that is not an EvaluationItem, leaves the view model's
			// Evaluation null.
			noteControl._vm.Evaluation = e.NewValue as Zenmezo.ViewModels.Wrappers.EvaluationItem;
		}
		public Zenmezo.ViewModels.Wrappers.EvaluationItem CurrentEvaluation {
			get { return (Zenmezo.ViewModels.Wrappers.EvaluationItem)GetValue(CurrentEvaluationProperty); }
			set { SetValue(CurrentEvaluationProperty, value); }
		}
	}
}
