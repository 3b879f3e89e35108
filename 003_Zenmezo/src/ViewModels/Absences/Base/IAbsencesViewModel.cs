/*
 * Contract for a view model that lists absences, edits them through a new-row view model, filters
 * them and prints them. It exposes commands for the view to bind to, and methods for saving
 * modified entries, reloading, updating a single absence and handling close.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Zenmezo.Enums;

namespace Zenmezo.ViewModels.Absences.Base
{
    public interface IAbsencesViewModel
    {
        ICommand RemoveCommand { get; }

        ICommand AddCommand { get; }

        ICommand PrintCommand { get; }

        ICommand ClearFiltersCommand { get; }

        ICommand AddIllnessAbsenceCommand { get; }

        ICommand AddDelayAbsenceCommand { get; }

        ObservableCollection<AbsenceItemViewModel> Absences { get; }

        /// <summary>
        /// Settable, so the view can hand over its grid control after construction.
        /// </summary>
        GridControl GridControl { get; set; }

        bool IsNewRowVisible { get; }

        NewAbsenceRowViewModel NewAbsenceRowViewModel { get; }

        /// <summary>
        /// Filter selections are typed as object and must be cast by consumers.
        /// </summary>
        object SelectedAbsenceFilterUnits { get; }

        object SelectedExcusedFilterItems { get; }

        object SelectedAbsenceReasonsFilterItems { get; }

        AbsenceFilterCriteria FilterCriteria { get; }

        bool IsSinglePupil { get; }

        void OnClosing();

        void SaveModifiedAbsences();

        void RefreshAbsences();

        void UpdateAbsence(AbsenceItemViewModel absence);
    }
}
