/*
 * Page orientation choices for reports.
 */
namespace Zenmezo.Reports
{
    public enum PageOrientation
    {
        Portrait,
        PortraitOnly,
        Landscape,
        LandscapeOnly,
        /// <summary>
        /// Default is 4, not 0, so default(PageOrientation) yields Portrait instead.
        /// </summary>
        Default
    }
}
