using System;

namespace Zenmezo.DataAccess.DatabaseAccess
{
    /// <summary>
    /// Table and column names the entity mappings share, the model's fixed texts, and the fixed
    /// values of the unit of work: backup file names, the database password suffix and the
    /// synchronisation lock.
    /// </summary>
    public static class Constants
    {
        public static class TableNames
        {
            public const string Course = "s_Course";
            public const string Contact = "Contact";
            public const string ConfigItem = "ConfigItem";
            public const string CourseToPupil = "CourseToPupil";
            public const string DocumentInfo = "DocumentInfo";
        }

        public static class Columns
        {
            public const string CommonModified = "Modified";
            public const string CommonName = "Name";
            public const string CommonComment = "Comment";
            public const string ConfigItemValue = "Value";
            public const string CourseScale = "Scale";
            public const string CourseLastDateOfPeriod1 = "LastDateOfPeriod1";
            public const string CourseMarkSystemId = "MarkSystemConfigId";
            public const string CourseFirstDayOfSchoolYear = "FirstDayOfSchoolYear";
            public const string CourseLastDayOfSchoolYear = "LastDayOfSchoolYear";
            public const string CoursePassThrough = "CourseId";
            public const string PupilPassThrough = "PupilId";
            public const string ArchiveDate = "ArchiveDate";
        }

        public static class ModelErrorMessages
        {
            public const string InvalidEntityText = "(transient)";
        }

        public const string DatabasePasswordSuffix = "#zdb";

        public const string BackupDateTimeFormatString = "yyyy-MM-dd_HH-mm-ss";

        public const string BackupSeparatingSign = "_";

        public const string BackupFileExtension = ".bak";

        public const string BackupFilter = "*" + BackupFileExtension;

        /// <summary>
        /// Written into the synchronisation lock file; one value per running program.
        /// </summary>
        public static readonly Guid CurrentSessionLock = Guid.NewGuid();

        /// <summary>
        /// How long a foreign lock file counts as live after its last write.
        /// </summary>
        public const int SynchronizationIntervalInMinutes = 10;
    }
}
