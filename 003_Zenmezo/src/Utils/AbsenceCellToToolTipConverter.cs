/*
 * Builds a tooltip for one day cell of a monthly absence grid, taking the row and the grid column
 * as multi-binding inputs. The column's visible index picks the day: index n means day n of the
 * row's month and entry n-1 in AbsencesByDay. Index 0 and invalid days get no tooltip. The tooltip
 * shows the date in bold, then the bound Duration only for partial absences, then the Description.
 * All of these bind to that day's entry through the tooltip's DataContext.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using Zenmezo.Views.Absences;

namespace Zenmezo.Utils
{
    public class AbsenceCellToToolTipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var absence = values[0] as AbsenceMonthRow;
            var column = values[1] as GridColumn;

            // Visible index 0 holds no day, so it yields no tooltip, and the later index
            // arithmetic never goes below zero.
            if (absence == null || column == null || column.VisibleIndex < 1)
            {
                return null;
            }

            if (!absence.AbsencesByDay[column.VisibleIndex - 1].IsValid)
            {
                return null;
            }

            // Visible index 5 gives day 5 of the row's year and month, which matches
            // AbsencesByDay[4].
            var date = new DateTime(absence.Year, absence.Month, column.VisibleIndex);
            var dateStr = date.ToString("ddd. dd.MM.yyyy");

            var grid = new StackPanel { Orientation = Orientation.Vertical };

            var grid_Times = new StackPanel { Orientation = Orientation.Horizontal };

            string entry = $"{dateStr}";
            var tb_Time = new TextBlock { Text = entry, FontWeight = FontWeights.Bold };
            grid_Times.Children.Add(tb_Time);

            var tb_Duration = new TextBlock { FontWeight = FontWeights.Bold };
            tb_Duration.SetBinding(TextBlock.TextProperty, new Binding("Duration") { StringFormat = " - [{0}h]" });
            // The duration text is visible only while the entry's IsPartly is true.
            tb_Duration.SetBinding(UIElement.VisibilityProperty, new Binding("IsPartly") { Converter = BooleanToVisibilityConverter });
            grid_Times.Children.Add(tb_Duration);

            grid.Children.Add(grid_Times);

            var tb_Description = new TextBlock();
            tb_Description.SetBinding(TextBlock.TextProperty, new Binding("Description"));
            tb_Description.SetBinding(UIElement.VisibilityProperty, new Binding("Description") { Converter = IsNullOrEmptyToVisibilityConverter });
            grid.Children.Add(tb_Description);

            var tip = new ToolTip { Content = grid, DataContext = absence.AbsencesByDay[column.VisibleIndex - 1] };

            // If the collection changes, this handler re-points the tooltip at the entry now at
            // this day's position, because its bindings read only from DataContext.
            absence.AbsencesByDay.CollectionChanged += (_, __) => tip.DataContext = absence.AbsencesByDay[column.VisibleIndex - 1];

            return tip;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static readonly IsNullToVisibilityConverter IsNullOrEmptyToVisibilityConverter = new IsNullToVisibilityConverter();
        private static readonly BooleanToVisibilityConverter BooleanToVisibilityConverter = new BooleanToVisibilityConverter();
    }
}
