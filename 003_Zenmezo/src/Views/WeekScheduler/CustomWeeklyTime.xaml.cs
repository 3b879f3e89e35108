/*
 * Lets the user change one weekly slot's start or end by clicking its text. Each click handler
 * opens a modal hour/minute dialog and turns the picked time into UTC. It checks the new time
 * against the other bound and then hands both times to Save. Save writes them to the view model
 * and commits through AcceptCommand. The view model comes from DataContext when the control loads,
 * so the handlers depend on Loaded having run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenmezo.Dialogs;
using Zenmezo.ViewModels.WeekScheduler;

namespace Zenmezo.Views.WeekScheduler
{
    /// <summary>
    /// Interaction logic for CustomWeeklyTime.xaml
    /// </summary>
    public partial class CustomWeeklyTime : UserControl
    {
        /// <summary>
        /// Set from DataContext in UserControl_Loaded; it stays null if DataContext is not a
        /// ScheduleTimeItemViewModel.
        /// </summary>
        public ScheduleTimeItemViewModel ScheduleTimeItemViewModel;

        public CustomWeeklyTime()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The new start is kept only if it is not later than the current end, compared in UTC; an
        /// equal start and end is accepted, and a later start is dropped.
        /// </summary>
        private void ContextMenu_StartTime(object sender, MouseButtonEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (ShowTimePicker(textBlock, ScheduleTimeItemViewModel.StartTime.ToLocalTime(), out var result))
            {
                var end = ScheduleTimeItemViewModel.EndTime.ToUniversalTime();
                if (result <= end) Save(result, end);
            }
        }

        /// <summary>
        /// Mirrors the start handler: the new end must be at or after the current start, otherwise
        /// nothing is saved.
        /// </summary>
        private void ContextMenu_EndTime(object sender, MouseButtonEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (ShowTimePicker(textBlock, ScheduleTimeItemViewModel.EndTime.ToLocalTime(), out var result))
            {
                var start = ScheduleTimeItemViewModel.StartTime.ToUniversalTime();
                if (result >= start) Save(start, result);
            }
        }

        /// <summary>
        /// All three conditions must hold, namely a view model, an executable AcceptCommand and
        /// edit mode; if any fails, the picked times are discarded without notice.
        /// </summary>
        private void Save(DateTime start, DateTime end)
        {
            if (ScheduleTimeItemViewModel != null)
            {
                if (ScheduleTimeItemViewModel.AcceptCommand.CanExecute(null))
                {
                    if (ScheduleTimeItemViewModel.IsEditing)
                    {
                        ScheduleTimeItemViewModel.StartTime = start;
                        ScheduleTimeItemViewModel.EndTime = end;
                        ScheduleTimeItemViewModel.AcceptCommand.Execute(null);
                    }
                }
            }
        }

        private bool ShowTimePicker(TextBlock source, DateTime currentTime, out DateTime resultTime)
        {
            // Every picked time gets the same base date, two days after DateTime.MinValue; only
            // the hour and minute come from the dialog, and this value is what is returned when
            // nothing is picked.
            resultTime = DateTime.MinValue.AddDays(2);

            // A sender that is not a TextBlock makes source null, so no dialog opens and the
            // method returns false.
            if (source != null)
            {
                var window = new TimeInputWindow();
                window.Hour = currentTime.Hour;
                window.Minute = currentTime.Minute;
                window.Owner = Window.GetWindow(this);
                bool? result = window.ShowDialog();
                if (result == true)
                {
                    // The flag is set once the dialog is confirmed, even if Save later rejects
                    // the time or does not run.
                    ScheduleTimeItemViewModel.HasChanges = true;

                    // For example, picking 9 and 30 gives 0001-01-03 09:30 with Kind Unspecified,
                    // which ToUniversalTime then treats as local time when it converts.
                    resultTime = resultTime.Date.Add(new TimeSpan(window.Hour, window.Minute, 0));
                    resultTime = resultTime.ToUniversalTime();

                    return true;
                }
            }
            return false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ScheduleTimeItemViewModel = this.DataContext as ScheduleTimeItemViewModel;
        }
    }
}
