/*
 * Converts marks on a scale from 1 (worst) to 8 (best) to and from display text prefixed with
 * "CS", and supplies the scale's fixed settings to MarkSystemBase. Formatting rounds through the
 * base helper to two digits and adds the prefix. Parsing removes the prefix and reads the rest
 * with the current culture, so a value only round-trips when both sides use the same culture. The
 * configuration, output-item and chart properties build new objects on every read.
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
    /// Echelle 1 à 8
    /// </summary>
    public class MarkSystem_1_8 : MarkSystemBase
    {
        #region Constructors

        public MarkSystem_1_8()
            : base()
        {

        }

        #endregion
    
        #region Properties

        #region PreConfig
        public override Guid MarkSystemTypeId
        {
            get { return MarkSystemTypeIds.Mark_1_8; }
        }

        public override string Name
        {
            get { return Properties.Resources.Mark_1_8; }
        }

        public override double BestMark
        {
            get { return 8d; }
        }

        public override double WorstMark
        {
            get { return 1d; }
        }

        /// <summary>
        /// Each read returns a new object, so a caller can change it without affecting later reads;
        /// rounding is off and alpha rounding is on.
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {

            get
            {
                MarkSystemConfig markSystemConfig = new MarkSystemConfig();
                markSystemConfig.MarkSystemTypeId = MarkSystemTypeIds.Mark_1_8;
                markSystemConfig.MarkScale = Properties.Resources.Mark_1_8;
                markSystemConfig.UseRounding = false;
                markSystemConfig.UseAlphaRounding = true;
                markSystemConfig.DisplayZeroBasedMarkValue = true;

                return markSystemConfig;
            }
        }

        public override List<MarkScaleOutputItem> MarkScaleOutputItems
        {
            get
            {
                return new List<MarkScaleOutputItem>() 
                { 
                    new MarkScaleOutputItem("CS", 8, false) 
                };
            }
        }

        public override bool CanUseTrendValues
        {
            get { return false; }
        }

        public override string CertificationMarkInputMask
        {
            get { return "0.##"; }
        }

        public override string MarkInputTrendMask
        {
            get { return "0.##"; }
        }

        public override string MarkInputMask
        {
            get { return "0.##"; }
        }

        #region Conversion
        /// <summary>
        /// Rounds through the base helper with 2 digits, then adds "CS" and formats with the
        /// current culture, so 6.5 becomes "CS6.5" under a dot-decimal culture and "CS6,5" under a
        /// comma-decimal one.
        /// </summary>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = default)
        {
            markValue = base.RoundMarkIfNeeded(markValue, 2);
            return "CS" + markValue.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Only an uppercase "CS" is removed. If the text does not parse, TryParse leaves result at
        /// 0 and 0 goes through RoundMarkIfNeeded. A null argument throws on Contains and is
        /// caught, which also returns 0. For example, "CS7,25" in a comma-decimal culture gives
        /// 7.25.
        /// </summary>
        public override double GetMarkValue(string markDisplayValue)
        {
            double result = 0.0;
            try
            {
                if (markDisplayValue.Contains("CS"))
                {
                    markDisplayValue = markDisplayValue.Replace("CS", "");
                    double.TryParse(markDisplayValue, out result);
                }
                else
                {
                    double.TryParse(markDisplayValue, out result);
                }
                return this.RoundMarkIfNeeded(result);
            }
            catch
            {
                return result;
            }
        }
        #endregion

        #region Chart
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                MarkSystemChartConfig markSystemChartConfig = new MarkSystemChartConfig();
                // The axis minimum is set to the best mark (8) and the maximum to the worst mark
                // (1).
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
