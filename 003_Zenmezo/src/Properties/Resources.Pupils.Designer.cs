namespace Zenmezo.Properties {
    public partial class Resources {

        public static string Options_Marks_Caption {
            get {
                return ResourceManager.GetString("Options_Marks_Caption", resourceCulture);
            }
        }
        public static string Options_Notes_Caption {
            get {
                return ResourceManager.GetString("Options_Notes_Caption", resourceCulture);
            }
        }
        public static string Options_Numbering {
            get {
                return ResourceManager.GetString("Options_Numbering", resourceCulture);
            }
        }
        public static string Options_PupilName {
            get {
                return ResourceManager.GetString("Options_PupilName", resourceCulture);
            }
        }
        public static string Options_Security_Caption {
            get {
                return ResourceManager.GetString("Options_Security_Caption", resourceCulture);
            }
        }
        public static string Options_Select {
            get {
                return ResourceManager.GetString("Options_Select", resourceCulture);
            }
        }
        public static string Options_SortingView {
            get {
                return ResourceManager.GetString("Options_SortingView", resourceCulture);
            }
        }
        public static string Options_StartFullscreen {
            get {
                return ResourceManager.GetString("Options_StartFullscreen", resourceCulture);
            }
        }
        public static string Options_Sychronization_Caption {
            get {
                return ResourceManager.GetString("Options_Sychronization_Caption", resourceCulture);
            }
        }
        public static string Options_Sync_Caption {
            get {
                return ResourceManager.GetString("Options_Sync_Caption", resourceCulture);
            }
        }
        public static string Options_SynchronizationDirectory_Label {
            get {
                return ResourceManager.GetString("Options_SynchronizationDirectory_Label", resourceCulture);
            }
        }
        public static string Options_SynchronizationEnabled_Label {
            get {
                return ResourceManager.GetString("Options_SynchronizationEnabled_Label", resourceCulture);
            }
        }
        public static string Options_Troubleshooting_Caption {
            get {
                return ResourceManager.GetString("Options_Troubleshooting_Caption", resourceCulture);
            }
        }
        public static string Options_Troubleshooting_Support_Hint {
            get {
                return ResourceManager.GetString("Options_Troubleshooting_Support_Hint", resourceCulture);
            }
        }
        public static string OptionsNavBarGroup_General {
            get {
                return ResourceManager.GetString("OptionsNavBarGroup_General", resourceCulture);
            }
        }
        public static string OptionsNavBarGroup_Modules {
            get {
                return ResourceManager.GetString("OptionsNavBarGroup_Modules", resourceCulture);
            }
        }
        public static string OptionsNavBarGroup_Settings {
            get {
                return ResourceManager.GetString("OptionsNavBarGroup_Settings", resourceCulture);
            }
        }
        public static string OptionsNavBarGroup_Support {
            get {
                return ResourceManager.GetString("OptionsNavBarGroup_Support", resourceCulture);
            }
        }
        public static string OptionsWindow_ChangePassword_Message {
            get {
                return ResourceManager.GetString("OptionsWindow_ChangePassword_Message", resourceCulture);
            }
        }
        public static string OptionsWindow_EnableSynchronization {
            get {
                return ResourceManager.GetString("OptionsWindow_EnableSynchronization", resourceCulture);
            }
        }
        public static string OptionsWindow_OkButton_OnClick_Save_Changes_ {
            get {
                return ResourceManager.GetString("OptionsWindow_OkButton_OnClick_Save_Changes_", resourceCulture);
            }
        }
        public static string OptionsWindow_OkButton_OnClick_The_synchronization_settings_were_changed__Do_you_want_to_save_the_changes_ {
            get {
                return ResourceManager.GetString("OptionsWindow_OkButton_OnClick_The_synchronization_settings_were_changed__Do_you_want_to_save_the_changes_", resourceCulture);
            }
        }
        public static string OptionsWindow_RemovePassword_Message {
            get {
                return ResourceManager.GetString("OptionsWindow_RemovePassword_Message", resourceCulture);
            }
        }
        public static string OptionsWindow_SyncDirectoryInvalid {
            get {
                return ResourceManager.GetString("OptionsWindow_SyncDirectoryInvalid", resourceCulture);
            }
        }
        public static string OptionsWindow_SyncDirectoryInvalidCaption {
            get {
                return ResourceManager.GetString("OptionsWindow_SyncDirectoryInvalidCaption", resourceCulture);
            }
        }
        public static string OptionsWindow_Title {
            get {
                return ResourceManager.GetString("OptionsWindow_Title", resourceCulture);
            }
        }
        public static string OptionsWindow_Troubleshooting_Reset_License {
            get {
                return ResourceManager.GetString("OptionsWindow_Troubleshooting_Reset_License", resourceCulture);
            }
        }
        public static string OptionsWindow_Troubleshooting_Reset_License_Activation_Reminder {
            get {
                return ResourceManager.GetString("OptionsWindow_Troubleshooting_Reset_License_Activation_Reminder", resourceCulture);
            }
        }
        public static string OptionsWindow_Troubleshooting_Reset_License_Fail {
            get {
                return ResourceManager.GetString("OptionsWindow_Troubleshooting_Reset_License_Fail", resourceCulture);
            }
        }
        public static string OptionsWindow_Troubleshooting_Reset_License_Success {
            get {
                return ResourceManager.GetString("OptionsWindow_Troubleshooting_Reset_License_Success", resourceCulture);
            }
        }
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        public static string Overview_Course {
            get {
                return ResourceManager.GetString("Overview_Course", resourceCulture);
            }
        }
        public static string Please_fill_out_the_passwords_and_then_press_the__Change_password__button {
            get {
                return ResourceManager.GetString("Please_fill_out_the_passwords_and_then_press_the__Change_password__button", resourceCulture);
            }
        }
        public static string Print_Absence {
            get {
                return ResourceManager.GetString("Print_Absence", resourceCulture);
            }
        }
        public static string Print_AllAbsences {
            get {
                return ResourceManager.GetString("Print_AllAbsences", resourceCulture);
            }
        }
        public static string Print_PupilProfile {
            get {
                return ResourceManager.GetString("Print_PupilProfile", resourceCulture);
            }
        }
        public static string Print_Template {
            get {
                return ResourceManager.GetString("Print_Template", resourceCulture);
            }
        }
        public static string Print_Template_GeneralCheckLis {
            get {
                return ResourceManager.GetString("Print_Template_GeneralCheckLis", resourceCulture);
            }
        }
        public static string Print_Template_Multi20 {
            get {
                return ResourceManager.GetString("Print_Template_Multi20", resourceCulture);
            }
        }
        public static string Print_Template_Multi31 {
            get {
                return ResourceManager.GetString("Print_Template_Multi31", resourceCulture);
            }
        }
        public static string ProgressWindow_DescriptionToolTip {
            get {
                return ResourceManager.GetString("ProgressWindow_DescriptionToolTip", resourceCulture);
            }
        }
        public static string Pupil_City {
            get {
                return ResourceManager.GetString("Pupil_City", resourceCulture);
            }
        }
        public static string Pupil_Comment {
            get {
                return ResourceManager.GetString("Pupil_Comment", resourceCulture);
            }
        }
        public static string Pupil_CompleteName {
            get {
                return ResourceManager.GetString("Pupil_CompleteName", resourceCulture);
            }
        }
        public static string Pupil_Country {
            get {
                return ResourceManager.GetString("Pupil_Country", resourceCulture);
            }
        }
        public static string Pupil_DateOfBirth {
            get {
                return ResourceManager.GetString("Pupil_DateOfBirth", resourceCulture);
            }
        }
        public static string Pupil_EMail {
            get {
                return ResourceManager.GetString("Pupil_EMail", resourceCulture);
            }
        }
        public static string Pupil_Firstnames {
            get {
                return ResourceManager.GetString("Pupil_Firstnames", resourceCulture);
            }
        }
        public static string Pupil_Gender {
            get {
                return ResourceManager.GetString("Pupil_Gender", resourceCulture);
            }
        }
        public static string Pupil_LastName {
            get {
                return ResourceManager.GetString("Pupil_LastName", resourceCulture);
            }
        }
        public static string Pupil_LastName_Tooltip {
            get {
                return ResourceManager.GetString("Pupil_LastName_Tooltip", resourceCulture);
            }
        }
        public static string Pupil_LetterGreeting {
            get {
                return ResourceManager.GetString("Pupil_LetterGreeting", resourceCulture);
            }
        }
        public static string Pupil_Notes {
            get {
                return ResourceManager.GetString("Pupil_Notes", resourceCulture);
            }
        }
        public static string Pupil_Numeration_Brackets {
            get {
                return ResourceManager.GetString("Pupil_Numeration_Brackets", resourceCulture);
            }
        }
        public static string Pupil_Numeration_Colon {
            get {
                return ResourceManager.GetString("Pupil_Numeration_Colon", resourceCulture);
            }
        }
        public static string Pupil_Numeration_Minus {
            get {
                return ResourceManager.GetString("Pupil_Numeration_Minus", resourceCulture);
            }
        }
        public static string Pupil_Numeration_NoNumeration {
            get {
                return ResourceManager.GetString("Pupil_Numeration_NoNumeration", resourceCulture);
            }
        }
        public static string Pupil_Numeration_Point {
            get {
                return ResourceManager.GetString("Pupil_Numeration_Point", resourceCulture);
            }
        }
        public static string Pupil_Phone {
            get {
                return ResourceManager.GetString("Pupil_Phone", resourceCulture);
            }
        }
        public static string Pupil_Phone_Two {
            get {
                return ResourceManager.GetString("Pupil_Phone_Two", resourceCulture);
            }
        }
        public static string Pupil_ReligiousDenomination {
            get {
                return ResourceManager.GetString("Pupil_ReligiousDenomination", resourceCulture);
            }
        }
        public static string Pupil_Role {
            get {
                return ResourceManager.GetString("Pupil_Role", resourceCulture);
            }
        }
        public static string Pupil_Street {
            get {
                return ResourceManager.GetString("Pupil_Street", resourceCulture);
            }
        }
        public static string Pupil_TabAbsences_Header {
            get {
                return ResourceManager.GetString("Pupil_TabAbsences_Header", resourceCulture);
            }
        }
        public static string Pupil_TabAbsences_Overview {
            get {
                return ResourceManager.GetString("Pupil_TabAbsences_Overview", resourceCulture);
            }
        }
        public static string Pupil_TabDocuments_Header {
            get {
                return ResourceManager.GetString("Pupil_TabDocuments_Header", resourceCulture);
            }
        }
        public static string Pupil_TabGeneral_Header {
            get {
                return ResourceManager.GetString("Pupil_TabGeneral_Header", resourceCulture);
            }
        }
        public static string Pupil_TabItem_Header {
            get {
                return ResourceManager.GetString("Pupil_TabItem_Header", resourceCulture);
            }
        }
        public static string Pupil_TabNotes_Header {
            get {
                return ResourceManager.GetString("Pupil_TabNotes_Header", resourceCulture);
            }
        }
        public static string Pupil_Tasks {
            get {
                return ResourceManager.GetString("Pupil_Tasks", resourceCulture);
            }
        }
        public static string Pupil_Zip {
            get {
                return ResourceManager.GetString("Pupil_Zip", resourceCulture);
            }
        }
        public static string PupilAbsenceEditViewModel_MB_Text_Please_select_a_Pupil_in_order_to_continue_ {
            get {
                return ResourceManager.GetString("PupilAbsenceEditViewModel_MB_Text_Please_select_a_Pupil_in_order_to_continue_", resourceCulture);
            }
        }
        public static string PupilAbsenceEditViewModel_MB_Title_Select_a_Pupil {
            get {
                return ResourceManager.GetString("PupilAbsenceEditViewModel_MB_Title_Select_a_Pupil", resourceCulture);
            }
        }
        public static string PupilMarksMessage1 {
            get {
                return ResourceManager.GetString("PupilMarksMessage1", resourceCulture);
            }
        }
        public static string PupilMarksMessage10 {
            get {
                return ResourceManager.GetString("PupilMarksMessage10", resourceCulture);
            }
        }
        public static string PupilMarksMessage11 {
            get {
                return ResourceManager.GetString("PupilMarksMessage11", resourceCulture);
            }
        }
        public static string PupilMarksMessage2 {
            get {
                return ResourceManager.GetString("PupilMarksMessage2", resourceCulture);
            }
        }
        public static string PupilMarksMessage3 {
            get {
                return ResourceManager.GetString("PupilMarksMessage3", resourceCulture);
            }
        }
        public static string PupilMarksMessage4 {
            get {
                return ResourceManager.GetString("PupilMarksMessage4", resourceCulture);
            }
        }
        public static string PupilMarksMessage5 {
            get {
                return ResourceManager.GetString("PupilMarksMessage5", resourceCulture);
            }
        }
        public static string PupilMarksMessage6 {
            get {
                return ResourceManager.GetString("PupilMarksMessage6", resourceCulture);
            }
        }
        public static string PupilMarksMessage7 {
            get {
                return ResourceManager.GetString("PupilMarksMessage7", resourceCulture);
            }
        }
        public static string PupilMarksMessage8 {
            get {
                return ResourceManager.GetString("PupilMarksMessage8", resourceCulture);
            }
        }
        public static string PupilMarksMessage9 {
            get {
                return ResourceManager.GetString("PupilMarksMessage9", resourceCulture);
            }
        }
        public static string Pupils {
            get {
                return ResourceManager.GetString("Pupils", resourceCulture);
            }
        }
        public static string PupilView_Comment_NullText {
            get {
                return ResourceManager.GetString("PupilView_Comment_NullText", resourceCulture);
            }
        }
        public static string Report_Label_Category {
            get {
                return ResourceManager.GetString("Report_Label_Category", resourceCulture);
            }
        }
        public static string Report_Label_Comment {
            get {
                return ResourceManager.GetString("Report_Label_Comment", resourceCulture);
            }
        }
        public static string Report_Label_Course {
            get {
                return ResourceManager.GetString("Report_Label_Course", resourceCulture);
            }
        }
        public static string Report_Label_Daily {
            get {
                return ResourceManager.GetString("Report_Label_Daily", resourceCulture);
            }
        }
    }
}
