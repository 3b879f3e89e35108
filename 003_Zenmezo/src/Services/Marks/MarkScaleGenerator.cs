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
            scale.DefaultLayoutSetting = markScaleTemplate.DefaultLayoutSetting;
            scale.MarkScaleType = markScaleTemplate.MarkScaleType;
            scale.ImportedAsAltered = markScaleTemplate.ImportedAsAltered;
            scale.AllowMarkOutput = markScaleTemplate.AllowMarkOutput;
            scale.TrendResultsOnlyChk = markScaleTemplate.TrendResultsOnlyChk;
            scale.FrontCustomCssTemplate = markScaleTemplate.FrontCustomCssTemplate;
            scale.BackCustomCssTemplate = markScaleTemplate.BackCustomCssTemplate;
            scale.BackItemInfoChk = markScaleTemplate.BackItemInfoChk;
            scale.UseItemImages = markScaleTemplate.UseItemImages;
            // The template's base and detailed strings are '@'-separated lists that are later
            // parsed as numbers and overlaid by position.
            scale.TemplateBaseItems = markScaleTemplate.BaseItems;
            scale.TemplateDetailedItems = markScaleTemplate.DetailedItems;
            // Default entry starts from the base rows only for money scales.
            scale.IsDefaultEntryBase = markScaleTemplate.MarkScaleType == MarkScaleType.Money;
            return scale;
        }

        /// <summary>
        /// Template fields such as the stored rows are left unset, so no overlay happens and the
        /// rows come purely from generation.
        /// </summary>
        public MarkScale CreateDefaultMarkScale(MarkScaleType markScaleType)
        {
            var scale = new MarkScale();
            scale.ImportedAsAltered = false;
            scale.MarkScaleType = markScaleType;
            scale.TrendResultsOnlyChk = true;
            scale.DefaultLayoutSetting = 6;
            return scale;
        }
    }
}
