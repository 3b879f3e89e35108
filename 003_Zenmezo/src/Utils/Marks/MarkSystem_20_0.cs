/*
 * Handles a 0 to 20 mark scale that has no trend values. Display text is the stored value
 * reflected through ExpectMark + BestMark, and GetMarkValue reverses this before calling
 * NormalizeMarkValue. ExpectMark here reads the default config, so within this class the
 * reflection point is always 10 + 20 = 30. The chart labels built by createLabels go through the
 * same MarkValueToString.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenmezo.Utils.Marks
{
    public class MarkSystem_20_0 : MarkSystemBase
    {
        /// <summary>
        /// Builds a new default config on every read, so the value is always 10.
        /// </summary>
        double ExpectMark => DefaultMarkSystemConfig.ExpectMark;
        public MarkSystem_20_0()
        {                        
        }

        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_20_0;

        public override string Name => "0.0-20.0分制";

        public override double BestMark => 20.0;

        public override double WorstMark => 0;

        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                var markSystemConfig = new MarkSystemConfig();
                markSystemConfig.MarkSystemTypeId = MarkSystemTypeIds.Mark_20_0;
                markSystemConfig.ExpectMark = 10;
                markSystemConfig.UserDefine = false;
                markSystemConfig.AddUp = false;
                markSystemConfig.AddDown = false;
                return markSystemConfig;
            }
        }

        /// <summary>
        /// A single item for the best mark 20, and the only item created with true.
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                return new List<MarkScaleOutputItem>()
                {
                    new MarkScaleOutputItem("优=20",20, true)
                };
            }
        }

        /// <summary>
        /// Trend values are switched off, which fits the plain n1 masks below that admit no
        /// symbols.
        /// </summary>
        public override bool CanUseTrendValues
        {
            get
            {
                return false;
            }
        }

        public override string CertificationMarkInputMask => @"n1";
        public override string MarkInputTrendMask => @"n1";
        public override string MarkInputMask => @"n1";

        /// <summary>
        /// isTrend and displayValueDigits are ignored; a stored 12 shows as 18.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            double val = (ExpectMark + BestMark)-markValue;
            return val.ToString(CultureInfo.CurrentCulture);
        }

        public override double GetMarkValue(string markDisplayValue)
        {
            // TryParse overwrites the BestMark start value and sets 0 on failure or null input, so
            // unreadable text becomes 30 before it is normalized.
            double markValue = BestMark;
            try
            {
                double.TryParse(markDisplayValue, out markValue);
                markValue = (ExpectMark + BestMark) - markValue;
                return NormalizeMarkValue(markValue);
            }
            catch
            {
                // If an exception is thrown, the value is returned without normalizing.
                return markValue;
            }
        }

        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                var chartConfig = new MarkSystemChartConfig();
                // Both axes get the same labels, while the grid spacing of 20 and the range from
                // MinMarkValue to MaxMarkValue are set separately.
                chartConfig.CustomAxisXLabelCollection = createLabels(20);
                chartConfig.CustomAxisYLabelCollection = createLabels(20);
                chartConfig.ChartAxisGridSpacing = 20;
                chartConfig.ChartAxisMinValue = MinMarkValue;
                chartConfig.ChartAxisMaxValue = MaxMarkValue;
                return chartConfig;
            }
        }

        /// <summary>
        /// Adds one label per whole unit from MinMarkValue to MaxMarkValue; the step argument is not read.
        /// Each label is computed from v, so with ExpectMark 10 a tick at 5 reads 25.
        /// </summary>
        private CustomAxisLabelCollection createLabels(int step)
        {
            CustomAxisLabelCollection labs = new CustomAxisLabelCollection();
            double v = MinMarkValue;
            while (v <= MaxMarkValue)
            {
                string lab = MarkValueToString(v,false);
                CustomAxisLabel item = new CustomAxisLabel(v, lab);
                labs.Add(item);
                v += 1;
            }
            return labs;
        }
    }

}
