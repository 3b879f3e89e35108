/*
 * Wraps one schedule time slot entity for binding in the week scheduler. The hour, start and end
 * time properties read and write straight through to the wrapped entity, and each setter raises
 * notifications for itself and for its derived display value. The setters save nothing; the accept
 * command saves the current entity through a new unit of work and marks the owning week view model
 * dirty, unless the scheduler is locked in settings. The hour-times flag lives in the shared
 * application settings, so every item reads and writes the same value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using log4net;
using Cyterix.Wpf.Mvvm;
using Zenmezo.Properties;

namespace Zenmezo.ViewModels.WeekScheduler
{
    public class ScheduleTimeItemViewModel : ViewModelBase
    {
        ScheduleTimeItem scheduleTimeItem;
        ICommand _acceptCommand;

        public ScheduleTimeItemViewModel(ScheduleTimeItem scheduleTimeItem, WeekSchedulerViewModel weekSchedulerViewModel)
        {
            this.scheduleTimeItem = scheduleTimeItem;
            WeekSchedulerViewModel = weekSchedulerViewModel;
            // Subscribes to the shared settings instance so the hour-times flag re-raises on this
            // item when changed elsewhere; the weak handler does not keep this item reachable from
            // Settings.Default.
            PropertyChangedEventManager.AddHandler(Settings.Default, OnSettingsPropertyChanged, string.Empty);
        }

        void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler is registered for every property name, so changes to other settings are
            // filtered out here.
            if (e.PropertyName == nameof(Settings.ShowSchedulerHourTimes))
            {
                RaisePropertyChanged(nameof(ShowSchedulerHourTimes));
            }
        }

        /// <summary>
        /// Derived from the entity hour with a fixed offset of five, so Hour 3 gives 8; it has no
        /// setter, so the Hour setter raises its notification.
        /// </summary>
        public int DisplayHour { get => Hour + 5; }
        public string StartTimeAsString { get => FormatTime(StartTime); }
        public string EndTimeAsString { get => FormatTime(EndTime); }
        public bool ShowSchedulerHourTimes
        {
            get { return Settings.Default.ShowSchedulerHourTimes; }
            set { Settings.Default.ShowSchedulerHourTimes = value; }
        }
        public WeekSchedulerViewModel WeekSchedulerViewModel { get; private set; }

        /// <summary>
        /// Replacing the entity raises only this notification; bindings to Hour, StartTime, EndTime
        /// and their derived values are not refreshed.
        /// </summary>
        public ScheduleTimeItem ScheduleTimeItem
        {
            get { return scheduleTimeItem; }
            set
            {
                scheduleTimeItem = value;
                RaisePropertyChanged(nameof(ScheduleTimeItem));
            }
        }

        public bool HasChanges { get; set; }

        public int Hour
        {
            get { return scheduleTimeItem.Hour; }
            set
            {
                scheduleTimeItem.Hour = value;
                RaisePropertyChanged(nameof(Hour));
                RaisePropertyChanged(nameof(DisplayHour));
            }
        }

        public DateTime StartTime
        {
            get { return scheduleTimeItem.StartTime; }
            set
            {
                scheduleTimeItem.StartTime = value;
                RaisePropertyChanged(nameof(StartTime));
                RaisePropertyChanged(nameof(StartTimeAsString));
            }
        }

        public DateTime EndTime
        {
            get { return scheduleTimeItem.EndTime; }
            set
            {
                scheduleTimeItem.EndTime = value;
                RaisePropertyChanged(nameof(EndTime));
                RaisePropertyChanged(nameof(EndTimeAsString));
            }
        }

        public ICommand AcceptCommand { get => _acceptCommand ?? (_acceptCommand = new DelegateCommand(Accept)); }

        /// <summary>
        /// Converts to local time before taking the hour and minute, and pads each to two digits,
        /// so a local 9:05 becomes "09:05".
        /// </summary>
        public static string FormatTime(DateTime dt)
        {
            return string.Format("{0}:{1}", dt.ToLocalTime().Hour.ToString("00"), dt.ToLocalTime().Minute.ToString("00"));
        }

        void Accept()
        {
            // When the scheduler is locked, accepting does nothing. HasChanges is set before the
            // save, so it stays true if Save throws, while IsDirty is then left unchanged.
            if (!Settings.Default.LockScheduler)
            {
                HasChanges = true;
                using (var uow = new UnitOfWork())
                {
                    // The unit of work is disposed right after the slot is saved, before the
                    // week is flagged as changed.
                    uow.WeekSchedulerTimeRepository.Save(ScheduleTimeItem);
                }
                WeekSchedulerViewModel.IsDirty = true;
            }
        }
    }
}
