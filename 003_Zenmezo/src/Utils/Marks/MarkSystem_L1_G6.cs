/*
 * Converts marks between numbers and display text for a scheme with a best mark of 8 and a worst
 * of 0, and supplies its default configuration, input masks and chart axes. MarkValueToString and
 * GetMarkValue form a round trip. The first writes a leading band digit (0, 1 or 2), then the
 * remainder, then an optional omission flag. The second strips the flag and the band digit and
 * adds the band back. Both chart label builders call MarkValueToString, so axis labels use the
 * same formatting. The flag check reads CurrentConfig.MarkClip on every call, so a changed config
 * changes the output at once.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zenmezo.Utils.Marks
{
    public class MarkSystem_L1_G6 : MarkSystemBase
    {
        // Half of this value marks an omitted compulsory exercise ("*" / "□").
        double CompulsoryExerciseAssignment => CurrentConfig.MarkClip;
        /// <summary>
        /// Any positive MarkClip turns the omission flags on; zero or a negative value turns them
        /// off.
        /// </summary>
        static bool IsCompulsoryExercise(double assignment) => assignment > 0;
        /// <summary>
        /// Passed as the isTrend argument by both chart label builders.
        /// </summary>
        const bool IsSum = false;

        public MarkSystem_L1_G6()
            : base()
        {
        }
        public override Guid MarkSystemTypeId
        {
            get
            {
                return MarkSystemTypeIds.Mark_L1_G6;
            }
        }

        public override string Name
        {
            get
            {
                return $"Olivelle (Examen)";
            }
        }
        public override double BestMark => 8.0;

        public override double WorstMark => 0;

        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                MarkSystemConfig config = new MarkSystemConfig();
                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_L1_G6;
                config.RoundingBase = 0.01;
                // Both 0.2 == 0 comparisons evaluate to false, so the default config turns off the
                // start lift penalty and jump penalty counting.
                config.StartLiftPenalty = 0.2 == 0;
                config.CountJumpPenalties = 0.2 == 0;
                config.RunePenalty = 0.20;
                config.MarkClip = 0.20;
                return config;
            }
        }

        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                // A single scale item whose last argument, 0.1 == 0, evaluates to false.
                return new List<MarkScaleOutputItem>()
                    {
                        new MarkScaleOutputItem("0", 0, 0.1 == 0)
                    };
            }
        }

        public override string CertificationMarkInputMask =>
            "000.00" +
            "";

        public override string MarkInputTrendMask =>
            "000.00; u 27F9; d 27F9; s 27F5";

        public override string MarkInputMask => "000.00" + "";
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string result = string.Empty;
            string omissionFlag = string.Empty;

            if (IsCompulsoryExercise(CompulsoryExerciseAssignment))
            {
                // intValue holds the fractional part rounded to two places; with the default
                // MarkClip of 0.20, oneHalf is 0.1 and oneHalfElse is 0.9, so a fraction within
                // TOLERANCE of 0.1 gets "*" and one within TOLERANCE of 0.9 gets "□".
                double intValue = Math.Round(markValue % 1, 2);
                double oneHalf = CompulsoryExerciseAssignment / 2;
                double oneHalfElse = Math.Round(1 - oneHalf, 2);
                if (Math.Abs(intValue - oneHalf) < TOLERANCE)
                {
                    omissionFlag += "*";
                }
                else if (Math.Abs(intValue - oneHalfElse) < TOLERANCE)
                {
                    omissionFlag += "□";
                }
            }

            // The flag is chosen before ClipMarkValue runs, so it is based on the value as passed
            // in.
            markValue = ClipMarkValue(markValue, 2);

            // Marks under 10 get a leading "0", marks from 10 up to 20 a leading "1" with 10 taken off,
            // marks from 20 a leading "2" with 20 taken off; e.g. 13.5 shows as "13.5" and 7.25 as
            // "07.25".
            if (markValue < 10)
            {
                result = "0" + markValue.ToString(CultureInfo.InvariantCulture);
            }
            if (markValue >= 10 && markValue < 20)
            {
                result = "1" + (markValue - 10).ToString(CultureInfo.InvariantCulture);
            }
            if (markValue >= 20)
            {
                // Adding the int 2 to the string gives text that starts with "2", e.g. 25 becomes
                // "25".
                result = 2 + (markValue - 20).ToString(CultureInfo.InvariantCulture);
            }

            // The flag goes last, which lets GetMarkValue strip it before it reads the leading
            // band digit.
            return result + omissionFlag;
        }
        public override double GetMarkValue(string markDisplayValue)
        {
            double result = 0;

            // Null, empty or whitespace-only input returns 0 without parsing.
            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                return result;
            }

            try
            {
                // Only one flag is stripped; "□" wins over "*". The digits already carry the full
                // value, so the flag adds nothing.
                if (markDisplayValue.Contains("□"))
                {
                    markDisplayValue = markDisplayValue.Replace("□", "");
                }
                else if (markDisplayValue.Contains("*"))
                {
                    markDisplayValue = markDisplayValue.Replace("*", "");
                }

                // The checks run in order 0, 1, 2 on the leading digit and each removes only that
                // digit; "13.5" starts with "1", so it is stripped, 3.5 is parsed
                // and 10 is added, giving 13.5.
                if (markDisplayValue.StartsWith("0", StringComparison.Ordinal))
                {
                    markDisplayValue = markDisplayValue.Substring(1);
                    // TryParse leaves result at 0 when the remaining text does not parse, so bad
                    // input yields 0.
                    double.TryParse(markDisplayValue, out result);
                }
                else if (markDisplayValue.StartsWith("1", StringComparison.Ordinal))
                {
                    markDisplayValue = markDisplayValue.Substring(1);
                    double.TryParse(markDisplayValue, out result);
                    result += 10;
                }
                else if (markDisplayValue.StartsWith("2", StringComparison.Ordinal))
                {
                    markDisplayValue = markDisplayValue.Substring(1);
                    double.TryParse(markDisplayValue, out result);
                    result += 20;
                }
                else
                {
                    // Text with no leading 0, 1 or 2, such as "5", is parsed as it stands with no
                    // band added.
                    double.TryParse(markDisplayValue, out result);
                }

                // The parsed value, band included, goes through RoundMarkValue before it is
                // returned.
                return RoundMarkValue(result);
            }
            catch
            {
                // On an exception, whatever result holds at that point is returned, which may be 0
                // or a partly built value.
                return result;
            }
        }

        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                // Axis range and reversal come from base members, the subtitle from Name, with two
                // display digits.
                MarkSystemChartConfig config = new MarkSystemChartConfig();

                config.YAxisSubtitle = Name;
                config.ChartXAxisIsReverse = IsReversed;
                config.DisplayValueDigits = 2;
                config.ChartAxisMaxValue = MaxMarkValue;
                config.ChartAxisMinValue = MinMarkValue;

                return config;
            }
        }

        protected override CustomAxisLabelCollection GetXLabelCollection()
        {
            CustomAxisLabelCollection labelCollection = new CustomAxisLabelCollection();
            // If MinMarkValue is above MaxMarkValue the loop never runs and the collection stays
            // empty.
            double min = MinMarkValue;
            // One label every 5 mark units from MinMarkValue up to and including MaxMarkValue.
            while (min <= MaxMarkValue)
            {
                string displayText = MarkValueToString(min, IsSum);
                CustomAxisLabel label = new CustomAxisLabel(min, displayText);
                labelCollection.Add(label);
                min += 5.0;
            };
            return labelCollection;
        }

        protected override CustomAxisLabelCollection GetYLabelCollection()
        {
            // Unlike the X axis, these positions are fixed at 0, 5, 10, 15 and 20 and do not
            // follow MinMarkValue or MaxMarkValue.
            CustomAxisLabelCollection labelCollection = new CustomAxisLabelCollection();
            // Each label shows the text for its own position.
            labelCollection.Add(new CustomAxisLabel(0, MarkValueToString(0, IsSum)));
            labelCollection.Add(new CustomAxisLabel(5, MarkValueToString(5, IsSum)));
            labelCollection.Add(new CustomAxisLabel(10, MarkValueToString(10, IsSum)));
            labelCollection.Add(new CustomAxisLabel(15, MarkValueToString(15, IsSum)));
            labelCollection.Add(new CustomAxisLabel(20, MarkValueToString(20, IsSum)));
            return labelCollection;
        }
    }
}
