/*
 * Defines the mark system whose best mark is 1.6 and worst is 6.0, giving the base class its
 * identity, default configuration, scale steps, input regex masks and chart settings.
 * MarkValueToString and GetMarkValue form a display/parse pair. In trend display, a value whose
 * tenths match the base class's generated value becomes a whole number with '-' or '+', and
 * parsing reverses that by adding or subtracting the same generated value. Each configuration and
 * list property is rebuilt on every read, so editing a returned object does not touch later reads.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// 1.6 評価体系
    /// </summary>
    public class MarkSystem_1_6 : MarkSystemBase
    {
        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_1_6;

        public override string Name => "Mark_1_6_Name".GetTranslation();

        public override double BestMark => 1.6;

        public override double WorstMark => 6.0;

        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                // Four certification marks, all three behaviour flags off, and BestMark kept equal
                // to the 1.6 that the BestMark property returns.
                var config = new MarkSystemConfig();
                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_1_6;
                config.NumberOfCertificationMarks = 4;
                config.AdjustIfNoneCertificatedOfMax = false;
                config.IfNextMarkLowerThanPreNotCount = false;
                config.LatterMarkFillingMethodIsCurrentMark = false;
                config.BestMark = 1.6;

                return config;
            }
        }

        /// <summary>
        /// Five steps one mark apart, 1.6 through 5.6; the worst mark 6.0 has no entry. The list
        /// and its translations are rebuilt on each read.
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems => new List<MarkScaleOutputItem>
            {
                new MarkScaleOutputItem("Mark_ExcellentPractice".GetTranslation(), 1.6, false),
                new MarkScaleOutputItem("Mark_GoodJob".GetTranslation(), 2.6, false),
                new MarkScaleOutputItem("Mark_WellDone".GetTranslation(), 3.6, false),
                new MarkScaleOutputItem("Mark_NicelyDone".GetTranslation(), 4.6, false),
                new MarkScaleOutputItem("Mark_BreadAndButter".GetTranslation(), 5.6, false)
            };

        /// <summary>
        /// Matches any single character that is not a digit or a dot.
        /// </summary>
        public override string CertificationMarkInputMask => "[^0-9\\.]";

        /// <summary>
        /// Accepts digits, at most one dot, at most one digit after it, and an optional trailing
        /// '+' or '-'. So '1.6', '4-' and '.6+' match, while '1.66' does not.
        /// </summary>
        public override string MarkInputTrendMask => "^\\d*\\.{0,1}\\d{0,1}[\\+\\-]{0,1}$";

        /// <summary>
        /// Same pattern without the sign: '3.6' matches, '3.6-' does not.
        /// </summary>
        public override string MarkInputMask => "^\\d*\\.{0,1}\\d{0,1}$";

        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string result = string.Empty;
            if (isTrend)
            {
                //得点の小数部を小数点第１位で丸める
                double decimalsPart = Math.Round(markValue % 1, 1);
                // markValue % 1 carries float noise (3.4 % 1 is about 0.3999…), hence the rounding
                // above. The tenths are then compared, within TOLERANCE, with the generated value
                // for BestMark and with its complement.
                double best = MarkSystemBase.GetMarkGenerateValue(this.BestMark);
                // For example, if the generated value were 0.4, this is 0.6; 3.4 then shows as
                // '3-' and 3.6 as '4+', while 3.5 matches neither. The '-' test runs first, so it
                // wins when both match.
                double decimalsBest = Math.Round(1 - best, 1);

                //十分位が与えられた評価点の十分位と等しいとき
                if (Math.Abs(decimalsPart - best) < MarkSystemBase.TOLERANCE)
                {
                    //得点の小数以下を切り捨て
                    markValue = Math.Floor(markValue);
                    result = markValue.ToString(CultureInfo.CurrentCulture);
                    return result + "-";
                }

                //十分位が１から評価点の十分位を引いた値と等しいとき
                if (Math.Abs(decimalsPart - decimalsBest) < MarkSystemBase.TOLERANCE)
                {
                    //得点の小数以下を切り上げ
                    markValue = Math.Ceiling(markValue);
                    result = markValue.ToString(CultureInfo.CurrentCulture);
                    return result + "+";
                }
            }

            // Reached when isTrend is false, or when the tenths match neither trend case.
            if (!displayValueDigits.HasValue)
            {
                result = markValue.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                // A displayValueDigits of 1 gives format 'F1', so 5 prints as '5.0' with the
                // current culture's decimal separator.
                result = markValue.ToString("F" + displayValueDigits.ToString(), CultureInfo.CurrentCulture);
            }
            return result;
        }

        public override double GetMarkValue(string markDisplayValue)
        {
            double markValue = 0.0;
            // Null, empty or whitespace input yields 0.0 without reaching CorrectOverMarkValue.
            if (string.IsNullOrWhiteSpace(markDisplayValue)) { return markValue; }

            try
            {
                // '+' is tested before '-', so a string holding both takes this branch. Every
                // occurrence of the sign is removed before parsing with the current culture.
                if (markDisplayValue.Contains("+"))
                {
                    markDisplayValue = markDisplayValue.Replace("+", "");
                    markValue = double.TryParse(markDisplayValue, out markValue) ? markValue : 0.0;
                    // Reverses the ceiling in MarkValueToString: '4+' parses to 4, then the
                    // generated value is subtracted, so with 0.4 the result is 3.6 before
                    // correction.
                    markValue -= MarkSystemBase.GetMarkGenerateValue(this.BestMark);
                }
                else if (markDisplayValue.Contains("-"))
                {
                    markDisplayValue = markDisplayValue.Replace("-", "");
                    // A failed TryParse leaves 0 here, so an unparsable '-' string yields the
                    // generated value itself.
                    double.TryParse(markDisplayValue, out markValue);
                    markValue += MarkSystemBase.GetMarkGenerateValue(this.BestMark);
                }
                else
                {
                    markValue = double.TryParse(markDisplayValue, out markValue) ? markValue : 0.0;
                }

                return this.CorrectOverMarkValue(markValue);
            }
            catch { return markValue; }
        }

        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                var config = new MarkSystemChartConfig();

                // The axis spans BestMark 1.6 to WorstMark 6.0 with a major grid step of 1. The
                // label collections come from base class helpers.
                config.ChartAxisMinValue = this.BestMark;
                config.ChartAxisMaxValue = this.WorstMark;
                config.ChartAxisGridSpacing = 1;
                config.CustomAxisXLabelCollection = GetXLabelCollection();
                config.CustomAxisYLabelCollection = GetYLabelCollection();

                return config;
            }
        }
    }
}
