/*
 * Shows a pupil's absences as a grid with one row per month and one image column per day, tracks
 * which day cell is focused, and shows a hover tooltip over the absence chart. Focus changes,
 * double clicks and context menus all lead into RefreshSelectedAbsence, which turns the focused
 * row and column into the SelectedAbsence dependency property. On load the month combo box is
 * restored from a saved setting, and row heights are stretched to fill the view on resize. Two
 * public methods print the grid's month rows as either a summary or a details report.
 */
namespace Zenmezo.Views.Absences
{
    #region

    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    using DevExpress.Xpf.Charts;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Core.Native;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;

    using log4net;

    using Zenmezo.Extensions;
    using Zenmezo.Helpers;
    using Zenmezo.Utils;
    using Zenmezo.ViewModels;
    using Zenmezo.ViewModels.Absences;
    using Zenmezo.ViewModels.Wrappers;
    using Zenmezo.Reports;

    #endregion

    public partial class PupilAbcensesControl : UserControl
    {
        /// <summary>
        /// Logger named after the declaring type; here it only marks the start and end of printing.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Exposes the absence behind the focused day cell so XAML can bind to it; it defaults to
        /// null and is written by RefreshSelectedAbsence.
        /// </summary>
        public static readonly DependencyProperty SelectedAbsenceProperty = DependencyProperty.Register(
            "SelectedAbsence",
            typeof(AbsenceItemViewModel),
            typeof(PupilAbcensesControl),
            new UIPropertyMetadata(null));

        public PupilAbcensesControl()
        {
            this.InitializeComponent();

            // One converter instance is shared by all day columns; it turns each cell's ExcuseType
            // into the image that the ImageEditSettings editor draws at most 16 pixels wide.
            AbsenceTypeToImageConverter converter = new AbsenceTypeToImageConverter();

            // Builds 31 day columns so every month fits: the loop index day is the zero-based slot
            // in AbsencesByDay, while the header shows day + 1, e.g. day 0 gets header 1 and binds
            // AbsencesByDay[0].ExcuseType.
            for (int day = 0; day < 31; day++)
            {
                int localDay = day + 1;

                var col = new GridColumn()
                              {
                                  MinWidth = 25, 
                                  Header = localDay, 
                                  DisplayMemberBinding =
                                      new Binding("AbsencesByDay[" + day + "].ExcuseType")
                                          {
                                              Converter
                                                  =
                                                  converter
                                          }, 
                                  UnboundType
                                      =
                                      DevExpress
                                      .Data
                                      .UnboundColumnType
                                      .String, 
                                  EditSettings
                                      =
                                      new ImageEditSettings
                                          {
                                              MaxWidth
                                                  =
                                                  16
                                          }, 
                                  HorizontalHeaderContentAlignment
                                      =
                                      HorizontalAlignment
                                      .Center
                              };

                // Day columns are appended after whatever columns the grid already holds once
                // InitializeComponent has run, so their visible positions depend on those;
                // RefreshSelectedAbsence relies on that offset.
                AbsenceGrid.Columns.Add(col);
            }
        }

        public AbsenceItemViewModel SelectedAbsence
        {
            get
            {
                return (AbsenceItemViewModel)this.GetValue(SelectedAbsenceProperty);
            }

            set
            {
                this.SetValue(SelectedAbsenceProperty, value);
            }
        }

        private void AbsenceView_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void DataViewBase_OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            RefreshSelectedAbsence();
        }

