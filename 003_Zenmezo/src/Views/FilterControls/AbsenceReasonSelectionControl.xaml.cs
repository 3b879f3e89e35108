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
			this.UpdateTemplate();
			var model = DataContext as Zenmezo.ViewModels.Absences.Base.IAbsencesViewModel;
			// Only a List<object> with at least one entry counts as a selection; anything else
			// clears the reason filter to null.
			if (model.SelectedReasons is List<object> selected && selected.Count > 0)
			{
				// A new list replaces the old one, so earlier reasons never carry over.
				model.Criteria.AbsenceReasons = new List<string>();
				foreach (var item in selected)
				{
					// Every selected item must be a string, or this cast throws.
					model.Criteria.AbsenceReasons.Add((string)item);
				}
			} else
			{
				model.Criteria.AbsenceReasons = null;
			}
			Messenger.Default.Send<Zenmezo.Events.Absences.AbsencesFilterUpdatedEvent>(new Zenmezo.Events.Absences.AbsencesFilterUpdatedEvent(model.Criteria, model));
		}
	}
}
