/*
 * Provides mouse, wheel and command handling for a seating plan shown inside a zoom-and-pan host,
 * plus drag-and-drop of seat items between the plan (pupilsBox) and an unassigned list
 * (unassignedBox). Plan interaction runs as a small state machine in mouseHandlingMode: MouseDown
 * picks panning, zooming or pupil dragging, MouseMove acts on the chosen mode, and MouseUp
 * finishes it and resets the mode to None. Zoom steps, scale-to-fit and drag zoom go through
 * zoomAndPanHost, and the explicit zoom actions first call SaveZoomState so the JumpBackToPrevZoom
 * command can restore the last view. While a seat item is dragged, its PosX/PosY are updated on
 * each move and clamped or snapped to the plan by the SnapTo methods, which also shift
 * origContentMouseDownPoint so the next move stays relative to the snapped position. Drops are
 * passed to the view model through DropToUnassigned and DropToAssigned.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Zenmezo.ViewModels;
using Zenmezo.SeatingPlanner.Controls.ZoomAndPan;
using Zenmezo.SeatingPlanner.View_Models;
using System.Windows.Threading;
using Zenmezo.SeatingPlanner.Interfaces;
using Singletons;

namespace Zenmezo.SeatingPlanner.Views
{
    /// <summary>
    /// Interaction logic for SeatingPlannerControl.xaml
    /// </summary>
    public partial class SeatingPlannerControl : UserControl
    {
        
        /// <summary>
        /// Static cache for the drop cursor, so it is shared by every instance and stays null until
        /// the resource loads.
        /// </summary>
        static Cursor _DropCursor;
        /// <summary>
        /// Lazily loads drop.cur from the application resources on first access and reuses it
        /// afterwards.
        /// </summary>
        public static Cursor DropCursor
        {
            get
            {
                if (_DropCursor == null)
                {
                    var dropCursorStream = Application.GetResourceStream(new Uri("/Zenmezo;component/Resources/drop.cur", UriKind.Relative));
                    // When no resource stream comes back, the arrow cursor is returned without
                    // caching, so the next access tries to load again.
                    if (dropCursorStream != null)
                        using (var stream = dropCursorStream.Stream)
                            _DropCursor = new Cursor(stream);
                    else
                        return Cursors.Arrow;
                }
                return _DropCursor;
            }
        }
        
        public SeatingPlannerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set from DataContextChanged; it is null whenever the data context is not a
        /// SeatingPlannerViewModel.
        /// </summary>
        private SeatingPlannerViewModel VM { get; set; }

        /// <summary>
        /// Shared by the zoom/pan handlers and the pupil-drag handlers; None means idle, and any
        /// other value stops a new pupil drag from starting.
        /// </summary>
        private MouseHandlingMode mouseHandlingMode;
        /// <summary>
        /// Kept apart from mouseHandlingMode so a drag out of the unassigned list never blocks or
        /// disturbs plan interaction.
        /// </summary>
        private MouseHandlingMode unassignedMouseHandlingMode;
        /// <summary>
        /// Recorded in zoomAndPanHost coordinates, so the drag-zoom threshold is measured in
        /// screen-space pixels rather than content units.
        /// </summary>
        private Point origZoomAndPanControlMouseDownPoint;
        private MouseButton mouseButtonDown;
        /// <summary>
        /// Visible content region and scale saved by SaveZoomState, and restored by
        /// JumpBackToPrevZoom.
        /// </summary>
        private Rect prevZoomRect;
        private double prevZoom;
        /// <summary>
        /// True after SaveZoomState and false after a jump back; JumpBackToPrevZoom_CanExecuted
        /// reports it to the command.
        /// </summary>
        private bool HidenCanJumpBackToPrevZoom;

        private void userControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A data context of any other type leaves VM null and skips the back-reference.
            this.VM = e.NewValue as SeatingPlannerViewModel;

            if (this.VM == null)
                return;
            this.VM.Control = this;
        }

        /// <summary>
        /// Content-space (pupilsBox) position of the last mouse down; pupil drags move it forward
        /// on each move, and the raster snap methods shift it by their correction.
        /// </summary>
        public Point origContentMouseDownPoint;
        private void zoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Taking focus here keeps keyboard commands aimed at the plan after any click on it.
            this.pupilsBox.Focus();
            Keyboard.Focus(this.pupilsBox);

            mouseButtonDown = e.ChangedButton;
            origZoomAndPanControlMouseDownPoint = e.GetPosition(this.zoomAndPanHost);
            origContentMouseDownPoint = e.GetPosition(this.pupilsBox);

            // Shift with left or right means zooming and a plain left press means panning; any
            // other button leaves mouseHandlingMode unchanged.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right))
            {
                // Shift with the left or right button starts zooming.
                mouseHandlingMode = MouseHandlingMode.Zooming;
            }
            else if (mouseButtonDown == MouseButton.Left)
            {
                mouseHandlingMode = MouseHandlingMode.Panning;
            }

            // The mouse is captured only when a mode is active, so Move and Up events keep coming
            // to the host even outside its bounds.
            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                this.zoomAndPanHost.CaptureMouse();
                e.Handled = true;
            }
        }

        private void zoomAndPanControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release with no active mode is ignored and the event is left unhandled.
            if (mouseHandlingMode != MouseHandlingMode.None)
            {
                if (mouseHandlingMode == MouseHandlingMode.Zooming)
                {
                    // A Shift click without enough movement to start a drag zoom ends here: left
                    // zooms in one step and right zooms out one step about the press point.
                    if (mouseButtonDown == MouseButton.Left)
                        ZoomIntoPoint(origContentMouseDownPoint);
                    else if (mouseButtonDown == MouseButton.Right)
                        ZoomOutOfPoint(origContentMouseDownPoint);
                }
                else if (mouseHandlingMode == MouseHandlingMode.DragZooming)
                {
                    DoDragZoom();
                }
                // The capture is released and the mode reset only after the zoom action, so a drag
                // zoom still reads a complete rectangle.
                this.zoomAndPanHost.ReleaseMouseCapture();
                mouseHandlingMode = MouseHandlingMode.None;
                e.Handled = true;
            }
        }

        private void zoomAndPanControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseHandlingMode == MouseHandlingMode.Panning)
            {
                //
                // The user is left-dragging the mouse.
                // Pan the viewport by the appropriate amount.
                //
                Vector diff = e.GetPosition(this.pupilsBox) - origContentMouseDownPoint;

                // Subtracting the drag distance moves the content so that the pressed content
                // point comes back under the cursor; this is why origContentMouseDownPoint is not
                // updated while panning. For example, dragging 30 units right lowers
                // ContentOffsetX by 30.
                zoomAndPanHost.ContentOffsetX = zoomAndPanHost.ContentOffsetX - diff.X;
                zoomAndPanHost.ContentOffsetY = zoomAndPanHost.ContentOffsetY - diff.Y;

                e.Handled = true;

            }
            else if (mouseHandlingMode == MouseHandlingMode.Zooming)
            {
                // Measured in host coordinates so the tolerance does not change with the zoom
                // level.
                Vector diff = e.GetPosition(this.zoomAndPanHost) - origZoomAndPanControlMouseDownPoint;
                double tolerance = 10;

                if (mouseButtonDown == MouseButton.Left)
                { 
                    // Moving more than 10 pixels on either axis turns a Shift left press into a
                    // rectangle drag zoom; a Shift right press never drag-zooms and stays a click
                    // zoom-out.
                    if(Math.Abs(diff.X) > tolerance || Math.Abs(diff.Y) > tolerance){
                        mouseHandlingMode = MouseHandlingMode.DragZooming;
                        Point curContentMousePoint = e.GetPosition(this.pupilsBox);
                        BeginDragZooming(origContentMouseDownPoint, curContentMousePoint);
                    }
                }
                e.Handled = true;

            }
            else if (mouseHandlingMode == MouseHandlingMode.DragZooming)
            {

                // The rectangle is rebuilt on each move from the fixed press point and the current
                // point.
                Point curContentMousePoint = e.GetPosition(this.pupilsBox);
                UpdateDragZoom(origContentMouseDownPoint, curContentMousePoint);

                e.Handled = true;
            }
        }

        private void zoomAndPanControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Shift+wheel scrolls horizontally, a wheel without Ctrl scrolls vertically, and
            // Ctrl+wheel zooms about the pointer; with Ctrl and a zero delta nothing moves, but
            // the event is still handled.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                // The delta is integer-divided by 120 and then multiplied by 40, so one standard
                // notch of +120 scrolls 40 units back and -240 scrolls 80 units forward.
                this.planScroller.ScrollToHorizontalOffset(this.planScroller.HorizontalOffset - (e.Delta / 120)*40);
            }
            else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                this.planScroller.ScrollToVerticalOffset(this.planScroller.VerticalOffset - (e.Delta / 120) * 40);
            }
            else if (e.Delta > 0)
            {
                Point curContentMousePoint = e.GetPosition(this.pupilsBox);
                ZoomIntoPoint(curContentMousePoint);
            }
            else if (e.Delta < 0)
            {
                Point curContentMousePoint = e.GetPosition(this.pupilsBox);
                ZoomOutOfPoint(curContentMousePoint);
            }
            e.Handled = true;
        }

        private void ZoomIn_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Zooms about the host's current zoom focus rather than a mouse position, since
            // commands have no pointer location.
            this.AnimatedZoomIntoPoint(new Point(this.zoomAndPanHost.ContentZoomFocusX, this.zoomAndPanHost.ContentZoomFocusY));
        }
        private void ZoomOut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.AnimatedZoomOutOfPoint(new Point(this.zoomAndPanHost.ContentZoomFocusX, this.zoomAndPanHost.ContentZoomFocusY));
        }

        private void JumpBackToPrevZoom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            JumpBackToPrevZoom();
        }

        private void JumpBackToPrevZoom_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only enabled after one of the actions that call SaveZoomState.
            e.CanExecute = HidenCanJumpBackToPrevZoom;
        }


        private void Fill_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The current view is saved first so the jump-back command can undo scale-to-fit.
            this.SaveZoomState();
            this.zoomAndPanHost.AnimatedScaleToFit();
        }

        private void OneHundredPercent_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.SaveZoomState();
            // Saves the view, then animates to a fixed scale read from ConstantPool.
            this.zoomAndPanHost.AnimatedZoomTo(ConstantPool.ReadDouble(13608));
        }

        #region Jump Back To Prev Zoom

        private void JumpBackToPrevZoom()
        {
            // Restores both the saved scale and the saved content region, then clears the flag, so
            // each saved state can be jumped back to only once.
            this.zoomAndPanHost.AnimatedZoomTo(prevZoom, prevZoomRect);
            InitHidenCanJumpBackToPrevZoom();
        }

        #endregion

        #region Zoom In / Out

        private void ZoomOutOfPoint(Point zoomCenter)
        {
            FocusPupilsBox();
            // No step is taken once the scale is already at or below the view model's minimum
            // slider scale.
            if (this.zoomAndPanHost.ContentScale <= this.VM.MinSliderScale)
                return;

            // The new scale is the current scale minus a step read from ConstantPool, applied
            // about zoomCenter in content coordinates.
            this.zoomAndPanHost.ZoomAboutPoint(this.zoomAndPanHost.ContentScale - ConstantPool.ReadDouble(13616), zoomCenter);
        }

        private void AnimatedZoomOutOfPoint(Point zoomCenter)
        {
            FocusPupilsBox();
            if (this.zoomAndPanHost.ContentScale <= this.VM.MinSliderScale)
                return;

            // Same guard as ZoomOutOfPoint, but the scale change is animated and its step comes
            // from a separate ConstantPool entry.
            this.zoomAndPanHost.AnimatedZoomAboutPoint(this.zoomAndPanHost.ContentScale - ConstantPool.ReadDouble(13624), zoomCenter);
        }

        private void ZoomIntoPoint(Point zoomCenter)
        {
            FocusPupilsBox();

            // No step is taken once the scale is already at or above the view model's maximum
            // slider scale.
            if (this.zoomAndPanHost.ContentScale >= this.VM.MaxSliderScale) 
                return;

            // Adds a ConstantPool step to the current scale about zoomCenter without animation;
            // this is used by Shift-click and Ctrl+wheel.
            this.zoomAndPanHost.ZoomAboutPoint(this.zoomAndPanHost.ContentScale + ConstantPool.ReadDouble(13632), zoomCenter);
        }

        private void AnimatedZoomIntoPoint(Point zoomCenter)
        {
            FocusPupilsBox();

            if (this.zoomAndPanHost.ContentScale >= this.VM.MaxSliderScale)
                return;

            // Animated counterpart used by the ZoomIn command.
            this.zoomAndPanHost.AnimatedZoomAboutPoint(this.zoomAndPanHost.ContentScale + ConstantPool.ReadDouble(13640), zoomCenter);
        }
        #endregion

        #region Drag Zooming 

        /// <summary>
        /// Positions the rectangle before showing the highlight canvas, so it never appears with
        /// its previous geometry, then sets its opacity from ConstantPool.
        /// </summary>
        private void BeginDragZooming(Point pt1, Point pt2)
        {
            UpdateDragZoom(pt1, pt2);
            this.highlightCanvas.Visibility = Visibility.Visible;
            this.zoomRectangle.Opacity = ConstantPool.ReadDouble(13652);
        }

        private void UpdateDragZoom(Point pt1, Point pt2)
        {
            double x, y, width, height;
            // Normalizes two corners in any order into a top-left corner and a positive size; for
            // example, press (50,80) and current (20,100) give x 20, width 30, y 80, height 20.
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

            // The rectangle's Canvas position and size are the only record of the drag; DoDragZoom
            // reads them back.
            Canvas.SetLeft(this.zoomRectangle, x);
            Canvas.SetTop(this.zoomRectangle, y);
            this.zoomRectangle.Width = width;
            this.zoomRectangle.Height = height;
        }

        private void DoDragZoom()
        {
            // Saves the view before zooming, so the jump-back command can undo a drag zoom.
            SaveZoomState();
            // Reads the rectangle's geometry, built from pupilsBox coordinates, and uses it as the
            // target region.
            double X = Canvas.GetLeft(zoomRectangle);
            double Y = Canvas.GetTop(zoomRectangle);
            double width = zoomRectangle.Width;
            double height = zoomRectangle.Height;

            Rect logicalZoomRect = new Rect(X, Y, width, height);
            this.zoomAndPanHost.AnimatedZoomTo(logicalZoomRect);
            //Hide the drag zoom rectangle.
            HideDragZoomRect();
        }
        void HideDragZoomRect()
        {
            // Fades the rectangle's opacity between two ConstantPool values; the completion
            // handler hides the canvas only after the fade ends.
            AnimationHelper.StartAnimation(this.zoomRectangle, UIElement.OpacityProperty, ConstantPool.ReadDouble(13660), ConstantPool.ReadDouble(13668), new EventHandler(DragZoomFadeOut_Completed));
        }

        private void DragZoomFadeOut_Completed(object sender, EventArgs e)
        {
            // Collapsing the canvas after the fade, rather than before it, keeps the fade visible.
            this.highlightCanvas.Visibility = Visibility.Collapsed;
        }

        void SaveZoomState()
        {
            // Stores the content offset together with the viewport size, which is the content
            // region visible at this moment.
            prevZoomRect = new Rect(this.zoomAndPanHost.ContentOffsetX, this.zoomAndPanHost.ContentOffsetY, this.zoomAndPanHost.ContentViewportWidth, this.zoomAndPanHost.ContentViewportHeight);
            prevZoom = this.zoomAndPanHost.ContentScale;
            HidenCanJumpBackToPrevZoom = true;
        }
        void InitHidenCanJumpBackToPrevZoom()
        {
            HidenCanJumpBackToPrevZoom = false;
        }
        #endregion

        #region UserControl_SizeChanged

        /// <summary>
        /// Queued at Render priority so the fit runs after the new size has been laid out.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // When the size of the control changes, wait till the next cycle and adjust the viewport.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(DoDispatch));
        }

        private void DoDispatch()
        {
            // Fill_Executed does not use its arguments, so nulls are accepted; because it also
            // calls SaveZoomState, each resize enables jump-back.
            Fill_Executed(null, null);
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Uses only the visual offset from the parent plus ActualWidth and ActualHeight, so render
        /// transforms such as rotation are not reflected.
        /// </summary>
        public static Rect GetBoundsInParentCoordinateSpace(FrameworkElement control)
        {
            Vector v = System.Windows.Media.VisualTreeHelper.GetOffset(control);
            return new Rect(v.X, v.Y, control.ActualWidth, control.ActualHeight);
        }
        /// <summary>
        /// Depth-first search that returns the first descendant of type T in child order, going
        /// down a child's subtree before its siblings; returns null when nothing matches or there
        /// are no children.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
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
        /// Get the bounds of a child control in a parent control's coordinate space.
        /// </summary>
        public Rect GetBounds(FrameworkElement child, FrameworkElement parent)
        {
            // The transformed rectangle is axis-aligned, so a rotated child yields a box larger
            // than its own size; the snap methods depend on that difference.
            return child.TransformToVisual(parent)
                .TransformBounds(new Rect(0, 0, child.ActualWidth, child.ActualHeight));
        }
        #endregion


        #region Pupil Dragging
        /// <summary>
        /// Handles a press on a seat item: a double click on a pupil runs the double-click command,
        /// a single click runs the click command, and a plain press on an unchecked item starts a
        /// drag.
        /// </summary>
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
           
            // The sender must be a Border whose DataContext implements ISeating; anything else
            // throws an invalid cast here.
            Border Rectangle = (Border)sender;
            ISeating dataSource = (ISeating)Rectangle.DataContext;
            if(dataSource is PupilViewModel)
            {
                // A double click returns before the focus change and the drag setup, so it never
                // starts a drag.
                if(e.ClickCount == 2)
                {
                    this.VM.BorderDoubleClickCommand.Execute(dataSource);
                    e.Handled = true;
                    return;
                }
                else
                {
                    this.VM.PupilClickCommand.Execute(dataSource);
                }
            }

            this.pupilsBox.Focus();
            Keyboard.Focus(this.pupilsBox);

            // Checked items are not dragged.
            if(dataSource.IsChecked) return;

            //If they are trying to select multiple items, dont move the layout
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                return;

            // An active pan or zoom takes priority, so no drag starts on top of it.
            if(mouseHandlingMode != MouseHandlingMode.None)
                return;

            mouseHandlingMode = MouseHandlingMode.Dragging;
            // Records the press point in content coordinates; Rectangle_MouseMove measures each
            // step from it.
            this.origContentMouseDownPoint = e.GetPosition(this.pupilsBox);
            // Capturing on the Border keeps its Move and Up events coming even when the pointer
            // leaves it.
            Rectangle.CaptureMouse();
            e.Handled = true;

        }
        private void Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var dataSource = ((Border)sender).DataContext;
            // The cursor override is cleared before the mode check, so the drop cursor set during
            // a move never outlives the button release.
            Mouse.OverrideCursor = null;
            
            if (mouseHandlingMode != MouseHandlingMode.Dragging)
                return;
            mouseHandlingMode = MouseHandlingMode.None;
            ((Border)sender).ReleaseMouseCapture();
            
            try
            {
                if (dataSource is PupilViewModel)
                {
                    var mousePosition = e.GetPosition(this);
                    var unassingedBounds = GetBounds(this.unassignedBox, this);
                    // Only the vertical position is compared with the unassigned box, so a release
                    // anywhere across the width of that band counts as a drop.
                    if (mousePosition.Y > unassingedBounds.Y && mousePosition.Y < unassingedBounds.Y + unassingedBounds.Height)
                    {
                        var pupil = (PupilViewModel)dataSource;
                        this.VM.DropToUnassigned(pupil);
                    }
                }
            }
            finally
            {
                // Runs in finally so the release is marked handled even if DropToUnassigned
                // throws.
                e.Handled = true;
            }

        }

        private void Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseHandlingMode != MouseHandlingMode.Dragging)
                return;

            Point curContentMousePoint = e.GetPosition(this.pupilsBox);
            // A move event with no real movement is ignored, so no snapping runs and no correction
            // is applied.
            if(curContentMousePoint == origContentMouseDownPoint) return;
            Vector dragOffset = curContentMousePoint - origContentMouseDownPoint;
            // Moves the reference point forward so each event applies only the movement since the
            // last event; the raster snap methods shift it further.
            origContentMouseDownPoint = curContentMousePoint;

            Border Rectangle = (Border)sender;
            ISeating dataSource = (ISeating)Rectangle.DataContext;

            double X, Y;
            // The raw dragged position is written first and then overwritten by the corrected one
            // below, so PosX and PosY change twice on each move.
            dataSource.PosX = X = dataSource.PosX + dragOffset.X;
            dataSource.PosY = Y = dataSource.PosY + dragOffset.Y;
            
            // The Border is measured inside pupilsBox, so snapping uses its rotated on-screen box
            // as it was before this move.
            Point boundsCorrectedCoordinates = this.SnapToBounds(X, Y, dataSource.Angle, Rectangle, this.pupilsBox);
            dataSource.PosX = boundsCorrectedCoordinates.X;
            dataSource.PosY = boundsCorrectedCoordinates.Y;

            if (dataSource is PupilViewModel)
            {
                var mousePosition = e.GetPosition(this);
                var unassingedBounds = GetBounds(this.unassignedBox, this);
                // Shows the drop cursor only while a pupil is over the unassigned band, using the
                // same vertical test as the release handler.
                if (mousePosition.Y > unassingedBounds.Y && mousePosition.Y < unassingedBounds.Y + unassingedBounds.Height)
                    Mouse.OverrideCursor = DropCursor;
                else
                    Mouse.OverrideCursor = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// With the raster visible, positions are aligned by the SnapXToBounds and SnapYToBounds
        /// methods; otherwise they are only clamped inside the container.
        /// </summary>
        Point SnapToBounds(double X, double Y, double angle, FrameworkElement bounds, FrameworkElement container)
        {
            var containerBounds = this.GetBounds(bounds, container);
            double x, y;
            if (this.VM.IsRasterVisible)
            {
                // The raster methods take no angle, because the gap between the rotated box and
                // the element already shows in their offset.
                x = SnapXToBounds(X, containerBounds, bounds, container);
                y = SnapYToBounds(Y, containerBounds, bounds, container);
            }
            else
            {
                x = SnapX(X, containerBounds, angle, bounds, container);
                y = SnapY(Y, containerBounds, angle, bounds, container);
            }
            
            return new Point(x, y);
        }

        /// <summary>
        /// Clamps a horizontal position. For an unrotated item, it uses 0 at the left or the
        /// container width minus the box width at the right. For a rotated item, it adds half the
        /// gap between the box and the element; for example, an element 100 wide with a box 140
        /// wide gets 20 at the left edge and floor(800 - 140 + 20) = 680 at the right of an
        /// 800-wide container.
        /// </summary>
        private double SnapX(double X, Rect containerBounds, double angle, FrameworkElement bounds, FrameworkElement container)
        {
            double newValue;

            // Only the box position before this move is tested, so the new X passes through
            // unchanged whenever that box was inside.
            if (containerBounds.Left < 0)
            {
                if (angle == 0)
                    newValue = 0;
                else
                    newValue = Math.Ceiling((containerBounds.Width - bounds.RenderSize.Width) / 2);
            }
            else if (containerBounds.Right > container.RenderSize.Width)
            {
                if (angle == 0)
                    newValue = container.RenderSize.Width - containerBounds.Width;
                else
                    newValue = Math.Floor(container.RenderSize.Width - containerBounds.Width + ((containerBounds.Width - bounds.RenderSize.Width) / 2));
            }
            else
                newValue = X;

            return newValue;
        }

        /// <summary>
        /// Vertical counterpart of SnapX, using Top and Bottom against the container's rendered
        /// height.
        /// </summary>
        private double SnapY(double Y, Rect containerBounds, double angle, FrameworkElement bounds, FrameworkElement container)
        {
            double newValue;
            if (containerBounds.Top < 0)
            {

                if (angle == 0)
                    newValue = 0;
                else
                    newValue = Math.Ceiling((containerBounds.Height - bounds.RenderSize.Height) / 2);
            }
            else if (containerBounds.Bottom > container.RenderSize.Height)
            {

                if (angle == 0)
                    newValue = container.RenderSize.Height - containerBounds.Height;
                else
                    newValue = Math.Floor(container.RenderSize.Height - containerBounds.Height + ((containerBounds.Height - bounds.RenderSize.Height) / 2));
            }
            else
                newValue = Y;
            return newValue;
        }
      
        /// <summary>
        /// offset is half the difference between the transformed box width and the element's own
        /// width; for example, a box 140 wide around an element 100 wide gives 20, and a negative
        /// value means the box is narrower than the element.
        /// </summary>
        double SnapXToBounds(double X, Rect containerBounds, FrameworkElement bounds, FrameworkElement container)
        {
            var offset = (containerBounds.Width - bounds.RenderSize.Width) / 2;

            if (offset < 0) //The bounds are less than the element
                return SnapXToBoundsWhenBoundsLessThanContainer(X, offset, containerBounds, container);
            else
                return SnapXToBoundsWhenBoundsGreaterThanContainer(X, offset, containerBounds, container);
        }

        /// <summary>
        /// Used when offset is negative. At the left edge it pins to the ceiling of offset, and at
        /// the right edge it pins to the container width minus the box width plus offset. Otherwise
        /// it adds a shift built from two ConstantPool values, the X remainder and offset. The
        /// chosen shift is also added to origContentMouseDownPoint.X, so the next mouse delta
        /// subtracts it and the correction does not build up.
        /// </summary>
        double SnapXToBoundsWhenBoundsLessThanContainer(double X, double offset, Rect containerBounds, FrameworkElement container)
        {
            double newValue;
            double dragShift = 0;
            if (containerBounds.Left < 0) //Left
            {
                offset = Math.Ceiling(offset);
                dragShift = offset;
                newValue = offset;
            }
            else if (containerBounds.Right > container.RenderSize.Width)  //right
            {
                // Here the shift equals offset, so the reference point moves by the same amount
                // the position was offset.
                newValue = container.RenderSize.Width - containerBounds.Width + offset;
                dragShift = offset + 0;
            }
            else //Center
            {
                dragShift = ConstantPool.ReadDouble(13892) - (X % ConstantPool.ReadDouble(13900)) + offset; //shift the cursor to be correct in the first pass.
                
                newValue = X + dragShift;
            }

            //we need to correct origContentMouseDownPoint too
            origContentMouseDownPoint.X += dragShift;


            return newValue;
        }

        /// <summary>
        /// Used when offset is zero or positive. Left and middle work as in the other case, but the
        /// right edge subtracts the X remainder by a ConstantPool value from offset and floors the
        /// result. The shift is then also added to origContentMouseDownPoint.X.
        /// </summary>
        double SnapXToBoundsWhenBoundsGreaterThanContainer(double X, double offset, Rect containerBounds, FrameworkElement container)
        {
            double newValue;
            double dragShift = 0;
            if (containerBounds.Left < 0) // the bounds are bigger than the element, so when it's aligned at the left it's going to have an offset
            {
                offset = Math.Ceiling(offset);
                dragShift = offset + 0;//So that drop prams are not funny
                newValue = dragShift;
            }
            else if (containerBounds.Right > container.RenderSize.Width) //right
            {
                dragShift = offset - X % ConstantPool.ReadDouble(13932);
                dragShift = Math.Floor(dragShift);
                
                newValue = container.RenderSize.Width - containerBounds.Width + dragShift;
            }
            else
            {
                dragShift = ConstantPool.ReadDouble(13940) - X % ConstantPool.ReadDouble(13948) + offset; //shift the cursor to be correct in the first pass.
                newValue = X + dragShift;
                // When the aligned position would push the box past the right edge, a floored
                // remainder-based shift is used instead and the result is rounded up.
                if (newValue + containerBounds.Width > container.RenderSize.Width)
                {
                    dragShift = offset - X % ConstantPool.ReadDouble(13956);
                    dragShift = Math.Floor(dragShift);
                    newValue = Math.Ceiling(X + dragShift); 
                }
            }

            //we need to correct origContentMouseDownPoint too
            origContentMouseDownPoint.X += dragShift;


            return newValue;
        }

        /// <summary>
        /// Vertical counterpart of SnapXToBounds, using heights and choosing between the two Y
        /// helpers by the sign of offset.
        /// </summary>
        double SnapYToBounds(double Y, Rect containerBounds, FrameworkElement bounds, FrameworkElement container)
        {
            var offset = (containerBounds.Height - bounds.RenderSize.Height) / 2;

            if (offset < 0) //The bounds are less than the element
                return SnapYToBoundsWhenBoundsLessThanContainer(Y, offset, containerBounds, container);
            else
                return SnapYToBoundsWhenBoundsGreaterThanContainer(Y, offset, containerBounds, container);
        }

        /// <summary>
        /// Mirrors SnapXToBoundsWhenBoundsLessThanContainer for Top and Bottom; its shift is added
        /// to origContentMouseDownPoint.Y.
        /// </summary>
        double SnapYToBoundsWhenBoundsLessThanContainer(double Y, double offset, Rect containerBounds, FrameworkElement container)
        {

            double newValue;
            double dragShift = 0;
            if (containerBounds.Top < 0) //top
            {
                offset = Math.Ceiling(offset);
                dragShift = offset;
                newValue = offset;
            }
            else if (containerBounds.Bottom > container.RenderSize.Height) //bottom
            {
                newValue = container.RenderSize.Height - containerBounds.Height + offset;
                dragShift = offset + 0;
            }
            else //center
            {
                dragShift = ConstantPool.ReadDouble(14004) - Y % ConstantPool.ReadDouble(14012) + offset; //shift the cursor to be correct in the first pass.
                newValue = Y + dragShift;
            }

            //we need to correct origContentMouseDownPoint too
            origContentMouseDownPoint.Y += dragShift;


            return newValue;
        }

        /// <summary>
        /// Mirrors SnapXToBoundsWhenBoundsGreaterThanContainer for Top and Bottom, including the
        /// fallback when the aligned position would overflow the bottom edge.
        /// </summary>
        double SnapYToBoundsWhenBoundsGreaterThanContainer(double Y, double offset, Rect containerBounds, FrameworkElement container)
        {

            double newValue;
            double dragShift = 0;
            if (containerBounds.Top < 0) // the bounds are bigger than the element, so when it's aligned at the top it's going to have an offset
            {
                offset = Math.Ceiling(offset);
                dragShift = offset;
                newValue = offset;
            }
            else if (containerBounds.Bottom > container.RenderSize.Height) //bottom
            {
                dragShift = offset - Y % ConstantPool.ReadDouble(14036);
                dragShift = Math.Floor(dragShift);
                
                newValue = container.RenderSize.Height - containerBounds.Height + dragShift;
            }
            else
            {
                dragShift = ConstantPool.ReadDouble(14044) - Y % ConstantPool.ReadDouble(14052) + offset; //shift the cursor to be correct in the first pass.
                newValue = Y + dragShift;
                if (newValue + containerBounds.Height > container.RenderSize.Height)
                {
                    dragShift = offset - Y % ConstantPool.ReadDouble(14060);
                    dragShift = Math.Floor(dragShift);
                    newValue = Math.Ceiling(Y + dragShift); 
                }
            }

            //we need to correct origContentMouseDownPoint too
            origContentMouseDownPoint.Y += dragShift;


            return newValue;
        }

        #endregion
        #region Unassigned Dragging
        /// <summary>
        /// Starts a drag from the unassigned list. This uses its own mode field, so it does not
        /// check or change the plan's mouseHandlingMode.
        /// </summary>
        private void Unassigned_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus moves to the unassigned list here, unlike the plan handlers, which focus
            // pupilsBox.
            this.unassignedBox.Focus();
            Keyboard.Focus(this.unassignedBox);

            Border unassigned = (Border)sender;

            // A second press while a drag is already running is ignored.
            if (unassignedMouseHandlingMode != MouseHandlingMode.None)
                return;

            unassignedMouseHandlingMode = MouseHandlingMode.Dragging;
            unassigned.CaptureMouse();
            e.Handled = true;
        }

        private void Unassigned_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared first so the drop or no-entry cursor from MouseMove is removed even when no
            // drag was active.
            Mouse.OverrideCursor = null;
            
            if (unassignedMouseHandlingMode != MouseHandlingMode.Dragging)
                return;
            unassignedMouseHandlingMode = MouseHandlingMode.None;

            Border unassigned = (Border)sender;
            unassigned.ReleaseMouseCapture();
            
            try
            {
                var mousePosition = e.GetPosition(this);
                var pupilsBoxBounds = GetBounds(this.pupilsBox, this);

                // A drop counts only inside pupilsBox: the vertical range includes both edges, and
                // the horizontal range stops 10 units short of the right edge.
                if (mousePosition.Y >= pupilsBoxBounds.Y && mousePosition.Y <= pupilsBoxBounds.Y + pupilsBoxBounds.Height
                    && mousePosition.X >= pupilsBoxBounds.X && mousePosition.X <= pupilsBoxBounds.X  + pupilsBoxBounds.Width - 10)  //10 cuz scrollbar takes space!
                {
                    var pupil = (ISeating)unassigned.DataContext;
                    // Reads the view model from DataContext directly; this is the same object as
                    // VM whenever DataContextChanged has set it.
                    var VM = this.DataContext as SeatingPlannerViewModel;
                    var mousePositionInPupilsBox = e.GetPosition(this.pupilsBox);
                    // The item size is estimated as the pupil's width and height times the scale,
                    // rounded, and used to clamp the drop point inside the plan.
                    var width = Math.Round(VM.PupilWidth * VM.Scale, 0);
                    var height = Math.Round(VM.PupilHeight * VM.Scale, 0);
                    // Clamps the drop point so the estimated item stays inside pupilsBox; for
                    // example, with PupilWidth 80 and Scale 1.5 the width is 120, so X 950 in a
                    // 1000-wide box becomes 880.
                    var cordinates = this.SnapToBounds(mousePositionInPupilsBox.X, mousePositionInPupilsBox.Y
                        , width, height, this.pupilsBox);
                    // The view model receives the clamped point in pupilsBox coordinates.
                    VM.DropToAssigned(pupil,cordinates );
                }
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void Unassigned_MouseMove(object sender, MouseEventArgs e)
        {
            if (unassignedMouseHandlingMode != MouseHandlingMode.Dragging)
                return;

            var mousePosition = e.GetPosition(this);
            var pupilsBoxBounds = GetBounds(this.pupilsBox, this);

            // The drop area tested while moving is 10 units shorter at the bottom than the one
            // tested on release, so near the bottom edge the no-entry cursor can show where a drop
            // still succeeds.
            if (mousePosition.Y >= pupilsBoxBounds.Y && mousePosition.Y <= pupilsBoxBounds.Y + pupilsBoxBounds.Height - 10
                && mousePosition.X >= pupilsBoxBounds.X && mousePosition.X <= pupilsBoxBounds.X + pupilsBoxBounds.Width - 10)
                Mouse.OverrideCursor = DropCursor;
            else
                Mouse.OverrideCursor = Cursors.No;

            e.Handled = true;
        }

        /// <summary>
        /// Plain clamp of a top-left corner so a box of the given size fits the container; the
        /// right and bottom limits apply only when the left and top checks did not fire. It never
        /// snaps to a grid and never touches origContentMouseDownPoint.
        /// </summary>
        private Point SnapToBounds(double X, double Y, double width, double height, FrameworkElement container)
        {
            if (X < 0)  //Left
                X = 0;
            else if (X + width > container.RenderSize.Width)  //Right
                X = container.RenderSize.Width - width;

            if (Y < 0) //Top
                Y = 0;
            else if (Y + height > container.RenderSize.Height) //Bottom
                Y = container.RenderSize.Height - height;
            
            return new Point(X, Y);

        }

        #endregion
        

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.VM == null) 
                return;
            FocusPupilsBox();
            // The slider value is divided by a ConstantPool value to get the view model's Scale;
            // nothing happens before a view model is attached.
            this.VM.Scale = e.NewValue / ConstantPool.ReadDouble(14160);
        }

        /// <summary>
        /// Checks IsFocused first, so focus calls are skipped when pupilsBox is already focused.
        /// </summary>
        private void FocusPupilsBox()
        {
            if (!this.pupilsBox.IsFocused)
            {
                this.pupilsBox.Focus();
                Keyboard.Focus(this.pupilsBox);
            }
        }

        private void userControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs on the preview (tunneling) pass, so pupilsBox gets focus before any child
            // handles the press.
            FocusPupilsBox();
        }

        private void PupilsBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Marking the preview event handled cancels the focus change, so once pupilsBox has
            // keyboard focus it keeps it.
            e.Handled = true;
        }
    }
}
