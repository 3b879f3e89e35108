/*
 * Exposes the marks-import column names as instance properties, reached through one shared Default
 * object. Each getter repeats the lookup, so the value follows Properties.Resources.Culture, or
 * the current UI culture when that is null.
 */
namespace Zenmezo
{
    /// <summary>
    /// Alternative column names for the marks import, kept in Properties/Resources.resx.
    /// </summary>
    public sealed class ApplicationResources
    {
        public static ApplicationResources Default { get; } = new ApplicationResources();

        public string ImportMarksIdColumnAlt => Properties.Resources.ResourceManager.GetString("ImportMarksIdColumnAlt", Properties.Resources.Culture);
        public string ImportMarksNameColumnAlt => Properties.Resources.ResourceManager.GetString("ImportMarksNameColumnAlt", Properties.Resources.Culture);
        public string ImportMarksPercentageColumnAlt => Properties.Resources.ResourceManager.GetString("ImportMarksPercentageColumnAlt", Properties.Resources.Culture);
        public string ImportMarksScoreColumnAlt => Properties.Resources.ResourceManager.GetString("ImportMarksScoreColumnAlt", Properties.Resources.Culture);
        /// <summary>
        /// ImportMarksSittingColumn is the only name here without the Alt suffix. If the key is
        /// absent, ResourceManager returns null rather than throwing.
        /// </summary>
        public string ImportMarksSittingColumn => Properties.Resources.ResourceManager.GetString("ImportMarksSittingColumn", Properties.Resources.Culture);
        public string ImportMarksSittingColumnAlt => Properties.Resources.ResourceManager.GetString("ImportMarksSittingColumnAlt", Properties.Resources.Culture);
    }
}
