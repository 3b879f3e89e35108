using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;
using Zenmezo.Theme.ProgressWindow;
using LinqToDB.Data;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using log4net;
using LinqToDB.DataProvider.SQLite;
using Zenmezo.DataAccess.Messages;
using Singletons;
using static Singletons.EmbeddedStringReader;
using AppSettings = Zenmezo.DataAccess.Properties.Settings;
using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;

namespace Zenmezo.DataAccess {
    /// <summary>
    /// Unit of work with support for multiple repositories with a single data context
    /// </summary>
    public class UnitOfWork: IDisposable {
        /// <summary>
        /// Stores the task repository for accessing the log tasks in the database
        /// </summary>
        TaskRepository _taskRepository;

        /// <summary>
        /// Stores the course to pupil repository for accessing the course to pupil assigment in the database
        /// </summary>
        CourseToPupilRepository _courseToPupilRepository;

        /// <summary>
        /// Stores the pupil repository for accessing the pupils in the database
        /// </summary>
        PupilRepository _pupilRepository;

        /// <summary>
        /// Stores the note repository for accessing the notes in the database
        /// </summary>
        NoteRepository _noteRepository;

        /// <summary>
        /// Stores the week scheduler repository for accessing the week schedulers in the database
        /// </summary>
        WeekSchedulerRepository _weekSchedulerRepository;

        /// <summary>
        /// Stores the week scheduler time repository for accessing the week scheduler times in the database
        /// </summary>
        WeekSchedulerTimeRepository _weekSchedulerTimeRepository;

        /// <summary>
        /// Stores the teacher repository for accessing the teachers in the database
        /// </summary>
        TeacherRepository _teacherRepository;

        /// <summary>
        /// Stores the certification item repository for accessing the certification items in the database
        /// </summary>
        CertificationItemRepository _certificationItemRepository;

        /// <summary>
        /// Stores the guardian repository for accessing the guardians in the database
        /// </summary>
        GuardianRepository _guardianRepository;

        /// <summary>
        /// Stores the absence repository for accessing the absences in the database
        /// </summary>
        AbsenceRepository _absenceRepository;

        /// <summary>
        /// Stores the test item repository for accessing the test items in the database
        /// </summary>
        TestItemRepository _testItemRepository;

        /// <summary>
        /// Stores the course repository for accessing the courses in the database
        /// </summary>
        CourseRepository _courseRepository;

        /// <summary>
        /// Stores the mark system config repository for accessing the mark system configs in the database
        /// </summary>
        MarkSystemConfigRepository _markSystemConfigRepository;

        /// <summary>
        /// Stores the mark scale repository for accessing the mark scales in the database
        /// </summary>
        MarkScaleRepository _markScaleRepository;

        /// <summary>
        /// Stores the subject area repository for accessing the subject areas in the database
        /// </summary>
        SubjectAreaRepository _subjectAreaRepository;

        /// <summary>
        /// Stores the area group repository for accessing the area groups in the database
        /// </summary>
        AreaGroupRepository _areaGroupRepository;

        /// <summary>
        /// Stores the subject repository for accessing the subjects in the database
        /// </summary>
        SubjectRepository _subjectRepository;

        /// <summary>
        /// Stores the grading mark scale template repository for accessing the grading mark scale templates in the database
        /// </summary>
        MarkScaleTemplateRepository _markScaleTemplateRepository;

        /// <summary>
        /// Stores the test set repository for accessing the test sets in the database
        /// </summary>
        TestSetRepository _testSetRepository;

        /// <summary>
        /// Stores the certification item config repository for accessing the certification item configs in the database
        /// </summary>
        CertificationItemConfigRepository _certificationItemConfigRepository;

        /// <summary>
        /// Stores the note tag repository for accessing the note tags in the database
        /// </summary>
        NoteTagRepository _noteTagRepository;

        /// <summary>
        /// Stores the absence reason repository for accessing the absence reasons in the database
        /// </summary>
        AbsenceReasonRepository _absenceReasonRepository;

        /// <summary>
        /// Stores the config item repository for accessing the config items in the database
        /// </summary>
        ConfigItemRepository _configItemRepository;

        /// <summary>
        /// Stores the seating repository for accessing the seatings in the database
        /// </summary>
        SeatingRepository _seatingRepository;

        /// <summary>
        /// Stores the amount of tables to synchronize
        /// </summary>
        int _totalTableSyncCount;

        /// <summary>
        /// Stores the amount of rows to synchronize
        /// </summary>
        int _totalRowSyncCount;

        /// <summary>
        /// Stores the amount of values to synchronize
        /// </summary>
        int _totalValueSyncCount;

        /// <summary>
        /// Stores the amount by which the progress grows with each progress report
        /// </summary>
        double _totalProgressCount;

        /// <summary>
        /// Gets or sets the current progress in percent of the synchronization process
        /// </summary>
        double _syncProgressPercent;

        /// <summary>
        /// Stores the reference to the synchronization progress report object
        /// </summary>
        IProgress<ProgressMessage> _syncProgressReporter;

        /// <summary>
        /// Stores the current count of synchronized rows
        /// </summary>
        int _actRowCount;

        /// <summary>
        /// Stores the current count of synchronized values
        /// </summary>
        int _actValueCount;

        /// <summary>
        /// Stores the current count of synchronized tables
        /// </summary>
        int _actTableCount;

        /// <summary>
        /// Stores the remote database lock path
        /// </summary>
        static string _remoteDatabaseLockPath;

        /// <summary>
        /// Stores the time check interval in miliseconds
        /// </summary>
        readonly int _timeCheckInterval;

        /// <summary>
        /// Stores the temporary data path
        /// </summary>
        static string _temporaryDataPath;

        /// <summary>
        /// Stores the connection string to the database once it is initialized
        /// </summary>
        static string _connectionString;

        /// <summary>
        /// Stores the data connection
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        private DataConnection _dataConnection;

        /// <summary>
        /// Stores the data connection to the remote database
        /// </summary>
        private DataConnection _remoteDataConnection;

        /// <summary>
        /// Stores the remote database path
        /// </summary>
        static string _remoteDatabasePath;

