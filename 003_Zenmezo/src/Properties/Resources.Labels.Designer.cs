namespace Zenmezo.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Delay.
        /// </summary>
        public static string Jump_Name_Delay {
            get {
                return ResourceManager.GetString("Jump_Name_Delay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string Jump_Name_General {
            get {
                return ResourceManager.GetString("Jump_Name_General", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Forgotten Homework.
        /// </summary>
        public static string Jump_Name_Homework_Forgotten {
            get {
                return ResourceManager.GetString("Jump_Name_Homework_Forgotten", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Task.
        /// </summary>
        public static string Jump_Name_Task {
            get {
                return ResourceManager.GetString("Jump_Name_Task", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test completed.
        /// </summary>
        public static string Jump_Name_Test_Completed {
            get {
                return ResourceManager.GetString("Jump_Name_Test_Completed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Zenmezo Multi Print.
        /// </summary>
        public static string ZenmezoMultiPrintPrinter {
            get {
                return ResourceManager.GetString("ZenmezoMultiPrintPrinter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All Grades.
        /// </summary>
        public static string ZenmezoService_AllGrades {
            get {
                return ResourceManager.GetString("ZenmezoService_AllGrades", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First Half Year.
        /// </summary>
        public static string ZenmezoService_GradesFirstHalfYear {
            get {
                return ResourceManager.GetString("ZenmezoService_GradesFirstHalfYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Second Half Year.
        /// </summary>
        public static string ZenmezoService_GradesSecondHalfYear {
            get {
                return ResourceManager.GetString("ZenmezoService_GradesSecondHalfYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Errors.
        /// </summary>
        public static string ZenmezoService_HalfErrors {
            get {
                return ResourceManager.GetString("ZenmezoService_HalfErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Scores.
        /// </summary>
        public static string ZenmezoService_HalfScores {
            get {
                return ResourceManager.GetString("ZenmezoService_HalfScores", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to save the following categories?.
        /// </summary>
        public static string ZenmezoService_ProcessNewCategories_Do_you_want_to_save_the_following_categories__ {
            get {
                return ResourceManager.GetString("ZenmezoService_ProcessNewCategories_Do_you_want_to_save_the_following_categori" +
                        "es?", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save new Categories?.
        /// </summary>
        public static string ZenmezoService_ProcessNewCategories_Save_new_Categories_ {
            get {
                return ResourceManager.GetString("ZenmezoService_ProcessNewCategories_Save_new_Categories_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}. Quarter Errors.
        /// </summary>
        public static string ZenmezoService_QuarterErrors {
            get {
                return ResourceManager.GetString("ZenmezoService_QuarterErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}. Quarter Scores.
        /// </summary>
        public static string ZenmezoService_QuarterScores {
            get {
                return ResourceManager.GetString("ZenmezoService_QuarterScores", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}. Quiz Errors.
        /// </summary>
        public static string ZenmezoService_QuiteErrors {
            get {
                return ResourceManager.GetString("ZenmezoService_QuiteErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}. Quiz Scores.
        /// </summary>
        public static string ZenmezoService_QuiteScores {
            get {
                return ResourceManager.GetString("ZenmezoService_QuiteScores", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The backup of the current database before the restore operation failed.
        /// </summary>
        public static string ZenmezoService_RestoreBackup_Backup_Failed {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_Backup_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Failed to backup the current database! The restore operation will not continue!.
        /// </summary>
        public static string ZenmezoService_RestoreBackup_Failed_to_backup_the_current_database__The_restore_operation_will_not_continue_ {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_Failed_to_backup_the_current_database__The_restore_" +
                        "operation_will_not_continue_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Backup.
        /// </summary>
        public static string ZenmezoService_RestoreBackup_Invalid_Backup {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_Invalid_Backup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown Error occurred..
        /// </summary>
        public static string ZenmezoService_RestoreBackup_RestoreFailed {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_RestoreFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 
        ///The backup you are trying to restore has a different version than the current database!.
        /// </summary>
        public static string ZenmezoService_RestoreBackup_The_backup_you_are_trying_to_restore_has_a_different_version_than_the_current_database_ {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_The_backup_you_are_trying_to_restore_has_a_differe" +
                        "nt_version_than_the_current_database_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The backup you are trying to restore is not valid!.
        /// </summary>
        public static string ZenmezoService_RestoreBackup_The_backup_you_are_trying_to_restore_is_not_valid_ {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_The_backup_you_are_trying_to_restore_is_not_valid_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 
        ///You can only restore backups of the same version!.
        /// </summary>
        public static string ZenmezoService_RestoreBackup_You_can_only_restore_same_version_backups_ {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreBackup_You_can_only_restore_same_version_backups_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup Restored.
        /// </summary>
        public static string ZenmezoService_RestoreSelectedBackup_Backup_Restored {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreSelectedBackup_Backup_Restored", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The selected backup was successfully restored..
        /// </summary>
        public static string ZenmezoService_RestoreSelectedBackup_The_selected_backup_was_successfully_restored_ {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreSelectedBackup_The_selected_backup_was_successfully_restor" +
                        "ed_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The backup was successfully restored and the application will now be restarted..
        /// </summary>
        public static string ZenmezoService_RestoreSelectedBackup_The_selected_backup_was_successfully_restored_and_the_application_will_now_be_restarted_ {
            get {
                return ResourceManager.GetString("ZenmezoService_RestoreSelectedBackup_The_selected_backup_was_successfully_restor" +
                        "ed_and_the_application_will_now_be_restarted_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}. Mid-Term Errors.
        /// </summary>
        public static string ZenmezoService_TenthErrors {
            get {
                return ResourceManager.GetString("ZenmezoService_TenthErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}. Mid-Term Scores.
        /// </summary>
        public static string ZenmezoService_TenthScores {
            get {
                return ResourceManager.GetString("ZenmezoService_TenthScores", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No pupils selected.
        /// </summary>
        public static string JumpMessage_Caption_No_pupils_selected {
            get {
                return ResourceManager.GetString("JumpMessage_Caption_No_pupils_selected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select at least one pupil..
        /// </summary>
        public static string JumpMessage_No_pupils_selected {
            get {
                return ResourceManager.GetString("JumpMessage_No_pupils_selected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Autoclose synchronization window.
        /// </summary>
        public static string Label_Autoclose_progress_window_after_sync {
            get {
                return ResourceManager.GetString("Label_Autoclose_progress_window_after_sync", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable automatic backup.
        /// </summary>
        public static string Label_Automatic_backup_enabled {
            get {
                return ResourceManager.GetString("Label_Automatic_backup_enabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup Path:.
        /// </summary>
        public static string Label_BackupPath {
            get {
                return ResourceManager.GetString("Label_BackupPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Week.
        /// </summary>
        public static string Label_Calendarweek_ {
            get {
                return ResourceManager.GetString("Label_Calendarweek_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change password for database.
        /// </summary>
        public static string Label_Change_Password {
            get {
                return ResourceManager.GetString("Label_Change_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm password:.
        /// </summary>
        public static string Label_Confirm_password {
            get {
                return ResourceManager.GetString("Label_Confirm_password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connect account with Dropbox.
        /// </summary>
        public static string Label_Connect_With_Service_Dropbox {
            get {
                return ResourceManager.GetString("Label_Connect_With_Service_Dropbox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connect account with Google Drive.
        /// </summary>
        public static string Label_Connect_With_Service_GoogleDrive {
            get {
                return ResourceManager.GetString("Label_Connect_With_Service_GoogleDrive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connect account with OneDrive.
        /// </summary>
        public static string Label_Connect_With_Service_OneDrive {
            get {
                return ResourceManager.GetString("Label_Connect_With_Service_OneDrive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Course.
        /// </summary>
        public static string Label_Course {
            get {
                return ResourceManager.GetString("Label_Course", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default:.
        /// </summary>
        public static string Label_Default_Absence_Reasons {
            get {
                return ResourceManager.GetString("Label_Default_Absence_Reasons", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default:.
        /// </summary>
        public static string Label_Default_CockpitOptions {
            get {
                return ResourceManager.GetString("Label_Default_CockpitOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default:.
        /// </summary>
        public static string Label_Default_Tags {
            get {
                return ResourceManager.GetString("Label_Default_Tags", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnect account from the service.
        /// </summary>
        public static string Label_Disconnect_From_Service {
            get {
                return ResourceManager.GetString("Label_Disconnect_From_Service", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email:.
        /// </summary>
        public static string Label_Email {
            get {
                return ResourceManager.GetString("Label_Email", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hostname:.
        /// </summary>
        public static string Label_FTP_Hostname {
            get {
                return ResourceManager.GetString("Label_FTP_Hostname", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password:.
        /// </summary>
        public static string Label_FTP_Password {
            get {
                return ResourceManager.GetString("Label_FTP_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port:.
        /// </summary>
        public static string Label_FTP_Port {
            get {
                return ResourceManager.GetString("Label_FTP_Port", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Username:.
        /// </summary>
        public static string Label_FTP_Username {
            get {
                return ResourceManager.GetString("Label_FTP_Username", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hours.
        /// </summary>
        public static string Label_Hours {
            get {
                return ResourceManager.GetString("Label_Hours", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Information about privacy notice.
        /// </summary>
        public static string Label_Info_about_privacy_notice {
            get {
                return ResourceManager.GetString("Label_Info_about_privacy_notice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Interval in Days:.
        /// </summary>
        public static string Label_Interval_In_Days {
            get {
                return ResourceManager.GetString("Label_Interval_In_Days", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please contact the support to receive your license..
        /// </summary>
        public static string Label_License_Activation_Error {
            get {
                return ResourceManager.GetString("Label_License_Activation_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Develop,Development,Dev,Testing,Test,Debug,Debugging,unregistered,Internal useForWatermark.
        /// </summary>
        public static string Label_Note_Watermark {
            get {
                return ResourceManager.GetString("Label_Note_Watermark", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open Data Folder.
        /// </summary>
        public static string Label_Open_Data_Folder {
            get {
                return ResourceManager.GetString("Label_Open_Data_Folder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose ....
        /// </summary>
        public static string Label_Open_Folder {
            get {
                return ResourceManager.GetString("Label_Open_Folder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password:.
        /// </summary>
        public static string Label_Password {
            get {
                return ResourceManager.GetString("Label_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm Password:.
        /// </summary>
        public static string Label_Password_Confirmation {
            get {
                return ResourceManager.GetString("Label_Password_Confirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use a password to encrypt database and protect it from unauthorized access.
        /// </summary>
        public static string Label_Password_enabled {
            get {
                return ResourceManager.GetString("Label_Password_enabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password length:.
        /// </summary>
        public static string Label_Password_Length {
            get {
                return ResourceManager.GetString("Label_Password_Length", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please click here to create a new Item.
        /// </summary>
        public static string Label_Please_click_here_to_create_a_new_Item {
            get {
                return ResourceManager.GetString("Label_Please_click_here_to_create_a_new_Item", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PLEASE CONFIRM PASSWORD.
        /// </summary>
        public static string Label_Please_confirm_password {
            get {
                return ResourceManager.GetString("Label_Please_confirm_password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please Wait.
        /// </summary>
        public static string Label_Please_Wait {
            get {
                return ResourceManager.GetString("Label_Please_Wait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pupil.
        /// </summary>
        public static string Label_Pupil {
            get {
                return ResourceManager.GetString("Label_Pupil", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove password from database.
        /// </summary>
        public static string Label_Remove_Password {
            get {
                return ResourceManager.GetString("Label_Remove_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Sync Options.
        /// </summary>
        public static string Label_Save_Sync_Options {
            get {
                return ResourceManager.GetString("Label_Save_Sync_Options", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Startmonth:.
        /// </summary>
        public static string Label_StartMonth {
            get {
                return ResourceManager.GetString("Label_StartMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Support Information.
        /// </summary>
        public static string Label_Support_Information {
            get {
                return ResourceManager.GetString("Label_Support_Information", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync completed.
        /// </summary>
        public static string Label_Sync_Completed {
            get {
                return ResourceManager.GetString("Label_Sync_Completed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync failed.
        /// </summary>
        public static string Label_Sync_Failed {
            get {
                return ResourceManager.GetString("Label_Sync_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync completed successfully.
        /// </summary>
        public static string Label_Sync_Headline_Completed {
            get {
                return ResourceManager.GetString("Label_Sync_Headline_Completed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync failed.
        /// </summary>
        public static string Label_Sync_Headline_Failed {
            get {
                return ResourceManager.GetString("Label_Sync_Headline_Failed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync on program end.
        /// </summary>
        public static string Label_Sync_On_Close {
            get {
                return ResourceManager.GetString("Label_Sync_On_Close", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync on program start.
        /// </summary>
        public static string Label_Sync_On_Start {
            get {
                return ResourceManager.GetString("Label_Sync_On_Start", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Synchronizing.
        /// </summary>
        public static string Label_Syncing_Headline {
            get {
                return ResourceManager.GetString("Label_Syncing_Headline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User-defined::.
        /// </summary>
        public static string Label_Userdefined_Absence_Reasons {
            get {
                return ResourceManager.GetString("Label_Userdefined_Absence_Reasons", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User-defined::.
        /// </summary>
        public static string Label_Userdefined_Tags {
            get {
                return ResourceManager.GetString("Label_Userdefined_Tags", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Username:.
        /// </summary>
        public static string Label_Username {
            get {
                return ResourceManager.GetString("Label_Username", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to English.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        public static string LastMarksFirstHalfYear {
            get {
                return ResourceManager.GetString("LastMarksFirstHalfYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to In case the Rustdesk Server cannot be started directly in your Zenmezo-Application, this can be a quick way alternativ to open it..
        /// </summary>
        public static string Launch_Rustdesk {
            get {
                return ResourceManager.GetString("Launch_Rustdesk", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dear.
        /// </summary>
        public static string LetterGreetingGenerator_Dear_female {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Dear_female", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dear.
        /// </summary>
        public static string LetterGreetingGenerator_Dear_male {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Dear_male", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dear Sir or Madam.
        /// </summary>
        public static string LetterGreetingGenerator_Dear_Sir_or_Madam {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Dear_Sir_or_Madam", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Father.
        /// </summary>
        public static string LetterGreetingGenerator_Father {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Father", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hello.
        /// </summary>
        public static string LetterGreetingGenerator_Hello {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Hello", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mother.
        /// </summary>
        public static string LetterGreetingGenerator_Mother {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Mother", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mr./Mrs..
        /// </summary>
        public static string LetterGreetingGenerator_Mr_ {
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Mr_", resourceCulture);
            }
        }
    }
}