        private void DataViewBase_OnFocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            this.RefreshSelectedAbsence();
        }

        /// <summary>
        /// A double click on a column header is marked handled and leaves the selection unchanged;
        /// any other double click reselects from the focused cell.
        /// </summary>
        private void AbsenceView_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var headerFound = LayoutHelper.FindParentObject<GridColumnHeader>(e.OriginalSource as DependencyObject);
            if (headerFound != null)
            {
                e.Handled = true;
                return;
            }

            RefreshSelectedAbsence();
        }

        /// <summary>
        /// Maps the focused cell to an absence. Visible column index 0, or no focused column,
        /// clears the selection, and index n picks AbsencesByDay[n - 1], so visible index 5 selects
        /// element 4, the column headed 5. This holds only while exactly one column precedes the
        /// day columns and they keep their order; a focused row that is not an AbsenceMonthRow also
        /// clears the selection.
        /// </summary>
        private void RefreshSelectedAbsence()
        {
            var monthRow = AbsenceGrid.GetFocusedRow() as AbsenceMonthRow;
            int dayIndex = this.absenceView.FocusedColumn?.VisibleIndex ?? 0;

            if (monthRow != null && dayIndex > 0)
            {
                this.SelectedAbsence = monthRow.AbsencesByDay[dayIndex - 1];
            }
            else
            {
                this.SelectedAbsence = null;
            }
        }

        /// <summary>
        /// Selects the combo box entry for a month number: values above zero match on
        /// AbsenceMonthRow.Month, and anything else falls back to the first entry. SingleOrDefault
        /// leaves the selection null when nothing matches and throws if two entries share the
        /// month. Nothing happens unless ItemsSource is an ObservableCollection of
        /// MonthStatisticItemViewModel.
        /// </summary>
        private void RefreshSelectedMonth(int month)
        {
            var monthList = MonthComboBox.ItemsSource as ObservableCollection<MonthStatisticItemViewModel>;

            if (monthList != null)
            {
                if (month > 0)
                {
                    MonthComboBox.SelectedItem = monthList.SingleOrDefault(i => i.AbsenceMonthRow != null && i.AbsenceMonthRow.Month == month);
                }
                else
                {
                    MonthComboBox.SelectedItem = monthList.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Stretches rows so the visible rows fill the view height. For example, an ActualHeight of
        /// 400, a 17-pixel scrollbar and a 30-pixel header minimum leave 400 - 17 - 30 - 13 = 340,
        /// which over 10 visible rows gives each row a minimum height of 34.
        /// </summary>
        private void AbsenceGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var tw = (TableView)sender;

            var scrollContentPresenter = LayoutHelper.FindElementByName(AbsenceGrid, "PART_ScrollContentPresenter");

            // Skips the resize until the grid's template has produced its scroll content
            // presenter.
            if (scrollContentPresenter != null)
            {
                // get the height of the horizontal scrollbar
                double horizontalScrollBarHeight = LayoutHelper.FindElementByName(AbsenceGrid, "PART_HorizontalScrollBar").ActualHeight;

                // calculate a row height that fills the remaining space
                var restHeight = absenceView.ActualHeight - horizontalScrollBarHeight - absenceView.HeaderPanelMinHeight - 13;

                tw.RowMinHeight = restHeight / tw.Grid.VisibleRowCount;
            }
        }

        /// <summary>
        /// Decides whether the grid's context menu may open: header menus are always suppressed,
        /// and cell menus open only over a valid absence.
        /// </summary>
        private void AbsenceView_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.TargetElement is GridColumnHeader)
            {
                e.Handled = true;
            }

            // For a right-clicked cell, focus moves to that cell first so that
            // RefreshSelectedAbsence below reads the clicked cell rather than the previously
            // focused one.
            if (e.MenuType == GridMenuType.RowCell)
            {
                var info = (GridCellMenuInfo)e.MenuInfo;
                var view = (TableView)sender;
                view.FocusedRowHandle = info.Row.RowHandle.Value;
                view.FocusedColumn = info.Column as GridColumn;
            }

            this.RefreshSelectedAbsence();

            // Menus of other types are also suppressed here unless the currently focused cell
            // already holds a valid absence.
            if (this.SelectedAbsence == null || !this.SelectedAbsence.IsValid)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Restores the month chosen in an earlier session from InternalSettings; a stored value of
        /// zero or less selects the first month.
        /// </summary>
        private void PupilAbcensesControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshSelectedMonth(InternalSettings.Default.LastSelectedAbsenceMonth);
        }

        /// <summary>
        /// Prints a report built from the grid's month rows returned by GetDataItems, with criteria
        /// for the pupil and their current course; the control itself and the pupil view model are
        /// handed to the report as well.
        /// </summary>
        public void Print(PupilViewModel pupilViewModel)
        {
            Logger.Info("Start printing page.");

            var filterCriteria = new FilterCriteriaBase
                                     {
                                         PupilId = pupilViewModel.Item.Id, 
                                         CourseId = pupilViewModel.CurrentCourseViewModel.Item.Id
                                     };

            var reportEngine = new ReportEngine();
            var report = new AbsenceReport(this.AbsenceGrid.GetDataItems<AbsenceMonthRow>(), filterCriteria, this, pupilViewModel);

            reportEngine.Print(report, true);

            Logger.Info("Finished printing page.");
        }

        /// <summary>
        /// Same flow as Print, but it builds an AbsencesDetailsReport from the same rows and
        /// criteria.
        /// </summary>
        public void PrintDetails(PupilViewModel pupilViewModel)
        {
            Logger.Info("Start printing page.");

            var filterCriteria = new FilterCriteriaBase
            {
                PupilId = pupilViewModel.Item.Id,
                CourseId = pupilViewModel.CurrentCourseViewModel.Item.Id
            };

            var reportEngine = new ReportEngine();
            var report = new AbsencesDetailsReport(this.AbsenceGrid.GetDataItems<AbsenceMonthRow>(), filterCriteria, this, pupilViewModel);

            reportEngine.Print(report, true);

            Logger.Info("Finished printing page.");
        }

        private void AbsenceView_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }


        /// <summary>
        /// Hides the chart tooltip when the pointer leaves, since MouseMove no longer runs to close
        /// it.
        /// </summary>
        private void chart_MouseLeave(object sender, MouseEventArgs e)
        {
            tooltip1.IsOpen = false;
        }

        /// <summary>
        /// Shows a tooltip for the chart point under the pointer and a hand cursor; when no point
        /// is hit, it hides the tooltip and restores the arrow cursor.
        /// </summary>
        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            var hit = chart.CalcHitInfo(e.GetPosition(chart));
            if(hit != null && hit.SeriesPoint != null){

                    SeriesPoint sp = hit.SeriesPoint;
                    Series hitSeries = sp.Series;
                    
                    // The text is a format string whose placeholders take the duration, the
                    // excused label and the point's argument. It stays empty when the duration is
                    // below one or the series is none of the four checked below, which yields an
                    // empty tooltip.
                    string description = string.Empty;
                    string excusedTitle = "unentschuldigt";
                    double duration = sp.Value;


                    // Only the two excused series switch the label; every other series keeps the
                    // unexcused one.
                    if(hitSeries.Name == "ExcusedDailySeries" || hitSeries.Name == "PartlyExcusedSeries")
                    {
                        excusedTitle = "entschuldigt";
                    }

                    // Daily series count whole days from the point's value, using the singular
                    // text for exactly 1 and the plural for more.
                    if(hitSeries.Name == "ExcusedDailySeries" ||hitSeries.Name == "DailyNotExcusedSeries")
                    {
                        if(duration == 1){
                            description = "{0} ganzen Tag {1} im {2}";
                        }else if(duration > 1)
                        {
                            description = "{0} ganze Tage {1} im {2}";
                        }
                    }
                    else if (hitSeries.Name == "PartlyExcusedSeries" || hitSeries.Name == "PartlyNotExcusedSeries")
                    {
                        // Partial series take the count from the ChartItemViewModel in the point's
                        // Tag instead of the plotted value; without such a tag the text stays
                        // empty.
                        var cvm = sp.Tag as ChartItemViewModel;
                        if (cvm != null)
                        {
                            duration = cvm.Duration; // actual lessons are stored here
                            if(duration == 1)
                            {
                                description = "{0} Stunde {1} im {2}";
                            }
                            else if(duration > 1)
                            {
                                description = "{0} Stunden {1} im {2}";
                            }
                        }
                    }

                    tooltip_text.Text = string.Format(description, duration, excusedTitle, sp.Argument);
                    // PlacementMode.Mouse positions the popup relative to the mouse pointer.
                    tooltip1.Placement = PlacementMode.Mouse;
                    tooltip1.IsOpen = true;

                    this.Cursor = Cursors.Hand;
            }
            else
            {
                tooltip1.IsOpen = false;
                this.Cursor = Cursors.Arrow;

            }
        }


    }
}
