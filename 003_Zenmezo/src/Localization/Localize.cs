/*
 * Nests dialog texts under Dialogs, each read afresh from the resources on every access.
 */
namespace Zenmezo
{
    /// <summary>
    /// Dialog texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class Localize
    {
        public static class Dialogs
        {
            /// <summary>
            /// These typed accessor names differ from the property names. The accessor name is the
            /// one tied to the resx entry and checked at compile time.
            /// </summary>
            public static string CourseInfoWindow_ErrorBadSchoolYears => Properties.Resources.CourseInfoWindow_Please_provide_a_valid_last_schoolyear_day;
            public static string CourseInfoWindow_ErrorCourseNameEmpty => Properties.Resources.CourseInfoWindow_Please_provide_the__Course_Name;
            public static string CourseInfoWindow_Title => Properties.Resources.ResourceManager.GetString("CourseInfoWindow_Title", Properties.Resources.Culture);
        }
    }
}
