using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Utils.Marks;

public partial class MarkManager
{
	readonly List<Mark> marks;
	readonly MarkSystemBase markSystem;

	public MarkManager(IEnumerable<Mark> marks, MarkSystemBase markSystem)
	{
		if (marks != null)
		{
			// Marks without a written value are dropped, so they never count in any average or the
			// median.
			this.marks = marks.Where(m => !string.IsNullOrWhiteSpace(m.DisplayValue)).ToList();
		}
		this.markSystem = markSystem;
	}

	public Mark CalculateSubjectAverage(DataAccess.Entities.Subject subject, Int32? displayValueDigits = null)
	{
		var subjectMarks = marks.Where(m => m.Subject?.Id == subject.Id).ToList();
		if (subjectMarks.Any())
		{
			return CalculateSubjectAverage(subjectMarks, subject, displayValueDigits);
		}
		return null;
	}

	Mark CalculateSubjectAverage(List<Mark> marks, DataAccess.Entities.Subject subject, Int32? displayValueDigits = null)
	{
		var subjectAverage = new Mark();
		var sum = 0.0;
		var number = 0;
		// With no area groups at all, the subject average falls back to the subject-area based
		// average.
		var uesMarks = marks.Where(m => m.AreaGroup != null).ToList();
		var groupByUe = uesMarks.GroupBy(m => m.AreaGroup != null ? m.AreaGroup.Id : DataAccess.Guids.OneMinus).ToList();
		if (!groupByUe.Any())
		{
			subjectAverage = CalculatePuniktAverage(marks, subject, displayValueDigits);
			subjectAverage.Weight = subject.Weight;
			return subjectAverage;
		}

		if (subject.UseGroupAvg)
		{
			foreach (var areaGroupMarks in groupByUe)
			{
				// Marks with weight 0 or less are left out. A group with none left adds nothing to
				// the sum or the divisor.
				var ueMarks = areaGroupMarks.Where(m => m.Weight > 0).ToList();
				if (ueMarks.Any())
				{
					// All marks in a group share one area group, so the first mark's weight stands
					// for the group.
					var calculationWeight = ueMarks.First().AreaGroup.Weight;
					if (subject.UseWeightingByArea)
					{
						sum += CalculatePuniktAverage(ueMarks, subject).Value * calculationWeight;
					}
					else
					{
						sum += CalculateMarksAverage(ueMarks).Value * calculationWeight;
					}
					number += calculationWeight;
				}
			}
		}
		else
		{
			if (subject.UseSubjectAreaAvg)
			{
				subjectAverage = CalculatePuniktAverage(marks, subject, displayValueDigits);
			}
			else
			{
				// Each mark counts with the product of its three weights. A 2.0 with weights 1, 2
				// and 3 adds 12 to the sum and 6 to the divisor. A mark without subject area or area
				// group counts that weight as 1.
				sum = marks.Sum(c => c.Value * c.Weight * (c.SubjectArea?.Weight ?? 1) * (c.AreaGroup?.Weight ?? 1));
				number = marks.Sum(c => c.Weight * (c.SubjectArea?.Weight ?? 1) * (c.AreaGroup?.Weight ?? 1));
			}
		}

		// If the sum is within tolerance of zero or the divisor is 0, AverageValue and Weight stay
		// unset.
		if (Math.Abs(sum) > MarkSystemBase.TOLERANCE && number != 0)
		{
			subjectAverage.AverageValue = sum / number;
			subjectAverage.Weight = subject.Weight;
		}
		return ChangeSubjectAverageToDisplayValue(markSystem, subjectAverage, displayValueDigits);
	}

	public Mark CalculateSubjectAreaAverage(DataAccess.Entities.SubjectArea subjectArea, Int32? displayValueDigits = null)
	{
		var subjectAreaMarks = marks.Where(m => m.SubjectArea?.Id == subjectArea.Id).ToList();
		if (subjectAreaMarks.Any())
		{
			var subjectAreaAverage = CalculateMarksAverage(subjectAreaMarks, displayValueDigits);
			subjectAreaAverage.Weight = subjectArea.Weight;
			return subjectAreaAverage;
		}
		return null;
	}

	Mark CalculatePuniktAverage(List<Mark> marks, DataAccess.Entities.Subject subject, Int32? displayValueDigits = null)
	{
		var puniktAverage = new Mark();
		var sum = 0.0;
		var number = 0;
		var groupBySubjectArea = marks.Where(m => m.SubjectArea != null).GroupBy(m => m.SubjectArea.Id).ToList();
		if (!groupBySubjectArea.Any() && marks.Any())
		{
			puniktAverage = CalculateMarksAverage(marks, displayValueDigits);
			return puniktAverage;
		}

		if (subject.UseSubjectAreaAvg)
		{
			foreach (var subjectAreaGroup in groupBySubjectArea)
			{
				var subjectAreaMarks = subjectAreaGroup.Where(m => m.Weight > 0).ToList();
				if (subjectAreaMarks.Any())
				{
					var firstMark = subjectAreaMarks.First();
					var calculationWeight = firstMark.SubjectArea.Weight;
					// Under marks evaluation the area group weight is applied by the caller per
					// group, so it is multiplied in here only in the other case.
					if (!subject.UseGroupAvg)
					{
						if (firstMark.AreaGroup != null)
						{
							calculationWeight *= firstMark.AreaGroup.Weight;
						}
					}
					if (firstMark.Subject.UseWeightingByArea)
					{
						sum += CalculateMarksAverage(subjectAreaMarks).Value * calculationWeight;
						number += calculationWeight;
					}
					else
					{
						// Without mark weighting, each subject area counts once. For example, area
						// averages 2.0 and 4.0 give 3.0, whatever their weights.
						sum += CalculateMarksAverage(subjectAreaMarks).Value;
						number += 1;
					}
				}
			}
		}
		else
		{
			// The subject area weight only applies when the mark's subject weighs marks. The area
			// group weight applies whenever a group is set.
			sum = marks.Sum(m => WeightedMarkValue(m));
			number = marks.Sum(m => WeightedMarkNumber(m));
		}

		if (Math.Abs(sum) > MarkSystemBase.TOLERANCE && number != 0)
		{
			puniktAverage.AverageValue = sum / number;
		}
		return ChangeSubjectAverageToDisplayValue(markSystem, puniktAverage, displayValueDigits);
	}

