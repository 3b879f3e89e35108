/*
 * Backs an absences page for one course: it loads every absence of the course's pupils into an
 * in-memory list, derives a filtered list from the current filter criteria, and exposes counts and
 * per-month chart series computed from that filtered list. Assigning FilterCriteria is the one
 * path that recomputes the filtered list, the pupil choices and all statistics, so presets,
 * clearing and refresh messages all work by assigning a new criteria object. Add, edit and remove
 * write through a unit of work, update the in-memory list and broadcast a refresh message that
 * this instance also receives. The view hands over its grid and horizontal scroller, and the chart
 * width and scroll buttons follow the span of school years covered by the filtered absences.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.Messages;
using Zenmezo.Reports;
using VeldeFen.Zenmezo.Presentation.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenmezo.ViewModels.Absences
{
    public class AbsencesViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by the view; PrintCommand and RowDoubleClickCommand read it, so it must be assigned
        /// before they run.
        /// </summary>
        public GridControl GridControl { get; set; }
        /// <summary>
        /// The horizontal scroller around the chart, set by the view; the scroll commands and
        /// ScrollToActiveView need it, while CheckScrollButtons simply returns while it is null.
        /// </summary>
        public ScrollViewer Scroller { get; set; }

        #region Backing Variables

        /// <summary>
        /// Backing flags for the scroll buttons, recomputed by CheckScrollButtons.
        /// </summary>
        private bool _CanScrollLeft;
        private bool _CanScrollRight;
        private bool _StatsExpanded;
        private AbsenceItemViewModel _SelectedAbsence;
        private AbsenceFilterCriteria _FilterCriteria;
        private Object _SelectedCategories;
        private ObservableCollection<AbsenceItemViewModel> _FilteredAbsences;
        private List<Pupil> _AllPupils;
        private ObservableCollection<FilterCategoryViewModel> _Categories;
        private List<AbsenceItemViewModel> _AbsenceCategories;
        /// <summary>
        /// Minimum chart width reserved per month; SetChartWidth multiplies it by the month count,
        /// so 36 months need at least 2160.
        /// </summary>
        private const int COLSIZE = 60;
        private double _ChartWidth;
        private double _ScrollWidth;

        #endregion

        #region Properties

        public bool CanScrollLeft
        {
            get { return _CanScrollLeft; }
            set
            {
                if (_CanScrollLeft == value)
                    return;

                _CanScrollLeft = value;

                RaisePropertyChanged(() => this.CanScrollLeft);
            }
        }

        public bool CanScrollRight
        {
            get { return _CanScrollRight; }
            set
            {
                if (_CanScrollRight == value)
                    return;

                _CanScrollRight = value;

                RaisePropertyChanged(() => this.CanScrollRight);
            }
        }

        public bool StatsExpanded
        {
            get { return _StatsExpanded; }
            set
            {
                if (_StatsExpanded == value)
                    return;

                _StatsExpanded = value;

                RaisePropertyChanged(() => this.StatsExpanded);
            }
        }

        public AbsenceItemViewModel SelectedAbsence
        {
            get { return _SelectedAbsence; }
            set
            {
                if (_SelectedAbsence == value)
                    return;

                _SelectedAbsence = value;

                RaisePropertyChanged("SelectedAbsence");
                // Edit and Remove commands are rebuilt on every read, so announcing their names
                // makes bindings fetch new instances whose CanExecute reflects the new selection.
                RaisePropertyChanged("EditCommand");
                RaisePropertyChanged("RemoveCommand");
            }
        }

        /// <summary>
        /// The owning course view model; supplies the course id, school year and pupil list, and
        /// must be set before FilterCriteria is first assigned.
        /// </summary>
        private CourseViewModel VM { get; set; }

        public AbsenceFilterCriteria FilterCriteria
        {
            get
            {
                return _FilterCriteria;
            }
            set
            {
                _FilterCriteria = value;

                // Null is accepted: IsFilterVisible then reports false and the whole list is
                // shown.
                if (_FilterCriteria != null)
                {
                    // Criteria without a course are tied to the current course, so each new or
                    // cleared criteria object ends up with VM.Course.Id.
                    if (!_FilterCriteria.CourseId.HasValue)
                        _FilterCriteria.CourseId = VM.Course.Id;
                }

                RaisePropertyChanged(() => this.FilterCriteria);
                RaisePropertyChanged(() => this.IsFilterVisible);

                // Recomputes AllPupils and FilteredAbsences from Absences; it runs before Refresh
                // so the statistics notifications read the new filtered list.
                FilterCriteriaChanged();

                RaisePropertyChanged("FilterCriteria");
                Refresh();
            }
        }

        
        public bool IsFilterVisible
        {
            get
            {
                if (this.FilterCriteria == null)
                    return false;

                // CourseId is not counted here: criteria with only a course set count as no
                // filter, so every loaded absence is shown.
                if (!this.FilterCriteria.PupilId.HasValue &&
                    !this.FilterCriteria.FromDate.HasValue &&
                    !this.FilterCriteria.ToDate.HasValue &&
                    (this.FilterCriteria.AbsenceCategories == null || this.FilterCriteria.AbsenceCategories.Count == 0))
                    return false;

                return true;
            }
        }

        public Pupil CurrentPupil
        {
            // Looks up the pupil matching the filter's pupil id in AllPupils; returns null when no
            // pupil is filtered or the id is not in the list.
            get { return this.AllPupils.FirstOrDefault(c => c.Id == this.FilterCriteria.PupilId); }
            set
            {
                // A null choice or a pupil with an id of zero or less clears the pupil filter. The
                // setter only changes the criteria object in place; the filtered list is
                // recomputed when FilterCriteria is assigned again, for example through
                // RefreshFilter.
                if (value != null && value.Id > 0)
                    this.FilterCriteria.PupilId = value.Id;
                else
                    this.FilterCriteria.PupilId = null;
                
                RaisePropertyChanged("CurrentPupil");
            }
        }

        public Object SelectedCategories
        {
            get { return _SelectedCategories; }
            set
            {
                if (_SelectedCategories == value)
                    return;

                _SelectedCategories = value;

                RaisePropertyChanged("SelectedCategories");
            }
        }

        public ObservableCollection<AbsenceItemViewModel> FilteredAbsences
        {
            get { return _FilteredAbsences; }
            set
            {
                if (_FilteredAbsences == value)
                    return;

                _FilteredAbsences = value;

                RaisePropertyChanged(() => this.FilteredAbsences);
            }
        }

        /// <summary>
        /// Every absence of the course's pupils, loaded by LoadAbsences and kept in step with adds
        /// and removals; FilterCriteriaChanged rebuilds FilteredAbsences from it.
        /// </summary>
        private List<AbsenceItemViewModel> Absences { get; set; }
        
        /// <summary>
        /// All pupils on the Absences page (Names are only displayed once even if a Pupil has multiple Absences)
        /// </summary>
        public List<Pupil> AllPupils
        {
            get { return _AllPupils; }
            set
            {
                if (_AllPupils == value)
                    return;

                _AllPupils = value;

                RaisePropertyChanged(() => this.AllPupils);
            }
        }

        public ObservableCollection<FilterCategoryViewModel> Categories
        {
            get { return _Categories; }
            set
            {
                if (_Categories == value)
                    return;

                _Categories = value;

                RaisePropertyChanged(() => this.Categories);
            }
        }

        public List<AbsenceItemViewModel> AbsenceCategories
        {
            get
            {
                // Built once on first read: the four combinations of Daily or Partly with an
                // excused or not excused flag.
                if (_AbsenceCategories == null)
                {
                    _AbsenceCategories = new List<AbsenceItemViewModel>()
                                             {
                                                 new AbsenceItemViewModel() {Category = AbsenceCategory.Daily, IsValidExcuse = true},
                                                 new AbsenceItemViewModel()
                                                     {Category = AbsenceCategory.Daily, IsValidExcuse = false},
                                                 new AbsenceItemViewModel()
                                                     {Category = AbsenceCategory.Partly, IsValidExcuse = true},
                                                 new AbsenceItemViewModel()
                                                     {Category = AbsenceCategory.Partly, IsValidExcuse = false},
                                             };
                }

                return _AbsenceCategories;
            }
        }
        #endregion

        public AbsencesViewModel(CourseViewModel _VM)
        {
            this.StatsExpanded = true;
            VM = _VM;

            LoadCategories();
            LoadAbsences();

            // Assigned last because its setter reads VM.Course.Id and FilterCriteriaChanged
            // projects Absences; with new empty criteria every loaded absence is shown.
            this.FilterCriteria = new AbsenceFilterCriteria();

            Messenger.Default.Register<RefreshAbsencesFilterMessage>(this, message =>
                {
                    // Filter refreshes are addressed to one instance through the message context,
                    // so other instances ignore them.
                    if (message.Context != this)
                        return;

                    RefreshFilter();
                });

            Messenger.Default.Register<RefreshAbsencesMessage>(this, message =>
                {
                    // The list is reloaded from storage unless IsAbsenceControl is true; the
                    // filter is reapplied in both cases.
                    if (message.IsAbsenceControl == null || message.IsAbsenceControl == false)
                        LoadAbsences();

                    RefreshFilter();
                });
        }

        #region Chart Loaded

        public void ChartLoaded(ChartControl x)
        {
            // Order matters: Refresh updates ChartWidth, which ScrollToActiveView uses for its
            // offset, and the buttons are checked after scrolling.
            Refresh();           
            ScrollToActiveView();
            CheckScrollButtons();
        }

        #endregion

        #region Clear Filters Command

        public ICommand ClearFiltersCommand
        {
            get
            {
                return new RelayCommand(ClearFilters);
            }
        }

        #endregion

        #region Add Command

        public ICommand AddCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The new absence starts as a one-unit, excused, daily absence dated today,
                    // and is passed with the course's pupils to the dialog.
                    var item = new AbsenceItemViewModel(new Absence())
                    {
                        Date = DateTime.Today,
                        Duration = 1,
                        IsValidExcuse = true,
                        Category = AbsenceCategory.Daily
                    };

                    var absenceViewModel = ApplicationMessenger.Current.CreatePupilAbsence(item, VM.Pupils.Select(x => x.Pupil).ToList());

                    // A null result means nothing is created or stored.
                    if (absenceViewModel == null)
                        return;
                    
                    // At most one absence per pupil and date is kept: an existing absence of the
                    // same pupil on the same date is deleted before the new one is saved. An
                    // absence without a date never counts as a duplicate.
                    var duplicateAbsence = this.Absences.FirstOrDefault(y => absenceViewModel.Absence.Date.HasValue && y != absenceViewModel && y.Pupil.Pupil.Id == absenceViewModel.Pupil.Pupil.Id && y.Absence.Date == absenceViewModel.Absence.Date);

                    if (duplicateAbsence != null)
                        RemoveAbsence(duplicateAbsence);

                    AddAbsence(absenceViewModel);
                }, () => true);
            }
        }

        #endregion

        #region Edit Command

        public ICommand EditCommand
        {
            get
            {
                return new RelayCommand<AbsenceItemViewModel>(x =>
                    {
                        if (x == null)
                        {
                            if (this.SelectedAbsence == null)
                                return;

                            x = this.SelectedAbsence;
                        }

                        // A false result leaves x unsaved and skips the duplicate check.
                        if (!ApplicationMessenger.Current.EditPupilAbsence(x, AllPupils))
                            return;

                        // Same one-per-pupil-per-date rule as AddCommand, checked against the
                        // values after the dialog; x itself and undated absences are excluded.
                        var duplicateAbsence = this.Absences.FirstOrDefault(y => x.Absence.Date.HasValue && y.Absence.Date.HasValue && y != x && y.Pupil.Pupil.Id == x.Pupil.Pupil.Id && y.Absence.Date.Value == x.Absence.Date.Value);

                        if (duplicateAbsence != null)
                            RemoveAbsence(duplicateAbsence);

                        x.Save();

                        // This instance's own handler also receives the message and reapplies the
                        // filter.
                        Messenger.Default.Send(new RefreshAbsencesMessage(x.Pupil.Pupil.Id, true));
                    }, x => { return this.SelectedAbsence != null; });
            }
        }

        #endregion

        #region Remove Command

        public ICommand RemoveCommand
        {
            get
            {
                return new RelayCommand<AbsenceItemViewModel>(x =>
                    {
                        if (x == null)
                        {
                            if (this.SelectedAbsence == null)
                                return;

                            x = this.SelectedAbsence;
                        }

                        // As in EditCommand, a null parameter falls back to the current selection.
                        RemoveAbsence(x);
                    }, x => { return this.SelectedAbsence != null; });
            }
        }

        #endregion

        #region Print Command

        public ICommand PrintCommand
        {
            get { return new RelayCommand(() =>
                {
                    var engine = new ReportEngine();
                    // The report gets whatever rows the grid yields through GetDataItems plus the
                    // criteria, so it follows the grid rather than Absences.
                    var report = new AllAbsencesReport(GridControl.GetDataItems<AbsenceItemViewModel>(), this.FilterCriteria);
                    engine.Print(report, true);
                }); }
        }

        #endregion
        #region Row DoubleClick Command
        public ICommand RowDoubleClickCommand
        {
            get
            {
                return new RelayCommand<MouseButtonEventArgs>(x =>
                {
                    // The cast needs a TableView; the hit test finds the row and column under the
                    // clicked element.
                    var hitInfo = ((TableView)GridControl.View).CalcHitInfo(x.OriginalSource as System.Windows.DependencyObject);

                    if (!hitInfo.InRow)
                        return;

                    switch (hitInfo.Column.Name)
                    {
                        // Double-clicks on these four columns are ignored; any other column in a
                        // row opens the edit dialog for the selected absence.
                        case "colCategory":
                        case "colDuration":
                        case "colDescription":
                        case "colActions":
                            return;

                        default:
                            EditCommand.Execute(this.SelectedAbsence);
                            break;
                    }
                });
            }
        }
        #endregion
        #region Scroll Changed Command

        public ICommand ScrollChangedCommand
        {
            get { return new RelayCommand(() =>
                {
                    CheckScrollButtons();
                }); }
        }

        #endregion

        #region Scroll Left Command

        public ICommand ScrollLeftCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        this.Scroller.LineLeft();
                    });
            }
        }

        #endregion

        #region Scroll Right Command

        public ICommand ScrollRightCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        this.Scroller.LineRight();
                    });
            }
        }        

        #endregion

        #region Chart MouseWheel Command

        public ICommand ChartMouseWheelCommand
        {
            get
            {
                return new RelayCommand<MouseWheelEventArgs>(x =>
                    {
                        // Turns the vertical wheel into horizontal scrolling: a Delta of +120
                        // moves the offset 120 units left. Marking the event handled stops it from
                        // bubbling to outer controls.
                        this.Scroller.ScrollToHorizontalOffset(this.Scroller.HorizontalOffset - x.Delta);
                        x.Handled = true;
                    });
            }
        }

        #endregion

        #region Save Focused Row (Called from View due to Cell Editors after a row is modified)

        public void SaveFocusedRow()
        {
            // Persists edits made in the grid's cell editors to the selected absence.
            if (this.SelectedAbsence != null)
                this.SelectedAbsence.Save();
        }

        #endregion
        private void AddAbsence(AbsenceItemViewModel absence)
        {
            // The unit of work is disposed right after saving; the item then joins Absences, but
            // the shown list only changes once the message handler reapplies the filter.
            using (var uw = new UnitOfWork(false))
            {
                uw.Save(absence.Absence);
            }

            this.Absences.Add(absence);

            Messenger.Default.Send(new RefreshAbsencesMessage(absence.Pupil.Pupil.Id, true));
        }

        private void RemoveAbsence(AbsenceItemViewModel absence)
        {
            // Deleted from storage first, then from the in-memory list; FilteredAbsences keeps the
            // item until the filter is reapplied.
            using (var uw = new UnitOfWork(false))
            {
                uw.Delete(absence.Absence);
            }
            
            this.Absences.Remove(absence);

            Messenger.Default.Send(new RefreshAbsencesMessage(absence.Pupil.Pupil.Id, true));
        }
        
        /// <summary>
        /// Forces data binding to update
        /// </summary>
        private void RefreshFilter()
        {            
            // Assigning a copy runs the FilterCriteria setter with the same conditions, so the
            // filtered list, pupil choices and statistics are recomputed and bindings on
            // FilterCriteria see a new reference.
            this.FilterCriteria = new AbsenceFilterCriteria(this.FilterCriteria);
        }
             
        private void Refresh()
        {
            // These properties are computed on every read with no backing fields, so the view
            // re-reads them only on these notifications.
            RaisePropertyChanged("AbsencesDailyExcused");
            RaisePropertyChanged("AbsencesDailyNotExcused");
            RaisePropertyChanged("AbsencesPartlyExcused");
            RaisePropertyChanged("AbsencesPartlyNotExcused");

            RaisePropertyChanged("SumDaily");
            RaisePropertyChanged("SumPartly");

            RaisePropertyChanged("MonthDailyExcused");
            RaisePropertyChanged("MonthDailyNotExcused");
            RaisePropertyChanged("MonthPartlyExcused");
            RaisePropertyChanged("MonthPartlyNotExcused");

            // Resizes the chart to the month span of the current filtered list.
            SetChartWidth(TotalMonths);
        }        

        #region Loading

        private void LoadAbsences()
        {            
            // The list is replaced, not cleared, and stays empty when the course has no pupils, in
            // which case no query runs.
            this.Absences = new List<AbsenceItemViewModel>();
            var pupilIds = this.VM.Pupils.Select(x => x.Pupil.Id).ToList();
            
            if (pupilIds.Count() == 0)
                return;

            using (var uw = new UnitOfWork(true))
            {
                // ToList runs the query while the unit of work is still open; absences without a
                // pupil id are skipped.
                uw.All<Absence>().Where(x => x.PupilId != null && pupilIds.Contains((long)x.PupilId)).ToList().ForEach(x =>
                {
                    this.Absences.Add(new AbsenceItemViewModel(x));
                });
            }
        }

        #endregion

        private void LoadCategories()
        {
            this.Categories = new ObservableCollection<FilterCategoryViewModel>();
            // Category filter entries carry only a display name, and FilterCriteriaChanged matches
            // such names against each absence's ExcuseText.
            this.Categories.Add(new FilterCategoryViewModel() { Name = Properties.Resources.Report_Label_Daily_excused});
            this.Categories.Add(new FilterCategoryViewModel() { Name = Properties.Resources.Report_Label_Daily_not_excused});
            this.Categories.Add(new FilterCategoryViewModel() { Name = Properties.Resources.Report_Label_Partly_excused});
            this.Categories.Add(new FilterCategoryViewModel() { Name = Properties.Resources.Report_Label_Partly_not_excused});
        }

        private void FilterCriteriaChanged()
        {
            // Pupil choices come from all loaded absences, not the filtered ones, so narrowing the
            // filter does not shrink this list.
            this.AllPupils = Absences.Select(x => x.Pupil).Select(x => x.Pupil).Distinct().OrderBy(x => x.LastName).ToList();
            // A blank pupil at index 0 gives the pupil selector an empty choice.
            this.AllPupils.Insert(0, new Pupil());

            if (!this.IsFilterVisible)
            {
                // With no active condition the full list is shown without running the query.
                this.FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(Absences);
                return;
            }

            // Conditions combine with AND, and each is skipped when its criterion is unset. Date
            // bounds are inclusive and exclude undated absences, so an absence dated exactly on
            // ToDate is kept. A category filter matches when any selected entry's Name equals the
            // absence's ExcuseText.
            var filteredAbsences = from x in Absences
                                   where (this.FilterCriteria.FromDate == null || (x.Date != null && (DateTime)x.Date >= this.FilterCriteria.FromDate)) &&
                                         (this.FilterCriteria.ToDate == null || (x.Date != null && x.Date <= this.FilterCriteria.ToDate)) &&
                                         (this.FilterCriteria.PupilId == null || (x.Absence.PupilId != null && x.Absence.PupilId == this.FilterCriteria.PupilId)) &&
                                         (this.FilterCriteria.AbsenceCategories == null || this.FilterCriteria.AbsenceCategories.Count == 0 || this.FilterCriteria.AbsenceCategories.FirstOrDefault(y => y.Name == x.ExcuseText) != null)
                                   select x;

            this.FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(filteredAbsences);
        }

        private void CheckScrollButtons()
        {
            if (this.Scroller == null)
                return;

            // A viewport wide enough for the whole chart, or no months at all, disables both
            // buttons.
            if (this.Scroller.ViewportWidth >= this.Scroller.ExtentWidth || TotalMonths == 0)
            {
                this.CanScrollLeft = false;
                this.CanScrollRight = false;
                return;
            }

            if (this.Scroller.HorizontalOffset != 0)
                this.CanScrollLeft = true;
            else
                this.CanScrollLeft = false;

            // Right is disabled only at exact equality; e.g. extent 1440, viewport 600 and offset
            // 840 disables it, while offset 839.5 keeps it enabled.
            if (this.Scroller.HorizontalOffset + this.Scroller.ViewportWidth == this.Scroller.ExtentWidth)
                this.CanScrollRight = false;
            else
                this.CanScrollRight = true;
        }
        
        #region Filters

        public void SetTodayFilter()
        {
            // Presets start from fresh criteria, so pupil and category choices are dropped, and
            // the setter runs once with the finished criteria.
            var temp = new AbsenceFilterCriteria();
            temp.SetTodayFilter();
            this.FilterCriteria = temp;
        }

        public void SetWeekFilter()
        {
            var temp = new AbsenceFilterCriteria();
            temp.SetWeekFilter();
            this.FilterCriteria = temp;
        }

        public void SetMonthFilter()
        {
            var temp = new AbsenceFilterCriteria();
            temp.SetMonthFilter();
            this.FilterCriteria = temp;
        }

        public void SetSchoolYearFilter()
        {
            var temp = new AbsenceFilterCriteria();
            temp.SetSchoolYearFilter();
            this.FilterCriteria = temp;
        }

        public void ClearFilters()
        {
            // The empty criteria are re-tied to the current course by the setter.
            this.FilterCriteria = new AbsenceFilterCriteria();
        }

        #endregion

        #region Statistics

        public int AbsencesDailyExcused
        {
            get
            {
                if (this.FilteredAbsences == null)
                    return 0;

                // Daily absences are counted one per entry, whatever their Duration.
                return this.FilteredAbsences.Where(x => x.Category == AbsenceCategory.Daily && x.IsValidExcuse == true).Count();
            }
        }

        public int AbsencesDailyNotExcused
        {
            get
            {
                if (this.FilteredAbsences == null)
                    return 0;
                // Anything whose IsValidExcuse is not true counts as not excused.
                return this.FilteredAbsences.Where(x => x.Category == AbsenceCategory.Daily && x.IsValidExcuse != true).Count();
            }
        }

        public int AbsencesPartlyExcused
        {
            get
            {
                if (this.FilteredAbsences == null)
                    return 0;
                // Partial absences are summed by Duration rather than counted; e.g. durations 2
                // and 3 give 5.
                return (int)this.FilteredAbsences.Where(x => x.Category == AbsenceCategory.Partly && x.IsValidExcuse == true).Sum(x => x.Duration);
            }
        }

        public int AbsencesPartlyNotExcused
        {
            get
            {
                if (this.FilteredAbsences == null)
                    return 0;
                return (int)this.FilteredAbsences.Where(x => x.Category == AbsenceCategory.Partly && x.IsValidExcuse != true).Sum(x => x.Duration);
            }
        }

        public int SumDaily
        {
            // Number of daily entries in the filtered list, excused or not.
            get { return this.AbsencesDailyExcused + this.AbsencesDailyNotExcused; }
        }

        public int SumPartly
        {
            // Total duration of partial absences in the filtered list.
            get { return this.AbsencesPartlyExcused + this.AbsencesPartlyNotExcused; }
        }

        public double ChartWidth
        {
            get { return _ChartWidth; }
            set
            {
                if (_ChartWidth == value)
                    return;

                _ChartWidth = value;
                RaisePropertyChanged(() => this.ChartWidth);
            }
        }

        public double ScrollWidth
        {
            get { return _ScrollWidth; }
            set
            {
                if (_ScrollWidth == value)
                    return;

                // Width available to the chart, supplied from the view; a change re-derives
                // ChartWidth and the scroll buttons.
                _ScrollWidth = value;
                this.SetChartWidth(this.TotalMonths);                
                this.CheckScrollButtons();
                RaisePropertyChanged(() => this.ScrollWidth);
            }
        }

        private int TotalMonths
        {
            get
            {
                if (this.FilteredAbsences == null || this.FilteredAbsences.Count == 0)
                    return 0;

                // Spans whole school years: the year difference between LastDate and FirstDate
                // times 12. E.g. an earliest absence in October of year Y and a latest in March of
                // Y+1 give 12; an earliest absence in March of Y moves FirstDate to Y-1 and gives
                // 24.
                return (LastDate.Year - FirstDate.Year) * 12;
            }
        }

        private DateTime FirstDate
        {
            get
            {
                // Moves dates from January to August back a year, so the year is the one in which
                // the earliest absence's school year begins in September. Needs a non-empty
                // filtered list.
                var date = this.FilteredAbsences.Min(x => x.Date).Value;
                if (date.Month < 9)
                    date = date.AddYears(-1);

                return date;
            }
        }

        private DateTime LastDate
        {
            get
            {
                // Moves dates from September to December forward a year, so the year is the one in
                // which the latest absence's school year ends.
                var date = this.FilteredAbsences.Max(x => x.Date).Value;
                if (date.Month > 8)
                    date = date.AddYears(1);

                return date;
            }
        }

        private void ScrollToActiveView()
        {
            // Nothing to scroll when there are no months or exactly one school year.
            if (TotalMonths == 0 || TotalMonths == 12)
                return;

            // Years between the first charted year and the course's school year, turned into
            // months and scaled by the width per month. E.g. ChartWidth 2160 over 36 months is 60
            // per month; a course starting one year after FirstDate gives an offset of 720.
            var offset = this.VM.Course.SchoolYear.StartYear - FirstDate.Year;
            var itemWidth = ChartWidth / TotalMonths * offset * 12;

            this.Scroller.ScrollToHorizontalOffset(itemWidth);
        }
        
        private void SetChartWidth(int monthCount)
        {
            double minSize = monthCount * COLSIZE;
            // The chart fills the available width but never drops below COLSIZE per month, so long
            // spans overflow into the scroller.
            this.ChartWidth = this.ScrollWidth > minSize ? ScrollWidth : minSize;
        }

        private ChartItemViewModel[] GetMonthlyAbsenceStatistics(AbsenceCategory? absenceCategory, bool? isValidExcuse)
        {
            // Returns null rather than an empty array when nothing is filtered.
            if (this.FilteredAbsences.Count == 0)
                return null;

            // One slot more than TotalMonths, starting on 1 September of FirstDate's year; for
            // TotalMonths 12 the slots run from September of that year to September of the next.
            var monthCount = this.TotalMonths + 1;
            var items = new ChartItemViewModel[monthCount];
            var startDate = new DateTime(this.FirstDate.Year, 9, 1);

            for (int i = 0; i < monthCount; i++)
            {
                // The label is the month abbreviation and year, formatted with the current
                // culture.
                items[i] = new ChartItemViewModel(startDate.ToString("MMM yyyy"));

                // Equals matches category and excuse flag exactly, so each series holds one
                // combination.
                var absences = this.FilteredAbsences.Where(x => x.Absence != null &&  
                                                                x.Absence.Date != null && 
                                                                Equals(x.Category, absenceCategory) &&
                                                                Equals(x.IsValidExcuse, isValidExcuse) &&
                                                                x.Absence.Date.Value.Month == startDate.Month &&
                                                                x.Absence.Date.Value.Year == startDate.Year);
                int monthlyAbsenceCount = 0;
                if (absences.Any())
                {
                    monthlyAbsenceCount = absences.Count();
                    // Only partial-absence series carry a summed Duration; daily series leave it
                    // unset.
                    if (absenceCategory == AbsenceCategory.Partly)
                    {
                        var sumDuration = absences.Sum(s => s.Duration);
                        items[i].Duration = sumDuration;
                    }                    
                }

                // Months without matching absences still get an entry with count 0, so all four
                // series have the same length.
                items[i].Abcenses = monthlyAbsenceCount;
                
                startDate = startDate.AddMonths(1);
            }

            return items;
        }

        #region Monthly Charts

        /// <summary>
        /// Each read recomputes the series; Refresh announces these names so the charts re-read
        /// them.
        /// </summary>
        public ChartItemViewModel[] MonthDailyExcused
        {
            get { return this.GetMonthlyAbsenceStatistics(AbsenceCategory.Daily, true); }
        }

        public ChartItemViewModel[] MonthPartlyExcused
        {
            get { return this.GetMonthlyAbsenceStatistics(AbsenceCategory.Partly, true); }
        }

        public ChartItemViewModel[] MonthDailyNotExcused
        {
            get { return this.GetMonthlyAbsenceStatistics(AbsenceCategory.Daily, false); }
        }

        public ChartItemViewModel[] MonthPartlyNotExcused
        {
            get { return this.GetMonthlyAbsenceStatistics(AbsenceCategory.Partly, false); }
        }

        #endregion

        #endregion
    }
}
