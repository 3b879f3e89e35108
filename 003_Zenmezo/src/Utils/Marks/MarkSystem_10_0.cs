/*
 * Defines a mark system that stores the internal value reversed from the shown mark, internal =
 * GetMaxMarkValue() + 1 − shown, and allows trend marks written with a trailing "+" or "-".
 * GetMarkValue and MarkValueToString undo each other: a "+" subtracts
 * FloorToPointFive(MaxMarkValue), called f here, from the internal value and a "-" adds it. On
 * output, a fractional part within TOLERANCE of f or of 1 − f is turned back into "-" or "+". The
 * chart config walks internal values from GetMinMarkValue to GetMaxMarkValue in steps of 1.25 and
 * labels them with trend-formatted text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Utils.Marks
{
    public class MarkSystem_10_0 : MarkSystemBase
    {
        public MarkSystem_10_0()
        { }

        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_10_0;

        public override string Name => "D_10_0".GetTranslation();

        public override double BestMark => 9.0;

        public override double WorstMark => 1.0;

        /// <summary>
        /// Returns a new object on each read, so changes made by a caller never carry over to the
        /// next read.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                MarkSystemConfig config = new MarkSystemConfig();

                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_10_0;
                config.PointsInNecessarySections = 5.0;
                config.HasToPassLastExam = true;
                config.CanHaveNegativeTrends = true;
                config.HasTrendOfGrows = true;
                config.ThereArentFreeChoiceLessonForEverySemester = true;
                config.CertificationMarkMinMark = 1;

                return config;
            }
        }

        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get {
                return new List<MarkScaleOutputItem> {
                    new MarkScaleOutputItem("470".GetTranslation(), 5.0),
                    new MarkScaleOutputItem("467".GetTranslation(), 4.0),
                    new MarkScaleOutputItem("464".GetTranslation(), 3.0),
                    new MarkScaleOutputItem("461".GetTranslation(), 2.0),
                    new MarkScaleOutputItem("458".GetTranslation(), 1.0)
                };
            }
        }

        public override string CertificationMarkInputMask => @"^[01]?[1-9]$|^0.[0-9]$|^[0-9]$";

        /// <summary>
        /// Accepts the same plain forms as the certification mask, plus each of them followed by a
        /// "-" or "+".
        /// </summary>
        public override string MarkInputTrendMask => @"^[01]?[1-9]$|^0.[0-9]$|^[0-9]$|^[01]?[1-9].[0-9]-$|^0.[0-9]-$|^[0-9]-$|^[01]?[1-9].[0-9]\+$|^0.[0-9]\+$|^[0-9]\+$";

        public override string MarkInputMask => @"^[01]?[1-9]$|^[01]?[1-9].[0-9]$|^[01]?[1-9].[0-9]-$|^[01]?[1-9].[0-9]\+$|^[01]?[1-9]-$|^[01]?[1-9]\+$|^0.[0-9]$|^0.[0-9]-$|^0.[0-9]\+$";      

        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = default(int?))
        {
            string displayValue = string.Empty;

            if (isTrend)
            {
                // Keeps only the fractional part, rounded to 10 digits so that leftover floating
                // error doesn't prevent a match; 4.5, for example, gives 0.5.
                double flooredMarkValue = Math.Round(markValue % 1, 10);
                double proposedFlooredMarkValue = FloorToPointFive((double)MaxMarkValue);
                double proposedFlooredValue = Math.Round(1 - proposedFlooredMarkValue, 3);

                // A fraction equal to f comes from a "-" input, so flooring drops it: if
                // GetMaxMarkValue() returns 9 and f is 0.25, internal 7.25 floors to 7 and prints
                // as 9 + 1 − 7, giving "3-".
                if (Math.Abs(flooredMarkValue - proposedFlooredMarkValue) < TOLERANCE)
                {
                    markValue = Math.Floor(markValue);
                    double mark = GetMaxMarkValue() + 1 - markValue;
                    displayValue = mark.ToString(CultureInfo.CurrentCulture);
                    return displayValue + "-";
                }
                else if (Math.Abs(flooredMarkValue - proposedFlooredValue) < TOLERANCE)
                {
                    markValue = Math.Ceiling(markValue);
                    double mark = GetMaxMarkValue() + 1 - markValue;
                    displayValue = mark.ToString(CultureInfo.CurrentCulture);
                    return displayValue + "+";
                }

            }

            // Non-trend values, and trend values whose fraction matches neither case, print
            // without a suffix; a digits count of 2 formats with "F2", which gives two decimals in
            // the current culture.
            if (displayValueDigits == null)
            {
                double mark = GetMaxMarkValue() + 1 - markValue;
                displayValue = mark.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                double mark = GetMaxMarkValue() + 1 - markValue;
                displayValue = mark.ToString("F" + displayValueDigits, CultureInfo.CurrentCulture);
            }
            return displayValue;
        }

        public override double GetMarkValue(string markDisplayValue)
        {
            // Blank input returns 9.75 at once, without the reversal or rounding applied below.
            double result = 9.75;

            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                return result;
            }

            try
            {
                if (markDisplayValue.Contains("+"))
                {
                    markDisplayValue = markDisplayValue.Replace("+", "");
                    // When parsing fails, TryParse sets result to 0, so the value is computed as
                    // if 0 had been entered.
                    bool temp = double.TryParse(markDisplayValue, out result);
                    
                    // With GetMaxMarkValue() = 9 and f = 0.25, "3+" gives 9 + 1 − 3 − 0.25 = 6.75
                    // before rounding.
                    result = GetMaxMarkValue() + 1 - result - FloorToPointFive((double)MaxMarkValue);
                }else if (markDisplayValue.Contains("-"))
                {
                    markDisplayValue = markDisplayValue.Replace("-", "");
                    bool temp = double.TryParse(markDisplayValue, out result);
                    
                    result = GetMaxMarkValue() + 1 - result + FloorToPointFive((double)MaxMarkValue);
                }
                else
                {
                    bool temp = double.TryParse(markDisplayValue, out result);
                    result = GetMaxMarkValue() + 1 - result;
                }                             

                return RoundToPointFive(result);
            }
            catch
            {
                return result;
            }
        }


        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                MarkSystemChartConfig config = new MarkSystemChartConfig();

                config.CustomAxisXLabelCollection = GetNecessaryAxisLabels(2);

                config.CustomAxisYLabelCollection = GetNecessaryAxisLabels(3);

                config.ChartAxisGridSpacing = 2;

                config.ChartAxisMinValue = GetMinMarkValue();

                config.ChartAxisMaxValue = GetMaxMarkValue();


                return config;
            }
        }


        CustomAxisLabelCollection GetNecessaryAxisLabels(int step)
        {
            CustomAxisLabelCollection result = new CustomAxisLabelCollection();

            double current = GetMinMarkValue();

            while (current <= GetMaxMarkValue())
            {
                // The label is the trend form of current + 0.5, so a mark gets a suffix wherever
                // that sum has a fraction of f or 1 − f.
                string axisValue = MarkValueToString(current + 0.5, true).ToString();              

                // A point keeps its label only when |((WorstMark − current) % step) − 0.5| ≤ 0.25:
                // with step 2, current 0.5 gives |0.5 − 0.5| = 0 and keeps its text, while current
                // 1.75 gives |−0.75 − 0.5| = 1.25 and is blank.
                double number = Math.Abs(((this.WorstMark - current) % step) - 0.5);

                if (number != 0.0)
                {
                    if (number > 0.25)
                    {
                        axisValue = string.Empty;
                    }

                }
                
                    CustomAxisLabel minCustomLabel = new CustomAxisLabel(current, axisValue);
                    result.Add(minCustomLabel);
             

                current += 1.25;
            }

            return result;
        }
    }
}
