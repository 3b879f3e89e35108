using Zenmezo.DataAccess.Properties;

namespace Zenmezo.DataAccess
{
    /// <summary>
    /// Texts of the unit of work: the synchronised tables (name and description, the descriptions
    /// from the Entity_* resources), progress labels from the SynchronizationProgress_* resources,
    /// and the error messages.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Keep each value exactly as written. The casing varies from table to table ("task",
        /// "teacher", "subject_area" next to "Pupil") and does not follow the constant's name.
        /// </summary>
        public const string TaskTableName = "task";
        public const string CourseToPupilTableName = "CourseToPupil";
        public const string PupilTableName = "Pupil";
        public const string NoteTableName = "Note";
        /// <summary>
        /// The two WeekScheduler names refer to the ScheduleItem and ScheduleTimeItem tables.
        /// </summary>
        public const string WeekSchedulerTableName = "ScheduleItem";
        public const string WeekSchedulerTimeTableName = "ScheduleTimeItem";
        public const string TeacherTableName = "teacher";
        public const string CertificationItemTableName = "CertificationItem";
        public const string GuardianTableName = "Guardian";
        public const string AbsenceTableName = "Absence";
        public const string TestItemTableName = "TestItem";
        /// <summary>
        /// This is const, so the referenced constant is copied in at compile time and the two names
        /// cannot drift apart.
        /// </summary>
        public const string CourseTableName = DatabaseAccess.Constants.TableNames.Course;
        public const string MarkSystemConfigTableName = "MarkSystemConfig";
        public const string MarkScaleTableName = "MarkScale";
        public const string SubjectAreaTableName = "subject_area";
        public const string AreaGroupTableName = "AreaGroup";
        public const string SubjectTableName = "subject";
        public const string MarkScaleTemplateTableName = "MarkScaleTemplate";
        public const string TestSetTableName = "TestSet";
        public const string CertificationItemConfigTableName = "CertificationItemConfig";
        public const string NoteTagTableName = "NoteTag";
        public const string AbsenceReasonTableName = "AbsenceReason";
        public const string ConfigItemTableName = "ConfigItem";
        public const string SeatingTableName = "SeatingPlanner";

        /// <summary>
        /// The descriptions are properties rather than constants, so each read goes to the
        /// resources and follows the resource culture in effect at that moment.
        /// </summary>
        public static string TaskTableNameDescription => Resources.Entity_Task;
        public static string CourseToPupilTableNameDescription => Resources.Entity_CourseToPupil;
        public static string PupilTableNameDescription => Resources.Entity_Pupil;
        public static string NoteTableNameDescription => Resources.Entity_Note;
        public static string WeekSchedulerTableNameDescription => Resources.Entity_ScheduleItem;
        public static string WeekSchedulerTimeTableNameDescription => Resources.Entity_ScheduleTimeItem;
        public static string TeacherTableNameDescription => Resources.Entity_Teacher;
        public static string CertificationItemTableNameDescription => Resources.Entity_CertificationItem;
        public static string GuardianTableNameDescription => Resources.Entity_Guardian;
        public static string AbsenceTableNameDescription => Resources.Entity_Absence;
        public static string TestItemTableNameDescription => Resources.Entity_TestItem;
        public static string CourseTableNameDescription => Resources.Entity_Course;
        public static string MarkSystemConfigTableNameDescription => Resources.Entity_MarkSystemConfig;
        public static string MarkScaleTableNameDescription => Resources.Entity_MarkScale;
        public static string SubjectAreaTableNameDescription => Resources.Entity_SubjectArea;
        public static string AreaGroupTableNameDescription => Resources.Entity_AreaGroup;
        public static string SubjectTableNameDescription => Resources.Entity_Subject;
        public static string MarkScaleTemplateTableNameDescription => Resources.Entity_MarkScaleTemplate;
        public static string TestSetTableNameDescription => Resources.Entity_TestSet;
        public static string CertificationItemConfigTableNameDescription => Resources.Entity_CertificationItemConfig;
        public static string NoteTagTableNameDescription => Resources.Entity_NoteTag;
        /// <summary>
        /// This one description is fixed English text, so it does not change with the resource
        /// language.
        /// </summary>
        public const string AbsenceReasonTableNameDescription = "Absence reasons";
        public static string ConfigItemTableNameDescription => Resources.Entity_ConfigItem;
        public static string SeatingTableNameDescription => Resources.Entity_SeatingPlanner;

        public static string Backup => Resources.Backup;
        /// <summary>
        /// These property names do not match their resources. SyncTablesQuote reads NewItems,
        /// SyncRowsQuote reads UpdatedItems and SyncValueQuote reads DeletedItems.
        /// </summary>
        public static string ASynchronizingDot => Resources.SynchronizationProgress_Synchronizing;
        public static string Done => Resources.SynchronizationProgress_Success;
        public static string Error => Resources.SynchronizationProgress_Failure;
        public static string SyncTablesQuote => Resources.SynchronizationProgress_NewItems;
        public static string SyncRowsQuote => Resources.SynchronizationProgress_UpdatedItems;
        public static string SyncValueQuote => Resources.SynchronizationProgress_DeletedItems;
        public static string SyncErrorDbVersions => Resources.UnitOfWork_LocalDbNeedsUpdate;

        /// <summary>
        /// On an empty SchemaInfo table, MAX returns one row holding NULL rather than no rows.
        /// </summary>
        public const string SQLGetDatabaseVersion = "SELECT MAX(Version) FROM SchemaInfo";
        public const string LocalDatabaseNotConfigured = "The local database has not been configured.";
        public const string TheLocalDatabaseConnectionHasNotBeenInitializedInTheUnitOfWorkClass = "The local database connection has not been initialized in the unit of work.";
        public const string TheRemoteConnectionStringHasBeenInitializedInTheUnitOfWorkClass = "The remote connection string has not been initialized in the unit of work.";
        public const string TheDatabasePathCannotBeNull = "The database path cannot be empty.";
        public const string TheSqlCommandCanNotBeEmpty = "The SQL command cannot be empty.";
        public const string TheLocalDatabaseNotFoundOrPasswordHasBeenChanged = "The local database was not found or its password has been changed.";
        public const string ThePathToTheDatabaseFileIsNotSpecifiedProperlyAndSaveCanNotBeExecuted = "The path to the database file is not specified properly; the backup cannot be made.";
        /// <summary>
        /// {0} takes the backup's source and {1} its target. Passing fewer than two arguments to
        /// string.Format makes it throw.
        /// </summary>
        public const string BackupFromOutPutTo = "The backup from {0} to {1} failed.";
        public const string ElementsMissingForSynchronization = "The local or the remote database is not configured for synchronisation.";
    }

    /// <summary>
    /// Messages of the backup and synchronisation-lock jobs, from the resources that hold them.
    /// </summary>
    internal static class BackupAndSyncLockMessages
    {
        /// <summary>
        /// The automatic-backup messages are fixed English constants. Only the three properties
        /// below come from the resources.
        /// </summary>
        public const string AutoBackupChecking = "Automatic backup: checking.";
        public const string AutoBackupEnabled = "Automatic backup is enabled.";
        public const string AutoBackupDue = "Automatic backup is due.";
        public const string AutoBackupCheckFinished = "Automatic backup: check finished.";
        public const string AutoBackupDisabled = "Automatic backup is disabled.";
        public static string BackupStarted => Resources.Message_Database_backup_is_started_now____;
        public static string BackupFinished => Resources.Message_Database_backup_is_finished_;
        public static string AnotherSyncRunning => Resources.Error_Another_Sync_Running_Please_Wait;
    }
}
