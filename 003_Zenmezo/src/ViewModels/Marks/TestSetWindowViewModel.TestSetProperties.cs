using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs;
using Zenmezo.Utils.Marks;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        #region private data fields

        private void ApplyDefaultScale()
        {
            MarkScaleItem markScaleItem = MarksScaleManagerViewModel.SelectedMarkScaleItem;
            MarkScaleType type = MarkScaleType.Score;
            string markScaleTypeLabel = Global.MarkLabelAccusative;
            // Every scale type other than Fault falls back to the Score type and its
            // accusative label.
            if (markScaleItem.MarkScaleType == MarkScaleType.Fault)
            {
                type = MarkScaleType.Fault;
                markScaleTypeLabel = Global.SingleScale;
            }

            string messageText = $"{Global.WouldYouLikeToCreateTestSet} \"{markScaleTypeLabel}\"?";
            string messageTitle = markScaleTypeLabel + " " + Global.NewTestSet;
            MessageBoxResult result = DXMessageBox.Show(this.View, messageText, messageTitle, MessageBoxButton.YesNo,
                MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window);
            if (result == MessageBoxResult.Yes)
            {
                // FirstOrDefault yields null when no scale of the chosen type exists in
                // MarkScaleItems, and that null becomes the selected scale.
                MarksScaleManagerViewModel.SelectedMarkScaleItem =
                    MarksScaleManagerViewModel.MarkScaleItems.FirstOrDefault(m => m.MarkScaleType == type);
                // The scale manager is marked dirty only when the user confirms. Declining leaves
                // both the selection and the dirty state unchanged.
                MarksScaleManagerViewModel.IsDirty = true;
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// The expression-bodied getter builds a new command on every read, unlike the cached
        /// commands below.
        /// </summary>
        public DelegateCommand PrintTestSetCommand => new(() => PrintMarksWorkReport(), () => true);
        /// <summary>
        /// The command is created once on first access and cached in the field, so bindings always
        /// see the same instance.
        /// </summary>
        public DelegateCommand SaveCommand => saveCommand ??= new DelegateCommand(() => Save(), () => true);

        public DelegateCommand CancelCommand => cancelCommand ??= new DelegateCommand(() => ConfirmClose(), () => true);

        /// <summary>
        ///     Tell the view model which view it is bound to so that it can close it.
        /// </summary>
        public TestSetWindow View
        {
            get => this.view;
            set
            {
                this.view = value;
                // The display format is the mark input mask and the scale is the test set's mark
                // scale. The columns are refreshed only after both are assigned, so they
                // render with the new scale.
                this.view.DisplayFormat = MarksScaleManagerViewModel.GetMarkInputMask();
                this.view.MarkScale = MarksScaleManagerViewModel.MarkScale;
                this.view.RefreshColumns();
                // The chart's axis follows the scale's mark system.
                this.view.MarkSystem = MarksScaleManagerViewModel.MarkSystem;
                this.view.UpdateChartSettings();
            }
        }

        /// <summary>
        ///     Gets/sets the name of the test set
        /// </summary>
        public string TestSetName
        {
            get => this.testSetName;
            set
            {
                // An unchanged value returns early, so assigning the same name neither raises a
                // notification nor marks the view model dirty.
                if (this.testSetName == value)
                {
                    return;
                }

                this.testSetName = value;
                RaisePropertyChanged(() => TestSetName);
                IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether the groups panel is to be shown/hidden.
        /// </summary>
        public bool ShowGroups
        {
            get => this.showGroups;
            set
            {
                // Raising GroupsRowHeight here keeps the groups row height, which is derived from
                // ShowGroups, in step with the panel's visibility.
                if (this.showGroups == value)
                {
                    return;
                }

                this.showGroups = value;
                RaisePropertyChanged(() => ShowGroups);
                RaisePropertyChanged(() => GroupsRowHeight);
            }
        }

        /// <summary>
        ///     Returns a GridLength based it's ShowGroups property.
        /// </summary>
        public GridLength GroupsRowHeight
        {
            // The groups row is 80 pixels high when shown and collapses to zero height when
            // hidden.
            get { return ShowGroups ? new GridLength(80, GridUnitType.Pixel) : new GridLength(0); }
        }

        /// <summary>
        ///     A string applied to the MarkSet
        /// </summary>
        public string TestSetComment
        {
            get => this.testSetComment;
            set
            {
                if (this.testSetComment == value)
                {
                    return;
                }

                this.testSetComment = value;
                RaisePropertyChanged(() => TestSetComment);
                IsDirty = true;
            }
        }

        /// <summary>
        ///     The date of the test set
        /// </summary>
        public DateTime TestSetDate
        {
            get => this.testDate;
            set
            {
                if (this.testDate == value)
                {
                    return;
                }

                this.testDate = value;
                RaisePropertyChanged(() => TestSetDate);
                IsDirty = true;
            }
        }

        /// <summary>
        ///     sets the footer text as test set Average
        /// </summary>
        public string TestSetAverage
        {
            get
            {
                List<TestItemViewModel> testItemViewModels = this.TestItemViewModelsHavingMarks;
                // Average is taken over the mark values through the mark system and labelled to
                // 2 decimals. For example, mark values 4, 5 and 6 give an average of 5.
                return new MarkManager(testItemViewModels.Select(ti => ti.Mark), this.MarksScaleManagerViewModel.MarkSystem)
                    .CalculateMarksAverage(2).DisplayValue;
            }
        }

        /// <summary>
        ///     sets the footer text as test set Median.
        /// </summary>
        public string TestSetMedian
        {
            get
            {
                List<TestItemViewModel> testItemViewModels = this.TestItemViewModelsHavingMarks;
                // The median uses the same marks and mark system as the average, so the two
                // footer figures stay comparable. For example, mark values 4, 5 and 9 give a
                // median of 5.
                return new MarkManager(testItemViewModels.Select(ti => ti.Mark), this.MarksScaleManagerViewModel.MarkSystem)
                    .CalculateMarksMedian(2).DisplayValue;
            }
        }

        /// <summary>
        ///     sets the footer text as test set participants
        /// </summary>
        public string TestSetParticipants => this.TestItemViewModels.Count().ToString(CultureInfo.InvariantCulture);

        /// <summary>
        ///     set the footer text as test set statistic label (number of participants, average and median)
        /// </summary>
        public string TestSetStatisticLabel
        {
            get
            {
                // When the average label is blank or whitespace, the footer shows only the
                // participant count with a fixed suffix, leaving out the average and median.
                if (string.IsNullOrWhiteSpace(TestSetAverage))
                {
                    return Global.TestItem + " " + TestSetParticipants + " etc.";
                }

                // Reading this label evaluates the average twice (once for the check above) and
                // then the median, so each access recomputes over all test items.
                return Global.TestItem + " " + TestSetParticipants + ": " + Common.Constants.OSlash +
                       Global.Average + TestSetAverage +
                       Global.ClosingParentheses + TestSetMedian;
            }
        }

        /// <summary>
        ///     Gets/sets the weight of the test set.
        /// </summary>
        public decimal TestSetWeight
        {
            get => this.testSetWeight;
            set
            {
                if (this.testSetWeight == value)
                {
                    return;
                }

                this.testSetWeight = value;
                RaisePropertyChanged(() => TestSetWeight);
                IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether the students test items should be weighted.
        /// </summary>
        public bool IsTestSetWeighted
        {
            get => this.isTestSetWeighted;
            set
            {
                if (this.isTestSetWeighted == value)
                {
                    return;
                }

                // Turning weighting off only asks for confirmation when the weight differs from 1.
                // If the user answers anything other than Yes, the flag stays as it was and the
                // weight is left untouched.
                if (!value && this.testSetWeight != 1)
                {
                    StringBuilder sb = new();
                    sb.AppendLine(Global.IfYouWantToUnweightTestItemsPlease);
                    sb.AppendLine();
                    sb.AppendLine(Global.DoYouWantToRemoveAllWeightings);
                    if (DXMessageBox.Show(this.View, sb.ToString(), Global.AllTestItemsHaveTheSameWeight,
                            MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes,
                            MessageBoxOptions.None, FloatingMode.Window) != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    // The weight is reset through the property setter, so the change is raised and
                    // the view model is marked dirty before the flag itself flips.
                    TestSetWeight = 1;
                }

                this.isTestSetWeighted = value;
                RaisePropertyChanged(() => IsTestSetWeighted);
            }
        }

        /// <summary>
        ///     Gets/sets whether the ViewModel has unsaved changes
        /// </summary>
        protected bool IsDirty
        {
            get => this.hasUnsavedChanges;
            // The setter only stores the flag and raises no property change, so the view is not
            // notified when the dirty state changes.
            set => this.hasUnsavedChanges = value;
        }

        /// <summary>
        ///     The currently selcted NavigationSection.Subject
        /// </summary>
        public Subject SelectedSubject => this.selectedSubject;

        /// <summary>
        ///     The name representing the mark scale type selected for this test set.
        /// </summary>
        public string MarkScaleTypeName => this.MarksScaleManagerViewModel.SelectedMarkScaleItem.Name;

        /// <summary>
        ///     The MarkScaleType currently set for this TestSet.
        /// </summary>
        public AreaGroup SelectedAreaGroup
        {
            get => this.selectedAreaGroup;
            set
            {
                if (this.selectedAreaGroup == value)
                {
                    return;
                }

                this.selectedAreaGroup = value;
                // Changing the area group clears the selected subject area, because the available
                // subject areas depend on the group. The list and the selection are both re-raised
                // so the view rebinds.
                this.selectedSubjectArea = null;
                RaisePropertyChanged(() => SelectedAreaGroup);
                RaisePropertyChanged(() => SubjectAreas);
                RaisePropertyChanged(() => SelectedSubjectArea);
                IsDirty = true;
            }
        }

        #endregion
    }
}
