/*
 * Backs a week view of schedule items. It loads the items of the displayed week from the database
 * through short-lived units of work, wraps each in a ScheduleItemViewModel, and exposes them
 * together with day headers, an hour list and the calendar week. Changing CurrentDay or the
 * working-days flag, or calling RefreshData, saves pending edits and drops the cached collection.
 * The next read of ScheduleItemViewModels then reloads the week, rebuilds the headers and
 * reapplies the course, subject and search filter. Commands create, edit, move, resize, delete,
 * copy, cut and paste single items or a whole week through the shared CustomClipBoard, and many of
 * them save changed items first. Hours-per-day and working-days state live in Settings.Default,
 * whose change events feed back into this class, and the print methods build report objects from
 * the current week for a ReportEngine.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Zenmezo.DataAccess.Entities;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Utils;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Services.TestData;
using System.Linq;
using System.Text;
using Zenmezo.Reports;
using Zenmezo.Messages;
using Zenmezo.Properties;
using Zenmezo.Dialogs;
using DevExpress.Xpf.Core;
using System.Globalization;
using System.Threading;
using Zenmezo.Views.WeekScheduler.ClipBoard;
using Zenmezo.Views;
using log4net;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using Zenmezo.Common;
using Zenmezo.DataAccess.Extensions;

namespace Zenmezo.ViewModels.WeekScheduler
{
    public class WeekSchedulerViewModel : ViewModelBase, IWorkspaceViewModel
    {
        /// <summary>
        /// One logger for the class, named after the declaring type found by reflection. The print
        /// methods use it to log their entry and exit.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()
                                                                             .DeclaringType);

        /// <summary>
        /// Hooks the settings, the clipboard and this object's own PropertyChanged, then starts
        /// with an empty filter and fills the course and subject lists. Only the unselected lists
        /// are assigned here, so the constructor applies no filter and loads no schedule items,
        /// although it does query courses and subjects.
        /// </summary>
        public WeekSchedulerViewModel()
        {
            Settings.Default.PropertyChanged += OnSettingsPropertyChanged;
            CustomClipBoard.DataChanged += OnClipBoardDataChanged;
            PropertyChanged += OnWeekSchedulerPropertyChanged;
            _weekSchedulerFilter = new WeekSchedulerFilter();
            LoadFilterItems();
        }

        private void OnWeekSchedulerPropertyChanged(object sender, PropertyChangedEventArgs e) 
        {
            // DeleteEditingSchedulerItemCommand can run only while IsDirty is true, so its
            // CanExecute is re-evaluated each time IsDirty is set.
            if (e.PropertyName == "IsDirty") 
            {
                DeleteEditingSchedulerItemCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The paste commands depend on what the clipboard holds, so they are re-queried whenever
        /// its content changes; the week copy command is refreshed here too.
        /// </summary>
        private void OnClipBoardDataChanged(object sender, EventArgs e)
        {
            PasteEventCommand.RaiseCanExecuteChanged();
            PasteWeekSchedulerCommand.RaiseCanExecuteChanged();
            PasteWeekSchedulerOnlyWithCaptionsCommand.RaiseCanExecuteChanged();
            CopyWeekSchedulerCommand.RaiseCanExecuteChanged();
        }

        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the weekday hours and the working-days flag also resync the check marks of the
            // hour list, because that list mirrors MonFriHoursPerDay. Weekend hours and the plain
            // HoursPerDay setting only re-notify the HoursPerDay binding. Any other setting name
            // is ignored.
            switch (e.PropertyName)
            {
                case "MonFriHoursPerDay":
                    RaisePropertyChanged("HoursPerDay");
                    UpdateHourPerDaysPossibleValuesIsChecked();
                    break;

                case "MonFriWorking":
                    RaisePropertyChanged("HoursPerDay");
                    UpdateHourPerDaysPossibleValuesIsChecked();
                    break;

                case "SatAndSunHoursPerDay":
                    RaisePropertyChanged("HoursPerDay");
                    break;

                case "HoursPerDay":
                    RaisePropertyChanged("HoursPerDay");
                    break;
            }
        }

        #region Implementation of IWorkspaceViewModel

        #region ...
        private string _title;

        public string Title
        {
            // Falls back to a fixed caption while no title has been set; the setter is private.
            get { return _title ?? "Week Scheduler"; }

            private set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public Uri Icon
        {
            // A pack URI into the resources of the theme assembly; a new Uri is built on each
            // read.
            get { return new Uri("pack://application:,,,/Zenmezo.Theme;component/Resources/Images/WorkspaceIcons/Users32x32.png", UriKind.RelativeOrAbsolute); }
        }

        private ICommand _closeCommand;

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            private set
            {
                _closeCommand = value;
                RaisePropertyChanged("CloseCommand");
            }
        }

        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }

        public void Save() { }

        private bool _closed;

        public bool Closed
        {
            get { return _closed; }
            set
            {
                _closed = value;
                RaisePropertyChanged("Closed");
            }
        }

        private List<CourseFilterItem> _courseFilterItems;

        /// <summary>
        /// The list getters in this region replace a null field with a fresh empty list, so
        /// bindings and the filter code that calls Count or iterates them get a list and not null.
        /// </summary>
        public List<CourseFilterItem> CourseFilterItems
        {
            get
            {
                if (_courseFilterItems == null)
                {
                    _courseFilterItems = new List<CourseFilterItem>();
                }
                return _courseFilterItems;
            }
            set
            {
                _courseFilterItems = value;
                RaisePropertyChanged("CourseFilterItems");
            }
        }

        private List<CourseFilterItem> _selectedCourseFilterItems;
        public List<CourseFilterItem> SelectedCourseFilterItems
        {
            get
            {
                if (_selectedCourseFilterItems == null)
                {
                    _selectedCourseFilterItems = new List<CourseFilterItem>();
                }
                return _selectedCourseFilterItems;
            }
            set
            {
                _selectedCourseFilterItems = value;
                RaisePropertyChanged("SelectedCourseFilterItems");
                // Unlike the subject and search setters, assigning a new course selection
                // reapplies the filter at once. The subject selection and the search text reach
                // the filter through their change commands instead.
                ApplyFilterSettings();
            }
        }

        private List<SubjectFilterItem> _subjectFilterItems;

        public List<SubjectFilterItem> SubjectFilterItems
        {
            get
            {
                if (_subjectFilterItems == null)
                {
                    _subjectFilterItems = new List<SubjectFilterItem>();
                }
                return _subjectFilterItems;
            }
            set
            {
                _subjectFilterItems = value;
                RaisePropertyChanged("SubjectFilterItems");
            }
        }

        private List<SubjectFilterItem> _selectedSubjectFilterItems;
        public List<SubjectFilterItem> SelectedSubjectFilterItems
        {
            get
            {
                if (_selectedSubjectFilterItems == null)
                {
                    _selectedSubjectFilterItems = new List<SubjectFilterItem>();
                }
                return _selectedSubjectFilterItems;
            }
            set
            {
                _selectedSubjectFilterItems = value;
                RaisePropertyChanged("SelectedSubjectFilterItems");
            }
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                if (_searchText == null)
                {
                    _searchText = String.Empty;
                }
                return _searchText;
            }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        private DelegateCommand _searchTextChangedCommand;

        public DelegateCommand SearchTextChangedCommand
        {
            get
            {
                // Each of the three change commands runs ApplyFilterSettings, which rebuilds the
                // filter from the current selections and search text.
                return _searchTextChangedCommand ?? (_searchTextChangedCommand = new DelegateCommand(ApplyFilterSettings));
            }
        }

        private DelegateCommand _selectedCourseFilterChangedCommand;

        public DelegateCommand SelectedCourseFilterChangedCommand
        {
            get
            {
                return _selectedCourseFilterChangedCommand ?? (_selectedCourseFilterChangedCommand = new DelegateCommand(ApplyFilterSettings));
            }
        }

        private DelegateCommand _selectedSubjectFilterChangedCommand;

        public DelegateCommand SelectedSubjectFilterChangedCommand
        {
            get
            {
                return _selectedSubjectFilterChangedCommand ?? (_selectedSubjectFilterChangedCommand = new DelegateCommand(ApplyFilterSettings));
            }
        }

        private DelegateCommand _clearFilterCommand;

        public DelegateCommand ClearFilterCommand
        {
            get
            {
                // Enabled only while a course, a subject or search text is set.
                // ApplyFilterSettings re-raises CanExecuteChanged, so the enabled state follows
                // the filter.
                return _clearFilterCommand ?? (_clearFilterCommand = new DelegateCommand(ClearFilter, () => IsFilterActive()));
            }
            set
            {
                _clearFilterCommand = value;
            }
        }

        private WeekSchedulerFilter _weekSchedulerFilter;

        private double _subjectsPopupWidth;
        public double SubjectsPopupWidth
        {
            get
            {
                return _subjectsPopupWidth;
            }
            set
            {
                _subjectsPopupWidth = value;
                RaisePropertyChanged("SubjectsPopupWidth");
            }
        }

        /// <summary>
        /// The DelegateCommand triggered when the subject filter grid changes.
        /// </summary>
        /// <remarks>
        /// When the command is executed, the columns are fitted and the popup width is recalculated.
        /// </remarks>
        private DelegateCommand<GridControl> _subjectFilterChangedCommand;

        public DelegateCommand<GridControl> SubjectFilterChangedCommand
        {
            get
            {
                return _subjectFilterChangedCommand ?? (_subjectFilterChangedCommand = new DelegateCommand<GridControl>(SubjectFilterChanged));
            }
        }

        private double _maxColumnWidth;

        public double MaxColumnWidth
        {
            get { return _maxColumnWidth; }
            set
            {
                _maxColumnWidth = value;
                RaisePropertyChanged("MaxColumnWidth");
            }
        }

        public IWorkspaceView CurrentView { get; set; }

        public ICommand SaveCommand
        {
            get { return new DelegateCommand(Save); }
        }

        public ICommand RemoveFromCollectionCommand { get; private set; }

        /// <summary>
        /// The DelegateCommand triggering the Expanding Command.
        /// </summary>
        /// <remarks>
        /// When the command is executed, the row can only expand, if it has visible nodes.
        /// </remarks>
        private DelegateCommand<RowAllowEventArgs> _subjectExpandingCommand;

        public DelegateCommand<RowAllowEventArgs> SubjectExpandingCommand
        {
            get
            {
                return _subjectExpandingCommand ?? (_subjectExpandingCommand = new DelegateCommand<RowAllowEventArgs>(SubjectExpanding));
            }
        }

        public ObservableCollection<DayHeader> DayHeaders
        {
            get
            {
                // RefreshDayHeaders replaces this collection instead of clearing it, so bindings
                // only see the new headers through the DayHeaders change notification.
                return dayHeaders;
            }
        }

        public bool OnlyWorkingDays
        {
            get
            {
                return Settings.Default.MonFriWorking;
            }
            set
            {
                // Writing the setting also raises the settings change event, which re-notifies
                // HoursPerDay. The refresh that follows saves pending edits and discards the
                // loaded week, so the week is reloaded with the new column count.
                if (Settings.Default.MonFriWorking == value) return;
                Settings.Default.MonFriWorking = value;
                RaisePropertyChanged("OnlyWorkingDays");
                RaisePropertyChanged("NumberOfColumns");
                RefreshScheduleItemViewModels();
            }
        }

        public int NumberOfColumns
        {
            get
            {
                // Five columns for the working week and seven for the full week. EndDay, and with
                // it the header loop and the week load range, derive from this count.
                return (OnlyWorkingDays ? 5 : 7);
            }
        }

        public int HoursPerDay
        {
            get
            {
                return Settings.Default.MonFriHoursPerDay;
            }
            set
            {
                // The equality check ends the round trip that starts when the settings event and
                // the hour items write the same value back. After the value is stored, the cached
                // hour list is dropped, so the next read rebuilds it with the new hour checked.
                if (Settings.Default.MonFriHoursPerDay == value) return;
                Settings.Default.MonFriHoursPerDay = value;
                RaisePropertyChanged("HoursPerDay");
                UpdateHourPerDayPosibleValues();
            }
        }

        /// <summary>
        /// Lower bound of the selectable hours. GetAllHourPerDayPosibleValues creates one item for
        /// each hour from 5 to 24 inclusive, which gives 20 items.
        /// </summary>
        public int HourPerDayMinValue
        {
            get
            {
                return 5;
            }
        }

        public int HourPerDayMaxValue
        {
            get
            {
                return 24;
            }
        }

        private ObservableCollection<HourListItem> _HourPerDayPosibleValues;
        public ObservableCollection<HourListItem> HourPerDayPosibleValues
        {
            get
            {
                return _HourPerDayPosibleValues ?? (_HourPerDayPosibleValues = GetAllHourPerDayPosibleValues());

            }
        }

        private ObservableCollection<HourListItem> GetAllHourPerDayPosibleValues()
        {
            var posibleValues = new ObservableCollection<HourListItem>();
            for (int value = HourPerDayMinValue;
                     value <= HourPerDayMaxValue;
                     value += 1)
            {
                HourListItem hourListItem = new HourListItem(value);
                // Each item starts checked only if it equals the current HoursPerDay. Its
                // IsChecked changes are watched, so ticking an item writes its hour back to the
                // settings.
                hourListItem.IsChecked = (value == HoursPerDay);
                hourListItem.PropertyChanged += OnHourListItemPropertyChanged;
                posibleValues.Add(hourListItem);
            };
            return posibleValues;
        }

        /// <summary>
        /// Only a newly checked item acts; unchecking does nothing. Checking 6 while the weekend
        /// setting is 8 stores 6 as the weekday hours and resets the weekend hours to 1, so a
        /// change made here never leaves the weekend above the weekday count.
        /// </summary>
        private void OnHourListItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var hourListItem = sender as HourListItem;
            if (hourListItem == null)
            {
                return;
            }
            if (e.PropertyName == "IsChecked")
            {
                if (hourListItem.IsChecked)
                {
                    HoursPerDay = hourListItem.Hour;
                    Settings.Default.MonFriHoursPerDay = HoursPerDay;
                    if (Settings.Default.SatAndSunHoursPerDay > HoursPerDay)
                    {
                        Settings.Default.SatAndSunHoursPerDay = 1;
                    }
                }
            }

        }

        private void UpdateHourPerDayPosibleValues()
        {
            // Clearing the cache and raising the change makes the binding read
            // HourPerDayPosibleValues again. That read rebuilds every item with fresh
            // subscriptions.
            _HourPerDayPosibleValues = null;
            RaisePropertyChanged("HourPerDayPosibleValues");
        }

        private void UpdateHourPerDaysPossibleValuesIsChecked()
        {
            // Reading the property rebuilds the list if it was dropped. Setting IsChecked on the
            // matching item can fire OnHourListItemPropertyChanged, which writes the same hour
            // back and is stopped by the equality check in the HoursPerDay setter.
            foreach (var value in HourPerDayPosibleValues)
            {
                value.IsChecked = value.Hour == HoursPerDay;
            }
        }

        private ObservableCollection<DayHeader> dayHeaders = new ObservableCollection<DayHeader>();


        private ObservableCollection<ScheduleItemViewModel> scheduleItemViewModels;

        public ObservableCollection<ScheduleItemViewModel> ScheduleItemViewModels
        {
            get
            {
                // The week is loaded lazily on the first read after the field was cleared. The
                // field is assigned before ApplyFilterSettings runs, because that method reads
                // this property again and would otherwise start another load.
                if (scheduleItemViewModels == null)
                {
                    scheduleItemViewModels = LoadScheduleItemViewModels(StartDay.Date, EndDay);
                    RefreshDayHeaders(StartDay.Date, EndDay.EndOfDay());
                    ApplyFilterSettings();
                }
                return scheduleItemViewModels;
            }
        }

        private ObservableCollection<ScheduleItemViewModel> LoadScheduleItemViewModels(DateTime fromDate, DateTime toDate)
        {
            ObservableCollection<ScheduleItemViewModel> scheduleItemCollection = new ObservableCollection<ScheduleItemViewModel>();
            // The handler is attached before any item is added. Each loaded item therefore gets
            // its PropertyChanged hooked through the Add notifications.
            scheduleItemCollection.CollectionChanged += OnScheduleItemsCollectionChanged;
            // A unit of work lives only for one load or save; each database access in this class
            // opens and disposes its own in a using block.
            using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
            {
                foreach (ScheduleItem scheduleItem in unitOfWork.ScheduleItemRepository.LoadScheduleItems(null, null, fromDate, toDate))
                {
                    scheduleItemCollection.Add(new ScheduleItemViewModel(scheduleItem, this));
                }
            }
            return scheduleItemCollection;
        }

        private ObservableCollection<ScheduleTimeItemViewModel> scheduleTimeItemViewModels;
        public ObservableCollection<ScheduleTimeItemViewModel> ScheduleTimeItemViewModels
        {
            get
            {
                // Loaded once on the first read and then kept. Unlike the schedule items, this
                // list is not reloaded when the displayed week changes.
                if (scheduleTimeItemViewModels == null)
                {
                    scheduleTimeItemViewModels = LoadScheduleTimeItemViewModels();
                    RaisePropertyChanged("ScheduleTimeItemViewModels");
                }
                return scheduleTimeItemViewModels;
            }
        }

        private ObservableCollection<ScheduleTimeItemViewModel> LoadScheduleTimeItemViewModels()
        {
            ObservableCollection<ScheduleTimeItemViewModel> scheduleTimeItemViewModelsCollection = new ObservableCollection<ScheduleTimeItemViewModel>();
            using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
            {
                foreach (ScheduleTimeItem scheduleTimeItem in unitOfWork.WeekSchedulerTimeRepository.LoadScheduleTimeItems())
                {
                    scheduleTimeItemViewModelsCollection.Add(new ScheduleTimeItemViewModel(scheduleTimeItem, this));
                }
            }
            return scheduleTimeItemViewModelsCollection;
        }

        // This is called when ScheduleItemViewModel objects are added to or removed from the collection.
        void OnScheduleItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Register for events on the new ScheduleItem objects.
            if (e.NewItems != null)
            {
                // Subscribing here covers items added by loading, creating, pasting and moving a
                // cut item in, since all of them go through Add on this collection.
                foreach (ScheduleItemViewModel item in e.NewItems)
                {
                    item.PropertyChanged += OnScheduleItemPropertyChanged;
                }
            }

            // Unregister for events on the old ScheduleItem objects.
            if (e.OldItems != null)
            {
                // Detaching removed items stops them from recomputing IsDirty after they have left
                // the week.
                foreach (ScheduleItemViewModel item in e.OldItems)
                {
                    item.PropertyChanged -= OnScheduleItemPropertyChanged;
                }
            }
            // Update Command state.
            DeleteWeekSchedulerCommand.RaiseCanExecuteChanged();
            CopyWeekSchedulerCommand.RaiseCanExecuteChanged();
        }

        // Called when a property on one of the ScheduleItem objects has changed.
        void OnScheduleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsEditing matters here: any change to it recomputes IsDirty for the whole week.
            if (e.PropertyName == "IsEditing")
            {
                RefreshIsEditing();
            }
        }

        private bool _isDirty;

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                _isDirty = value;
                RaisePropertyChanged("IsDirty");
            }
        }

        public void OnClosed()
        {
            // Closing the workspace persists items that are still being edited; nothing is saved
            // when IsDirty is false.
            if (IsDirty)
            {
                SaveScheduleItems();
            }
        }

        private DateTime currentDay;

        public DateTime CurrentDay
        {
            get
            {
                return currentDay;
            }
            set
            {
                // Only a change of the calendar date counts; a new time of day on the same date is
                // ignored. After the notifications, the subject list and the calendar week are
                // refreshed. RefreshScheduleItemViewModels then saves pending edits from the old
                // week, which is still loaded because the cached collection is only cleared after
                // that save.
                if (currentDay.Date != value.Date)
                {
                    currentDay = value;
                    RaisePropertyChanged("CurrentDay");
                    RaisePropertyChanged("ScheduleItemViewModels");
                    RaisePropertyChanged("StartDay");
                    UpdateSubjectFilterItems();
                    RefreshCalendarWeek();
                    GotoTodayCommand.RaiseCanExecuteChanged();
                    RefreshScheduleItemViewModels();
                }
            }
        }

        public DateTime StartDay
        {
            get
            {
                // Derived on each read from CurrentDay and the working-days flag, so StartDay and
                // EndDay follow a switch of the flag without any extra state.
                return CurrentDay.FirstDayOfWeek(OnlyWorkingDays);
            }

        }

        public DateTime EndDay
        {
            get
            {
                // The last shown day: with seven columns it is StartDay plus 6 days, with five
                // columns StartDay plus 4 days.
                return StartDay.AddDays(NumberOfColumns - 1);
            }
        }

        private string _DateRangeString;
        public string DateRangeString
        {
            get
            {
                // Cached until RefreshDateRangeString clears it, which happens on each reload of
                // the week and whenever IsDirty is recomputed.
                return _DateRangeString ?? (_DateRangeString = CalculateDateRangeString());
            }
        }

        private string CalculateDateRangeString()
        {
            string startDate_1, endDate_1, commonDate;

            // Both days are formatted with the same pattern. The tail shared by the two texts is
            // trimmed from the start date, and the full end date follows after a space.
            startDate_1 = StartDay.ToString(Constants.yyyyMMdd);
            endDate_1 = EndDay.ToString(Constants.yyyyMMdd);
            commonDate = GetReminderOfCommonSufix(startDate_1, endDate_1);
            return String.Format(@"{0} {1}", commonDate, endDate_1);
        }
        /// <summary>
        /// Removes the suffix that both strings have in common and returns the remaining start of the first string,
        /// including the first character of the common suffix.
        /// If the strings have no common suffix, the first string is returned.
        /// If the first string is a suffix of the second string, the empty string is returned.
        /// </summary>
        private string GetReminderOfCommonSufix(string s1, string s2)
        {
            // Walks both strings from their ends while the characters match. Afterwards s1Index is
            // the number of characters of s1 that come before the common suffix.
            int s1Index = s1.Length;
            int sec2Index;
            for (sec2Index = s2.Length;
                 s1Index > 0 && sec2Index > 0 && s1[s1Index - 1] == s2[sec2Index - 1];
                 s1Index--, sec2Index--) ;


            if (s1Index == s1.Length)
            {

                return s1;
            }
            if (s1Index == 0)
            {
                return "";
            }

            StringBuilder result = new StringBuilder();
            // The loop runs up to s1Index inclusive, which keeps the first character of the
            // suffix. For "abcXY" and "deXY" the walk stops at s1Index 3, and the result is
            // "abcX".
            for (int i = 0; i <= s1Index; i++)
            {
                result.Append(s1[i]);
            }
            return result.ToString();
        }

        private void RefreshDateRangeString()
        {
            // Clearing the cache and notifying makes the binding recompute the text from the
            // current StartDay and EndDay.
            _DateRangeString = null;
            RaisePropertyChanged("DateRangeString");
        }

        private int _CalendarWeek;

        public int CalendarWeek
        {
            get
            {
                return _CalendarWeek;
            }
            set
            {
                // Only a different week number raises the notification.
                if (_CalendarWeek != value)
                {
                    _CalendarWeek = value;
                    RaisePropertyChanged("CalendarWeek");
                }
            }
        }

        private void RefreshCalendarWeek()
        {
            // The week number comes from a fixed German culture with the first-four-day rule and
            // Monday as the first day, so it does not depend on the user's culture. Under this
            // rule, the first week of a year is the first week with at least four days in that
            // year.
            var cultureInfo = CultureInfo.GetCultureInfo("de-DE");
            CalendarWeek = cultureInfo.Calendar.GetWeekOfYear(StartDay, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        private ScheduleItemViewModel _NewScheduleItemCreated;
        /// <summary>
        /// Holds the view model of the last item created by CreateEventAt. It is set before the
        /// item is added to the week.
        /// </summary>
        public ScheduleItemViewModel NewScheduleItemCreated
        {
            get { return _NewScheduleItemCreated; }
            set { _NewScheduleItemCreated = value; }
        }

        private ICommand _newEventCommand;
        public ICommand NewEventCommand
        {
            get
            {
                // The view passes the clicked cell as two integers: the hour at index 0 and the
                // day offset from StartDay at index 1.
                return _newEventCommand ?? (_newEventCommand = new DelegateCommand<int[]>(ExecuteNewEventCommand));
            }
        }
        private void CreateEventAt(DateTime day, int hour)
        {
            // While the scheduler is locked, a RestrictedActionMessage is sent and nothing is
            // created.
            if (Settings.Default.LockScheduler)
            {
                Messenger.Default.Send(new RestrictedActionMessage(null));
                return;
            }
            // If any item had unsaved changes, this call only saves them and no item is created,
            // so a click that ends an edit does not also add an event.
            if (SaveScheduleItems()) return;
            // Only an item that starts on the same date at the same hour blocks creation; the
            // durations of other items are not checked.
            if (!ScheduleItemViewModels.Any(i => i.ScheduleItem.Day.Date == day.Date && i.ScheduleItem.Hour == hour))
            {
                ScheduleItem newItem = new ScheduleItem
                {
                    Hour = hour,
                    Day = day,
                    Duration = 1,
                    Caption = string.Empty
                };

                // The item is stored before its view model exists, so the view model wraps an
                // entity that is already in the database.
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    unitOfWork.ScheduleItemRepository.Save(newItem);
                }
                NewScheduleItemCreated = new ScheduleItemViewModel(newItem, this);

                var newItemViewModel = NewScheduleItemCreated;
                // The lock was tested above, so this starts the item with IsEditing false.
                // EditEventAt then turns editing and selection on.
                newItemViewModel.IsEditing = Settings.Default.LockScheduler;
                ScheduleItemViewModels.Add(newItemViewModel);
                EditEventAt(newItemViewModel);
            }
        }

        private ICommand editEventCommand;
        public ICommand EditEventCommand
        {
            get
            {
                return editEventCommand ?? (editEventCommand = new DelegateCommand<object[]>(ExecuteEditEventCommand));
            }
        }
        private void EditEventAt(ScheduleItemViewModel item)
        {
            // Editing and selection are switched on only when the scheduler is not locked; when it
            // is locked, both are set to false.
            bool eventCanMove = !Settings.Default.LockScheduler;

            if (item != null)
            {
                item.IsEditing = (eventCanMove ? true : false);
                item.IsSelected = (eventCanMove ? true : false);
            }
        }

        private ICommand moveItemEventCommand;
        public ICommand MoveItemEventCommand
        {
            get
            {
                return moveItemEventCommand ?? (moveItemEventCommand = new DelegateCommand<object[]>(ExecuteMoveItemEventCommand));
            }
        }
        /// <summary>
        /// Persists the entity with the Day and Hour it already holds. A null view model, as from a
        /// ListBoxItem whose DataContext is something else, does nothing.
        /// </summary>
        private void MoveItem(ScheduleItemViewModel scheduleItemViewModel)
        {
            if (scheduleItemViewModel != null)
            {
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    unitOfWork.ScheduleItemRepository.Save(scheduleItemViewModel.ScheduleItem);
                }
            }
        }

        private ICommand resizeItemEventCommand;
        public ICommand ResizeItemEventCommand
        {
            get
            {
                return resizeItemEventCommand ?? (resizeItemEventCommand = new DelegateCommand<object[]>(ExecuteResizeItemEventCommand));
            }
        }
        private void ResizeItem(ScheduleItemViewModel scheduleItemViewModel,
                                int rowIndex,
                                int rowSpan)
        {
            // Saves the entity as it stands, in the same way as MoveItem; a null view model is
            // ignored.
            if (scheduleItemViewModel != null)
            {
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    unitOfWork.ScheduleItemRepository.Save(scheduleItemViewModel.ScheduleItem);
                }
            }
        }

        private DelegateCommand<IWorkspaceView> printCommand;
        public DelegateCommand<IWorkspaceView> PrintCommand
        {
            get
            {
                if (printCommand == null)
                {
                    // Printing is offered only while this workspace is active.
                    printCommand = new DelegateCommand<IWorkspaceView>(
                        Print,
                        view => IsActive
                );

                }
                return printCommand;
            }
        }

        private DelegateCommand<IWorkspaceView> printWeekIndividualCommand;
        public DelegateCommand<IWorkspaceView> PrintWeekIndividualCommand
        {
            get
            {
                if (printWeekIndividualCommand == null)
                {
                    printWeekIndividualCommand = new DelegateCommand<IWorkspaceView>(
                        PrintWeekIndividual,
                        view => IsActive);

                }
                return printWeekIndividualCommand;
            }
        }

        private DelegateCommand<IWorkspaceView> printIndividualCommand;
        public DelegateCommand<IWorkspaceView> PrintIndividualCommand
        {
            get
            {
                if (printIndividualCommand == null)
                {
                    printIndividualCommand = new DelegateCommand<IWorkspaceView>(
                        PrintIndividual,
                        view => IsActive);

                }
                return printIndividualCommand;
            }
        }

        public void PrintWeekColored(bool isColored)
        {
            Logger.Info(Constants.LogMessageEnter);

            // All print paths build the same filter: FromDate is the date of CurrentDay, and
            // ToDate is the date returned by FirstDayOfWeek for the current week mode.
            FilterCriteriaBase filter = new FilterCriteriaBase();
            filter.FromDate = CurrentDay.Date;
            filter.ToDate = CurrentDay.FirstDayOfWeek(OnlyWorkingDays).Date;

            ReportEngine engine = new ReportEngine();
            // The flag picks the colored or plain variant of the week report. Whether a preview is
            // shown comes from the ShowPrintPreview setting.
            WeekScheduleReport report = new WeekScheduleReport(filter, this, isColored, OnlyWorkingDays);
            engine.Print(report, Settings.Default.ShowPrintPreview);

            Logger.Info(Constants.LogMessageExit);
        }

        public void PrintWeekIndividualColored(bool isColored)
        {
            PrintWeekIndividualReportWindow printWeekIndividualReportWindow = new PrintWeekIndividualReportWindow();
            PrintWeekIndividualReportViewModel printWeekIndividualReportViewModel = new PrintWeekIndividualReportViewModel();
            printWeekIndividualReportWindow.DataContext = printWeekIndividualReportViewModel;
            printWeekIndividualReportWindow.Owner = Application.Current.MainWindow;
            // The report runs only when the dialog was accepted.
            if (printWeekIndividualReportWindow.ShowDialog() == true)
            {
                // An accepted dialog also broadcasts a RefreshMessage with this view model as its
                // sender.
                Messenger.Default.Send(new RefreshMessage(this));
            }

            if (printWeekIndividualReportWindow.DialogResult == true)
            {
                Logger.Info(Constants.LogMessageEnter);

                FilterCriteriaBase filter = new FilterCriteriaBase();
                filter.FromDate = CurrentDay.Date;
                filter.ToDate = CurrentDay.FirstDayOfWeek(OnlyWorkingDays).Date;

                ReportEngine engine = new ReportEngine();
                // decimal.ToInt32 truncates toward zero, so an hour limit of 7.9 from the dialog
                // becomes 7.
                WeekScheduleReport report = new WeekScheduleReport(filter, this, decimal.ToInt32(printWeekIndividualReportViewModel.HoursFrom), decimal.ToInt32(printWeekIndividualReportViewModel.HoursTo), isColored, OnlyWorkingDays);
                engine.Print(report, Settings.Default.ShowPrintPreview);

                Logger.Info(Constants.LogMessageExit);
            }
        }

        private void PrintWeekIndividual(IWorkspaceView view)
        {
            PrintWeekIndividualReportWindow printWeekIndividualReportWindow = new PrintWeekIndividualReportWindow();
            PrintWeekIndividualReportViewModel printWeekIndividualReportViewModel = new PrintWeekIndividualReportViewModel();
            printWeekIndividualReportWindow.DataContext = printWeekIndividualReportViewModel;
            printWeekIndividualReportWindow.Owner = Application.Current.MainWindow;
            // Uses the same dialog as PrintWeekIndividualColored, but after acceptance it prints a
            // WeekSchedulerReportIndividual. That report also receives the filter object built by
            // the last ApplyFilterSettings call.
            if (printWeekIndividualReportWindow.ShowDialog() == true)
            {
                Messenger.Default.Send(new RefreshMessage(this));
            }

            if (printWeekIndividualReportWindow.DialogResult == true)
            {
                Logger.Info(Constants.LogMessageEnter);

                FilterCriteriaBase filter = new FilterCriteriaBase();
                filter.FromDate = CurrentDay.Date;
                filter.ToDate = CurrentDay.FirstDayOfWeek(OnlyWorkingDays).Date;

                ReportEngine engine = new ReportEngine();
                WeekSchedulerReportIndividual report = new WeekSchedulerReportIndividual(this, filter, true, _weekSchedulerFilter, true, OnlyWorkingDays);
                engine.Print(report, Settings.Default.ShowPrintPreview);

                Logger.Info(Constants.LogMessageExit);
            }
        }

        private void PrintIndividual(IWorkspaceView view)
        {
            WeekSchedulerReportWindow weekSchedulerReportWindow = new WeekSchedulerReportWindow();
            PrintWeekIndividualReportViewModel weekSchedulerReportViewModel = new PrintWeekIndividualReportViewModel();
            weekSchedulerReportWindow.DataContext = weekSchedulerReportViewModel;
            weekSchedulerReportWindow.Owner = Application.Current.MainWindow;
            // Uses a WeekSchedulerReportWindow with the same dialog view model type; after
            // acceptance, the colored week report is printed.
            if (weekSchedulerReportWindow.ShowDialog() == true)
            {
                Messenger.Default.Send(new RefreshMessage(this));
            }

            if (weekSchedulerReportWindow.DialogResult == true)
            {
                Logger.Info(Constants.LogMessageEnter);

                FilterCriteriaBase filter = new FilterCriteriaBase();
                filter.FromDate = CurrentDay.Date;
                filter.ToDate = CurrentDay.FirstDayOfWeek(OnlyWorkingDays).Date;

                ReportEngine engine = new ReportEngine();
                WeekScheduleReport report = new WeekScheduleReport(filter, this, true, OnlyWorkingDays);
                engine.Print(report, Settings.Default.ShowPrintPreview);

                Logger.Info(Constants.LogMessageExit);
            }
        }

        private void Print(IWorkspaceView view)
        {
            Logger.Info(Constants.LogMessageEnter);

            FilterCriteriaBase filter = new FilterCriteriaBase();
            filter.FromDate = CurrentDay.Date;
            filter.ToDate = CurrentDay.FirstDayOfWeek(OnlyWorkingDays).Date;

            ReportEngine engine = new ReportEngine();
            // The plain, uncolored week report, printed without any dialog.
            WeekScheduleReport report = new WeekScheduleReport(filter, this, false, OnlyWorkingDays);
            engine.Print(report, Settings.Default.ShowPrintPreview);

            Logger.Info(Constants.LogMessageExit);
        }

        public ICommand NextWeekCommand
        {
            get
            {
                // Moves a full week forward or back. The CurrentDay setter does the saving,
                // reloading and header refresh.
                return nextWeekCommand ?? (nextWeekCommand = new DelegateCommand(() =>
                                                                                 CurrentDay = CurrentDay.AddDays(+7)));
            }
        }

        private ICommand nextWeekCommand;

        public ICommand PreviousWeekCommand
        {
            get
            {
                return previousWeekCommand ?? (previousWeekCommand = new DelegateCommand(() =>
                                                                                         CurrentDay = CurrentDay.AddDays(-7)));
            }
        }

        private ICommand previousWeekCommand;
        #endregion

        private DelegateCommand<ScheduleItemViewModel> _RemoveEventCommand;
        public DelegateCommand<ScheduleItemViewModel> RemoveEventCommand
        {
            get
            {
                return _RemoveEventCommand ?? (_RemoveEventCommand = new DelegateCommand<ScheduleItemViewModel>(ExecuteRemoveEventCommand, CanExecuteRemoveEventCommand));
            }
        }

        /// <summary>
        /// Pending edits are saved before the confirmation is shown. Only after Yes is the entity
        /// deleted and the view model removed; the removal also detaches its handler and refreshes
        /// the week commands.
        /// </summary>
        private void ExecuteRemoveEventCommand(ScheduleItemViewModel itemvm)
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }
            if (DXMessageBox.Show(string.Format(MessagesResources.ScheduleViewConfirmDeleteSelectedItem, itemvm.Caption), MessagesResources.ConfirmHeader, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    unitOfWork.ScheduleItemRepository.Delete(itemvm.ScheduleItem);
                }
                ScheduleItemViewModels.Remove(itemvm);
            }
        }

        private bool CanExecuteRemoveEventCommand(ScheduleItemViewModel itemvm)
        {
            return true;
        }

        private DelegateCommand<ScheduleItemViewModel> _CopyCommand;
        public DelegateCommand<ScheduleItemViewModel> CopyCommand
        {
            get
            {
                return _CopyCommand ?? (_CopyCommand = new DelegateCommand<ScheduleItemViewModel>(ExecuteCopyCommand, CanExecuteCopyCommand));
            }
        }

        private void ExecuteCopyCommand(ScheduleItemViewModel item)
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }

            // The clipboard holds a reference to the view model, not a copy, and PasteEventAt
            // reads its fields only at paste time. Edits made between copy and paste are therefore
            // what gets pasted.
            ClipBoardData<ScheduleItemViewModel> data = new ClipBoardData<ScheduleItemViewModel>();
            data.Data = item;
            data.Mode = ClipBoardData<ScheduleItemViewModel>.CopyMode.Copy;
            CustomClipBoard.Clear();
            CustomClipBoard.SetData(ScheduleItemViewModel.DataFormat, data);
        }

        private bool CanExecuteCopyCommand(ScheduleItemViewModel item)
        {
            return true;
        }

        private DelegateCommand<ScheduleItemViewModel> _CutCommand;
        public DelegateCommand<ScheduleItemViewModel> CutCommand
        {
            get
            {
                return _CutCommand ?? (_CutCommand = new DelegateCommand<ScheduleItemViewModel>(ExecuteCutCommand, CanExecuteCutCommand));
            }
        }

        private void ExecuteCutCommand(ScheduleItemViewModel item)
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }

            ClipBoardData<ScheduleItemViewModel> data = new ClipBoardData<ScheduleItemViewModel>();
            data.Data = item;
            data.Mode = ClipBoardData<ScheduleItemViewModel>.CopyMode.Cut;
            // Parent records the collection the item was cut from. Each week reload creates a new
            // collection, so PasteEventAt can tell from it whether the item is pasted into the
            // week it came from.
            data.Parent = ScheduleItemViewModels;
            CustomClipBoard.Clear();
            CustomClipBoard.SetData(ScheduleItemViewModel.DataFormat, data);
        }

        private bool CanExecuteCutCommand(ScheduleItemViewModel item)
        {
            return true;
        }

        private DelegateCommand<int[]> _PasteEventCommand;
        public DelegateCommand<int[]> PasteEventCommand
        {
            get
            {
                return _PasteEventCommand ?? (_PasteEventCommand = new DelegateCommand<int[]>(ExecutePasteEventCommand, CanExecutePasteEventCommand));
            }
        }

        private void ExecutePasteEventCommand(int[] item)
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }
            // The grid passes the cell as row and column: item[0] is the hour and item[1] is the
            // column offset from StartDay.
            PasteEventAt(StartDay.AddDays(item[1]), item[0]);
        }

        private void PasteEventAt(DateTime day, int hour)
        {
            if (Settings.Default.LockScheduler)
            {
                Messenger.Default.Send(new RestrictedActionMessage(null));
                return;
            }
            // The CanExecute of the paste command allows this only when the clipboard holds an
            // entry under ScheduleItemViewModel.DataFormat.
            ClipBoardData<ScheduleItemViewModel> data = CustomClipBoard.GetData(ScheduleItemViewModel.DataFormat) as ClipBoardData<ScheduleItemViewModel>;
            // A new entity is filled from the clipboard item and placed at the target day and
            // hour. For a copy it is saved as it is; for a cut it only supplies the trimmed
            // duration.
            ScheduleItem item = new ScheduleItem();
            item.CourseId = data.Data.CourseId;
            item.SubjectId = data.Data.SubjectId;
            item.Background = data.Data.ScheduleItem.Background;
            item.Caption = Convert.ToString(data.Data.Caption);
            item.Duration = Convert.ToInt32(data.Data.Duration);
            item.Note = Convert.ToString(data.Data.Note);
            item.Description = Convert.ToString(data.Data.Description);
            item.Hour = hour;
            item.Day = day;
            // Finds the earliest item on the same day of the month that starts after the paste
            // hour but before the pasted item would end. Only the day-of-month number is compared,
            // not the full date.
            ScheduleItemViewModel temp = ScheduleItemViewModels.OrderBy(t1 => t1.Day)
                                                               .ThenBy(t1 => t1.Hour).FirstOrDefault(i => i.Day.Day == item.Day.Day
                                                                                              && item.Hour < i.Hour
                                                                                              && item.Hour + item.Duration > i.Hour);
            if (temp != null)
            {
                // Shortens the pasted item so it ends where that item starts. Pasting at hour 3
                // with duration 4 before an item at hour 5 gives newHour 3 + 4 - 5 = 2, so the
                // duration becomes 4 - 2 = 2.
                int newHour = item.Hour + item.Duration - temp.Hour;
                ScheduleItem parent = item;
                parent.Duration = parent.Duration - newHour;
            }
            if (data.Mode == ClipBoardData<ScheduleItemViewModel>.CopyMode.Copy)
            {
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    unitOfWork.ScheduleItemRepository.Save(item);
                }
                this.ScheduleItemViewModels.Add(new ScheduleItemViewModel(item, this));
                return;
            }
            if (data.Mode == ClipBoardData<ScheduleItemViewModel>.CopyMode.Cut)
            {
                // A cut moves the original view model and keeps its identity. Within the same week
                // only Day, Hour and Duration change. Equals on the collections compares
                // references, so an item from another week's collection is moved into this one.
                // The clipboard is cleared afterwards, so a cut can be pasted only once.
                data.Data.Day = day;
                data.Data.Hour = hour;
                data.Data.Duration = item.Duration;
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    unitOfWork.ScheduleItemRepository.Save(data.Data.ScheduleItem);
                }
                if (!Equals(data.Parent, this.ScheduleItemViewModels))
                {
                    data.Parent.Remove(data.Data);
                    this.ScheduleItemViewModels.Add(data.Data);
                }
                CustomClipBoard.Clear();
            }
        }

        /// <summary>
        /// Enabled whenever a single item is on the clipboard; the lock is checked only when
        /// pasting.
        /// </summary>
        private bool CanExecutePasteEventCommand(int[] item)
        {
            return CustomClipBoard.ContainsData(ScheduleItemViewModel.DataFormat);
        }

        private DelegateCommand _DeleteWeekSchedulerCommand;
        public DelegateCommand DeleteWeekSchedulerCommand
        {
            get
            {
                return _DeleteWeekSchedulerCommand ?? (_DeleteWeekSchedulerCommand = new DelegateCommand(ExecuteDeleteWeekSchedulerCommand, CanExecuteDeleteWeekSchedulerCommand));
            }
        }

        private void ExecuteDeleteWeekSchedulerCommand()
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }
            // A confirmed deletion removes each item of the loaded collection in one unit of work
            // and then empties the collection.
            if (DXMessageBox.Show(MessagesResources.ScheduleViewConfirmDeleteAllItems, MessagesResources.ConfirmHeader, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    foreach (ScheduleItemViewModel scheduleItem in ScheduleItemViewModels)
                    {
                        unitOfWork.ScheduleItemRepository.Delete(scheduleItem.ScheduleItem);
                    }
                }
                ScheduleItemViewModels.Clear();
            }
        }

        private bool CanExecuteDeleteWeekSchedulerCommand()
        {
            // Enabled only while the week has items. OnScheduleItemsCollectionChanged re-raises
            // CanExecuteChanged whenever the collection changes.
            return ScheduleItemViewModels.Count > 0;
        }

        private DelegateCommand _DeleteEditingSchedulerItemCommand;
        public DelegateCommand DeleteEditingSchedulerItemCommand
        {
            get
            {
                return _DeleteEditingSchedulerItemCommand ?? (_DeleteEditingSchedulerItemCommand = new DelegateCommand(ExecuteDeleteEditingSchedulerItemCommand, CanExecuteDeleteEditingSchedulerItemCommand));
            }
        }

        private void ExecuteDeleteEditingSchedulerItemCommand()
        {
            // Picks the first item with unsaved changes and runs RemoveEventCommand for it. That
            // command saves pending edits, asks for confirmation and then deletes the item.
            ScheduleItemViewModel scheduleItem = ScheduleItemViewModels.FirstOrDefault(t => t.HasChanges);
            if (scheduleItem == null)
            {
                return;
            }
            RemoveEventCommand.Execute(scheduleItem);
        }

        private bool CanExecuteDeleteEditingSchedulerItemCommand()
        {
            return IsDirty;
        }

        private DelegateCommand _CopyWeekSchedulerCommand;
        public DelegateCommand CopyWeekSchedulerCommand
        {
            get
            {
                return _CopyWeekSchedulerCommand ?? (_CopyWeekSchedulerCommand = new DelegateCommand(ExecuteCopyWeekSchedulerCommand, CanExecuteCopyWeekSchedulerCommand));
            }
        }

        private void ExecuteCopyWeekSchedulerCommand()
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }

            ClipBoardData<IEnumerable<ScheduleItemViewModel>> data = new ClipBoardData<IEnumerable<ScheduleItemViewModel>>();
            // ToArray fixes the list of items at copy time, while the items themselves stay shared
            // references. The week is stored under DataFormats, a key separate from the
            // single-item DataFormat, so each paste command checks only its own key.
            data.Data = this.ScheduleItemViewModels.ToArray();
            data.Mode = ClipBoardData<IEnumerable<ScheduleItemViewModel>>.CopyMode.Copy;
            CustomClipBoard.Clear();
            CustomClipBoard.SetData(ScheduleItemViewModel.DataFormats, data);
        }

        private bool CanExecuteCopyWeekSchedulerCommand()
        {
            return ScheduleItemViewModels.Count > 0;
        }

        private DelegateCommand _PasteWeekSchedulerCommand;
        public DelegateCommand PasteWeekSchedulerCommand
        {
            get
            {
                return _PasteWeekSchedulerCommand ?? (_PasteWeekSchedulerCommand = new DelegateCommand(ExecutePasteWeekSchedulerCommand, CanExecutePasteWeekSchedulerCommand));
            }
        }

        private void ExecutePasteWeekSchedulerCommand()
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }

            // A week can be pasted only into an empty week; otherwise a message is shown and
            // nothing changes.
            if (ScheduleItemViewModels.Count > 0)
            {
                DXMessageBox.Show(MessagesResources.ScheduleViewCanOnlyPasteOnePaste, MessagesResources.CopyHeader);
                return;
            }
            else
            {
                ClipBoardData<IEnumerable<ScheduleItemViewModel>> data = CustomClipBoard.GetData(ScheduleItemViewModel.DataFormats) as ClipBoardData<IEnumerable<ScheduleItemViewModel>>;
                PasteWeekScheduler(data, false);
            }

        }

        private void PasteWeekScheduler(ClipBoardData<IEnumerable<ScheduleItemViewModel>> data, bool onlyWithCaptions)
        {
            if (Settings.Default.LockScheduler)
            {
                Messenger.Default.Send(new RestrictedActionMessage(null));
                return;
            }
            // Only copied weeks are pasted; any other mode is ignored. Each copied item is mapped
            // by its weekday to the same weekday of the displayed week, keeps its hour and
            // duration, and is saved as a new entity in one unit of work.
            if (data.Mode == ClipBoardData<IEnumerable<ScheduleItemViewModel>>.CopyMode.Copy)
            {
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    foreach (ScheduleItemViewModel i in data.Data)
                    {
                        DateTime? dayOfCurrentWeek = this.GetDayOfCurrentWeek(i.Day.DayOfWeek);
                        // Items whose weekday is not among the displayed days are left out.
                        if (dayOfCurrentWeek.HasValue)
                        {
                            ScheduleItem scheduleItem = new ScheduleItem();
                            scheduleItem.Background = i.ScheduleItem.Background;
                            scheduleItem.Caption = Convert.ToString(i.Caption);
                            scheduleItem.CourseId = i.CourseId;
                            scheduleItem.SubjectId = i.SubjectId;
                            scheduleItem.Day = dayOfCurrentWeek.Value;
                            scheduleItem.Hour = i.Hour;
                            scheduleItem.Duration = i.Duration;
                            // With onlyWithCaptions the note and description are left out, so only
                            // the structure of the week is carried over.
                            if (!onlyWithCaptions)
                            {
                                scheduleItem.Note = Convert.ToString(i.Note);
                                scheduleItem.Description = Convert.ToString(i.Description);
                            }
                            unitOfWork.ScheduleItemRepository.Save(scheduleItem);
                            ScheduleItemViewModels.Add(new ScheduleItemViewModel(scheduleItem, this));
                        }
                    }
                }
            }
        }

        private DateTime? GetDayOfCurrentWeek(DayOfWeek dayOfWeek)
        {
            // Walks from StartDay up to, but not including, EndDay and returns the first day with
            // the wanted weekday, then checks EndDay on its own. With five columns, the five shown
            // days are tested and any other weekday yields null; with seven columns, each weekday
            // finds a day.
            DateTime day = StartDay;
            for (; day != EndDay; day = day.AddDays(1))
            {
                if (day.DayOfWeek == dayOfWeek)
                {
                    return day;
                }
            }
            if (EndDay.DayOfWeek != dayOfWeek)
            {
                return null;
            }
            return EndDay;
        }

        private bool CanExecutePasteWeekSchedulerCommand()
        {
            return CustomClipBoard.ContainsData(ScheduleItemViewModel.DataFormats);
        }

        private DelegateCommand _PasteWeekSchedulerOnlyWithCaptionsCommand;
        public DelegateCommand PasteWeekSchedulerOnlyWithCaptionsCommand
        {
            get
            {
                return _PasteWeekSchedulerOnlyWithCaptionsCommand ?? (_PasteWeekSchedulerOnlyWithCaptionsCommand = new DelegateCommand(ExecutePasteWeekSchedulerOnlyWithCaptionsCommand, CanExecutePasteWeekSchedulerOnlyWithCaptionsCommand));
            }
        }

        private void ExecutePasteWeekSchedulerOnlyWithCaptionsCommand()
        {
            if (IsDirty)
            {
                SaveScheduleItems();
            }

            if (ScheduleItemViewModels.Count > 0)
            {
                DXMessageBox.Show(MessagesResources.ScheduleViewCanOnlyPasteOnePaste, MessagesResources.CopyHeader);
                return;
            }
            else
            {
                ClipBoardData<IEnumerable<ScheduleItemViewModel>> data = CustomClipBoard.GetData(ScheduleItemViewModel.DataFormats) as ClipBoardData<IEnumerable<ScheduleItemViewModel>>;
                PasteWeekScheduler(data, true);
            }

        }

        private bool CanExecutePasteWeekSchedulerOnlyWithCaptionsCommand()
        {
            return CustomClipBoard.ContainsData(ScheduleItemViewModel.DataFormats);
        }


        private DelegateCommand _GotoTodayCommand;
        public DelegateCommand GotoTodayCommand
        {
            get
            {
                return _GotoTodayCommand ?? (_GotoTodayCommand = new DelegateCommand(ExecuteGotoTodayCommand, CanExecuteGotoTodayCommand));
            }
        }

        private void ExecuteGotoTodayCommand()
        {
            // Jumping to today goes through the CurrentDay setter, so nothing happens when today's
            // date is already CurrentDay.
            CurrentDay = DateTime.Today;
        }

        private bool CanExecuteGotoTodayCommand()
        {
            return IsInCurrentWeek(DateTime.Today);
        }

        private bool IsInCurrentWeek(DateTime day)
        {
            // Returns true when the day lies outside the displayed range, so GotoTodayCommand is
            // enabled only when today is not shown. When only working days are shown and the day
            // is a non-working day, the full seven-day week from FirstDayOfWeek(false) is used, so
            // a non-working day of the shown week counts as inside.
            if (!OnlyWorkingDays || !DateTimeExtension.NotWorkingDays.Contains(day.DayOfWeek))
            {
                if (!(day > EndDay))
                {
                    return day < StartDay;
                }
                return true;
            }
            DateTime firstDay = CurrentDay.FirstDayOfWeek(false);
            DateTime lastDay = firstDay.AddDays(6);
            if (!(day > lastDay))
            {
                return day < firstDay;
            }
            return true;
        }

        private DelegateCommand _ShowWorkWeekCommand;
        public DelegateCommand ShowWorkWeekCommand
        {
            get
            {
                // Each command is offered only when it would change the week mode, and both go
                // through the OnlyWorkingDays setter, which saves and reloads.
                return _ShowWorkWeekCommand ?? (_ShowWorkWeekCommand = new DelegateCommand(ShowWorkWeek, () => !OnlyWorkingDays));
            }
        }

        private DelegateCommand _ShowCompleteWeekCommand;
        public DelegateCommand ShowCompleteWeekCommand
        {
            get
            {
                return _ShowCompleteWeekCommand ?? (_ShowCompleteWeekCommand = new DelegateCommand(ShowCompleteWeek, () => OnlyWorkingDays));
            }
        }

        public bool SaveScheduleItems()
        {
            // Returns true when at least one item had changes. The changed items are copied to a
            // list first, because deleted ones are removed from ScheduleItemViewModels inside the
            // loop, and changing an ObservableCollection while enumerating it throws. HasChanges
            // is reset on each processed item.
            bool result = false;
            var itemsToSave = ScheduleItemViewModels.Where(i => i.HasChanges)
                                                    .ToList();
            if (itemsToSave.Any())
            {
                result = true;
                using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
                {
                    foreach (ScheduleItemViewModel item in itemsToSave)
                    {
                        // Items marked as deleted are removed from the database and from the week;
                        // all other changed items are saved.
                        if (item.IsDeleted)
                        {
                            unitOfWork.ScheduleItemRepository.Delete(item.ScheduleItem);
                            item.HasChanges = false;
                            ScheduleItemViewModels.Remove(item);
                        }
                        else
                        {
                            unitOfWork.ScheduleItemRepository.Save(item.ScheduleItem);
                            item.HasChanges = false;
                        }
                    }
                }

            }
            return result;
        }



        private void RefreshIsEditing()
        {
            // Reads the field, not the property, so no load is triggered. IsDirty is true while
            // any item is being edited, and setting it refreshes DeleteEditingSchedulerItemCommand
            // through this object's own PropertyChanged handler.
            this.IsDirty = this.scheduleItemViewModels.Any(i => i.IsEditing);
            RefreshDateRangeString();
        }

        private void RefreshDayHeaders(DateTime fromDate, DateTime toDate)
        {
            // Builds one header for each day from fromDate until the day passes toDate. Column
            // starts at 1. The caption is the weekday name of the current thread culture, indexed
            // by DayOfWeek where Sunday is 0, and the subcaption is the short date.
            dayHeaders = new ObservableCollection<DayHeader>();
            var currDay = fromDate;
            var currColumn = 1;
            while (currDay <= toDate)
            {
                string dayCaption = Thread.CurrentThread.CurrentCulture.DateTimeFormat.DayNames[(int)currDay.DayOfWeek];
                DayHeader item = new DayHeader();
                item.Caption = dayCaption;
                item.SubCaption = currDay.Date.ToShortDateString();
                item.Column = currColumn;
                dayHeaders.Add(item);
                currDay = currDay.AddDays(1);
                currColumn++;
            }
            RaisePropertyChanged("DayHeaders");
        }


        private void RefreshScheduleItemViewModels()
        {
            // Saving has to come before the field is cleared, because SaveScheduleItems works on
            // the loaded collection. After clearing, the change notification makes the view read
            // the property again, which reloads the week.
            if (IsDirty)
            {
                SaveScheduleItems();
            }
            this.scheduleItemViewModels = null;
            RaisePropertyChanged("ScheduleItemViewModels");
            RefreshDateRangeString();
        }





        public void RefreshData()
        {
            // Reloads the course and subject lists first and then the week, saving pending edits
            // on the way.
            LoadFilterItems();
            RefreshScheduleItemViewModels();
        }





        #endregion

        #region Filter Manager


        private void ApplyFilterSettings()
        {
            // A new filter object is built on each call from the current selections, the search
            // text and the loaded items, and is handed to a FilterComponent. The last one built is
            // kept for the individual print report.
            _weekSchedulerFilter = new WeekSchedulerFilter(SelectedCourseFilterItems, SelectedSubjectFilterItems, SearchText, this.ScheduleItemViewModels);
            new FilterComponent(_weekSchedulerFilter).SetFilterState();
            ClearFilterCommand.RaiseCanExecuteChanged(); ;
        }

        private Course GetCourseOfSubject(Guid subjectId)
        {
            Course course = null;
            using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
            {
                var subject = unitOfWork.SubjectRepository.Get(subjectId);
                // A subject without a course gives null, so its filter item is skipped.
                if (subject?.CourseId != null)
                {
                    Course newCourse = unitOfWork.CourseRepository.Get(subject.CourseId.Value);
                    if (newCourse != null)
                    {
                        course = newCourse;
                    }
                }
            }
            return course;
        }

        private bool IsFilterActive()
        {
            // The filter counts as active if any course or subject is selected or the search text
            // is not empty.
            return (SelectedCourseFilterItems.Count > 0 || SelectedSubjectFilterItems.Count > 0 || (!string.IsNullOrEmpty(SearchText)));
        }

        private void ClearFilter()
        {
            // Replacing the course selection triggers ApplyFilterSettings; the subject and search
            // setters that follow only raise change notifications.
            SelectedCourseFilterItems = new List<CourseFilterItem>();
            SelectedSubjectFilterItems = new List<SubjectFilterItem>();
            SearchText = String.Empty;
        }

        private void LoadFilterItems()
        {
            CourseFilterItems = GetCourseFilterItems();
            SubjectFilterItems = GetSubjectFilterItems();
        }

        private List<CourseFilterItem> GetCourseFilterItems()
        {
            List<CourseFilterItem> allCourses = new List<CourseFilterItem>();

            using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
            {
                foreach (Course course in unitOfWork.CourseRepository.GetAll())
                {
                    allCourses.Add( new CourseFilterItem(course.Id, course.Name));
                }
            }
            // Courses are returned sorted by display name.
            return allCourses.OrderBy(i => i.DisplayName)
                             .ToList();
        }

        private void UpdateSubjectFilterItems()
        {
            // On a week change, the subject list is rebuilt and its selection emptied. Once the
            // subject grid has been reported through SubjectFilterChanged, it is also told to
            // refresh.
            SubjectFilterItems = GetSubjectFilterItems();
            SelectedSubjectFilterItems = new List<SubjectFilterItem>();
            if ((_subjectFilter != null))
            {
                _subjectFilter.RefreshData();
            }
        }

        private IEnumerable<string> GetAllSubjectNames(IEnumerable<SubjectFilterItem> filterItems)
        {
            List<String> result = new List<string>();
            // Distinct names of all items, so a subject name shared by several courses appears
            // only once.
            var subjects = filterItems.Select(i => i.DisplayName);
            if (subjects != null)
            {
                result.AddRange(subjects.Distinct());
            }
            return result;
        }

        /// <summary>
        /// Returns the names of the given subject filter items whose course is selected in the course filter.
        /// If no course is selected, all names are returned.
        /// </summary>
        private List<String> GetFilteredSubjectNames(IEnumerable<SubjectFilterItem> filterItems)
        {
            List<String> result = new List<string>();
            foreach (var item in filterItems)
            {
                // An item qualifies when no course is selected, or when its course is among the
                // selected ones.
                if (SelectedCourseFilterItems != null
                    &&
                    (
                     SelectedCourseFilterItems.Count == 0
                     || SelectedCourseFilterItems.Count > 0 && IsInSelectedCourseFilterItems(item.Course)
                    )
                   )
                {
                    result.Add(item.DisplayName);
                }
            }
            return result;
        }



        /// <summary>
        /// Returns the names of subjects that are in the first collection but not in the second collection.
        /// </summary>
        private List<String> GetOrphanedSubjectNames(IEnumerable<String> allFilterGroups, IEnumerable<String> filteredGroups)
        {
            // Except works as a set difference, so duplicate names in the first collection
            // collapse to one.
            return allFilterGroups.Except(filteredGroups).ToList();
        }

        private List<SubjectFilterItem> GetSubjectFilterItems()
        {
            // Builds the list from items whose course is selected, or from all items when none is
            // selected, and then adds placeholders for names that dropped out. With Math under
            // course A, Art under course B and only A selected, Math keeps its real item, and Art
            // is added as a placeholder with a new Guid and an empty Course, so each subject name
            // stays listed.
            List<SubjectFilterItem> filterItems = GetAllSubjectFilterItems();
            IEnumerable<string> allFilterSubjectNames = GetAllSubjectNames(filterItems);
            List<string> filteredGroups = GetFilteredSubjectNames(filterItems);
            List<SubjectFilterItem> result = GetFilteredItems(filterItems);
            foreach (string orphanedSubject in GetOrphanedSubjectNames(allFilterSubjectNames, filteredGroups))
            {
                if (!result.Any(item => item.DisplayName == orphanedSubject))
                {
                    // Placeholders get a fresh Guid on each rebuild, so their identity changes
                    // from one reload to the next.
                    result.Add(new SubjectFilterItem(Guid.NewGuid(),
                                                             orphanedSubject, new Course()));
                }
            }
            return result.OrderBy(i => i.DisplayName)
                         .ToList();
        }

        private List<SubjectFilterItem> GetFilteredItems(IEnumerable<SubjectFilterItem> allFilterItems)
        {
            List<SubjectFilterItem> result = new List<SubjectFilterItem>();
            foreach (var item in allFilterItems)
            {
                if (SelectedCourseFilterItems != null
                    &&
                    (
                     SelectedCourseFilterItems.Count == 0
                     || SelectedCourseFilterItems.Count > 0 && IsInSelectedCourseFilterItems(item.Course)
                    )
                   )
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private List<SubjectFilterItem> GetAllSubjectFilterItems()
        {
            var result = new List<SubjectFilterItem>();

            using (UnitOfWork unitOfWork = UnitOfWorkFactory.NewUnitOfWork())
            {
                // Only subjects that still exist and have a course are listed. The course is
                // fetched through GetCourseOfSubject, which opens its own unit of work for each
                // subject inside this one.
                var ids = unitOfWork.SubjectRepository.GetAll().Select(item => item.Id);
                foreach (var id in ids)
                {
                    var subject = unitOfWork.SubjectRepository.Get(id);
                    var course = GetCourseOfSubject(id);


                    if (subject != null)
                    {
                        if (course != null)
                        {
                            result.Add(new SubjectFilterItem(id, subject.Name, course));
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        #region Subject Filter Popup
        private GridControl _subjectFilter;

        private double GetSubjectsPopupWidth(GridControl subjectFilter, double defaultValue)
        {
            // Takes the widest column with a usable width, but at least defaultValue, and adds 12.
            // Columns of 80 and NaN with a default of 12 give 80 + 12 = 92, while no usable column
            // gives 12 + 12 = 24.
            double result = defaultValue;
            foreach (var column in subjectFilter.Columns)
            {
                if (IsLengthValid(column.ActualWidth))
                {
                    result = Math.Max(result, column.ActualWidth);
                }
            }
            return result + 12;
        }

        private void SubjectFilterChanged(GridControl subjectFilter)
        {
            // The grid is remembered so a later week change can refresh it. Columns are
            // best-fitted before their widths are read, so the popup width uses the fitted sizes;
            // grouped columns are set to stay visible as columns.
            _subjectFilter = subjectFilter;
            var tableView = subjectFilter.View as TableView;
            if (tableView != null)
            {
                tableView.BestFitColumns();

                foreach (var column in tableView.GroupedColumns)
                {
                    column.ShowGroupedColumn = DefaultBoolean.True;
                }
            }

            SubjectsPopupWidth = GetSubjectsPopupWidth(subjectFilter, 12);
        }

        private bool IsLengthValid(double value)
        {
            return (!double.IsInfinity(value) && !double.IsNaN(value) && value > 0);
        }

        private void SubjectExpanding(RowAllowEventArgs obj)
        {
            // Expansion is refused for a subject row whose course is not selected. It is also
            // refused for every subject row while no course is selected, because HasVisibleCourses
            // returns false then.
            var row = obj.Row as SubjectFilterItem;
            if (row != null)
            {
                if (!this.HasVisibleCourses(row))
                {
                    obj.Allow = false;
                }
            }
        }
        #endregion
        #region Filter MultiSelectComboBox
        private bool IsInSelectedCourseFilterItems(Course course)
        {
            // Matches on course Id. An empty or null selection gives false here, unlike the filter
            // methods above, which treat an empty selection as all courses.
            if (this.SelectedCourseFilterItems != null)
            {
                if (this.SelectedCourseFilterItems.Count != 0)
                {
                    return this.SelectedCourseFilterItems.Any(c => c.Id == course.Id);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Checks if the course of the row is selected in the course filter.
        /// </summary>
        /// <param name="row">The row object.</param>
        /// <returns>Returns: 
        /// True, if the course of the row is selected. 
        /// False, if no course is selected or the course of the row is not selected.</returns>
        private bool HasVisibleCourses(SubjectFilterItem row)
        {
            if (this.SelectedCourseFilterItems.Count != 0)
            {
                return IsInSelectedCourseFilterItems(row.Course);
            }
            else
            {
                return false;
            }
        }

        #endregion
        private void ExecuteNewEventCommand(int[] positions)
        {
            // While an edit is in progress, the click only saves and stops there, so creating a
            // new event needs a second click.
            if (IsDirty)
            {
                SaveScheduleItems();
                return;
            }
            this.CreateEventAt(StartDay.AddDays((double)positions[1]), positions[0]);
        }

        private void ExecuteEditEventCommand(object[] parameters)
        {
            // Same rule as for creating: a pending edit is saved and the click goes no further.
            // The view passes the clicked ListBoxItem at index 0, and its DataContext is the item
            // to edit.
            if (IsDirty)
            {
                SaveScheduleItems();
                return;
            }
            ListBoxItem result = parameters[0] as ListBoxItem;
            if (result != null)
            {
                ScheduleItemViewModel dataContext = result.DataContext as ScheduleItemViewModel;
                this.EditEventAt(dataContext);
            }
        }

        private void ExecuteMoveItemEventCommand(object[] parameters)
        {
            // Moving does not save other pending edits first; it persists only the moved item.
            ListBoxItem result = parameters[0] as ListBoxItem;
            if (result != null)
            {
                ScheduleItemViewModel dataContext = result.DataContext as ScheduleItemViewModel;
                this.MoveItem(dataContext);
            }
        }

        private void ExecuteResizeItemEventCommand(object[] parameters)
        {
            // The grid passes the ListBoxItem at index 0 (as for move and edit), and the original
            // row and span as boxed ints at indexes 1 and 2, so a different layout throws on the cast.
            ListBoxItem result = parameters[0] as ListBoxItem;
            int rowIndex = (int)parameters[1];
            int rowSpan = (int)parameters[2];
            if (result != null)
            {
                ScheduleItemViewModel scheduleItemViewModel = result.DataContext as ScheduleItemViewModel;
                this.ResizeItem(scheduleItemViewModel, rowIndex, rowSpan);
            }
        }

        private void ShowWorkWeek()
        {
            // Both mode switches go through the OnlyWorkingDays setter, which stores the setting,
            // saves pending edits and reloads the week with the new column count.
            this.OnlyWorkingDays = true;
        }

        private void ShowCompleteWeek()
        {
            this.OnlyWorkingDays = false;
        }
    }
}
