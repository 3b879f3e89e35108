namespace Zenmezo.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja_/Nein_ ähnelt.
        /// </summary>
        public static string MarkSystem_QuiteGrades {
            get {
                return ResourceManager.GetString("MarkSystem_QuiteGrades", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SekII ähnelt.
        /// </summary>
        public static string MarkSystem_SekII {
            get {
                return ResourceManager.GetString("MarkSystem_SekII", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Null Punkte_/10 Punkte ähnelt.
        /// </summary>
        public static string MarkSystem_TenthGrades {
            get {
                return ResourceManager.GetString("MarkSystem_TenthGrades", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normal_/Gut ähnelt.
        /// </summary>
        public static string MarkSystem_ThirdGrades {
            get {
                return ResourceManager.GetString("MarkSystem_ThirdGrades", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die England ähnelt.
        /// </summary>
        public static string MarkSystemCountries_ENGLAND {
            get {
                return ResourceManager.GetString("MarkSystemCountries_ENGLAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deutschland ähnelt.
        /// </summary>
        public static string MarkSystemCountries_GERMANY {
            get {
                return ResourceManager.GetString("MarkSystemCountries_GERMANY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sonstige ähnelt.
        /// </summary>
        public static string MarkSystemCountries_OTHERS {
            get {
                return ResourceManager.GetString("MarkSystemCountries_OTHERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In der Sekundarstufe II müssen die notwendigen Punktzahlen gemäß der OAVO für die unterschiedlichen Noten herangezogen werden, als Regelung für die Vergabe von Punkten soll hilfsweise dienen: Note sehr gut ab 87,5 Prozent; Note gut ab 75 Prozent; Note befriedigend ab 62,5 Prozent; Note ausreichend ab 50 Prozent; Note mangelhaft ab 20 Prozent; Note ungenügend unter 20 Prozent ähnelt.
        /// </summary>
        public static string MarkSystemTooltip {
            get {
                return ResourceManager.GetString("MarkSystemTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinzufügen ähnelt.
        /// </summary>
        public static string Menu_Add {
            get {
                return ResourceManager.GetString("Menu_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tabelle leeren ähnelt.
        /// </summary>
        public static string Menu_Clear {
            get {
                return ResourceManager.GetString("Menu_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info bearbeiten ähnelt.
        /// </summary>
        public static string Menu_Course_Info {
            get {
                return ResourceManager.GetString("Menu_Course_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bearbeiten ähnelt.
        /// </summary>
        public static string Menu_Edit {
            get {
                return ResourceManager.GetString("Menu_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lernende hinzufügen ähnelt.
        /// </summary>
        public static string Menu_Insert_Pupils {
            get {
                return ResourceManager.GetString("Menu_Insert_Pupils", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aus Zwischenablage einfügen © / | Lernende ähnelt.
        /// </summary>
        public static string Menu_Insert_Pupils_From_Clipboard {
            get {
                return ResourceManager.GetString("Menu_Insert_Pupils_From_Clipboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lernende aus anderem Kurs hinzufügen ähnelt.
        /// </summary>
        public static string Menu_Insert_Pupils_From_Other_Course {
            get {
                return ResourceManager.GetString("Menu_Insert_Pupils_From_Other_Course", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Entfernen ähnelt.
        /// </summary>
        public static string Menu_Remove {
            get {
                return ResourceManager.GetString("Menu_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heute ähnelt.
        /// </summary>
        public static string Menu_Today {
            get {
                return ResourceManager.GetString("Menu_Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lernende Info ähnelt.
        /// </summary>
        public static string MenuItem_Goto_Pupil {
            get {
                return ResourceManager.GetString("MenuItem_Goto_Pupil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verspätung hinzufügen ähnelt.
        /// </summary>
        public static string MenuItem_Header_Add_Delay_Absence {
            get {
                return ResourceManager.GetString("MenuItem_Header_Add_Delay_Absence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Krankheit hinzufügen ähnelt.
        /// </summary>
        public static string MenuItem_Header_Add_Illness_Absence {
            get {
                return ResourceManager.GetString("MenuItem_Header_Add_Illness_Absence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausgewählte Schüler entfernen ähnelt.
        /// </summary>
        public static string MenuItem_Remove_selected_pupils {
            get {
                return ResourceManager.GetString("MenuItem_Remove_selected_pupils", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sind Sie sicher? ähnelt.
        /// </summary>
        public static string Message_Are_you_sure_ {
            get {
                return ResourceManager.GetString("Message_Are_you_sure_", resourceCulture);
			}
		}
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Datenbankssicherung ist beendet. ähnelt.
        /// </summary>
        public static string Message_Database_backup_is_finished_ {
            get {
                return ResourceManager.GetString("Message_Database_backup_is_finished_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Datenbank wird gerade gesichert...
        ///    ähnelt.
        /// </summary>
        public static string Message_Database_backup_is_started_now____ {
            get {
                return ResourceManager.GetString("Message_Database_backup_is_started_now____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zenmezo ist im Demomodus und enthält nur die Testkurse und -lernenden. Die Daten können nicht verändert werden. Schüler in Kurse einzutragen ist nicht möglich. ähnelt.
        /// </summary>
        public static string Message_Demo_Mode {
            get {
                return ResourceManager.GetString("Message_Demo_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie das Element &quot;{0}&quot; wirklich löschen? ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_delete_the___0___item_ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_delete_the___0___item_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie die gesamte ausgewählte Woche wirklich löschen? ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_delete_the_complete_week_ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_delete_the_complete_week_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie den Kurs &quot;{0}&quot; wirklich löschen? Dieser ist gerade ausgewählt! ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_delete_the_course__0__ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_delete_the_course__0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie diese &quot;{0}&quot; Lernende wirklich aus der Datenbank löschen? ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_delete_these__0__pupils_finally_ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_delete_these__0__pupils_finally_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie diesen Schüler wirklich vollständig löschen? ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_delete_this_pupil_finally_ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_delete_this_pupil_finally_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie diese &quot;{0}&quot; Lernende wirklich aus diesem Kurs entfernen! ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_remove_these__0__pupils_from_this_course_ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_remove_these__0__pupils_from_this_course_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie diesen Schüler wirklich aus diesem Kurs entfernen? ähnelt.
        /// </summary>
        public static string Message_Do_you_really_want_to_remove_this_pupil_from_this_course_ {
            get {
                return ResourceManager.GetString("Message_Do_you_really_want_to_remove_this_pupil_from_this_course_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Lizenzprüfung wurde durchgeführt. ähnelt.
        /// </summary>
        public static string Message_License_checked {
            get {
                return ResourceManager.GetString("Message_License_checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string Message_Notification {
            get {
                return ResourceManager.GetString("Message_Notification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Woche ist nicht leer. Sie können nur in eine leere Woche einfügen! ähnelt.
        /// </summary>
        public static string Message_Paste_IntoNonEmtpyWeek {
            get {
                return ResourceManager.GetString("Message_Paste_IntoNonEmtpyWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einfügen ist nicht möglich. Kopieren Sie Zellen im Wochenplan mit [CTRL+C] in die Zwischenablage und fügen Sie diese hier ein. ähnelt.
        /// </summary>
        public static string Message_Paste_is_not_possible {
            get {
                return ResourceManager.GetString("Message_Paste_is_not_possible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte warten, Datenbank wird synchronisiert... ähnelt.
        /// </summary>
        public static string Message_Please_Wait_Synchronizing_Database {
            get {
                return ResourceManager.GetString("Message_Please_Wait_Synchronizing_Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronisationsdienst ist deaktiviert. Die Synchronisierung kann nicht durchgeführt werden. ähnelt.
        /// </summary>
        public static string Message_Sync_Disabled {
            get {
                return ResourceManager.GetString("Message_Sync_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dieser Kurs &quot;{0}&quot; wurde gelöscht. Der Kursmanager wird geöffnet. ähnelt.
        /// </summary>
        public static string Message_The_course__0__is_deleted_ {
            get {
                return ResourceManager.GetString("Message_The_course__0__is_deleted_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cockpit ähnelt.
        /// </summary>
        public static string ModuleName_Cockpit {
            get {
                return ResourceManager.GetString("ModuleName_Cockpit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurse ähnelt.
        /// </summary>
        public static string ModuleName_Courses {
            get {
                return ResourceManager.GetString("ModuleName_Courses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notizen ähnelt.
        /// </summary>
        public static string ModuleName_Notes {
            get {
                return ResourceManager.GetString("ModuleName_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgaben ähnelt.
        /// </summary>
        public static string ModuleName_Tasks {
            get {
                return ResourceManager.GetString("ModuleName_Tasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wochenplan ähnelt.
        /// </summary>
        public static string ModuleName_Weekschedule {
            get {
                return ResourceManager.GetString("ModuleName_Weekschedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wochenplan ähnelt.
        /// </summary>
        public static string ModuleName_Weekscheduler {
            get {
                return ResourceManager.GetString("ModuleName_Weekscheduler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle ähnelt.
        /// </summary>
        public static string MonthStatisticItemViewModel_All {
            get {
                return ResourceManager.GetString("MonthStatisticItemViewModel_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meine Kurse ähnelt.
        /// </summary>
        public static string My_Courses_FolderDisplayName {
            get {
                return ResourceManager.GetString("My_Courses_FolderDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meine Dokumente ähnelt.
        /// </summary>
        public static string My_Documents_FolderDisplayName {
            get {
                return ResourceManager.GetString("My_Documents_FolderDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meine Lernende ähnelt.
        /// </summary>
        public static string My_Pupils_FolderDisplayName {
            get {
                return ResourceManager.GetString("My_Pupils_FolderDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abwesenheiten ähnelt.
        /// </summary>
        public static string NavBarItem_Absences {
            get {
                return ResourceManager.GetString("NavBarItem_Absences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank sichern ähnelt.
        /// </summary>
        public static string NavBarItem_Backup {
            get {
                return ResourceManager.GetString("NavBarItem_Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allgemein ähnelt.
        /// </summary>
        public static string NavBarItem_General {
            get {
                return ResourceManager.GetString("NavBarItem_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Noten ähnelt.
        /// </summary>
        public static string NavBarItem_Marks {
            get {
                return ResourceManager.GetString("NavBarItem_Marks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notizen ähnelt.
        /// </summary>
        public static string NavBarItem_Notes {
            get {
                return ResourceManager.GetString("NavBarItem_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherheit ähnelt.
        /// </summary>
        public static string NavBarItem_Security {
            get {
                return ResourceManager.GetString("NavBarItem_Security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronisation ähnelt.
        /// </summary>
        public static string NavBarItem_Synchronization {
            get {
                return ResourceManager.GetString("NavBarItem_Synchronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlersuche ähnelt.
        /// </summary>
        public static string NavBarItem_Troubleshooting {
            get {
                return ResourceManager.GetString("NavBarItem_Troubleshooting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wochenplan ähnelt.
        /// </summary>
        public static string NavBarItem_WeekScheduler {
            get {
                return ResourceManager.GetString("NavBarItem_WeekScheduler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kommentar ähnelt.
        /// </summary>
        public static string Note_Comment {
            get {
                return ResourceManager.GetString("Note_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier haben Sie die Möglichkeit einen Kommentar zu hinterlassen. ähnelt.
        /// </summary>
        public static string Note_Comment_NullText {
            get {
                return ResourceManager.GetString("Note_Comment_NullText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datum ähnelt.
        /// </summary>
        public static string Note_Date {
            get {
                return ResourceManager.GetString("Note_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bewertung ähnelt.
        /// </summary>
        public static string Note_Evaluation {
            get {
                return ResourceManager.GetString("Note_Evaluation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bew ähnelt.
        /// </summary>
        public static string Note_Evaluation_short {
            get {
                return ResourceManager.GetString("Note_Evaluation_short", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jump ähnelt.
        /// </summary>
        public static string Note_Jump_Details {
            get {
                return ResourceManager.GetString("Note_Jump_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlagwörter ähnelt.
        /// </summary>
        public static string Note_Tags {
            get {
                return ResourceManager.GetString("Note_Tags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurse: {0} ähnelt.
        /// </summary>
        public static string NoteFilterPanelControl_UpdateFields__Course____0___ {
            get {
                return ResourceManager.GetString("NoteFilterPanelControl_UpdateFields__Course____0___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bewertungen: {0} ähnelt.
        /// </summary>
        public static string NoteFilterPanelControl_UpdateFields__Evaluations__ {
            get {
                return ResourceManager.GetString("NoteFilterPanelControl_UpdateFields__Evaluations__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lernende: {0} ähnelt.
        /// </summary>
        public static string NoteFilterPanelControl_UpdateFields__Pupil____0___ {
            get {
                return ResourceManager.GetString("NoteFilterPanelControl_UpdateFields__Pupil____0___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlagwörter: {0} ähnelt.
        /// </summary>
        public static string NoteFilterPanelControl_UpdateFields__Tags____0___ {
            get {
                return ResourceManager.GetString("NoteFilterPanelControl_UpdateFields__Tags____0___", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitraum: {0} - {1} ähnelt.
        /// </summary>
        public static string NoteFilterPanelControl_UpdateFields__Timeframe____0_____1___ {
            get {
                return ResourceManager.GetString("NoteFilterPanelControl_UpdateFields__Timeframe____0_____1___", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notiz hinzufügen ähnelt.
        /// </summary>
        public static string NotesControl_AddNote_Header {
            get {
                return ResourceManager.GetString("NotesControl_AddNote_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zenmezo ähnelt.
        /// </summary>
        public static string NotesControl_Print_Header {
            get {
                return ResourceManager.GetString("NotesControl_Print_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notiz entfernen ähnelt.
        /// </summary>
        public static string NotesControl_removeNote_Header {
            get {
                return ResourceManager.GetString("NotesControl_removeNote_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tag ähnelt.
        /// </summary>
        public static string NotesControl_Tag {
            get {
                return ResourceManager.GetString("NotesControl_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notizen zeigen ähnelt.
        /// </summary>
        public static string NotesControl_TagsFilterPanel_Label_Show_notes {
            get {
                return ResourceManager.GetString("NotesControl_TagsFilterPanel_Label_Show_notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmerkungen ähnelt.
        /// </summary>
        public static string NotesReport_Title_Notes {
            get {
                return ResourceManager.GetString("NotesReport_Title_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string Ok_Button {
            get {
                return ResourceManager.GetString("Ok_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zenmezo ist im Demomodus und kann nur bis zu 100 Lernende, 10 Kurse, 10 Aufgaben verwalten, es werden die erste Woche befüllt und Notizen nur für bis zu 3 Tage eingegeben werden können. Vollversion von Zenmezo freischalten, tippen Sie hier. ähnelt.
        /// </summary>
        public static string OnRestrictionMessage_Zenmezo_is_running_in_Demo_Mode__You_are_not_allowed_to_insert_additional_items__Please_buy_a_license_ {
            get {
                return ResourceManager.GetString("OnRestrictionMessage_Zenmezo_is_running_in_Demo_Mode__You_are_not_allowed_to_insert_additional_items__Please_buy_a_license_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zenmezo ist im Demomodus und kann nur bis zu 100 Lernende, 10 Kurse, 10 Aufgaben verwalten, es werden die erste Woche befüllt und Notizen nur für bis zu 3 Tage eingegeben werden können. Sie können noch {0} Lernende hinzufügen. Vollversion von Zenmezo freischalten, tippen Sie hier.
        ///   für jeweils einen Euro sind 5 Lernende hinzufügbar ähnelt.
        /// </summary>
        public static string OnRestrictionMessage_Zenmezo_is_running_in_Demo_Mode__You_can_insert_about___0___additional_items_ {
            get {
                return ResourceManager.GetString("OnRestrictionMessage_Zenmezo_is_running_in_Demo_Mode__You_can_insert_about___0___additional_items_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurs wird ausgewählt ähnelt.
        /// </summary>
        public static string OpenCourseManager_CommandContent {
            get {
                return ResourceManager.GetString("OpenCourseManager_CommandContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Optionen ähnelt.
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abwesenheiten ähnelt.
        /// </summary>
        public static string Options_Absences_Caption {
            get {
                return ResourceManager.GetString("Options_Absences_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank sichern ähnelt.
        /// </summary>
        public static string Options_Backup_Caption {
            get {
                return ResourceManager.GetString("Options_Backup_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cockpit ähnelt.
        /// </summary>
        public static string Options_Cockpit_Caption {
            get {
                return ResourceManager.GetString("Options_Cockpit_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschlecht (Anrede) ähnelt.
        /// </summary>
        public static string Options_Gender {
            get {
                return ResourceManager.GetString("Options_Gender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allgemein ähnelt.
        /// </summary>
        public static string Options_General_Caption {
            get {
                return ResourceManager.GetString("Options_General_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manche Zenmezo Versionen haben Probleme beim Drucken. Der Fehler lässt sich verhindern und bessert sich, wenn Sie dies hier einstellen. ähnelt.
        /// </summary>
        public static string Options_General_EOWorkaround_OwnProcessPrinting1 {
            get {
                return ResourceManager.GetString("Options_General_EOWorkaround_OwnProcessPrinting1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die aktivieren Sie dieses Feature, wenn Sie Zenmezo unter Windows 10, Windows 11 benutzen und dennoch mit Drucken ähnelt.
        /// </summary>
        public static string Options_General_EOWorkaround_OwnProcessPrinting2 {
            get {
                return ResourceManager.GetString("Options_General_EOWorkaround_OwnProcessPrinting2", resourceCulture);
            }
        }
    }
}
