/*
 * Lets a user pick a date range for a filter, either as a preset interval computed from today or
 * as free from/to dates, and copies the choice into the bound IFilterCriteria. Setting
 * CurrentFilterCriteria fills the timeframe list and, for stored custom ranges, the date editors.
 * Choosing a preset recomputes both dates, while editing a date switches the timeframe to user
 * input. These paths share the _isDateChanging flag, so dates set by code neither switch the
 * timeframe nor write partial values into the criteria. The filter button hides the control and
 * sends the criteria through the DevExpress messenger, in a message chosen by OwnerType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using Zenmezo.Events.Absences;
using Zenmezo.Utils;
using Zenmezo.ViewModels;
using Singletons;


namespace Zenmezo.Views.FilterControls
{
    /// <summary>
    /// Interaction logic for DateRangeSelectionControl.xaml
    /// </summary>
    public partial class DateRangeSelectionControl : INotifyPropertyChanged
    {
        /// <summary>
        /// Set while code assigns the date editors. ChangeTimeframeToCustom and
        /// UpdateDateRangeCriteria return early while it is true, so changes made by code are not
        /// treated as user edits.
        /// </summary>
        private bool _isDateChanging;
        /// <summary>
        /// Used both as the timeframe editor's items and as the lookup table for a criteria's
        /// stored interval, matched by DateRangeInterval. Today has no entry, so a criteria storing
        /// Today is shown as a custom range. None carries an empty label.
        /// </summary>
        public readonly List<DateRangeIntervalItem> AllDateRangeIntervalItems = new List<DateRangeIntervalItem>
        {
            new DateRangeIntervalItem(DateRangeInterval.None, string.Empty),
            new DateRangeIntervalItem(DateRangeInterval.ThisWeek, Properties.Resources.Filter_CurrentWeek),
            new DateRangeIntervalItem(DateRangeInterval.ThisMonth, Properties.Resources.Filter_CurrentMonth),
            new DateRangeIntervalItem(DateRangeInterval.FollowingWeek, Properties.Resources.Filter_FollwingWeek),
            new DateRangeIntervalItem(DateRangeInterval.FollowingMonth, Properties.Resources.Filter_FollwingMonth),
            new DateRangeIntervalItem(DateRangeInterval.UserInput, Properties.Resources.Filter_UserInput),
        };

        /// <summary>
        /// Any value other than 0 to 3 makes DoFilterButton_Click throw, so the owner must set
        /// OwnerType before the button is used.
        /// </summary>
        private int ownerType = 100; // 100 nothing
        public DateRangeSelectionControl()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.DateRangeSelectionControl_DataContextChanged;
        }

        public static readonly DependencyProperty IsDisplayedProperty = DependencyProperty.Register(
            "IsDisplayed", typeof(Visibility), typeof(DateRangeSelectionControl), new UIPropertyMetadata(Visibility.Hidden, IsDisplayedChanged));

        /// <summary>
        /// A preset item first computes its dates from today, while user input keeps the typed
        /// dates. Either way, the final UpdateDateRangeCriteria runs with the flag cleared and
        /// writes the editor's item and both dates into the criteria. A null or non-item value
        /// skips the date step and stores a null interval.
        /// </summary>
        private void Timeframe_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var intervalItem = e.NewValue as DateRangeIntervalItem;
            if (intervalItem != null && intervalItem.DateRangeInterval != DateRangeInterval.UserInput)
            {
                this.ChangeDateRangeInterval(intervalItem);
            }

            this.UpdateDateRangeCriteria();
        }

        public Visibility IsDisplayed
        {
            get => (Visibility)GetValue(IsDisplayedProperty);
            set => SetValue(IsDisplayedProperty, value);
        }

        /// <summary>
        /// WPF runs this callback only when the value changes, so the Hidden default is not copied
        /// to filterButton until IsDisplayed changes once.
        /// </summary>
        private static void IsDisplayedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dateRangeSelectionControl = d as DateRangeSelectionControl;
            if (dateRangeSelectionControl == null)
            {
                return;
            }

            dateRangeSelectionControl.filterButton.Visibility = (Visibility)e.NewValue;
        }

        public static readonly DependencyProperty CurrentFilterCriteriaProperty =
            DependencyProperty.Register(
                "CurrentFilterCriteria",
                typeof(IFilterCriteria),
                typeof(DateRangeSelectionControl),
                new UIPropertyMetadata(null, OnFilterCriteriaChanged));

        public IFilterCriteria CurrentFilterCriteria
        {
            get => (IFilterCriteria)GetValue(CurrentFilterCriteriaProperty);
            set => SetValue(CurrentFilterCriteriaProperty, value);
        }

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dateRangeSelectionControl = d as DateRangeSelectionControl;
            if (dateRangeSelectionControl == null)
            {
                return;
            }

            // The items source is attached on the first criteria assignment and is never replaced
            // afterwards.
            if (dateRangeSelectionControl.timeframeEdit.ItemsSource == null)
            {
                dateRangeSelectionControl.timeframeEdit.ItemsSource = dateRangeSelectionControl.AllDateRangeIntervalItems;
            }

            // A null value, or one that is not an IFilterCriteria, leaves the editors and the
            // timeframe unchanged.
            var filterCriteria = e.NewValue as IFilterCriteria;
            if (filterCriteria != null)
            {
                // With no stored range (criteria set by the period commands or a cleared filter)
                // the criteria's own dates are shown, handled like user input, as is a stored
                // interval missing from the list.
                var selectedTimeframe = filterCriteria.DateRangeIntervalItem != null
                    ? dateRangeSelectionControl.AllDateRangeIntervalItems.FirstOrDefault(it => it.DateRangeInterval == filterCriteria.DateRangeIntervalItem.DateRangeInterval)
                    : null;
                if (selectedTimeframe == null || selectedTimeframe.DateRangeInterval == DateRangeInterval.UserInput)
                {
                    // The flag keeps these assignments from switching the timeframe to user input
                    // or writing back into the criteria being read. The finally block clears it
                    // even if an assignment throws.
                    try {
                        dateRangeSelectionControl._isDateChanging = true;
                        if (filterCriteria.FromDate.HasValue)
                        {
                            dateRangeSelectionControl.fromDateEdit.EditValue = filterCriteria.FromDate.Value;
                        }
                        else
                            dateRangeSelectionControl.fromDateEdit.EditValue = null;

                        if (filterCriteria.ToDate.HasValue)
                        {
                            dateRangeSelectionControl.toDateEdit.EditValue = filterCriteria.ToDate.Value;
                        }
                        else
                            dateRangeSelectionControl.toDateEdit.EditValue = null;
                    }
                    finally
                    {
                        dateRangeSelectionControl._isDateChanging = false;
                    }
                }
                // Runs after the flag is cleared. For a preset interval the stored dates are not
                // loaded. Selecting the item here is what leads Timeframe_OnEditValueChanged to
                // recompute them from today, if the editor reports the change.
                dateRangeSelectionControl.timeframeEdit.EditValue = selectedTimeframe;
            }
        }

        /// <summary>
        /// It has no change callback, and this code-behind never reads it, so it only carries a
        /// value for bindings.
        /// </summary>
        public static readonly DependencyProperty ShowPupilAndCourseProperty =
            DependencyProperty.Register("ShowPupilAndCourse", typeof(bool), typeof(DateRangeSelectionControl), new UIPropertyMetadata(false));

        public bool ShowPupilAndCourse
        {
            get => (bool)GetValue(ShowPupilAndCourseProperty);
            set => SetValue(ShowPupilAndCourseProperty, value);
        }

        private void DateRangeSelectionControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the flag, sets both editors through the matching helper, and clears the flag in
        /// finally. None, and any interval without a case, leave the dates as they were. The
        /// criteria get the new dates from the UpdateDateRangeCriteria call in
        /// Timeframe_OnEditValueChanged, which runs after the flag is cleared.
        /// </summary>
        private void ChangeDateRangeInterval(DateRangeIntervalItem intervalItem)
        {
            this._isDateChanging = true;
            try
            {
                var interval = intervalItem.DateRangeInterval;
                switch (interval)
                {
                    case DateRangeInterval.Today://TODAY
                        this.Today();
                        break;
                    case DateRangeInterval.ThisWeek:
                        this.CurrentWeek();
                        break;
                    case DateRangeInterval.FollowingWeek:
                        this.UpcomingWeek();
                        break;
                    case DateRangeInterval.ThisMonth:
                        this.CurrentMonth();
                        break;
                    case DateRangeInterval.FollowingMonth:
                        this.UpcomingMonth();
                        break;
                    case DateRangeInterval.None:
                        break;
                }
            }
            finally
            {
                this.UpdateDateRangeCriteria();
                this._isDateChanging = false;
            }
        }

        /// <summary>
        /// Sets timeframeEdit to the UserInput item. If the editor then reports the change,
        /// Timeframe_OnEditValueChanged skips date computation for user input, so the typed dates
        /// stay as they are.
        /// </summary>
        private void ChangeTimeframeToCustom()
        {
            if (this._isDateChanging)
            {
                return;
            }
            this.timeframeEdit.EditValue = this.AllDateRangeIntervalItems.FirstOrDefault(item => item.DateRangeInterval == DateRangeInterval.UserInput);
        }

        public event RoutedEventHandler DateRangeChanged;

        /// <summary>
        /// DateRangeChanged is a plain CLR event despite its RoutedEventArgs, so it does not
        /// bubble. Handlers get this control as sender, and with no subscriber nothing happens.
        /// </summary>
        public void RaiseDateRangeChanged(RoutedEventArgs e)
        {
            RoutedEventHandler handler = this.DateRangeChanged;
            handler?.Invoke(this, e);
        }

        private void Today()
        {
            // Example: today at 00:00 becomes the start, and adding 1439 minutes gives 23:59 of
            // the same day as the end.
            this.fromDateEdit.DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0);
            this.toDateEdit.DateTime = this.fromDateEdit.DateTime.AddMinutes(1439);
        }

        private void CurrentWeek()
        {
            // FirstDayOfWeek is called with true, so startDate is taken here as the start of
            // the week; the range covers that day plus four more, ending one minute before
            // midnight of the fifth day.
            var startDate = DateTime.Today.FirstDayOfWeek(true);
            // Example: a start day D at 00:00 gives an end of D+4 at 23:59.
            var end = startDate.AddMinutes(1439).AddDays(4);
            this.fromDateEdit.DateTime = startDate;
            this.toDateEdit.DateTime = end;
        }

        private void UpcomingWeek()
        {
            var startDate = DateTime.Today.Date.FirstDayOfWeek(true);
            // Like the current week, the range covers next week's first day plus four more, ending
            // at 23:59 of the fifth day.
            var endDate = startDate.AddMinutes(1439).AddDays(11);
            // Both values are measured from this week's start D, so the range runs from D+7 at
            // 00:00 through D+11 at 23:59.
            this.fromDateEdit.DateTime = startDate.AddDays(7);
            this.toDateEdit.DateTime = endDate; 
        }

        private void CurrentMonth()
        {
            var fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // DaysInMonth gives the last day, 29 for February in a leap year. Adding 1439 minutes
            // makes the end 23:59 of that day, so a 30-day month runs from the 1st at 00:00 to the
            // 30th at 23:59.
            var toDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.DaysInMonth(DateTime.Today.Year,  DateTime.Today.Month));
            var end = toDate.AddMinutes(1439);
            this.fromDateEdit.DateTime = fromDate;
            this.toDateEdit.DateTime = end;
        }

        private void UpcomingMonth()
        {
            var fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Two months on from this month's 1st, minus one day, is the last day of next month,
            // and AddMonths rolls the year over. Example: in December the range is January 1st at
            // 00:00 to January 31st at 23:59.
            var toDate = fromDate.AddMonths(2).AddDays(-1);
            var end = toDate.AddMinutes(1439);
            this.fromDateEdit.DateTime = fromDate.AddMonths(1);
            this.toDateEdit.DateTime = end;
        }

        /// <summary>
        /// Raises DateRangeChanged without touching the criteria, so listeners get another notice
        /// whenever a date editor loses focus, even if nothing changed.
        /// </summary>
        private void Date_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.RaiseDateRangeChanged(new RoutedEventArgs());
        }

        /// <summary>
        /// The order matters: the timeframe switches to user input first, then the criteria are
        /// written, and only then are listeners told, so they see updated values. While
        /// _isDateChanging is set, only the notification runs.
        /// </summary>
        private void Date_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.ChangeTimeframeToCustom();
            this.UpdateDateRangeCriteria();
            this.RaiseDateRangeChanged(new RoutedEventArgs());
        }
        /// <summary>
        /// Writes the timeframe item and both dates into the criteria; the item is null when the
        /// editor holds anything else. A DateTime.MinValue from an editor counts as no date and
        /// becomes null. Example: an empty to-date editor reporting MinValue stores ToDate as null.
        /// Nothing is written while _isDateChanging is set.
        /// </summary>
        public void UpdateDateRangeCriteria()
        {
            if (!this._isDateChanging)
            {
                this.CurrentFilterCriteria.DateRangeIntervalItem = this.timeframeEdit.EditValue as DateRangeIntervalItem;

                if (this.fromDateEdit.DateTime == DateTime.MinValue)
                {
                    this.CurrentFilterCriteria.FromDate = null;
                }
                else
                {
                    this.CurrentFilterCriteria.FromDate = this.fromDateEdit.DateTime;
                }

                if (this.toDateEdit.DateTime == DateTime.MinValue)
                {
                    this.CurrentFilterCriteria.ToDate = null;
                }
                else
                {
                    this.CurrentFilterCriteria.ToDate = this.toDateEdit.DateTime;
                }
            }
        }

        [JetBrains.Annotations.NotifyPropertyChangedInvocator]
        [Localizable(false)]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void DoFilterButton_Click(object sender, RoutedEventArgs e)
        {
            // Hiding through IsDisplayed also hides filterButton, via IsDisplayedChanged.
            this.IsDisplayed = Visibility.Hidden;

            // Each case casts CurrentFilterCriteria with as, so a criteria of another type is sent
            // as null. Case 3 sends nothing, and any other value, including the default 100,
            // throws.
            switch (this.OwnerType)
            {
                case 0:
                    Messenger.Default.Send(new TaskFilterContext(
                        this.DataContext,
                        this.CurrentFilterCriteria as TaskFilterCriteria));
                    break;
                case 1:
                    Messenger.Default.Send(new NoteFilterContext(
                        this.DataContext,
                        this.CurrentFilterCriteria as NoteFilterCriteria));
                    break;
                case 2:
                    // Unlike the other two cases, this message is built by a factory that takes
                    // the criteria first and the DataContext cast to IAbsencesViewModel, which is
                    // null if it is not one.
                    Messenger.Default.Send(AbsencesFilterUpdatedEvent.Create(
                        this.CurrentFilterCriteria as AbsenceFilterCriteria,
                        this.DataContext as ViewModels.Absences.Base.IAbsencesViewModel));
                    break;
                case 3:
                    break;
                default:
                    throw new InvalidOperationException("OwnerType is undefined");
            }
        }

        public int OwnerType
        {
            get => this.ownerType;
            set => this.ownerType = value;
        }
    }
}
