/*
 * When the filter button is clicked, sends an AbsencesFilterUpdatedEvent with the view model's
 * current FilterCriteria and the view model itself, so subscribers can act on the updated filter.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.NavBar;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Events.Absences;
using System.Windows.Controls;
using System.Windows.Resources;

namespace Zenmezo.Views.FilterControls
{
	/// <summary>
	/// Interaction logic for AbsencePupilSelectionControl.xaml
	/// </summary>
	public partial class AbsencePupilSelectionControl : UserControl
	{
		public AbsencePupilSelectionControl()
		{
			this.InitializeComponent();
		}

		private void DoFilter_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.UpdateLayout();
			// If the DataContext is not an IAbsencesViewModel, the click does nothing and no event
			// is sent.
			if (DataContext is Zenmezo.ViewModels.Absences.Base.IAbsencesViewModel model)
			{
				Messenger.Default.Send<Zenmezo.Events.Absences.AbsencesFilterUpdatedEvent>(new Zenmezo.Events.Absences.AbsencesFilterUpdatedEvent(model.FilterCriteria, model));
			}
		}
	}
}