        /// <summary>
        /// Stores the maximum progress in percent of the synchronization process
        /// </summary>
        private const double SyncMaxProgressPercent = 100d;

        /// <summary>
        /// Signals running threads to stop when the application exits
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static volatile bool SignalStopThreadsOnExit;

        /// <summary>
        /// Stores the database password
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static string DatabasePassword;

        /// <summary>
        /// Stores the remote connection string
        /// </summary>
        static string _remoteConnectionString;

        /// <summary>
        /// Stores whether the login is valid or not
        /// </summary>
        static bool _isLoginValid;

        /// <summary>
        /// Stores the remote database password
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static string RemoteDatabasePassword;

        /// <summary>
        /// Stores the database password as entered in the user interface
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static string UiDatabasePassword;

        /// <summary>
        /// Stores if the check system time, could actually be checked
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static bool CouldTimeBeChecked;

        /// <summary>
        /// Stores if the system time is correct
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static bool IsSystemTimeCorrect;

        readonly ILog _logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Represents the unit of work
        /// </summary>
        public UnitOfWork() {
            // 30 seconds expressed as 30000 milliseconds. This is how long LockDatabase waits
            // after writing the lock file.
            _timeCheckInterval = (int)TimeSpan.FromSeconds(30).TotalMilliseconds;

            // Without a configured connection string no local connection is opened. The
            // DataConnection property then throws on first use.
            if (_connectionString != null) {
                _dataConnection = SQLiteTools.CreateDataConnection(_connectionString);
            }
        }

        /// <summary>
        /// Makes a unit of work; the migrator's name for the constructor.
        /// </summary>
        public static UnitOfWork CreateTransient() => new UnitOfWork();

        /// <summary>
        /// The one local connection, under the names the repositories and migrations use.
        /// </summary>
        public DataConnection GetDBContext() => DataConnection;

        public DataConnection Connection => DataConnection;

        public DataConnection Db => DataConnection;

        public DataConnection GetMigrationDBL() => DataConnection;

        public DataConnection GetLinqToDbConnection() => DataConnection;

        public UnitOfWork ConnectionProvider => this;

        public UnitOfWork Database => this;

        public UnitOfWork DbConnectionFactory => this;

        /// <summary>
        /// A further connection to the same local database, for callers that dispose theirs.
        /// </summary>
        public DataConnection CreateDataConnection() => SQLiteTools.CreateDataConnection(ConnectionString);

        /// <summary>
        /// Set while the local database is opened from the copy in the synchronisation directory.
        /// </summary>
        public static readonly Flag OpenLocalDbFromSyncFile = new Flag();

        public class Flag {
            public bool Value { get; private set; }

            public void SetValue(bool value) => Value = value;
        }

        /// <summary>
        /// True when a remote database is configured, its file exists and it opens.
        /// </summary>
        public bool HasRemoteDatabase() {
            return !string.IsNullOrEmpty(_remoteDatabasePath) && File.Exists(_remoteDatabasePath) && TestRemoteConnection();
        }

