/*
 * Gathers the program's user-facing texts as static read-only properties over the generated
 * Resources class. Most getters pass a key string to the shared ResourceManager together with
 * Resources.Culture, so each read looks the text up again in whatever culture is set at that
 * moment. The numeration marks and gender names read strongly typed Resources members instead of
 * passing a key. The class stores no values, so a caller that keeps a returned string keeps the
 * old language after a culture switch.
 */
namespace Zenmezo.Localization
{
    /// <summary>
    /// Texts of the program, kept in Properties/Resources.resx.
    /// </summary>
    public static class Texts
    {
        /// <summary>
        /// Each key here equals its property name. The key is checked only at run time, so a
        /// misspelt or removed key still compiles and GetString yields null instead of text.
        /// </summary>
        public static string Absent => Properties.Resources.ResourceManager.GetString("Absent", Properties.Resources.Culture);
        public static string Backups => Properties.Resources.ResourceManager.GetString("Backups", Properties.Resources.Culture);
        /// <summary>
        /// Reads the Pupil_Numeration_Brackets member rather than a key, so the compiler catches a
        /// renamed entry. Colon, Minus, NoNumeration and Point follow the same pattern under their
        /// own member names.
        /// </summary>
        public static string Brackets => Properties.Resources.Pupil_Numeration_Brackets;
        public static string ChangeLanguageWarning => Properties.Resources.ResourceManager.GetString("ChangeLanguageWarning", Properties.Resources.Culture);
        public static string Colon => Properties.Resources.Pupil_Numeration_Colon;
        public static string DatabaseAccessError => Properties.Resources.ResourceManager.GetString("DatabaseAccessError", Properties.Resources.Culture);
        public static string DatabaseAdministration => Properties.Resources.ResourceManager.GetString("DatabaseAdministration", Properties.Resources.Culture);
        /// <summary>
        /// The five DefaultAbsenceReason texts are looked up on each access like the rest. Anything
        /// built from them holds the language that was active when it was built.
        /// </summary>
        public static string DefaultAbsenceReasonIll => Properties.Resources.ResourceManager.GetString("DefaultAbsenceReasonIll", Properties.Resources.Culture);
        public static string DefaultAbsenceReasonOnTime => Properties.Resources.ResourceManager.GetString("DefaultAbsenceReasonOnTime", Properties.Resources.Culture);
        public static string DefaultAbsenceReasonTooEarly => Properties.Resources.ResourceManager.GetString("DefaultAbsenceReasonTooEarly", Properties.Resources.Culture);
        public static string DefaultAbsenceReasonTooLate => Properties.Resources.ResourceManager.GetString("DefaultAbsenceReasonTooLate", Properties.Resources.Culture);
        public static string DefaultAbsenceReasonUnexcused => Properties.Resources.ResourceManager.GetString("DefaultAbsenceReasonUnexcused", Properties.Resources.Culture);
        public static string DuplicatesDetected => Properties.Resources.ResourceManager.GetString("DuplicatesDetected", Properties.Resources.Culture);
        public static string ErrorMessage => Properties.Resources.ResourceManager.GetString("ErrorMessage", Properties.Resources.Culture);
        public static string ExcusedAbsence => Properties.Resources.ResourceManager.GetString("ExcusedAbsence", Properties.Resources.Culture);
        /// <summary>
        /// Female and Male read the Gender_ members, so their property names differ from the
        /// resource names, unlike the key-based getters.
        /// </summary>
        public static string Female => Properties.Resources.Gender_Female;
        public static string ListFirstnameThenLastname => Properties.Resources.ResourceManager.GetString("ListFirstnameThenLastname", Properties.Resources.Culture);
        public static string ListLastnameThenFirstname => Properties.Resources.ResourceManager.GetString("ListLastnameThenFirstname", Properties.Resources.Culture);
        public static string Male => Properties.Resources.Gender_Male;
        public static string Minus => Properties.Resources.Pupil_Numeration_Minus;
        public static string NextSchoolYear => Properties.Resources.ResourceManager.GetString("NextSchoolYear", Properties.Resources.Culture);
        public static string NoNumeration => Properties.Resources.Pupil_Numeration_NoNumeration;
        public static string OnlyFirstname => Properties.Resources.ResourceManager.GetString("OnlyFirstname", Properties.Resources.Culture);
        public static string PleaseConfirm => Properties.Resources.ResourceManager.GetString("PleaseConfirm", Properties.Resources.Culture);
        public static string Point => Properties.Resources.Pupil_Numeration_Point;
        public static string ReplaceDataWithBackupData => Properties.Resources.ResourceManager.GetString("ReplaceDataWithBackupData", Properties.Resources.Culture);
        /// <summary>
        /// The key is as long as the property name. Both must change together, since nothing but
        /// this string links the property to its resource entry.
        /// </summary>
        public static string TheFollowingUserdefinedNoteTagsAreDuplicatesWhichWillNotBePossible => Properties.Resources.ResourceManager.GetString("TheFollowingUserdefinedNoteTagsAreDuplicatesWhichWillNotBePossible", Properties.Resources.Culture);
        public static string ThisCannotBeUndone => Properties.Resources.ResourceManager.GetString("ThisCannotBeUndone", Properties.Resources.Culture);
        public static string ThisSchoolYear => Properties.Resources.ResourceManager.GetString("ThisSchoolYear", Properties.Resources.Culture);
        public static string UnexcusedAbsenceIgnoreList => Properties.Resources.ResourceManager.GetString("UnexcusedAbsenceIgnoreList", Properties.Resources.Culture);
        public static string YouMustRestartZenmezoToSeeNewData => Properties.Resources.ResourceManager.GetString("YouMustRestartZenmezoToSeeNewData", Properties.Resources.Culture);
        public static string YouNeedToEnterPasswordForDatabaseAdministration => Properties.Resources.ResourceManager.GetString("YouNeedToEnterPasswordForDatabaseAdministration", Properties.Resources.Culture);
    }
}
