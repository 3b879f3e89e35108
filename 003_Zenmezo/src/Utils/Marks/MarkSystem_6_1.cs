using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Notensystem vom 6 nach 1.
    /// </summary>
    public class MarkSystem_6_1 : MarkSystemBase
    {
        #region Eigenschaften

        /// <summary>
        /// Gibt die MarkSystemTypeId zurück.
        /// </summary>
        public override Guid MarkSystemTypeId
        {
            get { return MarkSystemTypeIds.Mark_6_1; }
        }

        /// <summary>
        /// Gibt den Namen des Notensystems zurück.
        /// </summary>
        public override string Name
        {
            get { return "Noten 6-1"; }
        }

        /// <summary>
        /// Gibt den besten Notenwert des Notensystems zurück.
        /// </summary>
        public override double BestMark
        {
            get { return 6; }
        }

        /// <summary>
        /// Gibt den schlechtesten Notenwert des Notensystems zurück.
        /// </summary>
        public override double WorstMark
        {
            get { return 1; }
        }

        /// <summary>
        /// Gibt die MarkSystemConfig zurück, die von diesem Notensystem verwendet wird.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                return new MarkSystemConfig()
                {
                    MarkSystemTypeId = MarkSystemTypeIds.Mark_6_1,
                    Digits = 2,
                    UseRounding = true,
                    IsRoundingUp = false,
                    UseTrend = false
                };
            }
        }

        /// <summary>
        /// Gibt die MarkScaleOutputItems zurück, die von diesem Notensystem unterstützt werden.
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                return new List<MarkScaleOutputItem>()
                {
                    new MarkScaleOutputItem("Ganze Noten", 1, false),
                    new MarkScaleOutputItem("Halbe Noten", 0.5, false),
                    new MarkScaleOutputItem("Drittel Noten", 0.33, false),
                    new MarkScaleOutputItem("Viertel Noten", 0.25, false),
                    new MarkScaleOutputItem("Zehntel Noten", 0.1, false)
                };
            }
        }

        /// <summary>
        /// Gibt die Zeugnisnoteneingabemaske zurück, die von diesem Notensystem verwendet wird.
        /// </summary>
        public override string CertificationMarkInputMask
        {
            get
            {
                // Certificate marks accept only one whole digit, with no tendency or decimals.
                return @"[1-6]";
            }
        }

        /// <summary>
        /// Gibt die Noteneingabemaske mit Tendenz zurück, die von diesem Notensystem verwendet wird.
        /// </summary>
        public override string MarkInputTrendMask
        {
            get
            {
                // Trend input: "+" is allowed on 1 to 6 and "-" only on 2 to 6; decimals are
                // limited to 1 to 5 so that no value beyond 6 can be typed; the trailing optional
                // digit also lets the field be empty.
                return @"[1-6]{1}(\+)|[2-6]{1}((\-){1})|([1-5]{1}((\,|\.){1}[0-9]+))|[1-6]?";
            }
        }

        /// <summary>
        /// Gibt die Noteneingabemaske ohne Tendenz zurück, die von diesem Notensystem verwendet wird.
        /// </summary>
        public override string MarkInputMask
        {
            get
            {
                return @"([1-5]{1}((\,|\.){1}[0-9]+))|[1-6]?";
            }
        }

        #endregion

        /// <summary>
        /// Wandelt den Notenwert in einen Anzeigestring um.
        /// </summary>
        /// <param name="markValue">Der Notenwert.</param>
        /// <param name="isTrend">Legt fest, ob es sich um eine tendenzbehaftete Note handelt.</param>
        /// <param name="displayValueDigits">Die Anzeige-Stellen des Notenwertes.</param>
        /// <returns>Der Anzeigestring.</returns>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string returnString = string.Empty;

            if (isTrend)
            {
                // The fraction is rounded to two places so that binary floating-point remainders
                // such as 0.7499999 still match the trend value within TOLERANCE.
                double doubleValueAfterFloatingPoint = Math.Round(markValue % 1, 2);
                var trendValue = MarkSystemConfig.TrendValue;

                var trendValueMinusDefault = Math.Round(1 - trendValue, 2);

                // A fraction equal to TrendValue comes from a "-" mark. Flooring restores the
                // whole stored value. Example: 4.25 floors to 4, which displays as 7 - 4 = 3,
                // giving "3-".
                if (Math.Abs(doubleValueAfterFloatingPoint - trendValue) < TOLERANCE)
                {
                    markValue = Math.Floor(markValue);
                    returnString = (7 - markValue).ToString(CultureInfo.CurrentCulture);
                    // Only the first character of the formatted number is kept, so this relies on
                    // the displayed mark being a single digit.
                    return string.Concat(returnString.FirstOrDefault().ToString(), "-");
                }
                else if (Math.Abs(doubleValueAfterFloatingPoint - trendValueMinusDefault) < TOLERANCE)
                {
                    markValue = Math.Ceiling(markValue);
                    returnString = (7 - markValue).ToString(CultureInfo.CurrentCulture);
                    return string.Concat(returnString.FirstOrDefault().ToString(), "+");
                }
            }

            // Without a digit count the full double is printed, so non-trend values can show long
            // fractions.
            if (!displayValueDigits.HasValue)
            {
                returnString = (7 - markValue).ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                returnString = (7 - markValue).ToString("F" + displayValueDigits.ToString(), CultureInfo.CurrentCulture);
            }

            return returnString;
        }

        /// <summary>
        /// Liefert den entsprechenden Notenwert einer Anzeigenote. 
        /// </summary>
        /// <param name="markDisplayValue">Die Anzeigenote.</param>
        /// <returns>Der Notenwert.</returns>
        public override double GetMarkValue(string markDisplayValue)
        {
            double markValue = 0;

            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                // Empty or whitespace input returns 0, which lies outside the stored range 1 to 6.
                return markValue;
            }

            try
            {
                if (markDisplayValue.Contains("+"))
                {
                    markDisplayValue = markDisplayValue.Replace("+", "");
                    // A failed parse leaves markValue at 0, so unparsable text ends up as 7 - 0 =
                    // 7 before rounding and is not rejected.
                    double.TryParse(markDisplayValue, out markValue);
                    // Stored values run the other way from displayed marks (stored = 7 -
                    // displayed), so a "+" mark moves down by TrendValue. Example with TrendValue
                    // 0.25: "2+" is stored as 7 - 2 - 0.25 = 4.75.
                    markValue = 7 - markValue - MarkSystemConfig.TrendValue;
                }
                else if (markDisplayValue.Contains("-"))
                {
                    markDisplayValue = markDisplayValue.Replace("-", "");
                    double.TryParse(markDisplayValue, out markValue);
                    // A "-" mark moves up by TrendValue. Example with TrendValue 0.25: "3-" is
                    // stored as 7 - 3 + 0.25 = 4.25.
                    markValue = 7 - markValue + MarkSystemConfig.TrendValue;
                }
                else
                {
                    double.TryParse(markDisplayValue, out markValue);
                    markValue = 7 - markValue;
                }

                return GetRoundedValue(markValue);
            }
            catch
            {
                return markValue;
            }
        }

        /// <summary>
        /// Gibt die Chartkonfiguration zurück.
        /// </summary>
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                return new MarkSystemChartConfig()
                {
                    CustomAxisXLabelCollection = Get6To1LabelCollection(),
                    CustomAxisYLabelCollection = Get6To1LabelCollection(),
                    ChartAxisGridSpacing = 1,
                    ChartAxisMaxValue = BestMark + 1,
                    ChartAxisMinValue = WorstMark - 1
                };
            }
        }

        /// <summary>
        /// Gibt die AxisLabelCollection für das Notensystem 6 - 1 zurück.
        /// </summary>
        /// <returns>Die AxisLabelCollection.</returns>
        private CustomAxisLabelCollection Get6To1LabelCollection()
        {
            var axisLabelCollection = new CustomAxisLabelCollection();

            axisLabelCollection.Add(new CustomAxisLabel(WorstMark - 1, string.Empty));

            // The loop relies on BestMark and WorstMark being whole numbers, so that every integer
            // from 1 to 6 gets a label.
            for (double i = WorstMark; i <= BestMark; i++)
            {
                var axisLabel = new CustomAxisLabel(i, GetMarkDisplayValue(i, false, null));
                axisLabelCollection.Add(axisLabel);
            }

            axisLabelCollection.Add(new CustomAxisLabel(BestMark + 1, string.Empty));

            return axisLabelCollection;
        }
    }
}
