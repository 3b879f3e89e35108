/*
 * Hands out course texts by looking each key up in Properties.Resources whenever the property is
 * read. Property names and keys are kept identical.
 */
namespace Zenmezo
{
    /// <summary>
    /// Course texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class StringResources
    {
        /// <summary>
        /// ErrDeleteCourseLocked, like every entry here, returns null rather than throwing when no
        /// resource carries that key.
        /// </summary>
        public static string ErrDeleteCourseLocked => Properties.Resources.ResourceManager.GetString("ErrDeleteCourseLocked", Properties.Resources.Culture);
        public static string InfoIdDeletingCourse => Properties.Resources.ResourceManager.GetString("InfoIdDeletingCourse", Properties.Resources.Culture);
        public static string InfoIdLoadedCourse => Properties.Resources.ResourceManager.GetString("InfoIdLoadedCourse", Properties.Resources.Culture);
        public static string InfoIdLoading => Properties.Resources.ResourceManager.GetString("InfoIdLoading", Properties.Resources.Culture);
        /// <summary>
        /// MsgDeleteCourseItem and TitleDeleteCourseItem are separate keys, as are the CoursePupils
        /// and ResetData pairs. A message and its title can therefore come from different cultures
        /// when only one of them is translated.
        /// </summary>
        public static string MsgDeleteCourseItem => Properties.Resources.ResourceManager.GetString("MsgDeleteCourseItem", Properties.Resources.Culture);
        public static string MsgDeleteCoursePupils => Properties.Resources.ResourceManager.GetString("MsgDeleteCoursePupils", Properties.Resources.Culture);
        public static string MsgResetData => Properties.Resources.ResourceManager.GetString("MsgResetData", Properties.Resources.Culture);
        public static string StrDeleteCourse => Properties.Resources.ResourceManager.GetString("StrDeleteCourse", Properties.Resources.Culture);
        /// <summary>
        /// StrReadOnlyCourse and TitleReadOnlyCourse follow the same pairing. Each read repeats the
        /// lookup, so keeping the result in a field freezes its language.
        /// </summary>
        public static string StrReadOnlyCourse => Properties.Resources.ResourceManager.GetString("StrReadOnlyCourse", Properties.Resources.Culture);
        public static string TitleDeleteCourseItem => Properties.Resources.ResourceManager.GetString("TitleDeleteCourseItem", Properties.Resources.Culture);
        public static string TitleDeleteCoursePupils => Properties.Resources.ResourceManager.GetString("TitleDeleteCoursePupils", Properties.Resources.Culture);
        public static string TitleReadOnlyCourse => Properties.Resources.ResourceManager.GetString("TitleReadOnlyCourse", Properties.Resources.Culture);
        public static string TitleResetData => Properties.Resources.ResourceManager.GetString("TitleResetData", Properties.Resources.Culture);
    }
}
