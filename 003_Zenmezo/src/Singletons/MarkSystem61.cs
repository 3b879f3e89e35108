/*
 * Provides a 0 to 15 mark system in which every displayed mark is 15 minus the stored value, with
 * optional trend suffixes. MarkValueToString and GetMarkValue are inverses. A stored value whose
 * fractional part equals the inherited TrendOffsetValue t is shown with a plus, and one whose
 * fraction is 1 − t with a minus. Parsing adds or subtracts t again. The config, scale and chart
 * properties build new objects on every read, so callers can change them without affecting later
 * reads.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils.Marks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Resources = Zenmezo.Properties;

namespace Singletons
{
    /// <summary>
    /// Belsarixer Notensystem
    /// </summary>
    internal class MarkSystem61 : MarkSystemBase
    {

        #region Eigenschaften

        /// <inheritdoc />
        public override Guid MarkSystemTypeId { get { return MarkSystemTypeIds.Mark_6_1; } }

        /// <inheritdoc />
        public override string Name { get { return Resources.Resources.MarkSystem__6_1; } }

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
                output.MarkSystemTypeId = MarkSystemTypeIds.Mark_6_1;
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
            {
                // A new list is built on every read; entries run from the Mark_6 resource down to
                // Mark_1_Citation, with each citation variant placed after its plain grade.
                return new List<MarkScaleOutputItem>
                {
                    new MarkScaleOutputItem(Resources.Resources.Mark_6, 19 , false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_5_Citation, 20, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_5, 13 , false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_4_Citation, 14, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_4, 7, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_3_Citation, 8, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_3, 4, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_2_Citation, 5, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_2, 2, false),
                    new MarkScaleOutputItem(Resources.Resources.Mark_1_Citation, 3, false)
                };
            }
        }

        /// <inheritdoc />
        public override string CertificationMarkInputMask
        {
            get
            {
                // Trend, plain and certification input all share this mask; its alternatives allow
                // a trailing minus, no suffix or a trailing plus, matching the suffixes
                // GetMarkValue strips.
                return @"099\-|099|099\+;099";
            }
        }

        /// <inheritdoc />
        public override string MarkInputTrendMask
        {
            get
            {
                return @"099\-|099|099\+;099";
            }
        }

        /// <inheritdoc />
        public override string MarkInputMask
        {
            get
            {
                return @"099\-|099|099\+;099";
            }
        }

        #endregion

        #region Methoden

        /// <inheritdoc />
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            var output = string.Empty;

            // Trend text is produced only when the fraction matches an offset within TOLERANCE;
            // any other value falls through to the plain formatting below.
            if (isTrend)
            {
                // Rounding the fraction to four places keeps floating error from earlier
                // arithmetic out of the TOLERANCE comparison; stored 9 + t gives diff t.
                var diff = Math.Round(markValue % 1, 4);
                var diffMinus = TrendOffsetValue;
                var trendPlus = Math.Round(1 - diffMinus, 3);

                // A fraction of t means the value sits just above a whole step, so flooring
                // recovers it: 9 + t becomes 9 and displays as 15 − 9 = 6 with a plus.
                if (Math.Abs(diff - diffMinus) < TOLERANCE)
                {
                    markValue = Math.Floor(markValue);
                    var value = 15d - markValue;
                    output = value.ToString(CultureInfo.CurrentCulture);
                    return output + "+";
                }

                // A fraction of 1 − t means the value sits just below the next step: for an offset
                // between 0 and 1, 9 − t has fraction 1 − t, the ceiling gives 9 and the display
                // is 6 with a minus.
                if (Math.Abs(diff - trendPlus) < TOLERANCE)
                {
                    markValue = Math.Ceiling(markValue);
                    var value = 15d - markValue;
                    output = value.ToString(CultureInfo.CurrentCulture);
                    return output + "-";
                }
            }

            // Without a digit count the culture's default formatting prints as many digits as
            // needed; with one, a fixed format such as F2 turns stored 9.5 into 5.50, using the
            // culture's decimal separator.
            if (!displayValueDigits.HasValue)
            {
                var value = 15d - markValue;
                output = value.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                var value = 15d - markValue;
                output = value.ToString("F" + displayValueDigits.ToString(), CultureInfo.CurrentCulture);
            }

            return output;
        }

        /// <inheritdoc />
        public override double GetMarkValue(string markDisplayValue)
        {
            // Empty or whitespace input returns 15, the stored form of displayed 0, without
            // normalization.
            var output = 15d;

            if (string.IsNullOrWhiteSpace(markDisplayValue))
                return output;

            try
            {
                // Every minus sign is removed before parsing, so the text is never read as a
                // negative number; displayed 6- becomes 15 − 6 − t = 9 − t, which
                // MarkValueToString shows as 6- again.
                if (markDisplayValue.Contains("-"))
                {
                    markDisplayValue = markDisplayValue.Replace("-", "");
                    // Parsing uses the current culture; on failure TryParse leaves 0, so
                    // unreadable text becomes 15 before normalization.
                    double.TryParse(markDisplayValue, out output);
                    output = 15d - output - TrendOffsetValue;
                }
                else if (markDisplayValue.Contains("+"))
                {
                    markDisplayValue = markDisplayValue.Replace("+", "");
                    double.TryParse(markDisplayValue, out output);
                    output = 15d - output + TrendOffsetValue;
                }
                else
                {
                    double.TryParse(markDisplayValue, out output);
                    output = 15d - output;
                }
                // All three parsing branches go through the inherited NormalizeMarkValue before
                // returning.
                return NormalizeMarkValue(output);
            }
            catch
            {
                return output;
            }
        }

        /// <inheritdoc />
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                var output = new MarkSystemChartConfig();
                // Each chart gets its own label collection, because the helper builds a new one on
                // every call.
                output.CondDistributionDisplayAxisYItems = GetMarkSystemChartAxisYItems();
                output.ClassTrendDisplayAxisYItems = GetMarkSystemChartAxisYItems();
                output.AxisXDisplayStep = 0;
                output.AxisYMinValue = MinMarkValue;
                output.AxisYMaxValue = MaxMarkValue;
                return output;
            }
        }

        /// <summary>
        /// Adds one label per whole step from MinMarkValue up to and including MaxMarkValue, taking
        /// the text from GetDisplayMarkValueStep called with true; if MinMarkValue exceeds
        /// MaxMarkValue the collection is empty.
        /// </summary>
        private CustomAxisLabelCollection GetMarkSystemChartAxisYItems()
        {
            var markSystemChartAxisYItems = new CustomAxisLabelCollection();
            var displayMarkValueStep = MinMarkValue;
            while (displayMarkValueStep <= MaxMarkValue)
            {
                var markSystemChartAxisYItem = new CustomAxisLabel(displayMarkValueStep, GetDisplayMarkValueStep(displayMarkValueStep, true));
                markSystemChartAxisYItems.Add(markSystemChartAxisYItem);
                displayMarkValueStep += 1;
            }

            return markSystemChartAxisYItems;
        }
    }
    #endregion
}
