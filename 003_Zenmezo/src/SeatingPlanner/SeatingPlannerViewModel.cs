/*
 * Keeps the seating plan of one course: stored seatings are loaded through a UnitOfWork and
 * applied to the course's pupil view models and its first teacher, which all live in one
 * SeatingCollection. Two filtered views over that collection split it into items placed on the
 * plan and the rest, which are sorted by gender. Drops, removals, clicks and select-all only flip
 * IsAssigned, IsChecked and positions, then refresh the views so their filters run again. A list
 * of SeatingClone snapshots, taken at load and after each save, is what CancelChanges restores.
 * Saving writes one Seating row per pupil plus one for the teacher, and printing writes the
 * printable grid to an XPS file that ReportEngine prints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using GalaSoft.MvvmLight.Command;
using Zenmezo.Annotations;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ExtensionsAndHelpers;
using Zenmezo.Helpers;
using Zenmezo.Properties;
using Zenmezo.Reports;
using Zenmezo.SeatingPlanner.Helpers;
using Zenmezo.SeatingPlanner.Interfaces;
using Zenmezo.SeatingPlanner.Models;
using Zenmezo.ViewModels;

namespace Zenmezo.SeatingPlanner
{
	public class SeatingPlannerViewModel : NotificationObject
	{
		/// <summary>
		/// Takes a pupil off the plan and resets angle, selection and position to zero. Both views
		/// are refreshed because their filters are only applied again on Refresh, not when
		/// IsAssigned changes.
		/// </summary>
		public void DropToUnassigned(PupilViewModel pupil)
		{
			pupil.IsAssigned = false;
			pupil.Angle = 0;
			pupil.IsChecked = false;
			pupil.PosX = 0;
			pupil.PosY = 0;
			AssignedPupils.Refresh();
			OtherPupils.Refresh();
		}

		/// <summary>
		/// Places a pupil at the drop point, which is stored unchanged as PosX/PosY, with the
		/// rotation reset.
		/// </summary>
		public void DropToAssigned(PupilViewModel pupil,Point point)
		{
			pupil.Angle = 0;
			pupil.IsAssigned = true;
			pupil.PosX = point.X;
			pupil.PosY = point.Y;
			AssignedPupils.Refresh();
			OtherPupils.Refresh();
		}


		/// <summary>
		/// Fixed sizes of a pupil card and the teacher card, exposed for binding.
		/// </summary>
		public const double DragSpacing = 25;
		public double PupilWidth { get { return 100; } }
		public double PupilHeight { get { return 150; } }
	    public double TeacherWidth { get { return 170; } }
		public double TeacherHeight { get { return 90; } }
		private double _ContentScale;

		public double ContentScale
		{
			get { return _ContentScale; }
			set
			{
				if (_ContentScale == value)
				{ return; }
				_ContentScale = value;
				RaisePropertyChanged(() => ContentScale);
			}
		}
		private double _ContentOffsetX;

		public double ContentOffsetX
		{
			get { return _ContentOffsetX; }
			set
			{
				if (_ContentOffsetX == value)
				{ return; }
				_ContentOffsetX = value;
				RaisePropertyChanged(() => ContentOffsetX);
			}
		}
		private double _ContentOffsetY;

		public double ContentOffsetY
		{
			get { return _ContentOffsetY; }
			set
			{
				if (_ContentOffsetY == value)
				{ return; }
				_ContentOffsetY = value;
				RaisePropertyChanged(() => ContentOffsetY);
			}
		}
		private double _ContentViewportWidth;

		public double ContentViewportWidth
		{
			get { return _ContentViewportWidth; }
			set
			{
				if (_ContentViewportWidth == value)
				{ return; }
				_ContentViewportWidth = value;
				RaisePropertyChanged(() => ContentViewportWidth);
			}
		}
		private double _ContentViewportHeight;
		
		public double ContentViewportHeight
		{
			get { return _ContentViewportHeight; }
			set
			{
				if (_ContentViewportHeight == value)
				{ return; }
				_ContentViewportHeight = value;
				RaisePropertyChanged(() => ContentViewportHeight);
			}
		}
		private bool _IsSelectAll;

		/// <summary>
		/// True when at least one pupil is on the plan; the teacher is not counted.
		/// </summary>
		public bool CanSelectAll 
		{
			get
			{
			    return HasItems();;
			}
		}

		/// <summary>
		/// The setter applies the selection as a side effect. SelectAll and DeselectAll call
		/// RefreshCommands, which may assign IsSelectAll again. Because the field is already
		/// updated, that nested call hits the equality guard and does not recurse. With no assigned
		/// pupils, setting true ends with the property back at false, since RefreshCommands sees
		/// zero checked pupils.
		/// </summary>
		public bool IsSelectAll
		{
			get { return _IsSelectAll; }
			set
			{
				if (_IsSelectAll == value)
				{ return; }
				_IsSelectAll = value;

				if (_IsSelectAll)
					SelectAll();
				else
					DeselectAll();

				RaisePropertyChanged(() => IsSelectAll);
			}
		}
		private bool _IsRasterVisible;

		public bool IsRasterVisible
		{
			get { return _IsRasterVisible; }
			set
			{
				if (_IsRasterVisible == value)
				{
					return;
				}
				_IsRasterVisible = value;
				RaisePropertyChanged(() => IsRasterVisible);
			}
		}

		/// <summary>
		/// Slider range is 0.25 to 1, separate from the 1.0 to 2.0 range enforced by the Scale
		/// setter.
		/// </summary>
		public double MinSliderScale { get { return ScaleStep; }}
		public double MaxSliderScale { get { return 1; }}

		public TeacherViewModel MainTeacher { get; set; }

		private SeatingPlannerControl _Control;

		internal static SeatingPlannerViewModel Instance { get; set; }

		public SeatingPlannerControl Control
		{
			get { return _Control; }
			set
			{
				if (_Control == value)
				{
					return;
				}
				_Control = value;
				RaisePropertyChanged(() => Control);
			}
		}

		/// <summary>
		/// Zoom is kept between 1.0 and 2.0 and moves in steps of 0.25; 1.5 is used when the course
		/// has no scale stored.
		/// </summary>
		private const double MinScale = 1.00;
		private const double MaxScale = 2.00;
		private const double DefaultScale = 1.50;
		private const double ScaleStep = 0.25;

		private CourseViewModel _VM;

		public CourseViewModel VM
		{
			get { return _VM; }
			set
			{
				if (_VM == value)
				{
					return;
				}
				_VM = value;
				RaisePropertyChanged(() => VM);
			}
		}

		/// <summary>
		/// Reads and writes the scale stored on the course view model, so it is shared with VM.
		/// </summary>
		public double Scale
		{
			get
			{
				// A scale of 0 counts as not set and falls back to DefaultScale.
				if (VM == null || VM.Scale == 0)
				{
					return DefaultScale;
				}

				return VM.Scale;
			}
			// The setter requires VM to be set. The range check uses the value rounded to one
			// decimal, but the unrounded value is stored. Example: 2.0 + 0.25 = 2.25 rounds to
			// 2.2, which is above 2.0, so it is rejected. The change notification still fires so
			// bound controls fall back to the kept value. Raising the command properties makes
			// bindings fetch new command instances whose CanExecute reflects the new scale.
			set
			{
				if (VM.Scale == value)
				{
					return;
				}

				var rounded = Math.Round(value, 1);
				if (rounded >= MinScale && rounded <= MaxScale)
				{
					VM.Scale = value;
				}

				RaisePropertyChanged(() => Scale);
				RaisePropertyChanged(() => ZoomInCommand);
				RaisePropertyChanged(() => ZoomOutCommand);
			}
		}

		/// <summary>
		/// Math.Round rounds halves to even. At 1.25 the rounded value is 1.2, so zooming out is
		/// still allowed; at 1.0 it is not. At 1.75 (rounded 1.8) zooming in is allowed; at 2.0 it
		/// is not.
		/// </summary>
		public bool CanZoomOut { get { return Math.Round(Scale, 1) > MinScale; } }
		public bool CanZoomIn { get { return Math.Round(Scale, 1) < MaxScale; } }

		private PupilViewModel _SelectedPupil;

		public PupilViewModel SelectedPupil
		{
			get { return _SelectedPupil; }
			set
			{
				if (_SelectedPupil == value)
				{
					return;
				}
				_SelectedPupil = value;
				RaisePropertyChanged(() => SelectedPupil);
			}
		}

		private bool _HasChanged;

		public bool HasChanged
		{
			get { return _HasChanged; }
			set
			{
				if (_HasChanged == value)
				{
					return;
				}
				_HasChanged = value;
				RaisePropertyChanged(() => HasChanged);
			}
		}
		private bool _IsPrinting;

		public bool IsPrinting
		{
			get { return _IsPrinting; }
			set
			{
				if (_IsPrinting == value)
				{
					return;
				}
				_IsPrinting = value;
				RaisePropertyChanged(() => IsPrinting);
			}
		}
		private bool _IsPrintingEnabled;

		public bool IsPrintingEnabled
		{
			get { return _IsPrintingEnabled; }
			set
			{
				if (_IsPrintingEnabled == value)
				{
					return;
				}
				_IsPrintingEnabled = value;
				RaisePropertyChanged(() => IsPrintingEnabled);
				RaisePropertyChanged(() => PrintCommand);
			}
		}
        

		private SeatingCollection _PupilViewModels;

		public SeatingCollection PupilViewModels
		{
			get { return _PupilViewModels; }
			set
			{
				if (_PupilViewModels == value)
				{
					return;
				}
				_PupilViewModels = value;
				RaisePropertyChanged(() => PupilViewModels);
			}
		}

		private ICollectionView _AssignedPupils;

		public ICollectionView AssignedPupils
		{
			get { return _AssignedPupils; }
			set
			{
				if (_AssignedPupils == value)
				{
					return;
				}
				_AssignedPupils = value;
				RaisePropertyChanged(() => AssignedPupils);
			}
		}
		private ICollectionView _OtherPupils;

		public ICollectionView OtherPupils
		{
			get { return _OtherPupils; }
			set
			{
				if (_OtherPupils == value)
				{
					return;
				}
				_OtherPupils = value;
				RaisePropertyChanged(() => OtherPupils);
			}
		}
		private List<SeatingClone> _ClonedCollection;

		public List<SeatingClone> ClonedCollection
		{
			get { return _ClonedCollection; }
			set
			{
				if (_ClonedCollection == value)
				{
					return;
				}
				_ClonedCollection = value;
				RaisePropertyChanged(() => ClonedCollection);
			}
		}

	    /// <summary>
	    /// Stored seatings of the course keyed by pupil id. The teacher's row has no pupil id and
	    /// is kept under -10. Dictionary.Add throws if two rows share a key.
	    /// </summary>
	    private Dictionary<long, Seating> SeatingMatches { get; set; }
		/// <summary>
		/// Needs a course view model with at least one teacher, since the first one becomes
		/// MainTeacher.
		/// </summary>
		public SeatingPlannerViewModel(CourseViewModel _VM)
		{
			IsRasterVisible = true;
			VM = _VM;
			InitializePlanner();
		}

		/// <summary>
		/// Rebuilds everything from the database, and RefreshSeatingPlanner calls it again. The
		/// order matters: all pupils and the teacher are added before AssingSeating applies stored
		/// positions. The views and the snapshot are built only after positions are in place, so
		/// the snapshot holds the loaded state. Every pupil's selection is cleared on the way in.
		/// </summary>
		private void InitializePlanner()
		{
			SeatingMatches = new Dictionary<long, Seating>();
			MainTeacher = VM.Teachers[0];

			var pupils = VM.Pupils;

			PupilViewModels = new SeatingCollection(this);
			LoadSeatingList();

			pupils.ToList().ForEach((y) =>
			{
				y.IsChecked = false;
				PupilViewModels.Add(y);
			});

			// The teacher is always placed on the plan; its IsAssigned is not read from or saved
			// to the database.
			MainTeacher.IsTeacher = true;
			MainTeacher.IsAssigned = true;
			PupilViewModels.Add(MainTeacher);
			AssingSeating();

			InitializeCollections();
			HasChanged = false;
		}
		/// <summary>
		/// Fills SeatingMatches with every Seating row of the current course. It expects
		/// SeatingMatches to have just been created empty.
		/// </summary>
		private void LoadSeatingList()
		{
			using (var uow = new UnitOfWork(false))
			{
				foreach (var item in uow.All<Seating>().Where(x => x.CourseId == VM.Course.Id))
				{
					if (item.PupilId == null)
						SeatingMatches.Add(-10, item);
					else
						SeatingMatches.Add(item.PupilId.Value, item);
				}
			}
		}

		/// <summary>
		/// Copies stored angle, position and row id onto each item. Pupils also get IsAssigned from
		/// their row. Items without a stored row keep their current values.
		/// </summary>
		private void AssingSeating()
		{
			Seating seating = null;
			PupilViewModels.ToList().ForEach(x =>
			{
				if (x is TeacherViewModel)
				{
					var tvm = (TeacherViewModel)x;
					if (SeatingMatches.TryGetValue(-10, out seating))
					{
						tvm.PosX = seating.PosX;
						tvm.PosY = seating.PosY;
						tvm.SeatingId = seating.Id;
						tvm.Angle = seating.Angle;
					}
				}
				else
				{
					var pvm = (PupilViewModel)x;
					if (SeatingMatches.TryGetValue(pvm.Pupil.Id, out seating))
					{
						pvm.Angle = seating.Angle;
						pvm.IsAssigned = seating.IsAssigned;
						pvm.PosX = seating.PosX;
						pvm.PosY = seating.PosY;
						pvm.SeatingId = seating.Id;
					}
				}
			});
		}
		/// <summary>
		/// The snapshot is retaken first. Each CollectionViewSource yields its own view of the same
		/// collection, so the gender sort and the two filters do not affect each other.
		/// </summary>
		private void InitializeCollections()
		{
			CloneCollection();
			AssignedPupils = new CollectionViewSource { Source = PupilViewModels }.View;
			OtherPupils = new CollectionViewSource { Source = PupilViewModels }.View;

			OtherPupils.SortDescriptions.Add(new SortDescription
			{
				PropertyName = "Gender",
				Direction = ListSortDirection.Descending
			});

			AssignedPupils.Filter = FilterAssigned;
			OtherPupils.Filter = FilterOthers;
		}
		/// <summary>
		/// Items that are not PupilViewModel are cast to TeacherViewModel. The collection only ever
		/// receives those two kinds from this class.
		/// </summary>
		private bool FilterAssigned(object obj)
		{
			if (obj is PupilViewModel)
				return ((PupilViewModel)obj).IsAssigned;

			return ((TeacherViewModel)obj).IsAssigned;
		}
		private bool FilterOthers(object obj)
		{
			if (obj is PupilViewModel)
				return !((PupilViewModel)obj).IsAssigned;

			return !((TeacherViewModel)obj).IsAssigned;
		}
		/// <summary>
		/// Only assigned pupils count. With 3 on the plan, 0 checked sets IsSelectAll false and 3
		/// checked sets it true, while 1 or 2 checked leave it unchanged. The raised command
		/// properties make bindings re-read the getters below, and each getter creates a new
		/// command, so CanExecute is evaluated again.
		/// </summary>
		public void RefreshCommands()
		{
			var assigned = PupilViewModels.Where(x => x is PupilViewModel && x.IsAssigned);

			var selectedCount = assigned.Where(x => x.IsChecked).Count();

			if (selectedCount == 0)
				IsSelectAll = false;

			else if (selectedCount == assigned.Count())
				IsSelectAll = true;

			RaisePropertyChanged(() => CanSelectAll);
			RaisePropertyChanged(() => SelectAllCommand);
			RaisePropertyChanged(() => RemoveSelectedCommand);
			RaisePropertyChanged(() => ZoomInCommand);
			RaisePropertyChanged(() => ZoomOutCommand);
			RaisePropertyChanged(() => CancelChangesCommand);
		}

		/// <summary>
		/// Every command getter creates a new command instance on each read.
		/// </summary>
		public ICommand BorderDoubleClickCommand
		{
			get { return new RelayCommand<PupilViewModel>(x => GoToPupil(x)); }
		}
		public ICommand PupilClickCommand
		{
			get
			{
				return new RelayCommand<PupilViewModel>(x =>
				{
					PupilClick(x);
				});
			}
		}
		public ICommand SelectAllCommand
		{
			get { return new DelegateCommand(SelectAll, HasItems); }
		}

		public ICommand RemoveSelectedCommand
		{
			get { return new DelegateCommand(RemoveSelected, AreItemsSelected); }
		}

		public ICommand ZoomInCommand
		{
			get { return new DelegateCommand(ZoomIn, () => CanZoomIn); }
		}

		public ICommand ZoomOutCommand
		{
			get { return new DelegateCommand(ZoomOut, () => CanZoomOut); }
		}

		public ICommand CancelChangesCommand
		{
			get { return new DelegateCommand(CancelChanges, () => HasChanged); }

		}
		public ICommand KeyUpCommand
		{
			get
			{
				return new RelayCommand<KeyEventArgs>(x =>
				{
					// Modifiers must equal Control exactly, so Ctrl+Shift+A does not select.
					if (x.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control && HasItems())
						SelectAll();
				});
			}
		}

		public ICommand RemoveSingleCommand
		{
			get { return new RelayCommand<PupilViewModel>(RemoveSingle); }
		}
		public ICommand GoToPupilCommand
		{
			get { return new RelayCommand<PupilViewModel>(x => GoToPupil(x)); }
		}

		/// <summary>
		/// CanExecute always returns true; IsPrintingEnabled only triggers a re-read of this
		/// property.
		/// </summary>
		public ICommand PrintCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					PrintSeatingPlanner();

				}, () => true);
			}
		}

		/// <summary>
		/// Turns wheel movement over the unassigned strip into horizontal scrolling. A negative
		/// delta scrolls right and a positive one scrolls left. Marking the event handled keeps it
		/// from bubbling further. Other event sources, or a presenter whose parent is not a
		/// ScrollViewer, are ignored.
		/// </summary>
		public ICommand UnassignedMouseWheelCommand
		{
			get
			{
				return new RelayCommand<MouseWheelEventArgs>(x =>
				{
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

					if (sv == null)
						return;

					if (x.Delta < 0)
						sv.LineRight();
					else
						sv.LineLeft();

					x.Handled = true;
				});
			}
		}

		/// <summary>
		/// Only pupils on the plan are checked or unchecked; the selection state of unassigned
		/// pupils is left as it is.
		/// </summary>
		private void SelectAll()
		{
			PupilViewModels.Where(x => x is PupilViewModel && x.IsAssigned)
						  .ToList().ForEach(x =>
						  {
							  x.IsChecked = true;
						  });
			 RefreshCommands();
		}
		private void DeselectAll()
		{
			PupilViewModels.Where(x => x is PupilViewModel && x.IsAssigned)
						 .ToList().ForEach(x =>
						 {
							 x.IsChecked = false;
						 });
			RefreshCommands();
		}
		/// <summary>
		/// Any answer other than Yes, including Cancel or closing the box, aborts. Removed pupils
		/// keep their position and angle, unlike DropToUnassigned. The view is copied to a list
		/// before the loop, and the filters only change on the Refresh calls afterwards.
		/// </summary>
		private void RemoveSelected()
		{
			if (DXMessageBox.Show(Resources.SeatingPlannerViewModel_RemoveSelected_Are_you_sure_you_want_to_remove_the_selected_pupils_, Resources.SeatingPlannerViewModel_Header_RemoveSelected_Remove_selected_pupils_, MessageBoxButton.YesNoCancel,
							   MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;

			AssignedPupils.Cast<ISeating>().ToList().ForEach(x =>
			{
				if (x is PupilViewModel)
				{
					var assigned = x as PupilViewModel;

					if (assigned.IsChecked)
					{
						assigned.IsChecked = false;
						assigned.IsAssigned = false;
					}
				}
			});

			AssignedPupils.Refresh();
			OtherPupils.Refresh();
		}

		/// <summary>
		/// Goes through the Scale setter, so a step past the range is rejected there.
		/// </summary>
		private void ZoomIn()
		{
			Scale += ScaleStep;
		}
		private void ZoomOut()
		{
			Scale -= ScaleStep;
		}
		/// <summary>
		/// Hides the planner and hands the pupil to the course view model as the current one.
		/// </summary>
		private void GoToPupil(PupilViewModel pupil)
		{
			VM.IsSeatingPlannerVisible = false;
			VM.CurrentPupilViewModel = pupil;
		}
		private void CancelChanges()
		{
			if (DXMessageBox.Show(Resources.SeatingPlannerViewModel_CancelChanges_Are_you_sure_you_want_to_cancel_all_changes_, Resources.SeatingPlannerViewModel_Header_CancelChanges_, MessageBoxButton.YesNoCancel,
							   MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;

			RestoreCollection();
		}
		/// <summary>
		/// Same as RemoveSelected for a single pupil, without confirmation; position and angle are
		/// kept.
		/// </summary>
		private void RemoveSingle(PupilViewModel pupil)
		{
			pupil.IsAssigned = false;
			pupil.IsChecked = false;
			AssignedPupils.Refresh();
			OtherPupils.Refresh();
		}
		/// <summary>
		/// The raster is switched off while the grid is written to XPS and switched back on before
		/// the report prints. FileMode.Create replaces any existing file at the report path. If an
		/// exception occurs, only a message is shown; IsPrinting and IsRasterVisible keep whatever
		/// values they had when it was thrown.
		/// </summary>
		private void PrintSeatingPlanner()
		{
			try
			{
				IsPrinting = true;
				IsRasterVisible = false;
				var script = new SeatingPlannerReport();

				var package = Package.Open(script.FilePath, FileMode.Create);
				var doc = new XpsDocument(package);
				var writer = XpsDocument.CreateXpsDocumentWriter(doc);
				writer.Write(Control.PrintableGrid);
				doc.Close();

				package.Close();
				IsPrinting = false;
				IsRasterVisible = true;

				var report = new ReportEngine();
				report.PrintSeatingPlanner(script);

			}
			catch (Exception ex)
			{
				DXMessageBox.Show("There was an error while printing the seating planner." + Environment.NewLine + Environment.NewLine + ex.Message, "Notification",
								  MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}
		private void PrintSeatingPlannerOld()
		{
		}

		private void Print(Visual v, PrintDialog pd)
		{
			var fe = v as FrameworkElement;

			if (fe == null)
				return;

			// Store original scale
			var oldTransform = fe.LayoutTransform;

			var pc = pd.PrintQueue.GetPrintCapabilities(pd.PrintTicket);

			var scale = Math.Min(pc.PageImageableArea.ExtentWidth / fe.ActualWidth, pc.PageImageableArea.ExtentHeight / fe.ActualHeight);

			// Set scaling
			fe.LayoutTransform = new ScaleTransform(scale, scale);

			var sz = new Size(pc.PageImageableArea.ExtentWidth, pc.PageImageableArea.ExtentHeight);
			fe.Measure(sz);
			fe.Arrange(new Rect(new Point(pc.PageImageableArea.OriginWidth, pc.PageImageableArea.OriginHeight), sz));

			pd.PrintVisual(v, "Seating Planner Printing.");

			// Return the scale back to original
			fe.LayoutTransform = oldTransform;
		}
		/// <summary>
		/// With a caller's UnitOfWork, the save joins it and the caller keeps ownership. Otherwise
		/// a new one is created and disposed here.
		/// </summary>
		internal void PrepareSaveSeatingPlanner(UnitOfWork uow = null)
		{
			if (uow != null)
				SaveSeatingPlanner(uow);
			else
			{
				using (uow = new UnitOfWork(false))
				{
					SaveSeatingPlanner(uow);
				}
			}
		}
		/// <summary>
		/// Does nothing unless HasChanged is set.
		/// </summary>
		private void SaveSeatingPlanner(UnitOfWork uow)
		{
			if (!HasChanged)
				return;

			Seating seating = null;

			foreach (ISeating item in PupilViewModels)
			{

				if (item is PupilViewModel)
				{
					var pupilvm = (PupilViewModel)item;

					// A pupil without a row id takes the id of the row loaded for it, if one
					// exists, so the stored row is the one saved.
					if (pupilvm.SeatingId < 1)
					{
						Seating seat = null;

						if (SeatingMatches.TryGetValue(pupilvm.Pupil.Id, out seat))
							pupilvm.SeatingId = seat.Id;
					}

					 seating = new Seating
					{
						Id = pupilvm.SeatingId,
						CourseId = VM.Course.Id,
						PupilId = pupilvm.Pupil.Id,
						PosX = pupilvm.PosX,
						PosY = pupilvm.PosY,
						IsAssigned = pupilvm.IsAssigned,
						Angle = pupilvm.Angle
					};

					// The id is read back from the saved entity. A pupil that had no entry in
					// SeatingMatches gets one, so later saves and deletes find it.
					uow.Save(seating);

					pupilvm.SeatingId = seating.Id;
					if (!SeatingMatches.ContainsKey(pupilvm.Pupil.Id))
						SeatingMatches.Add(pupilvm.Pupil.Id, seating);
				}
			}

			// The teacher's row is saved without a PupilId, which is how LoadSeatingList
			// recognises it under the -10 key.
			var teacher = MainTeacher;
			seating = new Seating
			{
				Id = teacher.SeatingId,
				CourseId = VM.Course.Id,
				PosX = teacher.PosX,
				PosY = teacher.PosY,
				Angle = teacher.Angle

			};

			uow.Save(seating);
			teacher.SeatingId = seating.Id;
			// The snapshot is retaken so that a later cancel returns to the saved state rather
			// than the loaded one.
			CloneCollection();
			HasChanged = false;
		}

		/// <summary>
		/// A plain click makes the clicked pupil the only checked one; every pupil is cleared, on
		/// the plan or not. With either Ctrl key held, only the clicked pupil is toggled.
		/// </summary>
		private void PupilClick(PupilViewModel pupil)
		{
			var pupils = PupilViewModels.Where(x => x is PupilViewModel);
			if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
			{
				pupils.ToList().ForEach(x =>
				 {
					 x.IsChecked = false;
				 });
				pupil.IsChecked = true;
			}
			else
				pupil.IsChecked = !pupil.IsChecked;
		}
		/// <summary>
		/// Runs synchronously on the UI thread. Archived pupils on the plan are taken off and reset
		/// to position and angle zero. The views are not refreshed here; RefreshCollections does
		/// that separately.
		/// </summary>
		internal void RefreshItems()
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				AssignedPupils.Cast<ISeating>().ToList().ForEach(x =>
				{
					if (x is PupilViewModel)
					{
						var vm = (PupilViewModel)x;
						if (vm.IsArchived)
						{
							vm.IsAssigned = false;
							vm.PosX = 0;
							vm.PosY = 0;
							vm.Angle = 0;
						}
					}


				});
			}));
		}
		internal void RefreshCollections()
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
						   {
							   AssignedPupils.Refresh();
							   OtherPupils.Refresh();
						   }));
		}
		/// <summary>
		/// The pupil is added to both the collection and the snapshot, so a later cancel does not
		/// drop it. Only the unassigned view is refreshed.
		/// </summary>
		internal void AddPupil(PupilViewModel pupil)
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				PupilViewModels.Add(pupil);
				ClonedCollection.Add(new SeatingClone
				{
					ID = pupil.Pupil.Id,
					IsChecked = pupil.IsChecked,
					PosX = pupil.PosX,
					PosY = pupil.PosY,
					IsAssigned = pupil.IsAssigned,
					Angle = pupil.Angle

				});
				OtherPupils.Refresh();
			}));
		}
		/// <summary>
		/// A pupil without a row id is looked up in SeatingMatches; otherwise a Seating holding
		/// only the id is passed to Delete. Failures from Delete are swallowed, and the pupil is
		/// still removed from the collection and the snapshot on the UI thread.
		/// </summary>
		internal void DeletePupil(PupilViewModel pupil, UnitOfWork uow)
		{
			Seating seating = null;
			
			if (pupil.SeatingId == 0)
				SeatingMatches.TryGetValue(pupil.Pupil.Id, out seating);
			else
				seating = new Seating {Id = pupil.SeatingId};

			if (seating != null)
			{
				try
				{
					uow.Delete(seating);

				}
				catch
				{
				}
			}

			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				var delete = PupilViewModels.FirstOrDefault(x => x is PupilViewModel && ((PupilViewModel)x).Pupil.Id == pupil.Pupil.Id);
				if (delete == null)
					return;

				PupilViewModels.Remove(delete);
				var deleteClone = ClonedCollection.FirstOrDefault(x => x.ID == pupil.Pupil.Id);
				if (deleteClone != null)
					ClonedCollection.Remove(deleteClone);
			}));
		}

		/// <summary>
		/// Counts only pupils on the plan; the teacher is excluded.
		/// </summary>
		private bool HasItems()
		{
			return PupilViewModels.Where(x => x is PupilViewModel && x.IsAssigned)
				   .Count() != 0;
		}
		/// <summary>
		/// Returning inside the lambda only ends that item's call, and ForEach continues. The flag
		/// stays true once any checked pupil is seen.
		/// </summary>
		private bool AreItemsSelected()
		{
			var selected = false;
			AssignedPupils.Cast<ISeating>().ToList().ForEach(x =>
			{
				if (x is PupilViewModel)
				{
					var vm = (PupilViewModel)x;
					if (vm.IsChecked)
					{
						selected = true;
						return;
					}
				}
			});

			return selected;
		}

		/// <summary>
		/// Replaces the snapshot with the current state. Pupils are keyed by pupil id. The teacher
		/// is keyed by teacher id and marked IsTeacher, and its selection is not stored.
		/// </summary>
		private void CloneCollection()
		{
			ClonedCollection = new List<SeatingClone>();
			foreach (ISeating item in PupilViewModels)
			{
				if(item is PupilViewModel)
				{
					var pupil = item as PupilViewModel;
					ClonedCollection.Add(new SeatingClone
					{
						ID = pupil.Pupil.Id,
						IsChecked = pupil.IsChecked,
						PosX = pupil.PosX,
						PosY = pupil.PosY,
						IsAssigned = pupil.IsAssigned,
						Angle = pupil.Angle

					});
				}
				else
				{
					var teacher = item as TeacherViewModel;
					ClonedCollection.Add(new SeatingClone
					{
						ID = teacher.Teacher.Id,
						
						PosX = teacher.PosX,
						PosY = teacher.PosY,
						IsTeacher = true,
						Angle = teacher.Angle
					});
				}
			}
		}
		/// <summary>
		/// Pupils are matched to snapshot entries by pupil id; pupils without an entry keep their
		/// current values. The teacher takes the first entry marked IsTeacher. The views are then
		/// rebuilt, which also retakes the snapshot from the restored values, and command states
		/// are refreshed.
		/// </summary>
		private void RestoreCollection()
		{
			foreach (ISeating item in PupilViewModels)
			{
				if(item is PupilViewModel)
				{
					var pupil = item as PupilViewModel;

					var clonePupil = ClonedCollection.FirstOrDefault(x => x.ID == pupil.Pupil.Id);
					if (clonePupil != null)
					{
						pupil.IsChecked = clonePupil.IsChecked;
						pupil.IsAssigned = clonePupil.IsAssigned;
						pupil.PosX = clonePupil.PosX;
						pupil.PosY = clonePupil.PosY;
						pupil.Angle = clonePupil.Angle;
					}
				}
				else
				{
					var teacher = item as TeacherViewModel;
					var cloneTeacher = ClonedCollection.FirstOrDefault(x => x.IsTeacher);
					if(cloneTeacher != null)
					{
						teacher.PosX = cloneTeacher.PosX;
						teacher.PosY = cloneTeacher.PosY;
						teacher.Angle = cloneTeacher.Angle;
					}
				}
			}

			HasChanged = false;
			InitializeCollections();
			RefreshCommands();

		}

	    /// <summary>
	    /// Keeps the ids of checked pupils on the plan, reloads everything, and checks those pupils
	    /// again by id, since InitializePlanner clears every selection.
	    /// </summary>
	    public void RefreshSeatingPlanner()
		{
			var selected = PupilViewModels.Where(x => x is PupilViewModel && x.IsAssigned && x.IsChecked).Select(x=>((PupilViewModel)x).Pupil.Id).ToList();

			InitializePlanner();

			if (selected != null)
			{
				foreach (var id in selected)
				{
					var pupil = PupilViewModels.FirstOrDefault(x => x is PupilViewModel && ((PupilViewModel)x).Pupil.Id == id);
					if(pupil != null)
					{
						((PupilViewModel) pupil).IsChecked = true;
					}
				}
			}

			// The stored course scale is applied through the Scale setter, so a value outside 1.0
			// to 2.0 after rounding is not taken.
			Scale = new UnitOfWork(true).All<Course>().Where(x => x.Id == VM.Course.Id).Select(x => x.Scale).FirstOrDefault();
		}
	}
}
