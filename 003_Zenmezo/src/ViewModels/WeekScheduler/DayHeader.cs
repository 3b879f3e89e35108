/*
 * Plain holder of a caption, sub-caption and column number.
 */
namespace Zenmezo.ViewModels.WeekScheduler
{
	public class DayHeader
	{
		#region Properties

		public string Caption { get; set; }

		public string SubCaption { get; set; }

		public int Column { get; set; }

		#endregion
	}
}
