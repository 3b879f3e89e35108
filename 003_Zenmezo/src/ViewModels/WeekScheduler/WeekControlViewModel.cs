/*
 * Holds one week's dates, the schedule items, the first weekday and an hours-per-day count for a
 * week control, and turns changes to its own properties into further change notifications. The
 * constructor attaches PropertyChangedCallBack, which maps a changed name to the dependent names
 * that bindings should re-read. DecreaseDurationCommand shortens a schedule item by one hour and
 * stores it through a UnitOfWork.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Action = System.Action;

namespace Zenmezo.ViewModels.WeekScheduler
{
    /// <summary>
    /// The view model for the week control.
    /// </summary>
    public class WeekControlViewModel : ViewModelBase
    {
        private IList _weeklyScheduleItems;
        private DayOfWeek _weekStartsWithDay;
        private ObservableCollection<DateTime> _week;

        private List<DateTime> _weekComplete;

        /// <summary>
        /// Defaults to 15; the HoursPerDay setter keeps it between 1 and 23.
        /// </summary>
        private int _hoursPerDay = 15;

        public WeekControlViewModel()
        {
            // The base constructor runs first, so the base class's own PropertyChanged handler is
            // subscribed and invoked before this one.
            this.PropertyChanged += PropertyChangedCallBack;
        }

        private void WeeklyScheduleItemsViewModelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Listener to all the properties changed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The arguments</param>
        private void PropertyChangedCallBack(object sender, PropertyChangedEventArgs e)
        {
            // Each branch returns, so one notification triggers at most one group of re-raised
            // names.
            if (e.PropertyName == "CurrentMonth")
            {
                OnCurrentDayPropertyChanged();
                return;
            }

            if (e.PropertyName == "WeekStartsWithDay")
            {
                OnCurrentWeekStartWithDayPropertyChanged();
                return;
            }

            if (e.PropertyName == "Week")
            {
                // These names are raised only for listeners. This class declares no properties
                // with them, so RaiseAllPropertyChanged will not reach them.
                RaisePropertyChanged("WeekInLongFormat");
                RaisePropertyChanged("WeekInShortFormat");
                RaisePropertyChanged("WeekInfo");
                RaisePropertyChanged("WeekRange");
                return;
            }

            if (e.PropertyName == "WeeklyScheduleItems")
            {
                RaisePropertyChanged("WeeklyScheduleItemsViewModels");
                RaisePropertyChanged("WeeklyPresenceItemsViewModels");
            }
        }

        private void OnCurrentDayPropertyChanged()
        {
            RaisePropertyChanged("WeeklyPresenceItemsViewModels");
        }

        private void OnCurrentWeekStartWithDayPropertyChanged()
        {
        }

        public IList WeeklyScheduleItems
        {
            get { return _weeklyScheduleItems; }
            set
            {
                // The setter raises PropertyChanged even when the same list is assigned again. It
                // never raises PropertyChanging, so the base class records no original value here
                // for RevertChanges.
                _weeklyScheduleItems = value;
                RaisePropertyChanged("WeeklyScheduleItems");
            }
        }

        public DayOfWeek WeekStartsWithDay
        {
            get { return _weekStartsWithDay; }
            set
            {
                _weekStartsWithDay = value;
                RaisePropertyChanged("WeekStartsWithDay");
            }
        }

        public ObservableCollection<DateTime> Week
        {
            get { return _week; }
            set
            {
                _week = value;
                RaisePropertyChanged("Week");
            }
        }

        /// <summary>
        /// Private and not notifying, so bindings never see changes to it.
        /// </summary>
        private List<DateTime> WeekComplete
        {
            get { return _weekComplete; }
            set { _weekComplete = value; }
        }

        private ICommand _decreaseDurationCommand;

        public ICommand DecreaseDurationCommand
        {
            get
            {
                // Created on the first get and cached, so every later get returns the same command
                // instance.
                if (_decreaseDurationCommand == null)
                    _decreaseDurationCommand = new DelegateCommand<ScheduleItemViewModel>(itemvm =>
                    {
                        if (itemvm != null)
                        {
                            // Duration never drops below 1: 3 becomes 2, and 1 stays 1. A null
                            // parameter does nothing. The shortened lesson is stored at once, as a
                            // resize on the grid is.
                            if (itemvm.Duration > 1)
                            {
                                itemvm.Duration = itemvm.Duration - 1;
                                // The using block disposes the unit of work right after the save.
                                // Duration is lowered before Save runs, so if Save throws, the
                                // item stays shortened in memory.
                                using (var unitOfWork = new UnitOfWork())
                                    unitOfWork.ScheduleItemRepository.Save(itemvm.ScheduleItem);
                            }
                        }
                    });
                return _decreaseDurationCommand;
            }
        }

        private void PasteEventAt(DateTime day, int hour)
        {
        }
   
        public int HoursPerDay
        {
            get { return _hoursPerDay; }
            set
            {
                // Values outside 1..23 are dropped without a notification: 0 or 24 leave the old
                // value, while 1 and 23 are accepted.
                if (value < 1 || value > 23)
                    return;
                _hoursPerDay = value;

                RaisePropertyChanged("HoursPerDay");
            }
        }
    }
}
