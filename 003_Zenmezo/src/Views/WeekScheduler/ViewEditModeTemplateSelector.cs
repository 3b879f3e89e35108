/*
 * Chooses the template for a ScheduleItemViewModel, using EditTemplate while IsEditing is true and
 * ViewTemplate otherwise. Any other item, including null, gets no template. ScheduleItemView calls
 * it again whenever IsEditing changes.
 */
using System.Windows;
using System.Windows.Controls;
using Zenmezo.ViewModels.WeekScheduler;

namespace Zenmezo.Views.WeekScheduler
{
    public class ViewEditModeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ViewTemplate { get; set; }

        public DataTemplate EditTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ScheduleItemViewModel scheduleItem = item as ScheduleItemViewModel;
            if (scheduleItem == null) return null;

            return scheduleItem.IsEditing
                ? this.EditTemplate
                : this.ViewTemplate;
        }
    }
}
