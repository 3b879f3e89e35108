namespace Zenmezo.Properties {
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Resources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The password is not correct ähnelt.
        /// </summary>
        public static string CheckLogin_The_password_is_not_correct {
            get {
                return ResourceManager.GetString("CheckLogin_The_password_is_not_correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nächste Geburtstage ähnelt.
        /// </summary>
        public static string Cockpit_NextBirthdays {
            get {
                return ResourceManager.GetString("Cockpit_NextBirthdays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisieren ähnelt.
        /// </summary>
        public static string Cockpit_Options_Button_Refresh {
            get {
                return ResourceManager.GetString("Cockpit_Options_Button_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die <html><head><meta content=&quot;text/html; charset=UTF-8&quot; http-equiv=&quot;content-type&quot;><style type=&quot;text/css&quot;>p{margin:1em 0;}</style></head><body> &lt;b&gt;erlaubt sind z.B:&lt;b&gt;  &lt;br/&gt;\{id\}.jpg &lt;br/&gt;/Bilder{id}.jpg &lt;br/&gt;{id}.jpg &lt;br/&gt;{id}.png &lt;br/&gt;{id}.gif &lt;br/&gt;{id}.bmp &lt;br/&gt;{id}.jpeg&lt;p&gt;&lt;b&gt;Für das angezeigt Foto einen leeren String angeben oder einen null-Wert einfügen.&lt;b&gt;  &lt;/p&gt;</body></html> ähnelt.
        /// </summary>
        public static string Cockpit_Options_Photo_Path {
            get {
                return ResourceManager.GetString("Cockpit_Options_Photo_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Noch zu erledigen ähnelt.
        /// </summary>
        public static string Cockpit_Tasks {
            get {
                return ResourceManager.GetString("Cockpit_Tasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heutiger Stundenplan ähnelt.
        /// </summary>
        public static string Cockpit_TodaysSchedule {
            get {
                return ResourceManager.GetString("Cockpit_TodaysSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Guten Tag, ähnelt.
        /// </summary>
        public static string CockpitViewModel_WelcomeMessage_Good_afternoon {
            get {
                return ResourceManager.GetString("CockpitViewModel_WelcomeMessage_Good_afternoon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Guten Abend, ähnelt.
        /// </summary>
        public static string CockpitViewModel_WelcomeMessage_Good_evening {
            get {
                return ResourceManager.GetString("CockpitViewModel_WelcomeMessage_Good_evening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Guten Morgen, ähnelt.
        /// </summary>
        public static string CockpitViewModel_WelcomeMessage_Good_morning {
            get {
                return ResourceManager.GetString("CockpitViewModel_WelcomeMessage_Good_morning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grund ähnelt.
        /// </summary>
        public static string Column_Absence_Reason_Header {
            get {
                return ResourceManager.GetString("Column_Absence_Reason_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kennzeichnung ähnelt.
        /// </summary>
        public static string Column_Tag_Header {
            get {
                return ResourceManager.GetString("Column_Tag_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fach ähnelt.
        /// </summary>
        public static string ComboBoxTitle_Subject {
            get {
                return ResourceManager.GetString("ComboBoxTitle_Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zenmezo aktivieren ähnelt.
        /// </summary>
        public static string Command_Activation {
            get {
                return ResourceManager.GetString("Command_Activation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler hinzufügen ähnelt.
        /// </summary>
        public static string Command_Add_Pupil {
            get {
                return ResourceManager.GetString("Command_Add_Pupil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler hinzufügen ähnelt.
        /// </summary>
        public static string Command_AddPupil {
            get {
                return ResourceManager.GetString("Command_AddPupil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler archivieren ähnelt.
        /// </summary>
        public static string Command_ArchivePupil {
            get {
                return ResourceManager.GetString("Command_ArchivePupil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sichern... ähnelt.
        /// </summary>
        public static string Command_Backup {
            get {
                return ResourceManager.GetString("Command_Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einen Kaffee schenken ähnelt.
        /// </summary>
        public static string Command_BuyMe {
            get {
                return ResourceManager.GetString("Command_BuyMe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string Command_Cancel {
            get {
                return ResourceManager.GetString("Command_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prüfen ob neue Versionen vorhanden sind ähnelt.
        /// </summary>
        public static string Command_Check_For_Update {
            get {
                return ResourceManager.GetString("Command_Check_For_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopieren ähnelt.
        /// </summary>
        public static string Command_Copy {
            get {
                return ResourceManager.GetString("Command_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stundenplan kopieren ähnelt.
        /// </summary>
        public static string Command_Copy_Weekschedule {
            get {
                return ResourceManager.GetString("Command_Copy_Weekschedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherungsdatei erstellen... ähnelt.
        /// </summary>
        public static string Command_CreateBackupContent {
            get {
                return ResourceManager.GetString("Command_CreateBackupContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausschneiden ähnelt.
        /// </summary>
        public static string Command_Cut {
            get {
                return ResourceManager.GetString("Command_Cut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Löschen ähnelt.
        /// </summary>
        public static string Command_Delete {
            get {
                return ResourceManager.GetString("Command_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler löschen ähnelt.
        /// </summary>
        public static string Command_Delete_Pupil {
            get {
                return ResourceManager.GetString("Command_Delete_Pupil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stundenplan löschen ähnelt.
        /// </summary>
        public static string Command_Delete_Weekschedule {
            get {
                return ResourceManager.GetString("Command_Delete_Weekschedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lerngruppe löschen ähnelt.
        /// </summary>
        public static string Command_DeleteCourse {
            get {
                return ResourceManager.GetString("Command_DeleteCourse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Lerngruppe ähnelt.
        /// </summary>
        public static string Command_NewCourse {
            get {
                return ResourceManager.GetString("Command_NewCourse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nächste ähnelt.
        /// </summary>
        public static string Command_Next {
            get {
                return ResourceManager.GetString("Command_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kalender öffnen ähnelt.
        /// </summary>
        public static string Command_OpenCalendar {
            get {
                return ResourceManager.GetString("Command_OpenCalendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenschutz ähnelt.
        /// </summary>
        public static string Command_OpenPrivacyNotice {
            get {
                return ResourceManager.GetString("Command_OpenPrivacyNotice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen ähnelt.
        /// </summary>
        public static string Command_Options {
            get {
                return ResourceManager.GetString("Command_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügen ähnelt.
        /// </summary>
        public static string Command_Paste {
            get {
                return ResourceManager.GetString("Command_Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stundenplan einfügen ähnelt.
        /// </summary>
        public static string Command_Paste_Weekschedule {
            get {
                return ResourceManager.GetString("Command_Paste_Weekschedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beschriftung des Stundenplans einfügen ähnelt.
        /// </summary>
        public static string Command_Paste_WeekscheduleOnlyCaptions {
            get {
                return ResourceManager.GetString("Command_Paste_WeekscheduleOnlyCaptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorherige ähnelt.
        /// </summary>
        public static string Command_Previous {
            get {
                return ResourceManager.GetString("Command_Previous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Drucken... ähnelt.
        /// </summary>
        public static string Command_Print {
            get {
                return ResourceManager.GetString("Command_Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ferndiagnose ähnelt.
        /// </summary>
        public static string Command_RemoteMaintenance {
            get {
                return ResourceManager.GetString("Command_RemoteMaintenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherungsdatei einspielen... ähnelt.
        /// </summary>
        public static string Command_RestoreBackupContent {
            get {
                return ResourceManager.GetString("Command_RestoreBackupContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern ähnelt.
        /// </summary>
        public static string Command_Save {
            get {
                return ResourceManager.GetString("Command_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Speichern ähnelt.
        /// </summary>
        public static string Command_SaveAll {
            get {
                return ResourceManager.GetString("Command_SaveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherheit ähnelt.
        /// </summary>
        public static string Command_Security {
            get {
                return ResourceManager.GetString("Command_Security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle auswählen ähnelt.
        /// </summary>
        public static string Command_Select_All {
            get {
                return ResourceManager.GetString("Command_Select_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heute ähnelt.
        /// </summary>
        public static string Command_Today {
            get {
                return ResourceManager.GetString("Command_Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alles abwählen ähnelt.
        /// </summary>
        public static string Command_Unselect_All {
            get {
                return ResourceManager.GetString("Command_Unselect_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wochenplan ähnelt.
        /// </summary>
        public static string Command_Week {
            get {
                return ResourceManager.GetString("Command_Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Woche ähnelt.
        /// </summary>
        public static string Command_WorkWeek {
            get {
                return ResourceManager.GetString("Command_WorkWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirmation checkbox ähnelt.
        /// </summary>
        public static string ConfirmationLineCheckbox_Caption {
            get {
                return ResourceManager.GetString("ConfirmationLineCheckbox_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standardnachricht einfügen ähnelt.
        /// </summary>
        public static string ConfirmationLineLabel {
            get {
                return ResourceManager.GetString("ConfirmationLineLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirmation label ähnelt.
        /// </summary>
        public static string ConfirmationLineLabel_Caption {
            get {
                return ResourceManager.GetString("ConfirmationLineLabel_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ich bestätige die Empfangsbestätigung und die sich daraus ergebende Rückmeldung fristgerecht an den Absender zu senden. ähnelt.
        /// </summary>
        public static string ConfirmationLineText {
            get {
                return ResourceManager.GetString("ConfirmationLineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirmation text ähnelt.
        /// </summary>
        public static string ConfirmationLineText_Caption {
            get {
                return ResourceManager.GetString("ConfirmationLineText_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dd.MM.yyyy ähnelt.
        /// </summary>
        public static string Constants_DateTimeUiFormat {
            get {
                return ResourceManager.GetString("Constants_DateTimeUiFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dpLerngruppen ähnelt.
        /// </summary>
        public static string Course_dp {
            get {
                return ResourceManager.GetString("Course_dp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler: ähnelt.
        /// </summary>
        public static string CourseInfo_Count_Pupils_ {
            get {
                return ResourceManager.GetString("CourseInfo_Count_Pupils_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schülerinnen: ähnelt.
        /// </summary>
        public static string CourseInfo_Count_Pupils_Female {
            get {
                return ResourceManager.GetString("CourseInfo_Count_Pupils_Female", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler: ähnelt.
        /// </summary>
        public static string CourseInfo_Count_Pupils_Male {
            get {
                return ResourceManager.GetString("CourseInfo_Count_Pupils_Male", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lerngruppenname: ähnelt.
        /// </summary>
        public static string CourseInfo_Course_Name {
            get {
                return ResourceManager.GetString("CourseInfo_Course_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lerngruppen-Name ähnelt.
        /// </summary>
        public static string CourseInfo_Course_Name_NullText {
            get {
                return ResourceManager.GetString("CourseInfo_Course_Name_NullText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ende: ähnelt.
        /// </summary>
        public static string CourseInfo_EndDate {
            get {
                return ResourceManager.GetString("CourseInfo_EndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lerngruppe ähnelt.
        /// </summary>
        public static string CourseInfo_Header_Course {
            get {
                return ResourceManager.GetString("CourseInfo_Header_Course", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lehrer: ähnelt.
        /// </summary>
        public static string CourseInfo_Main_Teacher {
            get {
                return ResourceManager.GetString("CourseInfo_Main_Teacher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notizen: ähnelt.
        /// </summary>
        public static string CourseInfo_Notes {
            get {
                return ResourceManager.GetString("CourseInfo_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schuljahr: ähnelt.
        /// </summary>
        public static string CourseInfo_SchoolYear {
            get {
                return ResourceManager.GetString("CourseInfo_SchoolYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beginn: ähnelt.
        /// </summary>
        public static string CourseInfo_StartDate {
            get {
                return ResourceManager.GetString("CourseInfo_StartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Zeitraum ist ungültig. ähnelt.
        /// </summary>
        public static string CourseInfoViewModel_The_period_date_is_not_valid {
            get {
                return ResourceManager.GetString("CourseInfoViewModel_The_period_date_is_not_valid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie einen gültigen letzten Schultag an. ähnelt.
        /// </summary>
        public static string CourseInfoWindow_Please_provide_a_valid_last_schoolyear_day {
            get {
                return ResourceManager.GetString("CourseInfoWindow_Please_provide_a_valid_last_schoolyear_day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie einen gültigen Namen für die Lerngruppe an. ähnelt.
        /// </summary>
        public static string CourseInfoWindow_Please_provide_the__Course_Name {
            get {
                return ResourceManager.GetString("CourseInfoWindow_Please_provide_the__Course_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Schüler ähnelt.
        /// </summary>
        public static string CoursesName_all_pupils {
            get {
                return ResourceManager.GetString("CoursesName_all_pupils", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler ohne Lerngruppe ähnelt.
        /// </summary>
        public static string CoursesName_pupils_without_course {
            get {
                return ResourceManager.GetString("CoursesName_pupils_without_course", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schüler ähnelt.
        /// </summary>
        public static string CourseView_PupilsList_Header {
            get {
                return ResourceManager.GetString("CourseView_PupilsList_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %pupil% will be deleted, %course% will be deleted and the pupil will be archived. ähnelt.
        /// </summary>
        public static string CourseViewModel_ArchiveStudents {
            get {
                return ResourceManager.GetString("CourseViewModel_ArchiveStudents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %pupil% will be recreated. ähnelt.
        /// </summary>
        public static string CourseViewModel_RecreateStudent {
            get {
                return ResourceManager.GetString("CourseViewModel_RecreateStudent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %count% pupils will be recreated. ähnelt.
        /// </summary>
        public static string CourseViewModel_RecreateStudents {
            get {
                return ResourceManager.GetString("CourseViewModel_RecreateStudents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzte 3 Monate ähnelt.
        /// </summary>
        public static string DateRangeInterval_LastThreeMonths {
            get {
                return ResourceManager.GetString("DateRangeInterval_LastThreeMonths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzte Woche ähnelt.
        /// </summary>
        public static string DateRangeInterval_LastTwoWeeks {
            get {
                return ResourceManager.GetString("DateRangeInterval_LastTwoWeeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diesen Monat ähnelt.
        /// </summary>
        public static string DateRangeInterval_ThisMonth {
            get {
                return ResourceManager.GetString("DateRangeInterval_ThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diese Woche ähnelt.
        /// </summary>
        public static string DateRangeInterval_ThisWeek {
            get {
                return ResourceManager.GetString("DateRangeInterval_ThisWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heute ähnelt.
        /// </summary>
        public static string DateRangeInterval_Today {
            get {
                return ResourceManager.GetString("DateRangeInterval_Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von ähnelt.
        /// </summary>
        public static string DateRangeSelectionControl_From {
            get {
                return ResourceManager.GetString("DateRangeSelectionControl_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitraum ähnelt.
        /// </summary>
        public static string DateRangeSelectionControl_Timeframe {
            get {
                return ResourceManager.GetString("DateRangeSelectionControl_Timeframe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht die lokalisierte Zeichenfolge für das Ende des Zeitraums.
        /// </summary>
        public static string DateRangeSelectionControl_To {
            get {
                return ResourceManager.GetString("DateRangeSelectionControl_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie ein korrektes Datum an. ähnelt.
        /// </summary>
        public static string DateTimeInvalid {
            get {
                return ResourceManager.GetString("DateTimeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die -1 ähnelt.
        /// </summary>
        public static string Default_Guardian_Role {
            get {
                return ResourceManager.GetString("Default_Guardian_Role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verzögerung mit jedem Sprung ähnelt.
        /// </summary>
        public static string Delay_Jump {
            get {
                return ResourceManager.GetString("Delay_Jump", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benennung ähnelt.
        /// </summary>
        public static string Denomination {
            get {
                return ResourceManager.GetString("Denomination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie wirklich die Passwortabfrage deaktivieren ähnelt.
        /// </summary>
        public static string Do_you_really_want_to_disable_the_password_option {
            get {
                return ResourceManager.GetString("Do_you_really_want_to_disable_the_password_option", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notiz bearbeiten ähnelt.
        /// </summary>
        public static string EditNote_Window_Title {
            get {
                return ResourceManager.GetString("EditNote_Window_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hausaufgabe/Unterrichtsinhalt bearbeiten ähnelt.
        /// </summary>
        public static string EditTask_Window_Title {
            get {
                return ResourceManager.GetString("EditTask_Window_Title", resourceCulture);
            }
        }
    }
}
