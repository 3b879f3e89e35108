/*
 * Supplies a mark scheme that shows stored values as they are, without mirroring.
 * MarkValueToString and GetMarkValue work as a pair. A trend value near a step boundary is printed
 * as a whole mark with one of two pooled suffixes, and parsing strips that suffix, removes or adds
 * MarkStep, and snaps with ConvertToNearestMarkSystemStep. Configuration, scale items, input
 * masks, bounds and chart settings are read from ConstantPool and StringPool on every property
 * access.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Singletons;


namespace Zenmezo.Utils.Marks
{
    public class MarkSystem_1_10 : MarkSystemBase
    {
        public MarkSystem_1_10() : base()
        {
        }

        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_1_10;

        public override string Name => "x1_10".GetTranslation();


        public override double BestMark => ConstantPool.ReadDouble(10224);
        public override double WorstMark => ConstantPool.ReadDouble(10232);

        /// <summary>
        /// A new config is built per access, so edits to it stay local; each integer flag is true
        /// when nonzero.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                var markSystemConfig = new MarkSystemConfig();
                markSystemConfig.MarkSystemTypeId = MarkSystemTypeIds.Mark_1_10;
                markSystemConfig.Digits = ConstantPool.ReadInt32(10240);
                markSystemConfig.PassingMark = ConstantPool.ReadInt32(10244) != 0;
                markSystemConfig.BonusPointsAvailable = ConstantPool.ReadInt32(10248) != 0;
                markSystemConfig.NegativeMarks = ConstantPool.ReadInt32(10252) != 0;
                markSystemConfig.ExcellenceThreshold = ConstantPool.ReadDouble(10256);

                return markSystemConfig;
            }
        }

        /// <summary>
        /// Five entries are rebuilt on every get, each holding a translated label, a pooled value
        /// and a nonzero-means-true flag.
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                return new List<MarkScaleOutputItem>
                {
                    new MarkScaleOutputItem("barredUpperInterval".GetTranslation(), ConstantPool.ReadDouble(10264), ConstantPool.ReadInt32(10272)!=0),
                    new MarkScaleOutputItem("mark_A".GetTranslation(), ConstantPool.ReadDouble(10276), ConstantPool.ReadInt32(10284)!=0),
                    new MarkScaleOutputItem("distinctionArea".GetTranslation(), ConstantPool.ReadDouble(10288), ConstantPool.ReadInt32(10296)!=0),
                    new MarkScaleOutputItem("meritArea".GetTranslation(), ConstantPool.ReadDouble(10300), ConstantPool.ReadInt32(10308)!=0),
                    new MarkScaleOutputItem("mark_P".GetTranslation(), ConstantPool.ReadDouble(10312), ConstantPool.ReadInt32(10320)!=0),
                };
            }
        }

        public override string CertificationMarkInputMask => StringPool.ReadInternedString(31415);
        public override string MarkInputTrendMask => StringPool.ReadInternedString(31446);
        public override string MarkInputMask => StringPool.ReadInternedString(31620);

        /// <summary>
        /// For trend values, the remainder modulo a pooled divisor is rounded and compared within
        /// TOLERANCE to MarkStep and to a pooled constant minus MarkStep. As a round trip, take n +
        /// MarkStep with whole n: if its remainder equals MarkStep, it floors to n and prints n
        /// with the first suffix, and GetMarkValue reads n and adds MarkStep back.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            string result = string.Empty;
            if (isTrend)
            {
                double mod = Math.Round(markValue % ConstantPool.ReadDouble(10324), ConstantPool.ReadInt32(10332));
                double step = MarkStep;
                double modOneStepBelow = Math.Round(ConstantPool.ReadDouble(10336) - step, ConstantPool.ReadInt32(10344));
                if (Math.Abs(mod - step) < TOLERANCE)
                {
                    markValue = Math.Floor(markValue);
                    result = markValue.ToString(CultureInfo.CurrentCulture);
                    return result + StringPool.ReadInternedString(3314);
                }
                else
                    if (Math.Abs(mod - modOneStepBelow) < TOLERANCE)
                {
                    // Ceiling lifts a value that sits one step below a whole mark up to that mark;
                    // GetMarkValue subtracts MarkStep for this suffix.
                    markValue = Math.Ceiling(markValue);
                    result = markValue.ToString(CultureInfo.CurrentCulture);
                    return result + StringPool.ReadInternedString(31409);
                }
            }

            // Non-trend values, and trend values matching neither boundary, are printed in the
            // current culture, formatted with a pooled prefix plus displayValueDigits when that is
            // given.
            if (displayValueDigits == null)
            {
                result = markValue.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                result = markValue.ToString(StringPool.ReadInternedString(31412) + displayValueDigits.ToString(), CultureInfo.CurrentCulture);
            }

            return result;
        }

        /// <summary>
        /// Blank or unparsable text returns the pooled fallback. Only the first suffix found,
        /// checked in the order below, is stripped, and parsing uses the current culture.
        /// </summary>
        public override double GetMarkValue(string markDisplayValue)
        {
            // Fallback for blank input, for text that cannot be parsed and for an exception.
            double result = ConstantPool.ReadDouble(10348);
            if (string.IsNullOrWhiteSpace(markDisplayValue))
            {
                return result;
            }

            try
            {
                if (markDisplayValue.Contains(StringPool.ReadInternedString(31409)))
                {
                    markDisplayValue = markDisplayValue.Replace(StringPool.ReadInternedString(31409), "");
                    if (!double.TryParse(markDisplayValue, out result)) return ConstantPool.ReadDouble(10348);
                    result -= MarkStep;
                }
                else
                    if (markDisplayValue.Contains(StringPool.ReadInternedString(3314)))
                {
                    markDisplayValue = markDisplayValue.Replace(StringPool.ReadInternedString(3314), "");
                    if (!double.TryParse(markDisplayValue, out result)) return ConstantPool.ReadDouble(10348);
                    result += MarkStep;
                }
                else
                {
                    if (!double.TryParse(markDisplayValue, out result)) return ConstantPool.ReadDouble(10348);
                }

                return ConvertToNearestMarkSystemStep(result);
            }
            catch
            {
                // An exception from ConvertToNearestMarkSystemStep returns result as it stands,
                // already parsed and shifted by MarkStep, rather than the fallback.
                return result;
            }
        }

        /// <summary>
        /// The axis runs from GetDisplayedMin to GetDisplayedMax. The Y labels come from
        /// GetYLabelCollection and the stripes from GetXLabelCollection.
        /// </summary>
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                var markSystemChartConfig = new MarkSystemChartConfig();
                markSystemChartConfig.ChartAxisMinValue = GetDisplayedMin();
                markSystemChartConfig.ChartAxisMaxValue = GetDisplayedMax();
                markSystemChartConfig.ChartInterlacedStripLines = ConstantPool.ReadInt32(10356);
                markSystemChartConfig.CustomAxisYLabelCollection = GetYLabelCollection();
                markSystemChartConfig.Stripes = GetXLabelCollection();

                return markSystemChartConfig;
            }
        }
    }
}
