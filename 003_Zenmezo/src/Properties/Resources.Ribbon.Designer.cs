namespace Zenmezo.Properties {
    using Singletons;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse, um lokalisierte Zeichenfolgen usw. nachzuschlagen.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;entschuldigt&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Daily_excused {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(104759), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;nicht entschuldigt&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Daily_not_excused {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(104812), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Datum&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Date {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(104873), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Beschreibung&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Description {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(104908), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Abgabedatum&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Due_date {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(104957), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Stunden&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Duration {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105000), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Entschuldigt&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Excused {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105043), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Monat&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Month {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105084), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Nicht entschuldigt&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Not_excused {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105121), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Ersatzstunde&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Partly {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105170), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Ersatzstunde entschuldigt&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Partly_excused {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105209), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Ersatzstunde nicht entschuldigt&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Partly_not_excused {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105264), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Schüler&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Pupil {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105327), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Grund&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Reason {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105364), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Summe&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Sum {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105403), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Zeit&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Tag {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105436), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Zeitspanne&quot; ähnelt.
        /// </summary>
        public static string Report_Label_Timespan {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105469), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Dieser Client ist nicht lizenziert. Bitte kontaktieren Sie Ihren Sitenadministrator.&quot; ähnelt.
        /// </summary>
        public static string Report_Not_Licensed {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105512), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Seite {0} von {1}&quot; ähnelt.
        /// </summary>
        public static string Report_Page_of_total {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105551), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Fehlstunden&quot; ähnelt.
        /// </summary>
        public static string Report_Title_Absences {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105592), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Individueller Wochenstundenplan&quot; ähnelt.
        /// </summary>
        public static string Report_Title_Individual_Weekschedule {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105635), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Lehrerdienstauftrag&quot; ähnelt.
        /// </summary>
        public static string Report_Title_Teacher_Overview {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105708), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Wochenstundenplan&quot; ähnelt.
        /// </summary>
        public static string Report_Title_Weekschedule {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105767), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Wiederherstellen&quot; ähnelt.
        /// </summary>
        public static string RestoreCourse {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105818), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;verboten. Die Probeversion ist auf {0} Besipiele begrenzt.&quot; ähnelt.
        /// </summary>
        public static string RestrictedActionMessage_Testversion_is_limited_to__0__items_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105845), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Notizen anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_AddNote_You_are_not_allowed_to_insert_additional_notes_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(105966), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Fehlstunden anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_AddPupil_You_are_not_allowed_to_insert_additional_absences_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(106116), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Schüler anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_AddPupil_You_are_not_allowed_to_insert_additional_pupils_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(106274), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Aufgaben anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_AddTask_You_are_not_allowed_to_insert_additional_tasks_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(106428), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Übungsfragen anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_AddTestSet_You_are_not_allowed_to_insert_additional_testsets {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(106578), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Wochenstundenpläne anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_Weekschedulesl_You_are_not_allowed_to_insert_additional_weekschedules_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(106738), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Sie dürfen keine weiteren Datensätze anlegen.&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessage_You_are_not_allowed_to_insert_additional_items_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(106918), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Demo-Modus&quot; ähnelt.
        /// </summary>
        public static string RestrictionMessageboxTitle_Demo_Mode {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107052), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Neue Notiz&quot; ähnelt.
        /// </summary>
        public static string Ribbon_AddNote {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107125), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Neue Aufgabe&quot; ähnelt.
        /// </summary>
        public static string Ribbon_AddTask {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107154), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Alle&quot; ähnelt.
        /// </summary>
        public static string Ribbon_AllCourses {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107183), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Alle Aufgaben&quot; ähnelt.
        /// </summary>
        public static string Ribbon_AllTasks {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107218), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Kurs&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Category_Course {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107249), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Abgeschlossene&quot; ähnelt.
        /// </summary>
        public static string Ribbon_ClosedTasks {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107294), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Keine neue Notiz&quot; ähnelt.
        /// </summary>
        public static string Ribbon_HideNewNoteRow {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107331), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Keine neue Aufgabe&quot; ähnelt.
        /// </summary>
        public static string Ribbon_HideNewTaskRow {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107374), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Filter löschen&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Note_ClearFilter {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107417), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Schuljahr&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Note_SchoolYear {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107464), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Dieser Monat&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Note_ThisMonth {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107509), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Diese Woche&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Note_ThisWeek {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107552), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Heute&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Note_Today {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107593), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Noten-Filter&quot; ähnelt.
        /// </summary>
        public static string Ribbon_NoteFilterGroup {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107628), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Offene&quot; ähnelt.
        /// </summary>
        public static string Ribbon_OpenedTasks {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107673), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Leere Notiz löschen&quot; ähnelt.
        /// </summary>
        public static string Ribbon_RemoveNote {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107710), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Leere Aufgbabe löschen&quot; ähnelt.
        /// </summary>
        public static string Ribbon_RemoveTask {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107745), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Filter löschen&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Task_ClearFilter {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107780), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Schuljahr&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Task_SchoolYear {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107827), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Dieser Monat&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Task_ThisMonth {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107872), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Diese Woche&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Task_ThisWeek {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107915), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Heute&quot; ähnelt.
        /// </summary>
        public static string Ribbon_Task_Today {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107956), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Aufgaben-Filter&quot; ähnelt.
        /// </summary>
        public static string Ribbon_TaskFilterGroup {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(107991), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Filter löschen&quot; ähnelt.
        /// </summary>
        public static string Ribbon_WeekScheduler_ClearFilter {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108036), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Extras&quot; ähnelt.
        /// </summary>
        public static string RibbonPage_Caption_Extras {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108101), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Hilfe&quot; ähnelt.
        /// </summary>
        public static string RibbonPage_Caption_Help {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108152), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Schuldaten&quot; ähnelt.
        /// </summary>
        public static string RibbonPage_Caption_Home {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108199), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Programm&quot; ähnelt.
        /// </summary>
        public static string RibbonPage_Caption_Program {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108246), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Ansicht&quot; ähnelt.
        /// </summary>
        public static string RibbonPage_Caption_View {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108299), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Kurs&quot; ähnelt.
        /// </summary>
        public static string RibbonPage_Course {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108346), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Kurs&quot; ähnelt.
        /// </summary>
        public static string RibbonPageGroup_Course {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108381), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Bearbeiten&quot; ähnelt.
        /// </summary>
        public static string RibbonPageGroup_Edit {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108426), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Filter&quot; ähnelt.
        /// </summary>
        public static string RibbonPageGroup_Filter {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108467), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Abwesenheiten&quot; ähnelt.
        /// </summary>
        public static string RibbonPageGroup_Jumps {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108512), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Programm&quot; ähnelt.
        /// </summary>
        public static string RibbonPageGroup_Program {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108555), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Schüler&quot; ähnelt.
        /// </summary>
        public static string RibbonPageGroup_Pupils {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108602), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Bitte laden Sie einen Kurs aus, um den Sitzplan anzuzeigen.&quot; ähnelt.
        /// </summary>
        public static string Seating_Planner_Info {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108647), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Möchten Sie alle Änderungen verwerfen?&quot; ähnelt.
        /// </summary>
        public static string SeatingPlannerViewModel_CancelChanges_Are_you_sure_you_want_to_cancel_all_changes_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108688), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Möchten Sie alle Änderungen verwerfen&quot; ähnelt.
        /// </summary>
        public static string SeatingPlannerViewModel_Header_CancelChanges_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108854), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Ausgewählte Schüler Löschen&quot; ähnelt.
        /// </summary>
        public static string SeatingPlannerViewModel_Header_RemoveSelected_Remove_selected_pupils_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(108945), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Möchten Sie alle markierten Schüler entfernen.&quot; ähnelt.
        /// </summary>
        public static string SeatingPlannerViewModel_RemoveSelected_Are_you_sure_you_want_to_remove_the_selected_pupils_ {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109085), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Alle Noten&quot; ähnelt.
        /// </summary>
        public static string ShowAllMarksLabel {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109269), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Informationen werden geladen&quot; ähnelt.
        /// </summary>
        public static string SplashScreen_Starting_Info {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109304), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Datenbank importieren&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_BarButtonContent {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109357), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Importieren&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_ImportButtonContent {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109414), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Wählen Sie eine Backup-Datei für die ZuordnungsApp.&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_Step_Backup {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109477), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Bitte geben Sie das Passwort für die ZuordnungsApp-Backup-Datei ein.&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_Step_Password {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109524), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Eingabe Start-Monat des Schuljahres.&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_Step_StartMonthOfSchoolYear {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109575), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Importiere Zuordnungs-App-Backup- Datei.&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_WindowDescription {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109654), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Importiere Zuordnungs-App-Backup- Datei.&quot; ähnelt.
        /// </summary>
        public static string SqlCeImport_WindowTitle {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109713), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Note&quot; ähnelt.
        /// </summary>
        public static string Student_Grade {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109760), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Noten&quot; ähnelt.
        /// </summary>
        public static string Student_Grades {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109787), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Notenübersicht&quot; ähnelt.
        /// </summary>
        public static string SubjectOverview {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109816), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Datum:&#10;Bei technischen Fragen zur Anwendung (Installation, Netzwerkproblemen, Hardware, etc.): Der technische Support ist gerne bereit einen Technikbesuch durchzuführen oder Sie zu unterstützen, um die Funktionsfähigkeit der Anwendung zu gewährleisten. Ob dieser Service kostenfrei ist, richtet sich nach dem bestehenden Support-Vertrag.&#10;Falls Sie Rückfragen bezüglich der ZuordnungsApp haben, steht Ihnen Ihr Ansprechpartner gerne zur Verfügung.&#10;Neue Features sind ausdrücklich erwünscht und werden, sofern möglich, schnellst möglich umgesetzt.&quot; ähnelt.
        /// </summary>
        public static string Support_Information_Text {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109847), resourceCulture);
            }
        }
        
        /// <summary>
        /// Sucht nach einer lokalisierten Zeichenfolge, die 	&quot;Ansicht aktualisieren&quot; ähnelt.
        /// </summary>
        public static string SycnViewModel_RefreshAfterSync {
            get {
                return ResourceManager.GetString(StringPool.ReadInternedString(109896), resourceCulture);
            }
        }
    }
}
