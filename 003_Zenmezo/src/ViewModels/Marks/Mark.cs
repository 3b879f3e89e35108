using System;

using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
	/// <summary>
	/// Plain data holder for a single mark: numeric value, its display text, weight, subject, area,
	/// area group and test date; raises no change notifications.
	/// </summary>
	public class Mark
	{
		public Mark()
		{
		}

		public Mark(double value, int weight, string displayValue)
		{
			this.value = value;
			this.weight = weight;
			this.displayValue = displayValue;
		}

		private double value;

		public double Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		private String displayValue;

		public String DisplayValue
		{
			get { return this.displayValue; }
			set { this.displayValue = value; }
		}

		private int weight;

		public int Weight
		{
			get { return this.weight; }
			set { this.weight = value; }
		}

		private Subject subject;

		public Subject Subject
		{
			get { return this.subject; }
			set { this.subject = value; }
		}

		private SubjectArea subjectArea;

		public SubjectArea SubjectArea
		{
			get { return this.subjectArea; }
			set { this.subjectArea = value; }
		}

		private AreaGroup areaGroup;

		public AreaGroup AreaGroup
		{
			get { return this.areaGroup; }
			set { this.areaGroup = value; }
		}

		/// <summary>
		/// Average a MarkManager computed for this mark, before it is turned into Value and
		/// DisplayValue; null while no average was computed.
		/// </summary>
		public double? AverageValue { get; set; }

		private DateTime testDate;

		public DateTime TestDate
		{
			get { return this.testDate; }
			set { this.testDate = value; }
		}

		/// <summary>
		/// The display text; the reports write marks and averages through it.
		/// </summary>
		public override string ToString() => DisplayValue ?? string.Empty;
	}
}
