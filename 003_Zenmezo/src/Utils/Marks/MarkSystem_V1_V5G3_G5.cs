/*
 * Converts marks between numbers and display text for a scheme with a best mark of 10 and a worst
 * of 0, and supplies its default configuration, input masks and chart settings. MarkValueToString
 * writes values below 10 with a " V" suffix. Values from 10 up lose 10 and get an " IV" suffix.
 * Either may then get an omission flag. GetMarkValue strips the flags and the suffix, and adds 10
 * back for " IV". The flag check reads CurrentConfig.MarkClip on each call.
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
    public class MarkSystem_V1_V5G3_G5 : MarkSystemBase
    {
        // Half of this value marks an omitted compulsory exercise ("*" / "□").
        double CompulsoryExerciseAssignment => CurrentConfig.MarkClip;
        /// <summary>
        /// A positive MarkClip enables the omission flags; zero or a negative value adds none.
        /// </summary>
        static bool IsCompulsoryExercise(double assignment) => assignment > 0;

        public MarkSystem_V1_V5G3_G5()
            : base()
        {
        }
        public override Guid MarkSystemTypeId
        {
            get
            {
                return MarkSystemTypeIds.Mark_V1_V5G3_V5;
            }
        }

        public override string Name
        {
            get
            {
                return $"Otto (Examen)";
            }
        }
        public override double BestMark => 10.0;

        public override double WorstMark => 0;

        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                MarkSystemConfig config = new MarkSystemConfig();
                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_V1_V5G3_V5;
                config.RoundingBase = 0.01;
                // Both 0.2 == 0 comparisons evaluate to false, so these two options default to
                // off.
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
                return new List<MarkScaleOutputItem>()
                    {
                        new MarkScaleOutputItem("0", 0, 0.1 == 0)
                    };
            }
        }

        public override string CertificationMarkInputMask =>
            "00.00 V" +
            "";

        public override string MarkInputTrendMask =>
            "00.00 V; u 27F9; d 27F9; s 27F5";

        public override string MarkInputMask => "00.00 V" + "";
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string result = string.Empty;
            string omissionFlag = string.Empty;

            if (IsCompulsoryExercise(CompulsoryExerciseAssignment))
            {
                // With the default MarkClip of 0.20 the flags target fractions 0.1 ("*") and 0.9
                // ("□"), compared within TOLERANCE against the fractional part rounded to two
                // places.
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

            markValue = ClipMarkValue(markValue, 2);

            // Formatting uses the current culture, so the decimal separator follows user settings;
            // GetMarkValue's TryParse calls also use the current culture.
            if (markValue < 10)
            {
                result = markValue.ToString(CultureInfo.CurrentCulture) + " V";
            }

            // A value within TOLERANCE of 10 is written as " IV" with no digits, since the
            // remainder would be 0.
            if (Math.Abs(markValue - 10) < TOLERANCE)
            {
                result = " IV";
            }
            else if (markValue > 10)
            {
                // e.g. 12.5 gives delta 2.5 and the text "2.5 IV".
                double delta = markValue - 10;
                result = delta.ToString(CultureInfo.CurrentCulture) + " IV";
            }

            // The flag comes after the suffix; GetMarkValue removes it before looking for the
            // suffix.
            return result + omissionFlag;
        }

        public override double GetMarkValue(string markDisplayValue)
        {
            double result = 0;

            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                return result;
            }

            try
            {
                // Both flags are stripped. The digits already carry the full value (MarkValueToString
                // writes them unfloored), so the flag adds nothing.
                if (markDisplayValue.Contains("□"))
                {
                    markDisplayValue = markDisplayValue.Replace("□", "");
                }

                if (markDisplayValue.Contains("*"))
                {
                    markDisplayValue = markDisplayValue.Replace("*", "");
                }

                if (markDisplayValue.Contains(" V"))
                {
                    markDisplayValue = markDisplayValue.Replace(" V", "");
                    double.TryParse(markDisplayValue, out result);
                }

                // For a bare " IV" the remaining text is empty, TryParse leaves 0, and adding 10
                // restores 10.
                if (markDisplayValue.Contains(" IV"))
                {
                    markDisplayValue = markDisplayValue.Replace(" IV", "");
                    double.TryParse(markDisplayValue, out result);
                    result += 10;
                }

                // Text with neither suffix leaves result at 0; the result then goes through
                // ClipMarkValue with 2, the same call MarkValueToString makes.
                return ClipMarkValue(result, 2);
            }
            catch
            {
                // On an exception, whatever result holds at that point is returned unclipped.
                return result;
            }
        }
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                // The settings match the other scheme's chart config: the subtitle is Name, there
                // are two display digits, and the axis range and reversal come from base members.
                MarkSystemChartConfig config = new MarkSystemChartConfig();

                config.YAxisSubtitle = Name;
                config.ChartXAxisIsReverse = IsReversed;
                config.DisplayValueDigits = 2;
                config.ChartAxisMaxValue = MaxMarkValue;
                config.ChartAxisMinValue = MinMarkValue;

                return config;
            }
        }
    }
}
