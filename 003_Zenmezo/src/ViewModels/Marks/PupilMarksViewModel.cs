/*
 * Backs the marks view for one pupil in one course. It loads the pupil's test items for the school
 * year and filters them by subject, area group, subject area and year period. From them it derives
 * the shown averages, the chart series and the two per-period certification entries. Each change
 * of selection runs the same chain: filter the list, recompute averages through MarkManager and
 * the mark system, and refresh the chart. Selections are also written to static fields, so the
 * next instance opens with the same choice. Test sets and certification entries are edited in
 * modal dialogs that trigger reloads or saves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;

using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs;
using Zenmezo.Models;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using Zenmezo.Common;
using DevExpress.Xpf.Core;

namespace Zenmezo.ViewModels.Marks
{
    public partial class PupilMarksViewModel : BindableBase
    {
        /// <summary>
        /// Source of the course, its pupils, its mark system config and the certification configs;
        /// every query below is scoped to its Course.Id.
        /// </summary>
        readonly CourseViewModel courseViewModel;
        /// <summary>
        /// The pupil whose test items and certification entries are loaded; only its Id is used in
        /// queries.
        /// </summary>
        readonly Pupil pupil;

        ICommand addCourseTestSetCommand;
        ICommand addSingleCourseTestSetCommand;
        string areaGroupAverage;
        /// <summary>
        /// Gates UpdateAverages: averages are only recomputed while this is true, and
        /// UpdateAverages clears it at the end. Reading PupilTestItemViewModels sets it back to
        /// true. It is a separate flag from hasChanges, which the IsDirty property wraps.
        /// </summary>
        bool isDirty;
        List<CertificationItemViewModel> certificationItemViewModels;
        string certificationSubjectName;
        ICommand deleteCourseTestSetCommand;
        DelegateCommand<CertificationItemViewModel> editCertificationItemCommand;
        ICommand editCourseTestSetCommand;
        /// <summary>
        /// Backing field of the IsDirty property; set when default certification entries are
        /// created for a subject that had none stored.
        /// </summary>
        bool hasChanges;
        List<Mark> marksProgressList;
        ObservableCollection<PupilTestItemViewModel> pupilTestItemViewModels;
        AreaGroup selectedAreaGroup;
        PupilTestItemViewModel selectedPupilTestItemViewModel;
        Subject selectedSubject;
        SubjectArea selectedSubjectArea;
        bool showGroups;
        string subjectAreaAverage;
        string subjectAverage;
        string subjectCertificationAverage;
        MarkSystemConfig markSystemConfig;
        
        /// <summary>
        /// Resolved lazily from the config's MarkSystemTypeId by the MarkSystem property; every
        /// MarkManager built here shares this instance.
        /// </summary>
        MarkSystemBase markSystem;
        
        /// <summary>
        /// The static helpers are shared by all instances. They carry the last chosen area group,
        /// subject area, subject and year filter over to the next pupil's view model. The getters
        /// fall back to them when the instance field is null.
        /// </summary>
        static AreaGroup selectedAreaGroupHelper;
        
        static SubjectArea selectedSubjectAreaHelper;
        static Subject selectedSubjectHelper;
        
        static YearFilterItem selectedYearFilterItemHelper;

        /// <summary>
        /// All stored certification entries of this pupil in this course, across subjects.
        /// CertificationItemViewModels is the per-subject slice of it, and new default entries are
        /// added to both.
        /// </summary>
        ObservableCollection<CertificationItemViewModel> allCertificationItemViewModels;
        YearFilterItem selectedYearFilterItem;
        DelegateCommand<YearFilterItem> switchYearFilterItemCommand;
        
        /// <summary>
        /// The subset of PupilTestItemViewModels that passes the current subject, group, area and
        /// period filters; it is rebuilt as a new collection on every filter run.
        /// </summary>
        ObservableCollection<PupilTestItemViewModel> filteredPupilTestItemViewModels;

        public PupilMarksViewModel(CourseViewModel courseViewModel, Pupil pupil)
        {
            // isDirty starts true so the first UpdateAverages call does its work; the IsDirty
            // assignment below touches hasChanges, not this field.
            isDirty = true;
            this.courseViewModel = courseViewModel;

            this.pupil = pupil;
            this.IsDirty = false;

            // The first instance checks and remembers the first year filter entry. Later instances
            // reuse the stored one and do not touch the IsChecked flags.
            if (selectedYearFilterItemHelper == null)
            {
                selectedYearFilterItem = YearFilterItems.FirstOrDefault();
                if (selectedYearFilterItem != null)
                    selectedYearFilterItem.IsChecked = true;
                selectedYearFilterItemHelper = selectedYearFilterItem;
            }
            else
            {
                selectedYearFilterItem = selectedYearFilterItemHelper;
            }
        }

        protected bool IsDirty
        {
            get => this.hasChanges;
            set => this.hasChanges = value;
        }

        public ObservableCollection<PupilTestItemViewModel> FilteredPupilTestItemViewModels
        {
            get => this.filteredPupilTestItemViewModels;
            set
            {
                this.filteredPupilTestItemViewModels = value;
                this.RaisePropertyChanged(() => this.FilteredPupilTestItemViewModels);
            }
        }

        /// <summary>
        /// Lazily loads the items on first read. Every read also sets isDirty, so any code that
        /// walks this list makes the next UpdateAverages call recompute.
        /// </summary>
        public ObservableCollection<PupilTestItemViewModel> PupilTestItemViewModels
        {
            get
            {
                if (this.pupilTestItemViewModels == null)
                {
                    this.LoadPupilTestItemViewModels();
                }
                this.isDirty = true;
                return this.pupilTestItemViewModels;
            }
        }

        public PupilTestItemViewModel SelectedPupilTestItemViewModel
        {
            get => this.selectedPupilTestItemViewModel;
            set
            {
                this.selectedPupilTestItemViewModel = value;
                this.RaisePropertyChanged(() => this.SelectedPupilTestItemViewModel);
            }
        }

        /// <summary>
        /// The mark system is fetched once from the shared service by the config's type id and
        /// given the config. If the service returns null, it stays null and is looked up again on
        /// the next read.
        /// </summary>
        public MarkSystemBase MarkSystem
        {
            get
            {
                if (this.markSystem == null)
                {
                    this.markSystem = ZenmezoService.Instance.GetMarkSystem(this.MarkSystemConfig.MarkSystemTypeId);
                    if (this.markSystem != null)
                    {
                        this.markSystem.MarkSystemConfig = this.MarkSystemConfig;
                    }
                }

                return this.markSystem;
            }
        }

        /// <summary>
        /// Taken from the course view model on first read and cached; if the course has no config,
        /// it is fetched again on each read.
        /// </summary>
        public MarkSystemConfig MarkSystemConfig
        {
            get
            {
                if (this.markSystemConfig == null)
                {
                    this.markSystemConfig = this.courseViewModel.MarkSystemConfig;
                }

                return this.markSystemConfig;
            }
        }

        public ICommand DeleteCourseTestSetCommand
        {
            get
            {
                // Commands are created on first access and cached; their can-execute checks are
                // the On...CanExecute methods near the end of the class.
                return this.deleteCourseTestSetCommand ?? (this.deleteCourseTestSetCommand = new DelegateCommand(
                           this.OnDeleteCourseTestSetCommand, this.OnDeleteCourseTestSetCommandCanExecute));
            }
        }

        public ICommand EditCourseTestSetCommand
        {
            get
            {
                return this.editCourseTestSetCommand ?? (this.editCourseTestSetCommand = new DelegateCommand(
                           this.EditCourseTestSet, this.OnEditCourseTestSetCommandCanExecute));
            }
        }

        /// <summary>
        /// Also raises GroupsColumnWidth, because the column width is derived from this flag.
        /// </summary>
        public bool ShowGroups
        {
            get => this.showGroups;
            set
            {
                if (this.showGroups == value)
                {
                    return;
                }

                this.showGroups = value;
                this.RaisePropertyChanged(() => this.ShowGroups);
                this.RaisePropertyChanged(() => this.GroupsColumnWidth);
            }
        }

        /// <summary>
        /// The group column is 150 pixels wide when the subject has area groups and collapsed to
        /// zero otherwise.
        /// </summary>
        public GridLength GroupsColumnWidth
        {
            get
            {
                if (this.ShowGroups)
                {
                    return new GridLength(150, GridUnitType.Pixel);
                }

                return new GridLength(0);
            }
        }

        public ICommand AddSingleCourseTestSetCommand
        {
            get
            {
                return this.addSingleCourseTestSetCommand ?? (this.addSingleCourseTestSetCommand = new DelegateCommand(
                           this.OnAddSingleCourseTestSetCommand, this.OnAddSingleCourseTestSetCommandCanExecute));
            }
        }

        public ICommand AddCourseTestSetCommand
        {
            get
            {
                return this.addCourseTestSetCommand ?? (this.addCourseTestSetCommand = new DelegateCommand(
                           this.OnAddCourseTestSetCommand, this.OnAddCourseTestSetCommandCanExecute));
            }
        }

        /// <summary>
        /// Recomputed on every read: all subjects of this course sorted by name. The add commands
        /// use it to require at least one subject.
        /// </summary>
        public List<Subject> Subjects => MarkSystemBase.GetSubjects().Where(e => e.CourseId == this.courseViewModel.Course.Id).OrderBy(e => e.Name).ToList();

        /// <summary>
        /// Empty when no subject is selected. Otherwise it holds the subject's areas, narrowed to
        /// the selected group when the group's Id is not Guid.Empty. A new SubjectArea is inserted
        /// at index 0 as the first choice of the list.
        /// </summary>
        public List<SubjectArea> SubjectAreas
        {
            get
            {
                if (this.SelectedSubject == null)
                {
                    return new List<SubjectArea>();
                }

                var subjectAreas = MarkSystemBase.GetSubjectAreas().Where(e => e.SubjectId == this.SelectedSubject.Id).AsQueryable();

                if (this.SelectedAreaGroup != null)
                {
                    if (this.SelectedAreaGroup.Id != Guid.Empty)
                    {
                        subjectAreas = subjectAreas.Where(e => e.AreaGroupId == this.SelectedAreaGroup.Id);
                    }
                }

                var result = subjectAreas.OrderBy(e => e.Name).ToList();
                result.Insert(0, new SubjectArea());

                return result;
            }
        }

        /// <summary>
        /// Reading this list has a side effect: ShowGroups becomes true only when the subject has
        /// at least one group, before the extra blank entry is inserted at index 0.
        /// </summary>
        public List<AreaGroup> AreaGroups
        {
            get
            {
                if (this.SelectedSubject == null)
                {
                    return new List<AreaGroup>();
                }

                var result = MarkSystemBase.GetAreaGroups().Where(e => e.SubjectId == this.SelectedSubject.Id)
                                     .OrderBy(e => e.Name).ToList();

                this.ShowGroups = result.Any();

                result.Insert(0, new AreaGroup());

                return result;
            }
        }

        public string AreaGroupAverage
        {
            get => this.areaGroupAverage;
            set
            {
                this.areaGroupAverage = value;
                this.RaisePropertyChanged(() => this.AreaGroupAverage);
            }
        }

        public string SubjectAreaAverage
        {
            get => this.subjectAreaAverage;
            set
            {
                this.subjectAreaAverage = value;
                this.RaisePropertyChanged(() => this.SubjectAreaAverage);
            }
        }

        public string SubjectAverage
        {
            get => this.subjectAverage;
            set
            {
                this.subjectAverage = value;
                this.RaisePropertyChanged(() => this.SubjectAverage);
            }
        }

        public string SubjectCertificationAverage
        {
            get => this.subjectCertificationAverage;
            set
            {
                this.subjectCertificationAverage = value;
                this.RaisePropertyChanged(() => this.SubjectCertificationAverage);
            }
        }

        /// <summary>
        /// A real change saves pending certification edits and drops the certification caches via
        /// RefreshCertificationItemViewModels. SetSelectedSubject sets this, so every subject
        /// switch saves the previous subject's certification entries.
        /// </summary>
        public string CertificationSubjectName
        {
            get => this.certificationSubjectName;
            set
            {
                if (this.certificationSubjectName == value)
                {
                    return;
                }

                this.certificationSubjectName = value;
                this.RaisePropertyChanged(() => this.CertificationSubjectName);
                this.RefreshCertificationItemViewModels();
            }
        }

        public Subject SelectedSubject
        {
            // The first read picks a subject through SetSelectedSubject. The setter ignores the
            // same instance and otherwise runs the full subject-change chain.
            get => selectedSubject ?? (selectedSubject = this.SetSelectedSubject());
            set
            {
                if (selectedSubject == value)
                {
                    return;
                }

                selectedSubject = this.SetSelectedSubject(value);
            }
        }

        /// <summary>
        /// With no argument, this restores the subject remembered in the static helper, matched by
        /// Id among this course's subjects, or else takes the first subject by name. It returns
        /// null without notifying when the course has none. The field is assigned before the
        /// notifications and refreshes below, so their reads of SelectedSubject return it instead
        /// of reentering this method.
        /// </summary>
        Subject SetSelectedSubject(Subject subject = null)
        {
            if (subject == null)
            {
                if (selectedSubjectHelper != null)
                {
                    selectedSubject = this.Subjects.FirstOrDefault(s => s.Id == selectedSubjectHelper.Id);
                }

                if (selectedSubject == null)
                {
                    selectedSubject = this.Subjects.FirstOrDefault();
                }

                if (selectedSubject == null)
                {
                    return null;
                }
            }
            else
            {
                selectedSubject = subject;
            }

            if (selectedSubject != null)
            {
                selectedSubjectHelper = selectedSubject;
            }

            // isDirty is held false while the dependent lists are re-raised, then set true so the
            // following UpdateAverages recomputes for the new subject.
            this.isDirty = false;
            this.RaisePropertyChanged(() => this.SelectedSubject);
            this.CertificationSubjectName =
                selectedSubject != null ? selectedSubject.Name : string.Empty;

            // Only the static group and area helpers are cleared here, so a later instance does
            // not restore a group or area of another subject.
            selectedAreaGroupHelper = null;
            selectedSubjectAreaHelper = null;

            this.RaisePropertyChanged(() => this.AreaGroups);
            this.RaisePropertyChanged(() => this.SubjectAreas);

            this.isDirty = true;
            this.FilterPupilTestItemViewModels();
            this.UpdateAverages();
            this.UpdateChart();

            return selectedSubject;
        }

        public AreaGroup SelectedAreaGroup
        {
            // Falls back to the static helper, so a group chosen for an earlier pupil is still
            // applied while this instance has none of its own.
            get => selectedAreaGroup ?? selectedAreaGroupHelper;
            set
            {
                if (selectedAreaGroup == value)
                {
                    return;
                }

                selectedAreaGroup = value;
                selectedAreaGroupHelper = selectedAreaGroup;

                // A change of group clears the subject area, both in this instance and in the
                // static helper, before the area list is re-raised for the new group.
                this.selectedSubjectArea = null;
                selectedSubjectAreaHelper = null;

                this.isDirty = false;
                this.RaisePropertyChanged(() => this.SelectedAreaGroup);
                this.RaisePropertyChanged(() => this.SubjectAreas);
                this.RaisePropertyChanged(() => this.SelectedSubjectArea);

                // Filtering reads PupilTestItemViewModels, which sets isDirty; it is set true
                // again explicitly before the averages are updated.
                this.FilterPupilTestItemViewModels();
                this.isDirty = true;
                this.UpdateAverages();
            }
        }

        public SubjectArea SelectedSubjectArea
        {
            get => this.selectedSubjectArea ?? selectedSubjectAreaHelper;
            set
            {
                if (this.selectedSubjectArea == value)
                {
                    return;
                }

                this.selectedSubjectArea = value;

                if (this.selectedSubjectArea != null)
                {
                    selectedSubjectAreaHelper = this.selectedSubjectArea;

                    // Picking a real area, one whose Id is not Guid.Empty, also selects its owning
                    // group from AreaGroups. The field is set directly, so the group setter's
                    // reset of the area does not run. AreaGroups is re-read here, which also
                    // refreshes ShowGroups.
                    if (this.selectedSubjectArea.Id != Guid.Empty)
                    {
                        selectedAreaGroup =
                            this.AreaGroups.FirstOrDefault(e => e.Id == this.selectedSubjectArea.AreaGroupId);

                        selectedAreaGroupHelper = selectedAreaGroup;

                        this.RaisePropertyChanged(() => this.SelectedAreaGroup);
                    }
                }

                this.isDirty = false;
                this.RaisePropertyChanged(() => this.SelectedSubjectArea);

                this.FilterPupilTestItemViewModels();
                this.isDirty = true;
                this.UpdateAverages();
            }
        }

        public DelegateCommand<CertificationItemViewModel> EditCertificationItemCommand
        {
            get
            {
                // The command can always execute; OnEditCertificationItemCommand does its own
                // checks.
                return this.editCertificationItemCommand ?? (this.editCertificationItemCommand =
                           new DelegateCommand<CertificationItemViewModel>(this.OnEditCertificationItemCommand,
                                                                           c => true));
            }
        }

        public List<CertificationItemViewModel> CertificationItemViewModels
        {
            // Cached per subject; RefreshCertificationItemViewModels sets it back to null so the
            // next read rebuilds it for the current subject.
            get { return this.certificationItemViewModels ?? (this.certificationItemViewModels = this.GetCertificationItemViewModels()); }
        }

        public List<Mark> MarksProgressList => this.marksProgressList;

        /// <summary>
        /// Null when UpdateChart has not run yet. Otherwise each progress mark becomes one point,
        /// with the test date as argument and the mark value unchanged by ConvertMarkValue.
        /// </summary>
        public List<ChartSeriesItem> MarkProgressChartSeries
        {
            get
            {
                var progressList = this.MarksProgressList;
                if (progressList == null)
                {
                    return null;
                }

                return progressList.Select(this.CreateChartSeriesItem).ToList();
            }
        }

        double ConvertMarkValue(double value)
        {
            return value;
        }

        ChartSeriesItem CreateChartSeriesItem(Mark mark)
        {
            var chartSeriesItem = new ChartSeriesItem();
            chartSeriesItem.Argument = mark.TestDate;
            chartSeriesItem.Value = this.ConvertMarkValue(mark.Value);
            chartSeriesItem.DisplayValue = mark.DisplayValue;
            return chartSeriesItem;
        }

        public ObservableCollection<CertificationItemViewModel> AllCertificationItemViewModels
        {
            get { return this.allCertificationItemViewModels ?? (this.allCertificationItemViewModels = this.GetAllCertificationItemViewModels());}
        }

        /// <summary>
        /// Reads this pupil's stored certification entries for the course and attaches the config
        /// whose Period matches each entry. An entry with no matching config keeps a null config.
        /// </summary>
        ObservableCollection<CertificationItemViewModel> GetAllCertificationItemViewModels()
        {
            var result = new List<CertificationItemViewModel>();

            var pupilId = this.pupil.Id;
            var courseId = this.courseViewModel.Course.Id;

            using (var unitOfWork = UnitOfWorkFactory.CreateUnitOfWork())
            {
                var certificationItems = unitOfWork.CertificationItemRepository.GetAll()
                    .Where(c => c.PupilId == pupilId && c.CourseId == courseId).ToList();

                foreach (var certificationItem in certificationItems)
                {
                    var config = this.courseViewModel.CertificationItemConfigs.FirstOrDefault(c => c.Period == certificationItem.Period);

                    var certificationItemViewModel = new CertificationItemViewModel(certificationItem);

                    certificationItemViewModel.CertificationItemConfig = config;

                    result.Add(certificationItemViewModel);
                }
            }

            return new ObservableCollection<CertificationItemViewModel>(result);
        }

        /// <summary>
        /// Saving comes first, because the cached lists hold the unsaved edits and are discarded
        /// right after; both properties are re-raised so bindings fetch new lists.
        /// </summary>
        public void RefreshCertificationItemViewModels()
        {
            this.SaveCertificationItems();
            this.certificationItemViewModels = null;
            this.allCertificationItemViewModels = null;

            this.RaisePropertyChanged(() => this.CertificationItemViewModels);
            this.RaisePropertyChanged(() => this.AllCertificationItemViewModels);
        }

        /// <summary>
        /// Returns the selected subject's entries sorted by Period, so index 0 is the first period
        /// and index 1 the second. Callers index [0] and [1] in that sense. When none are stored,
        /// two unsaved entries with periods 0 and 1 are created and added to the all-subjects
        /// collection.
        /// </summary>
        List<CertificationItemViewModel> GetCertificationItemViewModels()
        {
            if (this.SelectedSubject == null)
            {
                return new List<CertificationItemViewModel>();
            }

            var pupilId = this.pupil.Id;
            var subjectId = this.SelectedSubject.Id;
            var courseId = this.courseViewModel.Course.Id;
            var result = this.AllCertificationItemViewModels.Where(c => c.SubjectId == subjectId).ToList();

            if (!result.Any())
            {
                var certificationItems = new List<CertificationItem>();
                certificationItems.Add(new CertificationItem
                {
                    Period = 0,
                    CourseId = courseId,
                    PupilId = pupilId,
                    SubjectId = subjectId
                });
                certificationItems.Add(new CertificationItem
                {
                    Period = 1,
                    CourseId = courseId,
                    PupilId = pupilId,
                    SubjectId = subjectId
                });

                foreach (var certificationItem in certificationItems)
                {
                    var certificationItemViewModel = new CertificationItemViewModel(certificationItem);
                    var config = this.courseViewModel.CertificationItemConfigs.FirstOrDefault(c => c.Period == certificationItem.Period);
                    certificationItemViewModel.CertificationItemConfig = config;

                    // Read through AllCertificationItemViewModels above, so the field is loaded
                    // before items are added to it.
                    this.allCertificationItemViewModels.Add(certificationItemViewModel);
                    result.Add(certificationItemViewModel);
                }

                this.IsDirty = true;
            }

            var orderedResult = result.OrderBy(c => c.Period).ToList();
            return orderedResult;
        }

        /// <summary>
        /// Writes back only entries flagged dirty. It copies the edited values to the entity,
        /// stamps today's date, saves each one in a single unit of work and clears its flag. The
        /// method does nothing when the per-subject cache has not been built.
        /// </summary>
        public void SaveCertificationItems()
        {
            if (this.certificationItemViewModels != null)
            {
                if (this.certificationItemViewModels.Any(c => c.IsDirty))
                {
                    using (var unitOfWork = UnitOfWorkFactory.CreateUnitOfWork())
                    {
                        foreach (var item in this.certificationItemViewModels.Where(c => c.IsDirty))
                        {
                            var certificationItem = item.CertificationItem;
                            certificationItem.CalculatedValue = item.CalculatedValue;
                            certificationItem.DisplayValue = item.DisplayValue;
                            certificationItem.Comment = item.Comment;
                            certificationItem.IsLocked = item.IsLocked;
                            certificationItem.Date = DateTime.Today;

                            unitOfWork.CertificationItemRepository.Save(certificationItem);
                            item.IsDirty = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the whole test set behind the selected row, not just this pupil's item. One
        /// participant needs one confirmation, more need two, and a count of zero or less deletes
        /// nothing. After deletion the list is reloaded, filtered again and the averages are
        /// refreshed.
        /// </summary>
        void OnDeleteCourseTestSetCommand()
        {
            var selectedPupilTestItemViewModel = this.SelectedPupilTestItemViewModel;
            if (selectedPupilTestItemViewModel != null)
            {
                var testSetName = selectedPupilTestItemViewModel.TestName;
                var itemsCount = selectedPupilTestItemViewModel.GetParticipantsCount();
                
                var delete = false;
                if (itemsCount == 1)
                    delete = DXMessageBox.Show(string.Format("Möchten Sie die Note für {0} wirklich löschen?", testSetName), "Note löschen", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                else if (itemsCount > 1)
                {
                    delete = DXMessageBox.Show(string.Format("Möchten Sie die Noten im Testheft {0} wirklich löschen?",
                        testSetName), "Noten löschen", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                             MessageBoxResult.Yes;

                    if (delete)
                    {
                            delete = DXMessageBox.Show($"Sie sind am Löschen von {itemsCount} Noten, sind Sie sicher dass sie fortfahren möchten?", "Noten löschen", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                             MessageBoxResult.Yes;
                    }
                }

                if (delete)
                {
                    using (var unitOfWork = UnitOfWorkFactory.CreateUnitOfWork())
                    {
                        unitOfWork.TestSetRepository.Delete(selectedPupilTestItemViewModel.TestSet);
                    }
                    this.RefreshPupilTestItemViewModels(null);
                    this.FilterPupilTestItemViewModels();
                    this.RefreshMarks();
                }
            }
        }

        /// <summary>
        /// Marks the averages stale and recomputes them from the current list; it does not reload
        /// from the database.
        /// </summary>
        public void RefreshMarks()
        {
            this.isDirty = true;
            this.UpdateAverages();
        }

        /// <summary>
        /// Reloads items from the database, then updates averages and chart, and finally selects
        /// the given item (null clears the selection). It does not rerun the filter.
        /// </summary>
        void RefreshPupilTestItemViewModels(PupilTestItemViewModel selectedPupilTestItemViewModel)
        {
            this.LoadPupilTestItemViewModels();
            this.UpdateAverages();
            this.UpdateChart();
            this.SelectedPupilTestItemViewModel = selectedPupilTestItemViewModel;
        }

        /// <summary>
        /// Without a selected subject, or when the subject's Id is Guid.Empty, every item passes.
        /// Otherwise items are narrowed to the subject and then to the group, area and year period
        /// when each is set to a real value. For example, the subject plus the period-1 filter
        /// keeps only that subject's second-period items.
        /// </summary>
        void FilterPupilTestItemViewModels()
        {
            IEnumerable<PupilTestItemViewModel> items = this.PupilTestItemViewModels.Select(item => item);

            if (this.SelectedSubject != null)
            {
                if (this.SelectedSubject.Id != Guid.Empty)
                {
                    items = items.Where(item => item.SubjectId == this.SelectedSubject.Id);

                    if (this.SelectedAreaGroup != null)
                    {
                        if (this.SelectedAreaGroup.Id != Guid.Empty)
                        {
                            items = items.Where(item => item.AreaGroupId == this.SelectedAreaGroup.Id);
                        }
                    }

                    if (this.SelectedSubjectArea != null)
                    {
                        if (this.SelectedSubjectArea.Id != Guid.Empty)
                        {
                            items = items.Where(item => item.SubjectAreaId == this.SelectedSubjectArea.Id);
                        }
                    }

                    // A year filter whose Period has no value stands for the whole year and adds
                    // no condition.
                    if (this.SelectedYearFilterItem.Period.HasValue)
                    {
                        items = items.Where(item => item.Period == this.SelectedYearFilterItem.Period.Value);
                    }
                }
            }

            // A fresh collection is assigned, and raised, before it is filled; the extra
            // notification below signals the filled state.
            this.FilteredPupilTestItemViewModels = new ObservableCollection<PupilTestItemViewModel>();
            foreach (var item in items.ToList())
            {
                this.FilteredPupilTestItemViewModels.Add(item);
            }

            this.RaisePropertyChanged(() => this.FilteredPupilTestItemViewModels);
        }

        /// <summary>
        /// Builds the item list from test sets and this pupil's test items dated from the first day
        /// of the school year, both read in one unit of work. Items whose test set is not found are
        /// dropped. Subject, area and the area's group are looked up from the mark system lists and
        /// may stay null.
        /// </summary>
        void LoadPupilTestItemViewModels()
        {
            this.pupilTestItemViewModels = new ObservableCollection<PupilTestItemViewModel>();

            IEnumerable<TestSet> testSets;
            IEnumerable<TestItem> testItems;
            var startDate = this.courseViewModel.Course.FirstDayOfSchoolYear;
            var certificationDate = this.courseViewModel.Course.LastDateOfPeriod1;
            
            using (var unitOfWork = UnitOfWorkFactory.CreateUnitOfWork())
            {
                testSets = unitOfWork.TestSetRepository.GetTestSets(this.courseViewModel.Course, startDate);
                testItems = unitOfWork.TestSetRepository.GetTestItems(this.courseViewModel.Course, this.pupil, startDate);
            }

            foreach (var testItem in testItems)
            {
                var testSet = testSets.FirstOrDefault(ts => ts.Id == testItem.TestSetId);
                if (testSet != null)
                {
                    var pupilTestItemViewModel = new PupilTestItemViewModel(testItem, testSet);
                    var subject = MarkSystemBase.GetSubjects().FirstOrDefault(e => e.Id == testSet.SubjectId);
                    pupilTestItemViewModel.Subject = subject;

                    var area = MarkSystemBase.GetSubjectAreas().FirstOrDefault(e => e.Id == testSet.SubjectAreaId);
                    pupilTestItemViewModel.SubjectArea = area;

                    var group = MarkSystemBase.GetAreaGroups().FirstOrDefault(e => area != null && e.Id == area.AreaGroupId);
                    pupilTestItemViewModel.AreaGroup = group;

                    // A test dated on or before the end of period 1 belongs to period 0, and a
                    // test dated after it to period 1; for example, a test one day after the
                    // period end gets period 1. Without a period end, every item is period 0.
                    if (certificationDate.HasValue)
                    {
                        pupilTestItemViewModel.Period =
                          pupilTestItemViewModel.TestDate <= certificationDate.Value ? 0 : 1;
                    }
                    else
                    {
                        pupilTestItemViewModel.Period = 0;
                    }

                    this.pupilTestItemViewModels.Add(pupilTestItemViewModel);
                }
            }
        }

        /// <summary>
        /// Nothing happens when there are no certification entries. If the course has no period-1
        /// end date, the certification period dialog is shown first, and editing continues only
        /// when it returns true. The clicked entry counts as full-year when it is the second entry,
        /// so [1] is read only after the emptiness check.
        /// </summary>
        void OnEditCertificationItemCommand(CertificationItemViewModel certificationItemViewModel)
        {
            var canEdit = this.courseViewModel.Course.LastDateOfPeriod1.HasValue;
            if (this.CertificationItemViewModels == null || !this.CertificationItemViewModels.Any())
            {
                return;
            }

            if (!canEdit)
            {
                var window = (Window)new CertificationPeriodWindow(this.courseViewModel);
                window.Owner = Application.Current.MainWindow;

                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                canEdit = window.ShowDialog().GetValueOrDefault();
            }

            var isFullYear = certificationItemViewModel == this.CertificationItemViewModels[1];

            if (canEdit)
            {
                this.EditCertificationItem(isFullYear);
            }
        }

        /// <summary>
        /// Passing a subject switches the selection first and rebuilds the certification lists for
        /// it. Both periods' calculated values are refreshed before the details view model receives
        /// them. A supplied window is only rebound; otherwise a new details window is shown
        /// modally.
        /// </summary>
        public void EditCertificationItem(bool isFullYear, Subject subject = null, CertificationDetailsWindow window = null)
        {
            if (subject != null)
            {
                this.SelectedSubject = subject;
                this.RefreshCertificationItemViewModels();
            }
            var certificationItem = isFullYear ? this.CertificationItemViewModels[1] : this.CertificationItemViewModels[0];
            this.CalculateCertificationAverage(this.CertificationItemViewModels[0]);
            this.CalculateCertificationAverage(this.CertificationItemViewModels[1]);
            var certificationDetailsWindowViewModel =
                            new CertificationDetailsWindowViewModel(this.CertificationItemViewModels, certificationItem, this.pupil, this.selectedSubject, this.MarkSystem, isFullYear);

            if (window == null)
            {
                var certificationListWnd = new CertificationDetailsWindow();

                certificationListWnd.Owner = Application.Current.MainWindow;

                window = certificationListWnd;
                certificationDetailsWindowViewModel.View = window;
                window.DataContext = certificationDetailsWindowViewModel;
                window.ShowDialog();
            }
            else
            {
                window.DataContext = certificationDetailsWindowViewModel;
                certificationDetailsWindowViewModel.View = window;
            }

            this.RaisePropertyChanged("AllCertificationItemViewModels");
            this.RaisePropertyChanged("CertificationItemViewModels");
        }

        string FormatMark(Mark mark)
        {
            return mark != null ? mark.DisplayValue : string.Empty;
        }

        /// <summary>
        /// Returns null without a config, an entry or a period-1 end date. Marks dated up to and
        /// including that end go to period 0 and later ones to period 1, across all subjects.
        /// MarkManager then returns the selected subject's average. The entry also gets the subject
        /// averages last stored by UpdateAverages.
        /// </summary>
        public Mark CalculateCertificationAverage(CertificationItemViewModel certificationItemViewModel)
        {
            if (this.MarkSystemConfig == null || certificationItemViewModel == null ||
                !this.courseViewModel.Course.LastDateOfPeriod1.HasValue)
            {
                return null;
            }

            Mark calculatedMark = null;

            var maxDate = this.courseViewModel.Course.LastDateOfPeriod1.Value.Date;

            List<Mark> marks;

            if (certificationItemViewModel.Period == 0)
            {
                marks = this.PupilTestItemViewModels
                    .Where(pupilTestItemViewModel => pupilTestItemViewModel.TestDate.Date <= maxDate).Select(item => item.Mark).ToList();
            }
            else
            {
                marks = this.PupilTestItemViewModels
                    .Where(p => p.TestDate.Date > maxDate)
                    .Select(item => item.Mark).ToList();
            }

            var markManager = new MarkManager(marks, this.MarkSystem);

            if (this.SelectedSubject != null)
            {
                calculatedMark = markManager.CalculateSubjectAverage(this.SelectedSubject);
                certificationItemViewModel.CalculatedValue = this.FormatMark(calculatedMark);
                certificationItemViewModel.SubjectAverage = this.FormatMark(this.SubjectAverageMark);
                certificationItemViewModel.SubjectCertificationAverage = this.FormatMark(this.SubjectCertificationAverageMark);
            }

            return calculatedMark;
        }

        Mark SubjectAverageMark { get; set; }

        Mark SubjectCertificationAverageMark { get; set; }

        void UpdateAverages()
        {
            // Runs only when isDirty is set. All averages here are formatted as Constants.OSlash,
            // a line break and the mark's display text, or as an empty string when there is no
            // mark.
            if (!this.isDirty || this.MarkSystemConfig == null)
            {
                return;
            }

            // Marks of the selected year period, or of all periods when the filter has no Period,
            // across all subjects and groups. The group and area averages below are also taken
            // from this set.
            var filteredMarks = new MarkManager(
                this.PupilTestItemViewModels
                    .Where(item => item.Period == this.SelectedYearFilterItem.Period || !this.SelectedYearFilterItem.Period.HasValue)
                    .Select(item => item.Mark).ToList(), this.MarkSystem);

            var buffer = string.Empty;
            if (this.SelectedSubject != null)
            {
                this.SubjectAverageMark = filteredMarks.CalculateSubjectAverage(this.SelectedSubject);
                if (this.SubjectAverageMark != null)
                {
                    buffer = Constants.OSlash + Constants.CrLf +
                             this.FormatMark(this.SubjectAverageMark);
                }
            }

            this.SubjectAverage = buffer;

            // The certification average ignores the year filter. Subjects without certification
            // marks simply average all of their marks.
            var allMarks = new MarkManager(this.PupilTestItemViewModels.Select(item => item.Mark).ToList(), this.MarkSystem);
            this.SubjectCertificationAverage = string.Empty;
            if (this.SelectedSubject != null && this.SelectedSubject.UseCertificationMarks == false)
            {
                this.SubjectCertificationAverageMark = allMarks.CalculateSubjectAverage(this.SelectedSubject);
                if (this.SubjectCertificationAverageMark != null)
                {
                    this.SubjectCertificationAverage = Constants.OSlash + Constants.CrLf +
                                                       this.FormatMark(this.SubjectCertificationAverageMark);
                }
            }
            else if (this.CertificationItemViewModels.Count != 0)
            {
                // Per-period marks of the selected subject, leaving out marks whose Value is 0.
                // These are lazy queries, so each Count or Any call enumerates the list again.
                var firstHalfYearMarks = this.PupilTestItemViewModels
                    .Where(item => item.Period == 0 && item.Mark.Value != 0 && item.Subject == this.SelectedSubject)
                    .Select(item => item.Mark);
                var firstHalfYearMarkManager = new MarkManager(firstHalfYearMarks, this.MarkSystem);
                var secondHalfYearMarks = this.PupilTestItemViewModels
                    .Where(item => item.Period == 1 && item.Mark.Value != 0 && item.Subject == this.SelectedSubject)
                    .Select(item => item.Mark);
                var secondHalfYearMarkManager = new MarkManager(secondHalfYearMarks, this.MarkSystem);

                // In the averaged mode, a valid entered first-period display value overrides the
                // computed one. A missing or invalid entry is replaced only when there are
                // first-period marks. The second period is recomputed only when it has marks, so
                // an older value is kept otherwise.
                if (this.SelectedSubject.UseAvgCertificationCalculation)
                {
                    if (!string.IsNullOrEmpty(this.CertificationItemViewModels[0].DisplayValue) &&
                        this.MarkSystem.IsDisplayValueValid(this.CertificationItemViewModels[0].DisplayValue))
                    {
                        this.CertificationItemViewModels[0].CalculatedValue = this.CertificationItemViewModels[0].DisplayValue;
                    }
                    else if (firstHalfYearMarks.Count() != 0)
                    {
                        this.CertificationItemViewModels[0].CalculatedValue = this.MarkSystem.GetMarkDisplayValue(
                            this.MarkSystem.GetRoundedValue(firstHalfYearMarkManager.CalculateSubjectAverage(this.SelectedSubject).Value), false);
                    }

                    if (secondHalfYearMarks.Count() != 0)
                    {
                        this.CertificationItemViewModels[1].CalculatedValue = this.MarkSystem.GetMarkDisplayValue(
                            this.MarkSystem.GetRoundedValue(secondHalfYearMarkManager.CalculateSubjectAverage(this.SelectedSubject).Value), false);
                    }

                    // The details view model is built here only to reuse GetTotalAverage; it is
                    // not shown. An empty result leaves SubjectCertificationAverage empty.
                    var certificationDetailsWindowViewModel = new CertificationDetailsWindowViewModel(
                        this.CertificationItemViewModels, this.CertificationItemViewModels[0], this.pupil, this.selectedSubject,
                        this.MarkSystem, true);

                    if (certificationDetailsWindowViewModel != null)
                    {
                        var averageValue = certificationDetailsWindowViewModel.GetTotalAverage(this.SelectedSubject, this.CertificationItemViewModels);
                        if (!string.IsNullOrEmpty(averageValue))
                        {
                            this.SubjectCertificationAverage = Constants.OSlash + Constants.CrLf + averageValue;
                        }
                    }
                }
                else if (this.SelectedSubject.UseStandardCertificationCalculation)
                {
                    if (firstHalfYearMarks.Any())
                    {
                        this.CertificationItemViewModels[0].CalculatedValue = this.MarkSystem.GetMarkDisplayValue(
                            this.MarkSystem.GetRoundedValue(firstHalfYearMarkManager.CalculateSubjectAverage(this.SelectedSubject).Value), false);
                    }
                    else
                    {
                        this.CertificationItemViewModels[0].CalculatedValue = string.Empty;
                    }

                    if (secondHalfYearMarks.Any())
                    {
                        this.CertificationItemViewModels[1].CalculatedValue = this.MarkSystem.GetMarkDisplayValue(
                            this.MarkSystem.GetRoundedValue(secondHalfYearMarkManager.CalculateSubjectAverage(this.SelectedSubject).Value), false);
                    }
                    else
                    {
                        this.CertificationItemViewModels[1].CalculatedValue = string.Empty;
                    }

                    var certificationDetailsWindowViewModel = new CertificationDetailsWindowViewModel(
                        this.CertificationItemViewModels, this.CertificationItemViewModels[0], this.pupil, this.selectedSubject,
                        this.MarkSystem, true);

                    if (certificationDetailsWindowViewModel != null)
                    {
                        var averageValue = certificationDetailsWindowViewModel.GetTotalAverage(this.SelectedSubject, this.CertificationItemViewModels);
                        if (!string.IsNullOrEmpty(averageValue))
                        {
                            this.SubjectCertificationAverage = Constants.OSlash + Constants.CrLf + averageValue;
                        }
                    }
                }
            }

            buffer = string.Empty;
            if (this.SelectedAreaGroup != null)
            {
                var areaGroupMark = filteredMarks.CalculateAreaGroupAverage(this.SelectedAreaGroup);
                if (areaGroupMark != null)
                {
                    buffer = Constants.OSlash + Constants.CrLf +
                             this.FormatMark(areaGroupMark);
                }
            }

            this.AreaGroupAverage = buffer;
            buffer = string.Empty;
            if (this.SelectedSubjectArea != null)
            {
                var subjectAreaMark = filteredMarks.CalculateSubjectAreaAverage(this.SelectedSubjectArea);
                if (subjectAreaMark != null)
                {
                    buffer = Constants.OSlash + Constants.CrLf +
                             this.FormatMark(subjectAreaMark);
                }
            }

            this.SubjectAreaAverage = buffer;
            // Clearing the flag makes repeated calls without an intervening change, or a read of
            // PupilTestItemViewModels, skip the recomputation.
            this.isDirty = false;
        }

        /// <summary>
        /// A null subject falls back to the selection. Marks are narrowed to the year period, and
        /// then to those whose own Subject has the same Id. When both subjects are null the list is
        /// empty.
        /// </summary>
        public List<Mark> GetMarksProgressList(Subject subject)
        {
            if (subject == null)
            {
                subject = this.SelectedSubject;
            }

            var marks = this.PupilTestItemViewModels
                .Where(item => item.Period == this.SelectedYearFilterItem.Period || !this.SelectedYearFilterItem.Period.HasValue)
                .Select(item => item.Mark)
                .Where(e => e.Subject != null && subject != null && e.Subject.Id == subject.Id)
                .ToList();
            return new MarkManager(marks, this.MarkSystem).GetMarksProgress(marks);
        }

        /// <summary>
        /// Stores the progress list read by MarksProgressList and raises both chart properties; the
        /// optional subject is passed on to GetMarksProgressList.
        /// </summary>
        public void UpdateChart(Subject subject = null)
        {
            this.marksProgressList = this.GetMarksProgressList(subject);
            this.RaisePropertyChanged(() => this.MarksProgressList);
            this.RaisePropertyChanged(() => this.MarkProgressChartSeries);
        }

        public List<YearFilterItem> YearFilterItems
        {
            get => ZenmezoService.Instance.YearFilterItems;
        }

        public string SelectedYearFilterName
        {
            get { return this.SelectedYearFilterItem != null ? this.SelectedYearFilterItem.Name : string.Empty; }
        }

        /// <summary>
        /// The checked flags of the shared year filter items are reset so only the new one is
        /// checked. The choice is remembered statically, then the list is filtered and averages and
        /// chart are recomputed for the new period.
        /// </summary>
        public YearFilterItem SelectedYearFilterItem
        {
            get => this.selectedYearFilterItem;
            set
            {
                if (this.selectedYearFilterItem == value)
                {
                    return;
                }

                this.selectedYearFilterItem = value;
                selectedYearFilterItemHelper = this.selectedYearFilterItem;

                YearFilterItems.ForEach(e => e.IsChecked = false);
                this.selectedYearFilterItem.IsChecked = true;

                this.RaisePropertyChanged(() => this.SelectedYearFilterItem);
                this.RaisePropertyChanged(() => this.SelectedYearFilterName);

                this.FilterPupilTestItemViewModels();
                this.RefreshMarks();
                this.UpdateChart();
            }
        }

        void OnSelectedYearFilterItemChanged(YearFilterItem item)
        {
            this.SelectedYearFilterItem = item;
        }

        public DelegateCommand<YearFilterItem> SwitchYearFilterItemCommand =>
            this.switchYearFilterItemCommand ?? (this.switchYearFilterItemCommand =
                new DelegateCommand<YearFilterItem>(this.OnSelectedYearFilterItemChanged,
                    item => true));

        bool OnDeleteCourseTestSetCommandCanExecute()
        {
            return this.SelectedPupilTestItemViewModel != null;
        }

        bool OnEditCourseTestSetCommandCanExecute()
        {
            return this.SelectedPupilTestItemViewModel != null;
        }

        void EditCourseTestSet()
        {
            var selectedPupilTestItemViewModel = this.SelectedPupilTestItemViewModel;
            if (selectedPupilTestItemViewModel != null)
            {
                this.ShowTestSetDetailsWindow(this.courseViewModel.Pupils.ToList(), selectedPupilTestItemViewModel.TestSetType,
                    selectedPupilTestItemViewModel.TestSet);
            }
        }

        /// <summary>
        /// Opens the test set window for a new test set of the given type (or the given stored one)
        /// and reloads the pupil's marks when it was saved.
        /// </summary>
        void ShowTestSetDetailsWindow(List<PupilViewModel> pupils, TestSetType testSetType, TestSet testSet = null)
        {
            // A new test set defaults to this course, the selected subject (or none), today's date
            // and weight 1. An existing test set is edited as is.
            testSet = testSet ?? new TestSet
            {
                CourseId = this.courseViewModel.Course.Id,
                SubjectId = this.SelectedSubject?.Id,
                TestSetType = testSetType,
                Date = DateTime.Today,
                Weight = 1
            };
            var testSetWindowViewModel = new TestSetWindowViewModel(this.courseViewModel, testSet, pupils);
            var window = new TestSetWindow { DataContext = testSetWindowViewModel, Owner = Application.Current.MainWindow };
            testSetWindowViewModel.View = window;
            // Only a dialog result of true reloads the pupil's items; cancelling leaves the list
            // untouched.
            if (window.ShowDialog() == true)
            {
                this.RefreshPupilTestItemViewModels(this.SelectedPupilTestItemViewModel);
            }
        }

        bool OnAddSingleCourseTestSetCommandCanExecute()
        {
            return this.Subjects.Any();
        }

        /// <summary>
        /// A single test set is offered only for this pupil, taken from the course's pupil list by
        /// Id.
        /// </summary>
        void OnAddSingleCourseTestSetCommand()
        {
            this.ShowTestSetDetailsWindow(
                this.courseViewModel.Pupils.Where(p => p.Pupil.Id == this.pupil.Id).ToList(),
                TestSetType.Single);
        }

        bool OnAddCourseTestSetCommandCanExecute()
        {
            return this.Subjects.Any();
        }

        /// <summary>
        /// A course test set includes the pupils currently checked in the course view model.
        /// </summary>
        void OnAddCourseTestSetCommand()
        {
            this.ShowTestSetDetailsWindow(
                this.courseViewModel.Pupils.Where(p => p.IsChecked).ToList(),
                TestSetType.Course);
        }
    }
}
