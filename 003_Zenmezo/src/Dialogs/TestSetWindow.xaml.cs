/*
 * Code-behind for a dialog that shows test items in a grid beside a chart of mark values. Editing
 * a grid cell calls UpdateChart, which lets at most one chart refresh start in any two-second
 * window by using a volatile flag. UpdateChartSettings sets the X axis labels, value range and
 * grid spacing from MarkSystem, and RefreshColumns turns DisplayFormat into the mark column's
 * mask, so those properties must be set before either call. Moving the mouse over the chart shows
 * a popup for the point under the cursor, and the window refuses to close until DialogResult is
 * set.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core.Native;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Zenmezo.Utils.Marks;
using JetBrains.Annotations;
using MenuItem = System.Windows.Controls.MenuItem;
using Border = System.Windows.Controls.Border;
using Button = System.Windows.Controls.Button;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using ColumnDefinition = System.Windows.Controls.ColumnDefinition;
using TextBlock = System.Windows.Controls.TextBlock;
using Grid = System.Windows.Controls.Grid;
using UserControl = System.Windows.Controls.UserControl;
using Popup = System.Windows.Controls.Primitives.Popup;
using PlacementMode = System.Windows.Controls.Primitives.PlacementMode;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Interaction logic for TestSetWindow.xaml
    /// </summary>
    public partial class TestSetWindow
    {
        public TestSetWindow()
        {
            // The handlers are attached after InitializeComponent so that named elements such as
            // the chart and the grid already exist.
            InitializeComponent();
            Closing += OnClosing;
            Loaded += TestSetWindow_Loaded;
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            // DialogResult stays null when the window is closed any other way than by assigning
            // it, so such closes are cancelled and only code that sets true or false can dismiss
            // the dialog.
            if (DialogResult == null)
            {
                cancelEventArgs.Cancel = true;
            }
        }

        private void TestSetWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // FindElementByName returns the DevExpress window's own system buttons. They are
            // hidden by making them transparent and not hit-testable, so the layout is unchanged.
            // A window template without them (the stand-in's) leaves nothing to hide.
            var button = (Button) LayoutHelper.FindElementByName(this, ButtonParts.SystemButtonMaximize.ToString());
            // The null-conditional assignment skips a button that the window template does not
            // contain.
            button?.IsHitTestVisible = false;
            button?.Opacity = 0;
            var buttonMinimize = (Button) LayoutHelper.FindElementByName(this, ButtonParts.SystemButtonMinimize.ToString());
            buttonMinimize?.IsHitTestVisible = false;
            buttonMinimize?.Opacity = 0;
        }

        [CanBeNull]
        public MarkSystemChartConfig MarkSystemChartConfig { get; set; }
        [CanBeNull]
        public MarkSystemBase MarkSystem { get; set; }
        /// <summary>
        /// Calls that arrive while a refresh is pending are dropped, not queued, so only the first
        /// edit in each two-second window starts an UpdateData call.
        /// </summary>
        public void UpdateChart()
        {
            if (_chartUpdate)
                return;
            if (Chart != null)
            {
                // The flag is raised on the calling thread before the task starts, so a second
                // call made before the task runs already sees it.
                _chartUpdate = true;
                Task.Factory.StartNew(
                    () =>
                    {
                        // The task runs on a pool thread, so UpdateData is sent to the UI
                        // dispatcher instead of touching the chart directly.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { Chart.UpdateData(); }));
                        Console.WriteLine(@"Test " + _f++);
                        System.Threading.Thread.Sleep(2000);
                        // The flag is cleared only after the sleep. Because it is volatile, the UI
                        // thread sees the cleared value on the next call.
                        _chartUpdate = false;
                    });
            }
        }

        public void UpdateChartSettings()
        {
            if (MarkSystem == null)
                return;
            // The custom labels are cleared first so that repeated calls replace the labels
            // instead of adding copies.
            AxisX.CustomLabels.Clear();
            // Only the Sek_2 mark system allows overlapping labels to be hidden, rotated or
            // staggered. Other systems keep the label's existing options.
            if (MarkSystem.MarkSystemTypeId == MarkSystemTypeIds.Sek_2)
            {
                var resolveOverlappingOptions = new AxisLabelResolveOverlappingOptions
                {
                    AllowHide = true,
                    AllowRotate = true,
                    AllowStagger = true
                };
                Axis2D.SetResolveOverlappingOptions(AxisX.Label, resolveOverlappingOptions);
            }
            // Labels and spacing come from MarkSystem.MarkSystemChartConfig, not from this
            // window's MarkSystemChartConfig property.
            AxisX.CustomLabels.AddRange(MarkSystemChartConfigHelper.GetCustomAxisLabels(MarkSystem.MarkSystemChartConfig));
            ValueRange.SetMinMaxValues(MarkSystem.GetMinMarkValue(),MarkSystem.GetMaxMarkValue());
            GridScaleOptions.GridSpacing = MarkSystem.MarkSystemChartConfig.ChartAxisGridSpacing;
        }

        /// <summary>
        /// The input mask of the mark column, set by the view model from its mark scale.
        /// </summary>
        public string DisplayFormat { get; set; }

        public DataAccess.Entities.MarkScale MarkScale { get; set; }

        /// <summary>
        /// Applies the display format to the mark column.
        /// </summary>
        public void RefreshColumns()
        {
            // Each call builds new editor settings, replacing any mask set earlier.
            MarkColumn.EditSettings = new DevExpress.Xpf.Editors.Settings.TextEditSettings { Mask = DisplayFormat };
        }

        public void RefreshData()
        {
            TestItemsGrid.RefreshData();
        }

        public ChartControl Chart => MainChart;
        private int _f;
        private volatile bool _chartUpdate;

        private void TestItemsGrid_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            UpdateChart();
        }

        private void chartControl_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            if (e.DrawOptions != null)
            {
                // Bars are colored by argument against the chart width. With ActualWidth 730,
                // width is 600 and tmp is 30, so argument 25 is green, 45 is yellow and 70 is red.
                // Windows narrower than 150 skip coloring.
                var width = ActualWidth - 130;
                if (width > 20)
                {
                    var drawOptions = e.DrawOptions;
                    var test = 0;
                    // An argument that does not parse as an integer leaves test at 0, so that
                    // point is drawn green.
                    int.TryParse(e.SeriesPoint.Argument, out test);
                    e.LabelText = e.SeriesPoint.Value.ToString()+@" Π";
                    var tmp = (int) width / 20;
                    if (test <= tmp)
                    {
                        // The alpha of 80 makes all three colors semi-transparent.
                        drawOptions.Color = Color.FromArgb(80, 0, 255, 0);
                    }
                    else if (test <= (tmp * 2))
                    {
                        drawOptions.Color = Color.FromArgb(80, 255, 255, 0);
                    }
                    else
                    {
                        drawOptions.Color = Color.FromArgb(80, 255, 0, 0);
                    }
                }
            }
        }

        private void TestItemsGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TableView tableView)
            {
                if (e.Key == Key.Enter)
                {
                    var view = sender as TableView;
                    // Enter on any column other than EditableColumn moves to the next row and
                    // opens its editor. On EditableColumn the grid's default Enter handling
                    // applies.
                    if (view.Grid.CurrentColumn != EditableColumn)
                    {
                        view.MoveNextRow();
                        view.ShowEditor();
                    }
                }
            }
        }

        private void chartControl_MouseMove(object sender, MouseEventArgs e)
        {
            var hitInfo = MainChart.CalcHitInfo(e.GetPosition(MainChart));
            if (hitInfo != null)
            {
                if (hitInfo.SeriesPoint != null)
                {
                    var seriesPoint = hitInfo.SeriesPoint;
                    // The numerical argument is truncated to an int and matched to the custom
                    // label whose Value parses to the same integer, so argument 3.0 matches a
                    // label whose Value is "3".
                    var argument = (int) seriesPoint.NumericalArgument;
                    var axisLabel = AxisX.CustomLabels.OfType<CustomAxisLabel>()
                        .FirstOrDefault(x =>
                        {
                            if (x.Value != null)
                            {
                                int labelArgument;
                                var isDigit = int.TryParse(x.Value.ToString(), out labelArgument);
                                if (isDigit)
                                {
                                    return argument == labelArgument;
                                }
                            }

                            return false;
                        });
                    if (axisLabel == null)
                    {
                        // With no matching label the popup and cursor are left as they were, so a
                        // popup that is already open stays visible.
                        return;
                    }
                    HoverText.Text = string.Format(ViewModels.Marks.Global.TestSetChartHoverText, axisLabel.Content, seriesPoint.Value);
                    HoverPopup.Placement = PlacementMode.Mouse;
                    HoverPopup.IsOpen = true;
                    Cursor = Cursors.Hand;
                    return;
                }
            }
            // Reached when the cursor is not over a series point: the popup closes and the cursor
            // returns to the arrow.
            HoverPopup.IsOpen = false;
            Cursor = Cursors.Arrow;
        }

        private void chartControl_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverPopup.IsOpen = false;
        }
    }
}
