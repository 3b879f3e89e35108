/*
 * Provides the Sekundarstufe II points system, where the displayed value is MaxMarkValue +
 * MinMarkValue minus the stored value. Parsing applies the same mirror, so formatting and parsing
 * are inverses, and formatting ignores the trend and digit arguments. The chart labels both axes
 * in half steps but keeps text only at the range ends and where the distance from 15 is a multiple
 * of the step value. LoadDefaultMarksScale builds one scale item per whole step, taking its value
 * from a fixed half-step table and inverting it for ModernState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Marks;
using Resources = Zenmezo.Properties;

namespace Zenmezo.Utils.Marks
{
	/// <summary>
	/// Sekundarstufe II
	/// </summary>
	public class MarkSystem_Sek2 : MarkSystemBase
	{
		#region Eigenschaften

		/// <inheritdoc />
		public override Guid MarkSystemTypeId { get { return MarkSystemTypeIds.Sek_2; } }

		/// <inheritdoc />
		public override string Name { get { return Resources.Resources.MarkSystem_Sek2; } }

		/// <inheritdoc />
		public override double BestMark { get { return 15d; } }

		/// <inheritdoc />
		public override double WorstMark { get { return 0d; } }

		/// <inheritdoc />
		public override MarkSystemConfig DefaultMarkSystemConfig
		{
			get
			{
				var output = new MarkSystemConfig();
				output.MarkSystemTypeId = MarkSystemTypeIds.Sek_2;
				output.TrendMarkColorSum = 6;
				output.TeamWorkCourseMarkSum = 10;
				output.UseTrend = true;
				output.IsMarkTrendValuesEnabled = true;
				output.IsCertificationMarkUpgradingEnabled = true;
				return output;
			}
		}

		/// <inheritdoc />
		public override List<MarkScaleOutputItem> MarkScaleOutputItems
		{
			get
			{ return new List<MarkScaleOutputItem> { new MarkScaleOutputItem(Resources.Resources.Mark_Sek2, 15, false) }; }
		}

		/// <inheritdoc />
		public override bool CanUseTrendValues
		{
		  get
			{ return true; }
		}

		/// <inheritdoc />
		public override string CertificationMarkInputMask
		{
			get
			{
				// Certification input takes exactly two digits, so single-digit points need a
				// leading zero.
				return @"\d\d";
			}
		}

		/// <inheritdoc />
		public override string MarkInputTrendMask
		{
			get
			{
				return string.Empty;
			}
		}

		/// <inheritdoc />
		public override string MarkInputMask
		{
			get
			{
				// Accepts 10 to 15 or a single digit, which limits plain input to whole points 0
				// to 15.
				return @"((1[0-5])|\d)";
			}
		}

		#endregion

		#region Methoden

		/// <inheritdoc />
		public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
		{
			// With MinMarkValue 0 and MaxMarkValue 15, stored 3 shows as 12 and stored 15 as 0.
			var output = MaxMarkValue + MinMarkValue - (markValue);

			return output.ToString(CultureInfo.CurrentCulture);
		}

		/// <inheritdoc />
		public override double GetMarkValue(string markDisplayValue)
		{
			var output = 15d;
			try
			{
				// Parsing uses the current culture; null or unreadable text leaves 0, which
				// mirrors to MaxMarkValue + MinMarkValue before normalization.
				double.TryParse(markDisplayValue, out output);
				output = MaxMarkValue + MinMarkValue - (output);

				return NormalizeMarkValue(output);
			}
			catch
			{
				// ignored
			}
			return output;
		}

		/// <inheritdoc />
		public override MarkSystemChartConfig MarkSystemChartConfig
		{
			get
			{
				var output = new MarkSystemChartConfig();
				// Both axes get separate collections built with step value 15.
				output.CustomAxisXLabelCollection = GetMarkSystemChartAxisYItems(15);
				output.CustomAxisYLabelCollection = GetMarkSystemChartAxisYItems(15);
				output.ChartAxisGridSpacing = 0;
				output.ChartAxisMinValue = MinMarkValue;
				output.ChartAxisMaxValue = MaxMarkValue;

				return output;
			}
		}


		/// <summary>
		/// Walks from MinMarkValue to MaxMarkValue inclusive in 0.5 increments, and the two end
		/// points always keep their text. Any other step keeps it only when the absolute value of
		/// (15 − step) % stepValue is zero. With stepValue 15, step 7.5 gives 7.5 and is left
		/// blank, while step 0 gives 0 and keeps its label.
		/// </summary>
		private CustomAxisLabelCollection GetMarkSystemChartAxisYItems(int displayMarkValueStepValue)
		{
			var markSystemChartAxisYItems = new CustomAxisLabelCollection();

			var displayMarkValueStep = MinMarkValue;

			while (displayMarkValueStep <= MaxMarkValue)
			{
				var displayMarkValue = GetDisplayMarkValueStep(displayMarkValueStep);
				var markDifference = Math.Abs((15 - displayMarkValueStep) % displayMarkValueStepValue - 0);
				if (displayMarkValueStep != MinMarkValue && displayMarkValueStep != MaxMarkValue)
				{
					if (markDifference > 0)
					{
						displayMarkValue = string.Empty;
					}
				}

				var markSystemChartAxisYItem = new CustomAxisLabel(displayMarkValueStep, displayMarkValue);
				markSystemChartAxisYItems.Add(markSystemChartAxisYItem);
				displayMarkValueStep += 0.5;
			}

			return markSystemChartAxisYItems;
		}
		#endregion
		/// <summary>
		/// Diese Funktion lädt die aus der Eingabemaske ermittelten Noten aus und setzt sie für Sekundarstufe 2 richtig um
		/// </summary>
		/// <param name="markScaleType"></param>
		/// <returns>Returnt die Neuen Noten</returns>
		public override List<MarkScaleItemViewModel> LoadDefaultMarksScale(MarkScaleType markScaleType = MarkScaleType.ModernState)
		{
			// StateSchoolForGymnasiumLevel gets the 22-steps suffix; every other scale type gets
			// the 16-steps one.
			var markSystemType = (int)markScaleType == (int)MarkScaleType.StateSchoolForGymnasiumLevel ? Resources.Resources.MarkSystem_22Steps : Resources.Resources.MarkSystem_16Steps;
			var output = new List<MarkScaleItemViewModel>();
			var valueList = new List<double> { 15, 14.5, 14, 13.5, 13, 12.5, 12, 11.5, 11, 10.5, 10, 9.5, 9, 8.5, 8, 7.5, 7, 6.5, 6, 5.5, 5, 4.5, 4, 3.5, 3, 2.5,  2, 1.5, 1, 0.5, 0 };
			var maxValue = MaxMarkValue;
			// Counts down by whole steps, so diffMarkValue runs 0, 1, 2 and so on. With a 0 to 15
			// range that makes 16 items, and the table index reaches 30, its last entry; a wider
			// range would make ElementAt throw.
			while (maxValue >= MinMarkValue)
			{
				var diffMarkValue = MaxMarkValue - maxValue;
				var displayName = GetDisplayMarkValueStep(diffMarkValue + MinMarkValue);
				// The list runs down from 15 in half steps, so the item's own step (maxValue) sits at
				// twice its distance from MaxMarkValue.
				var currentValue = valueList.ElementAt((int)(diffMarkValue * 2));
				if ((int)markScaleType == (int)MarkScaleType.ModernState)
				{
					// In ModernState the value is inverted against 16. For example, 13 becomes
					// 3.
					currentValue = 16 - currentValue;
				}
				// The item's name joins the display step and the scale-type suffix with a space.
				// The Mark receives diffMarkValue, and the table value, inverted for ModernState,
				// is passed as the item's last argument.
				output.Add(new MarkScaleItemViewModel(displayName + " " + markSystemType, new Mark(diffMarkValue, 10, displayName), currentValue));
				maxValue--;
			}
			return output;
		}
	}
}
