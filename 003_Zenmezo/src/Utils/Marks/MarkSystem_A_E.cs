/*
 * Converts marks on a 0 to 20 scale between the stored number and the text shown in tables, and
 * supplies this scale's default settings and chart settings. MarkValueToString takes the
 * fractional part of a mark and, when the current configuration has ChartUnifiedScale 1 and
 * UseTrend on, writes it as a whole mark followed by "+" or "-". GetMarkValue reads that text back
 * by adding or subtracting MarkStep. Both methods rely on CurrentConfig, MarkStep, TOLERANCE and
 * RoundingMark from the base class, so the same mark can print differently under another
 * configuration.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// A~E模式
    /// </summary>
    public class MarkSystem_A_E : MarkSystemBase
    {
        // Plain settings of this scale: unified scale from the configuration, trend offset = trend step.
        bool IsUnifiedScale => CurrentConfig.ChartUnifiedScale == 1;
        /// <summary>
        /// With UseTrend off, no mark gets a "+" or "-" suffix and every value goes through
        /// RoundingMark.
        /// </summary>
        bool HasCumulativeExam => CurrentConfig.UseTrend;
        /// <summary>
        /// One step value serves as the lower edge of the "+" band when printing and as the amount
        /// added or subtracted when parsing.
        /// </summary>
        double CumulativeExamFactor => MarkStep;
        bool HasFractionMax => false;
        /// <summary>
        /// GetMarkValue returns this (20) when it cannot parse the text.
        /// </summary>
        double UNIFIED_COMPARE_MAXMARK => BestMark;
        bool IsChartArrowRoundedMax => false;
        /// <summary>
        /// This depends on MinMarkValue from the base class, not on WorstMark.
        /// </summary>
        bool IsChartMinScaleIncludeZero => MinMarkValue == 0;
        double IncrementCalculator => 1;
        double ChartValueMarginUnit => 0;
        public MarkSystem_A_E() : base() { }

        /// <summary>
        /// 分制模式标识Id
        /// </summary>
        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_A_E;
        /// <summary>
        /// 名称
        /// </summary>
        public override string Name => "A~E";
        /// <summary>
        /// 最高成绩
        /// </summary>
        public override double BestMark => 20;
        /// <summary>
        /// 最低成绩
        /// </summary>
        public override double WorstMark => 0;
        /// <summary>
        /// 默认分制参数配置
        /// </summary>
        public override MarkSystemConfig DefaultMarkSystemConfig
        {
            get
            {
                // A new object is built on every read, so changes a caller makes to it do not
                // carry over to later reads.
                MarkSystemConfig config = new MarkSystemConfig();
                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_A_E;
                config.ChartMinScaleLineWidthRate = 1.1;
                // Because this is 1, a configuration made from these defaults turns IsUnifiedScale
                // on.
                config.ChartUnifiedScale = 1;
                config.IsChartFitMode = false;
                config.IsChartToolTipInverted = false;
                config.IsChartToolTipOnSerialPointMode = true;
                config.ChartFitMinHeightRate = 0.5;
                return config;
            }
        }
        /// <summary>
        /// 输出刻度项
        /// </summary>
        public override List<MarkScaleOutputItem> MarkScaleOutputItems => new List<Common.MarkScaleOutputItem>()
        {
            new MarkScaleOutputItem("Percentage".GetTranslation(), 100,false),
        };
        /// <summary>
        /// 学生最终成绩输入项
        /// </summary>
        public override string CertificationMarkInputMask => "x";
        /// <summary>
        /// 学生平时成绩输入项
        /// </summary>
        public override string MarkInputTrendMask => "x";
        /// <summary>
        /// 学生最终分成绩输入项
        /// </summary>
        public override string MarkInputMask => "x";
        /// <summary>
        /// 成绩值转字符串
        /// </summary>
        /// <param name="markValue">数据源中存储的成绩值</param>
        /// <param name="isTrend">是否为平时分数</param>
        public override string MarkValueToString(double markValue, bool isTrend, int? displayValueDigits = null)
        {
            // % keeps the sign of markValue, so 7.3 gives 0.3 and -7.3 gives -0.3. Rounding to two
            // places turns 7.999 into a fraction of 1, which is above 0.95 and can fall in the "-"
            // band, printing "8-".
            double tempMarkValue = Math.Round(markValue % 1, 2);
            // Whole marks, whose fraction is within TOLERANCE, skip the band tests and go straight
            // to RoundingMark.
            if (Math.Abs(tempMarkValue) > TOLERANCE)
            {
                if (IsUnifiedScale)
                {
                    if (HasCumulativeExam)
                    {
                        double lowerLimit = CumulativeExamFactor;
                        double rounded = Math.Round(1 - lowerLimit, 2);
                        // The upper limit separates the "+" band from the "-" band, so the "-"
                        // band only holds fractions above it and at least 1 - CumulativeExamFactor.
                        double upperLimit = HasFractionMax ? 0.99 : 0.95;
                        // For example, with a step of 0.25 the mark 7.3 has fraction 0.3, which
                        // lies in [0.25, 0.95], so it prints "7+".
                        if (tempMarkValue >= lowerLimit && tempMarkValue <= upperLimit)
                        {
                            markValue = Math.Floor(markValue);
                            return $"{markValue}+";
                        }
                        else if (tempMarkValue >= rounded && tempMarkValue > upperLimit)
                        {
                            // With a step of 0.25, the mark 7.97 has fraction 0.97, which is above
                            // 0.95 and at least 0.75, so Ceiling gives 8 and the text is "8-".
                            markValue = Math.Ceiling(markValue);
                            return $"{markValue}-";
                        }
                    }
                }
            }
            // Reached by whole marks, by fractions below MarkStep such as 7.1 with a step of 0.25,
            // and whenever UseTrend or the unified scale is off.
            markValue = RoundingMark(markValue);
            return $"{markValue}";
        }
        /// <summary>
        /// 表格上呈现的分数转数据库中存储的分数
        /// </summary>
        /// <param name="markDisplayValue">表格上呈现的分数</param>
        public override double GetMarkValue(string markDisplayValue)
        {
            double tempMarkValue = UNIFIED_COMPARE_MAXMARK;
            try
            {
                // "-" is checked before "+", and Replace strips every "-", so "8-" is read as 8
                // minus MarkStep.
                if (markDisplayValue.Contains("-"))
                {
                    markDisplayValue = markDisplayValue.Replace("-", "");
                    tempMarkValue = Convert.ToDouble(markDisplayValue);
                    tempMarkValue -= CumulativeExamFactor;
                }
                else if (markDisplayValue.Contains("+"))
                {
                    markDisplayValue = markDisplayValue.Replace("+", "");
                    tempMarkValue = Convert.ToDouble(markDisplayValue);
                    tempMarkValue += CumulativeExamFactor;
                }
                else
                {
                    tempMarkValue = Convert.ToDouble(markDisplayValue);
                }
                return RoundingMark(tempMarkValue);
            }
            catch
            {
                return tempMarkValue;
            }
        }
        /// <summary>
        /// 分制模式统计图表的配置
        /// </summary>
        public override MarkSystemChartConfig MarkSystemChartConfig
        {
            get
            {
                // Built fresh on each read from the fixed private properties above; with
                // MinMarkValue 0, the minimum scale includes zero.
                MarkSystemChartConfig config = new MarkSystemChartConfig();
                config.IsChartArrowRoundedMax = IsChartArrowRoundedMax;
                config.IsChartMinScaleIncludeZero = IsChartMinScaleIncludeZero;
                config.MinChartArrowsIncrement = 1;
                config.ChartXYMinInterval = IncrementCalculator;
                config.Chart_MinX_MinValueMarginUnit = ChartValueMarginUnit;
                return config;
            }
        }
    }
}
