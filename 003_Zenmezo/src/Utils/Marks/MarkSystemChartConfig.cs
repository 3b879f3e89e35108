/*
 * Holds the settings a mark system hands to a DevExpress chart: axis range, major grid spacing,
 * X-axis direction and custom label collections for each axis, plus further display options. It is
 * a plain property bag with no logic of its own. The MarkSystemChartConfig getters in the mark
 * system classes build a new instance on each read.
 */
using DevExpress.Xpf.Charts;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// 評価体系別グラフ設定
    /// </summary>
    public class MarkSystemChartConfig
    {
        /// <summary>
        /// 軸最小値
        /// </summary>
        public double ChartAxisMinValue { get; set; }

        /// <summary>
        /// 軸最大値
        /// </summary>
        public double ChartAxisMaxValue { get; set; }

        /// <summary>
        /// 大目盛間隔
        /// </summary>
        public int ChartAxisGridSpacing { get; set; }

        /// <summary>
        /// X軸を反転するか
        /// </summary>
        public bool ChartXAxisIsReverse { get; set; }

        /// <summary>
        /// X軸ラベルコレクション
        /// </summary>
        public CustomAxisLabelCollection CustomAxisXLabelCollection { get; set; }

        /// <summary>
        /// Y軸ラベルコレクション
        /// </summary>
        public CustomAxisLabelCollection CustomAxisYLabelCollection { get; set; }

        // Settings single mark systems give their charts.
        public CustomAxisLabelCollection Stripes { get; set; }
        /// <summary>
        /// The MarkSystemChartConfig getters in the two mark systems here set only the axis range,
        /// grid spacing and label collections, so these members keep their defaults (0, false or
        /// null) there.
        /// </summary>
        public int ChartInterlacedStripLines { get; set; }
        public string YAxisSubtitle { get; set; }
        public int DisplayValueDigits { get; set; }
        public bool UseAlphaRounding { get; set; }
        public bool IsChartArrowRoundedMax { get; set; }
        public bool IsChartMinScaleIncludeZero { get; set; }
        public double MinChartArrowsIncrement { get; set; }
        public double ChartXYMinInterval { get; set; }
        public double Chart_MinX_MinValueMarginUnit { get; set; }
    }
}
