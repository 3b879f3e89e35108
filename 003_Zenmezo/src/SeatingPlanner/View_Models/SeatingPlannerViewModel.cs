/*
 * Drives the seating plan of one course. On construction it loads that course's saved seat records
 * into a dictionary, copies them onto the course's pupil view models and first teacher, and puts
 * them all in one SeatingCollection. Two collection views over that one collection split it by
 * IsAssigned into placed seats and the unassigned palette, so each change to IsAssigned must be
 * followed by refreshing both views. A list of SeatingClone snapshots is rebuilt after loading and
 * after saving, and CancelChanges restores from it. Each command getter builds a new
 * DelegateCommand, so CanExecute is re-queried by raising change notifications for the command
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.SeatingPlanner.Helpers;
using Zenmezo.SeatingPlanner.Interfaces;
using Zenmezo.SeatingPlanner.Models;
using Zenmezo.SeatingPlanner.Views;
using Zenmezo.ViewModels;
using Zenmezo.Common;

namespace Zenmezo.SeatingPlanner.View_Models
{
	/// <summary>
	/// This couples the <see cref="SeatingPlannerControl" /> with the <see cref="SeatingCollection" />
	/// </summary>
	public class SeatingPlannerViewModel : Helpers.NotificationObject
	{
		public static double DragSpacing;

		#region (Private) Constructors

		/// <summary>
		/// _IsPrintingEnabled starts false, so printing is switched on here. VM must be assigned
		/// before InitializeSeatingPlanner, which reads its teachers, pupils and course id.
		/// </summary>
		public SeatingPlannerViewModel(CourseViewModel _VM)
		{
			this.IsPrintingEnabled = true;
			this.VM = _VM;
			this.InitializeSeatingPlanner();
		}

		#endregion (Private) Constructors

		#region (Public) Methods

		/// <summary>
		/// Move the pupil back into the unassigned pupils list
		/// </summary>
		/// <param name="pupil"></param>
		public void DropToUnassigned(PupilViewModel pupil)
		{
			pupil.IsAssigned = false;
			pupil.Angle = 0;
			pupil.IsChecked = false;
			pupil.PosX = 0;
			pupil.PosY = 0;

			// Both views filter on IsAssigned but only re-run their filters on Refresh. Without
			// these two calls the pupil would stay listed where it was.
			this.AssignedPupils.Refresh();
			this.OtherPupils.Refresh();
		}


		/// <summary>
		/// Assign the pupil to the seating chart
		/// </summary>
		/// <param name="pupil"></param>
		/// <param name="point"></param>
		public void DropToAssigned(ISeating pupil, Point point)
		{
			// Each drop resets the angle to 0. The point's coordinates are stored as given, with
			// no division by Scale or ContentScale.
			pupil.Angle = 0;
			pupil.IsAssigned = true;
			pupil.PosX = point.X;
			pupil.PosY = point.Y;
			this.AssignedPupils.Refresh();
			this.OtherPupils.Refresh();
		}

		#endregion (Public) Methods

		#region (Public) Properties

		/// <summary>
		/// Default pupil width
		/// </summary>
		public double PupilWidth { get; } = 60;

		/// <summary>
		/// Default pupil height
		/// </summary>
		public double PupilHeight { get; } = 60;

		/// <summary>
		/// Default teacher width
		/// </summary>
		public double TeacherWidth { get; } = 80;

		/// <summary>
		/// Default teacher height
		/// </summary>
		public double TeacherHeight { get; } = 80;

		/// <summary>
		/// Scaling Factor
		/// </summary>
		public double ContentScale
		{
			get
			{
				return _ContentScale;
			}
			set
			{
				// A write of the same value returns early, so bindings are not notified again.
				// Most setters in this class follow the same guard.
				if (_ContentScale == value) return;
				_ContentScale = value;
				RaisePropertyChanged(() => ContentScale);
			}
		}

		/// <summary>
		/// The scrollViewer Horizontal Position
		/// </summary>
		public double ContentOffsetX
		{
			get
			{
				return _ContentOffsetX;
			}
			set
			{
				if (_ContentOffsetX == value) return;
				_ContentOffsetX = value;
				RaisePropertyChanged(() => ContentOffsetX);
			}
		}

		/// <summary>
		/// The scrollViewer Vertical Position
		/// </summary>
		public double ContentOffsetY
		{
			get
			{
				return _ContentOffsetY;
			}
			set
			{
				if (_ContentOffsetY == value) return;
				_ContentOffsetY = value;
				RaisePropertyChanged(() => ContentOffsetY);
			}
		}

		/// <summary>
		/// The scrollViewer Viewport Width
		/// </summary>
		public double ContentViewportWidth
		{
			get
			{
				return _ContentViewportWidth;
			}
			set
			{
				if (_ContentViewportWidth == value) return;
				_ContentViewportWidth = value;
				RaisePropertyChanged(() => ContentViewportWidth);
			}
		}

		/// <summary>
		/// The scrollViewer Viewport Height
		/// </summary>
		public double ContentViewportHeight
		{
			get
			{
				return _ContentViewportHeight;
			}
			set
			{
				if (_ContentViewportHeight == value) return;
				_ContentViewportHeight = value;
				RaisePropertyChanged(() => ContentViewportHeight);
			}
		}

		public bool CanSelectAll
		{
			// Computed on every read. RefreshCommands raises its change notification so bindings
			// re-read it.
			get => CanSelect();
		}

		public bool IsSelectAll
		{
			get
			{
				return _IsSelectAll;
			}
			set
			{
				if (_IsSelectAll == value) return;
				_IsSelectAll = value;

				// SelectAll and ClearAll both call RefreshCommands, which may write IsSelectAll
				// again. The guard above stops that from recursing because _IsSelectAll is already
				// updated. Example: with no visible pupils, setting true checks nothing,
				// RefreshCommands counts 0 and writes false, so the property ends as false.
				if (_IsSelectAll)
				{
					SelectAll();
				}
				else
				{
					ClearAll();
				}

				RaisePropertyChanged(() => IsSelectAll);
			}
		}

		public bool IsRasterVisible
		{
			get
			{
				return _IsRasterVisible;
			}
			set
			{
				if (_IsRasterVisible == value) return;
				_IsRasterVisible = value;
				RaisePropertyChanged(() => IsRasterVisible);
			}
		}

		/// <summary>
		/// The minimum zoom scale
		/// </summary>
		public double MinSliderScale { get; } = Constants.SeatingPlanner.SliderMinValue;

		/// <summary>
		/// The maximum zoom scale
		/// </summary>
		public double MaxSliderScale { get; } = Constants.SeatingPlanner.SliderMaxValue;

		/// <summary>
		/// Main Teacher
		/// </summary>
		public TeacherViewModel MainTeacher { get; set; }

		internal static SeatingPlannerViewModel Instance { get; set; }

		/// <summary>
		/// The associated <see cref="SeatingPlannerControl" /> instance
		/// </summary>
		public SeatingPlannerControl Control
		{
			get
			{
				return _Control;
			}
			set
			{
				if (_Control == value) return;
				_Control = value;
				RaisePropertyChanged(() => Control);
			}
		}

		/// <summary>
		/// The viewModel from which it is initiated
		/// </summary>
		public CourseViewModel VM
		{
			get
			{
				return _VM;
			}
			set
			{
				if (_VM == value) return;
				_VM = value;
				RaisePropertyChanged(() => VM);
			}
		}

		/// <summary>
		/// The visual scale for the drawing area
		/// </summary>
		public double Scale
		{
			get
			{
				// A missing VM, or a stored scale equal to Constants.ZoomRateDefault, reads as
				// 1.0. Any other stored scale is returned unchanged.
				if (VM == null || this.VM.Course.Scale == Constants.ZoomRateDefault)
					return 1.0;
				return this.VM.Course.Scale;
			}
			set
			{
				if (this.VM.Course.Scale == value)
					return;
				// Only the rounded value is range-checked, while the unrounded value is what gets
				// stored. For example, 1.24 is checked as 1.2 but stored as 1.24.
				var newValue = Math.Round(value, 1);

				if (newValue >= Constants.ZoomRateMinimum && newValue <= Constants.ZoomRateMaximum)
					this.VM.Course.Scale = value;

				// Notifications are raised even when an out-of-range value left the course scale
				// unchanged, so bindings re-read Scale and fetch zoom commands with fresh
				// CanExecute results.
				RaisePropertyChanged(() => Scale);
				RaisePropertyChanged(() => ZoomInCommand);
				RaisePropertyChanged(() => ZoomOutCommand);
			}
		}

		/// <summary>
		/// Whether you can zoom out or not.
		/// </summary>
		public bool CanZoomOut
		{
			get
			{
				// Rounding keeps floating-point drift from repeated steps out of the limit check.
				// For example, 0.1 + 0.2 gives 0.30000000000000004, which rounds to 0.3.
				return (Math.Round(Scale, 1) > Constants.ZoomRateMinimum);
			}
		}

		/// <summary>
		/// Whether you can zoom in or not.
		/// </summary>
		public bool CanZoomIn
		{
			get
			{
				return (Math.Round(Scale, 1) < Constants.ZoomRateMaximum);
			}
		}

		/// <summary>
		/// The currently selected pupil
		/// </summary>
		public PupilViewModel SelectedPupil
		{
			get
			{
				return _SelectedPupil;
			}
			set
			{
				if (_SelectedPupil == value) return;
				_SelectedPupil = value;
				RaisePropertyChanged(() => SelectedPupil);
			}
		}

		/// <summary>
		/// Whether the plan is currently printing/being prepared
		/// </summary>
		public bool IsPrinting
		{
			get
			{
				return _IsPrinting;
			}
			set
			{
				if (_IsPrinting == value) return;
				_IsPrinting = value;
				RaisePropertyChanged(() => IsPrinting);
			}
		}

		/// <summary>
		/// Whether printing is enabled
		/// </summary>
		public bool IsPrintingEnabled
		{
			get
			{
				return _IsPrintingEnabled;
			}
			set
			{
				if (_IsPrintingEnabled == value) return;
				_IsPrintingEnabled = value;
				RaisePropertyChanged(() => IsPrintingEnabled);
				RaisePropertyChanged(() => PrintCommand);
			}
		}

		/// <summary>
		/// All pupils and the teacher of the seating plan
		/// </summary>
		public SeatingCollection PupilViewModels
		{
			get
			{
				return _PupilViewModels;
			}
			set
			{
				if (_PupilViewModels == value) return;
				_PupilViewModels = value;
				RaisePropertyChanged(() => PupilViewModels);
			}
		}

		/// <summary>
		/// The assigned pupils
		/// </summary>
		public ICollectionView AssignedPupils
		{
			get
			{
				return _AssignedPupils;
			}
			set
			{
				if (_AssignedPupils == value) return;
				_AssignedPupils = value;
				RaisePropertyChanged(() => AssignedPupils);
			}
		}

		/// <summary>
		/// The unassigned pupils
		/// </summary>
		public ICollectionView OtherPupils
		{
			get
			{
				return _OtherPupils;
			}
			set
			{
				if (_OtherPupils == value) return;
				_OtherPupils = value;
				RaisePropertyChanged(() => OtherPupils);
			}
		}

		/// <summary>
		/// Let's us clone the object in order to undo it later
		/// </summary>
		public List<SeatingClone> ClonedCollection
		{
			get
			{
				return _ClonedCollection;
			}
			set
			{
				if (_ClonedCollection == value) return;
				_ClonedCollection = value;
				RaisePropertyChanged(() => ClonedCollection);
			}
		}

		#endregion (Public) Properties

		#region (Private) Properties

		/// <summary>
		/// Saved seat records of this course, keyed by pupil id. On load, the teacher's record goes
		/// under Guids.FiveMinus, while SavePositions adds new teacher records under the teacher's
		/// Entity.Id. Used to recover SeatingId for pupils that have none.
		/// </summary>
		private Dictionary<Guid, DataAccess.Entities.SeatingPlanner> SeatingMatches { get; set; }

		#endregion (Private) Properties

		#region (Private) Methods

		/// <summary>
		/// Order matters here. InitializeSaves fills SeatingMatches before ApplySaves reads it.
		/// ApplySaves runs only after every pupil and the teacher are in the collection. The views
		/// and the snapshot are built last so they reflect the loaded positions.
		/// </summary>
		private void InitializeSeatingPlanner()
		{
			this.SeatingMatches = new Dictionary<Guid, DataAccess.Entities.SeatingPlanner>();
			// Only the first teacher takes part. VM.Teachers must hold at least one entry.
			this.MainTeacher = this.VM.Teachers[0];

			var Pupils = this.VM.Pupils;
			// A fresh collection replaces any earlier one, so RefreshSeatingPlanner starts from
			// scratch. The old views stay on the old collection until they are rebuilt at the end.
			this.PupilViewModels = new SeatingCollection(this);

			InitializeSaves();
			Pupils.ToList().ForEach(pupil =>
			{
				pupil.IsChecked = false;
				PupilViewModels.Add(pupil);
			});
			MainTeacher.IsChecked = false;
			this.PupilViewModels.Add(MainTeacher);

			ApplySaves();
			InitializeSeatingOrderOfPupilsSortedSeatingCollection();
		}

		private void InitializeSaves()
		{
			using (UnitOfWork UoW = new UnitOfWork())
			{
				// This List contains all SeatingPlanners matching the selected Class
				var Plans = from Plan in UoW.SeatingRepository.GetAll()
							where Plan.CourseId == this.VM.Course.Id
							select Plan;

				foreach (var Plan in Plans)
				{
					// Every record without a PupilId is treated as the teacher's, and all such
					// records share one key. The indexer overwrites on duplicates, so the last
					// record enumerated wins, for the teacher and for any pupil alike.
					if (!Plan.PupilId.HasValue)  // Check if Teacher
					{
						SeatingMatches[Guids.FiveMinus] = Plan;
					}
					else
					{
						SeatingMatches[Plan.PupilId.Value] = Plan;
					}
				}
			}
		}

		/// <summary>
		/// Apply the saved positions to the pupils and the teacher
		/// </summary>
		private void ApplySaves()
		{
			// The list copy allows ForEach with a lambda. Inside it, return only skips to the next
			// seat.
			PupilViewModels.ToList().ForEach(x =>
			{
				DataAccess.Entities.SeatingPlanner Plan = null;

				if (x is TeacherViewModel)
				{
					var teacher = (TeacherViewModel)x;
					if (!SeatingMatches.TryGetValue(Guids.FiveMinus, out Plan))
						return;

					teacher.PosX = Plan.PosX;
					teacher.PosY = Plan.PosY;
					teacher.IsAssigned = Plan.IsAssigned;
					teacher.SeatingId = Plan.Id;
					teacher.Angle = Plan.Angle;
					// IsModified is cleared after the copy so the loaded values are not treated as
					// pending changes. SavePositions writes only modified entries.
					teacher.IsModified = false;
					return;
				}

				var pupil = (PupilViewModel)x;
				if (!SeatingMatches.TryGetValue(pupil.Entity.Id, out Plan))
					return;

				pupil.Angle = Plan.Angle;
				pupil.IsAssigned = Plan.IsAssigned;
				pupil.PosX = Plan.PosX;
				pupil.PosY = Plan.PosY;
				pupil.SeatingId = Plan.Id;
				pupil.IsModified = false;
			});
		}

		/// <summary>
		/// The snapshot is rebuilt first. Two new views then replace the old ones, and their
		/// setters notify bindings to switch over.
		/// </summary>
		private void InitializeSeatingOrderOfPupilsSortedSeatingCollection()
		{
			InitializeSaveCollection();

			// Each CollectionViewSource yields its own view, so each can carry its own filter and
			// sort over the one shared collection.
			var otherPupils = new CollectionViewSource
			{
				Source = PupilViewModels
			};

			OtherPupils = otherPupils.View;

			var assignedPupils = new CollectionViewSource
			{
				Source = PupilViewModels
			};

			AssignedPupils = assignedPupils.View;

			OtherPupils.SortDescriptions.Add(new SortDescription { PropertyName = "Person.p_name_last", Direction = ListSortDirection.Ascending });

			AssignedPupils.Filter = PopulateAssignedCollection;
			OtherPupils.Filter = PopulateUnassignedCollection;
		}

		/// <summary>
		/// Filter for the assigned Pupils
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private bool PopulateAssignedCollection(object x)
		{
			// Anything that is not a PupilViewModel is cast to TeacherViewModel. The collection
			// must therefore hold only these two types, or this cast throws.
			if (x is PupilViewModel)
			{
				return (((PupilViewModel)x).IsAssigned);
			}
			else
			{
				return (((TeacherViewModel)x).IsAssigned);
			}
		}

		/// <summary>
		/// Filter for the assigned rest
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private bool PopulateUnassignedCollection(object x)
		{
			if (x is PupilViewModel)
			{
				return (((PupilViewModel)x).IsAssigned) == false;
			}
			else
			{
				return (((TeacherViewModel)x).IsAssigned) == false;
			}
		}

		/// <summary>
		/// Only visible pupils are counted. Example with 5 visible: 0 checked sets false, 5 checked
		/// sets true, and 3 checked leaves IsSelectAll as it was.
		/// </summary>
		public void RefreshCommands()
		{
			var Pupils = PupilViewModels.Where(x => x is PupilViewModel && ((PupilViewModel)x).IsVisible);
			int CountSelectedDisplayed = Pupils.Count(x => x.IsChecked);

			if (CountSelectedDisplayed == 0)
			{
				this.IsSelectAll = false;
			}
			else if (CountSelectedDisplayed == Pupils.Count())
			{
				this.IsSelectAll = true;
			}

			// Every command property returns a new command. Raising these notifications is what
			// makes bound controls query CanExecute again.
			RaisePropertyChanged(() => CanSelectAll);
			RaisePropertyChanged(() => SelectAllCommand);
			RaisePropertyChanged(() => RemoveSelectedCommand);
			RaisePropertyChanged(() => ZoomInCommand);
			RaisePropertyChanged(() => ZoomOutCommand);
			RaisePropertyChanged(() => CancelChangesCommand);
		}

		/// <summary>
		/// Both double-click and GoToPupilCommand lead to GoToPupil.
		/// </summary>
		public ICommand BorderDoubleClickCommand
		{
			get
			{
				return new DelegateCommand<PupilViewModel>(BorderDoubleClickOptionAction);
			}
		}

		public ICommand PupilClickCommand
		{
			get
			{
				return new DelegateCommand<PupilViewModel>(PupilClickOptionAction);
			}
		}

		public ICommand SelectAllCommand
		{
			get
			{
				return new DelegateCommand(SelectAll, CanSelect);
			}
		}

		public ICommand RemoveSelectedCommand
		{
			get
			{
				return new DelegateCommand(RemoveSelected, CanRemove);
			}
		}

		public ICommand ZoomInCommand
		{
			get
			{
				return new DelegateCommand(ZoomInOptionAction, () => CanZoomIn);
			}
		}

		public ICommand ZoomOutCommand
		{
			get
			{
				return new DelegateCommand(ZoomOutOptionAction, () => CanZoomOut);
			}
		}

		public ICommand CancelChangesCommand
		{
			get
			{
				return new DelegateCommand(CancelChangesOptionAction);
			}
		}

		public ICommand KeyUpCommand
		{
			get
			{
				return new DelegateCommand<KeyEventArgs>(KeyUpOptionAction);
			}
		}

		public ICommand RemoveSingleCommand
		{
			get
			{
				return new DelegateCommand<PupilViewModel>(RemoveSingleOptionAction);
			}
		}

		public ICommand GoToPupilCommand
		{
			get
			{
				return new DelegateCommand<PupilViewModel>(GoToPupilOptionAction);
			}
		}

		public ICommand PrintCommand
		{
			get
			{
				return new DelegateCommand(PrintOptionAction, () => true);
			}
		}

		public ICommand UnassignedMouseWheelCommand
		{
			get
			{
				return new DelegateCommand<MouseWheelEventArgs>(MouseWheelOptionAction);
			}
		}

		#endregion (Private) Methods

		#region (Private) Methods

		private bool CanSelect()
		{
			// True once at least one visible pupil exists. The teacher is ignored.
			var Pupils = PupilViewModels.Where(x => x is PupilViewModel);
			return Pupils.Count(x => ((PupilViewModel)x).IsVisible) > 0;
		}

		/// <summary>
		/// Check if removing is possible
		/// </summary>
		/// <returns></returns>
		private bool CanRemove()
		{
			// Looks only at the assigned view, so a checked pupil in the palette does not enable
			// removal.
			bool HasChanges = false;
			var Students = AssignedPupils.Cast<ISeating>();
			Students.ToList().ForEach(T => { if (T is PupilViewModel && ((PupilViewModel)T).IsChecked) HasChanges = true; });
			return HasChanges;
		}

		private void ClearAll()
		{
			// Only visible pupils are unchecked. Hidden pupils keep their IsChecked state.
			var res = PupilViewModels.Where(CheckPupilsOnly).ToList();
			res.ForEach(ClearAllOption);
			this.RefreshCommands();
		}

		private void SelectAll()
		{
			var res = PupilViewModels.Where(CheckPupilsOnly).ToList();
			res.ForEach(SelectAllOption);
			this.RefreshCommands();
		}

		private void RemoveSelected()
		{
			// On confirmation, each checked pupil in the assigned view is unchecked and
			// unassigned. Unlike DropToUnassigned, its position and angle are kept.
			if (DXMessageBox.Show("Timetable must be saved manually!.", "Reset" ,
				MessageBoxButton.YesNo, MessageBoxImage.Question) !=
				MessageBoxResult.Yes) return;

			// The view is copied to a list and refreshed only after the loop, so it is not
			// re-filtered during enumeration.
			AssignedPupils.Cast<ISeating>().ToList().ForEach(AssignedOption);

			this.AssignedPupils.Refresh();
			this.OtherPupils.Refresh();
		}

		private void ZoomOutOptionAction()
		{
			// The step goes through the Scale setter, so its range check applies. A step past a
			// limit leaves the course scale unchanged.
			this.Scale = this.Scale - Constants.ZoomRateIncrease;
		}

		private void ZoomInOptionAction()
		{
			this.Scale = this.Scale + Constants.ZoomRateIncrease;
		}

		private void BorderDoubleClickOptionAction(PupilViewModel x)
		{
			this.GoToPupil(x);
		}

		private void PupilClickOptionAction(PupilViewModel x)
		{
			this.SelectPupil(x);
		}

		/// <summary>
		/// Leave the seating plan and show the pupil in the course
		/// </summary>
		/// <param name="x"></param>
		private void GoToPupil(PupilViewModel x)
		{
			this.VM.IsSeatingPlannerVisible = false;
			this.VM.CurrentPupilViewModel = x;
		}

		/// <summary>
		/// Select the pupil; with Ctrl pressed the selection of the pupil is toggled
		/// </summary>
		/// <param name="x"></param>
		private void SelectPupil(PupilViewModel x)
		{
			var Pupils = PupilViewModels.Where(T => T is PupilViewModel);

			// Without either Ctrl key, every pupil, hidden ones included, is unchecked before x is
			// checked. With Ctrl held, only x is toggled.
			if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
			{
				Pupils.ToList().ForEach(ClearAllOption);
				x.IsChecked = true;
				return;
			}

			x.IsChecked = !x.IsChecked;
		}

		private void CancelChangesOptionAction()
		{
			if (DXMessageBox.Show("Do you wish to overwrite your changes?.", "Revert" ,
				MessageBoxButton.YesNo, MessageBoxImage.Question) !=
				MessageBoxResult.Yes) return;

			// Restores the positions held in the snapshot from the last load or save.
			this.QueryPositionSaves();
		}

		private void KeyUpOptionAction(KeyEventArgs x)
		{
			if (x.Key == Key.A)
			{
				// Requires Control to be the only modifier, so Ctrl+Shift+A does nothing.
				if (Keyboard.Modifiers == ModifierKeys.Control)
				{
					if (CanSelect())
						this.SelectAll();
				}
			}
		}

		private void RemoveSingleOptionAction(PupilViewModel x)
		{
			this.RemovePupil(x);
		}

		/// <summary>
		/// Remove the pupil from the seating plan
		/// </summary>
		/// <param name="x"></param>
		private void RemovePupil(PupilViewModel x)
		{
			// Unlike DropToUnassigned, this keeps PosX, PosY and Angle.
			x.IsAssigned = false;
			x.IsChecked = false;
			this.AssignedPupils.Refresh();
			this.OtherPupils.Refresh();
		}

		private void GoToPupilOptionAction(PupilViewModel x)
		{
			this.GoToPupil(x);
		}

		private void PrintOptionAction()
		{
			Print();
		}

		private static void MouseWheelOptionAction(MouseWheelEventArgs x)
		{
			// The scroll viewer is taken either from the event source itself or from the parent of
			// an ItemsPresenter. Any other source is ignored.
			ScrollViewer sv = null;

			if (x.Source is ScrollViewer)
			{
				sv = x.Source as ScrollViewer;
			}
			else if (x.Source is ItemsPresenter)
			{
				sv = ((ItemsPresenter)x.Source).Parent as ScrollViewer;
			}
			else
			{
				return;
			}

			if (sv == null) return;

			// The wheel is turned into horizontal scrolling. A Delta below
			// Constants.ScrollerStepValue moves right, and any other Delta moves left.
			if (x.Delta < Constants.ScrollerStepValue)
			{
				sv.LineRight();
			}
			else
			{
				sv.LineLeft();
			}

			// Marking the event handled stops it from reaching later handlers along its route.
			x.Handled = true;
		}

		/// <summary>
		/// Write the plan into the report and show it
		/// </summary>
		private void Print()
		{
			// Control.contentGrid is rendered into an XPS file at report.FilePath. The document is
			// closed before the package, and both are closed before ReportEngine receives the
			// report.
			try
			{
				this.IsPrinting = true;
				this.IsPrintingEnabled = false;

				var report = new SeatingPlannerReport();
				// FileMode.Create overwrites an existing file at that path.
				Package package = Package.Open(report.FilePath, FileMode.Create);
				XpsDocument document = new XpsDocument(package);
				// Control must already be set. Otherwise this dereference throws and the catch
				// below shows the message.
				XpsDocument.CreateXpsDocumentWriter(document).Write(this.Control.contentGrid);
				document.Close();
				package.Close();

				this.IsPrinting = false;
				this.IsPrintingEnabled = true;

				new Reports.ReportEngine().PrintSeatingPlanner(report);
			}
			catch (Exception ex)
			{
				// The dialog shows the exception message after two line breaks.
				DXMessageBox.Show(string.Concat("", Environment.NewLine, Environment.NewLine, ex.Message), "",
					MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Save the changed positions, using the given unit of work or a new one
		/// </summary>
		/// <param name="UoW"></param>
		internal void SaveSeatingPlanner(UnitOfWork UoW = null)
		{
			// A unit of work passed in by the caller stays owned by the caller and is not disposed
			// here. A new one created below is disposed after saving.
			if (UoW != null)
			{
				SavePositions(UoW);
				return;
			}

			using (UoW = new UnitOfWork())
			{
				SavePositions(UoW);
			}
		}

		/// <summary>
		/// Only entries with IsModified set are written. Each written record's id is stored back on
		/// the view model and, if new, into SeatingMatches.
		/// </summary>
		private void SavePositions(UnitOfWork UoW)
		{
			DataAccess.Entities.SeatingPlanner Planner = null;

			foreach (ISeating x in this.PupilViewModels)
			{
				if (x is PupilViewModel)
				{
					var thisPupil = (PupilViewModel)x;

					// A pupil without a SeatingId takes the id of a loaded record, so Save
					// receives that record's id and not Guid.Empty.
					if (thisPupil.SeatingId == Guid.Empty)
					{
						DataAccess.Entities.SeatingPlanner existingPlanner = null;
						if (this.SeatingMatches.TryGetValue(thisPupil.Entity.Id, out existingPlanner))
							thisPupil.SeatingId = existingPlanner.Id;
					}

					if (thisPupil.IsModified)
					{
						var newPlanner = new DataAccess.Entities.SeatingPlanner();
						newPlanner.Id = thisPupil.SeatingId;
						newPlanner.CourseId = this.VM.Course.Id;
						newPlanner.PupilId = thisPupil.Entity.Id;
						newPlanner.PosX = thisPupil.PosX;
						newPlanner.PosY = thisPupil.PosY;
						newPlanner.IsAssigned = thisPupil.IsAssigned;
						newPlanner.Angle = thisPupil.Angle;
						Planner = newPlanner;

						UoW.SeatingRepository.Save(Planner);
						// Planner.Id is read back after Save, so any id the repository puts on the
						// entity stays on the view model.
						thisPupil.SeatingId = Planner.Id;

						// Only the first record per key is added. Existing dictionary entries are
						// not replaced.
						if (!this.SeatingMatches.ContainsKey(thisPupil.Entity.Id))
							this.SeatingMatches.Add(thisPupil.Entity.Id, Planner);
					}
				}

				// The teacher record gets no PupilId. InitializeSaves relies on exactly that to
				// recognise it as the teacher's.
				if (x is TeacherViewModel)
				{
					var thisTeacher = (TeacherViewModel)x;

					if (thisTeacher.IsModified)
					{
						var newPlanner = new DataAccess.Entities.SeatingPlanner();
						newPlanner.Id = thisTeacher.SeatingId;
						newPlanner.CourseId = this.VM.Course.Id;
						newPlanner.PosX = thisTeacher.PosX;
						newPlanner.PosY = thisTeacher.PosY;
						newPlanner.IsAssigned = thisTeacher.IsAssigned;
						newPlanner.Angle = thisTeacher.Angle;
						Planner = newPlanner;

						UoW.SeatingRepository.Save(Planner);
						thisTeacher.SeatingId = Planner.Id;

						if (!this.SeatingMatches.ContainsKey(thisTeacher.Entity.Id))
							this.SeatingMatches.Add(thisTeacher.Entity.Id, Planner);
					}
				}
			}

			// Rebuilding the snapshot makes a later cancel revert to the state just saved.
			InitializeSaveCollection();
		}

		/// <summary>
		/// Excludes the teacher and hidden pupils.
		/// </summary>
		private bool CheckPupilsOnly(ISeating x)
		{
			if (x is PupilViewModel)
			{
				return ((PupilViewModel)x).IsVisible == true;
			}

			return false;
		}

		internal void ResetAllPupilSeats()
		{
			// Dispatcher.Invoke runs synchronously on the UI thread. A worker thread that calls
			// this waits until the reset is done.
			Application.Current.Dispatcher.Invoke(new Action(OnRefreshPupils));
		}

		internal void RefreshViewsOnUiThread()
		{
			Application.Current.Dispatcher.Invoke(new Action(OnRefreshTeacher));
		}

		private void OnRefreshTeacher()
		{
			this.AssignedPupils.Refresh();
			this.OtherPupils.Refresh();
		}

		private void OnRefreshPupils()
		{
			// move all assigned pupils back to the palette
			this.AssignedPupils.Cast<ISeating>().ToList().ForEach(RefreshPupilsOption);
		}

		/// <summary>
		/// Add a pupil to the seating plan
		/// </summary>
		/// <param name="pupil"></param>
		internal void AddPupilOnUiThread(PupilViewModel pupil)
		{
			// The pupil is also added to the snapshot, so a cancel can restore it. Only the
			// palette view is refreshed.
			Application.Current.Dispatcher.Invoke(() =>
			{
				this.PupilViewModels.Add(pupil);

				var clone = new SeatingClone();
				clone.ID = pupil.Entity.Id;
				clone.Filtered = pupil.IsChecked;
				clone.Left = pupil.PosX;
				clone.Top = pupil.PosY;
				clone.IsDirty = pupil.IsAssigned;
				clone.Angle = pupil.Angle;
				this.ClonedCollection.Add(clone);

				this.OtherPupils.Refresh();
			});
		}

		/// <summary>
		/// Remove the saved seat of the pupil and the pupil from the seating plan
		/// </summary>
		/// <param name="x"></param>
		/// <param name="UoW"></param>
		internal void SavePupilSeating(PupilViewModel x, UnitOfWork UoW)
		{
			// With a known SeatingId, a stub entity carrying only that id is passed to Delete.
			// Otherwise the loaded record is looked up, and a pupil with no record skips the
			// delete.
			DataAccess.Entities.SeatingPlanner Planner = null;

			if (x.SeatingId == Guid.Empty)
			{
				this.SeatingMatches.TryGetValue(x.Entity.Id, out Planner);
			}
			else
			{
				var toBeUpdatedPlanner = new DataAccess.Entities.SeatingPlanner();
				toBeUpdatedPlanner.Id = x.SeatingId;
				Planner = toBeUpdatedPlanner;
			}

			if (Planner != null)
			{
				try
				{
					// Failures from Delete are ignored, and the pupil is still removed from the
					// plan below.
					UoW.SeatingRepository.Delete(Planner);
				}
				catch
				{

				}
			}

			Application.Current.Dispatcher.Invoke(() =>
			{
				// Matched by entity id, not by reference, so a different view model of the same
				// pupil is found too.
				var seating = this.PupilViewModels.FirstOrDefault(T => T is PupilViewModel && ((PupilViewModel)T).Entity.Id == x.Entity.Id);
				if (seating == null)
					return;

				this.PupilViewModels.Remove(seating);

				var clone = this.ClonedCollection.FirstOrDefault(obj => obj.ID == x.Entity.Id);
				if (clone != null)
					this.ClonedCollection.Remove(clone);
			});
		}

		/// <summary>
		/// Restore the positions from the cloned collection
		/// </summary>
		private void QueryPositionSaves()
		{
			// The clone fields map back as follows: Filtered to IsChecked, IsDirty to IsAssigned,
			// Left and Top to PosX and PosY. Pupils are matched by id.
			foreach (ISeating x in this.PupilViewModels)
			{
				if (x is PupilViewModel)
				{
					var thisPupil = x as PupilViewModel;

					var clone = this.ClonedCollection.FirstOrDefault(obj => obj.ID == thisPupil.Entity.Id);
					if (clone != null)
					{
						thisPupil.IsChecked = clone.Filtered;
						thisPupil.IsAssigned = clone.IsDirty;
						thisPupil.PosX = clone.Left;
						thisPupil.PosY = clone.Top;
						thisPupil.Angle = clone.Angle;
					}
				}
				else
				{
					var thisTeacher = x as TeacherViewModel;

					// The teacher uses the first clone marked TeacherBool. Only the teacher's
					// position and angle are restored, not IsAssigned.
					var clone = this.ClonedCollection.FirstOrDefault(obj => obj.TeacherBool);
					if (clone != null)
					{
						thisTeacher.PosX = clone.Left;
						thisTeacher.PosY = clone.Top;
						thisTeacher.Angle = clone.Angle;
					}
				}
			}

			// The views are rebuilt rather than refreshed, and the snapshot is retaken from the
			// restored values.
			InitializeSeatingOrderOfPupilsSortedSeatingCollection();
			this.RefreshCommands();
		}

		/// <summary>
		/// Re-update the generated collection
		/// </summary>
		public void RefreshSeatingPlanner()
		{
			// Rebuilds the whole plan from the database. The course scale is then reloaded through
			// the Scale setter, so the range check and early return apply.
			InitializeSeatingPlanner();

			using (UnitOfWork UoW = new UnitOfWork())
			{
				this.Scale = UoW.CourseRepository.Get(this.VM.Course.Id).Scale;
			}
		}

		private void InitializeSaveCollection()
		{
			ClonedCollection = new List<SeatingClone>();	// Important, so it replaces all when clicked

			foreach (var person in this.PupilViewModels)
			{
				if (person is PupilViewModel)
				{
					var thisPerson = person as PupilViewModel;

					// Filtered holds IsChecked and IsDirty holds IsAssigned. QueryPositionSaves
					// reads them back with this mapping.
					var pupil = new SeatingClone();
					pupil.ID = thisPerson.Entity.Id;
					pupil.Filtered = thisPerson.IsChecked;
					pupil.Left = thisPerson.PosX;
					pupil.Top = thisPerson.PosY;
					pupil.IsDirty = thisPerson.IsAssigned;
					pupil.Angle = thisPerson.Angle;
					ClonedCollection.Add(pupil);
				}
				else
				{
					var thisPerson = person as TeacherViewModel;

					// Teacher clones carry no Filtered or IsDirty values. TeacherBool is what
					// QueryPositionSaves looks them up by.
					var pupil = new SeatingClone();
					pupil.ID = thisPerson.Entity.Id;
					pupil.Left = thisPerson.PosX;
					pupil.Top = thisPerson.PosY;
					pupil.TeacherBool = true;
					pupil.Angle = thisPerson.Angle;
					ClonedCollection.Add(pupil);
				}
			}
		}

		private void SelectAllOption(ISeating x)
		{
			x.IsChecked = true;
		}

		private void ClearAllOption(ISeating x)
		{
			x.IsChecked = false;
		}

		private void AssignedOption(ISeating x)
		{
			// Unchecked pupils and the teacher are left as they are.
			if (x is PupilViewModel)
			{
				var pupil = x as PupilViewModel;

				if (pupil.IsChecked)
				{
					pupil.IsChecked = false;
					pupil.IsAssigned = false;
				}
			}
		}

		private void RefreshPupilsOption(ISeating x)
		{
			if (x is PupilViewModel)
			{
				var pupil = (PupilViewModel)x;

				// Hidden pupils keep their seat.
				if (pupil.IsVisible)
				{
					pupil.IsAssigned = false;
					pupil.PosX = 0;
					pupil.PosY = 0;
					pupil.Angle = 0;
				}
			}
		}

		#endregion (Private) Methods

		#region (Private) Properties

		private double _ContentScale;

		private double _ContentOffsetX = 0.0;

		private double _ContentOffsetY = 0.0;

		private double _ContentViewportWidth = 0.0;

		private double _ContentViewportHeight = 0.0;

		private bool _IsSelectAll = false;

		private bool _IsRasterVisible = false;

		private SeatingPlannerControl _Control = null;

		private CourseViewModel _VM = null;

		private PupilViewModel _SelectedPupil = null;

		private bool _IsPrinting = false;

		private bool _IsPrintingEnabled = false;

		private SeatingCollection _PupilViewModels = null;

		private ICollectionView _AssignedPupils = null;

		private ICollectionView _OtherPupils = null;

		private List<SeatingClone> _ClonedCollection;

		#endregion (Private) Properties
	}
}
