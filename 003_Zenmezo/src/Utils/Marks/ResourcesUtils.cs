namespace Zenmezo.Utils.Marks
{
    /// <summary>
    /// Trend symbols appended to a mark's display text (e.g. "2+", "2-").
    /// </summary>
    public static class ResourcesUtils
    {
        public const string TREND_UP = "+";
        public const string TREND_DOWN = "-";
    }
}
