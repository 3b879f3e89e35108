using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;
using Zenmezo.DataAccess.Services;
using Zenmezo.Utils;
using Singletons;
using Cyterix.Wpf.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Charts;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        private void ConfirmRemovePupil(PupilViewModel pupilVM)
        {
            if (pupilVM == null) return;

            // testItemVM may be null when no entry matches; the removal below then works on null,
            // and the pupil is still moved to the missing list.
            var testItemVM = testItems.FirstOrDefault(item => item.PupilViewModel == pupilVM);
            if (MessageBox.Show(Language.Dictionary.AskBeforeTogglePupil, Language.Dictionary.Warning, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // IsBusy is set here and is not reset anywhere in this method.
                IsBusy = true;
                testItems.Remove(testItemVM);
                missingPupils.Add(pupilVM);
                deletablePupils.Remove(pupilVM);
                // The guard keeps removedItems free of duplicates when the same entry is taken off
                // more than once.
                if (!removedItems.Contains(testItemVM))
                {
                    removedItems.Add(testItemVM);
                }
                HasChanges = true;
                RaisePropertyChanged(() => TestItemViewModels);
                RaisePropertyChanged(() => MissingPupils);
                RaisePropertyChanged(() => DeletablePupils);
                HasChanges = true;
            }
        }

        public bool IsBusy
        {
            get => busyState;
            set
            {
                if (value.Equals(busyState)) return;
                busyState = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public string BusyMessage
        {
            get => busyMessageText;
            set
            {
                if (value == busyMessageText) return;
                busyMessageText = value;
                RaisePropertyChanged(() => BusyMessage);
            }
        }

        public string ScoreInputMask
        {
            get
            {
                // Physical tests take their score mask from the mark score service. All other test
                // types use the fixed mask "d5".
                if (IsPhysicalType())
                {
                    return MarksScaleManagerViewModel.NumericScaleMask(marksScaleManager.MarkScoreService);
                }
                else return "d5";
            }
        }

        public string MarkInputMask => marksScaleManager.NumericScaleMask();


        private void HandleScoreChanged(WaitingMessageContext e)
        {
            HasChanges = true;
            RaisePropertyChanged(() => ShowTestItemViewModelsHavingMarksGrouped);
        }

        private void HandleMarkValueChanged(EndWaitingContext e)
        {
            HasChanges = true;
            RaisePropertyChanged(() => ShowTestItemViewModelsHavingMarksGrouped);
        }


        public string TestSetTypeName => testSet.TestSetType.ToString();

        public TestSetType TestSetType => testSet.TestSetType;

        public string CourseName => courseViewModel.Name;

        public string SchoolYearDisplayName => courseViewModel.SchoolYearDisplayName;

        public string TestSetWindowTitle
        {
            get
            {
                switch (TestSetType)
                {
                    case TestSetType.MathematicsTest: return Language.Dictionary.TestSideMathematics;
                    case TestSetType.GermanTest: return Language.Dictionary.TestSideGerman;
                    case TestSetType.PhysicalTest: return Language.Dictionary.TestSidePhysics;
                    // Test types not listed here get an empty window title.
                    default: return string.Empty;
                }
            }
        }

        public MarksScaleManagerViewModel MarksScaleManagerViewModel
        {
            get
            {
                if (marksScaleManager == null)
                {
                    marksScaleManager = new MarksScaleManagerViewModel(testSet, this);
                    marksScaleManager.OnMarkScaleChanged += OnMarkScaleChanged;

                    // Building the manager also sets HasChanges, so the first read of this
                    // property marks the window as changed whenever the test set already has a
                    // mark scale id.
                    HasChanges = testSet.MarkScaleId.HasValue;
                }
                return marksScaleManager;
            }
        }

        public TestItemViewModel SelectedTestItemViewModel
        {
            get => selectedTestItem;
            set
            {
                // Only the selected entry is flagged for review, so the flag is cleared on the old
                // selection before the new one is set.
                if (selectedTestItem != null)
                {
                    selectedTestItem.IsValueToReview = false;
                }
                selectedTestItem = value;
                if (selectedTestItem != null)
                {
                    selectedTestItem.IsValueToReview = true;
                }

                RaisePropertyChanged(() => SelectedTestItemViewModel);
            }
        }

        public List<TestItemViewModel> TestItemViewModels
        {
            get
            {
                if (testItems == null)
                {
                    // A protected test set gets one new, unsaved entry per pupil in allPupils,
                    // built only in memory.
                    if (testSet.IsProtected)
                    {
                        //When TestSet is protected the TestItemViewModels are not in database
                        testItems = new List<TestItemViewModel>();

                        foreach (PupilViewModel pupilVM in allPupils)
                        {
                            //Create "empty" TestItem
                            var item = TestItem.New();
                            item.PupilId = pupilVM.Id;

                            //Instantiate TestItemViewModel with this TestItem
                            TestItemViewModel testItemVM = new TestItemViewModel(this, item, MarksScaleManagerViewModel, IsPhysicalType());
                            testItemVM.TestSet = testSet;
                            testItemVM.PupilViewModel = pupilVM;
                            testItemVM.CourseId = course.Id;
                            testItemVM.IsTestSetProtected = testSet.IsProtected;

                            //Put the TestItemViewModel to the list
                            testItems.Add(testItemVM);
                        }
                    }
                    else
                    {

                        //Create all TestItemViewModels for all pupils          
                        using (var uow = UnitOfWorkFactory.Create())
                        {
                            var loadedTestItems = uow.TestItemRepository.GetAllForTestSet(testSet);

                            testItems = loadedTestItems
                                .Select(ti => new TestItemViewModel(this, ti, MarksScaleManagerViewModel, IsPhysicalType()))
                                .ToList();

                            //Search pupil corresponding to TestItem
                            foreach (var testItemVM in testItems)
                            {
                                // Entries whose pupil is not attached get their pupil from the
                                // pupil table. If it is not found there, the id is shown as the
                                // name and the gender is left empty.
                                if (testItemVM.PupilViewModel == null)
                                {
                                    //The pupil is not registered anymore.
                                    //Find the pupil in DB
                                    var pupil = DatabaseExtension.Pupils.FirstOrDefault(p => p.Id == testItemVM.PupilId);

                                    if (pupil != null)
                                    {
                                        testItemVM.PupilViewModel = new PupilViewModel(pupil);
                                    }
                                    else
                                    {
                                        //Sometimes the pupliId is unknown. It's not problem, so far.
                                        testItemVM.PupilName = testItemVM.PupilId.ToString();

                                        testItemVM.Gender = null;
                                    }
                                }
                            }
                        }
                    }
                }

                // The list is built once and cached, but it is sorted again on every read. Each
                // read therefore returns a new list, and the sort follows the current settings.
                return SortTestItems(testItems);
            }
        }
        /// <summary>
        /// Last name sorts first and first name breaks ties, but only if each setting parses as a
        /// ListSortDirection (case-insensitive). Settings that do not parse are skipped, and if
        /// neither parses, the original order is kept.
        /// </summary>
        private List<TestItemViewModel> SortTestItems(IEnumerable<TestItemViewModel> itemList)
        {
            var sortingList = new List<SortInfo<TestItemViewModel>>();

            // Sort by LastName
            if (Enum.TryParse(Settings.TestPageSortListUser.LastNameSort, true, out ListSortDirection tmpSortLastNameDirection))
            {
                var sortLastNameInfo = new SortInfo<TestItemViewModel>();
                sortLastNameInfo.SortKeySelector = vm => vm.LastName;
                sortLastNameInfo.SortDirection = tmpSortLastNameDirection;
                sortingList.Add(sortLastNameInfo);
            }

            // Sort by FirstName
            if (Enum.TryParse(Settings.TestPageSortListUser.FirstNameSort, true, out ListSortDirection tmpSortFirstNameDirection))
            {
                var sortFirstNameInfo = new SortInfo<TestItemViewModel>();
                sortFirstNameInfo.SortKeySelector = vm => vm.FirstName;
                sortFirstNameInfo.SortDirection = tmpSortFirstNameDirection;
                sortingList.Add(sortFirstNameInfo);
            }

            // Sorting itemList by defined sortingList
            return sortingList.Any() ? itemList.OrderByMultiple(sortingList.ToArray()).ToList() : itemList.ToList();
        }

        /// <summary>
        /// Only entries whose mark has a MarkNumber count. Entries are grouped by the mark's
        /// GroupId, and each group becomes one chart point whose label comes from FormatLabel and
        /// whose value is the group size. For example, three pupils in one group and one in another
        /// give two points with values 3 and 1.
        /// </summary>
        public List<SeriesPoint> TestItemViewModelsHavingMarksGrouped => TestItemViewModels
            .Where(testItem => testItem.Mark?.MarkNumber != null)
            .GroupBy(testItem => testItem.Mark.GroupId)
            .Select(group => new SeriesPoint((string)FormatLabel(group.Key), group.Count()))
            .ToList();
        
        private string FormatLabel (int entryId)
        {
            return MarksScaleManagerViewModel.GetMakScaleResultForMarkNumber(entryId, MarksScaleManagerViewModel.MarkScaleViewModel.MarkNumbersAndResultsForTestItem);
        }

        public List<TestItemViewModel> TestItemViewModelsHavingMarks => TestItemViewModels.Where(testItem => testItem.Mark?.MarkNumber != null).ToList();

        /// <summary>
        /// The command can only run while HasChanges is false, so the mark scale type cannot be
        /// switched while there are unsaved edits. DelegateCommand evaluates this when the UI
        /// requeries it, so a change to HasChanges may need a requery to show.
        /// </summary>
        public DelegateCommand SwitchMarkScaleTypeCommand => closeCommand ?? (closeCommand = new DelegateCommand(() => MarksScaleManagerViewModel.SwitchMarkScaleType(), () => HasChanges == false));
    }
}
