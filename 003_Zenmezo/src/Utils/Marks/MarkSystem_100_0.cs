/*
 * Defines a 0-to-100 mark system whose internal value runs opposite to the shown mark, internal =
 * 100 − shown, so MarkValueToString and GetMarkValue convert in both directions through the same
 * subtraction. The chart config builds its axis labels by walking internal values from
 * GetMinMarkValue to GetMaxMarkValue in steps of 12.5, blanking the labels that fall off the step
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Singletons;

namespace Zenmezo.Utils.Marks
{
    public class MarkSystem_100_0 : MarkSystemBase
    {
        public MarkSystem_100_0()
        { }

        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_100_0;

        public override string Name => "D_100_0".GetTranslation();

        public override double BestMark => 100.0;

        public override double WorstMark => 0;

        /// <summary>
        /// Builds a new config on every read, so a caller that edits the returned object leaves
        /// later reads unchanged.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                MarkSystemConfig config = new MarkSystemConfig();

                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_100_0;
                config.PointsInNecessarySections = 50.0;
                config.HasToPassLastExam = true;
                config.CanHaveNegativeTrends = true;
                config.HasTrendOfGrows = true;
                config.ThereArentFreeChoiceLessonForEverySemester = true;

                return config;
            }
        }

        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get { return new List<MarkScaleOutputItem> { new MarkScaleOutputItem("470".GetTranslation(), 50, true) }; }
        }        

        public override bool CanUseTrendValues => true;

        public override string CertificationMarkInputMask => StringPool.ReadInternedString(30886);

        public override string MarkInputTrendMask => StringPool.ReadInternedString(30886);

        public override string MarkInputMask => @"^[01]?[1-9]$|^0$|^100$|^[0-9]$|^[1-9][0-9]$";

        /// <summary>
        /// Ignores isTrend and displayValueDigits; an internal 30 prints as 70 in the current
        /// culture.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = default(int?))
        {
            double mark = 100 - markValue;
            return mark.ToString(CultureInfo.CurrentCulture);
        }

        public override double GetMarkValue(string markDisplayValue)
        {
            double result = 70;

            try
            {
                // On text that doesn't parse, TryParse sets result to 0, so the internal value
                // becomes 100 − 0 = 100, the same as a shown 0.
                double.TryParse(markDisplayValue, out result);

                result = 100 - result;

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

                // A step of 0 makes the remainder NaN, which is never equal to 0 and never greater
                // than 2.5, so every X label keeps its text.
                config.CustomAxisXLabelCollection = GetNecessaryAxisLabels(0);

                config.CustomAxisYLabelCollection = GetNecessaryAxisLabels(70);

                config.ChartAxisGridSpacing = 70;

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
                // The text is the shown mark of current + 5, so a point at internal 0 is labeled
                // 95.
                string axisValue = MarkValueToString(current + 5, true).ToString();              

                // The C# remainder keeps the sign of the dividend: with step 70, current 12.5
                // gives |−12.5 − 0.5| = 13, which is over 2.5, so that label is blank, while
                // current 0 gives 0.5 and keeps its text.
                double number = Math.Abs(((this.WorstMark - current) % step) - 0.5);

                if (number != 0.0)
                {
                    if (number > 2.5)
                    {
                        axisValue = string.Empty;
                    }

                }
                
                    CustomAxisLabel minCustomLabel = new CustomAxisLabel(current, axisValue);
                    result.Add(minCustomLabel);
             

                current += 12.5;
            }

            return result;
        }

    }
}
