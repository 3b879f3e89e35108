/*
 * Edits a nullable date and time through two popups, opened by commands and kept mutually
 * exclusive, one holding a calendar template part and the other a clock part. Picking a day in the
 * calendar closes the date popup and writes that day into DateTime, keeping the current hour and
 * minute. Finishing the minute step on the clock closes the time popup and writes the clock's hour
 * and minute onto the current day. OnApplyTemplate must run before either handler can fire,
 * because it finds the parts and attaches to them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Cyterix.Wpf.Controls.Clock;
using Cyterix.Wpf.Mvvm.Commands;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynDateTimePicker : ContentControl
    {
        public static readonly DependencyProperty IsDatePopupOpenProperty;
        public static readonly DependencyProperty IsTimePopupOpenProperty;
        public static readonly DependencyProperty DateTimeProperty;

        public static readonly DependencyProperty DateIconToolTipProperty;
        public static readonly DependencyProperty TimeIconToolTipProperty;

        public static readonly DependencyProperty IsTimeSelectionEnabledProperty;
        public static readonly DependencyProperty TextProperty;

        private const string ElementCalendar = "PART_Calendar";
        private const string ElementClock = "PART_Clock";

        private Calendar Calendar;
        private SynClock Clock;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsDatePopupOpen
        {
            get { return (bool)GetValue(IsDatePopupOpenProperty); }
            set { SetValue(IsDatePopupOpenProperty, value); }
        }

        public bool IsTimePopupOpen
        {
            get { return (bool)GetValue(IsTimePopupOpenProperty); }
            set { SetValue(IsTimePopupOpenProperty, value); }
        }

        public string DateIconToolTip
        {
            get { return (string)GetValue(DateIconToolTipProperty); }
            set { SetValue(DateIconToolTipProperty, value); }
        }

        public string TimeIconToolTip
        {
            get { return (string)GetValue(TimeIconToolTipProperty); }
            set { SetValue(TimeIconToolTipProperty, value); }
        }

        /// <summary>
        /// Named after System.DateTime, so code in this class must write System.DateTime to reach
        /// the type, as ShowTimePopup does for Today.
        /// </summary>
        public DateTime? DateTime
        {
            get { return (DateTime?)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        public bool IsTimeSelectionEnabled
        {
            get { return (bool)GetValue(IsTimeSelectionEnabledProperty); }
            set { SetValue(IsTimeSelectionEnabledProperty, value); }
        }

        public ICommand ShowDatePopupCommand { get; }

        public ICommand ShowTimePopupCommand { get; }

        static SynDateTimePicker()
        {
            IsDatePopupOpenProperty =
                DependencyProperty.Register("IsDatePopupOpen", typeof (bool), typeof (SynDateTimePicker));

            IsTimePopupOpenProperty =
                DependencyProperty.Register("IsTimePopupOpen", typeof (bool), typeof (SynDateTimePicker));

            DateTimeProperty =
                DependencyProperty.Register("DateTime", typeof (DateTime?), typeof (SynDateTimePicker));


            DateIconToolTipProperty =
                DependencyProperty.Register("DateIconToolTip", typeof (string), typeof (SynDateTimePicker));

            TimeIconToolTipProperty =
                DependencyProperty.Register("TimeIconToolTip", typeof (string), typeof (SynDateTimePicker));

            IsTimeSelectionEnabledProperty =
                DependencyProperty.Register("IsTimeSelectionEnabled", typeof (bool), typeof (SynDateTimePicker));

            TextProperty =
                DependencyProperty.Register("Text", typeof (string), typeof (SynDateTimePicker));

            // Makes the control look up its default style by its own type rather than by
            // ContentControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (SynDateTimePicker),
                new FrameworkPropertyMetadata(typeof (SynDateTimePicker)));
        }

        public SynDateTimePicker()
        {
            ShowDatePopupCommand = new DelegateCommand(ShowDatePopup);
            ShowTimePopupCommand = new DelegateCommand(ShowTimePopup);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Either part may be missing, and each lookup is null-checked before its handler is
            // attached, so a template that lacks one never updates from it.
            Calendar = (Calendar) Template.FindName(ElementCalendar, this);

            Clock = (SynClock) Template.FindName(ElementClock, this);

            if (Calendar != null)
            {
                Calendar.SelectedDatesChanged += Calendar_SelectedDatesChanged;
            }

            Clock?.AddHandler(SynClock.ClockChoiceMadeEvent, new ClockChoiceMadeEventHandler(ClockChoiceMadeHandler));
        }

        /// <summary>
        /// Acts only when the clock reports a choice in minute mode, so choosing the hour leaves
        /// the popup open for the minute step.
        /// </summary>
        private void ClockChoiceMadeHandler(object sender, ClockChoiceMadeEventArgs e)
        {
            if (e.Mode == ClockDisplayMode.Minutes)
            {
                CloseTimePopup();

                // With a current value, its date is kept and the clock's hour and minute are
                // added, which drops seconds: a value at 09:15:40 with the clock at 14:30 becomes
                // the same day at 14:30:00. With no current value, the clock's Time is taken
                // whole.
                var d = DateTime?.Date.AddHours(Clock.Time.Hour).AddMinutes(Clock.Time.Minute) ??
                        Clock.Time;

                DateTime = d;
            }
        }

        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only selections made while the calendar shows a month count; in year or decade view
            // nothing is written and the popup stays open.
            if (Calendar.DisplayMode != CalendarMode.Month)
            {
                return;
            }

            // The popup closes before the null check, so clearing the selection closes it without
            // touching DateTime.
            CloseDatePopup();

            if (Calendar.SelectedDate != null)
            {
                // Keeps the current hour and minute on the new day: with 14:30 on some day,
                // picking another day gives that day at 14:30 with seconds dropped. With no
                // current value, the day starts at midnight.
                var date = DateTime.HasValue
                    ? Calendar.SelectedDate.Value.AddHours(DateTime.Value.Hour).AddMinutes(DateTime.Value.Minute)
                    : Calendar.SelectedDate.Value.Date;
                DateTime = date;
            }
        }

        private void ShowDatePopup()
        {
            // Closing the time popup first means the two commands never leave both popups open.
            IsTimePopupOpen = false;
            IsDatePopupOpen = true;
        }

        private void ShowTimePopup()
        {
            // The clock is reset so each time pick starts with hours, then minutes, from the
            // current value (today when there is none). This needs the PART_Clock part present.
            Clock.DisplayMode = ClockDisplayMode.Hours;
            Clock.Time = DateTime ?? System.DateTime.Today;
            IsDatePopupOpen = false;
            IsTimePopupOpen = true;
        }

        private void CloseDatePopup()
        {
            IsDatePopupOpen = false;
        }

        private void CloseTimePopup()
        {
            IsTimePopupOpen = false;
        }
    }
}
