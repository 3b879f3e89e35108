/*
 * Gives absence units their labels and singular or plural names, wraps units and excused flags
 * into list and filter items, and tests absences against AbsenceFilterCriteria.
 * GetFilteredAbsences runs each absence of a view model through Matches, and UpdateStatisticsAsync
 * builds the statistics from that filtered list, so the statistics and the filter follow one rule.
 * ScrollIntoCurrentAbsenceRow brings the selected absence into view in the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Grid;
using Zenmezo.DataAccess.Enums;
using Zenmezo.Properties;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.ViewModels.Absences
{
    /// <summary>
    /// Labels and list items of the absence units.
    /// </summary>
    public static class AbsenceUnitExtension
    {
        public static string GetLabel(this AbsenceUnit unit)
        {
            // Day and Session have labels of their own; every other value falls to the Time label,
            // Time itself and any unnamed value alike.
            switch (unit)
            {
                case AbsenceUnit.Day: return Resources.AbsenceUnit_Day;
                case AbsenceUnit.Session: return Resources.AbsenceUnit_Session;
                default: return Resources.AbsenceUnit_Time;
            }
        }

        /// <summary>
        /// "day"/"days" etc. for a duration; only exactly 1 is singular.
        /// </summary>
        public static string GetUnitName(this int duration, AbsenceUnit unit)
        {
            switch (unit)
            {
                case AbsenceUnit.Day:
                    return duration == 1 ? Resources.Absence_Duration_Unit_Day_Single : Resources.Absence_Duration_Unit_Day_Multiple;
                case AbsenceUnit.Session:
                    return duration == 1 ? Resources.Absence_Duration_Unit_Session_Single : Resources.Absence_Duration_Unit_Session_Multiple;
                // As in GetLabel, any unit other than Day and Session takes the Time forms; 0 and
                // negative durations take the plural, e.g. 0 with Day gives the multiple-day text.
                default:
                    return duration == 1 ? Resources.Absence_Duration_Unit_Time_Single : Resources.Absence_Duration_Unit_Time_Multiple;
            }
        }

        public static AbsenceUnitItem GetDescriptionAbsenceUnitItem(this AbsenceUnit unit) => new AbsenceUnitItem(unit);

        public static AbsenceUnitItem AbsenceUnitItem(AbsenceUnit unit) => new AbsenceUnitItem(unit);

        /// <summary>
        /// Filter items start selected, so a fresh filter lets every unit through.
        /// </summary>
        public static AbsenceUnitFilterItem AbsenceUnitFilterItem(AbsenceUnitItem item) => new AbsenceUnitFilterItem(item.Unit) { IsSelected = true };
    }

    public static class ExcusedModelExtension
    {
        public static ExcusedModel ExcusedModel(bool isExcused) => new ExcusedModel(isExcused);
    }

    public static class AbsenceFilterExtension
    {
        public static AbsenceFilterCriteria NewAbsenceFilterCriteria() => new AbsenceFilterCriteria();

        /// <summary>
        /// A null criteria object yields an empty one; otherwise a new instance is built from the
        /// one passed in, so the result is never the object passed in.
        /// </summary>
        public static AbsenceFilterCriteria UpdatedAbsenceFilterCriteria(AbsenceFilterCriteria filterCriteria)
            => filterCriteria == null ? new AbsenceFilterCriteria() : new AbsenceFilterCriteria(filterCriteria);

        /// <summary>
        /// An empty or null criterion does not restrict the result.
        /// </summary>
        public static bool Matches(this AbsenceFilterCriteria criteria, AbsenceItemViewModel absence)
        {
            if (criteria == null) return true;
            // FromDate is cut to midnight, so any absence on that day passes, while ToDate keeps
            // its time: a ToDate of 5 May 00:00 passes an absence at 5 May 00:00 but not one at
            // 08:00 that day. A unit or excused list passes an absence when any of its items
            // matches, e.g. items Day and Session pass Day absences and reject Time ones.
            return (!criteria.FromDate.HasValue || absence.Date >= criteria.FromDate.Value.Date)
                   && (!criteria.ToDate.HasValue || absence.Date <= criteria.ToDate.Value)
                   && (!criteria.PupilId.HasValue || absence.PupilId == criteria.PupilId.Value)
                   && (criteria.AbsenceUnits == null || !criteria.AbsenceUnits.Any() || criteria.AbsenceUnits.Any(u => u.Unit == absence.Unit))
                   && (criteria.ExcusedTypes == null || !criteria.ExcusedTypes.Any() || criteria.ExcusedTypes.Any(e => e.IsExcused == absence.IsExcused))
                   && (criteria.AbsenceReasons == null || !criteria.AbsenceReasons.Any() || criteria.AbsenceReasons.Contains(absence.Reason));
        }
    }

    public static class AbsencesViewModelExtension
    {
        /// <summary>
        /// A null Absences list counts as empty, and a null FilterCriteria passes everything
        /// because Matches returns true on null.
        /// </summary>
        public static IEnumerable<AbsenceItemViewModel> GetFilteredAbsences(this AbsencesViewModelBase viewModel)
            => (viewModel.Absences ?? Enumerable.Empty<AbsenceItemViewModel>()).Where(a => viewModel.FilterCriteria.Matches(a));

        public static ObservableCollection<AbsenceItemViewModel> ToAbsenceCollection(this List<AbsenceItemViewModel> absences)
            => new ObservableCollection<AbsenceItemViewModel>(absences);

        /// <summary>
        /// The statistics count the absences the filter lets through; with empty set, they start at zero.
        /// </summary>
        public static void UpdateStatisticsAsync(this AbsencesViewModelBase viewModel, bool empty = false)
        {
            // The statistics object is replaced on each call and computed at once from a list
            // taken now, so later changes to Absences or to the filter show only after another
            // call.
            viewModel.Stats = new AbsenceStatsViewModel(empty ? new List<AbsenceItemViewModel>() : viewModel.GetFilteredAbsences().ToList());
        }

        public static void ScrollIntoCurrentAbsenceRow(this AbsencesViewModelBase viewModel)
        {
            // Nothing happens when no absence is selected, no grid is set, or the grid's view is
            // not a TableView.
            if (viewModel.SelectedAbsence != null)
                (viewModel.GridControl?.View as TableView)?.ScrollIntoView(viewModel.SelectedAbsence);
        }
    }
}
