namespace Zenmezo.Properties {
    public partial class Resources {

        public static string _Label_Unexcused {
            get {
                return ResourceManager.GetString("_Label_Unexcused", resourceCulture);
            }
        }

        public static string _Lbl_EG {
            get {
                return ResourceManager.GetString("_Lbl_EG", resourceCulture);
            }
        }

        public static string _Lbl_EP {
            get {
                return ResourceManager.GetString("_Lbl_EP", resourceCulture);
            }
        }

        public static string AllocatedUnits {
            get {
                return ResourceManager.GetString("AllocatedUnits", resourceCulture);
            }
        }

        public static string AppStartsNow {
            get {
                return ResourceManager.GetString("AppStartsNow", resourceCulture);
            }
        }

        public static string ARCHIVE_PUPIL_CAPTION {
            get {
                return ResourceManager.GetString("ARCHIVE_PUPIL_CAPTION", resourceCulture);
            }
        }

        public static string ARCHIVE_PUPIL_MESSAGE {
            get {
                return ResourceManager.GetString("ARCHIVE_PUPIL_MESSAGE", resourceCulture);
            }
        }

        public static string ByState {
            get {
                return ResourceManager.GetString("ByState", resourceCulture);
            }
        }

        public static string CertificationPeriodWindow_Ok_OnClick_Ok_ {
            get {
                return ResourceManager.GetString("CertificationPeriodWindow_Ok_OnClick_Ok_", resourceCulture);
            }
        }

        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }

        public static string COURSE_MANY_PUPIL_CONFIRM_TEXT {
            get {
                return ResourceManager.GetString("COURSE_MANY_PUPIL_CONFIRM_TEXT", resourceCulture);
            }
        }

