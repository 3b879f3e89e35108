using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
    /// <summary>
    /// Labels of the mark scale manager that depend on the scale type: faults or scores.
    /// </summary>
    public static class MarkScaleTextHelper
    {
        public static string GetScoreColumnHeader(MarkScaleType markScaleType) => Get("ScoreColumnHeader", markScaleType);

        public static string GetMaxScoreLabelText(MarkScaleType markScaleType) => Get("MaxScoreLabel", markScaleType);

        public static string GetLimitExpressionInfoText(MarkScaleType markScaleType) => Get("LimitExpressionInfo", markScaleType);

        private static string Get(string key, MarkScaleType markScaleType)
            => Properties.Resources.ResourceManager.GetString("Marks_" + key + (markScaleType == MarkScaleType.Fault ? "_Fault" : "_Score"), Properties.Resources.Culture);
    }
}
