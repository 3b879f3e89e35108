using System;

namespace Zenmezo.SeatingPlanner.Models
{
	/// <summary>
	/// Snapshot of one seat (position, angle, flags), kept so that changes can be undone.
	/// </summary>
	public class SeatingClone
	{
		public Guid ID { get; set; }

		public bool Filtered { get; set; }

		public double Left { get; set; }

		public double Top { get; set; }

		public bool IsDirty { get; set; }

		public double Angle { get; set; }

		public bool TeacherBool { get; set; }
	}
}