        public static string COURSE_MANY_PUPIL_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("COURSE_MANY_PUPIL_CONFIRM_TITLE", resourceCulture);
            }
        }

        public static string COURSE_MANY_PUPIL_PROCESS {
            get {
                return ResourceManager.GetString("COURSE_MANY_PUPIL_PROCESS", resourceCulture);
            }
        }

        public static string COURSE_ONE_PUPIL_CONFIRM_TEXT {
            get {
                return ResourceManager.GetString("COURSE_ONE_PUPIL_CONFIRM_TEXT", resourceCulture);
            }
        }

        public static string COURSE_ONE_PUPIL_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("COURSE_ONE_PUPIL_CONFIRM_TITLE", resourceCulture);
            }
        }

        public static string COURSE_ONE_PUPIL_PROCESS {
            get {
                return ResourceManager.GetString("COURSE_ONE_PUPIL_PROCESS", resourceCulture);
            }
        }

        public static string Courses {
            get {
                return ResourceManager.GetString("Courses", resourceCulture);
            }
        }

        public static string CreditsAuto {
            get {
                return ResourceManager.GetString("CreditsAuto", resourceCulture);
            }
        }

        public static string CreditsPractical {
            get {
                return ResourceManager.GetString("CreditsPractical", resourceCulture);
            }
        }

        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        public static string DiplomaHeader {
            get {
                return ResourceManager.GetString("DiplomaHeader", resourceCulture);
            }
        }

        public static string EnrollmentOfferLabel {
            get {
                return ResourceManager.GetString("EnrollmentOfferLabel", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ErrorExportingToExcel {
            get {
                return ResourceManager.GetString("ErrorExportingToExcel", resourceCulture);
            }
        }

        public static string ErrorExportingToExcel1 {
            get {
                return ResourceManager.GetString("ErrorExportingToExcel1", resourceCulture);
            }
        }

        public static string ETeacherReference {
            get {
                return ResourceManager.GetString("ETeacherReference", resourceCulture);
            }
        }

        public static string EULA {
            get {
                return ResourceManager.GetString("EULA", resourceCulture);
            }
        }

        public static string Filter_CurrentMonth {
            get {
                return ResourceManager.GetString("Filter_CurrentMonth", resourceCulture);
            }
        }

        public static string Filter_CurrentWeek {
            get {
                return ResourceManager.GetString("Filter_CurrentWeek", resourceCulture);
            }
        }

        public static string Filter_FollwingMonth {
            get {
                return ResourceManager.GetString("Filter_FollwingMonth", resourceCulture);
            }
        }

        public static string Filter_FollwingWeek {
            get {
                return ResourceManager.GetString("Filter_FollwingWeek", resourceCulture);
            }
        }

        public static string Filter_UserInput {
            get {
                return ResourceManager.GetString("Filter_UserInput", resourceCulture);
            }
        }

        public static string FilterAll {
            get {
                return ResourceManager.GetString("FilterAll", resourceCulture);
            }
        }

        public static string FilterDateFilter {
            get {
                return ResourceManager.GetString("FilterDateFilter", resourceCulture);
            }
        }

        public static string FilterDateHeader {
            get {
                return ResourceManager.GetString("FilterDateHeader", resourceCulture);
            }
        }

        public static string FilterHalfYear {
            get {
                return ResourceManager.GetString("FilterHalfYear", resourceCulture);
            }
        }

        public static string FilterLastQuarter {
            get {
                return ResourceManager.GetString("FilterLastQuarter", resourceCulture);
            }
        }

        public static string FilterPeriod {
            get {
                return ResourceManager.GetString("FilterPeriod", resourceCulture);
            }
        }

        public static string FilterYear {
            get {
                return ResourceManager.GetString("FilterYear", resourceCulture);
            }
        }

        public static string FirstInstallationStep {
            get {
                return ResourceManager.GetString("FirstInstallationStep", resourceCulture);
            }
        }

        public static string GradingReportCard {
            get {
                return ResourceManager.GetString("GradingReportCard", resourceCulture);
            }
        }

        public static string Label_AbsenceCategory {
            get {
                return ResourceManager.GetString("Label_AbsenceCategory", resourceCulture);
            }
        }

        public static string Label_Excuse {
            get {
                return ResourceManager.GetString("Label_Excuse", resourceCulture);
            }
        }

        public static string Label_Reasons {
            get {
                return ResourceManager.GetString("Label_Reasons", resourceCulture);
            }
        }

        public static string LastPage {
            get {
                return ResourceManager.GetString("LastPage", resourceCulture);
            }
        }

        public static string MAINWINDOW_ASK_SAVE {
            get {
                return ResourceManager.GetString("MAINWINDOW_ASK_SAVE", resourceCulture);
            }
        }

        public static string MAINWINDOW_ASK_SAVE_CAPTION {
            get {
                return ResourceManager.GetString("MAINWINDOW_ASK_SAVE_CAPTION", resourceCulture);
            }
        }

        public static string Mark_1_8 {
            get {
                return ResourceManager.GetString("Mark_1_8", resourceCulture);
            }
        }

        public static string Mark_1_Citation {
            get {
                return ResourceManager.GetString("Mark_1_Citation", resourceCulture);
            }
        }

        public static string Mark_2 {
            get {
                return ResourceManager.GetString("Mark_2", resourceCulture);
            }
        }

        public static string Mark_2_Citation {
            get {
                return ResourceManager.GetString("Mark_2_Citation", resourceCulture);
            }
        }

        public static string Mark_3 {
            get {
                return ResourceManager.GetString("Mark_3", resourceCulture);
            }
        }

        public static string Mark_3_Citation {
            get {
                return ResourceManager.GetString("Mark_3_Citation", resourceCulture);
            }
        }

        public static string Mark_4 {
            get {
                return ResourceManager.GetString("Mark_4", resourceCulture);
            }
        }

        public static string Mark_4_Citation {
            get {
                return ResourceManager.GetString("Mark_4_Citation", resourceCulture);
            }
        }

        public static string Mark_5 {
            get {
                return ResourceManager.GetString("Mark_5", resourceCulture);
            }
        }

        public static string Mark_5_Citation {
            get {
                return ResourceManager.GetString("Mark_5_Citation", resourceCulture);
            }
        }

        public static string Mark_6 {
            get {
                return ResourceManager.GetString("Mark_6", resourceCulture);
            }
        }

        public static string Mark_E1_E4G1_G6 {
            get {
                return ResourceManager.GetString("Mark_E1_E4G1_G6", resourceCulture);
            }
        }

        public static string Mark_Sek2 {
            get {
                return ResourceManager.GetString("Mark_Sek2", resourceCulture);
            }
        }

        public static string MarkScale {
            get {
                return ResourceManager.GetString("MarkScale", resourceCulture);
            }
        }

        public static string MarksWorkReportHeader {
            get {
                return ResourceManager.GetString("MarksWorkReportHeader", resourceCulture);
            }
        }

        public static string MarkSystem_16Steps {
            get {
                return ResourceManager.GetString("MarkSystem_16Steps", resourceCulture);
            }
        }

        public static string MarkSystem_22Steps {
            get {
                return ResourceManager.GetString("MarkSystem_22Steps", resourceCulture);
            }
        }

        public static string MarkSystem__6_1 {
            get {
                return ResourceManager.GetString("MarkSystem__6_1", resourceCulture);
            }
        }

        public static string MarkSystem_Sek2 {
            get {
                return ResourceManager.GetString("MarkSystem_Sek2", resourceCulture);
            }
        }

        public static string Mes_DatabaseLostData {
            get {
                return ResourceManager.GetString("Mes_DatabaseLostData", resourceCulture);
            }
        }

        public static string MultiPrinterName {
            get {
                return ResourceManager.GetString("MultiPrinterName", resourceCulture);
            }
        }

        public static string NoDemoFromTeacherView {
            get {
                return ResourceManager.GetString("NoDemoFromTeacherView", resourceCulture);
            }
        }

        public static string NoSuchFileSoCreateIt {
            get {
                return ResourceManager.GetString("NoSuchFileSoCreateIt", resourceCulture);
            }
        }

        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        public static string OpenExportedFile {
            get {
                return ResourceManager.GetString("OpenExportedFile", resourceCulture);
            }
        }

        public static string OpenFile {
            get {
                return ResourceManager.GetString("OpenFile", resourceCulture);
            }
        }

        public static string PayMonthHeader {
            get {
                return ResourceManager.GetString("PayMonthHeader", resourceCulture);
            }
        }

        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }

        public static string PeriodSummaryLabel {
            get {
                return ResourceManager.GetString("PeriodSummaryLabel", resourceCulture);
            }
        }

        public static string POE_SubjectHeader {
            get {
                return ResourceManager.GetString("POE_SubjectHeader", resourceCulture);
            }
        }

        public static string PortableManagerWindow_CreatePortableVersionButton_OnClick_preparing_USB_Stick____ {
            get {
                return ResourceManager.GetString("PortableManagerWindow_CreatePortableVersionButton_OnClick_preparing_USB_Stick____", resourceCulture);
            }
        }

        public static string PortableManagerWindow_RemovePortableVersionButton_OnClick_deaktivating_USB_Stick____ {
            get {
                return ResourceManager.GetString("PortableManagerWindow_RemovePortableVersionButton_OnClick_deaktivating_USB_Stick____", resourceCulture);
            }
        }

        public static string PrihlaskaLimitHeader {
            get {
                return ResourceManager.GetString("PrihlaskaLimitHeader", resourceCulture);
            }
        }

        public static string PUPIL_MANY_PUPIL_DELETE_CONFIRM_TEXT {
            get {
                return ResourceManager.GetString("PUPIL_MANY_PUPIL_DELETE_CONFIRM_TEXT", resourceCulture);
            }
        }

        public static string PUPIL_MANY_PUPIL_DELETE_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("PUPIL_MANY_PUPIL_DELETE_CONFIRM_TITLE", resourceCulture);
            }
        }

        public static string PUPIL_MANY_PUPIL_DELETE_PROCESS {
            get {
                return ResourceManager.GetString("PUPIL_MANY_PUPIL_DELETE_PROCESS", resourceCulture);
            }
        }

        public static string PUPIL_ONE_OR_MORE_PUPIL_NO_DELETE_PLEEASE_TICKET_EXISTS {
            get {
                return ResourceManager.GetString("PUPIL_ONE_OR_MORE_PUPIL_NO_DELETE_PLEEASE_TICKET_EXISTS", resourceCulture);
            }
        }

        public static string PUPIL_ONE_PUPIL_DELETE_CONFIRM_TEXT {
            get {
                return ResourceManager.GetString("PUPIL_ONE_PUPIL_DELETE_CONFIRM_TEXT", resourceCulture);
            }
        }

        public static string PUPIL_ONE_PUPIL_DELETE_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("PUPIL_ONE_PUPIL_DELETE_CONFIRM_TITLE", resourceCulture);
            }
        }

        public static string PUPIL_ONE_PUPIL_DELETE_PROCESS {
            get {
                return ResourceManager.GetString("PUPIL_ONE_PUPIL_DELETE_PROCESS", resourceCulture);
            }
        }

        public static string PupilFirstName {
            get {
                return ResourceManager.GetString("PupilFirstName", resourceCulture);
            }
        }

        public static string PupilLastName {
            get {
                return ResourceManager.GetString("PupilLastName", resourceCulture);
            }
        }

        public static string PupilSection {
            get {
                return ResourceManager.GetString("PupilSection", resourceCulture);
            }
        }

        public static string ReportFooterCopyrightFooter {
            get {
                return ResourceManager.GetString("ReportFooterCopyrightFooter", resourceCulture);
            }
        }

        public static string ReportLabel1 {
            get {
                return ResourceManager.GetString("ReportLabel1", resourceCulture);
            }
        }

        public static string ReportLabel10 {
            get {
                return ResourceManager.GetString("ReportLabel10", resourceCulture);
            }
        }

        public static string ReportLabel11 {
            get {
                return ResourceManager.GetString("ReportLabel11", resourceCulture);
            }
        }

        public static string ReportLabel12 {
            get {
                return ResourceManager.GetString("ReportLabel12", resourceCulture);
            }
        }

        public static string ReportLabel13 {
            get {
                return ResourceManager.GetString("ReportLabel13", resourceCulture);
            }
        }

        public static string ReportLabel14 {
            get {
                return ResourceManager.GetString("ReportLabel14", resourceCulture);
            }
        }

        public static string ReportLabel2 {
            get {
                return ResourceManager.GetString("ReportLabel2", resourceCulture);
            }
        }

        public static string ReportLabel3 {
            get {
                return ResourceManager.GetString("ReportLabel3", resourceCulture);
            }
        }

        public static string ReportLabel4 {
            get {
                return ResourceManager.GetString("ReportLabel4", resourceCulture);
            }
        }

        public static string ReportLabel5 {
            get {
                return ResourceManager.GetString("ReportLabel5", resourceCulture);
            }
        }

        public static string ReportLabel6 {
            get {
                return ResourceManager.GetString("ReportLabel6", resourceCulture);
            }
        }

        public static string ReportLabel7 {
            get {
                return ResourceManager.GetString("ReportLabel7", resourceCulture);
            }
        }

        public static string ReportLabel8 {
            get {
                return ResourceManager.GetString("ReportLabel8", resourceCulture);
            }
        }

        public static string ReportLabel9 {
            get {
                return ResourceManager.GetString("ReportLabel9", resourceCulture);
            }
        }

        public static string ReportProductNotActivated {
            get {
                return ResourceManager.GetString("ReportProductNotActivated", resourceCulture);
            }
        }

        public static string ReportXmlAbsencePupils {
            get {
                return ResourceManager.GetString("ReportXmlAbsencePupils", resourceCulture);
            }
        }

        public static string ReportXmlAbsences {
            get {
                return ResourceManager.GetString("ReportXmlAbsences", resourceCulture);
            }
        }

        public static string ReportXmlMarksCertificationReportCard {
            get {
                return ResourceManager.GetString("ReportXmlMarksCertificationReportCard", resourceCulture);
            }
        }

        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }

        public static string resx {
            get {
                return ResourceManager.GetString("resx", resourceCulture);
            }
        }

        public static string ScheduleGroup {
            get {
                return ResourceManager.GetString("ScheduleGroup", resourceCulture);
            }
        }

        public static string School {
            get {
                return ResourceManager.GetString("School", resourceCulture);
            }
        }

        public static string Schoolyear {
            get {
                return ResourceManager.GetString("Schoolyear", resourceCulture);
            }
        }

        public static string Sequence {
            get {
                return ResourceManager.GetString("Sequence", resourceCulture);
            }
        }

        public static string snippet_error_internal_error {
            get {
                return ResourceManager.GetString("snippet_error_internal_error", resourceCulture);
            }
        }

        public static string Taught {
            get {
                return ResourceManager.GetString("Taught", resourceCulture);
            }
        }

        public static string Teacher {
            get {
                return ResourceManager.GetString("Teacher", resourceCulture);
            }
        }

        public static string TestName {
            get {
                return ResourceManager.GetString("TestName", resourceCulture);
            }
        }

        public static string Tests {
            get {
                return ResourceManager.GetString("Tests", resourceCulture);
            }
        }

        public static string Title_LostDatabase {
            get {
                return ResourceManager.GetString("Title_LostDatabase", resourceCulture);
            }
        }

        public static string UNDO_ARCHIVE_PUPIL_CAPTION {
            get {
                return ResourceManager.GetString("UNDO_ARCHIVE_PUPIL_CAPTION", resourceCulture);
            }
        }

        public static string UNDO_ARCHIVE_PUPIL_MESSAGE {
            get {
                return ResourceManager.GetString("UNDO_ARCHIVE_PUPIL_MESSAGE", resourceCulture);
            }
        }

        public static string WaitingMessagePrint {
            get {
                return ResourceManager.GetString("WaitingMessagePrint", resourceCulture);
            }
        }

        public static string WithAssessment {
            get {
                return ResourceManager.GetString("WithAssessment", resourceCulture);
            }
        }

        public static string XmlFiltersStartTitle {
            get {
                return ResourceManager.GetString("XmlFiltersStartTitle", resourceCulture);
            }
        }

        public static string XT_RSAHHeader {
            get {
                return ResourceManager.GetString("XT_RSAHHeader", resourceCulture);
            }
        }

        public static string XT_RSCSORHeader {
            get {
                return ResourceManager.GetString("XT_RSCSORHeader", resourceCulture);
            }
        }

        public static string XT_RSJDHeader {
            get {
                return ResourceManager.GetString("XT_RSJDHeader", resourceCulture);
            }
        }

        public static string XT_RSJFHeader {
            get {
                return ResourceManager.GetString("XT_RSJFHeader", resourceCulture);
            }
        }

        public static string XT_RSMTHeader {
            get {
                return ResourceManager.GetString("XT_RSMTHeader", resourceCulture);
            }
        }

        public static string XT_RSWPHeader {
            get {
                return ResourceManager.GetString("XT_RSWPHeader", resourceCulture);
            }
        }

        public static string XtrsCode {
            get {
                return ResourceManager.GetString("XtrsCode", resourceCulture);
            }
        }

        public static string XtrsExEd {
            get {
                return ResourceManager.GetString("XtrsExEd", resourceCulture);
            }
        }

        public static string XtrsOrg {
            get {
                return ResourceManager.GetString("XtrsOrg", resourceCulture);
            }
        }

        public static string XtrsSpec {
            get {
                return ResourceManager.GetString("XtrsSpec", resourceCulture);
            }
        }

        public static string XtrsUnit {
            get {
                return ResourceManager.GetString("XtrsUnit", resourceCulture);
            }
        }

        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
    }
}
