/*
 * Code-behind for a pupil's marks chart. The constructor subscribes to mark-system changes through
 * the shared Messenger. Each change rebuilds the Y axis labels, value range and grid spacing from
 * a config built out of the message. Mouse handlers show a hover popup with the date and display
 * value of the series point under the cursor, and open a year-filter context menu at the click
 * point.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using Zenmezo.Utils.Marks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenmezo.DataAccess;
using Zenmezo.Messages;
using Zenmezo.Common;

namespace Zenmezo.Views.Marks
{
    /// <summary>
    /// Interaction logic for PupilMarksControl.xaml
    /// </summary>
    public partial class PupilMarksControl : UserControl
    {
        public PupilMarksControl()
        {
            InitializeComponent();
            // Registering with this control as recipient routes every later
            // MarkSystemChangedMessage to OnMarkSystemChanged.
            Messenger.Default.Register<MarkSystemChangedMessage>(this, OnMarkSystemChanged);
        }

        private void OnMarkSystemChanged(MarkSystemChangedMessage message)
        {
            MarkSystemChartConfig markSystemConf = MarkSystemChartConfigHelper.GetMarkSystemChartConfig(message);
            XYDiagram2D diagram = ScoreChart.Diagram as XYDiagram2D;
            // Nothing changes if the chart's diagram is not an XYDiagram2D or the message yields
            // no config.
            if (diagram == null || markSystemConf == null)
            {
                return;
            }
            // Old labels are cleared first so labels from an earlier mark system don't build up.
            diagram.AxisY.CustomLabels.Clear();
            diagram.AxisY.CustomLabels.AddRange(MarkSystemChartConfigHelper.GetCustomAxisLabels(markSystemConf));
            diagram.AxisY.Label.FontSize = 15;
            // The visible Y range is pinned to the config's minimum and maximum, with no autoscale
            // from the data.
            diagram.AxisY.ActualWholeRange.SetMinMaxValues(markSystemConf.ChartAxisMinValue, markSystemConf.ChartAxisMaxValue);
            GridScaleOptions.GridSpacing = markSystemConf.ChartAxisGridSpacing;
        }

        private void YearFilterTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock == null)
            {
                return;
            }
            // The menu opens only if the text block has one, and it is placed at the mouse
            // pointer.
            if (textBlock.ContextMenu != null)
            {
                textBlock.ContextMenu.PlacementTarget = textBlock;
                textBlock.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                textBlock.ContextMenu.IsOpen = true;
            }
        }

        private void chartControl_MouseMove(object sender, MouseEventArgs e)
        {
            ChartHitInfo hitInfo = ScoreChart.CalcHitInfo(e.GetPosition(ScoreChart));
            if (hitInfo != null)
            {
                if (hitInfo.SeriesPoint != null)
                {
                    SeriesPoint seriesPoint = hitInfo.SeriesPoint;
                    // Every series point is expected to carry a ChartSeriesItem in its Tag, whose
                    // DisplayValue ends the popup text.
                    Models.ChartSeriesItem tag = (Models.ChartSeriesItem)seriesPoint.Tag;
                    // The date is shown in the current culture's long date pattern, followed by
                    // the three Constants values and the display value.
                    PopupTextBlock.Text = $"{seriesPoint.DateTimeArgument.Date.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern)}: {Constants.BOpen} {Constants.OSlash} {Constants.BClose} {tag.DisplayValue}";
                    HoverPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                    HoverPopup.IsOpen = true;
                    this.Cursor = Cursors.Hand;
                    return;
                }
            }
            // Reached when no series point is under the cursor, so the popup hides and the cursor
            // goes back to an arrow.
            HoverPopup.IsOpen = false;
            this.Cursor = Cursors.Arrow;

        }

        private void chartControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only the popup is closed here; the cursor is left as it is.
            HoverPopup.IsOpen = false;
        }
    }
}
