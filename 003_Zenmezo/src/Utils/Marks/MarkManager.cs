using System;
using System.Linq;
using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Utils.Marks;

public partial class MarkManager
{
	/// <summary>
	/// Turns a computed average into a mark of the mark system: the average becomes the mark's
	/// value, rounded (German configurations) or cut (others) by GetFormattedMark, which also writes
	/// the display text. An average that was never set leaves the mark empty.
	/// </summary>
	static Mark ChangeSubjectAverageToDisplayValue(MarkSystemBase markSystem, Mark mark, Int32? displayValueDigits)
	{
		if (!mark.AverageValue.HasValue)
		{
			return mark;
		}
		mark.Value = mark.AverageValue.Value;
		return markSystem.GetFormattedMark(mark, displayValueDigits);
	}

	/// <summary>
	/// Average of the marks of one area group, weighted like the marks of a subject area.
	/// </summary>
	public Mark CalculateAreaGroupAverage(DataAccess.Entities.AreaGroup areaGroup, Int32? displayValueDigits = null)
	{
		var areaGroupMarks = marks.Where(m => m.AreaGroup?.Id == areaGroup.Id).ToList();
		if (areaGroupMarks.Any())
		{
			var areaGroupAverage = CalculateMarksAverage(areaGroupMarks, displayValueDigits);
			areaGroupAverage.Weight = areaGroup.Weight;
			return areaGroupAverage;
		}
		return null;
	}
}
