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
            if (MessageBox.Show(Global.AskBeforeTogglePupil, Global.Warning, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
                IsDirty = true;
                RaisePropertyChanged(() => TestItemViewModels);
                RaisePropertyChanged(() => MissingPupils);
                RaisePropertyChanged(() => DeletablePupils);
                IsDirty = true;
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
                // With the mark scale in use the score mask comes from the mark score service.
                // Otherwise the fixed mask "d5" is used.
                if (IsMarksScaleManagerUsed)
                {
                    return marksScaleManager.MarkScoreService.GetScoreInputMask();
                }
                else return "d5";
            }
        }

        public string MarkInputMask => marksScaleManager.GetMarkInputMask();


        private void HandleScoreChanged(WaitingMessageContext e)
        {
            IsDirty = true;
            RaisePropertyChanged(() => TestItemViewModelsHavingMarksGrouped);
        }

        private void HandleMarkValueChanged(EndWaitingContext e)
        {
            IsDirty = true;
            RaisePropertyChanged(() => TestItemViewModelsHavingMarksGrouped);
        }


        public string TestSetTypeName => testSet.TestSetType.ToString();

        public TestSetType TestSetType => testSet.TestSetType;

        public string CourseName => courseViewModel.Name;

        public string SchoolYearDisplayName => courseViewModel.SchoolYearDisplayName;

        public string TestSetWindowTitle
        {
            get
            {
                // Test types without a text get an empty window title.
                return TestSetType.AsString();
            }
        }

        public MarksScaleManagerViewModel MarksScaleManagerViewModel
        {
            get
            {
                if (marksScaleManager == null)
                {
                    marksScaleManager = new MarksScaleManagerViewModel(testSet, View);
                    marksScaleManager.OnMarkScaleChanged += OnMarkScaleChanged;

                    // Building the manager also sets IsDirty, so the first read of this
                    // property marks the window as changed whenever the test set already has a
                    // mark scale id.
                    IsDirty = testSet.MarkScaleId.HasValue;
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
                    selectedTestItem.IsSelected = false;
                }
                selectedTestItem = value;
                if (selectedTestItem != null)
                {
                    selectedTestItem.IsSelected = true;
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
                    // A new test set gets one new, unsaved entry per pupil in allPupils,
                    // built only in memory.
                    if (testSet.Id == Guid.Empty)
                    {
                        //When TestSet is new the TestItemViewModels are not in database
                        testItems = new List<TestItemViewModel>();

                        foreach (PupilViewModel pupilVM in allPupils)
                        {
                            //Create "empty" TestItem
                            var item = new TestItem();
                            item.PupilId = pupilVM.Pupil.Id;

                            //Instantiate TestItemViewModel with this TestItem
                            TestItemViewModel testItemVM = new TestItemViewModel(this, item, MarksScaleManagerViewModel, IsMarksScaleManagerUsed);
                            testItemVM.TestSet = testSet;
                            testItemVM.PupilViewModel = pupilVM;
                            testItemVM.Course = course;

                            //Put the TestItemViewModel to the list
                            testItems.Add(testItemVM);
                        }
                    }
                    else
                    {

                        //Create all TestItemViewModels for all pupils          
                        using (var uow = UnitOfWorkFactory.Create())
                        {
                            var loadedTestItems = uow.TestItemRepository.GetBy(testSet);

                            testItems = loadedTestItems
                                .Select(ti => new TestItemViewModel(this, ti, MarksScaleManagerViewModel, IsMarksScaleManagerUsed) { TestSet = testSet, Course = course })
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
                                    var pupil = uow.PupilRepository.Get(testItemVM.PupilId);

                                    if (pupil != null)
                                    {
                                        testItemVM.PupilViewModel = new PupilViewModel(pupil);
                                    }
                                    else
                                    {
                                        //Sometimes the pupliId is unknown. It's not problem, so far.
                                        testItemVM.PupilFullName = testItemVM.PupilId.ToString();

                                        testItemVM.PupilGender = null;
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
            if (Enum.TryParse(Properties.Settings.Default.SortPupilsBy, true, out ListSortDirection tmpSortLastNameDirection))
            {
                var sortLastNameInfo = new SortInfo<TestItemViewModel>();
                sortLastNameInfo.Field = vm => vm.PupilViewModel?.LastName;
                sortLastNameInfo.Direction = tmpSortLastNameDirection;
                sortingList.Add(sortLastNameInfo);
            }

            // Sort by FirstName
            if (Enum.TryParse(Properties.Settings.Default.SegundoSortPupilsBy, true, out ListSortDirection tmpSortFirstNameDirection))
            {
                var sortFirstNameInfo = new SortInfo<TestItemViewModel>();
                sortFirstNameInfo.Field = vm => vm.PupilViewModel?.Name;
                sortFirstNameInfo.Direction = tmpSortFirstNameDirection;
                sortingList.Add(sortFirstNameInfo);
            }

            // Sorting itemList by defined sortingList
            return sortingList.Any() ? itemList.OrderByMultiple(sortingList.ToArray()).ToList() : itemList.ToList();
        }

        /// <summary>
        /// Only entries whose mark has a display value count. Entries are grouped by the mark's
        /// whole value, and each group becomes one chart point whose label comes from FormatLabel and
        /// whose value is the group size. For example, three pupils in one group and one in another
        /// give two points with values 3 and 1.
        /// </summary>
        public List<SeriesPoint> TestItemViewModelsHavingMarksGrouped => TestItemViewModels
            .Where(testItem => !string.IsNullOrEmpty(testItem.Mark?.DisplayValue))
            .GroupBy(testItem => (int)testItem.Mark.Value)
            .Select(group => new SeriesPoint(FormatLabel(group.Key), group.Count()))
            .ToList();
        
        private string FormatLabel (int entryId)
        {
            return MarksScaleManagerViewModel.MarkSystem.MarkValueToString(entryId, false);
        }

        public List<TestItemViewModel> TestItemViewModelsHavingMarks => TestItemViewModels.Where(testItem => !string.IsNullOrEmpty(testItem.Mark?.DisplayValue)).ToList();

        /// <summary>
        /// The command can only run while IsDirty is false, so the mark scale type cannot be
        /// switched while there are unsaved edits. DelegateCommand evaluates this when the UI
        /// requeries it, so a change to IsDirty may need a requery to show.
        /// </summary>
        public DelegateCommand SwitchMarkScaleTypeCommand => switchMarkScaleTypeCommand ?? (switchMarkScaleTypeCommand = new DelegateCommand(() => (MarksScaleManagerViewModel.IsTypeFault ? MarksScaleManagerViewModel.SwitchTypeScoreCommand : MarksScaleManagerViewModel.SwitchTypeFaultCommand).Execute(null), () => IsDirty == false));
    }
}
