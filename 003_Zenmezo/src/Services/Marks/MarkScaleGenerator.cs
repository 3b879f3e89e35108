using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Services.Marks
{
    /// <summary>
    /// Builds new scale entities either from a saved template or from fixed defaults.
    /// </summary>
    public class MarkScaleGenerator 
    {
        public MarkScale CreateNewMarkScale(MarkScaleTemplate markScaleTemplate)
        {
            var scale = new MarkScale();
            scale.Name = markScaleTemplate.Name;
            scale.MarkScaleType = markScaleTemplate.MarkScaleType;
            scale.MaxValue = markScaleTemplate.MaxValue;
            scale.InputInterval = markScaleTemplate.InputInterval;
            scale.OutputInterval = markScaleTemplate.OutputInterval;
            scale.UseTrend = markScaleTemplate.UseTrend;
            scale.ShowAllMarks = markScaleTemplate.ShowAllMarks;
            // The template's base and detailed strings are ';'-separated lists that are later
            // parsed as numbers and overlaid by position.
            scale.Value = markScaleTemplate.Value;
            scale.Percentage = markScaleTemplate.Percentage;
            scale.DetailedValue = markScaleTemplate.DetailedValue;
            scale.DetailedPercentage = markScaleTemplate.DetailedPercentage;
            return scale;
        }

        /// <summary>
        /// Template fields such as the stored rows are left unset, so no overlay happens and the
        /// rows come purely from generation.
        /// </summary>
        public MarkScale CreateDefaultMarkScale(MarkScaleType markScaleType)
        {
            var scale = new MarkScale();
            scale.MarkScaleType = markScaleType;
            // The view model's own defaults: a total of 100 in whole steps.
            scale.MaxValue = 100;
            scale.InputInterval = 1;
            return scale;
        }
    }
}
