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
    }
}
