using System.Collections.ObjectModel;
using Zenmezo.SeatingPlanner.Interfaces;
using Zenmezo.SeatingPlanner.View_Models;

namespace Zenmezo.SeatingPlanner.Models
{
	/// <summary>
	/// The pupils and the teacher placed on one seating plan.
	/// </summary>
	public class SeatingCollection : ObservableCollection<ISeating>
	{
		public SeatingCollection(SeatingPlannerViewModel owner)
		{
			Owner = owner;
		}

		public SeatingPlannerViewModel Owner { get; }
	}
}
