namespace Zenmezo.Properties {
    public partial class Resources {

        public static string EMailEdit_ToolTip {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("EMailEdit_ToolTip", resourceCulture);
            }
        }
        
        public static string Entity_Absence {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Absence", resourceCulture);
            }
        }
        
        public static string Entity_AreaGroup {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_AreaGroup", resourceCulture);
            }
        }

        public static string Entity_CertificationItem {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_CertificationItem", resourceCulture);
            }
        }
        
        public static string Entity_CertificationItemConfig {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_CertificationItemConfig", resourceCulture);
            }
        }

        public static string Entity_ConfigItem {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_ConfigItem", resourceCulture);
            }
        }
        
        public static string Entity_Course {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Course", resourceCulture);
            }
        }
        
        public static string Entity_CourseToPupil {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_CourseToPupil", resourceCulture);
            }
        }
        
        public static string Entity_Guardian {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Guardian", resourceCulture);
            }
        }
        
        public static string Entity_MarkScale {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_MarkScale", resourceCulture);
            }
        }
        
        public static string Entity_MarkScaleTemplate {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_MarkScaleTemplate", resourceCulture);
            }
        }
        
        public static string Entity_MarkSystemConfig {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_MarkSystemConfig", resourceCulture);
            }
        }
        
        public static string Entity_Note {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Note", resourceCulture);
            }
        }
        
        public static string Entity_NoteTag {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_NoteTag", resourceCulture);
            }
        }
        
        public static string Entity_Pupil {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Pupil", resourceCulture);
            }
        }
        
        public static string Entity_ScheduleItem {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_ScheduleItem", resourceCulture);
            }
        }
        
        public static string Entity_SeatingPlanner {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_SeatingPlanner", resourceCulture);
            }
        }

        public static string Entity_Subject {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Subject", resourceCulture);
            }
        }
        
        public static string Entity_SubjectArea {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_SubjectArea", resourceCulture);
            }
        }
        
        public static string Entity_Task {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Task", resourceCulture);
            }
        }
        
        public static string Entity_Teacher {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_Teacher", resourceCulture);
            }
        }
        
        public static string Entity_TestItem {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_TestItem", resourceCulture);
            }
        }
        
        public static string Entity_TestSet {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Entity_TestSet", resourceCulture);
            }
        }
        
        public static string Error_Authorization_Failed {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Authorization_Failed", resourceCulture);
            }
        }
        
        public static string Error_Database_Restore {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Database_Restore", resourceCulture);
            }
        }
        
        public static string Error_Deserialize_Response {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Deserialize_Response", resourceCulture);
            }
        }
        
        public static string Error_FTP_Connection {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_FTP_Connection", resourceCulture);
            }
        }
        
        public static string Error_FTP_Create_Directory {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_FTP_Create_Directory", resourceCulture);
            }
        }
        
        public static string Error_FTP_Lock_Sync {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_FTP_Lock_Sync", resourceCulture);
            }
        }
        
        public static string Error_FTP_Select_Sync_Folder {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_FTP_Select_Sync_Folder", resourceCulture);
            }
        }
        
        public static string Error_Null_Response_Received {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Null_Response_Received", resourceCulture);
            }
        }
        
        public static string Error_Null_Response_Uploading_X_File {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Null_Response_Uploading_X_File", resourceCulture);
            }
        }
        
        public static string Error_Refresh_Token_Null_Response {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Refresh_Token_Null_Response", resourceCulture);
            }
        }
        
        public static string Error_Save_Sync_Ftp_Hostname {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Save_Sync_Ftp_Hostname", resourceCulture);
            }
        }
        
        public static string Error_Save_Sync_Ftp_Password {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Save_Sync_Ftp_Password", resourceCulture);
            }
        }
        
        public static string Error_Save_Sync_Ftp_Port {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Save_Sync_Ftp_Port", resourceCulture);
            }
        }
        
        public static string Error_Save_Sync_Ftp_Username {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Save_Sync_Ftp_Username", resourceCulture);
            }
        }
        
        public static string Error_Upload_Request_Failed_Status_Code {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Error_Upload_Request_Failed_Status_Code", resourceCulture);
            }
        }
        
        public static string Excel_Comment {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Excel_Comment", resourceCulture);
            }
        }
        
        public static string Excel_Faults {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Excel_Faults", resourceCulture);
            }
        }
        
        public static string Excel_Mark {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Excel_Mark", resourceCulture);
            }
        }
        
        public static string Excel_Note {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Excel_Note", resourceCulture);
            }
        }
        
        public static string Excel_Remark {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Excel_Remark", resourceCulture);
            }
        }
        
        public static string Excel_Total_Points {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Excel_Total_Points", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string Filter_Button_Refresh {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Filter_Button_Refresh", resourceCulture);
            }
        }
        
        public static string ForgotHomework_Jump {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ForgotHomework_Jump", resourceCulture);
            }
        }
        
        public static string Gender_Female {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Gender_Female", resourceCulture);
            }
        }
        
        public static string Gender_Male {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Gender_Male", resourceCulture);
            }
        }
        
        public static string Global_Zenmezo {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Global_Zenmezo", resourceCulture);
            }
        }
        
        public static string Goto_Help {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Goto_Help", resourceCulture);
            }
        }
        
        public static string Group_Arrange {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Group_Arrange", resourceCulture);
            }
        }
        
        public static string Group_Delete {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Group_Delete", resourceCulture);
            }
        }
        
        public static string Group_General {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Group_General", resourceCulture);
            }
        }
        
        public static string Group_GoTo {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Group_GoTo", resourceCulture);
            }
        }
        
        public static string Group_Jumps {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Group_Jumps", resourceCulture);
            }
        }
        
        public static string GroupBox_Header_Add_new_pupil {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("GroupBox_Header_Add_new_pupil", resourceCulture);
            }
        }
        
        public static string GroupNote_Jump {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("GroupNote_Jump", resourceCulture);
            }
        }
        
        public static string HalfYearlyCertificate {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("HalfYearlyCertificate", resourceCulture);
            }
        }
        
        public static string HelpService_GotoHelp_Online_Help_couldn_t_be_opened {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("HelpService_GotoHelp_Online_Help_couldn_t_be_opened", resourceCulture);
            }
        }
        
        public static string HelpService_GotoHelp_Online_Help_couldn_t_be_opened__please_check_your_internet_connection_ {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("HelpService_GotoHelp_Online_Help_couldn_t_be_opened__please_check_your_internet_connection_", resourceCulture);
            }
        }
        
        public static string Hint_Information_Is_taken_from_Activation {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Hint_Information_Is_taken_from_Activation", resourceCulture);
            }
        }
        
        public static string Illness_Jump {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Illness_Jump", resourceCulture);
            }
        }
        
        public static string ImportHelp_Click_Import {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Click_Import", resourceCulture);
            }
        }
        
        public static string ImportHelp_Copy_now {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Copy_now", resourceCulture);
            }
        }
        
        public static string ImportHelp_First_Column {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_First_Column", resourceCulture);
            }
        }
        
        public static string ImportHelp_Firstname {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Firstname", resourceCulture);
            }
        }
        
        public static string ImportHelp_Nachname {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Nachname", resourceCulture);
            }
        }
        
        public static string ImportHelp_Second_Column {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Second_Column", resourceCulture);
            }
        }
        
        public static string ImportHelp_Use_Format {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Use_Format", resourceCulture);
            }
        }
        
        public static string ImportHelp_Use_FormatStyle {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportHelp_Use_FormatStyle", resourceCulture);
            }
        }
        
        public static string ImportLegacyCourses_Description_Finished {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCourses_Description_Finished", resourceCulture);
            }
        }
        
        public static string ImportLegacyCourses_Description_Importing {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCourses_Description_Importing", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesProgress_Header {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesProgress_Header", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesProgress_Title {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesProgress_Title", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesWindow_DatabaseVersionInvalid {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesWindow_DatabaseVersionInvalid", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesWindow_DatabaseVersionInvalid_Caption {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesWindow_DatabaseVersionInvalid_Caption", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesWindow_InvalidBackup {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesWindow_InvalidBackup", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesWindow_InvalidBackupCaption {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesWindow_InvalidBackupCaption", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesWindow_InvalidPassword {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesWindow_InvalidPassword", resourceCulture);
            }
        }
        
        public static string ImportLegacyCoursesWindow_InvalidPasswordCaption {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportLegacyCoursesWindow_InvalidPasswordCaption", resourceCulture);
            }
        }
        
        public static string ImportPupilsWindow_All_selected_pupils_were_imported_ {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportPupilsWindow_All_selected_pupils_were_imported_", resourceCulture);
            }
        }
        
        public static string ImportPupilsWindow_Import_not_finished {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportPupilsWindow_Import_not_finished", resourceCulture);
            }
        }
        
        public static string ImportPupilsWindow_Import_successful {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportPupilsWindow_Import_successful", resourceCulture);
            }
        }
        
        public static string ImportPupilsWindow_Not_all_pupil_were_imported {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportPupilsWindow_Not_all_pupil_were_imported", resourceCulture);
            }
        }
        
        public static string ImportPupilsWindow_Not_all_pupil_were_imported__Please_check_the_imported_pupils_ {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportPupilsWindow_Not_all_pupil_were_imported__Please_check_the_imported_pupils_", resourceCulture);
            }
        }
        
        public static string ImportPupilsWindow_The_import_was_canceled_ {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("ImportPupilsWindow_The_import_was_canceled_", resourceCulture);
            }
        }
        
        public static string Item_Sync {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Item_Sync", resourceCulture);
            }
        }
        
        public static string Jump_Button {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Jump_Button", resourceCulture);
            }
        }
        
        public static string Jump_Name_Absence {
            get {
                return global::Zenmezo.Properties.Resources.ResourceManager.GetString("Jump_Name_Absence", resourceCulture);
            }
        }
    }
}
