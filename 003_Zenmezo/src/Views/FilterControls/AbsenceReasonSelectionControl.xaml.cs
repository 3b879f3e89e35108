/*
 * When the filter button is clicked, copies the selected absence reasons into the view model's
 * FilterCriteria and then sends an AbsencesFilterUpdatedEvent, so subscribers receive the updated
 * criteria together with the model.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Resources;

namespace Zenmezo.Views.FilterControls
{
	/// <summary>
	/// Interaction logic for AbsenceReasonSelectionControl.xaml
	/// </summary>
	public partial class AbsenceReasonSelectionControl : UserControl
	{
		public AbsenceReasonSelectionControl()
		{
			this.InitializeComponent();
		}

		private void DoFilter_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.UpdateLayout();
			var model = DataContext as Zenmezo.ViewModels.Absences.Base.IAbsencesViewModel;
			// Only a List<object> with at least one item sets reasons. Any other selection type,
			// or an empty list, sets AbsenceReasons to null, which removes the reason filter and
			// its summary line.
			if (model.SelectedAbsenceReasonsFilterItems is List<object> selected && selected.Count > 0)
			{
				// A new list replaces the earlier selection instead of adding to it. Each selected
				// item must be a string, as the cast requires.
				model.FilterCriteria.AbsenceReasons = new List<string>();
				foreach (var item in selected)
				{
					model.FilterCriteria.AbsenceReasons.Add((string)item);
				}
			} else
			{
				model.FilterCriteria.AbsenceReasons = null;
			}
			Messenger.Default.Send<Zenmezo.Events.Absences.AbsencesFilterUpdatedEvent>(new Zenmezo.Events.Absences.AbsencesFilterUpdatedEvent(model.FilterCriteria, model));
		}
	}
}
