using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;

namespace Zenmezo.ViewModels.Wrappers
{
	/// <summary>
	/// Used to add existing <see cref="AbsenceCategory"/>s to the collection of <see cref="AbsenceCategory"/>s that can be added to an existing <see cref="DataAccess.Entities.Absence"/>.
	/// </summary>
	public class AbsenceCategoryItem
	{
		#region Construction

		/// <summary>
		/// Name is stored as given and is not derived from the enum value.
		/// </summary>
		public AbsenceCategoryItem(AbsenceCategory absenceCategory, string name)
		{
			// Id is the numeric value of the enum, so it stays equal to the category it wraps.
			Id = (int)absenceCategory;
			AbsenceCategory = absenceCategory;
			Name = name;
		}

		#endregion

		#region Properties

		public int Id { get; set; }

		public AbsenceCategory AbsenceCategory { get; set; }

		public string Name { get; set; }

		#endregion
	}
}
