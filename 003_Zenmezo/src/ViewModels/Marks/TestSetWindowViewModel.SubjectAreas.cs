/*
 * Adds the mark-mode switch and the subject, area group and subject area pickers to the test set
 * window view model. Turning the scale manager on may ask for confirmation and then runs
 * OnMarkScaleChanged. That method recalculates each item's mark, refreshes the view and raises the
 * header, input mask and scale type notifications. The picker lists are rebuilt from
 * MarkSystemBase on every read, narrowed by the current selections and sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.TreeList;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils.Marks;
using System.Windows;
using DevExpress.Mvvm;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Backed by the isMarksScaleManagerUsed field; every test item is switched to the same mode
        /// whenever this changes.
        /// </summary>
        public bool IsMarksScaleManagerUsed 
        { 
            get { return isMarksScaleManagerUsed; } 
            set 
            {
                // The equality guard ends the recursive reset below after one pass and skips the
                // prompt when the same value is set again.
                if (isMarksScaleManagerUsed == value)
                    return;
                isMarksScaleManagerUsed = value;
                if (testItems != null)
                {
                    // When testItems is null, only the field and the notifications change, and no
                    // prompt is shown.
                    testItems.ForEach(UpdateItemVisibility);

                    // The warning appears only when switching on and some item holds a typed mark;
                    // switching off never prompts. Switching on recalculates every item against the
                    // scale, which replaces the typed marks once confirmed.
                    if (isMarksScaleManagerUsed)
                    {
                        if (testItems.Any(taivm => !string.IsNullOrEmpty(taivm.MarkDisplayValue)))
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine(Global.Warning);
                            sb.AppendLine(Global.TypedMarksWillBeReplaced);
                            // Only an OK result keeps the scale manager on; any other result falls
                            // through to the reset.
                            if (DXMessageBox.Show(View, sb.ToString(), Global.Warning, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner) != MessageBoxResult.OK)
                            {
                                // Going back through the setter restores each item's mode and
                                // raises the notifications itself, so this branch returns without
                                // raising them again.
                                IsMarksScaleManagerUsed = false;
                                return;
                            }
                        }

                        // It passes null args, and OnMarkScaleChanged never reads its parameters.
                        OnMarkScaleChanged(this, null);
                    }
                }
                RaisePropertyChanged(() => IsMarksScaleManagerUsed);
                RaisePropertyChanged(() => ScoreColumnHeader);
            }
        }

        public string ScoreColumnHeader
        {
            // The header follows the type of the test set's mark scale.
            get { return marksScaleManager.ScoreColumnHeader; }
        }

        public SubjectArea SelectedSubjectArea 
        { 
            get { return selectedSubjectArea; }
            set 
            { 
                // Setting null clears the area but leaves the group as it was, and IsDirty is
                // still set.
                if (selectedSubjectArea == value) 
                    return;
                selectedSubjectArea = value;
                // The group follows the area only when an area is selected; the group is set
                // through its field so its own setter logic is skipped.
                if (selectedSubjectArea != null)
                {
                    // This yields null when no group in the subject-filtered AreaGroups list has
                    // the area's group id.
                    selectedAreaGroup = AreaGroups.FirstOrDefault(item => item.Id == selectedSubjectArea.AreaGroupId);
                }
                RaisePropertyChanged(() => SelectedSubjectArea);
                RaisePropertyChanged(() => SelectedAreaGroup);
                IsDirty = true;
            }
        }
        /// <summary>
        /// It is kept in the base class's property storage and is written as a side effect of
        /// reading AreaGroups.
        /// </summary>
        public bool AreaGroupVisible
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public List<Zenmezo.DataAccess.Entities.Subject> Subjects
        {
            // A new list is built on each read, so a caller holding an earlier list does not see
            // later changes.
            get { return MarkSystemBase.GetSubjects().Where(MatchesSubject).OrderBy(item => item.Name).ToList(); }
        }

        public List<AreaGroup> AreaGroups
        {
            get
            {
                List<AreaGroup> list;
                // With no subject selected, every group is listed and AreaGroupVisible is left
                // unchanged; otherwise the filtered result shows or hides the group picker.
                if (SelectedSubject == null)
                {
                    list = MarkSystemBase.GetAreaGroups().OrderBy(item => item.Name).ToList();
                }
                else
                {
                    list = MarkSystemBase.GetAreaGroups().Where(MatchesCourseAreaGroup).OrderBy(item => item.Name).ToList();
                    AreaGroupVisible = list.Any();
                }
                return list;
            }
        }

        public List<SubjectArea> SubjectAreas
        {
            get
            {
                // Each filter applies only when its selection exists; for example, subject 3 with
                // group 7 keeps only areas with SubjectId 3 and AreaGroupId 7.
                IQueryable<SubjectArea> iqSa = MarkSystemBase.GetSubjectAreas().AsQueryable();
                if (SelectedSubject != null)
                {
                    iqSa = iqSa.Where(item => item.SubjectId == SelectedSubject.Id);
                }
                if (SelectedAreaGroup != null)
                {
                    iqSa = iqSa.Where(item => item.AreaGroupId == SelectedAreaGroup.Id);
                }
                return iqSa.OrderBy(item => item.Name).ToList();
            }
        }

        public void OnMarkScaleChanged(object sender, EventArgs args)
        {
            // Marks are recalculated before the view refresh so the grid redraws with the new
            // values.
            TestItemViewModels.ForEach(item => item.UpdateMark());
            View.RefreshData();
            RaisePropertyChanged(() => ScoreColumnHeader);
            RaisePropertyChanged(() => ScoreInputMask);
            RaisePropertyChanged(() => MarkScaleTypeName);
        }

        public void RaiseStatisticChanged()
        {
            // Only notifications are raised here; bound controls then read these properties again.
            RaisePropertyChanged(() => TestItemViewModelsHavingMarks);
            RaisePropertyChanged(() => TestItemViewModelsHavingMarksGrouped);
            RaisePropertyChanged(() => TestSetStatisticLabel);
        }
    }
}
