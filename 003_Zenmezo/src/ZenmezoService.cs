/*
 * Keeps one shared instance that caches database lists (courses, pupils, course-to-pupil links,
 * subjects, note tags, absence reasons) and fixed option lists for the user interface. Each cached
 * list is loaded on first read through a short-lived UnitOfWork and kept in a field until a
 * Messenger message or ClearSyncData sets that field back to null, so the next read reloads it.
 * Derived lists such as active pupils are built from the cached pupil and link lists, so their
 * fields are cleared together with those lists. The class also counts stored rows against a limit
 * when the product is not activated, stores sync settings as a config item, and restores a backup
 * file over the database. Note tag imports save new tags and then send the change message that
 * clears the tag caches.
 */
namespace Zenmezo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using DevExpress.Xpf.Core;
    using DevExpress.Mvvm;
    using Zenmezo.Common;
    using Zenmezo.Configuration;
using Zenmezo.DataAccess;
    using Zenmezo.DataAccess.Entities;
    using Zenmezo.DataAccess.Enums;
    using Zenmezo.DbSyncManager;
    using Zenmezo.Dialogs;
    using Zenmezo.Events.Absences;
    using Zenmezo.Extensions;
    using Zenmezo.Messages;
    using Zenmezo.Localization;
    using Zenmezo.Utils.Marks;
    using Zenmezo.ViewModels.Marks;
    using Zenmezo.ViewModels.Wrappers;
    using Microsoft.Win32;
    using CyvaTec;
    using Newtonsoft.Json;

    public sealed partial class ZenmezoService
    {
        /// <summary>
        /// The constructor is private, so this property holds the only instance, and the message
        /// handlers registered in it live as long as the process.
        /// </summary>
        public static ZenmezoService Instance { get; } = new ZenmezoService();

        /// <summary>
        /// The first entry leaves Period unset; the school-year entries carry 0 and 1.
        /// </summary>
        public List<YearFilterItem> YearFilterItems { get; } = new List<YearFilterItem>
                                                              {
                                                                  new YearFilterItem {Name = MessagesResources.All},
                                                                  new YearFilterItem
                                                                  {
                                                                      Name = Texts.ThisSchoolYear,
                                                                      Period = 0
                                                                  },
                                                                  new YearFilterItem
                                                                  {
                                                                      Name = Texts.NextSchoolYear,
                                                                      Period = 1
                                                                  }
                                                              };

        /// <summary>
        /// Builds the gender choices and registers one handler per change message; each handler
        /// nulls exactly the caches that the change can make stale, and the next property read
        /// reloads them.
        /// </summary>
        private ZenmezoService()
        {
            GenderItemList =
                new List<GenderItem>
                {
                    new GenderItem
                    {
                        // A neutral entry with an empty name gives the gender list a blank first
                        // choice.
                        Gender = Gender.Neutral,
                        Name = string.Empty,
                    },
                    new GenderItem
                    {
                        Gender = Gender.Male,
                        Name = Texts.Male
                    },
                    new GenderItem
                    {
                        Gender = Gender.Female,
                        Name = Texts.Female
                    }
                };

            // allNoteTags merges user-defined and default tags, so it has to be cleared along with
            // both sources, or it would keep serving the old merge.
            Messenger.Default.Register<ZenmezoServiceNoteTagsChanged>(
                this,
                msg =>
                {
                    allUserdefinedNoteTags = null;
                    allNoteTags =  null;
                    defaultNoteTags = null;
                });

            // allActiveCourseIds is derived from allCourses and must be cleared with it; the pupil
            // and link caches are dropped here as well.
            Messenger.Default.Register<ZenmezoServiceCoursesChanged>(this,
                                                                     msg =>
                                                                     {
                                                                         allCourses = null;
                                                                         allPupils = null;
                                                                         allActivePupils = null;  
                                                                         allCoursesToPupils = null;
                                                                         allActiveCourseIds = null;
                                                                     });
            // allActivePupils is filtered from allPupils, so it has to go whenever the pupil list
            // is reloaded.
            Messenger.Default.Register<ZenmezoServicePupilsChanged>(this,
                                                                    msg =>
                                                                    {
                                                                        allPupils = null;
                                                                        allActivePupils = null;
                                                                        allCoursesToPupils = null;
                                                                    });
            // Active pupils depend on which links exist and whether they are archived, so a link
            // change clears both caches.
            Messenger.Default.Register<ZenmezoServiceCourseToPupilsChanged>(this,
                                                                            msg =>
                                                                            {
                                                                                allCoursesToPupils = null;
                                                                                allActivePupils = null;
                                                                            });
            // Only the derived active caches are cleared here; allCourses and allCoursesToPupils
            // keep their loaded entities.
            Messenger.Default.Register<ZenmezoServiceActiveItemsChanged>(this,
                                                                         msg =>
                                                                             {
                                                                                 allActivePupils = null;
                                                                                 allActiveCourseIds = null;
                                                                             });
            // Mark option changes drop the subject, subject area and area group lists so they are
            // read again from the database.
            Messenger.Default.Register<MarksOptionChangedMessage>(this,
                                                                  msg =>
                                                                  {
                                                                      allSubjects = null;
                                                                      allSubjectAreas = null;
                                                                      allAreaGroups = null;
                                                                  });
            // An absence reason change resets the user-defined, default and merged absence reason
            // caches through UpdateAbsenceReasons.
            Messenger.Default.Register<AbsenceReasonsChangedEvent>(this, _ => UpdateAbsenceReasons());
        }

        /// <summary>
        /// Adds the row counts of six repositories read in one unit of work; for example 300
        /// pupils, 10 courses and 150 notes with no other rows give 460, which stays under
        /// MaxCountDataItems.
        /// </summary>
        public long GetCountDataItems()
        {
            long count = 0;

            using (var u = new UnitOfWork())
            {
                count += u.PupilRepository.GetAll().Count();
                count += u.CourseRepository.GetAll().Count();
                count += u.NoteRepository.GetAll().Count();
                count += u.TaskRepository.GetAll().Count();
                count += u.ScheduleItemRepository.GetAll().Count();
                count += u.TestItemRepository.GetAll().Count();
            }

            return count;
        }

        /// <summary>
        /// Written only by CheckRestriction; it stays 0 until that method has run.
        /// </summary>
        public long CountDataItems { get; private set; }

        /// <summary>
        /// Null means the limit has not been checked yet in this process.
        /// </summary>
        private bool? isRestricted;

        /// <summary>
        /// An activated licence returns false without counting rows. Otherwise the first read
        /// counts rows once and caches the answer, so data added later does not change the result
        /// until CheckRestriction runs again.
        /// </summary>
        public bool IsRestricted
        {
            get
            {
                if (IsActivated) return false;

                if (isRestricted == null)
                {
                    isRestricted = CheckRestriction();
                }

                return isRestricted.Value;
            }
        }

        private List<Subject> allSubjects;

        /// <summary>
        /// Cleared by MarksOptionChangedMessage and by ClearSyncData.
        /// </summary>
        public List<Subject> AllSubjects
        {
            get
            {
                if (allSubjects == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allSubjects = u.SubjectRepository.GetAll().ToList();
                    }
                }

                return allSubjects;
            }
        }

        private List<AreaGroup> allAreaGroups;

        /// <summary>
        /// Cached like AllSubjects and cleared by the same two paths.
        /// </summary>
        public List<AreaGroup> AllAreaGroups
        {
            get
            {
                if (allAreaGroups == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allAreaGroups = u.AreaGroupRepository.GetAll().ToList();
                    }
                }

                return allAreaGroups;
            }
        }

        private List<SubjectArea> allSubjectAreas;

        /// <summary>
        /// Cached like AllSubjects and cleared by the same two paths.
        /// </summary>
        public List<SubjectArea> AllSubjectAreas
        {
            get
            {
                if (allSubjectAreas == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allSubjectAreas = u.SubjectAreaRepository.GetAll().ToList();
                    }
                }

                return allSubjectAreas;
            }
        }

        private List<Course> allCourses;

        /// <summary>
        /// An AllCourse placeholder is inserted at index 0 after loading, so consumers see it as
        /// the first course. GetActivePupils and IsPupilInCourse treat it as "no course filter".
        /// </summary>
        public List<Course> AllCourses
        {
            get
            {
                if (allCourses == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allCourses = u.CourseRepository.GetAll().ToList();
                        allCourses.Insert(0, new AllCourse());
                    }
                }

                return allCourses;
            }
        }

        /// <summary>
        /// Not cached: every read filters the cached course list again and returns a new list.
        /// </summary>
        public List<Course> AllActiveCourses => AllCourses.Where(course => !course.IsArchived).ToList();

        /// <summary>
        /// Not cached: every read filters the cached link list again, so callers in loops rebuild
        /// it on each call.
        /// </summary>
        public List<CourseToPupil> AllActiveCoursesToPupils =>
                                                        AllCoursesToPupils.Where(courseToPupil => !courseToPupil.IsArchived).ToList();
            
        private List<Pupil> allActivePupils;

        /// <summary>
        /// Keeps the pupils that have at least one non-archived link, in the order AllPupils has at
        /// that moment, and puts a new placeholder with Id Guids.OneMinus at index 0. The
        /// placeholder already in AllPupils carries the same Id and passes the filter only if some
        /// link references it.
        /// </summary>
        public List<Pupil> AllActivePupils
        {
            get
            {
                if (allActivePupils == null)
                {
                    allActivePupils = AllPupils.Where(pupil => AllActiveCoursesToPupils.Any(x => x.PupilId == pupil.Id)).ToList()
                                           .FluentlyInsert(0, new Pupil {Id = Guids.OneMinus});
                }

                return allActivePupils;
            }
        }

        /// <summary>
        /// Drops the entity caches so the next reads come from the database. The note tag, absence
        /// reason and restriction caches are left as they are.
        /// </summary>
        public void ClearSyncData()
        {
            allCourses = null;
            allActiveCourseIds = null;
            allPupils = null;
            allSubjects = null;
            allSubjectAreas = null;
            allAreaGroups = null;
            allActivePupils = null;
            allCoursesToPupils = null;
        }

        /// <summary>
        /// Compares day-of-year numbers in a window from previousDays before to nextDays after the
        /// current UTC date; pupils without a date of birth are excluded.
        /// </summary>
        public IEnumerable<Pupil> GetPupilsWithUpcomingBirthday(int previousDays = 0, int nextDays = 7)
        {
            var startDay = DateTime.UtcNow.AddDays(-previousDays);
            var startDayOfYear =  startDay.DayOfYear;
            var endDay = DateTime.UtcNow.AddDays(nextDays);
            var endDayOfYear =  endDay.DayOfYear;

            return AllActivePupils.Where(pupil =>
                                    {
                                        if (pupil.DateOfBirth == null) return false;
                                        var dayOfYear = pupil.DateOfBirth.Value.DayOfYear;
                                        // When the window stays inside one year, a plain range
                                        // test is enough.
                                        if (startDayOfYear <= endDayOfYear)
                                            return dayOfYear >= startDayOfYear && dayOfYear <= endDayOfYear;
                                        // When the window crosses the year end, start is greater
                                        // than end and either side matches; with start 362 and end
                                        // 4, day 363 and day 2 both pass while day 100 fails.
                                        return dayOfYear >= startDayOfYear || dayOfYear <= endDayOfYear;
                                    })
                            .ToList();
        }

        private List<Guid> allActiveCourseIds;

        /// <summary>
        /// Cached ids of non-archived courses from AllCourses; cleared by the course and
        /// active-items messages and by ClearSyncData.
        /// </summary>
        public List<Guid> ActiveCourseIds
        {
            get
            {
                if (allActiveCourseIds == null)
                {
                    allActiveCourseIds = AllCourses.Where(x => !x.IsArchived)
                                                   .Select(x => x.Id)
                                                   .ToList();
                }

                return allActiveCourseIds;
            }
        }

        private List<Pupil> allPupils;

        /// <summary>
        /// Loads all pupils once and adds a placeholder, but sorts the shared cached list in place
        /// on every read. Callers holding the list can therefore see its order change, and the
        /// placeholder ends up wherever its ToString sorts.
        /// </summary>
        public List<Pupil> AllPupils
        {
            get
            {
                if (allPupils == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allPupils = u.PupilRepository.GetAll().ToList();
                    }

                    // The placeholder uses Guids.OneMinus as its Id so it can be told apart from
                    // stored pupils.
                    allPupils.Insert(0, new Pupil {Id = Guids.OneMinus});
                }

                // string.CompareTo compares using the current culture, so the order follows
                // culture rules rather than ordinal code points.
                allPupils.Sort((first, second) => first.ToString()
                                                       .CompareTo(second.ToString()));

                return allPupils;
            }
        }

        private List<CourseToPupil> allCoursesToPupils;

        /// <summary>
        /// Includes archived links; the active view is AllActiveCoursesToPupils.
        /// </summary>
        public List<CourseToPupil> AllCoursesToPupils
        {
            get
            {
                if (allCoursesToPupils == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allCoursesToPupils = u.CourseToPupilRepository.GetAll().ToList();
                    }
                }

                return allCoursesToPupils;
            }
        }

        /// <summary>
        /// Queries the database on every call without using the caches; a null course passes a null
        /// id to GetPupilsOfCourse.
        /// </summary>
        public List<Pupil> PupilsFromCourse(Course course)
        {
            Guid? courseId = null;

            if (course != null)
            {
                courseId = course.Id;
            }

            using (var u = new UnitOfWork())
            {
                return u.PupilRepository.GetPupilsOfCourse(courseId).ToList();
            }
        }


        /// <summary>
        /// A pupil counts as having no course only when no link names it at all, archived links
        /// included.
        /// </summary>
        public List<Pupil> GetPupilsWithNoCourse()
        {
                return AllPupils.Where(pupil => AllCoursesToPupils.All(x => x.PupilId != pupil.Id)).ToList();
        }

        /// <summary>
        /// Keeps active pupils with a non-archived link to the given course and adds a new Pupil
        /// with a default Id. The list is sorted afterwards, so that added pupil sits wherever its
        /// ToString sorts, not always first.
        /// </summary>
        public List<Pupil> ActivePupilsFromCourse(Guid courseId)
        {
            var pupils = AllActivePupils.Where(pupil => AllActiveCoursesToPupils.Any(x => x.CourseId == courseId && x.PupilId == pupil.Id))
                            .ToList().FluentlyInsert(0, new Pupil());
            pupils.Sort((first, second) => first.ToString().CompareTo(second.ToString()));
            return pupils;
        }

        /// <summary>
        /// Takes every pupil for a null or AllCourse argument, otherwise queries the course's
        /// pupils. A pupil is kept if linked to the course, archived or not, and also has at least
        /// one non-archived link to any course. For example, a pupil with an archived link to
        /// course A and an active link to course B is returned when A is requested.
        /// </summary>
        public List<Pupil> GetActivePupils(Course course) 
        {
            var pupils = new List<Pupil>();
            var activePupils = course is null or AllCourse ? AllPupils : PupilsFromCourse(course);
            foreach (var pupil in activePupils)
            {
                if (IsPupilInCourse(pupil, course))
                {
                    if (AllActiveCoursesToPupils.Any(x => x.PupilId == pupil.Id))
                        pupils.Add(pupil);
                }
            }
            return pupils;
        }

        /// <summary>
        /// With no real course any link counts; otherwise the link must match both course and
        /// pupil. Archived links count in both cases.
        /// </summary>
        private bool IsPupilInCourse(Pupil pupil, Course course)
        {
            if (course == null || course is AllCourse)
            {
                return AllCoursesToPupils.Any(courseToPupil => courseToPupil.PupilId == pupil.Id);
            }

            return AllCoursesToPupils.Any(courseToPupil => courseToPupil.CourseId == course.Id && courseToPupil.PupilId == pupil.Id);
        }

        /// <summary>
        /// Recounts rows and overwrites the cached flag without looking at activation, unlike
        /// IsRestricted.
        /// </summary>
        public bool CheckRestriction()
        {
            CountDataItems = GetCountDataItems();
            isRestricted = CountDataItems > MaxCountDataItems;
            return isRestricted.Value;
        }

        /// <summary>
        /// Public, static and not readonly, so the limit can be changed at runtime; the comparison
        /// is strictly greater than.
        /// </summary>
        public static long MaxCountDataItems = 500;

        public bool IsActivated =>
            LicenseCheck.IsActivated;

        /// <summary>
        /// Always null.
        /// </summary>
        public DateTime? UpdateExpirationDate =>
            null;

        /// <summary>
        /// Shared by every reader; the entries carry empty names.
        /// </summary>
        private static readonly List<EvaluationItem> allEvaluationItems
            = new List<EvaluationItem>
              {
                  new EvaluationItem(Evaluation.Green, string.Empty),
                  new EvaluationItem(Evaluation.LightGreen, string.Empty),
                  new EvaluationItem(Evaluation.LightRed, string.Empty),
                  new EvaluationItem(Evaluation.Red, string.Empty),
                  new EvaluationItem(Evaluation.White, string.Empty)
              };

        public List<EvaluationItem> AllEvaluationItems =>
            allEvaluationItems;

        /// <summary>
        /// Shared static list with one entry per absence category.
        /// </summary>
        private static readonly List<AbsenceCategoryItem> allAbsenceCategoryItems
            = new List<AbsenceCategoryItem>
              {
                  new AbsenceCategoryItem(AbsenceCategory.Daily, Texts.Absent),
                  new AbsenceCategoryItem(AbsenceCategory.Partly, MessagesResources.SeeBelow)
              };

        public List<AbsenceCategoryItem> AllAbsenceCategoryItems =>
            allAbsenceCategoryItems;

        private List<NoteTag> allUserdefinedNoteTags;

        /// <summary>
        /// Sorted by name when loaded; cleared through ZenmezoServiceNoteTagsChanged, including
        /// after ReplaceNoteTags.
        /// </summary>
        public List<NoteTag> UserdefinedNoteTags
        {
            get
            {
                if (allUserdefinedNoteTags == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        allUserdefinedNoteTags = u.NoteTagRepository.GetAll().OrderBy(tag => tag.Name).ToList();
                    }
                }

                return allUserdefinedNoteTags;
            }
        }

        private List<AbsenceReason> userDefinedAbsenceReasons;

        /// <summary>
        /// Sorted by name when loaded; cleared by UpdateAbsenceReasons.
        /// </summary>
        public List<AbsenceReason> UserDefinedAbsenceReasons
        {
            get
            {
                if (userDefinedAbsenceReasons == null)
                {
                    using (var u = new UnitOfWork())
                    {
                        userDefinedAbsenceReasons = u.AbsenceReasonRepository.GetAll().OrderBy(reason => reason.Name).ToList();
                    }
                }

                return userDefinedAbsenceReasons;
            }
        }

        /// <summary>
        /// Path.GetFullPath resolves a relative setting against the process's current directory.
        /// </summary>
        public string GetSynchronizationDirectory()
        {
            return Path.GetFullPath(GetSyncSettings().DirectoryPath);
        }

        /// <summary>
        /// Returns a default SyncSettings when no config item exists; otherwise the stored string
        /// goes to SyncSettings.Deserialize.
        /// </summary>
        public SyncSettings GetSyncSettings()
        {
            using (var u = new UnitOfWork())
            {
                var config = u.ConfigItemRepository.GetAll().FirstOrDefault(item =>
                                                               item.Name == ConfigItem.ConfigItemName.SyncSettings);
                if (config != null)
                {
                    return SyncSettings.Deserialize(config.Value);
                }

                return new SyncSettings();
            }
        }

        /// <summary>
        /// Updates the existing config item or creates one; the string is stored as given, so
        /// callers must pass the form SyncSettings.Deserialize reads back.
        /// </summary>
        public void SaveSyncSettings(string settings)
        {
            using (var u = new UnitOfWork())
            {
                var config = u.ConfigItemRepository.GetAll().FirstOrDefault(item =>
                                                               item.Name == ConfigItem.ConfigItemName.SyncSettings);
                if (config == null)
                {
                    config = new ConfigItem {Name = ConfigItem.ConfigItemName.SyncSettings};
                }

                config.Value = settings;
                u.ConfigItemRepository.Save(config);
            }
        }

        private List<string> monthNames;

        public List<string> MonthNames
        {
            get
            {
                if (monthNames == null)
                {
                    // DateTimeFormatInfo.MonthNames holds 13 entries, the last empty for 12-month
                    // calendars; the filter leaves 12. The culture of the first read stays cached.
                    monthNames = DateTimeFormatInfo.CurrentInfo.MonthNames.Where(name => !string.IsNullOrWhiteSpace(name)).ToList();
                }

                return monthNames;
            }
        }

        /// <summary>
        /// The school year starts on the first day of the configured start month (1–12); the
        /// default 8 gives 1 August.
        /// </summary>
        public DateTime GetStartOfSchoolYear(int startYear)
        {
            // No range check here; a value outside 1 to 12 makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            var startMonth = UserSettings.Default.StartMonthIndex;
            return new DateTime(startYear, startMonth, 1);
        }

        private List<string> allAbsenceReasons;

        /// <summary>
        /// The merged list is cached, but every read returns a new sorted copy without duplicates.
        /// Distinct compares exactly, so a user-defined reason equal to a default one appears once,
        /// while a different casing appears twice.
        /// </summary>
        public List<string> AllAbsenceReasons
        {
            get
            {
                if (allAbsenceReasons == null)
                {
                    // Merges the user-defined names with DefaultAbsenceReasons; both sources are
                    // reset by UpdateAbsenceReasons.
                    allAbsenceReasons = UserDefinedAbsenceReasons.Select(reason => reason.Name).ToList();
                    if (DefaultAbsenceReasons != null) allAbsenceReasons.AddRange(DefaultAbsenceReasons);

                }

                return allAbsenceReasons.OrderBy(name => name).Distinct().ToList();
            }
        }

        private List<string> allNoteTags;

        /// <summary>
        /// Built the same way as AllAbsenceReasons: cached merge, new sorted and distinct copy per
        /// read, with case-sensitive duplicate removal.
        /// </summary>
        public List<string> AllNoteTags
        {
            get
            {
                if (allNoteTags == null)
                {
                    allNoteTags = UserdefinedNoteTags.Select(tag => tag.Name).ToList();
                    if (DefaultNoteTags != null) allNoteTags.AddRange(DefaultNoteTags);
                }

                return allNoteTags.OrderBy(name => name).Distinct().ToList();
            }
        }

        private List<string> defaultNoteTags;

        /// <summary>
        /// The culture is checked only when the cache is empty, so a culture change takes effect
        /// after the next note tag change message.
        /// </summary>
        public List<string> DefaultNoteTags
        {
            get
            {
                if (defaultNoteTags == null)
                {
                    if (Thread.CurrentThread.CurrentCulture.Name == "de-DE")
                    {
                        defaultNoteTags = PopulateListFromResource("NoteTagsTranslated_de-DE.txt");
                    }
                    else
                    {
                        defaultNoteTags = PopulateListFromResource("NoteTags.txt");
                    }
                }

                return defaultNoteTags;
            }
        }

        private List<string> defaultAbsenceReasons;

        /// <summary>
        /// Built from localized texts, so clearing it in UpdateAbsenceReasons also picks up the
        /// current culture again.
        /// </summary>
        public List<string> DefaultAbsenceReasons
        {
            get
            {
                if (defaultAbsenceReasons == null)
                {
                    defaultAbsenceReasons = new List<string>
                                           {
                                               Texts.DefaultAbsenceReasonIll,
                                               Texts.DefaultAbsenceReasonUnexcused,
                                               Texts.DefaultAbsenceReasonOnTime,
                                               Texts.DefaultAbsenceReasonTooEarly,
                                               Texts.DefaultAbsenceReasonTooLate,
                                               Texts.ExcusedAbsence,
                                               Texts.UnexcusedAbsenceIgnoreList
                                           };
                }

                return defaultAbsenceReasons;
            }
        }

        private List<string> guardianRoles;

        /// <summary>
        /// Never reset, so the culture of the first read decides the language for the rest of the
        /// process.
        /// </summary>
        public List<string> GuardianRoles
        {
            get
            {
                if (guardianRoles == null)
                {
                    if (Thread.CurrentThread.CurrentCulture.Name == "de-DE")
                    {
                        guardianRoles = PopulateListFromResource("GuardianRolesDe.txt");
                    }
                    else
                    {
                        guardianRoles = PopulateListFromResource("GuardianRolesEn.txt");
                    }
                }

                return guardianRoles;
            }
        }

        private IEnumerable<string> countries;

        public IEnumerable<string> Countries
        {
            get
            {
                if (countries == null)
                {
                    if (Thread.CurrentThread.CurrentCulture.Name == "de-DE")
                    {
                        countries = PopulateListFromResource("Countries_de-DE.txt");
                    }
                    else
                    {
                        countries = PopulateListFromResource("Countries.txt");
                    }
                }

                return countries;
            }
        }

        private IEnumerable<string> religiousDenominations;

        /// <summary>
        /// Either culture branch reads the same resource; the cache is never reset.
        /// </summary>
        public IEnumerable<string> ReligiousDenominations
        {
            get
            {
                if (religiousDenominations == null)
                {
                    if (Thread.CurrentThread.CurrentCulture.Name == "de-DE")
                    {
                        religiousDenominations = PopulateListFromResource("ReligiousDenominations.txt");
                    }
                    else
                    {
                        religiousDenominations = PopulateListFromResource("ReligiousDenominations.txt");
                    }
                }

                return religiousDenominations;
            }
        }

        private string tempFolder;

        /// <summary>
        /// Creates the directory when it is missing; after the first read the cached path is
        /// returned without checking the directory again.
        /// </summary>
        public string TempFolder
        {
            get
            {
                if (string.IsNullOrWhiteSpace(tempFolder))
                {
                    tempFolder = Paths.TemporaryDirectory;
                    if (!Directory.Exists(tempFolder))
                    {
                        Directory.CreateDirectory(tempFolder);
                    }
                }

                return tempFolder;
            }
        }

        /// <summary>
        /// Restore flow: pick a backup file, confirm the overwrite, require stored absence reasons,
        /// then check the password if one is set before copying the file.
        /// </summary>
        public void RestoreBackup()
        {
            bool absenceReasonsExist = false;
            var dlg = new OpenFileDialog()
                      {
                          Filter = $"{Texts.Backups}|*{Paths.BackupFileExtension}"
                      };

            // Cancelling the file dialog ends the restore before anything is checked or changed.
            if (dlg.ShowDialog() != true)
            {
                return;
            }

            string fileName = dlg.FileName;
            if (DXMessageBox.Show($"{Texts.ReplaceDataWithBackupData}{Environment.NewLine}{Texts.ThisCannotBeUndone}", Texts.PleaseConfirm, MessageBoxButton.YesNo,
                                  MessageBoxImage.Question) !=
                MessageBoxResult.Yes) return;

            using (var u = new UnitOfWork())
            {
                // The restore continues only if at least one absence reason is stored; otherwise
                // the database administration message is shown and nothing is copied.
                absenceReasonsExist = u.AbsenceReasonRepository.GetAll().Any();
            }

            if (!absenceReasonsExist)
            {
                DXMessageBox.Show(Texts.YouNeedToEnterPasswordForDatabaseAdministration, Texts.DatabaseAdministration, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // With no UI password set, the database password is built from null and the copy runs
            // without a login.
            if (string.IsNullOrEmpty(UnitOfWork.UiDatabasePassword))
            {
                UnitOfWork.DatabasePassword = UnitOfWork.CreateDatabasePassword(null);
                ValidateUserAndCopyFile(fileName);
                return;
            }

            var loginWindow = new LoginWindow();
            // Closing the login window without confirming simply ends the restore.
            if (loginWindow.ShowDialog() == true)
            {
                // The entered password must equal UiDatabasePassword exactly before the database
                // password is set from it.
                if (UnitOfWork.UiDatabasePassword == loginWindow.Password)
                {
                    UnitOfWork.DatabasePassword = UnitOfWork.CreateDatabasePassword(loginWindow.Password);
                    ValidateUserAndCopyFile(fileName);
                }
                else
                {
                    DXMessageBox.Show(MessagesResources.PasswordWrong, Texts.DatabaseAdministration, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
        }

        /// <summary>
        /// Backs up the current database, replaces the database file with the chosen backup and
        /// exits the application. Any exception from these steps is shown as a message box instead
        /// of being thrown.
        /// </summary>
        private static void ValidateUserAndCopyFile(string fileName)
        {
            try
            {
                // The current database is kept in the backup directory before it is overwritten.
                using (var u = new UnitOfWork())
                {
                    // The restore stops without touching the database file if the backup of the
                    // current data fails.
                    if (!u.BackupBeforeRestore())
                    {
                        DXMessageBox.Show(string.Format(Properties.Resources.ZenmezoService_RestoreBackup_Failed_to_backup_the_current_database__The_restore_operation_will_not_continue_, Paths.BackupDirectory),
                                          Properties.Resources.ZenmezoService_RestoreBackup_Backup_Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                // Runs after the using block has disposed this method's unit of work; the
                // overwrite flag lets the copy replace the existing file.
                File.Copy(fileName, Paths.DatabasePath, true);

                var result = DXMessageBox.Show(Texts.YouMustRestartZenmezoToSeeNewData, Texts.PleaseConfirm, MessageBoxButton.OK, MessageBoxImage.Information);
                // The application exits right after the message so no cached data from the old
                // database is used.
                App.DoExitApplication(0);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, Texts.ErrorMessage, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// German culture reads the German notice; every other culture gets the English one.
        /// </summary>
        public string GetPrivacyNotice()
        {
            if (Thread.CurrentThread.CurrentCulture.Name == "de-DE")
            {
                return GetTextFromResource("zenmezo_privacy_de.html");
            }

            return GetTextFromResource("zenmezo_privacy_en.html");
        }


        /// <summary>
        /// Set once in the constructor; the neutral entry with an empty name comes first.
        /// </summary>
        public IEnumerable<GenderItem> GenderItemList { get; }

        private List<string> femaleFirstNames;

        public List<string> FemaleFirstNames
        {
            get
            {
                if (femaleFirstNames == null)
                {
                    femaleFirstNames = PopulateListFromResource("female_first_names.txt");
                }

                return femaleFirstNames;
            }
        }

        private List<string> maleFirstNames;

        public List<string> MaleFirstNames
        {
            get
            {
                if (maleFirstNames == null)
                {
                    maleFirstNames = PopulateListFromResource("male_first_names.txt");
                }

                return maleFirstNames;
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive matches against both name lists. A name found in both lists
        /// or in neither gives null, and so does a null argument, because no list line is null.
        /// </summary>
        public Gender? GetGenderFromName(string firstname)
        {
            var male = MaleFirstNames.FirstOrDefault(x => x == firstname) != null;
            var female = FemaleFirstNames.FirstOrDefault(x => x == firstname) != null;
            if (male && !female) return Gender.Male;
            if (!male && female) return Gender.Female;
            return null;
        }

        private List<MarkScaleItem> markScaleItems;

        /// <summary>
        /// One entry for each MarkScaleType, labelled with localized texts.
        /// </summary>
        public List<MarkScaleItem> MarkScaleItems
        {
            get
            {
                if (markScaleItems == null)
                {
                    markScaleItems = new List<MarkScaleItem>
                                     {
                                         new MarkScaleItem(MessagesResources.CompetenceRating, MarkScaleType.Score),
                                         new MarkScaleItem(MessagesResources.ViolationsOfTheRulesOfProcedure,
                                                           MarkScaleType.Fault)
                                     };
                }

                return markScaleItems;
            }
        }

        private List<MarkScaleInputItem> markScaleScoreInputItems;

        /// <summary>
        /// Display labels mapped to numeric scores, 1 to 4 like the grades they name.
        /// </summary>
        public List<MarkScaleInputItem> MarkScaleScoreInputItems
        {
            get
            {
                if (markScaleScoreInputItems == null)
                {
                    markScaleScoreInputItems = new List<MarkScaleInputItem>
                                               {
                                                   new MarkScaleInputItem(MessagesResources.VeryGood, 1),
                                                   new MarkScaleInputItem(MessagesResources.Good, 2),
                                                   new MarkScaleInputItem(MessagesResources.Satisfactory, 3),
                                                   new MarkScaleInputItem(MessagesResources.Adequate, 4),
                                               };
                }

                return markScaleScoreInputItems;
            }
        }

        private List<MarkScaleInputItem> markScaleFaultInputItems;

        /// <summary>
        /// The values are 5, 4, 3 and 1; no entry carries 2, so a lookup by value 2 in this list
        /// finds nothing.
        /// </summary>
        public List<MarkScaleInputItem> MarkScaleFaultInputItems
        {
            get
            {
                if (markScaleFaultInputItems == null)
                {
                    markScaleFaultInputItems = new List<MarkScaleInputItem>
                                               {
                                                   new MarkScaleInputItem(MessagesResources.Low, 5),
                                                   new MarkScaleInputItem(MessagesResources.Noticeable, 4),
                                                   new MarkScaleInputItem(MessagesResources.Serious, 3),
                                                   new MarkScaleInputItem(MessagesResources.VerySerious, 1),
                                               };
                }

                return markScaleFaultInputItems;
            }
        }


        private List<PupilSortDisplayOption> pupilSortDisplayOptions;

        /// <summary>
        /// The third argument is a string resource, TrueString or FalseString, not a bool.
        /// </summary>
        public List<PupilSortDisplayOption> PupilSortDisplayOptions
        {
            get
            {
                if (pupilSortDisplayOptions == null)
                {
                    pupilSortDisplayOptions = new List<PupilSortDisplayOption>
                                              {
                                                  new PupilSortDisplayOption(Texts.ListLastnameThenFirstname,
                                                                             MessagesResources.PupilFullLastnameFirstname,
                                                                             MessagesResources.TrueString),
                                                  new PupilSortDisplayOption(Texts.ListFirstnameThenLastname,
                                                                             MessagesResources.PupilFullFirstnameLastname,
                                                                             MessagesResources.FalseString),
                                                  new PupilSortDisplayOption(Texts.OnlyFirstname,
                                                                             MessagesResources.Firstname,
                                                                             MessagesResources.FalseString),
                                              };
                }

                return pupilSortDisplayOptions;
            }
        }

        private List<NumerationDisplayOption> numerationDisplayOptions;

        /// <summary>
        /// The NoNumeration entry has an empty pattern; the others take their pattern from
        /// resources.
        /// </summary>
        public List<NumerationDisplayOption> NumerationDisplayOptions
        {
            get
            {
                if (numerationDisplayOptions == null)
                {
                    numerationDisplayOptions = new List<NumerationDisplayOption>
                                               {
                                                   new NumerationDisplayOption(NumerationOption.NoNumeration,
                                                                               Texts.NoNumeration, string.Empty),
                                                   new NumerationDisplayOption(NumerationOption.Point, Texts.Point,
                                                                               MessagesResources.PointNumerationPattern),
                                                   new NumerationDisplayOption(NumerationOption.Minus, Texts.Minus,
                                                                               MessagesResources.MinusNumerationPattern),
                                                   new NumerationDisplayOption(NumerationOption.Colon, Texts.Colon,
                                                                               MessagesResources.ColonNumerationPattern),
                                                   new NumerationDisplayOption(NumerationOption.Brackets, Texts.Brackets,
                                                                               MessagesResources.BracketsNumerationPattern),
                                               };
                }

                return numerationDisplayOptions;
            }
        }

        private List<PupilGenderSortOption> pupilGenderSortOptions;

        /// <summary>
        /// The first-name option passes an empty string instead of a true or false string.
        /// </summary>
        public List<PupilGenderSortOption> PupilGenderSortOptions
        {
            get
            {
                if (pupilGenderSortOptions == null)
                {
                    pupilGenderSortOptions = new List<PupilGenderSortOption>
                                             {
                                                 new PupilGenderSortOption(MessagesResources.MaleThenFemale,
                                                                           MessagesResources.FalseString),
                                                 new PupilGenderSortOption(MessagesResources.FemaleThenMale,
                                                                           MessagesResources.TrueString),
                                                 new PupilGenderSortOption(MessagesResources.SortByFirstname, string.Empty),
                                             };
                }

                return pupilGenderSortOptions;
            }
        }

        /// <summary>
        /// Reads an embedded resource line by line and returns the lines sorted with the default
        /// comparer. A name that does not match a manifest resource exactly returns an empty list
        /// instead of throwing; empty lines are kept.
        /// </summary>
        public List<string> PopulateListFromResource(string resourceName)
        {
            var list = new List<string>();
            using (var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (resourceStream != null)
                    using (var reader = new StreamReader(resourceStream))
                    {
                        while (!reader.EndOfStream)
                        {
                            string line = reader.ReadLine();
                            list.Add(line);
                        }
                    }
            }

            return list.OrderBy(x => x).ToList();
        }


        [Localizable(false)]
        public string GetTextFromResource(string resourceName)
        {
            // A missing resource gives a null stream, and the StreamReader constructor then throws
            // ArgumentNullException.
            using (var followupsTextStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(followupsTextStream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Returns null when no discovered mark system has the given type id.
        /// </summary>
        public MarkSystemBase GetMarkSystem(Guid markSystemTypeIdId)
        {
            return MarkSystems.FirstOrDefault(markSystem => markSystem.MarkSystemTypeId == markSystemTypeIdId);
        }

        /// <summary>
        /// Scans every assembly loaded at the time of the call and creates one instance of each
        /// concrete MarkSystemBase type, sorted by Name. A type without a public parameterless
        /// constructor makes Activator.CreateInstance throw, and assemblies loaded later are not
        /// seen.
        /// </summary>
        private static List<MarkSystemBase> FindMarkSystems()
        {
            var foundTypes = AppDomain.CurrentDomain.GetAssemblies()
                                      .SelectMany(assembly => assembly.GetTypes())
                                      .Where(type => typeof(MarkSystemBase).IsAssignableFrom(type)
                                                     && (!type.IsInterface && !type.IsAbstract)).Select(type => (MarkSystemBase)Activator.CreateInstance(type)).OrderBy(markSystem => markSystem.Name).ToList();
            return foundTypes;
        }

        private List<MarkSystemBase> markSystems;

        /// <summary>
        /// Discovery runs once; the instances are kept for the rest of the process.
        /// </summary>
        public List<MarkSystemBase> MarkSystems
        {
            get
            {
                if (markSystems == null)
                {
                    markSystems = FindMarkSystems();
                }

                return markSystems;
            }
        }

        /// <summary>
        /// Gleicht die Merkmale mit den vorhandenen ab und legt neue Merkmale auf Wunsch an.
        /// </summary>
        /// <param name="text">Liste Zeilentrenner-separierter Merkmale.</param>
        /// <returns>Merkmale in der vorhandenen Schreibweise.</returns>
        internal string ImportNoteTagsFromText(string text)
        {
            // Blank input returns null instead of an empty result.
            if (string.IsNullOrWhiteSpace(text)) return null;

            var separator = Environment.NewLine;

            // Known tags are compared ignoring case, so an imported line that differs only in
            // casing maps to the stored spelling.
            var knownTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            AllNoteTags.ForEach(tag =>
                                {
                                    if (!string.IsNullOrWhiteSpace(tag)) knownTags.Add(tag.Trim());
                                });

            var newTags = new List<NoteTag>();
            var resultTags = new List<string>();
            // Splitting on '\n' leaves '\r' at line ends, and Trim removes it.
            foreach (var line in text.Split(new[] {'\n'}))
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    var trimmed = line.Trim();
                    // Add returns false for a known tag, including one added earlier from this
                    // same text, so a repeated line produces one NoteTag but two result entries.
                    if (!knownTags.Add(trimmed.Trim()))
                    {
                        // Looks up the first stored spelling; for a known "Homework" and the line
                        // "homework", "Homework" goes into the result.
                        var existingTag =
                            knownTags.FirstOrDefault(tag => tag.ToLowerInvariant() ==
                                                            trimmed
                                                               .ToLowerInvariant());
                        resultTags.Add(existingTag);
                    }
                    else
                    {
                        resultTags.Add(trimmed);
                        newTags.Add(new NoteTag { Name = trimmed, IsUserdefined = true});
                    }
                }
            }

            // New tags are saved only if the user answers Yes; with No they are removed from the
            // result list.
            if (newTags.Count != 0)
            {
                var newTagsText = string.Join(Environment.NewLine, from t in newTags select t.Name);
                var r =
                    DXMessageBox.Show(
                        Texts.TheFollowingUserdefinedNoteTagsAreDuplicatesWhichWillNotBePossible + Environment.NewLine + Environment.NewLine +
                        newTagsText, Texts.DuplicatesDetected,
                        MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (r == MessageBoxResult.Yes)
                {
                    ReplaceNoteTags(newTags);
                }
                else
                {
                    foreach (var tag in newTags)
                    {
                        resultTags.Remove(tag.Name);
                    }
                }
            }

            // The result always ends with a newline; for a known "Homework" and a new line "New"
            // it is "Homework", newline, "New", newline.
            return string.Join(separator, resultTags) + separator;
        }

        /// <summary>
        /// Stores the tags of a note's comma-separated tag text that are not known yet as
        /// user-defined tags; the text itself is returned unchanged.
        /// </summary>
        internal string ProcessNewCategories(string tags)
        {
            // Splits on commas and trims; a tag counts as new when AllNoteTags does not contain it
            // exactly, so a differently cased known tag is saved again. Distinct is case-sensitive
            // too.
            var newTags = (tags ?? string.Empty).Split(',').Select(tag => tag.Trim()).Where(tag => tag.Length > 0 && !AllNoteTags.Contains(tag))
                                                .Distinct().Select(tag => new NoteTag { Name = tag, IsUserdefined = true }).ToList();
            if (newTags.Count != 0) ReplaceNoteTags(newTags);
            return tags;
        }

        /// <summary>
        /// Saves every tag in one unit of work and sends the change message only after the unit of
        /// work is disposed, so the cleared tag caches reload with the new rows.
        /// </summary>
        internal void ReplaceNoteTags(List<NoteTag> noteTags)
        {
            using (var u = new UnitOfWork())
            {
                noteTags.ToList().ForEach(tag => u.NoteTagRepository.Save(tag));
            }

            Messenger.Default.Send(new ZenmezoServiceNoteTagsChanged());
        }

        /// <summary>
        /// All three absence reason caches are cleared together, because the merged list is built
        /// from the other two.
        /// </summary>
        private void UpdateAbsenceReasons()
        {
            defaultAbsenceReasons = null;
            allAbsenceReasons = null;
            userDefinedAbsenceReasons = null;
        }

        /// <summary>
        /// A numbering choice with its display name and the pattern that goes with it.
        /// </summary>
        public class NumerationDisplayOption
        {
            public NumerationDisplayOption(NumerationOption numerationOption, string name, string numeration)
            {
                NumerationOption = numerationOption;
                Name = name;
                Numeration = numeration;
            }

            public NumerationOption NumerationOption { get; set; }
            public string Numeration { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// A display choice for pupil names; the third value is a string, not a bool.
        /// </summary>
        public class PupilSortDisplayOption
        {
            public PupilSortDisplayOption(string name, string pupilFullNamePattern, string sortByPupilFullName)
            {
                Name = name;
                PupilFullNamePattern = pupilFullNamePattern;
                SortByPupilFullName = sortByPupilFullName;
            }

            public string Name { get; set; }
            public string PupilFullNamePattern { get; set; }
            public string SortByPupilFullName { get; set; }
        }

        /// <summary>
        /// A gender ordering choice; the sort flag is a string that can also be empty.
        /// </summary>
        public class PupilGenderSortOption
        {
            public PupilGenderSortOption(string name, string sortByGender)
            {
                Name = name;
                SortByGender = sortByGender;
            }

            public string Name { get; set; }
            public string SortByGender { get; set; }
        }

        /// <summary>
        /// The members appear in NumerationDisplayOptions in the same order.
        /// </summary>
        public enum NumerationOption
        {
            NoNumeration,
            Point,
            Minus,
            Colon,
            Brackets
        }
    }
}
