using System;

namespace Zenmezo.ViewModels.WeekScheduler
{
	/// <summary>
	/// Used to add/remove <see cref="Model.Course">course</see> values to/from <see cref="WeekSchedulerFilter"/> to filter the <see cref="WeekSchedulerViewModel"/>.
	/// </summary>
	public class CourseFilterItem : IFilterItem
	{
		#region Construction

		public CourseFilterItem(Guid id, string displayName)
		{
			Id = id;
			// A null display name is stored as an empty string, so name comparisons never see
			// null.
			DisplayName = displayName ?? string.Empty;
		}

		#endregion

		#region IFilterItem Member

		public Guid Id { get; set; }

		public string DisplayName { get; set; }

		#endregion
	}
}
