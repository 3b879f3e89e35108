/*
 * Maps a course row, holding its name, scale, comment, archive date, mark system id and school
 * year boundaries. From the two boundary dates it derives a cached display label such as 2023-24.
 * IsArchived depends only on whether an archive date is set. AllCourse and NoCourse are sealed
 * courses with fixed Ids that report themselves through IsAllCourse and IsNoCourse.
 */
using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;
using System;
using LinqToDB;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;
using log4net;

namespace Zenmezo.DataAccess.Entities
{
    [Table(Constants.TableNames.Course)]
    public class Course : EntityBaseWithGenericId<Guid, Course>, ISync
    {
        #region fields

        /// <summary>
        /// Cache for SchoolYearDisplayName. It is filled lazily and cleared only by
        /// RefreshSchoolYearDisplayName, so changing the year dates alone leaves the old label in
        /// place.
        /// </summary>
        private string _SchoolYearDisplayName;

        private double _Scale;

        [Column(Constants.Columns.CourseScale), Nullable]
        public virtual double Scale { get => _Scale; set => _Scale = value; }

        private string _Name;

        [Column(Constants.Columns.CommonName), Nullable]
        public virtual string Name { get => _Name; set => _Name = value; }

        private string _Comment;

        [Column(Constants.Columns.CommonComment), Nullable]
        public virtual string Comment { get => _Comment; set => _Comment = value; }

        private DateTime? _LastDateOfPeriod1;

        [Column(Constants.Columns.CourseLastDateOfPeriod1), Nullable]
        public virtual DateTime? LastDateOfPeriod1 { get => _LastDateOfPeriod1; set => _LastDateOfPeriod1 = value; }

        private DateTime? _ArchiveDate;

        [Column(Constants.Columns.ArchiveDate), Nullable]
        public virtual DateTime? ArchiveDate { get => _ArchiveDate; set => _ArchiveDate = value; }
        #endregion fields

        public Course()
            : base()
        {
        }

        #region properties
        public override string ToString()
        {
            // Only an exactly empty Name yields the bare Id, which is what NoCourse produces; any
            // other name is appended in parentheses after the Id.
            if (this.Name == string.Empty)
            {
                return Id.ToString();
            }
            else
            {
                return Id.ToString() + " (" + this.Name + ")";
            }
        }

        /// <summary>
        /// Always false here; only AllCourse overrides it to true, which lets callers spot the
        /// collective entry without comparing Ids.
        /// </summary>
        [NotColumn]
        public virtual bool IsAllCourse
        {
            get
            {
                return false;
            }
        }

        [NotColumn]
        public virtual bool IsNoCourse
        {
            get
            {
                return false;
            }
        }

        [NotColumn]
        public virtual bool IsArchived
        {
            get
            {
                // Any set date counts as archived, whether it lies in the past or the future.
                return ArchiveDate.HasValue;
            }
        }

        private Guid? _MarkSystemConfigId;

        [Column(Constants.Columns.CourseMarkSystemId), Nullable]
        public virtual Guid? MarkSystemConfigId
        {
            get
            {
                return _MarkSystemConfigId;
            }
            set
            {
                _MarkSystemConfigId = value;
            }
        }

        private DateTime _FirstDayOfSchoolYear;

        [Column(Constants.Columns.CourseFirstDayOfSchoolYear)]
        public virtual DateTime FirstDayOfSchoolYear
        {
            get
            {
                return _FirstDayOfSchoolYear;
            }
            set
            {
                _FirstDayOfSchoolYear = value;
            }
        }

        private DateTime _LastDayOfSchoolYear;

        [Column(Constants.Columns.CourseLastDayOfSchoolYear)]
        public virtual DateTime LastDayOfSchoolYear
        {
            get
            {
                return _LastDayOfSchoolYear;
            }
            set
            {
                _LastDayOfSchoolYear = value;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Make shure loading FirstDayofSchoolYear and LastDayOfSchoolYear prior to calling this method.
        /// </summary>
        /// /// <returns>Refreshed SchoolYearDisplayName</returns>
        public string RefreshSchoolYearDisplayName()
        {
            // Clearing the cache forces the getter below to rebuild the label from the current
            // dates.
            _SchoolYearDisplayName = null;
            return SchoolYearDisplayName;
        }

        public string SchoolYearDisplayName
        {
            get
            {
                // An empty result is not cached, so while either date is still MinValue the label
                // is recomputed on every read.
                if (string.IsNullOrEmpty(_SchoolYearDisplayName))
                {
                    _SchoolYearDisplayName = CreateSchoolYearDisplayName();
                }
                return _SchoolYearDisplayName;
            }
        }

        public string CreateSchoolYearDisplayName()
        {
            var firstYear = FirstDayOfSchoolYear.Year.ToString();
            var lastYear = LastDayOfSchoolYear.Year.ToString();
            var lastYearDifference = string.Empty;

            var result = string.Empty;
            // A DateTime.MinValue on either boundary means that date is unset, and the result
            // stays empty.
            if (FirstDayOfSchoolYear != DateTime.MinValue)
            {
                if (LastDayOfSchoolYear != DateTime.MinValue)
                {
                    // A school year inside one calendar year shows as that year alone, e.g. 2023
                    // to 2023 gives 2023.
                    if (firstYear == lastYear)
                    {
                        result = String.Format($"{firstYear}");
                    }
                    else
                    {

                        if (LastDayOfSchoolYear.Year.ToString().Length < 4)
                        {
                            lastYearDifference = String.Format($"{LastDayOfSchoolYear.Year.ToString().Substring(lastYear.Length - 0)}");
                        }
                        else
                        {
                            // Keeps the last two digits of a four-digit end year, so 2023 to 2024
                            // gives 2023-24.
                            lastYearDifference = LastDayOfSchoolYear.Year.ToString().Substring(lastYear.Length - 2);
                        }
                        result = String.Format($"{firstYear}-{lastYearDifference}");
                    }
                }
            }

            return result;
        }

        #endregion methods
    }

    #region AllCourse
    public sealed class AllCourse : Course
    {
        public AllCourse()
            : base()
        {
            // A fixed non-default Id makes every AllCourse non-transient, so under the base class
            // equality any two instances are equal by Id.
            this.Name = "**Alle**";
            this.Id = Guids.TwoMinus;
        }

        [NotColumn]
        public override bool IsAllCourse
        {
            get
            {
                return true;
            }
        }
    }
    #endregion AllCourse

    #region NoCourse
    public sealed class NoCourse : Course
    {
        public NoCourse()
            : base()
        {
            // The empty name makes ToString return just the Id. As with AllCourse, the fixed Id
            // makes all NoCourse instances equal to each other.
            this.Name = string.Empty;
            this.Id = Guids.OneMinus;
        }

        [NotColumn]
        public override bool IsNoCourse
        {
            get
            {
                return true;
            }
        }
    }
    #endregion NoCourse
}
