/*
 * Keeps the user's persisted preferences as bindable properties whose values live in DevExpress
 * BindableBase storage, so a setter that changes a value raises change notification for bound
 * views. One shared instance sits in the static Default property. Save hands that instance to the
 * settings service, and SetStartAndEndOfSchoolYear rewrites its school-year dates from the current
 * UTC time, so Default must be assigned before either is called. Equality and hashing compare the
 * Json.NET serialization of the whole object, so two instances are equal exactly when their
 * serialized properties produce identical JSON.
 */
using DevExpress.Mvvm;
using Zenmezo.Configuration.Attributes;
using Zenmezo.ViewModels;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace Zenmezo.Configuration
{
    [JsonObject]
    public class UserSettings : BindableBase
    {
        /// <summary>
        /// Backing field for Default. It is static, so every caller shares the same instance, and
        /// it stays null until something assigns Default.
        /// </summary>
        private static UserSettings _default;

        public UserSettings()
        {
        }

        /// <summary>
        /// The filter criteria properties carry no Default attribute, so until they are assigned,
        /// BindableBase storage returns default(T), which is null for these reference types.
        /// </summary>
        public TaskFilterCriteria GlobalTaskFilterCriteria
        {
            // GetValue and SetValue take no name argument; BindableBase keys the stored value by
            // the calling property's name. A property therefore keeps its own slot only while its
            // name stays unique.
            get { return GetValue<TaskFilterCriteria>(); }
            set { SetValue(value); }
        }

        public TaskFilterCriteria PupilTaskFilterCriteria
        {
            get { return GetValue<TaskFilterCriteria>(); }
            set { SetValue(value); }
        }

        public TaskFilterCriteria CockpitTaskFilterCriteria
        {
            get { return GetValue<TaskFilterCriteria>(); }
            set { SetValue(value); }
        }

        public NoteFilterCriteria PupilNoteFilterCriteria
        {
            get { return GetValue<NoteFilterCriteria>(); }
            set { SetValue(value); }
        }

        public NoteFilterCriteria GlobalNoteFilterCriteria
        {
            get { return GetValue<NoteFilterCriteria>(); }
            set { SetValue(value); }
        }

        [Default(true)]
        public bool ShowOnlyWorkingDay
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Default(false)]
        public bool DoNotShowPrivacyNotice
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Default(9)]
        public int HoursPerDay
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        [Default("Descending")]
        public string SortByGender
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Default("{0}, {1}")]
        public string PupilFullNamePattern
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Default("Ascending")]
        public string SortByPupilFullName
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Default(false)]
        public bool ReportWorkerProcess
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Default(false)]
        public bool StartInFullscreenMode
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Default(1)]
        public decimal WeekschedulerHourFrom
        {
            get { return GetValue<decimal>(); }
            set { SetValue(value); }
        }

        [Default(16)]
        public decimal WeekschedulerHourTo
        {
            get { return GetValue<decimal>(); }
            set { SetValue(value); }
        }

        [Default(0)]
        public int PupilNumeration
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// With no Default attribute, this reads Guid.Empty until a course id is assigned.
        /// </summary>
        public Guid LastOpenedCourseId
        {
            get { return GetValue<Guid>(); }
            set { SetValue(value); }
        }

        [Default("2021-09-01")]
        public DateTime FirstDayOfSchoolYearDefault
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }

        [Default("2022-08-31")]
        public DateTime LastDayOfSchoolYearDefault
        {
            get { return GetValue<DateTime>(); }
            set { SetValue(value); }
        }

        [Default(3)]
        public int BirthdayReminderPreviousDays
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        [Default(7)]
        public int BirthdayReminderNextDays
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        [Default(0)]
        public int LastSelectedAbsenceMonth
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        [Default(8)]
        public int StartMonthIndex
        {
            get { return GetValue<int>(); }
            set { SetValue(value); }
        }

        [Default(false)]
        public bool ShowUserDefinedText
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Default(false)]
        public bool ShowSchedulerHourTimes
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Default(false)]
        public bool IsConfirmationLineVisible
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The confirmation line strings also lack a Default attribute and read as null until set.
        /// </summary>
        public string ConfirmationLineLabel
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string ConfirmationLineText
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public static UserSettings Default { get => _default; set => _default = value; }

        public static void Save()
        {
            Services.UserSettingsService.SaveUserSettings(Default);
        }

        /// <summary>
        /// Serializes both objects and compares the strings ordinally, so any property whose
        /// serialized form differs, including a null versus an empty filter, makes the instances
        /// unequal. A non-UserSettings argument or null returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var settings = obj as UserSettings;
            if (settings != null)
            {
                var myJson = JsonConvert.SerializeObject(this);
                var compareJson = JsonConvert.SerializeObject(settings);

                return string.Equals(myJson, compareJson);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same JSON string that Equals compares, so two instances that are equal
            // also produce equal hash codes.
            return JsonConvert.SerializeObject(this).GetHashCode();
        }

        public static void SetStartAndEndOfSchoolYear()
        {
            var now = DateTime.UtcNow;
            // Subtracting 23:59:59 shifts the reference time back almost a day. During the first
            // day of year Y, the shifted time falls in year Y-1, so that year is used instead of
            // Y.
            now = now.Subtract(new TimeSpan(23, 59, 59));
            int year = now.Year;

            // Both dates are written onto the shared instance. If Default is null, nothing is
            // changed and a NullReferenceException is thrown instead.
            if (Default != null)
            {
                Default.FirstDayOfSchoolYearDefault = new DateTime(year, 8, 1, 0, 0, 0, DateTimeKind.Utc);
                now = Default.FirstDayOfSchoolYearDefault;
                // AddYears(1).AddDays(-1) ends the window one day before the same date a year
                // later. For example, a start of 1 August in year Y gives an end of 31 July in
                // year Y+1.
                Default.LastDayOfSchoolYearDefault = now.AddYears(1).AddDays(-1);

                // If the computed last day already lies before the current UTC time, the window is
                // rebuilt from the unshifted current year, starting on 1 September and ending on
                // 31 August of the following year.
                if (Default.LastDayOfSchoolYearDefault < DateTime.UtcNow)
                {
                    now = DateTime.UtcNow;
                    year = now.Year;
                    Default.FirstDayOfSchoolYearDefault = new DateTime(year, 9, 1, 0, 0, 0, DateTimeKind.Utc);
                    now = Default.FirstDayOfSchoolYearDefault;
                    Default.LastDayOfSchoolYearDefault = now.AddYears(1).AddDays(-1);
                }
            }
            else throw new NullReferenceException("No Settings instantiated");
        }
    }
}
