using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using Zenmezo.Events.Absences;
using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.Views.FilterControls
{
	/// <summary>
	/// Interaction logic for AbsenceUnitSelectionControl.xaml
	/// </summary>
	public partial class AbsenceUnitSelectionControl : UserControl
	{
        public AbsenceUnitSelectionControl()
        {
            InitializeComponent();
        }

        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as IAbsencesViewModel;
            var selection = viewModel?.SelectedAbsenceFilterUnits as List<object>;
            // No selection, or all three units selected, sets the filter to null rather than a
            // list, so views receive no unit restriction.
            if (selection == null || (selection.Count == 0 || selection.Count == 3))
            {
                viewModel.FilterCriteria.AbsenceUnits = null;
            }
            else
            {
                // A fresh list replaces any earlier filter instead of adding to it. Each selected
                // item must be an AbsenceUnitFilterItem, or the cast throws.
                viewModel.FilterCriteria.AbsenceUnits = new List<AbsenceUnitFilterItem>();
                foreach (var item in selection)
                {
                    viewModel.FilterCriteria.AbsenceUnits.Add((AbsenceUnitFilterItem) item);
                }
            }
            // Sent in every case, including the null filter, so listeners refresh after the filter
            // is cleared too.
            Messenger.Default.Send(new AbsencesFilterUpdatedEvent(viewModel?.FilterCriteria, viewModel));
        }
	}
}
