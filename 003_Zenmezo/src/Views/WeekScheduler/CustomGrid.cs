/*
 * Lays out schedule items in a grid of Columns by Rows cells, placing each child by its attached
 * Row, Column and RowSpan, and turns mouse gestures on the grid into commands. Each arrange pass
 * rebuilds itemsPositions, a row-by-column map of which child covers each cell. The drag, resize,
 * click and paste logic all read that map to find the item under the pointer and to refuse moves
 * onto occupied cells. A left press in the middle of a child starts a drag, and a press within 5
 * pixels of its top or bottom edge starts a resize. Mouse capture then routes each move to
 * OnDragOver or OnResize, which rewrite the attached properties as the pointer goes, and the
 * button release runs MoveItemCommand or ResizeItemCommand. A press and release on the same cell
 * without capture runs CreateNewItemCommand on an empty cell or EditItemCommand otherwise, while a
 * nested helper kept in Tag exposes paste and copy commands to the context menu.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using Zenmezo.ViewModels.WeekScheduler;

namespace Zenmezo.Views.WeekScheduler
{
	public partial class CustomGrid : Panel
	{
		// Dependency properties
		public static readonly DependencyProperty SeparatorThicknessProperty = DependencyProperty.Register(nameof(LinesThickness), typeof(double), typeof(CustomGrid), new UIPropertyMetadata(1.0, OnDependencyPropertyChanged));
		/// <summary>
		/// ShowLines and LinesThickness together gate line drawing in OnRender: a thickness of 0 or
		/// ShowLines false skips the lines and the hover label.
		/// </summary>
		public static readonly DependencyProperty ShowLinesProperty = DependencyProperty.Register(nameof(ShowLines), typeof(bool), typeof(CustomGrid), new UIPropertyMetadata(true, OnDependencyPropertyChanged));
		public static readonly DependencyProperty SeparatorBrushProperty = DependencyProperty.Register(nameof(LineBrush), typeof(Brush), typeof(CustomGrid), new UIPropertyMetadata(Brushes.Black, OnDependencyPropertyChanged));
		/// <summary>
		/// Rows and Columns both default to 0. Every hit test and layout pass divides the panel
		/// size by them to get the cell size.
		/// </summary>
		public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(nameof(Rows), typeof(int), typeof(CustomGrid), new UIPropertyMetadata(0, OnDependencyPropertyChanged));
		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns), typeof(int), typeof(CustomGrid), new UIPropertyMetadata(0, OnDependencyPropertyChanged));
		public static readonly DependencyProperty RowHeightProperty = DependencyProperty.Register(nameof(RowMinHeight), typeof(double), typeof(CustomGrid), new UIPropertyMetadata(0.0, OnDependencyPropertyChanged));
		/// <summary>
		/// A cell is never narrower than ColumnMinWidth. For example, 700 px over 7 columns gives
		/// 100 px cells, but 140 px over 7 gives 20, which is raised to 30, so the grid becomes 210
		/// px wide.
		/// </summary>
		public static readonly DependencyProperty ColumnWidthProperty = DependencyProperty.Register(nameof(ColumnMinWidth), typeof(double), typeof(CustomGrid), new UIPropertyMetadata(30.0, OnDependencyPropertyChanged));
		/// <summary>
		/// The command properties are registered without metadata, so they default to null. The
		/// mouse handlers test for null before calling them.
		/// </summary>
		public static readonly DependencyProperty ResizeItemCommandProperty = DependencyProperty.Register(nameof(ResizeItemCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty MoveItemCommandProperty = DependencyProperty.Register(nameof(MoveItemCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty CreateNewItemCommandProperty = DependencyProperty.Register(nameof(CreateNewItemCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty EditItemCommandProperty = DependencyProperty.Register(nameof(EditItemCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty PasteCommandProperty = DependencyProperty.Register(nameof(PasteCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty DeleteWeekschedulerCommandProperty = DependencyProperty.Register(nameof(DeleteWeekschedulerCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty CopyWeekschedulerCommandProperty = DependencyProperty.Register(nameof(CopyWeekschedulerCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty PasteWeekschedulerCommandProperty = DependencyProperty.Register(nameof(PasteWeekschedulerCommand), typeof(ICommand), typeof(CustomGrid));
		public static readonly DependencyProperty PasteWeekschedulerOnlyWithCaptionCommandProperty = DependencyProperty.Register(nameof(PasteWeekschedulerOnlyWithCaptionCommand), typeof(ICommand), typeof(CustomGrid));
		/// <summary>
		/// While IsEditing is true, OnMouseMove ignores the mouse and OnRender draws no hover
		/// label.
		/// </summary>
		public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(nameof(IsEditing), typeof(bool), typeof(CustomGrid), new PropertyMetadata(false));
		// Attached dependency properties
		public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(CustomGrid), new UIPropertyMetadata(0, OnAttachedPropertyChanged));
		/// <summary>
		/// Changing Row, Column or RowSpan on a child refreshes the enclosing CustomGrid, so the
		/// occupancy map is rebuilt on the next arrange.
		/// </summary>
		public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(CustomGrid), new UIPropertyMetadata(0, OnAttachedPropertyChanged));
		public static readonly DependencyProperty RowSpanProperty = DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(CustomGrid), new UIPropertyMetadata(1, OnAttachedPropertyChanged));
		/// <summary>
		/// CanBeDragged and CanBeResized have no change callback. They are read only when a drag or
		/// resize starts.
		/// </summary>
		public static readonly DependencyProperty CanBeDraggedProperty = DependencyProperty.RegisterAttached("CanBeDragged", typeof(bool), typeof(CustomGrid), new UIPropertyMetadata(true));
		public static readonly DependencyProperty CanBeResizedProperty = DependencyProperty.RegisterAttached("CanBeResized", typeof(bool), typeof(CustomGrid), new UIPropertyMetadata(true));

		/// <summary>
		/// Occupancy map indexed [row, column]. It holds the child covering each cell, or null for
		/// an empty cell, and ArrangeOverride replaces it on every pass.
		/// </summary>
		private UIElement[,] itemsPositions;
		private bool isMouseInside;
		/// <summary>
		/// Movement threshold in pixels: OnDragOver and OnResize act only when the pointer has
		/// moved more than this in X or Y since the last accepted step.
		/// </summary>
		private static double mouseDif;
		/// <summary>
		/// Time threshold: a step is also accepted only when more event-timestamp ticks than this
		/// have passed since the last accepted step.
		/// </summary>
		private static int mouseTimeDif;
		private static double resizeDelta;
		/// <summary>
		/// The row and span the resized element had when the resize began. They serve as the fixed
		/// baseline for OnResize and are what ResizeItemCommand receives.
		/// </summary>
		private int resizeRowIndex;
		private int resizeRowSpan;
		/// <summary>
		/// Set to 1 when the top edge is grabbed and 2 when the bottom edge is grabbed.
		/// </summary>
		private int resizeDirection;
		/// <summary>
		/// Set by any mouse press on the grid and cleared on release or loss of capture. A
		/// left-button move without it cannot start a drag, and a release without it is not treated
		/// as a click.
		/// </summary>
		private bool mouseMoveInitializedInside;
		private double lastMousePosX;
		private double lastMousePosY;
		private int lastMouseMoveTime;
		/// <summary>
		/// Taken from the hovered item's ScheduleItemViewModel.CanBeDragged, and otherwise true. It
		/// gates both OnDragOver and OnResize once the mouse is captured.
		/// </summary>
		private bool _canBeDragged;

		public CustomGrid()
		{
			// The helper object that exposes the context-menu commands is kept in Tag, where the
			// panel's context menu takes it as its DataContext; the panel keeps the inherited one.
			Tag = new CustomGridDataContext(this);
			// A non-null background makes the empty parts of the panel hit-testable, so mouse
			// events also arrive over empty cells.
			Background = new SolidColorBrush(Colors.White);
			MouseMove += OnMouseMove;
			MouseLeftButtonUp += OnMouseUp;
			LostMouseCapture += OnLostMouseCapture;

			// Registered with handledEventsToo, so every wheel event is marked handled as it
			// bubbles through. Handlers above that skip handled events then do not react to it.
			AddHandler(MouseWheelEvent, (RoutedEventHandler)OnWouseWheel, true);
			// Also registered with handledEventsToo, so the press cell is recorded even when a
			// child item has already handled the press.
			AddHandler(MouseDownEvent, (MouseButtonEventHandler)OnMouseDownT, true);
			MouseEnter += OnMouseEnter;
			MouseLeave += OnMouseLeave;
			ContextMenuOpening += OnContextMenuOpened;
		}
		// Properties
		public double LinesThickness
		{
			get => (double)GetValue(SeparatorThicknessProperty);
			set => SetValue(SeparatorThicknessProperty, value);
		}

		public bool ShowLines
		{
			get => (bool)GetValue(ShowLinesProperty);
			set => SetValue(ShowLinesProperty, value);
		}

		public Brush LineBrush
		{
			get => (Brush)GetValue(SeparatorBrushProperty);
			set => SetValue(SeparatorBrushProperty, value);
		}

		public int Rows
		{
			get => (int)GetValue(RowsProperty);
			set => SetValue(RowsProperty, value);
		}

		public int Columns
		{
			get => (int)GetValue(ColumnsProperty);
			set => SetValue(ColumnsProperty, value);
		}

		public double RowMinHeight
		{
			get => (double)GetValue(RowHeightProperty);
			set => SetValue(RowHeightProperty, value);
		}

		public double ColumnMinWidth
		{
			get => (double)GetValue(ColumnWidthProperty);
			set => SetValue(ColumnWidthProperty, value);
		}

		public ICommand ResizeItemCommand
		{
			get => (ICommand)GetValue(ResizeItemCommandProperty);
			set => SetValue(ResizeItemCommandProperty, value);
		}

		public ICommand MoveItemCommand
		{
			get => (ICommand)GetValue(MoveItemCommandProperty);
			set => SetValue(MoveItemCommandProperty, value);
		}

		public ICommand CreateNewItemCommand
		{
			get => (ICommand)GetValue(CreateNewItemCommandProperty);
			set => SetValue(CreateNewItemCommandProperty, value);
		}

		public ICommand EditItemCommand
		{
			get => (ICommand)GetValue(EditItemCommandProperty);
			set => SetValue(EditItemCommandProperty, value);
		}

		public ICommand PasteCommand
		{
			get => (ICommand)GetValue(PasteCommandProperty);
			set => SetValue(PasteCommandProperty, value);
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

		public bool IsEditing
		{
			get => (bool)GetValue(IsEditingProperty);
			set => SetValue(IsEditingProperty, value);
		}

		// Attached properties
		public static int GetColumn(DependencyObject obj) => (int)obj.GetValue(ColumnProperty);

		public static void SetColumn(DependencyObject obj, int value) => obj.SetValue(ColumnProperty, value);

		public static int GetRow(DependencyObject obj) => (int)obj.GetValue(RowProperty);

		public static void SetRow(DependencyObject obj, int value) => obj.SetValue(RowProperty, value);

		public static int GetRowSpan(DependencyObject obj) => (int)obj.GetValue(RowSpanProperty);

		public static void SetRowSpan(DependencyObject obj, int value) => obj.SetValue(RowSpanProperty, value);

		public static bool GetCanBeDragged(DependencyObject obj) => (bool)obj.GetValue(CanBeDraggedProperty);

		public static void SetCanBeDragged(DependencyObject obj, bool value) => obj.SetValue(CanBeDraggedProperty, value);

		public static bool GetCanBeResized(DependencyObject obj) => (bool)obj.GetValue(CanBeResizedProperty);

		public static void SetCanBeResized(DependencyObject obj, bool value) => obj.SetValue(CanBeResizedProperty, value);

		private static void RefreshPanel(UIElement p)
		{
			// All three invalidations are needed: arrange rebuilds itemsPositions and repositions
			// children, and render redraws the lines and the hover label.
			p.InvalidateVisual();
			p.InvalidateMeasure();
			p.InvalidateArrange();
		}

		private static void OnAttachedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Attached properties live on the children, so the grid that owns the child is found
			// by walking up the visual tree.
			if (VisualTreeHelperUtil.GetParent(d, parent => parent is CustomGrid) is CustomGrid grid)
			{
				RefreshPanel(grid);
			}
		}

		private static void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CustomGrid grid)
			{
				RefreshPanel(grid);
			}
		}



		protected override Size MeasureOverride(Size availableSize)
		{
			// Under an unbounded width, as in a horizontal ScrollViewer, the last ActualWidth is
			// used instead.
			var panelWidth = double.IsInfinity(availableSize.Width) ? ActualWidth : availableSize.Width;
			// The height passed to the children comes from RowMinHeight, not the available height.
			// A row is therefore RowMinHeight high.
			var panelHeight = RowMinHeight;

			// With no columns or rows (both default to 0) the cells take ColumnMinWidth and
			// RowMinHeight; 0/0 would give NaN and x/0 Infinity.
			var internalColumnWidth = Columns > 0 ? Math.Max(ColumnMinWidth, panelWidth / Columns) : ColumnMinWidth;
			var internalRowHeight = Rows > 0 ? Math.Max(RowMinHeight, panelHeight / Rows) : RowMinHeight;

			foreach (UIElement item in Children)
			{
				var rowSpan = (int)item.GetValue(RowSpanProperty);
				// A child spanning n rows is measured n rows tall. For example, with 40 px rows
				// and RowSpan 3, the child gets 120 px.
				item.Measure(new Size(internalColumnWidth, internalRowHeight * rowSpan));
			}

			// The desired width uses ColumnMinWidth, not the computed column width. With 7 columns
			// that is 210 px by default, and the height is Rows times the row height.
			return new Size(Columns * ColumnMinWidth, internalRowHeight * Rows);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The map is recreated here, so every cell starts out null and is filled only by the
			// children processed below.
			itemsPositions = new UIElement[Rows, Columns];

			var internalColumnWidth = Columns > 0 ? Math.Max(ColumnMinWidth, finalSize.Width / Columns) : ColumnMinWidth;
			var internalRowHeight = Rows > 0 ? Math.Max(RowMinHeight, finalSize.Height / Rows) : RowMinHeight;

			foreach (UIElement item in Children)
			{
				var row = (int)item.GetValue(RowProperty);
				var rowSpan = (int)item.GetValue(RowSpanProperty);
				var column = (int)item.GetValue(ColumnProperty);
				// A child fills every row it spans in its column. When two children cover the same
				// cell, the one later in Children wins. Rows or columns past the map's edge are
				// skipped.
				for (var i = row; i < row + rowSpan; i += 1)
					if (i < itemsPositions.GetLength(0))
						if (column < itemsPositions.GetLength(1))
							itemsPositions[i, column] = item;

				// A child outside the grid is hidden and not arranged. Only Hidden is switched
				// back to Visible once it fits again, so a Collapsed child stays collapsed.
				if (row >= Rows || column >= Columns) // element is out of bounds
				{
					item.Visibility = Visibility.Hidden;
					continue;
				}
				if (item.Visibility == Visibility.Hidden)
					item.Visibility = Visibility.Visible;
				// Worked example: column 2 with 100 px cells gives x = 200, and row 3 with 40 px
				// rows and RowSpan 2 gives y = 120 and a height of 80.
				var width = column * internalColumnWidth;
				var height = row * internalRowHeight;
				var bounds = new Size(internalColumnWidth, rowSpan * internalRowHeight);
				item.Arrange(new Rect(new Point(width, height), bounds));
			}

			return new Size(Columns * internalColumnWidth, Rows * internalRowHeight);
		}

		// Rendering
		protected override void OnRender(DrawingContext dc)
		{
			base.OnRender(dc);

			if (LinesThickness == 0 || ShowLines == false) return;

			// Cell size follows the same Math.Max rule as the arrange pass, so the lines meet the
			// arranged item borders.
			var cellWidth = Math.Max(ColumnMinWidth, ActualWidth / Columns);

			var x = 0.0;
			// One vertical line per column is drawn at the left edge of that column, starting with
			// x = 0.
			for (var c = 0; c < Columns; c++)
			{
				dc.DrawLine(new Pen(LineBrush, LinesThickness), new Point(x, 0), new Point(x, ActualHeight));
				x += cellWidth;
			}

			var cellHeight = Math.Max(RowMinHeight, ActualHeight / Rows);

			var y = 0.0;
			// Each horizontal line is drawn at the bottom edge of its row. For example, 3 rows of
			// 40 px give lines at 40, 80 and 120.
			for (var r = 0; r < Rows; r++)
			{
				y += cellHeight;
				dc.DrawLine(new Pen(LineBrush, LinesThickness), new Point(0, y), new Point(ActualWidth, y));
			}

			// The hover label is drawn only when the pointer is inside, no drag is running, both
			// create and edit commands are bound, and no editing is in progress.
			if (!isMouseInside || DraggedElement != null || CreateNewItemCommand == null || EditItemCommand == null || IsEditing) return;
			{
				// paint day and time info for mouse position
				var iActualElementWidth = Math.Max(ColumnMinWidth, ActualWidth / Columns);
				var iActualElementHeight = Math.Max(RowMinHeight, ActualHeight / Rows);
				var iPoint = Mouse.GetPosition(this);

				// Truncating pixel position over cell size gives the cell index. For example, x =
				// 250 with 100 px cells is column 2.
				var iTmpActualElementColumnIndex = (int)(iPoint.X / iActualElementWidth);
				var iTmpActualElementRowIndex = (int)(iPoint.Y / iActualElementHeight);

				var fontSize = 12;
				var dayTimeFormattedText = new FormattedText(GetDayMonthHourTime(),
					CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
					new Typeface(
						new FontFamily("Arial")
						, FontStyles.Normal, FontWeights.Normal, FontStretches.UltraExpanded), fontSize,
					LineBrush);

				// The label is shrunk until it fits the cell with 5 px on each side. The
				// post-decrement means each pass applies the size from before the decrement.
				while (dayTimeFormattedText.Width > iActualElementWidth - 10)
				{
					dayTimeFormattedText.SetFontSize(fontSize--);
				}

				// The label is drawn 5 px in from the cell's left edge and centered vertically in
				// the cell.
				dc.DrawText(dayTimeFormattedText, new Point(iTmpActualElementColumnIndex * iActualElementWidth + 5,
					iTmpActualElementRowIndex * iActualElementHeight + iActualElementHeight / 2 -
					dayTimeFormattedText.Height / 2));
			}
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// The measure pass reads ActualWidth when the width is unbounded, so it has to run
			// again after the rendered size changes.
			InvalidateMeasure();
		}

		/// <summary>
		/// Day and hour of the cell under the mouse: the column counts days from the week's start,
		/// the row counts hours from the first one shown.
		/// </summary>
		private string GetDayMonthHourTime()
		{
			var point = Mouse.GetPosition(this);
			// Same cell arithmetic as OnRender, so the label matches the cell it is drawn in.
			var column = (int)(point.X / Math.Max(ColumnMinWidth, ActualWidth / Columns));
			var row = (int)(point.Y / Math.Max(RowMinHeight, ActualHeight / Rows));
			// Without a WeekSchedulerViewModel as DataContext, the days are counted from today.
			var day = (DataContext as WeekSchedulerViewModel)?.StartDay.AddDays(column) ?? DateTime.Today.AddDays(column);
			// The hour is the row index plus 8. For example, row 0 reads "8:00" and row 3 reads
			// "11:00".
			return string.Format("{0:ddd dd.MM.} {1}:00", day, row + 8);
		}

		public UIElement DraggedElement { get; set; }

		public UIElement ResizedElement { get; set; }


		/// <summary>
		/// Stored as [row, column] of the cell where the context menu was last opened. The paste
		/// command in CustomGridDataContext reads it.
		/// </summary>
		internal int[] LastContextMenuOpenedPosition { get; set; }
		/// <summary>
		/// Also [row, column]. OnMouseUp compares it with the release cell to tell a click from a
		/// press that moved to another cell.
		/// </summary>
		private int[] LastLeftMouseDownPosition { get; set; }
		private bool LeftMouseDownDirectlyOver { get; set; }


		private void OnContextMenuOpened(object sender, ContextMenuEventArgs e)
		{
			var tmpActualElementWidth = Math.Max(ColumnMinWidth, ActualWidth / Columns);
			var tmpActualElementHeight = Math.Max(RowMinHeight, ActualHeight / Rows);

			var tmpPoint = Mouse.GetPosition(this);
			// Row comes first, matching the [row, column] order that PasteCommand receives.
			LastContextMenuOpenedPosition = new[]
			{
				(int)(tmpPoint.Y / tmpActualElementHeight),
				(int)(tmpPoint.X / tmpActualElementWidth)
			};
		}

		private void OnMouseDownT(object sender, MouseButtonEventArgs e)
		{
			mouseMoveInitializedInside = true;
			var iActualElementWidth = Math.Max(ColumnMinWidth, ActualWidth / Columns);
			var iActualElementHeight = Math.Max(RowMinHeight, ActualHeight / Rows);
			var iPoint = Mouse.GetPosition(this);
			// Recorded for every mouse button, not only the left one.
			LastLeftMouseDownPosition = new[]
			{
				(int)(iPoint.Y / iActualElementHeight),
				(int)(iPoint.X / iActualElementWidth)
			};
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// True only for a left press that nothing on the route has marked handled.
				// OnMouseUp needs this, together with an empty cell, before it creates a new item.
				if (e.Handled == false)
				{
					LeftMouseDownDirectlyOver = true;
					return;
				}
			}

			LeftMouseDownDirectlyOver = false;
		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			isMouseInside = false;
			// Redraws once so the hover label disappears when the pointer leaves.
			InvalidateVisual();
		}

		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			isMouseInside = true;
		}

		private void OnWouseWheel(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
		}

		// Event handlers
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (IsEditing) return;

			if (!IsMouseCaptured)
			{
				const double mouseMoveResponeAreaHeight = 5;
				var isLeftMouse = e.LeftButton == MouseButtonState.Pressed;
				// A left-button drag that began outside the grid must not start a drag or resize
				// here.
				if (isLeftMouse && !mouseMoveInitializedInside)
				{
					Cursor = null;
					return;
				}

				var moveType = 0; // 0 - не делаем ничего, 1 - вовертх, 2 - внизу
				var isMovingEnabled = false;
				var childVisualElement = GetChildThatHasMouseOver();
				// Reset on every hover move, so the flag always reflects the item currently under
				// the pointer.
				_canBeDragged = true;

				if (childVisualElement is ListBoxItem item)
				{
					var model = item.DataContext as ScheduleItemViewModel;
					if (model != null)
						_canBeDragged = model.CanBeDragged;
				}

				if (childVisualElement != null)
				{
					var tmpPoint = Mouse.GetPosition(childVisualElement);
					// The edge bands are 5 px high. For example, in an 80 px item, y = 3 grabs the
					// top edge, y = 77 grabs the bottom edge (80 - 77 = 3 < 5), and y = 40 moves
					// the item.
					if (tmpPoint.Y < mouseMoveResponeAreaHeight)
					{
						moveType = 1; //изменять элемент вовертх
					}
					else if (childVisualElement.RenderSize.Height - tmpPoint.Y <
							 mouseMoveResponeAreaHeight)
					{
						moveType = 2; //изменять элемент вовниз
					}
					else
					{
						isMovingEnabled = true;
					}

					// The resize cursor is shown on the edge bands whether or not a button is
					// pressed, but the move cursor only while the left button is down.
					if (moveType != 0 && ResizeItemCommand != null)
						Cursor = Cursors.SizeNS;
					else if (isLeftMouse && MoveItemCommand != null)
						Cursor = Cursors.SizeAll;
					else
						Cursor = null;

					// A new gesture starts only if none is in progress. Moving and resizing
					// exclude each other, so at most one of the two starts.
					if (isLeftMouse)
						if (DraggedElement == null && ResizedElement == null)
						{
							if (isMovingEnabled)
								StartDrag(e);
							if (moveType != 0)
								StartResize(e, moveType);
						}
				}
				else
				{
					Cursor = null;
				}

				// Redraws on every hover move so the hover label follows the pointer.
				InvalidateVisual();
			}
			else
			{
				// Once the mouse is captured, every move goes to the gesture that is running.
				if (DraggedElement != null && _canBeDragged) OnDragOver(e);
				else if (ResizedElement != null && _canBeDragged) OnResize(e);
			}
		}

		private void StartResize(MouseEventArgs e, int direction)
		{
			ResizedElement = GetChildThatHasMouseOver();

			if (ResizedElement == null) return;
			// A child whose attached CanBeResized is false leaves ResizedElement null, so no
			// capture is taken and no resize starts.
			if ((bool)ResizedElement.GetValue(CanBeResizedProperty) == false)
			{
				ResizedElement = null;
				return;
			}

			resizeDirection = direction;
			// The original row and span are saved before any change. OnMouseUp compares against
			// them to decide whether the resize changed anything.
			resizeRowSpan = (int)ResizedElement.GetValue(RowSpanProperty);
			resizeRowIndex = (int)ResizedElement.GetValue(RowProperty);
			var tmpPoint = Mouse.GetPosition(this);
			lastMousePosX = tmpPoint.X;
			lastMousePosY = tmpPoint.Y;
			lastMouseMoveTime = e.Timestamp;
			e.Handled = true;
			// Capturing the mouse sends later moves to the captured branch of OnMouseMove, even
			// outside the panel.
			CaptureMouse();
		}

		private void OnResize(MouseEventArgs e)
		{
			var iCurrent = Mouse.GetPosition(this);
			var iDifX = iCurrent.X - lastMousePosX;
			var iDifY = iCurrent.Y - lastMousePosY;
			var iTimeDif = e.Timestamp - lastMouseMoveTime;

			// The step is accepted only past both the distance threshold and the time threshold. A
			// rejected step keeps the old reference point, so small moves add up.
			if (Math.Abs(iDifX) > mouseDif || Math.Abs(iDifY) > mouseDif)
				if (iTimeDif > mouseTimeDif)
				{
					var row = resizeRowIndex;
					// lastRow is the first row below the element at the start of the resize. For
					// example, row 4 with span 2 gives 6.
					var lastRow = resizeRowIndex + resizeRowSpan - 1 + 1;
					var column = (int)ResizedElement.GetValue(ColumnProperty);
					var tmpActualElementHeight = Math.Max(RowMinHeight, ActualHeight / Rows);
					var tmpElementRowIndex = (int)(iCurrent.Y / tmpActualElementHeight);
					if (column >= 0 && tmpElementRowIndex >= 0 && column < Columns && tmpElementRowIndex < Rows)
					{
						// Top edge: the new top row is the pointer row, and the bottom stays at
						// the baseline. For example, a baseline of row 4 span 2 with the pointer
						// on row 2 checks rows 2 to 5 and gives Row 2 with RowSpan 4.
						if (tmpElementRowIndex < lastRow && resizeDirection == 1)
						{
							// Each covered cell must be empty or hold the element itself;
							// otherwise the step is dropped. The map still shows the element's
							// last arranged cells, so the element does not block itself.
							for (var index = tmpElementRowIndex; index < lastRow; index += 1)
								if (itemsPositions[index, column] != null)
									if (itemsPositions[index, column] != ResizedElement)
										return;
							ResizedElement.SetValue(RowProperty, tmpElementRowIndex);
							ResizedElement.SetValue(RowSpanProperty, lastRow - tmpElementRowIndex);
						}
						else if (tmpElementRowIndex >= row && resizeDirection == 2)
						{
							for (var index = row;
								 index < tmpElementRowIndex +
								 1;
								 index += 1)
								if (itemsPositions[index, column] != null)
								{
									if (itemsPositions[index, column] != ResizedElement)
										return;
								}

							// Setting Row to a different value and then back fires the change
							// callback, which refreshes the panel even when Row and RowSpan end up
							// unchanged.
							ResizedElement.SetValue(RowProperty, row == 0 ? 1 : 0);
							ResizedElement.SetValue(RowProperty, row);
							ResizedElement.SetValue(RowSpanProperty, tmpElementRowIndex + 1 - row);
						}

						// The reference point moves only after the pointer was inside the grid and
						// no occupied cell stopped the step.
						lastMousePosX = iCurrent.X;
						lastMousePosY = iCurrent.Y;
						lastMouseMoveTime = e.Timestamp;
					}
				}
		}

		private void FinishResize()
		{
			ResizedElement = null;
		}

		private void StartDrag(MouseEventArgs e)
		{
			var tmpPoint = Mouse.GetPosition(this);
			DraggedElement = GetChildThatHasMouseOver();
			if (DraggedElement == null) return;
			// A child whose attached CanBeDragged is false is not dragged, and no capture is
			// taken.
			if ((bool)DraggedElement.GetValue(CanBeDraggedProperty) == false)
			{
				DraggedElement = null;
				return;
			}

			lastMousePosX = tmpPoint.X;
			lastMousePosY = tmpPoint.Y;
			lastMouseMoveTime = e.Timestamp;
			// Marking the event handled and capturing the mouse routes later moves to OnDragOver
			// until the capture is released.
			e.Handled = true;
			CaptureMouse();
		}

		private void OnDragOver(MouseEventArgs e)
		{
			var tmpPoint = Mouse.GetPosition(this);
			var tmpDifX = tmpPoint.X - lastMousePosX;
			var tmpDifY = tmpPoint.Y - lastMousePosY;
			var tmpTimeDif = e.Timestamp - lastMouseMoveTime;

			if (Math.Abs(tmpDifX) > mouseDif || Math.Abs(tmpDifY) > mouseDif)
				if (tmpTimeDif > mouseTimeDif)
				{
					var iPreviousRow = (int)DraggedElement.GetValue(RowProperty);
					var rowSpan = (int)DraggedElement.GetValue(RowSpanProperty);
					var iPreviousColumn = (int)DraggedElement.GetValue(ColumnProperty);
					var tmpActualElementWidth = Math.Max(ColumnMinWidth, ActualWidth / Columns);
					var tmpActualElementHeight = Math.Max(RowMinHeight, ActualHeight / Rows);
					// The element's top-left cell goes to the pointer's cell, not offset by where
					// inside the element it was grabbed.
					var tmpElementColumnIndex = (int)(tmpPoint.X / tmpActualElementWidth);
					var tmpElementRowIndex = (int)(tmpPoint.Y / tmpActualElementHeight);
					if (tmpElementColumnIndex < 0 || tmpElementRowIndex < 0 || tmpElementColumnIndex >= Columns ||
						tmpElementRowIndex >= Rows) return;
					// The whole span must fit below the target row, in cells that are empty or
					// hold the dragged element. For example, with span 3 and 12 rows, a target of
					// row 10 reaches row 12 and is refused.
					for (var i = tmpElementRowIndex; i < tmpElementRowIndex + rowSpan; i += 1)
					{
						if (i >= itemsPositions.GetLength(0)) return;
						if (itemsPositions[i, tmpElementColumnIndex] != null)
						{
							if (itemsPositions[i, tmpElementColumnIndex] != DraggedElement) return;
						}
					}

					// The attached properties are written only when they change, and each write
					// triggers a panel refresh through OnAttachedPropertyChanged.
					if (tmpElementRowIndex != iPreviousRow)
						DraggedElement.SetValue(RowProperty, tmpElementRowIndex);
					if (tmpElementColumnIndex != iPreviousColumn)
						DraggedElement.SetValue(ColumnProperty, tmpElementColumnIndex);
					lastMousePosX = tmpPoint.X;
					lastMousePosY = tmpPoint.Y;
					lastMouseMoveTime = e.Timestamp;
				}
		}

		private void FinishDrag()
		{
			DraggedElement = null;
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			//Loslassen nach Verschieben
			var tmpActualElementWidth = Math.Max(ColumnMinWidth, ActualWidth / Columns);
			var tmpActualElementHeight = Math.Max(RowMinHeight, ActualHeight / Rows);
			var tmpPoint = Mouse.GetPosition(this);
			var tmpActualElementColumnIndex = (int)(tmpPoint.X / tmpActualElementWidth);
			var tmpActualElementRowIndex = (int)(tmpPoint.Y / tmpActualElementHeight);
			// A release outside the map runs no command. Releasing capture here also ends any drag
			// or resize through OnLostMouseCapture.
			if (tmpActualElementColumnIndex < 0 || tmpActualElementColumnIndex >= itemsPositions.GetLength(1) ||
				tmpActualElementRowIndex < 0 || tmpActualElementRowIndex >= itemsPositions.GetLength(0))
			{
				if (IsMouseCaptured) ReleaseMouseCapture();
				mouseMoveInitializedInside = false;
				return;
			}

			// The map entry is used only to require that some item sits under the release point.
			// The element passed to the commands is the one being dragged or resized.
			var iGridPositionElement = itemsPositions[tmpActualElementRowIndex, tmpActualElementColumnIndex];
			//element verschieben
			if (DraggedElement != null && iGridPositionElement != null)
			{
				// The element already carries its new Row and Column from OnDragOver, so
				// MoveItemCommand receives [element, new row, new column].
				object[] parameters =
				{
					DraggedElement, (int)DraggedElement.GetValue(RowProperty), (int)DraggedElement.GetValue(ColumnProperty)
				};
				if (MoveItemCommand != null)
					if (MoveItemCommand.CanExecute(parameters))
						MoveItemCommand.Execute(parameters);
			}

			//element verlängern/verkleinern
			if (ResizedElement != null && iGridPositionElement != null)
			{
				var tmpCurrentRow = (int)ResizedElement.GetValue(RowProperty);
				var tmpCurrentRowSpan = (int)ResizedElement.GetValue(RowSpanProperty);

				// ResizeItemCommand runs only if the row or span changed. It receives the baseline
				// row and span, while the element holds the new ones.
				if (tmpCurrentRow != resizeRowIndex || tmpCurrentRowSpan != resizeRowSpan)
				{
					object[] parameters =
					{
						ResizedElement, resizeRowIndex, resizeRowSpan
					};
					if (ResizeItemCommand != null)
						if (ResizeItemCommand.CanExecute(parameters))
							ResizeItemCommand.Execute(parameters);
				}
			}


			// The commands above read DraggedElement and ResizedElement, so capture must be
			// released only after them. Releasing it clears both fields. A captured gesture never
			// also counts as a click.
			if (IsMouseCaptured)
			{
				ReleaseMouseCapture();
			}
			else
			{
				if (mouseMoveInitializedInside) //Klick innerhalb des Grids
				{
					// A new item is created only when the cell is empty, the left press was not
					// handled by a child, and the press and release happened in the same cell.
					if (iGridPositionElement == null && LeftMouseDownDirectlyOver)
					{
						if (LastLeftMouseDownPosition[0] == tmpActualElementRowIndex
							&& LastLeftMouseDownPosition[1] == tmpActualElementColumnIndex)
						{
							//ein neues Element erzeugen
							int[] parameters =
							{
								tmpActualElementRowIndex, tmpActualElementColumnIndex
							};
							// CreateNewItemCommand receives an int array of [row, column].
							if (CreateNewItemCommand != null)
								if (CreateNewItemCommand.CanExecute(parameters))
									CreateNewItemCommand.Execute(parameters);
						}
					}
					else
					{
						// Otherwise a press and release in the same cell edits the item there. The
						// element can be null when the cell is empty but the press was handled by
						// a child.
						if (LastLeftMouseDownPosition[0] == tmpActualElementRowIndex)
							if (LastLeftMouseDownPosition[1] == tmpActualElementColumnIndex)
							{
								object[] parameters =
								{
									iGridPositionElement, tmpActualElementRowIndex, tmpActualElementColumnIndex
								};
								if (EditItemCommand != null)
									if (EditItemCommand.CanExecute(parameters))
										EditItemCommand.Execute(parameters);
							}
					}
				}
			}

			mouseMoveInitializedInside = false;
		}

		//Fängt den LostMouseCapture nach OnDrag ab
		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			// Runs whenever capture ends, including the release in OnMouseUp, so both gestures and
			// the press flag are always reset together.
			FinishDrag();
			FinishResize();
			mouseMoveInitializedInside = false;
		}

		/// <summary>
		/// Returns the direct child of this panel that contains the element under the mouse. The
		/// predicate accepts only members of Children.
		/// </summary>
		private UIElement GetChildThatHasMouseOver() =>
			VisualTreeHelperUtil.GetParent(Mouse.DirectlyOver as DependencyObject, ve => Children.Contains(ve as UIElement)) as UIElement;



		/// <summary>
		/// Kept in Tag as the context menu's data source. It forwards paste, copy and delete
		/// actions to the grid's command properties.
		/// </summary>
		private class CustomGridDataContext
		{
			public CustomGridDataContext(CustomGrid grid)
			{
				Grid = grid;
				// This constructor runs inside the CustomGrid constructor, so the subscription is
				// made only if PasteCommand already has a value at that point.
				if (Grid.PasteCommand != null)
				{
					Grid.PasteCommand.CanExecuteChanged +=
						(_, e) => CustomGridPasteEventCommand.RaiseCanExecuteChanged();
				}
			}

			private CustomGrid Grid { get; set; }
			private DelegateCommand _customGridPasteEventCommand;

			/// <summary>
			/// Created lazily on first access and reused afterwards, so its CanExecute subscribers
			/// stay attached to the same instance.
			/// </summary>
			public DelegateCommand CustomGridPasteEventCommand =>
				_customGridPasteEventCommand ?? (_customGridPasteEventCommand = new DelegateCommand(
					CustomGridPasteEventCommandExecute,
					CustomGridPasteEventCommandCanExecute));

			private void CustomGridPasteEventCommandExecute()
			{
				// Nothing is pasted before a context menu has been opened, or when the recorded
				// cell has a negative index.
				if (Grid.LastContextMenuOpenedPosition == null ||
					(Grid.LastContextMenuOpenedPosition[0] < 0 ||
					 Grid.LastContextMenuOpenedPosition[1] < 0)) return;
				if (Grid.PasteCommand.CanExecute(Grid.LastContextMenuOpenedPosition))
				{
					Grid.PasteCommand.Execute(Grid.LastContextMenuOpenedPosition);
				}
			}

			private bool CustomGridPasteEventCommandCanExecute()
			{
				// Reports true when there is no PasteCommand, no recorded cell, or a cell outside
				// the last arranged map. PasteCommand is asked only about a cell inside the grid.
				if (Grid.PasteCommand == null || Grid.LastContextMenuOpenedPosition == null) return true;
				{
					var tmpElementColumnIndex = Grid.LastContextMenuOpenedPosition[1];
					var tmpElementRowIndex = Grid.LastContextMenuOpenedPosition[0];
					if (tmpElementColumnIndex < 0 ||
						tmpElementRowIndex < 0 || Grid.itemsPositions.GetLength(0) <= tmpElementRowIndex ||
						Grid.itemsPositions.GetLength(1) <= tmpElementColumnIndex) return true;
				}

				// A copy of the position is passed to CanExecute, so the command cannot change the
				// stored array through it.
				int[] lastPosition =
				{
					Grid.LastContextMenuOpenedPosition[0], Grid.LastContextMenuOpenedPosition[1]
				};

				{
					return Grid.PasteCommand.CanExecute(lastPosition);
				}
			}

			/// <summary>
			/// The remaining properties forward the grid's week-scheduler commands unchanged, so
			/// context menu bindings reach them through this object.
			/// </summary>
			public ICommand CustomGridCopyWeekschedulerCommand => Grid.CopyWeekschedulerCommand;

			public ICommand CustomGridPasteWeekschedulerCommand =>
				Grid.PasteWeekschedulerCommand;

			public ICommand CustomGridPasteWeekschedulerOnlyWithCaptionCommand =>
				Grid.PasteWeekschedulerOnlyWithCaptionCommand;

			public ICommand CustomGridDeleteWeekSchedulerCommand =>
				Grid.DeleteWeekschedulerCommand;
		}
	}
}