	double WeightedMarkValue(Mark m)
	{
		var markProcessed = m.Value * m.Weight;
		if (m.SubjectArea != null)
		{
			if (m.Subject.UseWeightingByArea)
			{
				markProcessed *= m.SubjectArea.Weight;
			}
		}
		if (m.AreaGroup != null)
		{
			markProcessed *= m.AreaGroup.Weight;
		}

		return markProcessed;
	}

	int WeightedMarkNumber(Mark m)
	{
		var numberProcessed = m.Weight;
		if (m.SubjectArea != null)
		{
			if (m.Subject.UseWeightingByArea)
			{
				numberProcessed *= m.SubjectArea.Weight;
			}
		}
		if (m.AreaGroup != null)
		{
			numberProcessed *= m.AreaGroup.Weight;
		}
		return numberProcessed;
	}

	/// <summary>
	/// Returns the average mark of all notes <b>given</b>. That means: <b>every mark gets weighted with its own weight</b>.
	/// </summary>
	public Mark CalculateMarksAverage(Int32? displayValueDigits = null)
	{
		return CalculateMarksAverage(marks, displayValueDigits);
	}

	/// <summary>
	/// Returns the average of the specified notes. That means: <b>every mark gets weighted with its own weight</b>.
	/// </summary>
	public Mark CalculateMarksAverage(List<Mark> marks, Int32? displayValueDigits = null)
	{
		var markAverage = new Mark();
		// Every mark counts with its own weight. Weights 1 and 3 on 2.0 and 4.0 give 3.5.
		var sum = marks.Sum(m => m.Value * m.Weight);
		var number = marks.Sum(m => m.Weight);
		if (Math.Abs(sum) > MarkSystemBase.TOLERANCE && number != 0)
		{
			markAverage.AverageValue = sum / number;
		}
		return ChangeSubjectAverageToDisplayValue(markSystem, markAverage, displayValueDigits);
	}

	/// <summary>
	/// Calculates the marks progress.
	/// </summary>
	/// <returns>Returns a list of average marks. The first mark value represents the average of all marks. The second mark value the average of the first and the second mark (ordered by mark date). The third mark value represents the average of the first and second and third mark (ordered by date). ...</returns>
	/// <param name="marks">The marks.</param>
	/// <param name="displayValueDigits"></param>
	public List<Mark> GetMarksProgress(List<Mark> marks, Int32? displayValueDigits = null)
	{
		var average = new List<Mark>();
		// This list does not come from the constructor, so marks without a written value are
		// filtered again here.
		marks = marks.Where(m => !string.IsNullOrWhiteSpace(m.DisplayValue)).ToList();
		if (marks.Any())
		{
			// The subject of the first mark drives the calculation for all marks given.
			var subject = marks.First().Subject;
			marks = marks.OrderBy(m => m.TestDate).ToList();
			for (var i = 0; i < marks.Count; ++i)
			{
				var currentDate = marks[i].TestDate;
				// Only the last mark of each calendar day adds an entry, so several marks on one
				// day become a single point. The first check stops the lookahead at the final
				// element.
				if (i >= (marks.Count - 1) || currentDate.Date != marks[i + 1].TestDate.Date)
				{
					// Each entry covers every mark up to and including this day, not only the
					// marks of this day.
					var subjectMarks = marks.Take(i + 1).ToList();
					var subjectAverage = CalculateSubjectAverage(subjectMarks, subject, displayValueDigits);
					subjectAverage.TestDate = marks[i].TestDate;
					average.Add(subjectAverage);
				}
			}
		}
		return average;
	}

	/// <summary>
	/// Calculates the arithmetic median of the marks. E.g. there are 11 Marks. The median of the marks 
	/// will be the 6. mark when the marks are ordered by their value.
	/// </summary>
	/// <returns>The median mark.</returns>
	/// <param name="displayValueDigits">Display value digits.</param>
	public Mark CalculateMarksMedian(Int32? displayValueDigits = null)
	{
		var markAverage = new Mark();
		var markOrderedByValue = marks.OrderBy(m => m.Value).ToList();
		if (markOrderedByValue.Any())
		{
			// The median index is (Count - 1) / 2. With 11 marks it is 5.0, so index 5 is used
			// twice. With 10 marks it is 4.5, so indices 4 and 5 are read and averaged.
			var centerElement = ((double)(markOrderedByValue.Count - 1)) / 2;
			var firstCenterElement = markOrderedByValue[(Int32)centerElement];
			var secondCenterElement = markOrderedByValue[(Int32)(centerElement + 0.5)];
			markAverage.AverageValue = (firstCenterElement.Value + secondCenterElement.Value) / 2;
		}
		return ChangeSubjectAverageToDisplayValue(markSystem, markAverage, displayValueDigits);
	}
}
