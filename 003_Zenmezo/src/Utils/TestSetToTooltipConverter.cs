/*
 * Builds a tooltip from two bound values, with the first in bold and the second below it in normal
 * weight when it isn't blank.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zenmezo.Utils
{
   public sealed class TestSetToTooltipConverter:IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values, or a blank first value, returns null, so no tooltip is set.
            if (values==null ||values.Length<2)
            {
                return null;
            }

            // ToString lets values of any type through, and the ?. operator turns a null entry
            // into a null string.
            var tooltip = values[0]?.ToString();
            var tooltipTechnicalName = values[1]?.ToString();

            if (string.IsNullOrWhiteSpace(tooltip))
            {
                return null;
            }


            // Every call builds a new panel and ToolTip, so no control instance is shared between
            // bound elements.
            var stackPanel = new StackPanel {Orientation = Orientation.Vertical};
            var t1 = new TextBlock{Text = tooltip, FontWeight = FontWeights.Bold};
            stackPanel.Children.Add(t1);
            if (!string.IsNullOrWhiteSpace(tooltipTechnicalName))
            {
                var t = new TextBlock{ Text = tooltipTechnicalName };
                stackPanel.Children.Add(t);
            }

            var tt = new ToolTip { Content = stackPanel };
            return tt;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
