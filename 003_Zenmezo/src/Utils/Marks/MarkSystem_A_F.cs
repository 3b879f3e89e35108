/*
 * Handles a 0 to 20 mark scale: it formats stored numbers as table text, parses table text back
 * into numbers, and builds default and chart settings. When the active configuration has
 * ChartUnifiedScale 1 and UseTrend on, a mark's fractional part decides whether it prints as a
 * whole mark followed by "+", as the next whole mark followed by "-", or as a plain rounded
 * number. GetMarkValue reverses the suffix by adding or subtracting MarkStep. Output depends on
 * CurrentConfig, MarkStep, TOLERANCE and RoundingMark, all from the base class.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// A~F模式
    /// </summary>
    public class MarkSystem_A_F : MarkSystemBase
    {
        // Plain settings of this scale: unified scale from the configuration, trend offset = trend step.
        bool IsUnifiedScale => CurrentConfig.ChartUnifiedScale == 1;
        /// <summary>
        /// When UseTrend is false, the suffix logic is bypassed and marks are only rounded.
        /// </summary>
        bool HasCumulativeExam => CurrentConfig.UseTrend;
        /// <summary>
        /// Printing uses this step as the lower bound of the "+" band, and parsing uses it as the
        /// offset for "+" and "-".
        /// </summary>
        double CumulativeExamFactor => MarkStep;
        bool HasFractionMax => false;
        /// <summary>
        /// This is the value, 20, that GetMarkValue falls back to on failure.
        /// </summary>
        double UNIFIED_COMPARE_MAXMARK => BestMark;
        bool IsChartArrowRoundedMax => false;
        /// <summary>
        /// This is tied to MinMarkValue from the base class rather than to WorstMark.
        /// </summary>
        bool IsChartMinScaleIncludeZero => MinMarkValue == 0;
        double IncrementCalculator => 1;
        double ChartValueMarginUnit => 0;
        public MarkSystem_A_F() : base() { }

        /// <summary>
        /// 分制模式标识Id
        /// </summary>
        public override Guid MarkSystemTypeId => MarkSystemTypeIds.Mark_A_F;
        /// <summary>
        /// 名称
        /// </summary>
        public override string Name => "A~F";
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
                // A new instance is created on every get, so the caller owns the returned object.
                MarkSystemConfig config = new MarkSystemConfig();
                config.MarkSystemTypeId = MarkSystemTypeIds.Mark_A_F;
                config.ChartMinScaleLineWidthRate = 1.1;
                // This value of 1 makes IsUnifiedScale true for any configuration taken from these
                // defaults.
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

            // The fraction keeps the sign of markValue. Rounding it to two decimals can turn 7.999
            // into 1, which is above 0.95 and can then print as "8-".
            double tempMarkValue = Math.Round(markValue % 1, 2);
            // Integral marks, whose fraction is within TOLERANCE, bypass the bands entirely.
            if (Math.Abs(tempMarkValue) > TOLERANCE)
            {
                if (IsUnifiedScale)
                {
                    if (HasCumulativeExam)
                    {
                        double lowerLimit = CumulativeExamFactor;
                        double rounded = Math.Round(1 - lowerLimit, 2);
                        double upperLimit = HasFractionMax ? 0.99 : 0.95;
                        // For example, with a step of 0.25 the mark 12.5 has fraction 0.5, which
                        // is between 0.25 and 0.95, so Floor gives "12+".
                        if (tempMarkValue >= lowerLimit && tempMarkValue <= upperLimit)
                        {
                            markValue = Math.Floor(markValue);
                            return $"{markValue}+";
                        }
                        else if (tempMarkValue >= rounded && tempMarkValue > upperLimit)
                        {
                            // The "-" band covers fractions above the upper limit and at least 1 -
                            // factor, shown as the next whole mark, e.g. 7.97 as "8-".
                            markValue = Math.Ceiling(markValue);
                            return $"{markValue}-";
                        }
                    }
                }
            }
            // Fractions below the step, such as 12.1 with a step of 0.25, land here, as do all
            // marks when the unified scale or UseTrend is off.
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
                // Because "-" is tested first and Replace drops every occurrence, "12-" parses to
                // 12 minus MarkStep.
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
                // The parsed value is rounded with the same RoundingMark used for display.
                return RoundingMark(tempMarkValue);
            }
            catch
            {
                // The catch takes any exception, including a null input at Contains or unparseable
                // text. When parsing fails, the return value is still BestMark.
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
                // A fresh chart configuration is built from the private settings above; it allows
                // a minimum step of 1 with no margin.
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
