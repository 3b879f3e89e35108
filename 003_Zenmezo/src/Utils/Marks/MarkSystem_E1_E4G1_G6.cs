/*
 * Converts marks stored as numbers from 0 to 10 to and from labels built with E, R and RL.
 * Positive values show as R followed by their difference from 10, zero shows as RL, and negative
 * values get an E prefix; GetMarkValue reverses this. Both directions can also handle a trailing
 * trend digit, 0 or 5, that shifts the value by the base MarkStep, but only while
 * CanUseTrendValues is true, and this class returns false. TOLERANCE and RoundMarkIfNeeded come
 * from MarkSystemBase and are shared by formatting and parsing.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Echelle E1 à E4, G1 à G6
    /// </summary>
    public class MarkSystem_E1_E4G1_G6 : MarkSystemBase
    {
        /// <summary>
        /// Every trend-suffix step depends on CanUseTrendValues; because it returns false below,
        /// the trend branches do not run unless a subclass overrides it.
        /// </summary>
        bool ShowTrendValueIfPossible(bool isTrend) => isTrend && CanUseTrendValues;
        /// <summary>
        /// The shift that a trend digit stands for equals the base MarkStep, and both formatting
        /// and parsing use it, so the two directions agree.
        /// </summary>
        double CalculateEORLOffsetToZero() => MarkStep;

        #region Constructors

        public MarkSystem_E1_E4G1_G6()
            : base()
        {

        }
        #endregion

        #region Properties

        #region PreConfig
        public override Guid MarkSystemTypeId
        {
            get { return MarkSystemTypeIds.Mark_E1_E4G1_G6; }
        }

        public override string Name
        {
            get { return Properties.Resources.Mark_E1_E4G1_G6; }
        }

        public override double BestMark
        {
            get { return 10d; }
        }

        public override double WorstMark
        {
            get { return 0d; }
        }

        public override MarkSystemConfig DefaultMarkSystemConfig
        {

            get
            {
                MarkSystemConfig markSystemConfig = new MarkSystemConfig();
                markSystemConfig.MarkSystemTypeId = MarkSystemTypeIds.Mark_E1_E4G1_G6;
                markSystemConfig.MarkScale = Properties.Resources.Mark_E1_E4G1_G6;
                markSystemConfig.UseRounding = false;
                markSystemConfig.UseAlphaRounding = true;
                markSystemConfig.DisplayZeroBasedMarkValue = true;
                markSystemConfig.MinMarkForTrends = 20;

                return markSystemConfig;
            }
        }

        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                return new List<MarkScaleOutputItem>()
                {
                    new MarkScaleOutputItem("R",10, false)
                };
            }
        }

        public override bool CanUseTrendValues
        {
            get { return false; }
        }

        public override string CertificationMarkInputMask
        {
            get { return "00.##"; }
        }

        public override string MarkInputTrendMask
        {
            get { return "00.#bE/RL0"; }
        }

        public override string MarkInputMask
        {
            get { return "b00.##E/RL"; }
        }

        #region Conversion

        /// <summary>
        /// Trend detection looks at the fractional part before rounding. A fraction within
        /// TOLERANCE of MarkStep adds the suffix "0", a fraction near 1 minus MarkStep adds "5",
        /// and any other fraction adds nothing.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = default)
        {
            string trendSuffix = string.Empty;
            string markDisplayValue = string.Empty;

            if (this.ShowTrendValueIfPossible(isTrend))
            {
                double fraction = Math.Round(markValue % 1, 2);
                double offset = this.CalculateEORLOffsetToZero();
                double oneMinusOffset = Math.Round(1 - offset, 2);
                if ((Math.Abs(fraction - offset) < TOLERANCE))
                {
                    trendSuffix = trendSuffix + "0";
                }
                else if ((Math.Abs(fraction - oneMinusOffset) < TOLERANCE))
                {
                    trendSuffix = trendSuffix + "5";
                }
            }
            // The value is rounded to one digit before a label is chosen, so a value that rounds
            // to 0 is shown as RL.
            markValue = base.RoundMarkIfNeeded(markValue, 1);
            // Negative values keep this E label, because the zero test and the positive test that
            // follow both fail for them.
            if (markValue < 0)
            {
                markDisplayValue = "E" + markValue.ToString(CultureInfo.CurrentCulture);
            }
            if (Math.Abs(markValue - 0) < TOLERANCE)
            {
                markDisplayValue = "RL";
            }
            else if ((markValue > 0))
            {
                // Positive marks are written as their offset from 10: 7 gives "R-3" and 10 gives
                // "R0".
                markDisplayValue = "R" + (markValue - 10).ToString(CultureInfo.CurrentCulture);
            }
            return markDisplayValue + trendSuffix;
        }

        /// <summary>
        /// A null argument throws on Contains, or on EndsWith when trends are enabled, and the
        /// catch block returns 0. Text that does not parse also leaves result at 0.
        /// </summary>
        public override double GetMarkValue(string markDisplayValue)
        {
            double result = 0.0;
            double cOffsetToValue = 0.0;
            try
            {
                // Trend suffixes are removed first, and each one adjusts the final value by
                // MarkStep, so the label parsing below sees only the bare mark.
                if (CanUseTrendValues && EndsWithTrendSuffix(markDisplayValue, "5"))
                {
                    markDisplayValue = markDisplayValue.Substring(0, markDisplayValue.Length - 1);
                    cOffsetToValue = cOffsetToValue - this.CalculateEORLOffsetToZero();
                }
                if (CanUseTrendValues && EndsWithTrendSuffix(markDisplayValue, "0"))
                {
                    markDisplayValue = markDisplayValue.Substring(0, markDisplayValue.Length - 1);
                    cOffsetToValue = cOffsetToValue + this.CalculateEORLOffsetToZero();
                }
                // For "RL" this removes R, L and l, leaving neither E nor R, so result stays 0.
                if (markDisplayValue.Contains("L"))
                {
                    markDisplayValue = markDisplayValue.Replace("R", "").Replace("L", "").Replace("l", "");
                }
                if (markDisplayValue.Contains("E"))
                {
                    markDisplayValue = markDisplayValue.Replace("E", "");
                    double.TryParse(markDisplayValue, out result);
                }
                // This reverses the R formatting: "R-3" parses to -3 and adding 10 gives 7.
                if (markDisplayValue.Contains("R"))
                {
                    markDisplayValue = markDisplayValue.Replace("R", "");
                    double.TryParse(markDisplayValue, out result);
                    result = result + 10;
                }
                result = result + cOffsetToValue;
                return this.RoundMarkIfNeeded(result, 2);
            }
            catch
            {
                return result;
            }

        }

        /// <summary>
        /// A trailing digit counts as a trend suffix only after "L", as in "RL0", or when the
        /// remaining text still has a decimal separator followed by a digit. So with suffix "5",
        /// "R-3.45" qualifies but "R-35" does not, and the last digit of a whole number is not
        /// taken for a trend.
        /// </summary>
        private static bool EndsWithTrendSuffix(string value, string suffix)
        {
            if (!value.EndsWith(suffix, StringComparison.Ordinal))
            {
                return false;
            }
            string rest = value.Substring(0, value.Length - suffix.Length);
            if (rest.EndsWith("L", StringComparison.Ordinal))
            {
                return true;
            }
            // The check uses the current culture's decimal separator, the same culture used for
            // formatting and parsing. For "R-3." the separator is the last character, so the check
            // fails.
            int sep = rest.LastIndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
            return sep >= 0 && sep < rest.Length - 1;
        }
        #endregion

        #region Chart
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                MarkSystemChartConfig markSystemChartConfig = new MarkSystemChartConfig();
                // The axis minimum is set to the best mark (10) and the maximum to the worst mark
                // (0).
                markSystemChartConfig.ChartAxisMinValue = this.BestMark;
                markSystemChartConfig.ChartAxisMaxValue = this.WorstMark;
                markSystemChartConfig.ChartAxisGridSpacing = 1;
                markSystemChartConfig.UseAlphaRounding = true;

                return markSystemChartConfig;
            }
        }
        #endregion
        #endregion
        #endregion

    }
}
