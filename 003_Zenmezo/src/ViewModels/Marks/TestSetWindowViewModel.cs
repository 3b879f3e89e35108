/*
 * Holds the state behind a window for editing one test set of a course: its name, comment, date,
 * weight, subject selection, mark-scale use and one test item per pupil. The constructor takes the
 * course view model, an optional stored test set and the list of all pupils. When a stored set is
 * given, its values go straight into the backing fields, so no change notifications fire.
 * MissingPupils and DeletablePupils both read testItems to split pupils into those without an item
 * and those with one, and each read sets a flag the view can bind to. ExportMarks passes the whole
 * view model to an Excel report and offers to open the file it wrote.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs;
using Zenmezo.Reports.ExcelReports;
using Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        private readonly Course course;
        private readonly CourseViewModel courseViewModel;
        private readonly List<PupilViewModel> allPupils;
        private readonly TestSet testSet;
        private DelegateCommand cancelCommand;
        private bool isMarksScaleManagerUsed = false;
        private bool isTestSetWeighted = false;
        private MarksScaleManagerViewModel marksScaleManager;
        private DelegateCommand saveCommand;
        private AreaGroup selectedAreaGroup;
        private Subject selectedSubject;
        private SubjectArea selectedSubjectArea;
        private TestItemViewModel selectedTestItem;
        private bool showGroups = false;
        private List<TestItemViewModel> testItems;
        private string testSetComment;
        private DateTime testDate;
        private string testSetName;
        private decimal testSetWeight = 0m;
        private DateTime startOfSchoolYear;
        private DateTime endOfSchoolYear;
        private TestSetWindow view;
        private bool hasMissingTestItems = false;
        private bool hasDeletableTestItems = false;
        private List<TestItemViewModel> removedItems;
        /// <summary>
        /// Scratch list of pupils that already have a test item; it is refilled on every read of
        /// MissingPupils.
        /// </summary>
        private List<PupilViewModel> missingPupilsCache;
        private ObservableCollection<PupilViewModel> missingPupils;
        private ObservableCollection<PupilViewModel> deletablePupils;
        private DelegateCommand<PupilViewModel> addPupilToTestSetCommand;
        private DelegateCommand importMarksCommand;
        private DelegateCommand<TableView> exportMarksCommand;
        private DelegateCommand addAllPupilsCommand;
        private DelegateCommand<PupilViewModel> removePupilCommand;
        private bool busyState;
        private string busyMessageText;
        private DelegateCommand switchMarkScaleTypeCommand;
        private bool hasUnsavedChanges;

        public TestSetWindowViewModel(CourseViewModel courseViewModel, TestSet testSet, List<PupilViewModel> pupils)
        {
            course = courseViewModel.Course;
            this.courseViewModel = courseViewModel;
            this.testSet = testSet;
            allPupils = pupils;
            removedItems = new List<TestItemViewModel>();
            // The end is one year after the start, minus a day, so a year starting on the first of
            // a month ends on the last day of the month before, one year later.
            StartOfSchoolYear = course.FirstDayOfSchoolYear;
            DateTime tmpEndOfSchoolYear = StartOfSchoolYear;
            tmpEndOfSchoolYear = tmpEndOfSchoolYear.AddYears(1);
            EndOfSchoolYear = tmpEndOfSchoolYear.AddDays(-1);
            // Registers this instance with the default messenger so messages of these two types
            // reach its handlers.
            Messenger.Default.Register<WaitingMessageContext>(this, HandleScoreChanged);
            Messenger.Default.Register<EndWaitingContext>(this, HandleMarkValueChanged);
            // Without a stored set, the fields keep their defaults: weight 0, an unset date,
            // unweighted and no mark scale.
            if (testSet != null)
            {
                // initializes a test set by db stored data
                testSetComment = testSet.Comment;
                testSetName = testSet.Name;
                // The stored weight is the test set's weight.
                testSetWeight = testSet.Weight;
                // A stored set without a date opens dated today.
                testDate = testSet.Date ?? DateTime.Today;

                selectedSubject = Subjects.FirstOrDefault(c => c.Id == testSet.SubjectId);
                selectedSubjectArea = SubjectAreas.FirstOrDefault(c => c.Id == testSet.SubjectAreaId);
                // The area group is only looked up when the stored subject area was found;
                // otherwise it stays null.
                if (selectedSubjectArea != null)
                {
                    selectedAreaGroup = AreaGroups.FirstOrDefault(p => p.Id == selectedSubjectArea.AreaGroupId);
                }

                // A weight other than 1 makes the test set count as weighted.
                isTestSetWeighted = testSetWeight != 1.0m;
                // A test set stored with a mark scale reopens with the scale in use.
                isMarksScaleManagerUsed = testSet.MarkScaleId.HasValue;
            }
        }

        /// <summary>
        /// Plain pass-through with no change notification, so the view only sees the value set in
        /// the constructor.
        /// </summary>
        public DateTime StartOfSchoolYear
        {
            get => startOfSchoolYear;
            set => startOfSchoolYear = value;
        }

        public DateTime EndOfSchoolYear
        {
            get => endOfSchoolYear;
            set => endOfSchoolYear = value;
        }

        public bool HasMissingTestItems
        {
            get => hasMissingTestItems;
            set
            {
                // Raises the change only when the value actually changes, so repeated reads of
                // MissingPupils do not flood the view.
                if (hasMissingTestItems == value) return;
                hasMissingTestItems = value;
                RaisePropertyChanged(() => HasMissingTestItems);
            }
        }

        public bool HasDeletableTestItems
        {
            get => hasDeletableTestItems;
            set
            {
                if (hasDeletableTestItems == value) return;
                hasDeletableTestItems = value;
                RaisePropertyChanged(() => HasDeletableTestItems);
            }
        }

        public ObservableCollection<PupilViewModel> MissingPupils
        {
            // Every read rebuilds the list from testItems, so testItems must be set before this
            // property is read.
            get
            {
                if (missingPupils == null)
                    missingPupils = new ObservableCollection<PupilViewModel>();
                else
                    missingPupils.Clear();
                if (missingPupilsCache == null)
                    missingPupilsCache = new List<PupilViewModel>();
                else
                    missingPupilsCache.Clear();
                foreach (var testitem in testItems)
                {
                    if (testitem.PupilViewModel != null) missingPupilsCache.Add(testitem.PupilViewModel);
                }


                // Replaces the collection created above, so each read returns a new instance
                // sorted by last name.
                missingPupils = new ObservableCollection<PupilViewModel>(allPupils.OrderBy(p => p.LastName).ToList());
                foreach (var pupil in missingPupilsCache)
                {
                    // Pupils are matched by Pupil.Id rather than by reference. For example, with
                    // three pupils and items for one of them, two remain and HasMissingTestItems
                    // becomes true.
                    var found = missingPupils.FirstOrDefault(p => p.Pupil.Id == pupil.Pupil.Id);
                    if (found != null)
                    { _ = missingPupils.Remove(found); }
                }
                HasMissingTestItems = missingPupils.Count > 0;
                return missingPupils;
            }
        }

        public ObservableCollection<PupilViewModel> DeletablePupils
        {
            get
            {
                // Built only on the first read; later reads return the same collection and only
                // recompute the flag.
                if (deletablePupils == null)
                {
                    deletablePupils = new ObservableCollection<PupilViewModel>(allPupils.OrderBy(p => p.LastName)
                                                                                        .ToList());
                    // Test items with no pupil view model get a placeholder pupil that carries
                    // only the item's PupilId.
                    var testItemsWithoutPupils = testItems.Where(c => c.PupilViewModel == null).ToList();
                    var pupils = testItems.Where(c => c.PupilViewModel != null)
                                          .Select(c => c.PupilViewModel)
                                          .ToList();
                    foreach (var t in testItemsWithoutPupils)
                    {
                        var f = new PupilViewModel(new Pupil());
                        f.Pupil.Id = t.PupilId;
                        // The placeholder is attached to the item itself, so later reads of
                        // MissingPupils match it by Id and drop that pupil.
                        t.PupilViewModel = f;
                        pupils.Add(f);
                    }
                    // The result lists pupils from items in testItems order, followed by the
                    // placeholders.
                    deletablePupils = new ObservableCollection<PupilViewModel>(pupils);

                }
                HasDeletableTestItems = deletablePupils.Count > 0;
                return deletablePupils;
            }
        }

        public DelegateCommand<PupilViewModel> AddPupilToTestSetCommand
        {
            get
            {
                // Commands are created on first access and the same instance is returned
                // afterwards, which keeps bindings stable.
                if (addPupilToTestSetCommand == null) addPupilToTestSetCommand = new DelegateCommand<PupilViewModel>(AddPupilToTestSet);
                return addPupilToTestSetCommand;
            }
        }

        public DelegateCommand ImportMarksCommand
        {
            get
            {
                // The can-execute check always returns true, so importing is never disabled.
                if (importMarksCommand == null) importMarksCommand = new DelegateCommand(ImportPupilsFromClipboard, () => true);
                return importMarksCommand;
            }
        }

        public DelegateCommand<TableView> ExportMarksCommand
        {
            get
            {
                if (exportMarksCommand == null) exportMarksCommand = new DelegateCommand<TableView>(ExportMarks);
                return exportMarksCommand;
            }
        }

        private void ExportMarks(TableView tableView)
        {
            // The report receives this view model and reads the test set data from it.
            var excelExportReport = new TestSetExcelReport(this);
            try
            {
                excelExportReport.CreateExcelReport();
                // The user is only asked to open the file when the report set a file name.
                if (excelExportReport.FileName != null)
                    if (MessageBox.Show(Properties.Resources.OpenExportedFile, Properties.Resources.OpenFile, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        _ = Process.Start(excelExportReport.FileName);
            }
            catch (Exception e)
            {
                // Any failure during the export or while opening the file ends here, with a
                // message built from the file name (which may be null) and the exception text.
                _ = DXMessageBox.Show(Properties.Resources.ErrorExportingToExcel + excelExportReport.FileName + Properties.Resources.ErrorExportingToExcel1 + e.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