        /// <summary>
        /// Waits while another program holds a live synchronisation lock on the shared directory.
        /// </summary>
        public static void WaitIfReportingOnServer() {
            while (!string.IsNullOrEmpty(_remoteDatabaseLockPath) && File.Exists(_remoteDatabaseLockPath)
                   && File.GetLastWriteTime(_remoteDatabaseLockPath).AddMinutes(Constants.SynchronizationIntervalInMinutes) > DateTime.Now
                   && File.ReadAllText(_remoteDatabaseLockPath) != Constants.CurrentSessionLock.ToString()) {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Gets the remote database connection string
        /// </summary>
        public static string RemoteConnectionString {
            get {
                return _remoteConnectionString;
            }

            private set {
                _remoteConnectionString = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the login is valid or not
        /// </summary>
        public static bool IsLoginValid {
            get {
                return _isLoginValid;
            }

            set {
                _isLoginValid = value;
            }
        }

        /// <summary>
        /// Gets the connection string to the database file
        /// </summary>
        public static string ConnectionString {
            get {
                // The connection string is only set by ConfigureDatabaseConnection. Reading it
                // earlier throws.
                if (_connectionString == null) {
                    throw new InvalidOperationException(Strings.LocalDatabaseNotConfigured);
                }

                return _connectionString;
            }
        }

        /// <summary>
        /// Gets or sets the configured automatic backup file path
        /// </summary>
        public static string AutoBackupFilePath
        {
            get
            {
                return AppSettings.Default.AutoBackupFilePath;
            }

            set
            {
                AppSettings.Default.AutoBackupFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the configured automatic backup interval
        /// </summary>
        public static int AutoBackupInterval
        {
            get
            {
                return AppSettings.Default.AutoBackupInterval;
            }

            set
            {
                AppSettings.Default.AutoBackupInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the AutoBackupFilePath should aka must be used or not
        /// </summary>
        public static bool IsAutoBackupEnabled
        {
            get
            {
                return AppSettings.Default.IsAutoBackupEnabled;
            }

            set
            {
                AppSettings.Default.IsAutoBackupEnabled = value;
            }
        }

        /// <summary>
        /// Gets the database connection
        /// </summary>
        public DataConnection DataConnection {
            get {
                if (_dataConnection == null) {
                    throw new InvalidOperationException(Strings.TheLocalDatabaseConnectionHasNotBeenInitializedInTheUnitOfWorkClass);
                }

                return _dataConnection;
            }
        }

        /// <summary>
        /// Gets the data connection to the remote database
        /// </summary>
        public DataConnection RemoteDataConnection {
            get {
                if (string.IsNullOrEmpty(RemoteConnectionString)) {
                    throw new InvalidOperationException(Strings.TheRemoteConnectionStringHasBeenInitializedInTheUnitOfWorkClass);
                }

                // The remote connection is opened lazily on first access and reused until Dispose.
                return _remoteDataConnection ?? (_remoteDataConnection = SQLiteTools.CreateDataConnection(RemoteConnectionString));
            }
        }

        /// <summary>
        /// Gets the table name to resource string
        /// </summary>
        /// <value>The table name to resource string.</value>
        public Dictionary<string, string> TableNameToResourceString
        {
            get
            {
                // A new dictionary is built on every access. The keys are table names and the
                // values are the descriptions shown in the progress text.
                return new Dictionary<string, string>
                                {
                                       { Strings.TaskTableName, Strings.TaskTableNameDescription },
                                       { Strings.CourseToPupilTableName, Strings.CourseToPupilTableNameDescription },
                                       { Strings.PupilTableName, Strings.PupilTableNameDescription },
                                       { Strings.NoteTableName, Strings.NoteTableNameDescription },
                                       { Strings.WeekSchedulerTableName, Strings.WeekSchedulerTableNameDescription },
                                       { Strings.WeekSchedulerTimeTableName, Strings.WeekSchedulerTimeTableNameDescription },
                                       { Strings.TeacherTableName, Strings.TeacherTableNameDescription },
                                       { Strings.CertificationItemTableName, Strings.CertificationItemTableNameDescription },
                                       { Strings.GuardianTableName, Strings.GuardianTableNameDescription },
                                       { Strings.AbsenceTableName, Strings.AbsenceTableNameDescription },
                                       { Strings.TestItemTableName, Strings.TestItemTableNameDescription },
                                       { Strings.CourseTableName, Strings.CourseTableNameDescription },
                                       { Strings.MarkSystemConfigTableName, Strings.MarkSystemConfigTableNameDescription },
                                       { Strings.MarkScaleTableName, Strings.MarkScaleTableNameDescription },
                                       { Strings.SubjectAreaTableName, Strings.SubjectAreaTableNameDescription },
                                       { Strings.AreaGroupTableName, Strings.AreaGroupTableNameDescription },
                                       { Strings.SubjectTableName, Strings.SubjectTableNameDescription },
                                       { Strings.MarkScaleTemplateTableName, Strings.MarkScaleTemplateTableNameDescription },
                                       { Strings.TestSetTableName, Strings.TestSetTableNameDescription },
                                       { Strings.CertificationItemConfigTableName, Strings.CertificationItemConfigTableNameDescription }, 
                                       { Strings.NoteTagTableName, Strings.NoteTagTableNameDescription },
                                       { Strings.AbsenceReasonTableName, Strings.AbsenceReasonTableNameDescription },
                                       { Strings.ConfigItemTableName, Strings.ConfigItemTableNameDescription },       
                                       { Strings.SeatingTableName, Strings.SeatingTableNameDescription } };
            }
        }

        /// <summary>
        /// Configures the local database connection
        /// </summary>
        /// <param name="databasePath">The database path</param>
        /// <param name="databasePassword">The database password</param>
        public static void ConfigureDatabaseConnection(string databasePath, string databasePassword) {
            if (string.IsNullOrEmpty(databasePath)) {
                throw new Exception(Strings.TheDatabasePathCannotBeNull);
            }

            _temporaryDataPath = databasePath;
            UiDatabasePassword = databasePassword;
            // The stored password is the entered one with the constant suffix appended.
            // UiDatabasePassword keeps the text as entered.
            DatabasePassword = CreateDatabasePassword(databasePassword);
            _connectionString = CreateDataConnectionString(databasePath, DatabasePassword);
        }

        /// <summary>
        /// Configures the remote database connection
        /// </summary>
        /// <param name="synchronizationDirectory">The synchronization directory</param>
        /// <param name="databasePath">The database path</param>
        /// <param name="databasePassword">The database password</param>
        public static void ConfigureRemoteDatabaseConnection(string synchronizationDirectory, string databasePath, string databasePassword) {
            if (string.IsNullOrEmpty(databasePath)) {
                throw new Exception(Strings.TheDatabasePathCannotBeNull);
            }

            _remoteDatabasePath = databasePath;
            RemoteDatabasePassword = CreateDatabasePassword(databasePassword);
            // The lock file lives in the synchronization directory, so every instance that shares
            // that directory sees the same lock.
            _remoteDatabaseLockPath = Path.Combine(synchronizationDirectory, Paths.LockFileExtension);
            RemoteConnectionString = CreateDataConnectionString(databasePath, RemoteDatabasePassword);
        }

        /// <summary>
        /// Query if 'fileName' is valid backup
        /// </summary>
        /// <param name="fileName">Filename of the file.</param>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if backup valid; otherwise, <c>false</c>.</returns>
        public static bool IsBackupValid(string fileName, string password) {
            bool result = true;
            // The password is suffixed the same way as in ConfigureDatabaseConnection. Without
            // that, a backup made with the same entered password could not be opened.
            DataConnection backup = SQLiteTools.CreateDataConnection(CreateDataConnectionString(fileName,
                                                               CreateDatabasePassword(password)));
            try {
                // The probe query against the Log table fails on a wrong password, a missing table
                // or a file that is not a database. Any exception is reported as an invalid
                // backup.
                backup.Execute("Select Count(*) From Log");
                result = true;
            } catch  {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Releases unmanaged resources
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]

        public void Dispose() {
            _dataConnection?.Dispose();
            _dataConnection = null;
            _remoteDataConnection?.Dispose();
            _remoteDataConnection = null;
            // Dispose also saves the application settings, so changes made through the auto-backup
            // properties persist when a unit of work is disposed.
            AppSettings.Default.Save();
        }

        /// <summary>
        /// Gets a generic repository
        /// </summary>
        /// <typeparam name="T">The object type for which to return a repository</typeparam>
        /// <returns>The repository for type T</returns>
        public IRepository<T> GetRepository<T>() where T: EntityBaseWithGenericId<Guid, T> {
            // A new repository is created on every call. The named repository properties below
            // cache theirs per unit of work instead.
            return new Repository<T>(this);
        }

        /// <summary>
        /// Gets the task repository
        /// </summary>
        public TaskRepository TaskRepository => _taskRepository ?? (_taskRepository = new TaskRepository(this));

        /// <summary>
        /// Gets the course to pupil repository
        /// </summary>
        public CourseToPupilRepository CourseToPupilRepository => _courseToPupilRepository ??
                                                                  (_courseToPupilRepository =
                                                                   new CourseToPupilRepository(this));

        /// <summary>
        /// Gets the pupil repository
        /// </summary>
        public PupilRepository PupilRepository => _pupilRepository ?? (_pupilRepository = new PupilRepository(this));

        /// <summary>
        /// Gets the note repository
        /// </summary>
        public NoteRepository NoteRepository => _noteRepository ?? (_noteRepository = new NoteRepository(this));

        /// <summary>
        /// Gets the week scheduler repository
        /// </summary>
        public WeekSchedulerRepository WeekSchedulerRepository => _weekSchedulerRepository ??
                                                                 (_weekSchedulerRepository =
                                                                  new WeekSchedulerRepository(this));

        public WeekSchedulerRepository ScheduleItemRepository => WeekSchedulerRepository;

        /// <summary>
        /// Gets the week scheduler time repository
        /// </summary>
        public WeekSchedulerTimeRepository WeekSchedulerTimeRepository => _weekSchedulerTimeRepository ??
                                                                         (_weekSchedulerTimeRepository =
                                                                          new WeekSchedulerTimeRepository(this));

        /// <summary>
        /// Gets the teacher repository
        /// </summary>
        public TeacherRepository TeacherRepository => _teacherRepository ?? (_teacherRepository = new TeacherRepository(this));

        /// <summary>
        /// Gets the certification item repository
        /// </summary>
        public CertificationItemRepository CertificationItemRepository => _certificationItemRepository ??
                                                                         (_certificationItemRepository =
                                                                          new CertificationItemRepository(this));

        /// <summary>
        /// Gets the guardian repository
        /// </summary>
        public GuardianRepository GuardianRepository => _guardianRepository ??
                                                        (_guardianRepository = new GuardianRepository(this));

        /// <summary>
        /// Gets the absence repository
        /// </summary>
        public AbsenceRepository AbsenceRepository => _absenceRepository ?? (_absenceRepository = new AbsenceRepository(this));

        /// <summary>
        /// Gets the test item repository
        /// </summary>
        public TestItemRepository TestItemRepository => _testItemRepository ??
                                                        (_testItemRepository = new TestItemRepository(this));

        /// <summary>
        /// Gets the course repository
        /// </summary>
        public CourseRepository CourseRepository => _courseRepository ?? (_courseRepository = new CourseRepository(this));

        /// <summary>
        /// Gets the mark system config repository
        /// </summary>
        public MarkSystemConfigRepository MarkSystemConfigRepository => _markSystemConfigRepository ??
                                                                       (_markSystemConfigRepository =
                                                                        new MarkSystemConfigRepository(this));

        /// <summary>
        /// Gets the mark scale repository
        /// </summary>
        public MarkScaleRepository MarkScaleRepository => _markScaleRepository ??
                                                          (_markScaleRepository = new MarkScaleRepository(this));

        /// <summary>
        /// Gets the subject area repository
        /// </summary>
        public SubjectAreaRepository SubjectAreaRepository => _subjectAreaRepository ??
                                                              (_subjectAreaRepository =
                                                               new SubjectAreaRepository(this));

        /// <summary>
        /// Gets the area group repository
        /// </summary>
        public AreaGroupRepository AreaGroupRepository => _areaGroupRepository ??
                                                          (_areaGroupRepository = new AreaGroupRepository(this));

        /// <summary>
        /// Gets the subject repository
        /// </summary>
        public SubjectRepository SubjectRepository => _subjectRepository ?? (_subjectRepository = new SubjectRepository(this));

        /// <summary>
        /// Gets the mark scale template repository
        /// </summary>
        public MarkScaleTemplateRepository MarkScaleTemplateRepository => _markScaleTemplateRepository ??
                                                                         (_markScaleTemplateRepository =
                                                                          new MarkScaleTemplateRepository(this));

        /// <summary>
        /// Gets the test set repository
        /// </summary>
        public TestSetRepository TestSetRepository => _testSetRepository ?? (_testSetRepository = new TestSetRepository(this));

        /// <summary>
        /// Gets the certification item config repository
        /// </summary>

        public CertificationItemConfigRepository CertificationItemConfigRepository => _certificationItemConfigRepository ??
                                                                                      (_certificationItemConfigRepository = new CertificationItemConfigRepository(this));

        /// <summary>
        /// Gets the note tag repository
        /// </summary>
        public NoteTagRepository NoteTagRepository => _noteTagRepository ?? (_noteTagRepository = new NoteTagRepository(this));

        /// <summary>
        /// Gets the absence reason repository
        /// </summary>
        public AbsenceReasonRepository AbsenceReasonRepository => _absenceReasonRepository ?? (_absenceReasonRepository = new AbsenceReasonRepository(this));

        /// <summary>
        /// Gets the config item repository
        /// </summary>
        public ConfigItemRepository ConfigItemRepository => _configItemRepository ??
                                                            (_configItemRepository = new ConfigItemRepository(this));

        /// <summary>
        /// Gets the seating repository
        /// </summary>
        public SeatingRepository SeatingRepository => _seatingRepository ?? (_seatingRepository = new SeatingRepository(this));

        /// <summary>
        /// Executes the SQL statement against the local or remote database to get the number of affected rows.
        /// </summary>
        /// <param name="databaseType">Determines whether the statement should be executed on the local or remote database</param>
        /// <param name="sql">THe sql statement</param>
        /// <returns>The number of affected rows</returns>
        public int ExecuteSql(DatabaseType databaseType, string sql) {
            if (string.IsNullOrEmpty(sql)) {
                throw new ArgumentNullException(nameof(sql), Strings.TheSqlCommandCanNotBeEmpty);
            }

            // Any database type other than Local or Remote returns -1 without running the
            // statement.
            if (databaseType == DatabaseType.Local) {
                return DataConnection.Execute(sql);
            }

            if (databaseType == DatabaseType.Remote) {
                return RemoteDataConnection.Execute(sql);
            }

            return -1;
        }

        /// <summary>
        /// Executes the SQL statement against the local database to get the single value
        /// </summary>
        /// <typeparam name="T">The object type</typeparam>
        /// <param name="databaseType">Determines whether the statement should be executed on the local or remote database</param>
        /// <param name="sql">The sql statement</param>
        /// <returns>The result of the statement</returns>
        public T ExecuteSql<T>(DatabaseType databaseType, string sql) {
            if (string.IsNullOrEmpty(sql)) {
                throw new ArgumentNullException(nameof(sql), Strings.TheSqlCommandCanNotBeEmpty);
            }

            // Any database type other than Local or Remote returns default(T) without running the
            // statement.
            if (databaseType == DatabaseType.Local) {
                return DataConnection.Execute<T>(sql);
            }

            if (databaseType == DatabaseType.Remote) {
                return RemoteDataConnection.Execute<T>(sql);
            }

            return default(T);
        }

        /// <summary>
        /// Executes a batch of statements that are separated by GO lines
        /// </summary>
        /// <param name="databaseType">The database type</param>
        /// <param name="sql">The sql statement</param>
        public void ExecuteBatchNonQuery(DatabaseType databaseType, string sql) {
            // Lines are split on CRLF or LF and joined again with CRLF. A line counts as a
            // separator when, trimmed and upper-cased, it equals GO, so " go " also splits.
            var actual = string.Empty;
            var result = sql.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            for (var idx = 0; idx <= result.Length - 1; idx += 1) {
                var value = result[idx];
                if (value.ToUpperInvariant().Trim() == "GO") {
                    // Consecutive GO lines or blank chunks send nothing to the database.
                    if (!string.IsNullOrWhiteSpace(actual)) {
                        ExecuteSql(databaseType, actual);
                        actual = string.Empty;
                    }
                } else {
                    actual += $"{value}\r\n";
                }
            }

            // A trailing chunk without a closing GO is still executed.
            if (!string.IsNullOrWhiteSpace(actual)) {
                ExecuteSql(databaseType, actual);
            }
        }

        /// <summary>
        /// Handles database exceptions
        /// </summary>     
        public void HandleDatabaseException() {
            bool isLocalConnectionValid;
            // The new unit of work is disposed right away, which saves the settings. The test
            // itself uses this instance's connection.
            using (var unitOfWork = new UnitOfWork()) {
                isLocalConnectionValid = TestLocalConnection();
            }

            if (!isLocalConnectionValid) {
                MessageBox.Show(Strings.TheLocalDatabaseNotFoundOrPasswordHasBeenChanged, Strings.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                // A failed local connection test ends the process with exit code 1 after the
                // message box closes.
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Query if the local database connection is valid
        /// </summary>
        /// <returns><c>true</c> if local database connection valid; otherwise, <c>false</c>.</returns>
        public bool TestLocalConnection() {
            return TestConnection(DataConnection);
        }

        /// <summary>
        /// Query if the remote database connection is valid
        /// </summary>
        /// <returns><c>true</c> if valid remote database connection; otherwise, <c>false</c>.</returns>
        public bool TestRemoteConnection() {
            return TestConnection(RemoteDataConnection);
        }

        /// <summary>
        /// Query if 'dataConnection' is valid database connection
        /// </summary>
        /// <param name="dataConnection">The data connection.</param>
        /// <returns><c>true</c> if valid database connection; otherwise, <c>false</c>.</returns>
        bool TestConnection(DataConnection dataConnection) {
            bool result = true;
            try {
                // This is the same Log probe used by IsBackupValid. Any exception is logged and
                // reported as an invalid connection.
                dataConnection.Execute("Select Count(*) From Log");
                result = true;
            } catch (Exception ex) {
                _logger.Error(ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Does a backup of the database and save a copy on the specified location
        /// </summary>
        /// <param name="dbTargetFileName">The database target file name</param>
        public void DoBackup(string dbTargetFileName) {
            if (string.IsNullOrWhiteSpace(Paths.DataDirectory) || string.IsNullOrWhiteSpace(dbTargetFileName)) {
                var message = Strings.ThePathToTheDatabaseFileIsNotSpecifiedProperlyAndSaveCanNotBeExecuted;
                _logger.Error(message);
                throw new Exception(message);
            }

            // The configured database is the one copied.
            string dbSourceFilename = _temporaryDataPath ?? Paths.DatabasePath;
           
            DoBackup(dbSourceFilename, dbTargetFileName);
        }

        /// <summary>
        /// Gets the the filename of the database source and stores it on the target filename.
        /// Both specified using fullpath.
        /// </summary>
        /// <param name="dbSourceFileName">The database source file name</param>
        /// <param name="dbTargetFileName">The database target file name</param>
        public void DoBackup(string dbSourceFileName, string dbTargetFileName) {
            try {
                // An existing target file is overwritten. Failures are logged and rethrown with
                // both paths, keeping the original as the inner exception.
                File.Copy(dbSourceFileName, dbTargetFileName, true);
            } catch (Exception ex) {
                _logger.Error(ex.Message);
                throw new Exception(string.Format(Strings.BackupFromOutPutTo, dbSourceFileName, dbTargetFileName),
                                    ex);
            }
        }

        /// <summary>
        /// Gets the local database version if available
        /// </summary>
        /// <returns>The version as long</returns>
        public long GetDatabaseVersion() {
            return ExecuteSql<long>(DatabaseType.Local, Strings.SQLGetDatabaseVersion);
        }

        /// <summary>
        /// Gets the remote database version if available
        /// </summary>
        /// <returns>The version as long</returns>
        public long GetRemoteDatabaseVersion()
        {
            try
            {
                return ExecuteSql<long>(DatabaseType.Remote, Strings.SQLGetDatabaseVersion);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                // Errors are logged and 0 is returned so that CheckDatabaseVersionEquality can
                // still proceed.
                return 0;
            }
        }

        /// <summary>
        /// Creates the database password.
        /// </summary>
        /// <param name="databasePassword">The database password.</param>
        /// <returns>Returns the database password</returns>
        public static string CreateDatabasePassword(string databasePassword) {
            string passwordSuffix = Constants.DatabasePasswordSuffix;
            var dbPassword = new StringBuilder();
            dbPassword.Append(databasePassword);
            dbPassword.Append(passwordSuffix);

            return dbPassword.ToString();
        }

        private static string CreateDataConnectionString(string dataSource, string password)
        {
            return new SQLiteConnectionStringBuilder
                                      {
                                          DataSource = dataSource,
                                          Version = 3,
                                          Password = password,
                                          DateTimeKind = DateTimeKind.Utc
                                      }.ToString();
        }

        /// <summary>
        /// Backs up the database before a restore
        /// </summary>
        /// <returns>True if the backup was successful</returns>
        public bool BackupBeforeRestore() {
            string fileName = $"{DateTime.Now.ToString(Constants.BackupDateTimeFormatString)}{Constants.BackupSeparatingSign}{Paths.DatabaseName}{Constants.BackupFileExtension}";
            string target = Path.Combine(Paths.BackupDirectory, fileName);

            try {
                // The copy overwrites an existing file of the same name. Failure is reported
                // through the return value instead of an exception.
                File.Copy(_temporaryDataPath ?? Paths.DatabasePath, target, true);
                return true;
            } catch (Exception ex) {
                _logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Does a backup in the specified directory if necessary.
        /// The precondition is that a auto backup directory should created and a backup has not already been made in the current day.
        /// This method can be invoked from another processes if necessary.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1806", Justification = "We know how to handle the result.")]
        [SuppressMessage("Microsoft.Performance", "CA1822", Justification = "It is nonsense to make that method static.")]

        public void DoAutoBackup() {
            _logger.Info(BackupAndSyncLockMessages.AutoBackupChecking);
            if (IsAutoBackupEnabled) {
                _logger.Info(BackupAndSyncLockMessages.AutoBackupEnabled);
                var lastCheck = AppSettings.Default.LastAutoBackup;
                // Only whole days are compared. For example, with an interval of 7 and a last
                // check on day D, the backup runs on any call from day D + 7 onward. An interval
                // of 0 runs on every call.
                lastCheck = lastCheck.Date;
                var isBackupDue = lastCheck.AddDays(AutoBackupInterval) <= DateTime.Today;
                if (isBackupDue) {
                    _logger.Info(BackupAndSyncLockMessages.AutoBackupDue);
                    // Without a usable configured directory the backup goes to the backup directory.
                    var backupDirectory = AutoBackupFilePath;
                    if (string.IsNullOrWhiteSpace(AutoBackupFilePath) || !Directory.Exists(AutoBackupFilePath)) {
                        Directory.CreateDirectory(Paths.BackupDirectory);
                        backupDirectory = Paths.BackupDirectory;
                    }

                    var filePath = string.Empty;
                    using (var backupManager = new UnitOfWork()) {
                        
                        // The file name combines the current time in the backup format, the
                        // separating sign, the database name and the backup extension.
                        filePath = Path.Combine(backupDirectory,
                                                            DateTime.Now.ToString(Constants.BackupDateTimeFormatString) +
                                                            Constants.BackupSeparatingSign +
                                                            Paths.DatabaseName + Constants.BackupFileExtension);

                        backupManager.DoBackup(filePath);
                    }

                    // The check date is updated only after DoBackup returned. A failed backup
                    // throws before this line, so it is retried on the next call.
                    AppSettings.Default.LastAutoBackup = DateTime.Today;
                }
            } else {
                _logger.Info(BackupAndSyncLockMessages.AutoBackupDisabled);
            }
            _logger.Info(BackupAndSyncLockMessages.AutoBackupCheckFinished);
        }

        /// <summary>
        /// Switch the UI to a file dialog and let the user decide where to save the backup file
        /// </summary>
        public void CreateBackup(string initialDirectory = null) {
            using (var backupManager = new UnitOfWork()) {
                var fileName =
                    $"{DateTime.Now.ToString(Constants.BackupDateTimeFormatString)}{Constants.BackupSeparatingSign}{Paths.DatabaseName}{Constants.BackupFileExtension}";

                var saveFileDialog = new Microsoft.Win32.SaveFileDialog();

                if (!string.IsNullOrWhiteSpace(initialDirectory)) {
                    saveFileDialog.InitialDirectory = initialDirectory;
                } else if (AutoBackupFilePath != null) {
                    saveFileDialog.InitialDirectory = AutoBackupFilePath;
                }

                saveFileDialog.FileName = fileName;
                saveFileDialog.DefaultExt = Constants.BackupFileExtension;
                saveFileDialog.Filter = $@"Database files ({Constants.BackupFilter})|{Constants.BackupFilter}";

                if (saveFileDialog.ShowDialog() == true) {
                    var backupFilePath = saveFileDialog.FileName;
                    if (!string.IsNullOrWhiteSpace(backupFilePath)) {
                        // The info messages bracket the copy. An exception from DoBackup leaves
                        // only the first message sent and shows no message box.
                        Messenger.Default.Send(new InfoMessage(BackupAndSyncLockMessages.BackupStarted, InfoMessageType.Author));
                        backupManager.DoBackup(backupFilePath);
                        Messenger.Default.Send(new InfoMessage(BackupAndSyncLockMessages.BackupFinished, InfoMessageType.Author));
                        DXMessageBox.Show(BackupAndSyncLockMessages.BackupFinished,
                                          Strings.Backup, MessageBoxButton.OK,
                                          MessageBoxImage.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes the specified table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        void SyncTable(string tableName) {
            var tableTitle = GetTableTitle(tableName);

            // The first statement is formatted with the remote database path. Every following
            // statement in this method runs on the local connection only, so the remote file is
            // reached through this first statement.
            ExecuteSql(DatabaseType.Local, string.Format(ReadString(5574), _remoteDatabasePath));

            // The counters are reset only in Synchronize. They accumulate over all tables of one
            // run, so the numbers shown for a table include every table synced before it.
            _totalValueSyncCount += ExecuteSql(DatabaseType.Local,
                    ReadString(5641) + tableName + ReadString(5666) + tableName + ReadString(5731) + tableName +
                    ReadString(5820));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            _totalTableSyncCount += ExecuteSql(DatabaseType.Local,
                    ReadString(5947) + tableName + ReadString(5972) + tableName + ReadString(6027) + tableName +
                    ReadString(6108) + tableName + ReadString(6179));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            ExecuteSql(DatabaseType.Local, ReadString(6200));
            _totalTableSyncCount += ExecuteSql(DatabaseType.Local,
                    ReadString(5947) + tableName + ReadString(6235) + tableName + ReadString(6284) + tableName +
                    ReadString(6355));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            ExecuteSql(DatabaseType.Local,
                    ReadString(5641) + tableName + ReadString(6480) + tableName + ReadString(6555) + tableName +
                    ReadString(6660));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            ExecuteSql(DatabaseType.Local, ReadString(6771));
            _totalRowSyncCount += ExecuteSql(DatabaseType.Local,
                    ReadString(6808) + tableName + ReadString(5972) + tableName + ReadString(6835) + tableName +
                    ReadString(6912));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            _actValueCount += ExecuteSql(DatabaseType.Local,
                    ReadString(7021) + tableName + ReadString(7066) + tableName + ReadString(7103) + tableName +
                    ReadString(7198));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            _actTableCount += ExecuteSql(DatabaseType.Local,
                    ReadString(7307) + tableName + ReadString(7350) + tableName + ReadString(6284) + tableName +
                    ReadString(7433));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            _actRowCount += ExecuteSql(DatabaseType.Local,
                    ReadString(7560) + tableName + ReadString(7066) + tableName + ReadString(7603) + tableName +
                    ReadString(7702) + tableName + ReadString(6179));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            ExecuteSql(DatabaseType.Local, ReadString(6200));
            _actRowCount += ExecuteSql(DatabaseType.Local,
                    ReadString(7560) + tableName + ReadString(7066) + tableName + ReadString(7603) + tableName +
                    ReadString(7791) + tableName + ReadString(7872));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            ExecuteSql(DatabaseType.Local,
                    ReadString(7307) + tableName + ReadString(7999) + tableName + ReadString(5731) + tableName +
                    ReadString(7872));
            DoneProgressReport(tableTitle, _totalTableSyncCount, _totalRowSyncCount, _totalValueSyncCount,
                               _actRowCount, _actValueCount, _actTableCount);

            // These closing statements run for every table. If any statement above throws, they
            // are skipped and the exception travels up to Synchronize.
            ExecuteSql(DatabaseType.Local, ReadString(6771));
            ExecuteSql(DatabaseType.Local, string.Format(ReadString(8080)));
        }

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <returns>The table title</returns>
        string GetTableTitle(string tableName) {
            var builder = new StringBuilder();
            builder.Append(Strings.ASynchronizingDot);
            builder.Append(ReadString(8232));
            var resource = string.Empty;

            // An unknown table name leaves the resource null, and appending null adds nothing, so
            // only the prefix is shown.
            TableNameToResourceString.TryGetValue(tableName, out resource);
            builder.Append(resource);

            return builder.ToString();
        }

        /// <summary>
        /// Checks the database version equality
        /// </summary>
        void CheckDatabaseVersionEquality() {
            // A failed remote version query yields 0, which is treated as older than local and
            // leads to a migration attempt on the remote database.
            var localDbVersion = GetDatabaseVersion();
            var remotDbVersion = GetRemoteDatabaseVersion();

            if (localDbVersion == remotDbVersion) return;
            
            // A local database older than the remote one is rejected. Only the remote side is ever
            // migrated here.
            if (localDbVersion < remotDbVersion) 
                throw new Exception(Strings.SyncErrorDbVersions);
            
            if (localDbVersion > remotDbVersion) {
                // Migrator.Create(DatabaseType.Remote) brings the remote schema up to the local
                // version before the tables are merged.
                using (var migrator = Migrator.Create(DatabaseType.Remote)) {
                    migrator.Migrate();
                }
            }
        }

        /// <summary>
        /// Synchronizes the local database to the remote one.
        /// </summary>
        /// <param name="progressReporter">Reference to the windows ProgressReporter object.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public void Synchronize(IProgress<ProgressMessage> progressReporter) {
            _syncProgressReporter = progressReporter;
            _totalTableSyncCount = 0;
            _totalRowSyncCount = 0;
            _totalValueSyncCount = 0;
            _actRowCount = 0;
            _actValueCount = 0;
            _actTableCount = 0;

            // Each progress report adds a fixed step of 100 / (k × table count), where k is the
            // embedded resource value and the table count is 24 here. With k = 10 the step is 100
            // / 240 ≈ 0.42 percent. SyncTable reports ten times per table, so the step decides how
            // close the bar gets to 100 after the last table.
            _totalProgressCount = SyncMaxProgressPercent / (EmbeddedResourceReader.ReadInt32(816) * TableNameToResourceString.Count);
            _syncProgressPercent = 1;
            
            // These paths are set by ConfigureDatabaseConnection and
            // ConfigureRemoteDatabaseConnection. Both must have been called before a
            // synchronization can start.
            if (string.IsNullOrEmpty(_temporaryDataPath) || string.IsNullOrEmpty(_remoteDatabasePath)) {
                throw new InvalidOperationException(Strings.ElementsMissingForSynchronization);
            }

            // The lock is taken before the version check, so a migration of the remote database
            // never runs while another instance holds a fresh lock. The remote schema is migrated
            // before any table is synced.
            try {
                LockDatabase();
                CheckDatabaseVersionEquality();
                CheckSyncTables();
            } catch (Exception ex) {
                DoneProgressReport(Strings.Error, _totalTableSyncCount, _totalRowSyncCount,
                                   _totalValueSyncCount,
                                   _actRowCount, _actValueCount, _actTableCount);
                _logger.Error(ex.Message);
                throw;
            } finally {
                // ReleaseLock also runs when LockDatabase or CheckLock threw. It deletes the file
                // only when it holds this session's text, so a lock owned by another instance
                // survives.
                ReleaseLock();
                DoneProgressReport(Strings.Done, _totalTableSyncCount, _totalRowSyncCount,
                                   _totalValueSyncCount,
                                   _actRowCount, _actValueCount, _actTableCount);
                // The finished message is sent even after an error, so the progress window is
                // closed in both cases.
                _syncProgressReporter.Report(new ProgressMessage {IsFinished = true});
            }
        }

        /// <summary>
        /// Checks the system time to make sure that no one has changed it
        /// </summary>
        public static void CheckSystemTime() {
            // IsSystemTimeCorrect is filled through the out argument. CouldTimeBeChecked tells
            // whether that value means anything.
            CouldTimeBeChecked = TimeClient.TryGetIsTimeCorrect(out IsSystemTimeCorrect);
        }

        /// <summary>
        /// Helper method for releasing a lock by deleting the lock file
        /// </summary>
        void ReleaseLock() {                        
            // The lock text is compared with this session's identifier so that a lock written by
            // another instance is never deleted. A lock file that was never written is left alone,
            // so the error that stopped the run is the one reported.
            if (!File.Exists(_remoteDatabaseLockPath)) {
                return;
            }
            var currentLockText = File.ReadAllText(_remoteDatabaseLockPath);
            if (!string.IsNullOrEmpty(currentLockText) && Equals(currentLockText, Constants.CurrentSessionLock.ToString())) {
                File.Delete(_remoteDatabaseLockPath);
            }
        }

        /// <summary>
        /// Locks the database to prevent others from reading it at the same time
        /// </summary>
        void LockDatabase() {
            string currentLockText;
            bool fileCreated;
            
            // Any existing lock file is replaced with this session's text. The method then waits
            // the check interval (30 s) so that a competing instance writing at the same time has
            // finished. The loop repeats only if the file vanished during the wait.
            do {
                CheckLock();
                currentLockText = Constants.CurrentSessionLock.ToString();
                File.Delete(_remoteDatabaseLockPath);
                File.WriteAllText(_remoteDatabaseLockPath, currentLockText);
                Thread.Sleep(_timeCheckInterval);
                fileCreated = File.Exists(_remoteDatabaseLockPath);
            } while (!fileCreated);

            //We check if the currentText equals the lockText again after waiting for a file to be created to prevent race condition 
            var lockText = File.ReadAllText(_remoteDatabaseLockPath);
            // Another instance may have written its own text during the wait. If the file no
            // longer holds this session's text, synchronization is refused.
            if (string.IsNullOrWhiteSpace(lockText) || !Equals(lockText, currentLockText)) {
                _logger.Error(BackupAndSyncLockMessages.AnotherSyncRunning);
                throw new Exception(BackupAndSyncLockMessages.AnotherSyncRunning);
            }
        }

        /// <summary>
        /// Helper method for checking if the database is already in use by another instance of this application which is already synchronizing the database.
        /// </summary>
        void CheckLock() {
            //only if the lock file still exists we check if someone has written into it before checking if the database is already in use.
            if (File.Exists(_remoteDatabaseLockPath)) {
                // File.GetLastWriteTime returns local time and is compared with DateTime.Now. A
                // foreign lock counts as live for SynchronizationIntervalInMinutes after its last
                // write and is taken over once it is older. For example, with an interval of 10 a
                // lock written at 12:00 blocks until 12:10.
                var lastWriteTime = File.GetLastWriteTime(_remoteDatabaseLockPath);
                var lockText = File.ReadAllText(_remoteDatabaseLockPath);
                //We simply wait for the amount of the interval in minutes to pass before assuming the process is dead.
                if (lastWriteTime.AddMinutes(Constants.SynchronizationIntervalInMinutes) > DateTime.Now) {
                    // This session's own lock never blocks, so a retry after a failed release does
                    // not lock the session out.
                    if (!Equals(lockText, Constants.CurrentSessionLock.ToString())) {
                        _logger.Error(BackupAndSyncLockMessages.AnotherSyncRunning);
                        throw new Exception(BackupAndSyncLockMessages.AnotherSyncRunning);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the progress
        /// </summary>
        /// <param name="tableName">The name of the table</param>
        /// <param name="tableSyncCount">Amount of tables to sync</param>
        /// <param name="rowSyncCount">Amount of rows to sync</param>
        /// <param name="valueSyncCount">Amount of values to sync</param>
        /// <param name="actRowCount">Amount of actually synced rows</param>
        /// <param name="actValueCount">Amount of actually synced values</param>
        /// <param name="actTableCount">Amount of actually synced tables</param>
        void DoneProgressReport(string tableName, int tableSyncCount, int rowSyncCount, int valueSyncCount,
                                int actRowCount, int actValueCount, int actTableCount) {
            // The percentage starts at 1 and only grows while it is below 100. The last step can
            // therefore end slightly above 100, and after that only the description text changes.
            if (_syncProgressPercent < SyncMaxProgressPercent) {
                _syncProgressPercent += _totalProgressCount;
                _syncProgressReporter.Report(new ProgressMessage {Progress = _syncProgressPercent});
            }

            var builder = new StringBuilder();
            builder.Append(tableName);
            builder.Append(Environment.NewLine);
            builder.Append(Strings.SyncTablesQuote);
            builder.Append(ReadString(8232));
            builder.Append(tableSyncCount.ToString());
            builder.Append(ReadString(8235));
            builder.Append(actRowCount.ToString());
            builder.Append(Environment.NewLine);
            builder.Append(Strings.SyncRowsQuote);
            builder.Append(ReadString(8232));
            builder.Append(rowSyncCount.ToString());
            builder.Append(ReadString(8235));
            builder.Append(actValueCount.ToString());
            builder.Append(Environment.NewLine);
            builder.Append(Strings.SyncValueQuote);
            builder.Append(ReadString(8232));
            builder.Append(valueSyncCount.ToString());
            builder.Append(ReadString(8235));
            builder.Append(actTableCount.ToString());
            builder.Append(Environment.NewLine);

            _syncProgressReporter.Report(new ProgressMessage {Description = builder.ToString()});
        }

        /// <summary>
        /// Checks sync tables
        /// </summary>
        void CheckSyncTables() {
            // Tables are synchronized in the dictionary's enumeration order. The dictionary is
            // rebuilt on every access, so the order is the order of the initializer in
            // TableNameToResourceString.
            var tables = new string[TableNameToResourceString.Count];
            TableNameToResourceString.Keys.CopyTo(tables, 0);

            for (var i = 0; i < tables.Length; i = i + 1) {
                SyncTable(tables[i]);
            }
        }
    }
}
