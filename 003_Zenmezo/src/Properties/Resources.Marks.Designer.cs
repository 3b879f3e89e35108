namespace Zenmezo.Properties {
    public partial class Resources {
        
        public static string LetterGreetingGenerator_Mrs_ { 
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Mrs_", resourceCulture);
            }
        }
        
        public static string LetterGreetingGenerator_Parents { 
            get {
                return ResourceManager.GetString("LetterGreetingGenerator_Parents", resourceCulture);
            }
        }
        
        public static string LevelOfPerformance { 
            get {
                return ResourceManager.GetString("LevelOfPerformance", resourceCulture);
            }
        }
        
        public static string ListOfGuardians { 
            get {
                return ResourceManager.GetString("ListOfGuardians", resourceCulture);
            }
        }
        
        public static string ListOfPupils { 
            get {
                return ResourceManager.GetString("ListOfPupils", resourceCulture);
            }
        }
        
        public static string MainWindow_Title_Zenmezo { 
            get {
                return ResourceManager.GetString("MainWindow_Title_Zenmezo", resourceCulture);
            }
        }
        
        public static string MainWindow_Title_Zenmezo_Testversion { 
            get {
                return ResourceManager.GetString("MainWindow_Title_Zenmezo_Testversion", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_New_version_of_Zenmezo_released_Message { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_New_version_of_Zenmezo_released_Message", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenCockpit_Cockpit_openend { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenCockpit_Cockpit_openend", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenCockpit_Opening_Cockpit { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenCockpit_Opening_Cockpit", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenCourse_Course__0__openend { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenCourse_Course__0__openend", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenCourse_Opening_course { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenCourse_Opening_course", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenGlobalNotes_Global_notes_opened { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenGlobalNotes_Global_notes_opened", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenGlobalNotes_Opening_global_notes { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenGlobalNotes_Opening_global_notes", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenGlobalTasks_Opening_Tasks { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenGlobalTasks_Opening_Tasks", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenGlobalTasks_Tasks_view_openend { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenGlobalTasks_Tasks_view_openend", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenWeekScheduler_Opening_Weekscheduler { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenWeekScheduler_Opening_Weekscheduler", resourceCulture);
            }
        }
        
        public static string MainWindowViewModel_OpenWeekScheduler_Weekscheduler_opened { 
            get {
                return ResourceManager.GetString("MainWindowViewModel_OpenWeekScheduler_Weekscheduler_opened", resourceCulture);
            }
        }
        
        public static string ManageMarksAndSubjects { 
            get {
                return ResourceManager.GetString("ManageMarksAndSubjects", resourceCulture);
            }
        }
        
        public static string Marks { 
            get {
                return ResourceManager.GetString("Marks", resourceCulture);
            }
        }
        
        public static string MarkScale_Errors { 
            get {
                return ResourceManager.GetString("MarkScale_Errors", resourceCulture);
            }
        }
        
        public static string MarkScale_From { 
            get {
                return ResourceManager.GetString("MarkScale_From", resourceCulture);
            }
        }
        
        public static string MarkScale_MaxScores { 
            get {
                return ResourceManager.GetString("MarkScale_MaxScores", resourceCulture);
            }
        }
        
        public static string MarkScale_Message1 { 
            get {
                return ResourceManager.GetString("MarkScale_Message1", resourceCulture);
            }
        }
        
        public static string MarkScale_Message10 { 
            get {
                return ResourceManager.GetString("MarkScale_Message10", resourceCulture);
            }
        }
        
        public static string MarkScale_Message11 { 
            get {
                return ResourceManager.GetString("MarkScale_Message11", resourceCulture);
            }
        }
        
        public static string MarkScale_Message12 { 
            get {
                return ResourceManager.GetString("MarkScale_Message12", resourceCulture);
            }
        }
        
        public static string MarkScale_Message2 { 
            get {
                return ResourceManager.GetString("MarkScale_Message2", resourceCulture);
            }
        }
        
        public static string MarkScale_Message3 { 
            get {
                return ResourceManager.GetString("MarkScale_Message3", resourceCulture);
            }
        }
        
        public static string MarkScale_Message4 { 
            get {
                return ResourceManager.GetString("MarkScale_Message4", resourceCulture);
            }
        }
        
        public static string MarkScale_Message5 { 
            get {
                return ResourceManager.GetString("MarkScale_Message5", resourceCulture);
            }
        }
        
        public static string MarkScale_Message6 { 
            get {
                return ResourceManager.GetString("MarkScale_Message6", resourceCulture);
            }
        }
        
        public static string MarkScale_Message7 { 
            get {
                return ResourceManager.GetString("MarkScale_Message7", resourceCulture);
            }
        }
        
        public static string MarkScale_Message8 { 
            get {
                return ResourceManager.GetString("MarkScale_Message8", resourceCulture);
            }
        }
        
        public static string MarkScale_Message9 { 
            get {
                return ResourceManager.GetString("MarkScale_Message9", resourceCulture);
            }
        }
        
        public static string MarkScale_newTrend { 
            get {
                return ResourceManager.GetString("MarkScale_newTrend", resourceCulture);
            }
        }
        
        public static string MarkScale_NoGrade { 
            get {
                return ResourceManager.GetString("MarkScale_NoGrade", resourceCulture);
            }
        }
        
        public static string MarkScale_Plausicheck { 
            get {
                return ResourceManager.GetString("MarkScale_Plausicheck", resourceCulture);
            }
        }
        
        public static string MarkScale_ScaleOfErrors { 
            get {
                return ResourceManager.GetString("MarkScale_ScaleOfErrors", resourceCulture);
            }
        }
        
        public static string MarkScale_ScaleOfPoints { 
            get {
                return ResourceManager.GetString("MarkScale_ScaleOfPoints", resourceCulture);
            }
        }
        
        public static string MarkScale_StandardGradingKey_1 { 
            get {
                return ResourceManager.GetString("MarkScale_StandardGradingKey_1", resourceCulture);
            }
        }
        
        public static string MarkScale_StandardGradingKey_2 { 
            get {
                return ResourceManager.GetString("MarkScale_StandardGradingKey_2", resourceCulture);
            }
        }
        
        public static string MarkScale_To { 
            get {
                return ResourceManager.GetString("MarkScale_To", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_ChangeMarkScaleTemplate { 
            get {
                return ResourceManager.GetString("MarkScaleManager_ChangeMarkScaleTemplate", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_ChangeMarkScaleTemplate_Caption { 
            get {
                return ResourceManager.GetString("MarkScaleManager_ChangeMarkScaleTemplate_Caption", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend_Caption { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend_Caption", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend01 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend01", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend02 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend02", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend03 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend03", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend04 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend04", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend05 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend05", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend06 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend06", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend07 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend07", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend08 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend08", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend09 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend09", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend10 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend10", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_DifferentTrend11 { 
            get {
                return ResourceManager.GetString("MarkScaleManager_DifferentTrend11", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_Faults { 
            get {
                return ResourceManager.GetString("MarkScaleManager_Faults", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_Grades { 
            get {
                return ResourceManager.GetString("MarkScaleManager_Grades", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_Mark { 
            get {
                return ResourceManager.GetString("MarkScaleManager_Mark", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_Points { 
            get {
                return ResourceManager.GetString("MarkScaleManager_Points", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_Scores { 
            get {
                return ResourceManager.GetString("MarkScaleManager_Scores", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_ShowAllMarksFalse { 
            get {
                return ResourceManager.GetString("MarkScaleManager_ShowAllMarksFalse", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_ShowAllMarksFalse_Caption { 
            get {
                return ResourceManager.GetString("MarkScaleManager_ShowAllMarksFalse_Caption", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_SwitchTypeFaults { 
            get {
                return ResourceManager.GetString("MarkScaleManager_SwitchTypeFaults", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_SwitchTypeFaults_Caption { 
            get {
                return ResourceManager.GetString("MarkScaleManager_SwitchTypeFaults_Caption", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_SwitchTypeScore { 
            get {
                return ResourceManager.GetString("MarkScaleManager_SwitchTypeScore", resourceCulture);
            }
        }
        
        public static string MarkScaleManager_SwitchTypeScore_Caption { 
            get {
                return ResourceManager.GetString("MarkScaleManager_SwitchTypeScore_Caption", resourceCulture);
            }
        }
        
        public static string MarksOptions { 
            get {
                return ResourceManager.GetString("MarksOptions", resourceCulture);
            }
        }
        
        public static string MarksScale_MaxErrors { 
            get {
                return ResourceManager.GetString("MarksScale_MaxErrors", resourceCulture);
            }
        }
        
        public static string MarksSystemName { 
            get {
                return ResourceManager.GetString("MarksSystemName", resourceCulture);
            }
        }
        
        public static string MarkSystem_100To0 { 
            get {
                return ResourceManager.GetString("MarkSystem_100To0", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades10To0 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades10To0", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades10To1 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades10To1", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades1To10 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades1To10", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades1To5 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades1To5", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades1To6 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades1To6", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades1To8 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades1To8", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades1VTo5V3GTo5G { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades1VTo5V3GTo5G", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades20To0 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades20To0", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades5To1 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades5To1", resourceCulture);
            }
        }
        
        public static string MarkSystem_Grades6To1 { 
            get {
                return ResourceManager.GetString("MarkSystem_Grades6To1", resourceCulture);
            }
        }
        
        public static string MarkSystem_GradesAToE { 
            get {
                return ResourceManager.GetString("MarkSystem_GradesAToE", resourceCulture);
            }
        }
        
        public static string MarkSystem_GradesAToF { 
            get {
                return ResourceManager.GetString("MarkSystem_GradesAToF", resourceCulture);
            }
        }
        
        public static string MarkSystem_GradesE1E4ToG1G6 { 
            get {
                return ResourceManager.GetString("MarkSystem_GradesE1E4ToG1G6", resourceCulture);
            }
        }
        
        public static string MarkSystem_GradesL1ToL6E1ToE6G1ToG6 { 
            get {
                return ResourceManager.GetString("MarkSystem_GradesL1ToL6E1ToE6G1ToG6", resourceCulture);
            }
        }
        
        public static string MarkSystem_HalfGrades { 
            get {
                return ResourceManager.GetString("MarkSystem_HalfGrades", resourceCulture);
            }
        }
        
        public static string MarkSystem_QuarterGrades { 
            get {
                return ResourceManager.GetString("MarkSystem_QuarterGrades", resourceCulture);
            }
        }
    }
}
