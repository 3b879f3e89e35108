/*
 * Hosts a seating plan inside a zoom-and-pan control and turns mouse, wheel, slider and command
 * input into panning, zooming and drag-and-drop of seats. One mouseHandlingMode field acts as a
 * state machine for gestures on the plan: mouse-down picks panning, zooming or seat dragging,
 * mouse-move acts on that mode, and mouse-up finishes the gesture, releases capture and resets the
 * mode to None. A seat drag moves the ISeating's PosX/PosY in content coordinates and passes each
 * step through GetDropPoint. That call keeps the seat inside the content area and, when the view
 * model's raster is visible, snaps it to multiples of 25 while shifting the drag anchor by the
 * same amount. Pupils can be dragged from the plan to the unassigned box and back, with a separate
 * mode field for drags that start in the box; the view model performs the assignment. Zoom steps
 * are bounded by the view model's slider limits, and the view before a fit, 100% or rectangle zoom
 * is saved so it can be restored once.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Zenmezo.Model;
using Zenmezo.Model.UOW;
using Zenmezo.CQRS.Queries;
using Zenmezo.CQRS.Commands;
using Zenmezo.CQRS.Results;
using Zenmezo.Interfaces;
using Zenmezo.SeatingPlanner.ViewModels;
using Zenmezo.SeatingPlanner.Controls;
using Zenmezo.SeatingPlanner.Controls.ZoomAndPan;
using Zenmezo.SeatingPlanner.Interfaces;
using Zenmezo.Common.Helpers;
using Zenmezo.SeatingPlanner.Controls.Attached;
using Zenmezo.ViewModels;

namespace Zenmezo.SeatingPlanner
{
	/// <summary>
	/// Interaction logic for SeatingPlannerControl.xaml
	/// </summary>
	public partial class SeatingPlannerControl : UserControl
	{
		/// <summary>
		/// Loads the drop cursor from the application resources on first use and caches it in
		/// _DropCursor. If no resource stream comes back, Arrow is returned and nothing is cached,
		/// so the next access tries the load again.
		/// </summary>
		public static Cursor DropCursor
		{
			get
			{
				if (_DropCursor != null)
				{
					return _DropCursor;
				}

				var sri = Application.GetResourceStream(new Uri("pack://application:,,,/Zenmezo;component/Resources/Seating Planner/Cursors/drop.cur"));
				if (sri != null)
				{
					using (var stream = sri.Stream)
					{
						_DropCursor = new Cursor(stream);
						return _DropCursor;
					}
				}

				return Cursors.Arrow;
			}
		}
		private static Cursor _DropCursor;

		private SeatingPlannerViewModel VM { get; set; }

		/// <summary>
		/// VM stays null until a SeatingPlannerViewModel arrives, and other handlers such as
		/// Slider_ValueChanged check for that. Once it arrives, the view model is given a
		/// back-reference to this control.
		/// </summary>
		private void userControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			VM = e.NewValue as SeatingPlannerViewModel;
			if (VM == null) { return; }

			VM.Control = this;

			// A main teacher whose SeatingId is below 1 is centered. With a PrintableGrid 800 wide
			// and a TeacherWidth of 100, PosX becomes 350; vertically, the title's height is taken
			// off before centering.
			if (VM.MainTeacher.SeatingId < 1)
			{
				VM.MainTeacher.PosX = (PrintableGrid.Width - VM.TeacherWidth) / 2;
				VM.MainTeacher.PosY = (PrintableGrid.Height - SeatingPlannerTitle.Height - VM.TeacherHeight) / 2;
			}
		}

		public SeatingPlannerControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The current gesture on the plan: None when idle, otherwise panning, zooming,
		/// drag-zooming or dragging a seat. Mouse-down handlers set it, move handlers act on it and
		/// mouse-up handlers reset it to None, so only one gesture runs at a time.
		/// </summary>
		private MouseHandlingMode mouseHandlingMode = MouseHandlingMode.None;

		/// <summary>
		/// Record where the mouse was pressed down *with respect to the ZoomAndPanControl*.
		/// </summary>
		private Point origZoomAndPanControlMouseDownPoint;

		/// <summary>
		/// Record where the mouse was pressed down with respect to the content being zoomed/panned/etc.
		/// </summary>
		public Point origContentMouseDownPoint;

		/// <summary>
		/// Records which mouse button was pressed to initiate the mouse operation (e.g. panning, zooming).
		/// For example, it is set to Windows.Input.MouseButton.Left if the user is left-mouse-button
		/// dragging to pan, or Windows.Input.MouseButton.Right if the user is right-mouse-button dragging to
		/// zoom.
		/// </summary>
		private MouseButton mouseButtonDown;

		#region Event handlers for controlling panning and zooming

		/// <summary>
		/// Shift with the left or right button starts Zooming, and a plain left press starts
		/// Panning. A plain right press leaves the mode untouched and the event unhandled. Both
		/// press points are recorded first because the move and up handlers measure drags from
		/// them.
		/// </summary>
		private void zoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			content.Focus();
			Keyboard.Focus(content);

			mouseButtonDown = e.ChangedButton;
			origZoomAndPanControlMouseDownPoint = e.GetPosition(zoomAndPanControl);
			origContentMouseDownPoint = e.GetPosition(content);

			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 &&
				(e.ChangedButton == MouseButton.Left ||
				 e.ChangedButton == MouseButton.Right))
			{
				// Shift + left- or right-down initiates zooming mode.
				mouseHandlingMode = MouseHandlingMode.Zooming;
			}
			else if (mouseButtonDown == MouseButton.Left)
			{
				// Just a plain old left-down initiates panning mode.
				mouseHandlingMode = MouseHandlingMode.Panning;
			}

			// Capture keeps move and up events coming here even when the pointer leaves the
			// control, so the mode is always cleared by a mouse-up.
			if (mouseHandlingMode != MouseHandlingMode.None)
			{
				// Capture the mouse so that we eventually receive the mouse up event.
				zoomAndPanControl.CaptureMouse();
				e.Handled = true;
			}
		}

		/// <summary>
		/// A Zooming gesture that never became a drag zooms by one step at the press point, while a
		/// drag-zoom applies the selected rectangle instead. In both cases capture is released and
		/// the mode returns to None.
		/// </summary>
		private void zoomAndPanControl_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (mouseHandlingMode != MouseHandlingMode.None)
			{
				if (mouseHandlingMode == MouseHandlingMode.Zooming)
				{
					if (mouseButtonDown == MouseButton.Left)
					{
						// Shift + left-click zooms in on the content.
						ZoomIn(origContentMouseDownPoint);
					}
					else if (mouseButtonDown == MouseButton.Right)
					{
						// Shift + right-click zooms out from the content.
						ZoomOut(origContentMouseDownPoint);
					}
				}
				else if (mouseHandlingMode == MouseHandlingMode.DragZooming)
				{ 
					// When drag-zooming has finished we zoom in on the rectangle that was highlighted by the user.
					ApplyDragZoomRect();
				}

				zoomAndPanControl.ReleaseMouseCapture();
				mouseHandlingMode = MouseHandlingMode.None;
				e.Handled = true;
			}
		}

		private void zoomAndPanControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (mouseHandlingMode == MouseHandlingMode.Panning)
			{
				//
				// The user is left-dragging the mouse.
				// Pan the viewport by the appropriate amount.
				//
				Point curContentMousePoint = e.GetPosition(content);
				// The offset is measured in content coordinates and subtracted from the content
				// offset, so the content follows the pointer. The anchor is not moved, because the
				// content shifts under the pointer along with the offset.
				Vector dragOffset = curContentMousePoint - origContentMouseDownPoint;

				zoomAndPanControl.ContentOffsetX -= dragOffset.X;
				zoomAndPanControl.ContentOffsetY -= dragOffset.Y;

				e.Handled = true;
			}
			else if (mouseHandlingMode == MouseHandlingMode.Zooming)
			{
				Point curZoomAndPanControlMousePoint = e.GetPosition(zoomAndPanControl);
				Vector dragOffset = curZoomAndPanControlMousePoint - origZoomAndPanControlMouseDownPoint;
				// The threshold is in ZoomAndPanControl coordinates, so it is 10 units on screen
				// at any zoom: a drag of (12, 3) passes it and (8, 9) does not. Only the left
				// button turns into drag zooming; a Shift+right drag stays Zooming and zooms out
				// on release.
				double dragThreshold = 10;
				if (mouseButtonDown == MouseButton.Left &&
					(Math.Abs(dragOffset.X) > dragThreshold ||
					 Math.Abs(dragOffset.Y) > dragThreshold))
				{
					//
					// When Shift + left-down zooming mode and the user drags beyond the drag threshold,
					// initiate drag zooming mode where the user can drag out a rectangle to select the area
					// to zoom in on.
					//
					mouseHandlingMode = MouseHandlingMode.DragZooming;
					Point curContentMousePoint = e.GetPosition(content);
					InitDragZoomRect(origContentMouseDownPoint, curContentMousePoint);
				}

				e.Handled = true;
			}
			else if (mouseHandlingMode == MouseHandlingMode.DragZooming)
			{
				// When in drag zooming mode continously update the position of the rectangle
				// that the user is dragging out.
				Point curContentMousePoint = e.GetPosition(content);
				SetDragZoomRect(origContentMouseDownPoint, curContentMousePoint);

				e.Handled = true;
			}
		}

		/// <summary>
		/// Shift + wheel scrolls horizontally, a plain wheel scrolls vertically and Ctrl + wheel zooms
		/// about the mouse position.
		/// </summary>
		private void zoomAndPanControl_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Shift is tested first, so Shift+Ctrl+wheel scrolls horizontally instead of zooming.
			if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
			{
				// Delta is an int, so e.Delta / 20 is integer division: one notch of 120 scrolls
				// by 6 units, negated so that rolling forward moves up or left.
				scroller.ScrollToHorizontalOffset(scroller.HorizontalOffset + e.Delta / 20 * -1);
			}
			else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
			{
				scroller.ScrollToVerticalOffset(scroller.VerticalOffset + e.Delta / 20 * -1);
			}
			else if (e.Delta > 0)
			{
				Point curContentMousePoint = e.GetPosition(content);
				ZoomIn(curContentMousePoint);
			}
			else if (e.Delta < 0)
			{
				Point curContentMousePoint = e.GetPosition(content);
				ZoomOut(curContentMousePoint);
			}

			e.Handled = true;
		}

		/// <summary>
		/// The 'ZoomIn' command was executed.
		/// </summary>
		private void ZoomIn_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomInAnimated(
				new Point(this.zoomAndPanControl.ContentZoomFocusX, this.zoomAndPanControl.ContentZoomFocusY));
		}

		/// <summary>
		/// The 'ZoomOut' command was executed.
		/// </summary>
		private void ZoomOut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomOutAnimated(
				new Point(this.zoomAndPanControl.ContentZoomFocusX, this.zoomAndPanControl.ContentZoomFocusY));
		}

		/// <summary>
		/// The 'JumpBackToPrevZoom' command was executed.
		/// </summary>
		private void JumpBackToPrevZoom_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			JumpBackToPrevZoom();
		}

		/// <summary>
		/// Determines whether the 'JumpBackToPrevZoom' command can be executed.
		/// </summary>
		private void JumpBackToPrevZoom_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
		{
			// The command is enabled only between a SavePrevZoomRect call and the next jump back.
			e.CanExecute = prevZoomRectSet;
		}

		/// <summary>
		/// The 'Fill' command was executed.
		/// </summary>
		private void Fill_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SavePrevZoomRect();
			zoomAndPanControl.AnimatedScaleToFit();
		}

		/// <summary>
		/// The 'OneHundredPercent' command was executed.
		/// </summary>
		private void OneHundredPercent_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SavePrevZoomRect();
			zoomAndPanControl.AnimatedZoomTo(1.0);
		}

		/// <summary>
		/// Restores the saved scale and viewport, then clears the flag, so each saved view can be
		/// jumped back to only once.
		/// </summary>
		private void JumpBackToPrevZoom()
		{
			zoomAndPanControl.AnimatedZoomTo(prevZoomScale, prevZoomRect);

			ClearPrevZoomRect();
		}

		/// <summary>
		/// Zoom the viewport out, centering on the specified point (in content coordinates).
		/// </summary>
		private void ZoomOut(Point contentZoomCenter)
		{
			FocusListBox();
			// Focus returns to content first. The limit is checked against the current scale
			// before the 0.1 step, so at 0.55 with a minimum of 0.5 the requested scale is 0.45.
			if (zoomAndPanControl.ContentScale <= VM.MinSliderScale)
			{
				return;
			}
			zoomAndPanControl.ZoomAboutPoint(zoomAndPanControl.ContentScale - 0.1, contentZoomCenter);
		}

		/// <summary>
		/// Zoom the viewport out, centering on the specified point (in content coordinates).
		/// </summary>
		private void ZoomOutAnimated(Point contentZoomCenter)
		{
			FocusListBox();
			// Same guard as ZoomOut, but with a 0.2 step; this path serves the ZoomOut command.
			if (zoomAndPanControl.ContentScale <= VM.MinSliderScale)
			{
				return;
			}
			zoomAndPanControl.AnimatedZoomAboutPoint(zoomAndPanControl.ContentScale - 0.2, contentZoomCenter);
		}

		/// <summary>
		/// Zoom the viewport in, centering on the specified point (in content coordinates).
		/// </summary>
		private void ZoomIn(Point contentZoomCenter)
		{
			FocusListBox();
			// Mirror of ZoomOut: a 0.1 step is requested whenever the current scale is still below
			// MaxSliderScale.
			if (zoomAndPanControl.ContentScale >= VM.MaxSliderScale)
			{
				return;
			}
			zoomAndPanControl.ZoomAboutPoint(zoomAndPanControl.ContentScale + 0.1, contentZoomCenter);
		}

		/// <summary>
		/// Zoom the viewport in, centering on the specified point (in content coordinates).
		/// </summary>
		private void ZoomInAnimated(Point contentZoomCenter)
		{
			FocusListBox();
			// A 0.2 step is used by the ZoomIn command, while the wheel and Shift+click use the
			// unanimated 0.1 step.
			if (zoomAndPanControl.ContentScale >= VM.MaxSliderScale)
			{
				return;
			}
			zoomAndPanControl.AnimatedZoomAboutPoint(zoomAndPanControl.ContentScale + 0.2, contentZoomCenter);
		}

		/// <summary>
		/// Opacity is reset to 0.5 because the fade-out at the end of the previous drag-zoom leaves
		/// the border at 0.
		/// </summary>
		private void InitDragZoomRect(Point pt1, Point pt2)
		{
			SetDragZoomRect(pt1, pt2);

			dragZoomCanvas.Visibility = Visibility.Visible;
			dragZoomBorder.Opacity = 0.5;
		}

		/// <summary>
		/// Normalizes two corners given in any order into a top-left position and a positive size.
		/// For example, pt1 (100, 50) and pt2 (40, 80) give left 40, top 50, width 60 and height
		/// 30.
		/// </summary>
		private void SetDragZoomRect(Point pt1, Point pt2)
		{
			double x, y, width, height;

			if (pt2.X < pt1.X)
			{
				x = pt2.X;
				width = pt1.X - pt2.X;
			}
			else
			{
				x = pt1.X;
				width = pt2.X - pt1.X;
			}

			if (pt2.Y < pt1.Y)
			{
				y = pt2.Y;
				height = pt1.Y - pt2.Y;
			}
			else
			{
				y = pt1.Y;
				height = pt2.Y - pt1.Y;
			}

			Canvas.SetLeft(dragZoomBorder, x);
			Canvas.SetTop(dragZoomBorder, y);
			dragZoomBorder.Width = width;
			dragZoomBorder.Height = height;
		}
		
		//menghitung contentScale yang sudah di dragzoom
		private void ApplyDragZoomRect()
		{
			// The view is saved before zooming so that JumpBackToPrevZoom returns to where the
			// user was before the drag. The rectangle is then read back from the border, in
			// content coordinates, as SetDragZoomRect left it.
			SavePrevZoomRect();

			double x = Canvas.GetLeft(dragZoomBorder);
			double y = Canvas.GetTop(dragZoomBorder);
			double width = dragZoomBorder.Width;
			double height = dragZoomBorder.Height;

			zoomAndPanControl.AnimatedZoomTo(new Rect(x, y, width, height));

			FadeOutDragZoomRect();
		}

		private void FadeOutDragZoomRect()
		{
			// Opacity is animated to 0, and the canvas is collapsed only when the animation
			// completes, so the rectangle fades instead of vanishing.
			AnimationHelper.StartAnimation(
				dragZoomBorder,
				Canvas.OpacityProperty,
				0.0,
				0.1,
				delegate(Object sender, EventArgs e) 
				{ 
					dragZoomCanvas.Visibility = Visibility.Collapsed; 
				} );
		}

		/// <summary>
		/// Records the current zoom settings so that the user can jump back
		/// to them at a later time.
		/// </summary>
		private void SavePrevZoomRect()
		{
			// The saved rectangle is the visible part of the content in content coordinates, made
			// of the offsets and the viewport size. It is stored with the scale for
			// AnimatedZoomTo.
			prevZoomRect = new Rect(zoomAndPanControl.ContentOffsetX, zoomAndPanControl.ContentOffsetY, zoomAndPanControl.ContentViewportWidth, zoomAndPanControl.ContentViewportHeight);
			prevZoomScale = zoomAndPanControl.ContentScale;
			prevZoomRectSet = true;
		}

		/// <summary>
		/// Clears the previous zoom setting that was recorded with a call to SavePrevZoomRect.
		/// </summary>
		private void ClearPrevZoomRect()
		{
			prevZoomRectSet = false;
		}

		#endregion

		#region Private data

		/// <summary>
		/// This value records the zoom scale and scroll offset prior to the most recent ZoomTo operation.
		/// </summary>
		private Rect prevZoomRect;
		private double prevZoomScale;
		private bool prevZoomRectSet = false;

		#endregion

		private void zoomAndPanControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		private MouseHandlingMode mouseHandlingModeUnassigned = MouseHandlingMode.None;

		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Fit-to-view is deferred to ContextIdle so it runs after the resize's layout pass.
			// Because Fill_Executed saves the previous view, every resize also overwrites the view
			// that JumpBackToPrevZoom would restore.
			Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
			(Action)(() =>
			{
				Fill_Executed(null, null);
			}));

		}

		/// <summary>
		/// Combines the element's offset from VisualTreeHelper with its actual size; unlike
		/// GetBounds, it does not go through TransformToVisual.
		/// </summary>
		public static Rect GetBoundsInParentCoordinateSpace(FrameworkElement control)
		{
			var v = VisualTreeHelper.GetOffset(control);
			return new Rect(v.X, v.Y, control.ActualWidth, control.ActualHeight);
		}

		/// <summary>
		/// Performs a depth-first, pre-order search: each child is tested, then its subtree, before
		/// the next sibling. The first match wins, and default(T), which is null, is returned when
		/// nothing matches.
		/// </summary>
		public static T GetVisualChild<T>(DependencyObject parent) where T : Visual
		{
			T child = default(T);

			var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < numVisuals; i++)
			{
				var v = (Visual)VisualTreeHelper.GetChild(parent, i);
				child = v as T;
				if (child == null)
				{
					child = GetVisualChild<T>(v);
				}
				if (child != null)
				{
					break;
				}
			}
			return child;
		}

		/// <summary>
		/// TransformBounds returns the axis-aligned box around the transformed rectangle, so for a
		/// rotated element the result differs from its own size. The GetPointX/Y and raster helpers
		/// work from that gap.
		/// </summary>
		public Rect GetBounds(FrameworkElement child, FrameworkElement parent)
		{
			return child.TransformToVisual(parent).TransformBounds(new Rect(0, 0, child.ActualWidth, child.ActualHeight));	
		}

		private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Only left presses are handled here; other buttons fall through to other handlers.
			if (e.LeftButton != MouseButtonState.Pressed) { return; }

			var rect = (Border)sender;

			var ch = (ISeating)rect.DataContext;

			// Pupils get click commands: a double click runs GoToPupilCommand and ends here
			// without starting a drag, while a single click runs PupilClickCommand and then goes
			// on to start a drag. Other seatings go straight to dragging.
			if (ch is PupilViewModel)
			{
				if (e.ClickCount == 2)
				{
					VM.GoToPupilCommand.Execute(ch);
					e.Handled = true;
					return;
				}
				else
				{
					VM.PupilClickCommand.Execute(ch);
				}
			}

			content.Focus();
			Keyboard.Focus(content);

			// These exits leave e.Handled false, so the press stays available to other handlers,
			// for example for Shift-zoom. A seat that is rotating is not dragged.
			if (ch.IsRotating) { return; }

			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) { return; }

			if (mouseHandlingMode != MouseHandlingMode.None) { return; }

			mouseHandlingMode = MouseHandlingMode.DraggingRectangles;

			// Rectangle_MouseMove measures each drag step from this anchor.
			origContentMouseDownPoint = e.GetPosition(content);

			rect.CaptureMouse();

			e.Handled = true;
		}

		private void Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
		{
			var obj = ((Border)sender).DataContext;

			// The override cursor is cleared on every release, even when no drag was running.
			Mouse.OverrideCursor = null;

			if (mouseHandlingMode != MouseHandlingMode.DraggingRectangles) { return; }

			mouseHandlingMode = MouseHandlingMode.None;
			((Border)sender).ReleaseMouseCapture();

			try
			{
				if (obj is PupilViewModel)
				{
					var origUnassignedAbsoluctePos = e.GetPosition(this);
					var rectUnassignedPlannerArea = GetBounds(OtherPupilsBox, this);
					// Only the pointer's Y is compared with the unassigned box's vertical span, in
					// this control's coordinates, with both bounds exclusive; X is not checked.
					if ((origUnassignedAbsoluctePos.Y > rectUnassignedPlannerArea.Y && 
							origUnassignedAbsoluctePos.Y < rectUnassignedPlannerArea.Y + rectUnassignedPlannerArea.Height))
					{
						var pvm = (PupilViewModel)obj;

						VM.DropToUnassigned(pvm);
					}
				}
			}
			finally
			{
				e.Handled = true;
			}
		}

		private void Rectangle_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (mouseHandlingMode != MouseHandlingMode.DraggingRectangles) { return; }

			
			var origContentAbsoluctePos = e.GetPosition(content);
			if (origContentAbsoluctePos == origContentMouseDownPoint) { return; }
			// The anchor moves to the current point each time, so dragOffset is the movement since
			// the last event, not since the press. For example, a pointer at (120, 40) after (100,
			// 40) moves the seat 20 units to the right.
			var dragOffset = origContentAbsoluctePos - origContentMouseDownPoint;
			origContentMouseDownPoint = origContentAbsoluctePos;

			var rect = (Border)sender;

			var seat = (ISeating)rect.DataContext;

			// The seat is first moved by the raw offset. GetDropPoint then adjusts it from the
			// element's current bounds, and the adjusted point is written back. In raster mode
			// that call also shifts origContentMouseDownPoint.
			var p = seat.PosX = seat.PosX + dragOffset.X;
			var p2 = seat.PosY = seat.PosY + dragOffset.Y;
			var point = GetDropPoint(p, p2, seat.Angle, rect, content);

			seat.PosX = point.X;
			seat.PosY = point.Y;

			// Cursor feedback uses the same Y-only test as Rectangle_MouseUp, so the drop cursor
			// shows wherever a release would unassign the pupil.
			if (seat is PupilViewModel)
			{
				var origUnassignedAbsoluctePos = e.GetPosition(this);
				var rectUnassignedPlannerArea = GetBounds(OtherPupilsBox, this);
				if ((origUnassignedAbsoluctePos.Y > rectUnassignedPlannerArea.Y &&
						origUnassignedAbsoluctePos.Y < rectUnassignedPlannerArea.Y + rectUnassignedPlannerArea.Height))
				{
					Mouse.OverrideCursor = DropCursor;
				}
				else
				{
					Mouse.OverrideCursor = null;
				}
			}

			e.Handled = true;
		}

		/// <summary>
		/// Raster mode snaps the position and also moves origContentMouseDownPoint, so this
		/// overload belongs to seat dragging. Without the raster, the position is only kept inside
		/// parent, with rotation taken into account.
		/// </summary>
		private System.Windows.Point GetDropPoint(double X, double Y, double angle, FrameworkElement child, FrameworkElement parent)
		{
			var rect = GetBounds(child, parent);

			double retX, retY;

			if (VM.IsRasterVisible)
			{
				retX = GetPointXRaster(X, rect, child, parent);
				retY = GetPointYRaster(Y, rect, child, parent);
			}
			else
			{
				retX = GetPointX(X, rect, angle, child, parent);
				retY = GetPointY(Y, rect, angle, child, parent);
			}
			return new Point(retX, retY);
		}

		/// <summary>
		/// Returns X unchanged while the bounds lie inside parent. Past the left edge, an unrotated
		/// seat goes to 0 and a rotated one to half the gap between its bounds width and its own
		/// width, rounded up. Past the right edge, X becomes the parent width minus the bounds
		/// width, plus that half gap if the seat is rotated. Example: parent 800, own width 60 and
		/// rotated bounds 80 past the right edge give floor(800 - 80 + 10) = 730.
		/// </summary>
		private double GetPointX(double X, Rect bounds, double angle, FrameworkElement child, FrameworkElement parent)
		{
			double retX;
			if (bounds.Left < 0)
			{
				if (angle == 0)
				{
					retX = 0;
				}
				else
				{
					retX = Math.Ceiling((bounds.Width - child.RenderSize.Width)  / 2);
				}
			}
			else if (bounds.Right > parent.RenderSize.Width)
			{
				if (angle == 0)
				{
					retX = parent.RenderSize.Width - bounds.Width;
				}
				else
				{
					retX = Math.Floor(parent.RenderSize.Width - bounds.Width + (bounds.Width - child.RenderSize.Width) / 2);
				}
			}
			else
			{
				retX = X;
			}
			return retX;
		}

		/// <summary>
		/// Applies the same rules as GetPointX on the vertical axis, using Top, Bottom and heights.
		/// </summary>
		private double GetPointY(double Y, Rect bounds, double angle, FrameworkElement child, FrameworkElement parent)
		{
			double retY;
			if (bounds.Top < 0)
			{
				if (angle == 0)
				{
					retY = 0;
				}
				else
				{
					retY = Math.Ceiling((bounds.Height - child.RenderSize.Height) / 2);
				}

			}
			else if (bounds.Bottom > parent.RenderSize.Height)
			{
				if (angle == 0)
				{
					retY = parent.RenderSize.Height - bounds.Height;
				}
				else
				{
					retY = Math.Floor(parent.RenderSize.Height - bounds.Height + (bounds.Height - child.RenderSize.Height) / 2);
				}
			}
			else
			{
				retY = Y;
			}
			return retY;
		}

		private double GetPointXRaster(double X, Rect bounds, FrameworkElement child, FrameworkElement parent)
		{
			// difference is half the gap between the transformed width and the element's own
			// width; bounds 80 wide around a seat 60 wide give 10. Its sign picks the helper.
			double difference = (bounds.Width - child.RenderSize.Width) / 2;
			if (difference < 0) //lower than real size 
			{
				return LowerDifferenceX(X, difference, bounds, parent);
			}
			else //higher than real size
			{
				return HigherDifferenceX(X, difference, bounds, parent);
			}
		}

		/// <summary>
		/// Each branch returns the new X and stores in result how far the drag anchor moves with
		/// it. Inside the parent, X goes to the next multiple of 25 plus difference: X 37 with
		/// difference -5 gives result 25 - 12 - 5 = 8 and a new X of 45.
		/// </summary>
		private double LowerDifferenceX(double X, double difference, Rect bounds, FrameworkElement parent)
		{
			double retX;
			double result = 0;

			if (bounds.Left < 0)
			{
				difference = Math.Ceiling(difference);

				result = difference;
				retX = difference;
			}
			else if (bounds.Right > parent.RenderSize.Width)
			{
				retX = parent.RenderSize.Width - bounds.Width + difference;

				result = difference + 25;
			}
			else
			{
				result = 25 - X % 25 + difference;
				retX = X + result;
			}
			// Adding result to the anchor subtracts the snap from the next drag offset, so the
			// next step starts from the unsnapped position. Small movements therefore add up
			// instead of being swallowed by each snap.
			origContentMouseDownPoint.X += result;
			return retX;
		}

		/// <summary>
		/// Past the left edge, the seat goes to difference rounded up plus 1. Past the right edge,
		/// it is pulled back by X mod 25 from the clamped position. Inside, it snaps forward to the
		/// next multiple of 25 plus difference, and snaps back instead if that would push the
		/// bounds past the right edge.
		/// </summary>
		private double HigherDifferenceX(double X, double difference, Rect bounds, FrameworkElement parent)
		{
			double retX;
			double result = 0;

			if (bounds.Left < 0)
			{
				difference = Math.Ceiling(difference);

				result = difference + 1;
				retX = result;
			}
			else if (bounds.Right > parent.RenderSize.Width)
			{
				result = difference - X % 25;
				result = Math.Floor(result);

				retX = parent.RenderSize.Width - bounds.Width + result;
			}
			else
			{
				result = 25 - X % 25 + difference;
				retX = X + result;

				// Example with parent 800, bounds 80 wide, difference 0 and X 705: snapping
				// forward gives 725, whose right edge at 805 is outside, so result becomes
				// floor(-5) and X becomes 700.
				if (retX + bounds.Width > parent.RenderSize.Width)
				{
					result = difference - X % 25;
					result = Math.Floor(result);

					retX = Math.Ceiling(X + result);
				}
			}
			// The anchor is shifted by result for the same reason as in LowerDifferenceX.
			origContentMouseDownPoint.X += result;
			return retX;
		}

		/// <summary>
		/// Vertical counterpart of GetPointXRaster, using heights instead of widths.
		/// </summary>
		private double GetPointYRaster(double Y, Rect bounds, FrameworkElement child, FrameworkElement parent)
		{
			double difference = (bounds.Height - child.RenderSize.Height) / 2;
			if (difference < 0) //lower than real size
			{
				return LowerDifferenceY(Y, difference, bounds, parent);
			}
			else //higher than real size
			{
				return HigherDifferenceY(Y, difference, bounds, parent);
			}
		}

		/// <summary>
		/// Vertical twin of LowerDifferenceX. For example, Y 60 with difference 0 becomes 75 and
		/// moves the anchor by 15.
		/// </summary>
		private double LowerDifferenceY(double Y, double difference, Rect bounds, FrameworkElement parent)
		{
			double retY;
			double result = 0;

			if (bounds.Top < 0)
			{
				difference = Math.Ceiling(difference);
				result = difference;
				retY = difference;
			}
			else if (bounds.Bottom > parent.RenderSize.Height)
			{
				retY = parent.RenderSize.Height - bounds.Height + difference;
				result = difference + 25;
			}
			else
			{
				result = 25 - Y % 25 + difference;
				retY = Y + result;
				
			}
			origContentMouseDownPoint.Y += result;
			return retY;
		}

		/// <summary>
		/// Vertical twin of HigherDifferenceX. Past the top edge, Y becomes difference rounded up,
		/// and the anchor moves by the same amount.
		/// </summary>
		private double HigherDifferenceY(double Y, double difference, Rect bounds, FrameworkElement parent)
		{
			double retY;
			double result = 0;
			if (bounds.Top < 0)
			{
				difference = Math.Ceiling(difference);

				result = difference;
				retY = difference;
			}
			else if (bounds.Bottom > parent.RenderSize.Height)
			{
				result = difference - Y % 25;
				result = Math.Floor(result);

				retY = parent.RenderSize.Height - bounds.Height + result;
			}
			else
			{
				result = 25 - Y % 25 + difference;
				retY = Y + result;

				if (retY + bounds.Height > parent.RenderSize.Height)
				{
					result = difference - Y % 25;
					result = Math.Floor(result);

					retY = Math.Ceiling(Y + result);
				}
			}
			origContentMouseDownPoint.Y += result;
			return retY;
		}

		/// <summary>
		/// Drags that start in the unassigned list use their own mode field, so they run apart from
		/// gestures on the plan. No anchor is recorded, because the drop point comes from the
		/// release position.
		/// </summary>
		private void Unassigned_MouseDown(object sender, MouseButtonEventArgs e)
		{
			OtherPupilsBox.Focus();
			Keyboard.Focus(OtherPupilsBox);

			var rect = (Border)sender;
			if (mouseHandlingModeUnassigned != MouseHandlingMode.None) { return; }

			mouseHandlingModeUnassigned = MouseHandlingMode.DraggingRectangles;

			rect.CaptureMouse();

			e.Handled = true;
		}

		private void Unassigned_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Mouse.OverrideCursor = null;

			if (mouseHandlingModeUnassigned != MouseHandlingMode.DraggingRectangles) { return; }

			mouseHandlingModeUnassigned = MouseHandlingMode.None;
			var rect = (Border)sender;
			rect.ReleaseMouseCapture();

			try
			{
				// drop only if drag&dropped into the seat planner control
				var origAbsoluctePos = e.GetPosition(this);
				var rectSeatingPlannerArea = GetBounds(content, this);
				// A release counts only inside content's bounds in this control's coordinates,
				// with the last 5 units on the right excluded.
				if (origAbsoluctePos.Y >= rectSeatingPlannerArea.Y && origAbsoluctePos.Y <= rectSeatingPlannerArea.Y + rectSeatingPlannerArea.Height &&
					origAbsoluctePos.X >= rectSeatingPlannerArea.X && origAbsoluctePos.X <= rectSeatingPlannerArea.X + rectSeatingPlannerArea.Width - 5)
				{
					var vm = (PupilViewModel)rect.DataContext;
					var spvm = this.DataContext as SeatingPlannerViewModel;

					var X = e.GetPosition(content).X;
					var Y = e.GetPosition(content).Y;
				
					// The pupil's size is the view model's size times spvm.Scale, rounded to whole
					// units; it is used only to keep the dropped pupil inside content.
					var w = Math.Round(spvm.PupilWidth * spvm.Scale, 0);
					var h = Math.Round(spvm.PupilHeight * spvm.Scale, 0);
					// This call resolves to the clamping overload, not the raster one, so drops
					// from the list are not snapped and the drag anchor is left untouched.
					var point = GetDropPoint(X, Y, w, h, content);

					spvm.DropToAssigned(vm, point);
				}
			}
			finally
			{
				e.Handled = true;
			}
		}

		private void Unassigned_MouseMove(object sender, MouseEventArgs e)
		{
			if (mouseHandlingModeUnassigned != MouseHandlingMode.DraggingRectangles) { return; }

			var origAbsoluctePos = e.GetPosition(this);
			var rectSeatingPlannerArea = GetBounds(content, this);
			// Uses the same area test as the drop in Unassigned_MouseUp, but also trims 5 units at
			// the bottom. Outside that area, the No cursor is shown.
			if (origAbsoluctePos.Y >= rectSeatingPlannerArea.Y && origAbsoluctePos.Y <= rectSeatingPlannerArea.Y + rectSeatingPlannerArea.Height - 5 &&
				origAbsoluctePos.X >= rectSeatingPlannerArea.X && origAbsoluctePos.X <= rectSeatingPlannerArea.X + rectSeatingPlannerArea.Width - 5)
			{
				Mouse.OverrideCursor = DropCursor;
			}
			else
			{
				Mouse.OverrideCursor = Cursors.No;
			}

			e.Handled = true;
		}

		/// <summary>
		/// Clamps the top-left corner so the item stays within parent, handling each axis
		/// separately. X 780 with width 40 in a parent 800 wide gives 760, and negative values give
		/// 0.
		/// </summary>
		private Point GetDropPoint(double X, double Y, double itemWidth, double itemHeight, FrameworkElement parent)
		{
			double dropX;
			if (X < 0)
			{
				dropX = 0;
			}
			else if (X + itemWidth > parent.RenderSize.Width)
			{
				dropX = parent.RenderSize.Width - itemWidth;
			}
			else
			{
				dropX = X;
			}
			double dropY;
			if (Y < 0)
			{
				dropY = 0;
			}
			else if (Y + itemHeight > parent.RenderSize.Height)
			{
				dropY = parent.RenderSize.Height - itemHeight;
			}
			else
			{
				dropY = Y;
			}
			return new Point(dropX, dropY); 
		}

		private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
					// VM is null until DataContextChanged has run, so value changes before that
					// are ignored.
					if (VM == null) { return; }

					FocusListBox();
					// The slider works in percent: a value of 150 sets ContentScale to 1.5.
					VM.ContentScale = e.NewValue / 100;
		}

		private void FocusListBox()
		{
			// Focus is moved only when content does not already have it. The zoom methods, the
			// slider and the preview mouse-down all call this so key input goes to content.
			if (!content.IsFocused)
			{
				content.Focus();
				Keyboard.Focus(content);
			}
		}

		private void userControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			FocusListBox();
		}

		private void PupilsBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// to prevent changing of focus
			e.Handled = true;
		}

	}
}
