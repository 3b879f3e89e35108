using DevExpress.Xpf.Charts;
using Zenmezo.Messages;

namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Chart settings of the mark system a MarkSystemChangedMessage names, from the one mark-system registry.
    /// </summary>
    public static class MarkSystemChartConfigHelper
    {
        /// <summary>Null when no mark system has the message's type id.</summary>
        public static MarkSystemChartConfig GetMarkSystemChartConfig(MarkSystemChangedMessage message)
        {
            return ZenmezoService.Instance.GetMarkSystem(message.MarkSystemTypeId)?.MarkSystemChartConfig;
        }

        /// <summary>The mark axis labels: the Y labels, else the X labels, else none.</summary>
        public static CustomAxisLabelCollection GetCustomAxisLabels(MarkSystemChartConfig markSystemChartConfig)
        {
            return markSystemChartConfig.CustomAxisYLabelCollection ?? markSystemChartConfig.CustomAxisXLabelCollection ?? new CustomAxisLabelCollection();
        }
    }
}
