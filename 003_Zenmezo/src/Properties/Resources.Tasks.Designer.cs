namespace Zenmezo.Properties {
    
    
    public partial class Resources {

        public static string Sync_Final_Status_Text {
            get {
                return ResourceManager.GetString("Sync_Final_Status_Text", resourceCulture);
            }
        }

        public static string SynchronizationProgress_Header {
            get {
                return ResourceManager.GetString("SynchronizationProgress_Header", resourceCulture);
            }
        }

        public static string SynchronizationProgress_Success {
            get {
                return ResourceManager.GetString("SynchronizationProgress_Success", resourceCulture);
            }
        }

        public static string SynchronizationProgress_Title {
            get {
                return ResourceManager.GetString("SynchronizationProgress_Title", resourceCulture);
            }
        }

        public static string SyncViewModel_LoginWindow_Title {
            get {
                return ResourceManager.GetString("SyncViewModel_LoginWindow_Title", resourceCulture);
            }
        }

        public static string SyncViewModel_Msg_ChangeSyncPassword {
            get {
                return ResourceManager.GetString("SyncViewModel_Msg_ChangeSyncPassword", resourceCulture);
            }
        }

        public static string SyncViewModel_MsgTitle_ChangeSyncPassword {
            get {
                return ResourceManager.GetString("SyncViewModel_MsgTitle_ChangeSyncPassword", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_Backing_up_the_database____ {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_Backing_up_the_database____", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_CopyingDatabase {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_CopyingDatabase", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_DirectoryNotFound {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_DirectoryNotFound", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_Finalizing_the_synchronization_process____ {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_Finalizing_the_synchronization_process____", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_Initializing_the_connection_to_the_remote_service____ {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_Initializing_the_connection_to_the_remote_service____", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_LoginFailed {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_LoginFailed", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_Preparing_the_synchronization_process____ {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_Preparing_the_synchronization_process____", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_SQLiteException {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_SQLiteException", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_Synchronization_Completed {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_Synchronization_Completed", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_Synchronization_Failed {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_Synchronization_Failed", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_The_synchronization_process_has_failed__0__0__1_ {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_The_synchronization_process_has_failed__0__0__1_", resourceCulture);
            }
        }

        public static string SyncViewModel_StartSyncing_The_synchronization_process_was_completed_successfully_ {
            get {
                return ResourceManager.GetString("SyncViewModel_StartSyncing_The_synchronization_process_was_completed_successfully_", resourceCulture);
            }
        }

        public static string Tag_Completed_Test {
            get {
                return ResourceManager.GetString("Tag_Completed_Test", resourceCulture);
            }
        }

        public static string Tag_Forgot_Homework {
            get {
                return ResourceManager.GetString("Tag_Forgot_Homework", resourceCulture);
            }
        }

        public static string TagComment_Completed_Test {
            get {
                return ResourceManager.GetString("TagComment_Completed_Test", resourceCulture);
            }
        }

        public static string TagComment_Forgot_Homework {
            get {
                return ResourceManager.GetString("TagComment_Forgot_Homework", resourceCulture);
            }
        }

        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }

        public static string Task_Comment_NullText {
            get {
                return ResourceManager.GetString("Task_Comment_NullText", resourceCulture);
            }
        }

        public static string Task_Jump {
            get {
                return ResourceManager.GetString("Task_Jump", resourceCulture);
            }
        }

        public static string Task_Jump_Details {
            get {
                return ResourceManager.GetString("Task_Jump_Details", resourceCulture);
            }
        }

        public static string TaskControl__0__tasks_were_deleted {
            get {
                return ResourceManager.GetString("TaskControl__0__tasks_were_deleted", resourceCulture);
            }
        }

        public static string TaskControl_Add_Task_Header {
            get {
                return ResourceManager.GetString("TaskControl_Add_Task_Header", resourceCulture);
            }
        }

        public static string TaskControl_addTask_Header {
            get {
                return ResourceManager.GetString("TaskControl_addTask_Header", resourceCulture);
            }
        }

        public static string TaskControl_ColCourse_Header {
            get {
                return ResourceManager.GetString("TaskControl_ColCourse_Header", resourceCulture);
            }
        }

        public static string TaskControl_ColDescription_Header {
            get {
                return ResourceManager.GetString("TaskControl_ColDescription_Header", resourceCulture);
            }
        }

        public static string TaskControl_ColDueDate_Header {
            get {
                return ResourceManager.GetString("TaskControl_ColDueDate_Header", resourceCulture);
            }
        }

        public static string TaskControl_ColPupil_Header {
            get {
                return ResourceManager.GetString("TaskControl_ColPupil_Header", resourceCulture);
            }
        }

        public static string TaskControl_ColStatus_Header {
            get {
                return ResourceManager.GetString("TaskControl_ColStatus_Header", resourceCulture);
            }
        }

        public static string TaskControl_Description_Label {
            get {
                return ResourceManager.GetString("TaskControl_Description_Label", resourceCulture);
            }
        }

        public static string TaskControl_Do_you_really_want_to_delete_all_finished_tasks {
            get {
                return ResourceManager.GetString("TaskControl_Do_you_really_want_to_delete_all_finished_tasks", resourceCulture);
            }
        }

        public static string TaskControl_editTask_Header {
            get {
                return ResourceManager.GetString("TaskControl_editTask_Header", resourceCulture);
            }
        }

        public static string TaskControl_MenuItem_DeleteAllFinishedTasks {
            get {
                return ResourceManager.GetString("TaskControl_MenuItem_DeleteAllFinishedTasks", resourceCulture);
            }
        }

        public static string TaskControl_No_tasks_were_deleted {
            get {
                return ResourceManager.GetString("TaskControl_No_tasks_were_deleted", resourceCulture);
            }
        }

        public static string TaskControl_One_tasks_was_deleted {
            get {
                return ResourceManager.GetString("TaskControl_One_tasks_was_deleted", resourceCulture);
            }
        }

        public static string TaskControl_removeTask_Header {
            get {
                return ResourceManager.GetString("TaskControl_removeTask_Header", resourceCulture);
            }
        }

        public static string TaskControl_showAllTasks_Header {
            get {
                return ResourceManager.GetString("TaskControl_showAllTasks_Header", resourceCulture);
            }
        }

        public static string TaskControl_showFinishedTasks_Header {
            get {
                return ResourceManager.GetString("TaskControl_showFinishedTasks_Header", resourceCulture);
            }
        }

        public static string TaskControl_showOpenTasks_Header {
            get {
                return ResourceManager.GetString("TaskControl_showOpenTasks_Header", resourceCulture);
            }
        }

        public static string TaskFilterPanelControl_UpdateFields__Course____0___ {
            get {
                return ResourceManager.GetString("TaskFilterPanelControl_UpdateFields__Course____0___", resourceCulture);
            }
        }

        public static string TaskFilterPanelControl_UpdateFields__Pupil____0___ {
            get {
                return ResourceManager.GetString("TaskFilterPanelControl_UpdateFields__Pupil____0___", resourceCulture);
            }
        }

        public static string TaskFilterPanelControl_UpdateFields__Status___Finished__ {
            get {
                return ResourceManager.GetString("TaskFilterPanelControl_UpdateFields__Status___Finished__", resourceCulture);
            }
        }

        public static string TaskFilterPanelControl_UpdateFields__Status___Open__ {
            get {
                return ResourceManager.GetString("TaskFilterPanelControl_UpdateFields__Status___Open__", resourceCulture);
            }
        }

        public static string TaskFilterPanelControl_UpdateFields__Timeframe____0_____1___ {
            get {
                return ResourceManager.GetString("TaskFilterPanelControl_UpdateFields__Timeframe____0_____1___", resourceCulture);
            }
        }

        public static string TasksControl_Print_Header {
            get {
                return ResourceManager.GetString("TasksControl_Print_Header", resourceCulture);
            }
        }

        public static string TasksReport_Title_Tasks {
            get {
                return ResourceManager.GetString("TasksReport_Title_Tasks", resourceCulture);
            }
        }

        public static string TaskStatus_Closed_Name {
            get {
                return ResourceManager.GetString("TaskStatus_Closed_Name", resourceCulture);
            }
        }

        public static string TaskStatus_Open_Name {
            get {
                return ResourceManager.GetString("TaskStatus_Open_Name", resourceCulture);
            }
        }

        public static string Teacher_Comment {
            get {
                return ResourceManager.GetString("Teacher_Comment", resourceCulture);
            }
        }

        public static string Teacher_DateOfBirth {
            get {
                return ResourceManager.GetString("Teacher_DateOfBirth", resourceCulture);
            }
        }

        public static string Teacher_Email {
            get {
                return ResourceManager.GetString("Teacher_Email", resourceCulture);
            }
        }

        public static string Teacher_LastName {
            get {
                return ResourceManager.GetString("Teacher_LastName", resourceCulture);
            }
        }

        public static string Teacher_Name {
            get {
                return ResourceManager.GetString("Teacher_Name", resourceCulture);
            }
        }

        public static string Teacher_PhoneNumber {
            get {
                return ResourceManager.GetString("Teacher_PhoneNumber", resourceCulture);
            }
        }

        public static string Teacher_PhoneNumberTwo {
            get {
                return ResourceManager.GetString("Teacher_PhoneNumberTwo", resourceCulture);
            }
        }

        public static string TeachersOverview {
            get {
                return ResourceManager.GetString("TeachersOverview", resourceCulture);
            }
        }

        public static string TestCompleted_Jump {
            get {
                return ResourceManager.GetString("TestCompleted_Jump", resourceCulture);
            }
        }

        public static string Text_Account_Details {
            get {
                return ResourceManager.GetString("Text_Account_Details", resourceCulture);
            }
        }

        public static string Text_All {
            get {
                return ResourceManager.GetString("Text_All", resourceCulture);
            }
        }

        public static string Text_Connected_To_Service_Dropbox {
            get {
                return ResourceManager.GetString("Text_Connected_To_Service_Dropbox", resourceCulture);
            }
        }

        public static string Text_Connected_To_Service_GoogleDrive {
            get {
                return ResourceManager.GetString("Text_Connected_To_Service_GoogleDrive", resourceCulture);
            }
        }

        public static string Text_Connected_To_Service_OneDrive {
            get {
                return ResourceManager.GetString("Text_Connected_To_Service_OneDrive", resourceCulture);
            }
        }

        public static string Text_Directory_Path {
            get {
                return ResourceManager.GetString("Text_Directory_Path", resourceCulture);
            }
        }

        public static string Text_Email {
            get {
                return ResourceManager.GetString("Text_Email", resourceCulture);
            }
        }

        public static string Text_Go_To_Course {
            get {
                return ResourceManager.GetString("Text_Go_To_Course", resourceCulture);
            }
        }

        public static string Text_Name {
            get {
                return ResourceManager.GetString("Text_Name", resourceCulture);
            }
        }

        public static string Text_Select_Directory_Path {
            get {
                return ResourceManager.GetString("Text_Select_Directory_Path", resourceCulture);
            }
        }

        public static string TextBlock_Firstnames {
            get {
                return ResourceManager.GetString("TextBlock_Firstnames", resourceCulture);
            }
        }

        public static string TextBlock_Gender {
            get {
                return ResourceManager.GetString("TextBlock_Gender", resourceCulture);
            }
        }

        public static string TextBlock_Lastname {
            get {
                return ResourceManager.GetString("TextBlock_Lastname", resourceCulture);
            }
        }

        public static string TextBlock_Picture {
            get {
                return ResourceManager.GetString("TextBlock_Picture", resourceCulture);
            }
        }

        public static string This_Month {
            get {
                return ResourceManager.GetString("This_Month", resourceCulture);
            }
        }

        public static string This_Week {
            get {
                return ResourceManager.GetString("This_Week", resourceCulture);
            }
        }

        public static string This_Year {
            get {
                return ResourceManager.GetString("This_Year", resourceCulture);
            }
        }

        public static string Tooltip_Change_Background_Color {
            get {
                return ResourceManager.GetString("Tooltip_Change_Background_Color", resourceCulture);
            }
        }

        public static string ToolTip_Clear_Filter {
            get {
                return ResourceManager.GetString("ToolTip_Clear_Filter", resourceCulture);
            }
        }

        public static string Tooltip_Close_Note {
            get {
                return ResourceManager.GetString("Tooltip_Close_Note", resourceCulture);
            }
        }

        public static string Tooltip_Erase_Note {
            get {
                return ResourceManager.GetString("Tooltip_Erase_Note", resourceCulture);
            }
        }

        public static string ToolTip_SeatingPlaner_HideRaster {
            get {
                return ResourceManager.GetString("ToolTip_SeatingPlaner_HideRaster", resourceCulture);
            }
        }

        public static string ToolTip_SeatingPlaner_ShowRaster {
            get {
                return ResourceManager.GetString("ToolTip_SeatingPlaner_ShowRaster", resourceCulture);
            }
        }

        public static string Tooltip_Sync_Disabled {
            get {
                return ResourceManager.GetString("Tooltip_Sync_Disabled", resourceCulture);
            }
        }

        public static string UpdateErrorMessage {
            get {
                return ResourceManager.GetString("UpdateErrorMessage", resourceCulture);
            }
        }
    }
}
