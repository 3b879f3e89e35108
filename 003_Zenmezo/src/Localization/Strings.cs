/*
 * Supplies a large set of texts and report element names, each resolved from Properties.Resources
 * when its property is read. Almost all getters call ResourceManager.GetString with
 * Properties.Resources.Culture and a key equal to the property name; only AbsenceUnit_Day uses a
 * typed generated accessor. Nothing is cached, so changing the culture changes every later read,
 * including the report element names. A key missing from the resources makes its getter return
 * null instead of failing.
 */
namespace Zenmezo
{
    /// <summary>
    /// Texts and report element names, kept in Properties/Resources.resx.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Property names beginning with an underscore are legal C# identifiers. The key passed is
        /// the same text, so the resx entry must begin with the underscore too.
        /// </summary>
        public static string _nPupilNamesNotFoundInTestOrAreDupli => Properties.Resources.ResourceManager.GetString("_nPupilNamesNotFoundInTestOrAreDupli", Properties.Resources.Culture);
        public static string _nPupilsNotFoundInTest => Properties.Resources.ResourceManager.GetString("_nPupilsNotFoundInTest", Properties.Resources.Culture);
        /// <summary>
        /// _s_ is used as it stands; its key is the same three characters.
        /// </summary>
        public static string _s_ => Properties.Resources.ResourceManager.GetString("_s_", Properties.Resources.Culture);
        /// <summary>
        /// AbsenceUnit_Day goes through the typed accessor and is checked at compile time. Its
        /// siblings AbsenceUnit_Days, _Hour, _Hours, _Minute and _Minutes are looked up by key and
        /// return null if missing.
        /// </summary>
        public static string AbsenceUnit_Day => Properties.Resources.AbsenceUnit_Day;
        /// <summary>
        /// Singular and plural units are separate entries, and picking one for a given count is not
        /// done here.
        /// </summary>
        public static string AbsenceUnit_Days => Properties.Resources.ResourceManager.GetString("AbsenceUnit_Days", Properties.Resources.Culture);
        public static string AbsenceUnit_Hour => Properties.Resources.ResourceManager.GetString("AbsenceUnit_Hour", Properties.Resources.Culture);
        public static string AbsenceUnit_Hours => Properties.Resources.ResourceManager.GetString("AbsenceUnit_Hours", Properties.Resources.Culture);
        public static string AbsenceUnit_Minute => Properties.Resources.ResourceManager.GetString("AbsenceUnit_Minute", Properties.Resources.Culture);
        public static string AbsenceUnit_Minutes => Properties.Resources.ResourceManager.GetString("AbsenceUnit_Minutes", Properties.Resources.Culture);
        /// <summary>
        /// The ClipBoard* keys keep the capital B of ClipBoard. The case-sensitive lookup would not
        /// find an entry spelled Clipboard.
        /// </summary>
        public static string ClipBoardDataColumnHeadersAreDifferent => Properties.Resources.ResourceManager.GetString("ClipBoardDataColumnHeadersAreDifferent", Properties.Resources.Culture);
        public static string ClipBoardDataImportResult => Properties.Resources.ResourceManager.GetString("ClipBoardDataImportResult", Properties.Resources.Culture);
        public static string Common_Error_TitleText => Properties.Resources.ResourceManager.GetString("Common_Error_TitleText", Properties.Resources.Culture);
        public static string Common_Warning_TitleText => Properties.Resources.ResourceManager.GetString("Common_Warning_TitleText", Properties.Resources.Culture);
        /// <summary>
        /// Course_FirstTerm_Suffix and Course_SecondTerm_Suffix are returned on their own; no
        /// course name is combined with them here.
        /// </summary>
        public static string Course_FirstTerm_Suffix => Properties.Resources.ResourceManager.GetString("Course_FirstTerm_Suffix", Properties.Resources.Culture);
        public static string Course_SecondTerm_Suffix => Properties.Resources.ResourceManager.GetString("Course_SecondTerm_Suffix", Properties.Resources.Culture);
        /// <summary>
        /// cr5spaces_Failed_Colon_ and cr5spaces_HasAlreadyBeenScored are used as named. The stored
        /// texts come back unchanged, including any leading or trailing whitespace, since GetString
        /// does not trim.
        /// </summary>
        public static string cr5spaces_Failed_Colon_ => Properties.Resources.ResourceManager.GetString("cr5spaces_Failed_Colon_", Properties.Resources.Culture);
        public static string cr5spaces_HasAlreadyBeenScored => Properties.Resources.ResourceManager.GetString("cr5spaces_HasAlreadyBeenScored", Properties.Resources.Culture);
        public static string ExpireMessageText => Properties.Resources.ResourceManager.GetString("ExpireMessageText", Properties.Resources.Culture);
        public static string FailedToImportPleaseCheckTheFormatInTheSourceFileAndTryAgain => Properties.Resources.ResourceManager.GetString("FailedToImportPleaseCheckTheFormatInTheSourceFileAndTryAgain", Properties.Resources.Culture);
        public static string Imported_All_Some_ => Properties.Resources.ResourceManager.GetString("Imported_All_Some_", Properties.Resources.Culture);
        public static string ImportQuestionText => Properties.Resources.ResourceManager.GetString("ImportQuestionText", Properties.Resources.Culture);
        public static string ImportResult => Properties.Resources.ResourceManager.GetString("ImportResult", Properties.Resources.Culture);
        public static string ItemsImportSuccessful__ => Properties.Resources.ResourceManager.GetString("ItemsImportSuccessful__", Properties.Resources.Culture);
        /// <summary>
        /// The two LicenseKeyInsert entries are prompt texts only; this class reads and stores no
        /// key value.
        /// </summary>
        public static string LicenseKeyInsertCaption => Properties.Resources.ResourceManager.GetString("LicenseKeyInsertCaption", Properties.Resources.Culture);
        public static string LicenseKeyInsertHeader => Properties.Resources.ResourceManager.GetString("LicenseKeyInsertHeader", Properties.Resources.Culture);
        /// <summary>
        /// The LoginWindow_* keys keep their full window-prefixed names, so the property names
        /// match the resx entries one for one.
        /// </summary>
        public static string LoginWindow_DatabaseVersionIsIncompatible_ConfirmCreationOfBackup_Text => Properties.Resources.ResourceManager.GetString("LoginWindow_DatabaseVersionIsIncompatible_ConfirmCreationOfBackup_Text", Properties.Resources.Culture);
        public static string LoginWindow_PasswordDoesNotMatchWarning_Text => Properties.Resources.ResourceManager.GetString("LoginWindow_PasswordDoesNotMatchWarning_Text", Properties.Resources.Culture);
        /// <summary>
        /// MarksGeneralReport and the entries after it return report element names from the
        /// resources. Each name is whatever the culture in force at the read supplies.
        /// </summary>
        public static string MarksGeneralReport => Properties.Resources.ResourceManager.GetString("MarksGeneralReport", Properties.Resources.Culture);
        /// <summary>
        /// MarksGeneralReport_ColumnWidths and MarksGeneralReport_HeaderWidths come back as
        /// strings. Any parsing into numbers is left to the caller and is not checked here.
        /// </summary>
        public static string MarksGeneralReport_ColumnWidths => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_ColumnWidths", Properties.Resources.Culture);
        public static string MarksGeneralReport_HeaderWidths => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_HeaderWidths", Properties.Resources.Culture);
        public static string MarksGeneralReport_PupilList => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_PupilList", Properties.Resources.Culture);
        public static string MarksGeneralReport_PupilNode => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_PupilNode", Properties.Resources.Culture);
        public static string MarksGeneralReport_ShowPupilAndCourse => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_ShowPupilAndCourse", Properties.Resources.Culture);
        public static string MarksGeneralReport_Title => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_Title", Properties.Resources.Culture);
        public static string MarksGeneralReport_WholeMark => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_WholeMark", Properties.Resources.Culture);
        public static string MarksGeneralReport_XRT => Properties.Resources.ResourceManager.GetString("MarksGeneralReport_XRT", Properties.Resources.Culture);
        /// <summary>
        /// The Mgr* keys are separate from the MarksGeneralReport_* ones, even where the names look
        /// related; each is looked up only under its own name.
        /// </summary>
        public static string MgrGeneralInfo => Properties.Resources.ResourceManager.GetString("MgrGeneralInfo", Properties.Resources.Culture);
        public static string MgrMark => Properties.Resources.ResourceManager.GetString("MgrMark", Properties.Resources.Culture);
        public static string MgrMarkList => Properties.Resources.ResourceManager.GetString("MgrMarkList", Properties.Resources.Culture);
        public static string MgrType => Properties.Resources.ResourceManager.GetString("MgrType", Properties.Resources.Culture);
        public static string MgrTypeAttr => Properties.Resources.ResourceManager.GetString("MgrTypeAttr", Properties.Resources.Culture);
        public static string MgrWidth => Properties.Resources.ResourceManager.GetString("MgrWidth", Properties.Resources.Culture);
        public static string ProgressWindow_InstallingNewDatabase_Text => Properties.Resources.ResourceManager.GetString("ProgressWindow_InstallingNewDatabase_Text", Properties.Resources.Culture);
        public static string PupilTasks => Properties.Resources.ResourceManager.GetString("PupilTasks", Properties.Resources.Culture);
        /// <summary>
        /// Query_EntityType is read by key like its neighbours. A null result means the resx lacks
        /// that entry in every culture tried.
        /// </summary>
        public static string Query_EntityType => Properties.Resources.ResourceManager.GetString("Query_EntityType", Properties.Resources.Culture);
        public static string ReportDialog_Backup_Text => Properties.Resources.ResourceManager.GetString("ReportDialog_Backup_Text", Properties.Resources.Culture);
        /// <summary>
        /// ReportDialog_FileDoesNotHaveValidSdfFormat_Text is only the message; no file format is
        /// checked here.
        /// </summary>
        public static string ReportDialog_FileDoesNotHaveValidSdfFormat_Text => Properties.Resources.ResourceManager.GetString("ReportDialog_FileDoesNotHaveValidSdfFormat_Text", Properties.Resources.Culture);
        /// <summary>
        /// ReportElement_BODY keeps its upper-case suffix in the key, and the case-sensitive lookup
        /// needs the resx entry to match it.
        /// </summary>
        public static string ReportElement_BODY => Properties.Resources.ResourceManager.GetString("ReportElement_BODY", Properties.Resources.Culture);
        /// <summary>
        /// TaskStatusClosed and TaskStatusOpened are display texts only; no status value maps to
        /// them in this class.
        /// </summary>
        public static string TaskStatusClosed => Properties.Resources.ResourceManager.GetString("TaskStatusClosed", Properties.Resources.Culture);
        public static string TaskStatusOpened => Properties.Resources.ResourceManager.GetString("TaskStatusOpened", Properties.Resources.Culture);
        public static string ThereIsAProblemClipBoardHeader => Properties.Resources.ResourceManager.GetString("ThereIsAProblemClipBoardHeader", Properties.Resources.Culture);
        /// <summary>
        /// The key strings ThereIsAProblemIdIsNotPresentInClipBoardHearer and its Score twin must
        /// match the resx entry names character for character.
        /// </summary>
        public static string ThereIsAProblemIdIsNotPresentInClipBoardHearer => Properties.Resources.ResourceManager.GetString("ThereIsAProblemIdIsNotPresentInClipBoardHearer", Properties.Resources.Culture);
        public static string ThereIsAProblemScoreIsNotPresentInClipBoardHearer => Properties.Resources.ResourceManager.GetString("ThereIsAProblemScoreIsNotPresentInClipBoardHearer", Properties.Resources.Culture);
        /// <summary>
        /// XSeeBelowForAvailableClipboardItems is the last entry. New entries can go anywhere,
        /// because their order in this class has no effect on lookup.
        /// </summary>
        public static string XSeeBelowForAvailableClipboardItems => Properties.Resources.ResourceManager.GetString("XSeeBelowForAvailableClipboardItems", Properties.Resources.Culture);
    }
}
