/*
 * Supplies a mark scheme whose displayed marks are mirrored: each stored value is shown as a
 * pooled constant minus that value, and parsing subtracts the typed number from a pooled constant
 * again. MarkValueToString and GetMarkValue work as a pair. A trend value near a step boundary is
 * printed as a whole mark with one of two pooled suffixes, and parsing recognises the same
 * suffixes and adds or removes MarkStep. Settings, scale items, masks and bounds are read from
 * ConstantPool and StringPool on every property access, and the chart labels reuse
 * MarkValueToString.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Singletons;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenmezo.Utils.Marks
{
    public class MarkSystem_10_1 : MarkSystemBase
    {
        public MarkSystem_10_1() : base()
        { }

        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_10_1;

        public override string Name => "x10_1".GetTranslation();

        public override double BestMark => ConstantPool.ReadDouble(10020);
        public override double WorstMark => ConstantPool.ReadDouble(10028);

        /// <summary>
        /// A new config is built on every access, so a caller that edits the returned instance does
        /// not change later defaults. The integer flags count as true whenever they are nonzero.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                var markSystemConfig = new MarkSystemConfig();
                markSystemConfig.MarkSystemTypeId = MarkSystemTypeIds.Mark_10_1;
                markSystemConfig.Digits = ConstantPool.ReadInt32(10036);
                markSystemConfig.PassingMark = ConstantPool.ReadInt32(10040) != 0;
                markSystemConfig.BonusPointsAvailable = ConstantPool.ReadInt32(10044) != 0;
                markSystemConfig.NegativeMarks = ConstantPool.ReadInt32(10048) != 0;
                markSystemConfig.ExcellenceThreshold = ConstantPool.ReadDouble(10052);
                return markSystemConfig;
            }
        }

        /// <summary>
        /// A fresh list of five entries is built on each get, each pairing a translated label with
        /// a pooled value and a flag that is true when nonzero.
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                return new List<MarkScaleOutputItem>
                    {
                        new MarkScaleOutputItem("barredUpperInterval".GetTranslation(), ConstantPool.ReadDouble(10060), ConstantPool.ReadInt32(10068) != 0),
                        new MarkScaleOutputItem("mark_A".GetTranslation(), ConstantPool.ReadDouble(10072), ConstantPool.ReadInt32(10080) != 0),
                        new MarkScaleOutputItem("distinctionArea".GetTranslation(), ConstantPool.ReadDouble(10084), ConstantPool.ReadInt32(10092) != 0),
                        new MarkScaleOutputItem("meritArea".GetTranslation(), ConstantPool.ReadDouble(10096), ConstantPool.ReadInt32(10104) != 0),
                        new MarkScaleOutputItem("mark_P".GetTranslation(), ConstantPool.ReadDouble(10108), ConstantPool.ReadInt32(10116) != 0),
                    };
            }
        }

        public override string CertificationMarkInputMask => StringPool.ReadInternedString(31415);
        public override string MarkInputTrendMask => StringPool.ReadInternedString(31446);
        public override string MarkInputMask => StringPool.ReadInternedString(31620);

        /// <summary>
        /// With isTrend set, the value's remainder modulo a pooled divisor is tested against
        /// MarkStep and against a pooled constant minus MarkStep. A match prints the floored or
        /// ceiled value, mirrored, with that boundary's suffix. Every other case prints the
        /// mirrored value in the current culture.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string result = string.Empty;
            if (isTrend)
            {
                // Rounding clears floating-point noise left by %, so the TOLERANCE checks can
                // match exact steps.
                double mod = Math.Round(markValue % ConstantPool.ReadDouble(10120), ConstantPool.ReadInt32(10128));
                double step = MarkStep;
                double modOneStepBelow = Math.Round(ConstantPool.ReadDouble(10132) - step, ConstantPool.ReadInt32(10140));
                if (Math.Abs(mod - step) < TOLERANCE)
                {
                    // Flooring drops the step part before mirroring; GetMarkValue adds MarkStep
                    // back when it sees this suffix.
                    markValue = Math.Floor(markValue);
                    double mark = ConstantPool.ReadDouble(10144) - markValue;
                    result = mark.ToString(CultureInfo.CurrentCulture);
                    return result + StringPool.ReadInternedString(3314);
                }
                else
                    if (Math.Abs(mod - modOneStepBelow) < TOLERANCE)
                {
                    // Ceiling lifts the value to the next whole mark; GetMarkValue subtracts
                    // MarkStep for this suffix.
                    markValue = Math.Ceiling(markValue);
                    double mark = ConstantPool.ReadDouble(10152) - markValue;
                    result = mark.ToString(CultureInfo.CurrentCulture);
                    return result + StringPool.ReadInternedString(31409);
                }
            }

            if (displayValueDigits == null)
            {
                double mark = ConstantPool.ReadDouble(10160) - markValue;
                result = mark.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                double mark = ConstantPool.ReadDouble(10168) - markValue;
                // The format string is a pooled prefix followed by the digit count.
                result = mark.ToString(StringPool.ReadInternedString(31412) + displayValueDigits.ToString(), CultureInfo.CurrentCulture);
            }

            return result;
        }

        /// <summary>
        /// Parses text with double.TryParse in the current culture, the culture MarkValueToString
        /// formats with. It strips a suffix and shifts by MarkStep, mirrors the number against a
        /// pooled constant, then snaps it with ConvertToNearestMarkSystemStep.
        /// </summary>
        public override double GetMarkValue(string markDisplayValue)
        {
            // Fallback returned for blank input, for text that cannot be parsed and when an
            // exception is thrown inside the try block.
            double result = ConstantPool.ReadDouble(10176);
            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                return result;
            }

            try
            {
                // The suffix written after ceiling is checked first, so text holding both suffixes
                // takes this branch and loses only this one.
                if (markDisplayValue.Contains(StringPool.ReadInternedString(31409)))
                {
                    markDisplayValue = markDisplayValue.Replace(StringPool.ReadInternedString(31409), "");
                    // A failed parse returns the fallback instead of inverting and snapping zero.
                    if (!double.TryParse(markDisplayValue, out result)) return ConstantPool.ReadDouble(10176);
                    result = ConstantPool.ReadDouble(10184) - result - MarkStep;
                }
                else
                    if (markDisplayValue.Contains(StringPool.ReadInternedString(3314)))
                {
                    markDisplayValue = markDisplayValue.Replace(StringPool.ReadInternedString(3314), "");
                    if (!double.TryParse(markDisplayValue, out result)) return ConstantPool.ReadDouble(10176);
                    result = ConstantPool.ReadDouble(10192) - result + MarkStep;
                }
                else
                {
                    if (!double.TryParse(markDisplayValue, out result)) return ConstantPool.ReadDouble(10176);
                    result = ConstantPool.ReadDouble(10200) - result;
                }

                return ConvertToNearestMarkSystemStep(result);
            }
            catch
            {
                // If ConvertToNearestMarkSystemStep throws, result already holds the mirrored
                // value, and that unsnapped value is returned instead of the fallback.
                return result;
            }
        }

        /// <summary>
        /// The axis minimum takes GetDisplayedMax and the maximum takes GetDisplayedMin.
        /// GetCustomChartLabels runs twice, giving separate collections for the Y labels and the
        /// stripes.
        /// </summary>
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                var markSystemChartConfig = new MarkSystemChartConfig();
                markSystemChartConfig.ChartAxisMinValue = GetDisplayedMax();
                markSystemChartConfig.ChartAxisMaxValue = GetDisplayedMin();
                markSystemChartConfig.ChartInterlacedStripLines = ConstantPool.ReadInt32(10208);
                markSystemChartConfig.CustomAxisYLabelCollection = GetCustomChartLabels();
                markSystemChartConfig.Stripes = GetCustomChartLabels();
                return markSystemChartConfig;
            }
        }

        /// <summary>
        /// Starts at GetDisplayedMin and steps by a pooled increment up to and including
        /// GetDisplayedMax, labelling each position with MarkValueToString. A pooled integer
        /// decides whether the labels use trend formatting. The loop ends only when the increment
        /// is positive.
        /// </summary>
        private CustomAxisLabelCollection GetCustomChartLabels()
        {
            CustomAxisLabelCollection chartCustomLabels = new CustomAxisLabelCollection();
            double labelStep = GetDisplayedMin();
            while (labelStep <= GetDisplayedMax())
            {
                CustomAxisLabel label = new CustomAxisLabel(labelStep, MarkValueToString(labelStep, ConstantPool.ReadInt32(10212) != 0, null));
                chartCustomLabels.Add(label);
                labelStep += ConstantPool.ReadDouble(10216);
            }
            return chartCustomLabels;
        }
    }
}
