/*
 * Wraps a SubjectArea entity, reached through the base Item, as a grid row whose area group is
 * chosen from a collection the owner supplies. Setting AreaGroup copies the group's name and
 * weight into this row, stores the group's Id as a nullable key on the entity and marks the row
 * dirty. SelectAreaGroup picks a group by name and stores the same key. Weight edits are written
 * onto the group object and passed to the owning MarksOptionViewModel. The owner must assign
 * AllAreaGroups and MarksOptionViewModel for the group list and refresh to work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.ViewModels;
using Zenmezo.DataAccess.Entities;
using System.Collections.ObjectModel;

namespace Zenmezo.Dialogs.Options
{
    /// <summary>
    /// view model of a item in a grid.
    /// </summary>
    public class SubjectAreaItemViewModel : ItemViewModelBase<SubjectAreaItemViewModel, SubjectArea>
    {

        #region dependent data
        /// <summary>
        /// The selected group; while it is null, AreaGroupWeight falls back to the local
        /// areaGroupWeight field.
        /// </summary>
        private AreaGroup areaGroup;
        private Subject subject;
        private string areaGroupName;
        private int areaGroupWeight = 0;
        private MarksOptionViewModel marksOptionViewModel;
        #endregion

        #region constructors
        public SubjectAreaItemViewModel()
        {
        }
        #endregion

        #region properties

        #region subjectArea-properties
        public Subject Subject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }
        public AreaGroup AreaGroup
        {
            get
            {
                return areaGroup;
            }
            set
            {
                if (areaGroup == value) { return; }
                areaGroup = value;
                // Name and weight go through their own setters so bindings are notified; clearing
                // the group resets them to empty and 0.
                AreaGroupName = value == null ? string.Empty : value.Name;
                AreaGroupWeight = value == null ? 0 : value.Weight;
                // Clearing the group stores null rather than an empty Guid.
                Item.AreaGroupId = value == null ? (Guid?)null : (Guid?)(value.Id);
                RaisePropertyChanged(() => AreaGroup);
                IsDirty = true;
            }
        }
        public string AreaGroupName
        {
            get
            {
                return areaGroupName;
            }
            set
            {
                if (areaGroupName == value) { return; }
                areaGroupName = value;
                // Renames the referenced AreaGroup object itself, not only this row's copy of the
                // name.
                if (AreaGroup != null) AreaGroup.Name = value;
                RaisePropertyChanged(() => AreaGroupName);
            }
        }
        public int AreaGroupWeight
        {
            get
            {
                // With a group set this returns the group's live weight, so it can differ from the
                // local field: field 0 and group weight 3 give 3.
                return areaGroup == null ? areaGroupWeight : areaGroup.Weight;
            }
            set
            {
                // The comparison uses the local field, not the getter: with field 0 and group
                // weight 3, setting 3 still proceeds, writes 3 back and refreshes the owner.
                if (areaGroupWeight == value) { return; }
                areaGroupWeight = value;
                if (AreaGroup != null)
                {
                    AreaGroup.Weight = areaGroupWeight;
                }
                RaisePropertyChanged(() => AreaGroupWeight);
                // The owner is told to refresh its groups; this is skipped when no owner is
                // attached.
                if (MarksOptionViewModel != null)
                {
                    MarksOptionViewModel.RefreshAreaGroups();
                }
            }
        }
        public string Name
        {
            get
            {
                return Item.Name;
            }
            set
            {
                // Unlike AreaGroup, edits to Name, Abbreviation and Weight update the entity and
                // notify but do not set IsDirty here.
                if (Item.Name == value) { return; }
                Item.Name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Abbreviation
        {
            get
            {
                return Item.Abbreviation;
            }
            set
            {
                if (Item.Abbreviation == value) { return; }
                Item.Abbreviation = value;
                RaisePropertyChanged(() => Abbreviation);
            }
        }

        public int Weight
        {
            get
            {
                return Item.Weight;
            }
            set
            {
                if (Item.Weight == value) { return; }
                Item.Weight = value;
                RaisePropertyChanged(() => Weight);
            }
        }
        public List<AreaGroupItemViewModel> AreaGroups
        {
            get
            {
                // Returns an empty list rather than null before AllAreaGroups is assigned.
                if (AllAreaGroups == null)
                {
                    return new List<AreaGroupItemViewModel>();
                }
                // Unnamed groups are dropped and the rest are sorted by name into a new list on
                // each read, so bindings see changes only when AreaGroups is raised again.
                return AllAreaGroups
                                    .Where(c => c.Name != null)
                                    .OrderBy(c => c.Name)
                                    .ToList();

            }
        }

        public ObservableCollection<AreaGroupItemViewModel> AllAreaGroups
        {
            get;
            set;
        }
        public MarksOptionViewModel MarksOptionViewModel
        {
            get
            {
                return marksOptionViewModel;
            }
            set
            {
                marksOptionViewModel = value;
            }
        }

        #endregion

        #endregion
        #region public methods
        public void SelectAreaGroup(string name)
        {
            // The lookup uses the filtered list, so a null or unknown name leaves the selection
            // unchanged; with duplicate names, the first one after sorting wins.
            AreaGroupItemViewModel currentAreaGroup = AreaGroups.FirstOrDefault(c => c.Name == name);
            if (currentAreaGroup != null)
            {
                // Assigns the field directly, skipping the AreaGroup setter, so AreaGroupName and
                // the local weight are not updated; the AreaGroupWeight getter still reads the new
                // group's weight.
                areaGroup = currentAreaGroup.Item;
                Item.AreaGroupId = (Guid?)(currentAreaGroup.Item.Id);
                RaisePropertyChanged(() => AreaGroup);
                IsDirty = true;
            }
        }
        #endregion

        #region public methods
        public void RaiseAreaGroupsChanged()
        {
            // AreaGroupWeight is raised as well, because its getter reads the current group's
            // weight, which may have changed.
            RaisePropertyChanged(() => AreaGroups);
            RaisePropertyChanged(() => AreaGroupWeight);
        }
        #endregion
    }
}
